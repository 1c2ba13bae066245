using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using QUALARA;

namespace FENRATRA
{
	/// <summary>
	/// Free play values per game mode and arena, loaded from Path_Cfg. Current is the table of the
	/// game being played.
	/// </summary>
	public class Value_Free_BCS
	{
		public const string Path_Cfg = "BCS/Config/Common/Value/free";

		public class FreeData
		{
			/// <summary>The AI's attack chance by the user's rank, first entry for rank 1.</summary>
			public float[] Ary_AtkRatio;
			public Arena_BCS Arena;
			public Value_BCS.AiCarData[] Ary_AI;
			public Stage_FENRATRA Stage;
		}

		public FreeData Current;

		// Keyed "mode,arena", e.g. "3,1".
		private Dictionary<string, FreeData> m_Dict = new Dictionary<string, FreeData>();

		/// <summary>
		/// Each &lt;data mode="Shoot" arena="1"&gt; holds &lt;atk-ratio&gt;0.3,0.2&lt;/atk-ratio&gt; and the
		/// arena's stage and AI cars, as a story level does.
		/// </summary>
		public Value_Free_BCS()
		{
			StringBuilder sb = new StringBuilder();
			if (!String_QUALARA.Load_FromResources(Path_Cfg, sb)) {
				return;
			}
			iXmlNode_QUALARA xn = new XmlReader_QUALARA().Parse(sb).children();
			for (int i = 0; i < xn.length(); ++i) {
				iXmlNode_QUALARA xd = xn.eq(i);
				FreeData data = new FreeData();
				data.Arena = new Arena_BCS();
				data.Arena.ID = xd.attr_Int("arena");
				data.Ary_AtkRatio = Array.ConvertAll(xd.children("atk-ratio").text().Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
				data.Stage = Value_BCS.Load_Stage(xd);
				data.Ary_AI = Value_BCS.Load_AI(xd);
				int mode = (int)Enum.Parse(typeof(Game_BCS.PlayMode), xd.attr("mode"));
				m_Dict[mode + "," + data.Arena.ID] = data;
			}
		}

		public FreeData getData(int p_mode, int p_arena)
		{
			return m_Dict[p_mode + "," + p_arena];
		}
	}
}
