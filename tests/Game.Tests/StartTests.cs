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

		[Fact]
		public void Boot_RunsMainInitOnceAfterCameraSteps_UserAtStartPosition()
		{
			Engine.Clear();
			Env.Reset();
			Car_FENRATRA.Dict_CSP.Clear();
			CarAICtr_BCS.aIMissileDic.Clear();
			Player_BCS.me = new Player_BCS();
			Tutorial_BCS.isTutorial = false;
			Game_BCS.GameMode = Game_BCS.PlayMode.SpeedRace;
			Game_BCS.Step = Game_BCS.GameStep.Unknown;

			// The objects the race finds by path; the level has 5 AI cars, so the user starts at CSP_6.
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
