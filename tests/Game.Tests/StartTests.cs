using FENRATRA;
using QUALARA;
using Sys;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		static readonly Vector3 CSP_User = new Vector3(102.67f, 0, 8.23f);

		// The scene objects that the race finds by path; the level has 5 AI cars, so the user starts at CSP_6.
		static void P_Scene()
		{
			Engine.Clear();
			Env.Reset();
			Car_FENRATRA.Dict_CSP.Clear();
			CarAICtr_BCS.aIMissileDic.Clear();
			Player_BCS.me = new Player_BCS();
			Tutorial_BCS.isTutorial = false;
			Game_BCS.GameMode = Game_BCS.PlayMode.SpeedRace;
			Game_BCS.Step = Game_BCS.GameStep.Unknown;

			var rig = GO_QUALARA.New("CarCameraRig", GO_QUALARA.New("Cameras", null));
			GO_QUALARA.New("Camera_Main", GO_QUALARA.New("Pivot", rig)).gameObject.AddComponent<Camera>();
			rig.gameObject.AddComponent<AutoCam>();
			var stage = GO_QUALARA.New("Stage", null);
			GO_QUALARA.New("Cars", stage);
			GO_QUALARA.New("CarMoveTarget", stage);
			var csp = GO_QUALARA.New("CSP_6", stage);
			csp.position = CSP_User;
			csp.gameObject.AddComponent<CarStartPosition_FENRATRA>();
			GO_QUALARA.New("Bonus_Coin", GO_QUALARA.New("Bonus", null));
		}

		[Fact]
		public void Boot_RunsMainInitOnceAfterCameraSteps_UserAtStartPosition()
		{
			P_Scene();
			new GameObject("Boot").AddComponent<Boot_BCS>();
			// The camera steps are waiting: no race yet.
			Assert.True(null == Car_FENRATRA.User);

			Engine.Frame();
			Car_FENRATRA user = Car_FENRATRA.User;
			Assert.True(null != user);
			Assert.Equal(6, Car_FENRATRA.Ary_Cars.Length);
			Assert.Same(user.CM, Camera_Game_BCS.Instance.CarMove);
			Assert.Equal(Game_BCS.GameStep.Race, Game_BCS.Step);
			Assert.True((user.transform.position - CSP_User).magnitude < 0.01f, user.transform.position.ToString());

			// The steps are done once: later frames do not load the race again.
			Engine.Frame();
			Assert.Same(user, Car_FENRATRA.User);
		}

		// The game config's debug/fps/disp switches the UI camera's readout on.
		[Fact]
		public void FpsReadoutShowsOnceTheConfigSwitchesItOn()
		{
			P_Scene();
			new GameObject("Boot").AddComponent<Boot_BCS>();
			Engine.Frame();
			Assert.True(null == GameObject.Find("/FPS"));	// off in Game.xml
			GameCfg_FENRATRA.Debug_Cfg.FPS.Disp = 1;
			Camera_UI_BCS.ExtraOSD = "osd";
			Engine.Frame();
			GameCfg_FENRATRA.Debug_Cfg.FPS.Disp = 0;
			Assert.EndsWith("osd", GameObject.Find("/FPS").GetComponent<TextMesh>().text);
		}

		// As the host adds it: after the boot component, so the effect saves the camera config's view.
		[Fact]
		public void CameraCutRestoresTheCameraConfigView()
		{
			P_Scene();
			new GameObject("Boot").AddComponent<Boot_BCS>();
			var cse = GO_QUALARA.Find("/Cameras/CarCameraRig").gameObject.AddComponent<CameraSpeciallyEffect>();
			Engine.Frame();
			Engine.Frame();
			Transform cam = GO_QUALARA.Find(CameraSpeciallyEffect.CAMERANAME);
			cse.ChangeCameraSimple01();
			cse.ChangeCameraSimple03();
			Assert.Equal("Pivot", cam.parent.name);
			Assert.True((new Vector3(0, 1.2f, -5) - cam.localPosition).magnitude < 0.001f, cam.localPosition.ToString());
			Assert.True((new Vector3(8, 0, 0) - cam.localEulerAngles).magnitude < 0.001f, cam.localEulerAngles.ToString());
		}

		// The main object acts on the step: the shoot challenge enters its free-play race, and
		// Yes in the unlock-chase dialog ends the game and unloads it.
		[Fact]
		public void ShootStartGoEntersFreePlayRace_UnlockChaseYesUnloadsIt()
		{
			P_Scene();
			new GameObject("Boot").AddComponent<Boot_BCS>();
			Engine.Frame();
			Car_FENRATRA story = Car_FENRATRA.User;
			Assert.Equal(4, Car_FENRATRA.Ary_Obstacle.Length);

			Shoot_BCS.uiAiIndex = 0;
			Shoot_BCS.StartGo();
			Engine.Frame();
			Car_FENRATRA user = Car_FENRATRA.User;
			Assert.True(null == story);
			Assert.True(null != user);
			Assert.Equal(Main_BCS.MainStep.Game_Run, Main_BCS.Step);
			Assert.Equal(new[] { "cha002", "cha001" }, System.Array.ConvertAll(Car_FENRATRA.Ary_Cars, c => c.Model.name));
			Assert.Empty(Car_FENRATRA.Ary_Obstacle);
			// The story race's coin groups are gone: only this race's two.
			Assert.Equal(2, GO_QUALARA.Find("/Bonus/Bonus_Coin").childCount);
			Assert.Same(user.CM, Camera_Game_BCS.Instance.CarMove);
			Vector3 pos = user.transform.position;
			Engine.Frame();
			Engine.Frame();
			Assert.NotEqual(pos, user.transform.position);

			UIEV_UnlockChase.Init(true);
			UI3D.UnlockChase.Btn.Yes.Click();
			Engine.Frame();
			Assert.All(Car_FENRATRA.Ary_Cars, c => Assert.True(null == c));
			Assert.True(null == Car_FENRATRA.User);
			Assert.True(null == GO_QUALARA.Find("/sky"));
			Assert.Equal(0, GO_QUALARA.Find("/Bonus/Bonus_Coin").childCount);
			Assert.Equal(Main_BCS.MainStep.Main_Enter, Main_BCS.Step);
		}

		static void Near(Vector3 p_expected, Vector3 p_actual)
		{
			Assert.True((p_expected - p_actual).magnitude < 0.001f, p_actual.ToString());
		}

		[Theory]
		[InlineData(5f)]
		[InlineData(-5f)]
		public void UpdateCamera_PitchYawFromCar_DistanceBehind(float p_distance)
		{
			Engine.Clear();
			var cam = new GameObject("Camera_Game").AddComponent<Camera_Game_BCS>();
			var cm = new GameObject("car").AddComponent<CarMove_FENRATRA>();
			cm.SrcAngle_Y = 90;
			Camera_Game_BCS.Angle_X = 30;
			Camera_Game_BCS.Distance = p_distance;
			cam.CarMove = cm;

			cam.UpdateCamera();

			// Pitched down 30° and facing +X, the camera sits 5 back: 4.33 toward -X and 2.5 up.
			Near(new Vector3(-4.330f, 2.5f, 0), cam.transform.localPosition);
			Near(new Vector3(0.866f, -0.5f, 0), cam.transform.rotation * Vector3.forward);
		}
	}
}
