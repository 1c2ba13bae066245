using UnityEngine;
using QUALARA;

namespace FENRATRA
{
	/// <summary>
	/// The game's main object. Env runs Init once the cameras have finished their start-up steps;
	/// the boot component runs Framemove and OnGUI every frame, and Framemove acts on Step.
	/// </summary>
	public class Main_BCS : Sys.iMain
	{
		public enum MainStep
		{
			Setup_Enter, Game_Enter, Main_Enter, Chara_Enter,
			/// <summary>In game: the race that Game_Enter loaded runs until Game_BCS.Step is End.</summary>
			Game_Run,
		}

		public static MainStep Step { get; set; }
		/// <summary>
		/// The menu state to go back to when the game ends.
		/// </summary>
		public static MainStep Next_BackFromGame { get; set; }

		public const string Path_CoinGroup = "FENRATRA/Config/Common/Bonus/coin_group";

		private Camera m_Cam;

		/// <summary>
		/// Loads the configs and the effects, then enters the game of the first story level.
		/// </summary>
		public override void Init()
		{
			Debug_BCS.Log("start-up steps done: entering the game");
			m_Cam = GO_QUALARA.Find(CameraSpeciallyEffect.CAMERANAME).GetComponent<Camera>();

			GameCfg_FENRATRA.Load();
			Value_BCS.Load();
			ShootCarAICtr_BCS.Load();

			// The shield effect's UVs come from the fx atlas, so the atlas is read first.
			FxGRT_BCS.Init();
			GRT_FX_BCS.Init();
			FX_Screen.Attach();
			CamCfg_BCS.Load_Defaut().Apply(m_Cam);

			Game_BCS.GameType = Game_BCS.PlayType.Story;
			Step = MainStep.Game_Enter;
		}

		public override void Framemove()
		{
			switch (Step)
			{
				case MainStep.Game_Enter:
					P_Unload();
					P_Load();
					Step = MainStep.Game_Run;
					break;
				case MainStep.Game_Run:
					if (Game_BCS.GameStep.End == Game_BCS.Step)
					{
						P_Unload();
						Step = Next_BackFromGame;
					}
					break;
			}
			GRT_FX_BCS.Render();
		}

		/// <summary>
		/// Loads the race of the current game, story level or free-play table, and starts it.
		/// </summary>
		private void P_Load()
		{
			Value_BCS.AiCarData[] ary_ai = Value_BCS.Story.Current.Ary_AI;
			Stage_FENRATRA stage = Value_BCS.Story.Current.Stage;
			if (Game_BCS.PlayType.Free == Game_BCS.GameType)
			{
				ary_ai = Value_BCS.Free.Current.Ary_AI;
				stage = Value_BCS.Free.Current.Stage;
			}

			Car_FENRATRA.Reset();
			Car_FENRATRA.loadConfig("default");
			Car_FENRATRA.loadConfig(ary_ai);
			Car_FENRATRA.loadData(stage);
			for (int i = 0; i < Car_FENRATRA.Ary_Cars.Length; ++i)
			{
				Debug_BCS.Log("car " + Car_FENRATRA.Ary_Cars[i].name + " (" + Car_FENRATRA.Ary_Cars[i].Model.name + ") at " + Car_FENRATRA.Ary_Cars[i].transform.position);
			}

			Sky_BCS.Load(m_Cam.transform, "sky", "Unlit/Texture");

			iXmlNode_QUALARA xn = new XmlReader_QUALARA().Load_FromResources(Path_CoinGroup).children().children("coin-group");
			for (int i = 0; i < xn.length(); ++i)
			{
				Bonus_CoinMgr_BCS.Load(xn.eq(i));
			}

			Camera_Game_BCS.Instance.CarMove = Car_FENRATRA.User.CM;
			Game_BCS.Step = Game_BCS.GameStep.Race;
			Debug_BCS.Log("race started: " + Car_FENRATRA.Ary_Cars.Length + " cars, user " + Car_FENRATRA.User.name);
		}

		/// <summary>
		/// Unloads the race that P_Load made, if any: cars and obstacles, sky and coins.
		/// </summary>
		private void P_Unload()
		{
			if (null == Car_FENRATRA.Ary_Cars)
			{
				return;
			}
			Car_FENRATRA.Term();
			Sky_BCS.Cleanup();
			Bonus_CoinMgr_BCS.Cleanup();
		}

		public override void OnGUI()
		{
			DevGUI_BCS.OnGUI();
		}
	}
}
