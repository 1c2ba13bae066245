using QUALARA;

namespace FENRATRA
{
	/// <summary>
	/// A car's speeds from Path_Cfg: &lt;user&gt; for the user's car and &lt;ai type="N"&gt; for
	/// each AI type, each holding top, accel, boost-top and boost-accel.
	/// </summary>
	public class CarCfg_FENRATRA
	{
		public const string Path_Cfg = "FENRATRA/Config/Common/CarCfg";

		public float Top;
		public float Accel;
		public float Boost_Top;
		public float Boost_Accel;

		/// <summary>
		/// Null when the file has no entry for the type.
		/// </summary>
		public static CarCfg_FENRATRA Load_AI(int p_type)
		{
			return P_Load("ai", p_type.ToString());
		}

		public static CarCfg_FENRATRA Load_User()
		{
			return P_Load("user", "");
		}

		public void Apply(CarMove_FENRATRA.SpeedBasic p_basic, CarMove_FENRATRA.SpeedBoost p_boost)
		{
			p_basic.Top   = Top;
			p_basic.Accel = Accel;
			p_boost.Top   = Boost_Top;
			p_boost.Accel = Boost_Accel;
		}

		private static CarCfg_FENRATRA P_Load(string p_tag, string p_type)
		{
			iXmlNode_QUALARA xn = new XmlReader_QUALARA().Load_FromResources(Path_Cfg).children().children(p_tag);
			for (int i = 0; i < xn.length(); ++i) {
				// <user> has no type attribute, which reads as "".
				if (p_type != xn.eq(i).attr("type")) {
					continue;
				}
				CarCfg_FENRATRA cfg = new CarCfg_FENRATRA();
				iXmlNode_QUALARA xc = xn.eq(i);
				cfg.Top         = Xml_QUALARA.parseText_Float(xc.children("top"));
				cfg.Accel       = Xml_QUALARA.parseText_Float(xc.children("accel"));
				cfg.Boost_Top   = Xml_QUALARA.parseText_Float(xc.children("boost-top"));
				cfg.Boost_Accel = Xml_QUALARA.parseText_Float(xc.children("boost-accel"));
				return cfg;
			}
			return null;
		}
	}
}
