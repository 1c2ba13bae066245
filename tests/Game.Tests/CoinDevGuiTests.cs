/*
 * Drives the coin manager and the developer GUI through the engine's frame loop. Each test calls
 * Reset first, because Bonus_CoinMgr_BCS and the dev panels keep their state in statics that would
 * otherwise carry over from earlier tests. A test then loads coin groups from XML, places a user
 * car and advances frames, or presses GUI buttons by their labels. GuiHost draws the dev GUI from
 * OnGUI on every frame, so a pressed label only takes effect while DevGUI_BCS.Enabled is true.
 */
using System;
using System.Linq;
using System.Reflection;
using FENRATRA;
using QUALARA;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CoinDevGuiTests
	{
		// Plays the main object's part: draws the dev GUI in the frame's OnGUI.
		internal class GuiHost : MonoBehaviour { void OnGUI() { DevGUI_BCS.OnGUI(); } }

		/// <summary>
		/// CG_A makes 2 clones spaced 0.1, shifted 0.3 sideways, reversed, on layout line_01. CG_B
		/// asks for 3 clones but is marked ignore.
		/// </summary>
		const string CG_A = "<coin-group name=\"CG_A\"><clone-number>2</clone-number><clone-space>0.1</clone-space><horizontal>0.3</horizontal><reverse>true</reverse><id>line_01</id></coin-group>";
		const string CG_B = "<coin-group name=\"CG_B\"><clone-number>3</clone-number><ignore>true</ignore><id>line_02</id></coin-group>";

		static Bonus_CoinGroup_BCS Load(string xml) => Bonus_CoinMgr_BCS.Load(new XmlReader_QUALARA().Parse(xml));

		/// <summary>
		/// Writes the private static m_User field by reflection, because the tests have no other
		/// way to choose the user car; passing null leaves no user car.
		/// </summary>
		static void SetUser(Car_FENRATRA car) =>
			typeof(Car_FENRATRA).GetField("m_User", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, car);

		/// <summary>
		/// The engine is cleared first, then every static goes back to the value the tests start
		/// from (speed 0, scale 1, skid 130, wheel 2). Last, the Bonus/Bonus_Coin parents and the
		/// GUI host are created again in the fresh scene. The gui argument decides whether the dev
		/// GUI is drawn and so whether presses reach it.
		/// </summary>
		static void Reset(bool gui = false)
		{
			Engine.Clear();
			Bonus_CoinMgr_BCS.Instance = null;
			Bonus_CoinMgr_BCS.TF_Container_Cloned = null;
			Bonus_CoinMgr_BCS.GO_Template = null;
			Bonus_CoinMgr_BCS.Dirty_Cloned = false;
			DevGUI_CoinClone_BCS.CoinGroup = null;
			DevGUI_CoinHori_BCS.CoinGroup = null;
			DevGUI_Speed_BCS.Value = 0;
			DevGUI_Scale_BCS.Value = 1;
			DevGUI_SkidSteerSpd_BCS.Value = 130;
			DevGUI_Wheel_BCS.Value = 2;
			DevGUI_BCS.Enabled = gui;
			DevGUI_BCS.Current = 0;
			SetUser(null);
			GO_QUALARA.New("Bonus_Coin", GO_QUALARA.New("Bonus", null));
			GO_QUALARA.New("GUI", null).gameObject.AddComponent<GuiHost>();
		}

		static Car_FENRATRA UserAt(float x, float z)
		{
			var car = GO_QUALARA.New("Car_0", null).gameObject.AddComponent<Car_FENRATRA>();
			car.transform.position = new Vector3(x, 0, z);
			SetUser(car);
			return car;
		}

		/// <summary>
		/// The press is queued first and takes effect during the OnGUI of the frame that runs next.
		/// </summary>
		static void Press(string label)
		{
			Engine.PressButton(label);
			Engine.Frame();
		}

		[Fact]
		public void Load_ListsGroupsAndTheirClones()
		{
			Reset();
			var a = Load(CG_A);
			var b = Load(CG_B);
			var mgr = Bonus_CoinMgr_BCS.Instance;

			// Groups are kept in load order, and clone names are numbered from 1.
			Assert.Equal(new[] { a, b }, mgr.Ary_Group);
			Assert.Equal(new[] { "CG_A_1", "CG_A_2" }, mgr.Ary_Cloned.Select(c => c.name));
			Assert.Equal(5, a.transform.childCount);			// coins of layout line_01
			Assert.Equal(0, b.transform.childCount);			// ignored: no coins, no clones
			Assert.Equal(0.1f, mgr.Ary_Cloned[1].transform.position.x, 3);	// reversed: to the left
			Assert.Equal(93.40f, a.Center.x, 2);				// the middle of the coins, moved by horizontal 0.3
			Assert.Equal(35.74f, a.Center.z, 2);
			Assert.Equal(10.46f, a.Radius, 2);

			Bonus_CoinMgr_BCS.Cleanup();
			// Cleanup destroys the groups, so the destroyed group compares equal to null; the
			// clone container and the template are cleared as well.
			Assert.True(null == a && null == Bonus_CoinMgr_BCS.TF_Container_Cloned && null == Bonus_CoinMgr_BCS.GO_Template);
		}

		[Fact]
		public void Update_HandsTheFirstNearbyGroupToTheCoinPanels()
		{
			Reset(true);
			Load(CG_A);
			var b = Load(CG_B);
			// Group a is loaded first but lies far away, so b is the first group close enough to
			// the car.
			var car = UserAt(-21.8f, 110);					// line_02 edge is about 10 away
			Engine.Frame();
			Assert.Same(b, DevGUI_CoinClone_BCS.CoinGroup);
			Assert.Same(b, DevGUI_CoinHori_BCS.CoinGroup);
			// The clone panel shows b's clone-number, 3.
			Assert.Equal(3, DevGUI_CoinClone_BCS.Value);

			// Once no group is near, both panels drop the group and the value reads 0.
			car.transform.position = new Vector3(0, 0, -100);
			Engine.Frame();
			Assert.Null(DevGUI_CoinClone_BCS.CoinGroup);
			Assert.Equal(0, DevGUI_CoinClone_BCS.Value);
		}

		[Fact]
		public void CoinPanelButtons_ApplyToTheGroup_AndTheCommonRowSwitchesPanels()
		{
			Reset(true);
			var a = Load(CG_A);
			// This point is next to a's centre (93.40, 35.74), so a goes to the panels on the
			// first pressed frame.
			UserAt(93, 36);
			// The clone count goes from 2 to 3 and the spacing from 0.1 to 0.11; the clones are
			// then rebuilt, so there are 3 of them.
			Press("+ 1");
			Press("+ 0.01");
			Assert.Equal(3, a.Config.CloneCount);
			Assert.Equal(0.11f, a.Config.CloneSpace, 4);
			Assert.Equal(3, Bonus_CoinMgr_BCS.Instance.Ary_Cloned.Length);

			// This label switches to the horizontal panel; the offset goes 0.3 - 0.05 = 0.25 and
			// is applied to both the config and the group's local x.
			Press("金币-左右位置");
			Press("- 0.05");
			Assert.Equal(0.25f, a.Config.Horizontal, 4);
			Assert.Equal(0.25f, a.transform.localPosition.x, 4);
		}

		/// <summary>
		/// Each row gives a panel index, its step buttons and its bounds. Sixty presses cover the
		/// largest range, 0 to 500 in steps of 10, which needs 50. The bounds hold even though no
		/// coin group is attached.
		/// </summary>
		[Theory]
		[InlineData(0, "- 1", "+ 1", 0f, 5f)]
		[InlineData(1, "- 0.05", "+ 0.05", -0.5f, 0.5f)]
		[InlineData(2, "- 0.05", "+ 0.05", 0.5f, 2.05f)]
		[InlineData(3, "- 10", "+ 10", 0f, 300f)]
		[InlineData(4, "- 10", "+ 10", 0f, 500f)]
		[InlineData(5, "- 10", "+ 10", 0f, 300f)]
		public void Panels_ClampAtBothEnds(int panel, string down, string up, float min, float max)
		{
			Reset(true);
			DevGUI_BCS.Current = panel;
			// Value is a static property on each panel type, so it is read with a null target.
			var value = DevGUI_BCS.Ary_Panel[panel].GetType().GetProperty("Value");
			for (var i = 0; i < 60; ++i) Press(down);
			Assert.Equal(min, Convert.ToSingle(value.GetValue(null)), 3);
			for (var i = 0; i < 60; ++i) Press(up);
			Assert.Equal(max, Convert.ToSingle(value.GetValue(null)), 3);
		}

		[Fact]
		public void SpeedPanel_ZeroTwice_ThenRestoresTheLastSpeed()
		{
			Reset();
			DevGUI_Speed_BCS.Value = 120;
			DevGUI_BCS.Current = 4;
			Press("0 <-");									// dev GUI off: not drawn
			Assert.Equal(120f, DevGUI_Speed_BCS.Value);
			DevGUI_BCS.Enabled = true;
			// After two presses of this button the speed reads 0, and "-> 120" then brings back
			// the 120 that was set before.
			Press("0 <-");
			Press("0 <-");
			Assert.Equal(0f, DevGUI_Speed_BCS.Value);
			Press("-> 120");
			Assert.Equal(120f, DevGUI_Speed_BCS.Value);
		}

		[Fact]
		public void CoinPanel_AppliesOnlyWhenAValueChanged()
		{
			Reset(true);
			// A clone-number of 5 sits at the clone panel's upper bound, so "+ 1" can't change it.
			var a = Load(CG_A.Replace("<clone-number>2", "<clone-number>5"));
			UserAt(93, 36);
			var mgr = Bonus_CoinMgr_BCS.Instance;
			// The first frame hands the group to the panel, and the read clears the dirty flag.
			// The second frame shows that merely having the group does not set the flag again.
			Engine.Frame();
			_ = mgr.Ary_Cloned;								// reading clears Dirty_Cloned
			Engine.Frame();
			Press("+ 1");									// clamped at 5: no change
			Assert.False(Bonus_CoinMgr_BCS.Dirty_Cloned);
			Press("- 1");
			// Only a real change, here 5 to 4, marks the clones dirty, and they are rebuilt with 4
			// entries.
			Assert.True(Bonus_CoinMgr_BCS.Dirty_Cloned);
			Assert.Equal(4, mgr.Ary_Cloned.Length);
		}
	}
}
