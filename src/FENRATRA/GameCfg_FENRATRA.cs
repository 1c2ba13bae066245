using System.Collections.Generic;
using QUALARA;

namespace FENRATRA
{
	/// <summary>
	/// Game settings, read from Path_Cfg by Load, which the game calls once before the first race.
	/// </summary>
	public class GameCfg_FENRATRA
	{
		public const string Path_Cfg = "FENRATRA/Config/Common/Game";

		public class Car
		{
			/// <summary>Models whose wheels do not turn (one &lt;wheel-static&gt; each).</summary>
			public static string[] Ary_WheelStatic;
			/// <summary>Seconds a boost lasts.</summary>
			public static float Boost_Time;
		}

		public class Npc
		{
			public class Config
			{
				/// <summary>Obstacle cars on or off, by (int)Game_BCS.GameMode.</summary>
				public static bool[] Ary_Mode;
				/// <summary>Obstacle models are "npc"+N:D3 for N in Model_Min..Model_Max.</summary>
				public static int Model_Min;
				public static int Model_Max;
			}

			public class Generate
			{
				/// <summary>Share of the ring kept clear of obstacles, half before and half after the start.</summary>
				public static float Evade;
				/// <summary>Share left free at the end of each obstacle's slice.</summary>
				public static float Avoid;
			}
		}

		public class Ready
		{
			public class CountDown
			{
				/// <summary>The countdown camera's setting; the countdown gives position and angles apart.</summary>
				public class Camera_CD
				{
				}
			}
		}

		public class Debug_Cfg
		{
			public class FPS
			{
				/// <summary>Nonzero shows the frame rate.</summary>
				public static int Disp;
			}
		}

		public static void Load()
		{
			iXmlNode_QUALARA xn = new XmlReader_QUALARA().Load_FromResources(Path_Cfg).children();

			iXmlNode_QUALARA xc = xn.children("car");
			iXmlNode_QUALARA xs = xc.children("wheel-static");
			List<string> list = new List<string>();
			for (int i = 0; i < xs.length(); ++i) {
				list.Add(xs.eq(i).text());
			}
			Car.Ary_WheelStatic = list.ToArray();
			Car.Boost_Time = Xml_QUALARA.parseText_Float(xc.children("boost-time"));

			// "1,1,0" switches the obstacles on for the first two modes.
			xc = xn.children("npc").children("config");
			int[] ary = String_QUALARA.toArray_Int(xc.children("mode").text());
			Npc.Config.Ary_Mode = new bool[ary.Length];
			for (int i = 0; i < ary.Length; ++i) {
				Npc.Config.Ary_Mode[i] = 0 != ary[i];
			}
			Npc.Config.Model_Min = Xml_QUALARA.parseText_Int(xc.children("model-min"));
			Npc.Config.Model_Max = Xml_QUALARA.parseText_Int(xc.children("model-max"));

			xc = xn.children("npc").children("generate");
			Npc.Generate.Evade = Xml_QUALARA.parseText_Float(xc.children("evade"));
			Npc.Generate.Avoid = Xml_QUALARA.parseText_Float(xc.children("avoid"));

			Debug_Cfg.FPS.Disp = Xml_QUALARA.parseText_Int(xn.children("debug").children("fps").children("disp"));
			DevGUI_BCS.Enabled = 0 != Xml_QUALARA.parseText_Int(xn.children("debug").children("devgui"));
		}
	}
}
