/*
 * Tests for the race camera and its effects. Scene() calls Engine.Clear(), resets the static game
 * state that a race reads, and builds a camera rig (Cameras/CarCameraRig/Pivot/Camera_Main with an
 * AutoCam), six speed lines under FX_Screen, a user car and a CameraSpeciallyEffect, then runs one
 * frame. Each test calls methods on these objects or on static managers and advances time with
 * Engine.Frame, going through Run when it waits for a condition. The managers and flags are
 * static, so every test starts with Scene() or Engine.Clear() and cannot be changed by what an
 * earlier test left behind.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FENRATRA;
using QUALARA;
using UnityEngine;
using Xunit;
using static FENRATRA.CameraSpeciallyEffect;

namespace Game.Tests
{
	public class CameraFxTests
	{
		/// <summary>
		/// Set by Scene(); the tests that call Engine.Clear() themselves leave these unused.
		/// </summary>
		Camera m_Cam;
		AutoCam m_Rig;
		CarMove_FENRATRA m_User;
		CameraSpeciallyEffect m_CSE;

		/// <summary>
		/// A null parent makes a root object; Fx_PlayStopReplayAndLifetimes finds FX_Screen as
		/// "/FX_Screen" for this reason.
		/// </summary>
		static Transform New(string name, Transform parent) { return GO_QUALARA.New(name, parent); }

		// The race's camera rig, speed lines, user car and camera effects.
		void Scene()
		{
			// Each static below is set on every call, not only when it differs, so the result
			// never depends on test order.
			Engine.Clear();
			SoundMgr_BCS.StopSE();
			CarAICtr_BCS.aIMissileDic.Clear();
			Tutorial_BCS.isTutorial = false;
			Game_BCS.GameMode = Game_BCS.PlayMode.SpeedRace;
			Game_BCS.GameType = Game_BCS.PlayType.Story;
			Game_BCS.Step = Game_BCS.GameStep.Race;
			// A single ratio of 1. With the user at Rank 1, the ratio at Rank - 1 (index 0) is 1.
			Value_BCS.Story.Current = new Value_BCS.StoryData { Ary_AtkRatio = new float[] { 1 } };

			// Pivot sits between the rig and the camera. The config tests move the camera's
			// parent, and CameraCuts_PlaceAndRestoreTheCamera expects the camera back under a
			// parent named "Pivot".
			Transform rig = New("CarCameraRig", New("Cameras", null));
			m_Cam = New("Camera_Main", New("Pivot", rig)).gameObject.AddComponent<Camera>();
			m_Cam.transform.localPosition = new Vector3(0, 1, -4);
			m_Rig = rig.gameObject.AddComponent<AutoCam>();
			Transform fx = New("FX_Screen", null);
			// Six lines, FX_suduxian01 to FX_suduxian06. Fx_PlayStopReplayAndLifetimes expects
			// exactly 6 children here, and 8 while Disp_Win is on.
			for (int i = 1; i <= 6; i++) New("FX_suduxian0" + i, fx);
			FX_Screen.Attach();
			FX_Screen.Dis_SpeedLine_Disappear();	// finds lines that an earlier scene's Attach kept

			m_User = New("Model", New("Car_5", null)).gameObject.AddComponent<CarMove_FENRATRA>();
			m_User.enabled = false;
			m_User.isUser = true;
			m_User.Rank = 1;
			// Spin_ThreePhasesThenSavedAngles expects the car to end its spin at this yaw of 30
			// again.
			m_User.transform.localEulerAngles = new Vector3(0, 30, 0);
			m_CSE = New("CSE", null).gameObject.AddComponent<CameraSpeciallyEffect>();
			// One frame lets the new components start. Rig_RegistersCameraAndFollowsTarget checks
			// that the camera is registered directly after Scene().
			Engine.Frame();
		}

		static bool Playing(string name) { return SoundMgr_BCS.Playing.Contains(name); }

		/// <summary>
		/// Runs at most n frames and stops early once until() is true, then returns until() itself.
		/// If the condition already holds, no frame runs and the result is true. With () =&gt;
		/// false it runs exactly n frames and returns false.
		/// </summary>
		static bool Run(int n, System.Func<bool> until)
		{
			for (int i = 0; i < n && !until(); i++) Engine.Frame();
			return until();
		}

		/// <summary>
		/// Effects placed on the car carry the "(Clone)" suffix, and Find looks only among the
		/// car's direct children.
		/// </summary>
		Transform Child(string name) { return m_User.transform.Find(name + "(Clone)"); }

		// The config's numbers use a dot, whatever the device's decimal separator.
		[Theory]
		[InlineData(".")]
		[InlineData(",")]
		public void CameraConfig_AppliesSpringPivotAndCamera(string separator)
		{
			Scene();
			// The clone is edited and made current so that only the separators change. The group
			// separator is set to the other symbol, so "," as the decimal separator comes with "."
			// as the group separator.
			var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			culture.NumberFormat.NumberDecimalSeparator = separator;
			culture.NumberFormat.NumberGroupSeparator = "," == separator ? "." : ",";
			CultureInfo.CurrentCulture = culture;
			try { CamCfg_BCS.Load_Defaut().Apply(m_Cam); }
			finally { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }
			Assert.Equal(5f, m_Rig.m_TurnSpeed);
			Assert.Equal(new Vector3(0, 1.5f, 0), m_Cam.transform.parent.localPosition);
			Assert.Equal(new Vector3(0, 1.2f, -5), m_Cam.transform.localPosition);
			Assert.Equal(3000f, m_Cam.farClipPlane);
		}

		[Fact]
		public void CameraConfig_AxesAllOrNothing()
		{
			Scene();
			var cfg = new CamCfg_BCS();
			cfg.Load(new XmlReader_QUALARA().Parse("<c><pivot><position><x>4</x><y>5</y></position></pivot>"
				+ "<camera><position><x>1</x><y>2</y><z>3</z></position><rotation><y>45</y></rotation></camera></c>").children());
			// The pivot's position gives no z and the camera's rotation gives only y. Both are
			// therefore skipped whole: the pivot keeps this (9, 9, 9) and the camera's angles stay
			// zero, while the complete camera position (1, 2, 3) is applied.
			m_Cam.transform.parent.localPosition = new Vector3(9, 9, 9);
			cfg.Apply(m_Cam);
			Assert.Equal(new Vector3(9, 9, 9), m_Cam.transform.parent.localPosition);
			Assert.Equal(new Vector3(1, 2, 3), m_Cam.transform.localPosition);
			Assert.Equal(Vector3.zero, m_Cam.transform.localEulerAngles);
		}

		[Fact]
		public void Rig_RegistersCameraAndFollowsTarget()
		{
			Scene();
			Assert.Same(m_Cam, CamMgr_BCS.Game);
			Transform target = New("Target", null);
			target.position = new Vector3(10, 0, 0);
			target.eulerAngles = new Vector3(0, 90, 0);
			m_Rig.Target = target;
			m_Rig.m_MoveSpeed = 3;
			m_Rig.m_TurnSpeed = 5;
			Engine.Frame();
			Assert.Equal(1f, m_Rig.transform.position.x, 3);	// 10 * 3 / 30
			// 90 more frames, 3 s at 30 frames per second, give turn speed 5 time to bring the
			// rig's yaw to the target's 90, checked to whole degrees.
			Run(90, () => false);
			Assert.Equal(90f, m_Rig.transform.eulerAngles.y, 0);
		}

		[Fact]
		public void Boost_EasesOutAndBack_ASecondReplacesTheFirst()
		{
			Scene();
			Assert.Equal(90, m_CSE.cameraViewMax);	// from SpeciallyEffect
			// A 10 s boost. Halfway through it the boost sound plays, move speed is 20 and the
			// field of view is over 85.
			m_CSE.BoostCameraEffect(10);
			Assert.True(Playing("boost"));
			Run(45, () => false);
			Assert.Equal(20f, m_Rig.m_MoveSpeed);
			Assert.True(m_Cam.fieldOfView > 85);
			// The second call replaces the first, so the 10 s boost ends early. 135 more frames
			// bring back move speed 30 and field of view 60, and the sound stops.
			m_CSE.BoostCameraEffect(0.5f);
			Run(45 + 15 + 75, () => false);
			Assert.False(Playing("boost"));
			Assert.Equal(30f, m_Rig.m_MoveSpeed);
			Assert.Equal(60f, m_Cam.fieldOfView, 0);
		}

		[Fact]
		public void Missile_WarnsThenHitsTheUser()
		{
			Scene();
			// The entry's value is null; only the key is set. Up to 480 frames are allowed for the
			// AI missile to start and its sight warning to play.
			CarAICtr_BCS.aIMissileDic["2"] = null;
			Assert.True(Run(480, () => StartAIMissile));
			Assert.True(Playing("sightWarning"));
			// The hit comes within 160 more frames. It starts the spin and puts stun and hit
			// effects under the user car.
			Assert.True(Run(160, () => Playing("explosion")));
			Assert.True(missiledRotateEnable);
			Assert.NotNull(Child("fx_stun"));
			Assert.NotNull(Child("fx_hit"));
		}

		[Fact]
		public void Warning_PauseContinue_ThenShieldSkipsSpin()
		{
			Scene();
			m_User.Shield.Enable = true;
			m_User.Boost(true);
			m_CSE.StartTutorialShootUser();
			// While paused, neither the missile flag nor the warning sound is on. ContinueMissile
			// turns both on at once, without a frame in between.
			PauseMissile();
			Assert.False(StartAIMissile || Playing("sightWarning"));
			ContinueMissile();
			Assert.True(StartAIMissile && Playing("sightWarning"));
			Assert.True(Run(160, () => Playing("explosion")));
			// With the shield on, the hit keeps the boost, starts no spin and adds no stun effect,
			// but the hit effect still appears.
			Assert.True(m_User.isBoost);
			Assert.False(missiledRotateEnable);
			Assert.Null(Child("fx_stun"));
			Assert.NotNull(Child("fx_hit"));
		}

		[Fact]
		public void Spin_ThreePhasesThenSavedAngles()
		{
			Scene();
			m_CSE.StartTutorialShootUser();
			Assert.True(Run(160, () => missiledRotateEnable));
			// Yaw change per frame times 30 frames per second. It is negated because the spin
			// lowers the yaw, and the loop stops after 100 samples if the spin never ends.
			var speeds = new List<float>();	// degrees per second, frame by frame
			float yaw = m_User.transform.localEulerAngles.y;
			while (missiledRotateEnable && speeds.Count < 100) {
				Engine.Frame();
				float y = m_User.transform.localEulerAngles.y;
				speeds.Add(-Mathf.DeltaAngle(yaw, y) * 30);
				yaw = y;
			}
			speeds.RemoveAt(speeds.Count - 1);	// the snap back
			Assert.Equal(200f, speeds[13], 0);	// 200 until 100 degrees, up to 500, then down
			Assert.Equal(500f, speeds.Max(), 0);
			// The last step before the snap back is 20 degrees per second slower than the one
			// before it.
			Assert.Equal(speeds[speeds.Count - 2] - 20, speeds.Last(), 0);
			// The spin ends at the yaw of 30 that Scene() set, to two decimals.
			Assert.Equal(30f, m_User.transform.localEulerAngles.y, 2);
		}

		/// <summary>
		/// The ratio is read at Rank - 1. Rank 1 with { 1, 0 } reads 1 and attacks; rank 1 with {
		/// 0, 1 } reads 0 and does not; rank 2 with { 0, 1 } reads index 1, which is 1, and attacks
		/// in both play types.
		/// </summary>
		[Theory]
		[InlineData(1, new float[] { 1, 0 }, true, Game_BCS.PlayType.Story)]
		[InlineData(1, new float[] { 0, 1 }, false, Game_BCS.PlayType.Story)]
		[InlineData(2, new float[] { 0, 1 }, true, Game_BCS.PlayType.Story)]
		[InlineData(2, new float[] { 0, 1 }, true, Game_BCS.PlayType.Free)]
		public void Missile_LevelRatioAtRankMinusOne(int rank, float[] ratios, bool attack, Game_BCS.PlayType type)
		{
			Scene();
			Game_BCS.GameType = type;
			Value_BCS.Story.Current.Ary_AtkRatio = ratios;
			// Story and Free data are both given the same ratios, so the row's PlayType decides
			// which one is read.
			Value_BCS.Free.Current = new Value_Free_BCS.FreeData { Ary_AtkRatio = ratios };
			m_User.Rank = rank;
			CarAICtr_BCS.aIMissileDic["2"] = null;
			// Run returns whether StartAIMissile became true within 450 frames.
			Assert.Equal(attack, Run(450, () => StartAIMissile));
		}

		[Fact]
		public void CameraCuts_PlaceAndRestoreTheCamera()
		{
			Scene();
			Vector3 start = Route_FENRATRA.Default.RouteData.Sampled.getPosition(0);
			Vector3 local = m_Cam.transform.localPosition;
			// Cut 01 puts the camera at the route's first sampled point plus a fixed offset, with
			// a field of view of 20. Cut 03 returns it under Pivot at the local position saved
			// before the cut.
			m_CSE.ChangeCameraSimple01();
			Assert.Equal(start + new Vector3(-7.93f, 1.62f, -5.2f), m_Cam.transform.position);
			Assert.Equal(20f, m_Cam.fieldOfView);
			m_CSE.ChangeCameraSimple03();
			Assert.Equal("Pivot", m_Cam.transform.parent.name);
			Assert.Equal(local, m_Cam.transform.localPosition);
			// With a null first argument, the camera is placed at the given world position.
			m_CSE.ChangeCameraDownTime(null, new Vector3(1, 2, 3), Vector3.zero);
			Assert.Equal(new Vector3(1, 2, 3), m_Cam.transform.position);
		}

		[Fact]
		public void Fx_PlayStopReplayAndLifetimes()
		{
			Scene();
			Transform car = m_User.transform, screen = GO_QUALARA.Find("/FX_Screen");
			Transform hide = FX_Mgr.playFX(typeof(FX_AutoHide), "fx_win", car, Vector3.up);
			Transform release = FX_Mgr.playFX(typeof(FX_AutoRelease), "fx_hit", car, Vector3.zero);
			Transform bonus = FX_Mgr.playFX(typeof(FX_Bonus), "fx_stun", car, Vector3.zero);
			// Stopping only hides the effect. replayFX shows it again at the given local position.
			FX_Mgr.stopFX(hide);
			Assert.False(hide.gameObject.activeSelf);
			FX_Mgr.replayFX(hide, Vector3.one);
			Assert.True(hide.localPosition == Vector3.one && hide.gameObject.activeSelf);
			Transform skid = New("skid", car);
			skid.gameObject.AddComponent<FX_SkidTrail>().Detach();
			// After 35 frames the bonus effect is hidden and the detached skid trail is destroyed.
			// After 30 more (65 in all) the auto-hide effect is hidden and the auto-release one is
			// destroyed.
			Run(35, () => false);
			Assert.False(bonus.gameObject.activeSelf);
			// Compared with == rather than Assert.Null so that a destroyed object counts as null,
			// as with Unity's Object equality.
			Assert.True(skid == null);
			Run(30, () => false);
			Assert.False(hide.gameObject.activeSelf);
			Assert.True(release == null);

			FX_Screen.Disp_SpeedLine(3);
			// 3 of the 6 speed lines are shown.
			Assert.Equal(3, screen.Cast<Transform>().Count(t => t.gameObject.activeSelf));
			FX_Screen.Dis_SpeedLine_Disappear();
			Assert.DoesNotContain(screen.Cast<Transform>(), t => t.gameObject.activeSelf);
			FX_Screen.Disp_Win = true;
			// The win display adds two children to FX_Screen and removes them when it is turned
			// off.
			Assert.Equal(8, screen.childCount);
			FX_Screen.Disp_Win = false;
			Assert.Equal(6, screen.childCount);
			GO_QUALARA.Destroy(GO_QUALARA.Find("/FX_Screen/FX_suduxian06"));
			FX_Screen.Dis_SpeedLine_Disappear();	// a line missing from the scene is skipped
		}

		/// <summary>
		/// A particle object with a renderer whose material uses the "Particles" shader, which the
		/// texture loaders below fill.
		/// </summary>
		static ParticleSystemRenderer Particles(string name, Transform parent)
		{
			GameObject go = New(name, parent).gameObject;
			go.AddComponent<ParticleSystem>();
			var r = go.AddComponent<ParticleSystemRenderer>();
			r.sharedMaterial = new Material(Shader.Find("Particles"));
			return r;
		}

		/// <summary>
		/// Counts OnPostRender calls to tell how many times the effects camera actually rendered.
		/// </summary>
		class RenderCount : MonoBehaviour { public int Count; void OnPostRender() { Count++; } }

		[Fact]
		public void FxSheet_RendersEffectsAndMapsShieldUVs()
		{
			Engine.Clear();
			Sys.Env.Layer.Init();
			FxGRT_BCS.Init();
			Transform shield = New("shield", null);
			var rend = Particles("1", shield);
			rend.mesh = new Mesh { uv = new[] { Vector2.zero, Vector2.one } };
			FxGRT_BCS.adjustUV_Shield(shield);
			// The UV (0, 0) goes to (0, 0.5) and (1, 1) to (0.5, 1): halved, then raised by 0.5,
			// which maps the mesh into the top left quarter of the sheet.
			Assert.Equal(new[] { new Vector2(0, 0.5f), new Vector2(0.5f, 1) }, rend.mesh.uv);
			var dunRend = Particles("dun01", shield);
			FxTexMgr_BCS.LoadT2D_Shield(shield);
			Assert.Equal("wenli_00046", dunRend.sharedMaterial.mainTexture.name);
			Assert.Equal("wenli01", dunRend.sharedMaterial.GetTexture("_NoiseTex").name);

			GRT_FX_BCS.Init();
			Assert.Same(GRT_FX_BCS.RT, GRT.Cam_FX.targetTexture);
			// The temporary shield effect made by Init is put on the layer named Layer_GRT.
			Assert.Equal(LayerMask.NameToLayer("Layer_GRT"), GO_QUALARA.Find("/fx_shield_temp(Clone)").gameObject.layer);
		}

		[Theory]
		[InlineData(Requirement_BCS.HwLevel.High, 4)]
		[InlineData(Requirement_BCS.HwLevel.Medium, 2)]
		[InlineData(Requirement_BCS.HwLevel.Low, 1)]
		public void FxSheet_RenderThinsFramesByLevel(Requirement_BCS.HwLevel level, int renders)
		{
			Engine.Clear();
			GRT.Attach();
			var count = GRT.Cam_FX.gameObject.AddComponent<RenderCount>();
			// Requirement_BCS.Level is static, so it is saved and restored before the assertion,
			// and a failed count cannot leave it changed for other tests.
			var saved = Requirement_BCS.Level;
			Requirement_BCS.Level = level;
			for (int i = 0; i < 12; i++) GRT_FX_BCS.Render();
			Requirement_BCS.Level = saved;
			Assert.Equal(renders, count.Count);
		}

		[Fact]
		public void Sky_LoadsOnceAndCleansUp()
		{
			Engine.Clear();
			// Cleanup first, because Load returns a sky that is already loaded. A sky from an
			// earlier test would otherwise be returned here.
			Sky_BCS.Cleanup();
			Transform sky = Sky_BCS.Load(New("Cam", null), "sky", "Unlit/Texture");
			Assert.Equal(2e4f, sky.localScale.x);
			Assert.Equal("sky", sky.renderer.material.mainTexture.name);
			// A second Load returns the same sky and ignores its arguments, even a null camera.
			Assert.Same(sky, Sky_BCS.Load(null, "other", "x"));
			Sky_BCS.Cleanup();
			// Cleanup destroys the sky and clears the camera that Load stored.
			Assert.True(sky == null && Sky_BCS.Cam == null);
		}
	}
}
