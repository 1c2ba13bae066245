/*
 * Shows a purchase panel for a gold shortfall, picks the smallest recharge tier that covers it,
 * and starts an Android payment. The payment callbacks credit the gold and report once to the
 * caller. Run shows the panel, calls Init, then stores the callback. Every exit goes through
 * P_Cleanup, which hides the panel and reports failure if the callback is still set.
 */
using UnityEngine;
using FENRATRA;

namespace FENRATRA
{
public class UIEV_BuyG
{
	public delegate void D_End(bool p_ok, int p_cnt);
	/// <summary>
	/// Set by Run and cleared after its single invocation; isActive reads it.
	/// </summary>
	public static D_End E_End_Once;
	
	static int m_Need, m_grade;
	static int m_Price, m_PriceIndex;
	const int SPACE = 0;
	
	public static bool isActive {
		get { return null != E_End_Once; }
	}

	public static void Init(int p_val)
	{
		m_Need = p_val;
		
		UI3D.BuyG.Num.Gold.setValue(p_val);
		
		m_PriceIndex = P_calcMinPay();
		// Indexes other than 0 to 2 keep the price from the previous call.
		switch(m_PriceIndex)
		{
			case 0:
				m_Price = 6;
				break;
			case 1:
				m_Price = 12;
				break;
			case 2:
				m_Price = 20;
				break;
			default:
				break;
		}
		UI3D.BuyG.Num.Gold.setValue(AndroidStatic.getRecharge_Gold(m_PriceIndex));
	
		UI3D.BuyG.Num.Lack.setValue(p_val);
		UI3D.BuyG.Num.Price.setValue(m_Price);
		
		UI3D.BuyG.Btn.Buy.SeType = QUALARA.UICore.SE_Type.DefaultDone;
		UI3D.BuyG.Btn.Buy.E_Click = E_Click_Buy;
		UI3D.BuyG.Btn.Close.E_Click = E_Click_Close;

		UIEV_FX.Fade_Fixed(.5f);
		
		m_grade = 0;
		
		UI3D.BuyG.Btn.Pay_360.Hide();
	}
	
	static void E_Click_Buy360(QUALARA.UICore.Clickable p_tgt)
	{
		m_grade =P_calcMinPay();
		AndroidStatic.goldBuyType=AndroidStatic.BuyType.Short;
		AndroidStatic.AndroidPay360((0 + m_grade).ToString());
	}
	
	static void E_Click_Buy(QUALARA.UICore.Clickable p_tgt)
	{
		m_grade =P_calcMinPay();
		AndroidStatic.goldBuyType=AndroidStatic.BuyType.Short;
		AndroidStatic.AndroidPay((0 + m_grade).ToString());
	}
	public static void ShortGCallback()
	{
			P_testPay();
			// E_PayEnd reports success and clears the callback first, so P_Cleanup then only hides
			// the panel.
			E_PayEnd(true);
			P_Cleanup();
	}
	public static void ShortGFailedCallback()
	{
		P_Cleanup();
	}
	
	static void P_testPay()
	{
		int m_grade = P_calcMinPay();
		int val = AndroidStatic.getRecharge_Gold(m_grade);
		// A zero flag marks this tier's first purchase: the flag is set and the credit doubled.
		if(Player_BCS.me.Data.getFCD_Gold(m_grade) == 0)
		{
			 Player_BCS.me.Data.setFCD_Gold(m_grade,1);
			 val *= 2;
		}
		Player_BCS.me.Data.Gold += val; 
	}
	/// <summary>
	/// Example: need 50 with tiers 30 and 60, tier 0 never bought: 30 doubles to 60, which covers
	/// 50, so 0 is returned. If no tier covers the need, the last tier is returned.
	/// </summary>
	static int P_calcMinPay()
	{
		int i = 0;
		int cnt = AndroidStatic.getRechargeCount_Gold();
		for(i = 0; i < cnt; i++)
		{
			int val = AndroidStatic.getRecharge_Gold(i);
			if(Player_BCS.me.Data.getFCD_Gold(i) == 0)
			{
				val *= 2;
			}
			
			if(m_Need <= val)
			{
				Debug_BCS.Log("最小充值档："+i);
				return i;
			}
		}
	
		return  cnt - 1;
	}

	static void E_PayEnd(bool p_ok)
	{
		if(null != E_End_Once)
		{
			int gold = AndroidStatic.getRecharge_Gold(m_grade);
			E_End_Once.Invoke(p_ok, gold);
			E_End_Once = null;
		}
	}
	
	static void E_Click_Close(QUALARA.UICore.Clickable p_tgt)
	{
		P_Cleanup();
	}
	
	static void P_Cleanup()
	{
		UI3D.BuyG.Hide();
		UIEV_FX.Fade_End();
		
		if(null != E_End_Once)
		{
			E_End_Once.Invoke(false,0);
			E_End_Once = null;
		}
	}
	
	public static void Run(int p_val, D_End p_cb)
	{
		UI3D.BuyG.Show();
		Init(p_val);
		E_End_Once = p_cb;
	}
	
	
}
}
