namespace FENRATRA
{
	/// <summary>
	/// The buy-jade dialog, the jade twin of UIEV_BuyG: it offers the cheapest jade grade that covers
	/// the shortfall, and AndroidStatic's answer to the purchase ends it.
	/// </summary>
	public class UIEV_BuyD
	{
		public delegate void D_End(bool p_ok, int p_cnt);
		public static D_End E_End_Once;

		/// <summary>The shortfall on show.</summary>
		public static int Lack;
		static int m_grade;
		// The price of each jade grade, as UIEV_BuyG prices its gold grades.
		static int[] m_Ary_Price = { 6, 12, 20 };

		public static bool isActive {
			get { return null != E_End_Once; }
		}

		/// <summary>
		/// p_ingame: run from the game's result screen (true) or from the menu (false).
		/// </summary>
		public static void Run(int p_lack, bool p_ingame, D_End p_cb)
		{
			Lack = p_lack;
			m_grade = P_calcMinPay();
			UI3D.BuyD.Show();
			UI3D.BuyD.Num.Jade.setValue(AndroidStatic.getRecharge_Jade(m_grade));
			UI3D.BuyD.Num.Lack.setValue(p_lack);
			UI3D.BuyD.Num.Price.setValue(m_Ary_Price[m_grade]);
			UI3D.BuyD.Btn.Buy.E_Click = E_Click_Buy;
			UI3D.BuyD.Btn.Close.E_Click = E_Click_Close;
			UIEV_FX.Fade_Fixed(.5f);
			E_End_Once = p_cb;
		}

		public static void E_Click_Buy(QUALARA.UICore.Clickable p_tgt)
		{
			AndroidStatic.AndroidPay(AndroidStatic.getProductId_Jade(m_grade));
		}

		public static void E_Click_Close(QUALARA.UICore.Clickable p_tgt)
		{
			P_End(false, 0);
		}

		public static void ShortDCallback()
		{
			int val = AndroidStatic.getRecharge_Jade(m_grade);
			Player_BCS.me.Data.Jade += val;
			P_End(true, val);
		}

		public static void ShortDFailedCallback()
		{
			P_End(false, 0);
		}

		static int P_calcMinPay()
		{
			int cnt = AndroidStatic.getRechargeCount_Jade();
			for (int i = 0; i < cnt; i++)
			{
				if (Lack <= AndroidStatic.getRecharge_Jade(i)) return i;
			}
			return cnt - 1;
		}

		// The callback is cleared before it runs, because it may run the dialog again.
		static void P_End(bool p_ok, int p_cnt)
		{
			UI3D.BuyD.Hide();
			UIEV_FX.Fade_End();
			D_End cb = E_End_Once;
			E_End_Once = null;
			if (null != cb) cb(p_ok, p_cnt);
		}
	}
}
