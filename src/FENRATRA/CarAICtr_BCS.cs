using System.Collections.Generic;
using System.Text;
using QUALARA;

namespace FENRATRA
{
	// AI missile state: which AI cars hold a missile, and how likely an attack on the user is by
	// the user's rank.
	public class CarAICtr_BCS
	{
		public const string Path_Cfg = "BCS/Config/Common/AI/missile";

		/// <summary>
		/// The AI cars holding a missile, keyed by car index as a string.
		/// </summary>
		public static Dictionary<string, CarMove_FENRATRA> aIMissileDic = new Dictionary<string, CarMove_FENRATRA>();

		/// <summary>
		/// Rank to attack chance (0.25 means 25%): model01 for SpeedRace and Versus, model02 for
		/// Knockout. Filled from Path_Cfg.
		/// </summary>
		public static Dictionary<int, float> aIModel01Dic = new Dictionary<int, float>();
		public static Dictionary<int, float> aIModel02Dic = new Dictionary<int, float>();

		static CarAICtr_BCS()
		{
			StringBuilder sb = new StringBuilder();
			if (!String_QUALARA.Load_FromResources(Path_Cfg, sb)) {
				return;
			}
			iXmlNode_QUALARA xn = new XmlReader_QUALARA().Parse(sb).children();
			int cnt = xn.length();
			for (int i = 0; i < cnt; ++i) {
				switch (xn.eq(i).name()) {
				case "model01":
					P_Load_Ratio(xn.eq(i), aIModel01Dic);
					break;
				case "model02":
					P_Load_Ratio(xn.eq(i), aIModel02Dic);
					break;
				}
			}
		}

		// <rank n="1">0.3</rank> gives rank 1 a 30% chance.
		private static void P_Load_Ratio(iXmlNode_QUALARA p_xn, Dictionary<int, float> p_dict)
		{
			iXmlNode_QUALARA xnc = p_xn.children();
			int cnt = xnc.length();
			for (int i = 0; i < cnt; ++i) {
				p_dict[xnc.eq(i).attr_Int("n")] = Xml_QUALARA.parseText_Float(xnc.eq(i));
			}
		}
	}
}
