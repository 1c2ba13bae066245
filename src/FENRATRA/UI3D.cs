/*
 * Builds the whole 3D user interface on demand and hands each screen out through a static
 * property. Every getter runs P_Ready first. P_Ready builds a manager object, registers the atlas
 * map under TD, loads the page XML and loads textures for every page. Only then does it wrap the
 * pages in Panel subclasses, whose constructors pick out numbers and buttons by widget name. All
 * state is static, so one set of pages is shared by the whole program, and Panel.Show and Hide
 * both go through Disp.
 */
using UnityEngine;
using QUALARA;
using QUALARA.UICore;
using FUI;

namespace FENRATRA
{
	/// <summary>
	/// The game's screens: pages of the UI XML Path_UI, drawn from the atlas Path_TA. Everything
	/// loads on first use, and again after the scene was cleared (the manager object is gone then).
	/// Widgets are found by their name in the page; buttons get a Clickable.
	/// </summary>
	public class UI3D
	{
		public const string Path_UI = "FENRATRA/UI/ui3d";
		public const string Path_TA = "FENRATRA/UI/TA/ui3d";
		public const string TexDir = "FENRATRA/UI/Texture/";
		public const string TD = "ui3d";

		/// <summary>One screen: a page of the UI.</summary>
		public class Panel
		{
			public FUI_Page Page;

			public Panel(string p_page)
			{
				// Reads m_Mgr directly instead of Mgr, so a Panel can only be built after P_Ready
				// has created the manager and loaded the pages; built earlier, it meets a null
				// manager.
				Page = m_Mgr.Pages[p_page];
			}

			public void Show() { Disp(Page, true); }
			public void Hide() { Disp(Page, false); }

			protected T P_get<T>(string p_name) where T : FUI_Base
			{
				// The cast throws InvalidCastException when the widget of that name is of a type
				// other than T. Each name must therefore match the widget kind the page really
				// holds.
				return (T)Page.Dict[p_name];
			}

			protected Clickable P_btn(string p_name)
			{
				// AddComponent adds a new Clickable on every call, so asking twice for one button
				// would give its object two of them. Each page asks once, in its constructor.
				return P_get<FUI_Base>(p_name).gameObject.AddComponent<Clickable>();
			}
		}

		public class Page_About : Panel
		{
			public class C_Num { public FUI_Number Version; }
			public C_Num Num = new C_Num();

			public Page_About() : base("about_2")
			{
				Num.Version = P_get<FUI_Number>("number_version");
			}
		}

		public class Page_BuyG : Panel
		{
			public class C_Num { public FUI_Number Gold, Lack, Price; }
			public class C_Btn { public Clickable Buy, Close, Pay_360; }
			public C_Num Num = new C_Num();
			public C_Btn Btn = new C_Btn();

			public Page_BuyG() : base("buyg_3")
			{
				Num.Gold = P_get<FUI_Number>("number_gold");
				Num.Lack = P_get<FUI_Number>("number_lack");
				Num.Price = P_get<FUI_Number>("number_price");
				// Names are looked up only in this page's own widgets, so btn31_buy and btn_close
				// here are different objects from the same names in buyd_3 or the unlock pages.
				Btn.Buy = P_btn("btn31_buy");
				Btn.Close = P_btn("btn_close");
				Btn.Pay_360 = P_btn("btn31_pay360");
			}
		}

		public class Page_BuyD : Panel
		{
			public class C_Num { public FUI_Number Jade, Lack, Price; }
			public class C_Btn { public Clickable Buy, Close; }
			public C_Num Num = new C_Num();
			public C_Btn Btn = new C_Btn();

			public Page_BuyD() : base("buyd_3")
			{
				Num.Jade = P_get<FUI_Number>("number_jade");
				Num.Lack = P_get<FUI_Number>("number_lack");
				Num.Price = P_get<FUI_Number>("number_price");
				Btn.Buy = P_btn("btn31_buy");
				Btn.Close = P_btn("btn_close");
			}
		}

		public class Page_Unlock : Panel
		{
			public class C_Btn { public Clickable Buy, Close, Pay_360; }
			public C_Btn Btn = new C_Btn();

			public Page_Unlock(string p_page) : base(p_page)
			{
				Btn.Buy = P_btn("btn31_buy");
				Btn.Close = P_btn("btn_close");
				Btn.Pay_360 = P_btn("btn31_pay360");
			}
		}

		public class Page_UnlockChase : Panel
		{
			public class C_Img { public FUI_Base Font_Chase, Font_Deposer; }
			public class C_Btn { public Clickable No, Yes; }
			public C_Img Img = new C_Img();
			public C_Btn Btn = new C_Btn();

			public Page_UnlockChase() : base("unlockchase_3")
			{
				Img.Font_Chase = P_get<FUI_Base>("img_fontchase");
				Img.Font_Deposer = P_get<FUI_Base>("img_fontdeposer");
				Btn.No = P_btn("btn31_no");
				Btn.Yes = P_btn("btn31_yes");
			}
		}

		public class Page_Result : Panel
		{
			public class C_Img { public FUI_Base font_chaseFail; }
			public C_Img Img = new C_Img();

			public Page_Result() : base("result_2")
			{
				Img.font_chaseFail = P_get<FUI_Base>("img_chasefail");
			}
		}

		private static FUI_Mgr m_Mgr;
		private static Panel m_Setup;
		private static Page_About m_About;
		private static Page_BuyG m_BuyG;
		private static Page_BuyD m_BuyD;
		/// <summary>
		/// P_Ready sets m_Unlock to m_Unlock_inMain; otherwise only the public Unlock setter
		/// changes it. That setter skips P_Ready, so a value set before the first load, or before a
		/// reload, is replaced by m_Unlock_inMain.
		/// </summary>
		private static Page_Unlock m_Unlock, m_Unlock_inGame, m_Unlock_inMain;
		private static Page_UnlockChase m_UnlockChase;
		private static Page_Result m_Result;

		public static FUI_Mgr Mgr { get { P_Ready(); return m_Mgr; } }
		public static Panel Setup { get { P_Ready(); return m_Setup; } }
		public static Page_About About { get { P_Ready(); return m_About; } }
		public static Page_BuyG BuyG { get { P_Ready(); return m_BuyG; } }
		public static Page_BuyD BuyD { get { P_Ready(); return m_BuyD; } }
		/// <summary>The unlock dialog in use, Unlock_inGame or Unlock_inMain (set by UIEV_Unlock.Init).</summary>
		public static Page_Unlock Unlock { get { P_Ready(); return m_Unlock; } set { m_Unlock = value; } }
		public static Page_Unlock Unlock_inGame { get { P_Ready(); return m_Unlock_inGame; } }
		public static Page_Unlock Unlock_inMain { get { P_Ready(); return m_Unlock_inMain; } }
		public static Page_UnlockChase UnlockChase { get { P_Ready(); return m_UnlockChase; } }
		public static Page_Result Result { get { P_Ready(); return m_Result; } }

		/// <summary>Shows (draws) or hides a page.</summary>
		public static void Disp(FUI_Page p_page, bool p_disp)
		{
			// Both the object's active state and the page's Disp flag are set, so the two stay in
			// step whichever one other code reads.
			p_page.gameObject.SetActive(p_disp);
			p_page.Disp = p_disp;
		}

		private static void P_Ready()
		{
			// When this passes again after the manager is gone, every wrapper below is rebuilt.
			// Panel and Clickable references kept from before are then not the ones the getters
			// return.
			if (null != m_Mgr) return;

			m_Mgr = GO_QUALARA.New("UI3D", null).gameObject.AddComponent<FUI_Mgr>();
			m_Mgr.Layer = Sys.Env.Layer.UI;
			m_Mgr.TexDir = TexDir;

			var v_map = new FUI_Map();
			TA_BCS.Load(Path_TA, v_map);
			m_Mgr.Maps.Add(TD, v_map);

			m_Mgr.Load(Path_UI);
			foreach (var v_kv in m_Mgr.Pages)
			{
				v_kv.Value.loadT2D(true);
			}

			m_Setup = new Panel("setup_1");
			m_About = new Page_About();
			m_BuyG = new Page_BuyG();
			m_BuyD = new Page_BuyD();
			m_Unlock_inGame = new Page_Unlock("unlock_ingame_3");
			m_Unlock_inMain = new Page_Unlock("unlock_inmain_3");
			m_Unlock = m_Unlock_inMain;
			m_UnlockChase = new Page_UnlockChase();
			m_Result = new Page_Result();
		}
	}
}
