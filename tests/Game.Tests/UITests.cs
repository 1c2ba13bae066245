/*
 * Checks how FUI pages are built from XML and how their widgets' meshes come out. P_Mgr supplies a
 * one-atlas manager, and P_Page wraps widget XML in a 1000x500 page, creates it, builds its quads
 * and captures console output as log. The name prefix picks the widget type and cut: a 31 widget
 * is three quads side by side, a 33 widget a 3x3 grid, each quad listed LT, LB, RB, RT.
 * Floating-point UVs are compared with the Tol comparer.
 */
using System;
using System.IO;
using System.Linq;
using FENRATRA;
using FUI;
using QUALARA;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UITests
	{
		// A manager with one 100x100 atlas "t": "bar" is 100x20 with end pieces 10 (left) and 30 (right);
		// "box" is 40x40 at (20,40) with margins 4 (left), 8 (right), 6 (top), 10 (bottom)
		static FUI_Mgr P_Mgr()
		{
			Engine.Clear();
			var mgr = new GameObject("ui").AddComponent<FUI_Mgr>();
			// Texture size 100 means each UV is the pixel value divided by 100, with v flipped (1
			// - y/100).
			var map = new FUI_Map { TexX = 100, TexY = 100 };
			var bar = new FUI_Area { UV = (Rect_QUALARA)new Rect(0, 0, 100, 20) };
			bar.Margin.xMin = 10;
			bar.Margin.xMax = 30;
			map.Dict["bar"] = bar;
			map.Dict["dot"] = new FUI_Area { UV = (Rect_QUALARA)new Rect(0, 50, 10, 10) };
			var box = new FUI_Area { UV = (Rect_QUALARA)new Rect(20, 40, 40, 40) };
			box.Margin.xMin = 4;
			box.Margin.xMax = 8;
			box.Margin.yMin = 6;
			box.Margin.yMax = 10;
			map.Dict["box"] = box;
			mgr.Maps["t"] = map;
			return mgr;
		}

		/// <summary>
		/// Console output is redirected so that messages from Create and CreateQuad end up in log.
		/// The finally block restores the old writer and fills log even if creation throws.
		/// </summary>
		static FUI_Page P_Page(FUI_Mgr mgr, string widgets, out string log)
		{
			var outWas = Console.Out;
			var sw = new StringWriter();
			Console.SetOut(sw);
			try
			{
				var page = FUI_Page.Create(new XmlReader_QUALARA().Parse("<page name=\"p\" w=\"1000\" h=\"500\">" + widgets + "</page>"), mgr);
				// Quads are built after Create, once every widget and its host exist.
				page.CreateQuad();
				return page;
			}
			finally { Console.SetOut(outWas); log = sw.ToString(); }
		}

		/// <summary>
		/// Builds a &lt;w&gt; element with the given name followed by the extra child XML.
		/// </summary>
		static string W(string name, string more) { return "<w><name>" + name + "</name>" + more + "</w>"; }

		static Vector3[] Verts(FUI_Base w) { return GO_QUALARA.getMesh(w.transform).vertices; }
		static Vector2[] UVs(FUI_Base w) { return GO_QUALARA.getMesh(w.transform).uv; }

		[Fact]
		public void Page_FromXml_TypesWidgets_LinksHosts_MakesClones_KeepsFirstOfADuplicate()
		{
			string log;
			var page = P_Page(P_Mgr(),
				W("btn31_ok", "<host>dlg33_bg</host><texture>bar</texture><bound>100,100,200,20</bound>") +
				W("dlg33_bg", "<texture>dot</texture><bound>0,0,400,300</bound>") +
				W("dummy_1", "") + W("zzz_1", "") +
				W("icon_star", "<host>dlg33_bg</host><texture>dot</texture><bound>10,20,10,10</bound><clone>2,40,5</clone>") +
				W("img_a", "<bound>1,1,1,1</bound>") + W("img_a", "<bound>2,2,2,2</bound>"), out log);

			// The zzz widget is dropped and logged, while dummy is dropped without a message. The
			// clone spec 2,40,5 adds icon_star_1 and icon_star_2, and the duplicate img_a keeps
			// its first bound.
			Assert.Equal(new[] { "btn31_ok", "dlg33_bg", "icon_star", "icon_star_1", "icon_star_2", "img_a" }, page.Dict.Keys.OrderBy(k => k));
			Assert.IsType<FUI_Button31>(page.Dict["btn31_ok"]);
			Assert.IsType<FUI_Dialog33>(page.Dict["dlg33_bg"]);
			Assert.IsType<FUI_Icon>(page.Dict["icon_star_2"]);
			Assert.Contains("Unknown XmlNode: zzz", log);
			Assert.DoesNotContain("dummy", log);
			Assert.Equal(1f, page.Dict["img_a"].Bound.xMin);

			// bg's centre (200, 150) relative to the canvas centre (500, 250), with y up, gives
			// (-300, 100).
			var bg = page.Dict["dlg33_bg"];
			Assert.Same(bg, page.Dict["btn31_ok"].Host);           // host listed after the child
			Assert.Same(bg, page.Dict["icon_star_2"].Host);
			Assert.Same(bg.transform, page.Dict["icon_star_2"].transform.parent);
			// Clone 2 is moved twice by (40, 5): 10 + 80 = 90 and 20 + 10 = 30. Its centre (95,
			// 35) against the host centre gives x -105 and y 150 - 35 = 115.
			Assert.Equal(new Rect(90, 30, 10, 10), page.Dict["icon_star_2"].Bound.Raw);
			// placed from the host's centre (200,150), y up
			Assert.Equal(new Vector3(-105, 115, page.Dict["icon_star_2"].DefaultZ), page.Dict["icon_star_2"].transform.localPosition);
			// no host: from the canvas centre (500,250)
			Assert.Equal(new Vector3(-300, 100, bg.DefaultZ), bg.transform.localPosition);
		}

		[Fact]
		public void UI3D_LoadsTheScreens_AfterEveryClear_AndHandsClicksOn()
		{
			// Runs twice to show that the screens are loaded again after each Engine.Clear.
			for (int i = 0; i < 2; i++)
			{
				Engine.Clear();
				UIEV_About.Init();

				Assert.Equal("2.4.7", UI3D.About.Num.Version.Value);
				// The text "2.4.7" has five glyphs at four vertices each.
				Assert.Equal(5 * 4, Verts(UI3D.About.Num.Version).Length);   // a quad per glyph
				Assert.True(UI3D.About.Page.GetComponentInChildren<Renderer>().enabled);
				// The scale is 1080 / 720 = 1.5.
				Assert.Equal(1.5f, UI3D.About.Page.transform.localScale.y, 3);   // 720 canvas on 1080

				QUALARA.UICore.Clickable got = null;
				// E_Click receives the button that was clicked.
				UI3D.BuyG.Btn.Close.E_Click = c => got = c;
				UI3D.BuyG.Btn.Close.Click();
				Assert.Same(UI3D.BuyG.Btn.Close, got);
			}
		}

		[Fact]
		public void Puzzle31_MirrorH_SwapsTheEndPieces()
		{
			string log;
			var page = P_Page(P_Mgr(),
				W("btn31_n", "<texture>bar</texture><bound>0,0,200,20</bound>") +
				W("btn31_m", "<texture>bar</texture><bound>0,0,200,20</bound><uvmir_h>1</uvmir_h>"), out log);

			var n = page.Dict["btn31_n"];
			// Unmirrored, the first quad is the 10-wide left end with u running from 0 to 0.1.
			Assert.Equal(10f, Verts(n)[3].x - Verts(n)[0].x);
			Assert.Equal(new[] { 0f, 0.1f }, new[] { UVs(n)[0].x, UVs(n)[3].x });

			// the right end (70..100) comes first, mirrored; the left end (0..10) last
			var m = page.Dict["btn31_m"];
			// The first quad is 30 wide with u from 1 down to 0.7, and the last is 10 wide with u
			// from 0.1 down to 0.
			Assert.Equal(30f, Verts(m)[3].x - Verts(m)[0].x);
			Assert.Equal(10f, Verts(m)[11].x - Verts(m)[8].x);
			Assert.Equal(new[] { 1f, 0.7f, 0.1f, 0f }, new[] { UVs(m)[0].x, UVs(m)[3].x, UVs(m)[8].x, UVs(m)[11].x });
		}

		[Fact]
		public void Puzzle31_Resize_MovesTheRightPiece()
		{
			string log;
			var page = P_Page(P_Mgr(), W("btn31_n", "<texture>bar</texture><bound>0,0,200,20</bound>"), out log);
			var b = (FUI__Puzzle_31)page.Dict["btn31_n"];

			// Resize keeps the left edge at -100 and grows to the right, so the right edge is -100
			// + 500 = 400. The 30-wide right piece covers 370..400, the middle ends at 370, and
			// the height of 20 gives y of ±10.
			b.Resize(500);

			var v = Verts(b);
			Assert.Equal(500, b.getGeometryWidth(null));
			Assert.Equal(-100f, v[0].x);
			Assert.Equal(-90f, v[3].x);
			Assert.Equal(new[] { 10f, -10f, -10f, 10f }, new[] { v[0].y, v[1].y, v[2].y, v[3].y });   // LT LB RB RT
			Assert.Equal(new[] { 370f, 370f, 370f, 370f, 400f, 400f }, new[] { v[6].x, v[7].x, v[8].x, v[9].x, v[10].x, v[11].x });
		}

		[Fact]
		public void Puzzle33_CutsNinePieces_HMirrorsTheLeftColumn_ResizesEveryRow()
		{
			string log;
			var page = P_Page(P_Mgr(),
				W("dlg33_n", "<texture>box</texture><bound>0,0,200,100</bound>") +
				W("dlg33h_m", "<texture>box</texture><bound>0,0,200,100</bound>") +
				W("dlg33hv_r", "<texture>box</texture><bound>0,0,200,100</bound>") +
				W("dlg33_x", "<texture>box</texture><bound>0,0,200,100</bound><uvmir_h>1</uvmir_h><uvmir_v>1</uvmir_v>"), out log);

			// quads row by row, LT LB RB RT each: corners at the margins' sizes, the centre takes the rest
			var n = (FUI__Puzzle_33)page.Dict["dlg33_n"];
			var v = Verts(n);
			var uv = UVs(n);
			// Nine quads at four vertices each.
			Assert.Equal(36, v.Length);
			// The box is centred on 200x100, so x runs -100..100 and y 50..-50. On the atlas, u
			// runs 20/100 to 60/100; the top v is 1 - 40/100 = 0.6 and the top margin 6 gives
			// 0.54. The bottom right corner starts at u 0.52 (60 - 8) and v 0.3 (1 - 70/100).
			Assert.Equal(new[] { new Vector3(-100, 50, 0), new Vector3(-96, 44, 0) }, new[] { v[0], v[2] });     // top left 4x6
			Assert.Equal(new[] { new Vector3(-96, 44, 0), new Vector3(92, -40, 0) }, new[] { v[16], v[18] });    // centre
			Assert.Equal(new[] { new Vector3(92, -40, 0), new Vector3(100, -50, 0) }, new[] { v[32], v[34] });   // bottom right 8x10
			Assert.Equal(new[] { 0.2f, 0.6f, 0.24f, 0.54f, 0.52f, 0.3f, 0.6f, 0.2f },
				new[] { uv[0].x, uv[0].y, uv[2].x, uv[2].y, uv[32].x, uv[32].y, uv[34].x, uv[34].y }, new Tol());

			// 33H: the right column is the left one mirrored (4 wide); 33HV also turns it upside down
			var m = page.Dict["dlg33h_m"];
			// The right column starts at 100 - 4 = 96, and its u runs 0.24 to 0.2, the left margin
			// reversed.
			Assert.Equal(new[] { 96f, 96f }, new[] { Verts(m)[8].x, Verts(m)[32].x });
			Assert.Equal(new[] { 0.24f, 0.6f, 0.2f, 0.54f, 0.24f, 0.3f, 0.2f, 0.2f },
				new[] { UVs(m)[8].x, UVs(m)[8].y, UVs(m)[10].x, UVs(m)[10].y, UVs(m)[32].x, UVs(m)[32].y, UVs(m)[34].x, UVs(m)[34].y }, new Tol());
			var r = page.Dict["dlg33hv_r"];
			// 33HV also reverses v in that column, 0.54 to 0.6.
			Assert.Equal(new[] { 0.24f, 0.54f, 0.2f, 0.6f }, new[] { UVs(r)[8].x, UVs(r)[8].y, UVs(r)[10].x, UVs(r)[10].y }, new Tol());

			// both mirrors: the top right corner (8 wide) comes first, flipped both ways
			var x = page.Dict["dlg33_x"];
			// The first quad is the 8-wide right corner, so it ends at -100 + 8 = -92, with u
			// reversed (0.6 to 0.52) and v reversed (0.54 to 0.6).
			Assert.Equal(-92f, Verts(x)[2].x);
			Assert.Equal(new[] { 0.6f, 0.54f, 0.52f, 0.6f }, new[] { UVs(x)[0].x, UVs(x)[0].y, UVs(x)[2].x, UVs(x)[2].y }, new Tol());

			// Width 300 puts the right edge at -100 + 300 = 200, and the right column starts at
			// 200 - 8 = 192 on every row.
			n.Resize(300);
			v = Verts(n);
			Assert.Equal(new[] { -100f, 192f, 200f, 192f, 200f }, new[] { v[0].x, v[8].x, v[11].x, v[32].x, v[35].x });
		}

		[Theory]
		[InlineData("flash31_a", true)]
		[InlineData("flash31h_a", true)]
		[InlineData("btn31_a", false)]
		public void Flash31_UVs_AreTheWidthSharesOfThePieces(string name, bool flash)
		{
			string log;
			var page = P_Page(P_Mgr(), W(name, "<texture>bar</texture><bound>0,0,400,20</bound>"), out log);
			var w = page.Dict[name];
			var uv1 = GO_QUALARA.getMesh(w.transform).uv1;

			Assert.Equal(flash ? FUI_Base.MtrlType.Flash : FUI_Base.MtrlType.RT, w.XNT_Mtrl);
			if (!flash) { Assert.Empty(uv1); return; }

			// ends 10 and 30 (a 31H rebuilds the right end from the left: 10) on a bound of 400
			float l = 10 / 400f, r = (name.StartsWith("flash31h") ? 10 : 30) / 400f;
			Assert.Equal(new[] { 0f, 0f, l, l, l, 1 - r, 1 - r, 1f },
				new[] { uv1[0].x, uv1[1].x, uv1[2].x, uv1[3].x, uv1[4].x, uv1[6].x, uv1[8].x, uv1[11].x }, new Tol());
			Assert.Equal(new[] { 1f, 0f }, new[] { uv1[0].y, uv1[1].y });
		}

		/// <summary>
		/// Treats floats within 1e-5 as equal. The constant hash puts every value in one bucket,
		/// which stays consistent with an equality that is not exact.
		/// </summary>
		class Tol : System.Collections.Generic.IEqualityComparer<float>
		{
			public bool Equals(float a, float b) { return Math.Abs(a - b) < 1e-5f; }
			public int GetHashCode(float f) { return 0; }
		}

		[Fact]
		public void UnknownHost_IsLogged_AndLeftUnlinked()
		{
			string log;
			// The widget keeps the page as its parent. Its centre (5, 5) is placed from the canvas
			// centre (500, 250), which gives (-495, 245).
			var page = P_Page(P_Mgr(), W("img_x", "<host>nothere</host><texture>dot</texture><bound>0,0,10,10</bound>"), out log);
			var w = page.Dict["img_x"];

			Assert.Contains("parent not found: nothere", log);
			Assert.Null(w.Host);
			Assert.Same(page.transform, w.transform.parent);
			Assert.Equal(new Vector3(-495, 245, w.DefaultZ), w.transform.localPosition);
		}
	}
}
