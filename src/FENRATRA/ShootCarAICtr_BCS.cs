using System.Text;
using QUALARA;

namespace FENRATRA
{
	/// <summary>
	/// The shoot challenge's AI: the three opponents' settings, loaded from Path_Cfg into
	/// Shoot_BCS.oneEar, bearBoos and apeDoctor, and the result of the current game.
	/// </summary>
	public class ShootCarAICtr_BCS
	{
		public const string Path_Cfg = "BCS/Config/Common/AI/shoot";

		/// <summary>The current game's result; 0 while undecided.</summary>
		public static int intResult;

		/// <summary>Run once at start-up, before Shoot_BCS.StartGo.</summary>
		public static void Load()
		{
			StringBuilder sb = new StringBuilder();
			if (!String_QUALARA.Load_FromResources(Path_Cfg, sb)) {
				return;
			}
			iXmlNode_QUALARA xn = new XmlReader_QUALARA().Parse(sb);
			Shoot_BCS.oneEar = P_Load_AI(xn.children(Shoot_BCS.AICharaOneEarKey));
			Shoot_BCS.bearBoos = P_Load_AI(xn.children(Shoot_BCS.AICharaBearBoosKey));
			Shoot_BCS.apeDoctor = P_Load_AI(xn.children(Shoot_BCS.AICharaApeDoctorKey));
		}

		private static Shoot_BCS.ShootAI P_Load_AI(iXmlNode_QUALARA p_xn)
		{
			Shoot_BCS.ShootAI ai = new Shoot_BCS.ShootAI();
			ai.initPos = Xml_QUALARA.parseText_Int(p_xn.children("init-pos"));
			ai.trackIndex = Xml_QUALARA.parseText_Int(p_xn.children("track"));
			ai.energy = Xml_QUALARA.parseText_Int(p_xn.children("energy"));
			ai.disMax = Xml_QUALARA.parseText_Int(p_xn.children("dis-max"));
			ai.disMin = Xml_QUALARA.parseText_Int(p_xn.children("dis-min"));
			ai.laneFre = Xml_QUALARA.parseText_Int(p_xn.children("lane-fre"));
			ai.raceAdd = Xml_QUALARA.parseText_Int(p_xn.children("race-add"));
			return ai;
		}
	}
}
