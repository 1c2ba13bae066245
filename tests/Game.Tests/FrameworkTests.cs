/*
 * Checks the framework helpers: saving and loading the XML UI atlas, the XML parser's error
 * position, the start-up counting of Env.Initializer and Sys.Event, layer lookup from
 * TagManager.asset, XmlReader node-set queries, integer list parsing and Rect_QUALARA flips.
 * CountMain counts its Init calls, which shows whether and how often main was started. Tests that
 * touch Env begin with Engine.Clear so that no earlier registration counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using QUALARA;
using Sys;
using UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FrameworkTests
	{
		/// <summary>
		/// Every Init call adds one, so a Count of 1 means main started exactly once.
		/// </summary>
		class CountMain : iMain
		{
			public int Count;
			public override void Init() { ++Count; }
		}

		// Env.Main set through Construct with no camera steps, then the steps cleared
		static CountMain P_Construct()
		{
			Engine.Clear();
			var main = new CountMain();
			Env.Construct(main, () => new string[0]);
			Env.Reset();
			return main;
		}

		static TexArea_QUALARA P_Area(string name, string file, Rect content, Rect_QUALARA margin)
		{
			// The content rect is converted from a Unity Rect; the margin may be null.
			return new TexArea_QUALARA { Name = name, Filename = file, Rect_Content = (Rect_QUALARA)content, Rect_Margin = margin };
		}

		[Fact]
		public void XmlUI_SaveThenLoad_GivesBackWhatWasSaved_SortedByName()
		{
			// Each run gets its own temporary directory, which is removed at the end.
			string dir = Path.Combine(Path.GetTempPath(), "fw_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "atlas.xml");
			var margin = new Rect_QUALARA { xMin = 2, xMax = 62, yMin = 3, yMax = 61 };
			var areas = new List<TexArea_QUALARA> {
				P_Area("c_icon", "icon.png", new Rect(1, 2, 8, 8), null),
				P_Area("b_btn", null, new Rect(4, 8, 32, 16), null),
				P_Area("a_bg", "bg.png", new Rect(0, 0, 64, 64), margin),
			};
			var dim = new Point_QUALARA { X = 32, Y = 16 };
			// Saved with directory "ui/", texture atlas.png sized 512x256, position 1,2 and area
			// size 32x16. The load callback reports these as name, size, texture size, position.
			Xml_UI.Save(file, "ui/", "atlas.png", 512, 256, 1, 2, dim, areas);

			var got = new List<string>();
			Xml_UI.Load(file,
				d => got.Add("dir " + d),
				(n, w, h, tw, th, x, y) => got.Add($"tex {n} {w},{h} {tw},{th} {x},{y}"),
				(n, f, c, m) => got.Add($"{n} {f} {c.x},{c.y},{c.width},{c.height} {m.xMin},{m.xMax},{m.yMin},{m.yMax}"));

			// The areas were saved in the order c, b, a and come back sorted by name. A null
			// margin loads as all zeros.
			Assert.Equal(new[] {
				"dir ui/",
				"tex atlas.png 32,16 512,256 1,2",
				"a_bg bg.png 0,0,64,64 2,62,3,61",
				// no filename: the previous area's
				"b_btn bg.png 4,8,32,16 0,0,0,0",
				"c_icon icon.png 1,2,8,8 0,0,0,0",
			}, got);
			Directory.Delete(dir, true);
		}

		[Fact]
		public void MalformedXml_RaisesParserExceptionWithLineAndColumn()
		{
			var sb = new StringBuilder("<root>\n  <areas>\n  </area>\n</root>");
			var ex = Assert.ThrowsAny<Exception>(() => Xml_UI.Parse(sb, null, null, null));
			// The exception type is checked by its full name through reflection.
			Assert.Equal("Mono.Xml.SmallXmlParserException", ex.GetType().FullName);
			Assert.Equal(3, ex.GetType().GetProperty("Line").GetValue(ex));
			Assert.Equal(5, ex.GetType().GetProperty("Column").GetValue(ex));
			Assert.EndsWith("At (3,5)", ex.Message);
		}

		[Fact]
		public void Initializer_RunsInitOnce_AfterTheLastStep()
		{
			var main = P_Construct();
			// The steps form a set, and Init runs only when the last one is removed. Trace: adding
			// camera, scene, camera gives {camera, scene}; removing camera leaves {scene};
			// removing ghost changes nothing.
			Env.Initializer.Add("camera");
			Env.Initializer.Add("scene");
			Env.Initializer.Add("camera");			// logged, still one step
			Env.Initializer.Remove("camera");
			Env.Initializer.Remove("ghost");		// logged, changes nothing
			Assert.Equal(0, main.Count);
			Env.Initializer.Remove("scene");
			Assert.Equal(1, main.Count);
			// The set is already empty, so removing scene again does not run Init a second time.
			Env.Initializer.Remove("scene");
			Assert.Equal(1, main.Count);
		}

		[Fact]
		public void Event_StartsMainOnce_AfterAllThreeReports()
		{
			var main = P_Construct();
			// Main starts once all three reports are in, here scene, magnifier camera and then
			// main camera; a repeated report does not start it again.
			var ev = new Sys.Event();
			ev.E_onInitScene();
			ev.E_onInitCamera_Magnifier();
			Assert.Equal(0, main.Count);
			ev.E_onInitCamera_Main();
			Assert.Equal(1, main.Count);
			ev.E_onInitScene();
			Assert.Equal(1, main.Count);
		}

		[Fact]
		public void Layer_MissingFromSettings_ReadsMinusOne()
		{
			// Edits the TagManager.asset copied next to the test binaries. The finally block
			// restores the text and runs Layer.Init again, so later tests see the normal layers.
			string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
			string text = File.ReadAllText(path);
			try
			{
				// With the Layer_Magnifier name blanked, that lookup gives -1 while the other
				// layers keep 14 and 8.
				File.WriteAllText(path, text.Replace("  - Layer_Magnifier", "  - "));
				Engine.Clear();
				Env.Layer.Init();
				Assert.Equal(-1, Env.Layer.Magnifier);
				Assert.Equal(14, Env.Layer.GRT);
				Assert.Equal(8, Env.Layer.RoleUI);
			}
			finally
			{
				File.WriteAllText(path, text);
				Engine.Clear();
				Env.Layer.Init();
			}
		}

		[Fact]
		public void NodeSet_ChildrenOfASet_Filter_EqPastTheEnd_EmptyText_TraversalStops()
		{
			var root = new XmlReader_QUALARA().Parse("<root><a><b>1</b><c/></a><a><b>2</b></a><d>x</d></root>");
			// The children of the set a, a, d are b, c and b, so the count is 3.
			Assert.Equal(3, root.children().children().length());
			var b = root.children("a").children("b");
			Assert.Equal(2, b.length());
			Assert.Equal("2", b.eq(1).text());
			// The empty element <c/> gives "" as its text.
			Assert.Equal("", root.children("a").children("c").text());
			// eq past the end returns an empty set, and its text and attr both give "" rather than
			// failing.
			var none = b.eq(2);
			Assert.Equal(0, none.length());
			Assert.Equal("", none.text());
			Assert.Equal("", none.attr("name"));
			var seen = new List<string>();
			// Only the direct children of each node in the set are visited. Returning false stops
			// the walk: the second walk ends at c, so the b under the second a is never reached.
			root.traversalChildren((xn, n, ud) => { seen.Add(n); return true; }, null);
			Assert.Equal(new[] { "a", "a", "d" }, seen);
			seen.Clear();
			root.children().traversalChildren((xn, n, ud) => { seen.Add(n); return n != "c"; }, null);
			Assert.Equal(new[] { "b", "c" }, seen);
		}

		[Theory]
		[InlineData("4,x,8", 4, 8)]
		[InlineData("")]
		[InlineData(null)]
		public void ToArrayInt_LeavesOutBadPieces(string text, params int[] expected)
		{
			Assert.Equal(expected, String_QUALARA.toArray_Int(text));
		}

		[Fact]
		public void Rect_Flips_SwapMinAndMax()
		{
			// Rect(4, 8, 32, 16) spans x 4..36 and y 8..24. flipH swaps the x ends, so width
			// becomes -32; flipV does the same for y, giving height -16. A second flipH restores
			// x, which the integer accessors read as 4, 36 and 32.
			var r = (Rect_QUALARA)new Rect(4, 8, 32, 16);
			r.flipH();
			Assert.Equal(new[] { 36f, 4f, -32f, 8f, 24f }, new[] { r.xMin, r.xMax, r.width, r.yMin, r.yMax });
			r.flipV();
			Assert.Equal(new[] { 24f, 8f, -16f }, new[] { r.yMin, r.yMax, r.height });
			r.flipH();
			Assert.Equal(new[] { 4, 36, 32 }, new[] { r.Left, r.Right, r.W });
		}
	}
}
