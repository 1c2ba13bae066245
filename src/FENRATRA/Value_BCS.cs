using System;
using System.Collections.Generic;
using System.Globalization;
using QUALARA;

namespace FENRATRA
{
	/// <summary>
	/// Game values: the free-play tables and the story levels (each level's AI cars, stage and
	/// attack chances), loaded from Path_Story.
	/// </summary>
	public class Value_BCS
	{
		public const string Path_Story = "BCS/Config/Common/Value/story";

		public class AiCarData
		{
			/// <summary>Art name of the car's model, "chaNNN".</summary>
			public string Model;
			/// <summary>Picks the speeds in CarCfg_FENRATRA.Load_AI.</summary>
			public int AiType;
		}

		public class StoryData
		{
			/// <summary>The AI's attack chance by the user's rank, first entry for rank 1.</summary>
			public float[] Ary_AtkRatio;
			public AiCarData[] Ary_AI;
			public Stage_FENRATRA Stage;
		}

		public class StoryValue
		{
			public List<StoryData> List_Level = new List<StoryData>();
			/// <summary>The level being played; Load sets the first one.</summary>
			public StoryData Current;
		}

		public static Value_Free_BCS Free = new Value_Free_BCS();
		public static StoryValue Story = new StoryValue();

		/// <summary>
		/// Each &lt;level&gt; holds &lt;atk-ratio&gt;0.1,0.2&lt;/atk-ratio&gt;,
		/// &lt;obstacle&gt;4&lt;/obstacle&gt; and one &lt;ai model="cha002" type="1"/&gt; per AI car.
		/// </summary>
		public static void Load()
		{
			iXmlNode_QUALARA xn = new XmlReader_QUALARA().Load_FromResources(Path_Story).children().children("level");
			Story = new StoryValue();
			for (int i = 0; i < xn.length(); ++i) {
				iXmlNode_QUALARA xl = xn.eq(i);
				StoryData data = new StoryData();
				data.Ary_AtkRatio = Array.ConvertAll(xl.children("atk-ratio").text().Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
				data.Stage = Load_Stage(xl);
				data.Ary_AI = Load_AI(xl);
				Story.List_Level.Add(data);
			}
			Story.Current = Story.List_Level[0];
		}

		/// <summary>
		/// A race's stage: &lt;obstacle&gt;4&lt;/obstacle&gt;.
		/// </summary>
		public static Stage_FENRATRA Load_Stage(iXmlNode_QUALARA p_xn)
		{
			Stage_FENRATRA stage = new Stage_FENRATRA();
			stage.Obstacle = Xml_QUALARA.parseText_Int(p_xn.children("obstacle"));
			return stage;
		}

		/// <summary>
		/// A race's AI cars: one &lt;ai model="cha002" type="1"/&gt; per car.
		/// </summary>
		public static AiCarData[] Load_AI(iXmlNode_QUALARA p_xn)
		{
			iXmlNode_QUALARA xa = p_xn.children("ai");
			AiCarData[] ary = new AiCarData[xa.length()];
			for (int j = 0; j < ary.Length; ++j) {
				ary[j] = new AiCarData();
				ary[j].Model = xa.eq(j).attr("model");
				ary[j].AiType = xa.eq(j).attr_Int("type");
			}
			return ary;
		}
	}
}
