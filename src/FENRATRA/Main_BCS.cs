using UnityEngine;
using QUALARA;

namespace FENRATRA
{
	/// <summary>
	/// The game's main object. Env runs Init once the cameras have finished their start-up steps;
	/// the boot component runs Framemove and OnGUI every frame.
	/// </summary>
	public class Main_BCS : Sys.iMain
	{
		public enum MainStep
		{
			Setup_Enter, Game_Enter, Main_Enter
		}

		public static MainStep Step { get; set; }
		/// <summary>
		/// The menu state to go back to when the game ends.
		/// </summary>
		public static MainStep Next_BackFromGame { get; set; }

		public const string Path_CoinGroup = "FENRATRA/Config/Common/Bonus/coin_group";

		/// <summary>
		/// Loads the race of the current story level and starts it.
		/// </summary>
		public override void Init()
		{
			Debug_BCS.Log("start-up steps done: loading the race");
			Camera cam = GO_QUALARA.Find(CameraSpeciallyEffect.CAMERANAME).GetComponent<Camera>();

			GameCfg_FENRATRA.Load();
			Value_BCS.Load();
			ShootCarAICtr_BCS.Load();

			Car_FENRATRA.Reset();
			Car_FENRATRA.loadConfig("default");
			Car_FENRATRA.loadConfig(Value_BCS.Story.Current.Ary_AI);
			Car_FENRATRA.loadData(Value_BCS.Story.Current.Stage);
			for (int i = 0; i < Car_FENRATRA.Ary_Cars.Length; ++i)
			{
				Debug_BCS.Log("car " + Car_FENRATRA.Ary_Cars[i].name + " (" + Car_FENRATRA.Ary_Cars[i].Model.name + ") at " + Car_FENRATRA.Ary_Cars[i].transform.position);
			}

			Sky_BCS.Load(cam.transform, "sky", "Unlit/Texture");
			// The shield effect's UVs come from the fx atlas, so the atlas is read first.
			FxGRT_BCS.Init();
			GRT_FX_BCS.Init();
			FX_Screen.Attach();
			CamCfg_BCS.Load_Defaut().Apply(cam);

			iXmlNode_QUALARA xn = new XmlReader_QUALARA().Load_FromResources(Path_CoinGroup).children().children("coin-group");
			for (int i = 0; i < xn.length(); ++i)
			{
				Bonus_CoinMgr_BCS.Load(xn.eq(i));
			}

			Camera_Game_BCS.Instance.CarMove = Car_FENRATRA.User.CM;
			Game_BCS.Step = Game_BCS.GameStep.Race;
			Debug_BCS.Log("race started: " + Car_FENRATRA.Ary_Cars.Length + " cars, user " + Car_FENRATRA.User.name);
		}

		public override void Framemove()
		{
			GRT_FX_BCS.Render();
		}

		public override void OnGUI()
		{
			DevGUI_BCS.OnGUI();
		}
	}
}
