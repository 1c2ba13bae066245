/*
 * Tests for loading, building and driving cars. Reset() clears the engine and the static race
 * state, sets up layers and loads the game config. Race() then builds a stage, a camera rig and
 * one start position (CSP_3) and loads two AI cars, the user car and four obstacles. The tests
 * check the texture sheets and their UV moves, car placement and speed settings, wheel roll, how
 * collider names are sorted into sides, and how cars are retired and unloaded. One test edits the
 * config file on disk and restores it in a finally block, and then calls Reset() again so that
 * later tests read the original.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FENRATRA;
using QUALARA;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CarTests
	{
		/// <summary>
		/// The user car, index 2, starts here. RaceCars_LoadedPlacedAndDriven expects it within
		/// 0.01 of this point.
		/// </summary>
		static readonly Vector3 CSP_3 = new Vector3(95.76f, 0, 15.45f);

		static void Reset()
		{
			Engine.Clear();
			Sys.Env.Layer.Init();
			GameCfg_FENRATRA.Load();
			Car_FENRATRA.Reset();
			Car_FENRATRA.Dict_CSP.Clear();
			CarAICtr_BCS.aIMissileDic.Clear();
			Player_BCS.me = new Player_BCS();
			Tutorial_BCS.isTutorial = false;
			Requirement_BCS.Level = Requirement_BCS.HwLevel.High;
			Game_BCS.GameMode = Game_BCS.PlayMode.SpeedRace;
			Game_BCS.Step = Game_BCS.GameStep.Unknown;
		}

		/// <summary>
		/// cha002 with AiType 0 and cha004 with AiType 2. The race test expects top speeds of 44
		/// and 50 for them.
		/// </summary>
		static Value_BCS.AiCarData[] AI = {
			new Value_BCS.AiCarData { Model = "cha002", AiType = 0 },
			new Value_BCS.AiCarData { Model = "cha004", AiType = 2 } };

		// Two AI cars and the user (index 2); only CSP_3 is in the scene.
		static void Race()
		{
			var st = GO_QUALARA.New("Stage", null);
			GO_QUALARA.New("Cars", st);
			GO_QUALARA.New("CarMoveTarget", st);
			var rig = GO_QUALARA.New("CarCameraRig", GO_QUALARA.New("Cameras", null));
			GO_QUALARA.New("Camera_Main", GO_QUALARA.New("Pivot", rig)).gameObject.AddComponent<Camera>();
			rig.gameObject.AddComponent<AutoCam>();
			var csp = GO_QUALARA.New("CSP_3", st);
			csp.position = CSP_3;
			csp.gameObject.AddComponent<CarStartPosition_FENRATRA>();
			Car_FENRATRA.loadConfig(AI);
			// Obstacle = 4 gives the four entries of Ary_Obstacle.
			Car_FENRATRA.loadData(new Stage_FENRATRA { Obstacle = 4 });
		}

		/// <summary>
		/// The one-vertex mesh has the UV (1, 1), so uv[0] after AdjustUV shows where the corner
		/// (1, 1) of a cell lands in the sheet.
		/// </summary>
		static Transform Node(string name, Transform parent, bool mesh = true)
		{
			var tf = GO_QUALARA.New(name, parent);
			if (mesh) {
				tf.gameObject.AddComponent<MeshRenderer>();
				tf.gameObject.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[1], uv = new[] { new Vector2(1, 1) } };
			}
			return tf;
		}

		[Fact]
		public void Config_ListsModels_ResetClears()
		{
			Reset();
			Car_FENRATRA.loadConfig("default");
			Assert.Equal(7, Car_FENRATRA.LoadInfo.List_CarModel.Count);
			Assert.Equal("cha001", Car_FENRATRA.LoadInfo.List_CarModel[0]);
			Car_FENRATRA.Reset();
			Assert.Empty(Car_FENRATRA.LoadInfo.List_CarModel);
		}

		[Fact]
		public void Sheet_KeepsAI_BakesSheets_MovesUVsOnce()
		{
			Reset();
			Car_FENRATRA.loadConfig(AI);
			Assert.Equal(AI, Car_FENRATRA.LoadInfo.List_AI);
			Assert.Equal(2048, GRT_Car_BCS.T2D.width);
			// Cells follow art order: cha002 is cell 0 (top left), cha004 cell 1, halved and raised.
			var car = Node("body", null);
			GRT_Car_BCS.AdjustUV(car, "cha004");
			// Called twice on the same mesh; the test name covers this case, in which the UVs are
			// moved only once.
			GRT_Car_BCS.AdjustUV(car, "cha004");
			Assert.Equal(new Vector2(1f, 1f), car.GetComponent<MeshFilter>().mesh.uv[0]);
			// npc001..003 and the wheel: 2x2 cells, npc002 top right, the wheel bottom right.
			var npc = Node("npc_a", null);
			var wheel = Node("wheel_a_b", null);
			GRT_NPC_FENRATRA.AdjustUV(npc, "npc002", false);
			GRT_NPC_FENRATRA.AdjustUV(npc, "npc002", false);
			GRT_NPC_FENRATRA.AdjustUV(wheel, "npc002", true);
			Assert.Equal(new Vector2(1f, 1f), npc.GetComponent<MeshFilter>().mesh.uv[0]);
			// The wheel's (1, 1), halved to (0.5, 0.5) and moved to the bottom right cell, ends at
			// (1, 0.5). The npc's (1, 1) ends at (1, 1), the top right cell.
			Assert.Equal(new Vector2(1f, 0.5f), wheel.GetComponent<MeshFilter>().mesh.uv[0]);
		}

		[Fact]
		public void RaceCars_LoadedPlacedAndDriven()
		{
			Reset();
			// BoostLifeTime with Skill_Add 20 raises the user's boost KeepLimit by 20 percent: 3
			// becomes 3.6, while AI car 1 keeps 3.
			Player_BCS.me.Skill_Type = SkillType_BCS.BoostLifeTime;
			Player_BCS.me.Skill_Add = 20;
			Race();
			var cars = Car_FENRATRA.Ary_Cars;
			Assert.Equal(3, Game_BCS.Count_Car);
			Assert.Equal("Car_3", Car_FENRATRA.User.name);
			Assert.Same(Car_FENRATRA.User.CM, CarMove_FENRATRA.User);
			Assert.Same(CarMove_FENRATRA.User.transform, GO_QUALARA.Find("/Cameras/CarCameraRig").GetComponent<AutoCam>().Target);
			Assert.True((Car_FENRATRA.User.transform.position - CSP_3).magnitude < 0.01f);
			// No CSP_1: the route's start.
			Assert.Equal(new Vector3(100, 0, 0), cars[0].transform.position);
			Assert.Equal(44f, cars[0].CM.Speed_Basic.Top);
			Assert.Equal(50f, cars[1].CM.Speed_Basic.Top);
			Assert.Equal(3f, cars[1].CM.Speed_Boost.KeepLimit);
			Assert.Equal(3.6f, CarMove_FENRATRA.User.Speed_Boost.KeepLimit, 4);
			Assert.Equal(180f, DevGUI_Speed_BCS.Value);
			Assert.Equal(0.85f, CarMove_FENRATRA.User.transform.localScale.x);
			Assert.Equal(4, Car_FENRATRA.Ary_Obstacle.Length);
			float start = CarMove_FENRATRA.User.m_MP_Car.Distance_All;
			Game_BCS.Step = Game_BCS.GameStep.Race;
			// Step was Unknown until now, so the distance counted here is only that of these 30
			// race frames.
			for (int i = 0; i < 30; ++i) Engine.Frame();
			// Accel 10 from standstill, 30 steps of 1/30 s: the sum of k/3 m/s * 1/30 s is 5.17 m.
			Assert.Equal(start + 465f / 90, CarMove_FENRATRA.User.m_MP_Car.Distance_All, 2);
			// Started ahead at distance ~15.5 against 0, the user leads.
			Assert.Equal(1, CarMove_FENRATRA.User.Rank);
		}

		[Fact]
		public void DevGuiFromConfig_SpeedPanelStopsAndRestartsTheUserCar()
		{
			// The config file that the game loads from Resources beside the program. The test
			// turns devgui on in it, and the finally block writes the original text back.
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", GameCfg_FENRATRA.Path_Cfg + ".xml");
			string text = File.ReadAllText(path);
			try {
				File.WriteAllText(path, text.Replace("<devgui>0</devgui>", "<devgui>1</devgui>"));
				Reset();
				Race();
				GO_QUALARA.New("GUI", null).gameObject.AddComponent<CoinDevGuiTests.GuiHost>();
				// Panel 4 is the one whose buttons "0 <-" and "-> 180" are pressed below.
				DevGUI_BCS.Current = 4;
				Game_BCS.Step = Game_BCS.GameStep.Race;
				var mp = CarMove_FENRATRA.User.m_MP_Car;
				for (int i = 0; i < 30; ++i) Engine.Frame();
				Engine.PressButton("0 <-");
				for (int i = 0; i < 32; ++i) Engine.Frame();	// 10 m/s, braking at Accel 10: stopped in 1 s
				float stop = mp.Distance_All;
				for (int i = 0; i < 10; ++i) Engine.Frame();
				// The car has stopped: 10 more frames add no distance.
				Assert.Equal(stop, mp.Distance_All);
				Engine.PressButton("-> 180");
				for (int i = 0; i < 10; ++i) Engine.Frame();
				// Pressing "-> 180" starts the car again.
				Assert.True(mp.Distance_All > stop);
			} finally {
				File.WriteAllText(path, text);
				// Reset() reloads the restored config, so devgui is off again, as the last
				// assertion checks, and later tests read the original settings.
				Reset();
			}
			Assert.False(DevGUI_BCS.Enabled);
		}

		[Fact]
		public void Drive_RollsTheWheelsByDistanceOverRadius()
		{
			Reset();
			DevGUI_Wheel_BCS.Value = 0.5f;
			var root = GO_QUALARA.New("m", GO_QUALARA.New("Car_1", null));
			var cont = GO_QUALARA.New("w_front_l", root);
			// The controller's SphereCollider radius, 0.25, is the wheel radius used for the roll.
			cont.gameObject.AddComponent<SphereCollider>().radius = 0.25f;
			var wheel = GO_QUALARA.New("wheel_fl", cont);
			var car = root.gameObject.AddComponent<Car_FENRATRA>();
			car.Init(root.gameObject, new CarCollision_FENRATRA());
			var cm = root.gameObject.AddComponent<CarMove_FENRATRA>();
			cm.CW = car.CW;
			cm.Speed_Basic.Top = 1;
			// Accel 100 reaches the top speed of 1 within the first frame. The 30 frames of 1/30 s
			// then cover the 1 m the assertion below uses.
			cm.Speed_Basic.Accel = 100;
			Game_BCS.Step = Game_BCS.GameStep.Race;
			for (int i = 0; i < 30; ++i) Engine.Frame();
			// 1 m over radius 0.25 is 4 rad, halved by the wheel panel: 2 rad about the axle (X).
			Assert.True((new Vector3(0, Mathf.Cos(2), Mathf.Sin(2)) - wheel.localRotation * Vector3.up).magnitude < 0.001f);
		}

		[Fact]
		public void Build_WheelsCollidersLightsCombined()
		{
			Reset();
			Car_FENRATRA.initMtrl();
			var root = GO_QUALARA.New("m", null);
			// A "w_front_l" controller with radius 0.3 holding a wheel node. Init takes the wheel
			// as TF_Front and the radius as Radius_Front, and adds a tail_fl under the controller.
			var cont = GO_QUALARA.New("w_front_l", root);
			cont.gameObject.AddComponent<SphereCollider>().radius = 0.3f;
			var wheel = Node("character_car_wheel_fl", cont);
			var body = Node("character_car_body", root);
			var cldr = Node("collider_front_left", root);
			var lamp = Node("light_rear_left", root);
			var lamp_r = Node("light_rear_right", root);
			var cc = new CarCollision_FENRATRA();
			var car = root.gameObject.AddComponent<Car_FENRATRA>();
			car.Init(root.gameObject, cc);
			Assert.Same(wheel, car.CW.TF_Front);
			Assert.Equal(0.3f, car.CW.Radius_Front);
			Assert.NotNull(GO_QUALARA.Find("/m/w_front_l/tail_fl"));
			Assert.Equal(new[] { cldr }, cc.List_Front_L);
			// Collider nodes are sorted into sides and their renderers are hidden.
			Assert.False(cldr.renderer.enabled);
			var comb = GO_QUALARA.Find("/m/m_combined").renderer;
			Assert.False(comb.enabled);
			// Combined shows the merged m_combined mesh and hides the original parts; Origin
			// reverses this.
			car.dispType = Car_FENRATRA.DispType.Combined;
			Assert.True(comb.enabled);
			Assert.False(body.renderer.enabled);
			car.dispType = Car_FENRATRA.DispType.Origin;
			Assert.True(body.renderer.enabled);
			// A fresh CarLight with a new camera tilts both rear lights to 90 degrees about x.
			new Car_FENRATRA.CarLight().Framemove(GO_QUALARA.New("cam", null).gameObject.AddComponent<Camera>());
			Assert.Equal(90f, lamp.localEulerAngles.x, 1);
			Assert.Equal(90f, lamp_r.localEulerAngles.x, 1);
		}

		[Fact]
		public void Retire_RemovesCarAndMissile_TermUnloads()
		{
			Reset();
			Race();
			CarAICtr_BCS.aIMissileDic["0"] = Car_FENRATRA.Ary_Cars[0].CM;
			// Retire also removes the car's missile entry. After a frame its slot is null, two
			// cars are counted and car 1 is ranked 2.
			Car_FENRATRA.Retire(0);
			Engine.Frame();
			Assert.Null(Car_FENRATRA.Ary_Cars[0]);
			Assert.Empty(CarAICtr_BCS.aIMissileDic);
			Assert.Equal(2, Game_BCS.Count_Car);
			Assert.Equal(2, Car_FENRATRA.Ary_Cars[1].CM.Rank);
			var model = Car_FENRATRA.User.Model;
			var npc = Car_FENRATRA.Ary_Obstacle[0].CM;
			// Term destroys the user's model and the obstacles, checked with == so that destroyed
			// objects count as null.
			Car_FENRATRA.Term();
			Engine.Frame();
			Assert.True(model == null);
			Assert.True(npc == null);
		}

		/// <summary>
		/// A side needs front, center or rear followed by left or right. "_missile" after a side
		/// still counts only for that side, and "collider_x_missile" counts as missile.
		/// "collider_front" has no side, and the capitalized name matches nothing.
		/// </summary>
		[Theory]
		[InlineData("collider_front_left", "FL")]
		[InlineData("collider_center_right", "CR")]
		[InlineData("collider_rear_left_missile", "RL")]
		[InlineData("collider_x_missile", "M")]
		[InlineData("collider_front", "")]
		[InlineData("Collider_Front_Left", "")]
		public void ColliderSides(string name, string side)
		{
			Reset();
			var root = GO_QUALARA.New("m", null);
			Node(name, root);
			var cc = new CarCollision_FENRATRA();
			root.gameObject.AddComponent<Car_FENRATRA>().Init(root.gameObject, cc);
			var got = new Dictionary<string, int> {
				{ "FL", cc.List_Front_L.Count }, { "FR", cc.List_Front_R.Count }, { "CL", cc.List_Center_L.Count },
				{ "CR", cc.List_Center_R.Count }, { "RL", cc.List_Rear_L.Count }, { "RR", cc.List_Rear_R.Count },
				{ "M", cc.List_Missile.Count } };
			// The expected list must hold exactly 1 entry and every other list 0. With side "" all
			// seven must be empty.
			foreach (var kv in got) Assert.Equal(kv.Key == side ? 1 : 0, kv.Value);
		}

		[Fact]
		public void FirstWheelForEachSlotWins()
		{
			Reset();
			var cw = new Car_FENRATRA.CarWheel();
			var empty = GO_QUALARA.New("w_front_a", null);
			Car_FENRATRA.initWheel(empty, cw);
			// A controller without a wheel fills the empty slot.
			Assert.Same(empty, cw.Cont_Front);
			// A controller without a wheel may be replaced, a wheel is kept.
			var b = GO_QUALARA.New("w_front_b", null);
			var wb = GO_QUALARA.New("wheel_b", b);
			var c = GO_QUALARA.New("W_Front_c", null);
			GO_QUALARA.New("wheel_c", c);
			Car_FENRATRA.initWheel(b, cw);
			Car_FENRATRA.initWheel(c, cw);
			// Both b and c hold a wheel. b came first, so it keeps the slot and c is not taken.
			Assert.Same(wb, cw.TF_Front);
			Assert.Same(b, cw.Cont_Front);
		}

		[Fact]
		public void Combine_TranslatesWheel_AndPutsControllerBack()
		{
			Reset();
			var owner = GO_QUALARA.New("owner", null);
			var parent = GO_QUALARA.New("p", null);
			var cont = GO_QUALARA.New("cont", owner);
			cont.localPosition = new Vector3(1, 2, 3);
			var wheel = Node("x_wheel_y", cont);
			var mr = parent.gameObject.AddComponent<Car_FENRATRA>().P_Combine(new List<Transform> { wheel }, parent, null, new List<Mesh>());
			// The wheel's vertex (0, 0, 0) ends at (1, -3, 2), which is the controller's offset
			// (1, 2, 3) with y and z exchanged and the new y negated.
			Assert.Equal(new Vector3(1, -3, 2), mr.GetComponent<MeshFilter>().mesh.vertices[0]);
			// The controller is moved only for the combine and is put back under owner afterwards.
			Assert.Same(owner, cont.parent);
		}

		[Theory]
		[InlineData(false, 0)]
		[InlineData(false, 3)]
		[InlineData(true, 1)]
		[InlineData(true, 2)]
		public void ObstacleLaneSlices(bool tutorial, int idx)
		{
			Reset();
			Tutorial_BCS.isTutorial = tutorial;
			GRT_NPC_FENRATRA.Init();
			Car_FENRATRA.Init_NPC(4, 2);
			// A null parent loads nothing and returns null.
			Assert.Null(Car_FENRATRA.Load_NPC(null, idx, 0, false));
			var cm = Car_FENRATRA.Load_NPC(GO_QUALARA.New("NPC", null), idx, 4, false);
			// Evade 0.2, Avoid 0.05: slice i is 0.1+0.2i .. 0.25+0.2i; tutorial extras wait at 0.
			if (tutorial && idx >= 2) {
				Assert.Equal(0f, cm.Lane);
			} else {
				// For idx 3 the lane lies between 0.7 and 0.85.
				Assert.InRange(cm.Lane, 0.1f + 0.2f * idx, 0.25f + 0.2f * idx);
			}
		}
	}
}
