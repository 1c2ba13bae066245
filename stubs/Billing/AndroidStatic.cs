// STAND-IN for AndroidStatic, the bridge to the phone's payment and analytics services (the Android
// side is not part of the project). Every purchase answers unpaid through the matching failure
// callback; only a test's own call may set Paid. Analytics events are recorded and logged.
using UnityEngine;

namespace FENRATRA
{
	public static class AndroidStatic
	{
		public enum BuyType { Short }

		public static BuyType goldBuyType;

		/// <summary>
		/// Set only by a test's own call: then purchases answer paid. Nothing in the program sets it.
		/// </summary>
		public static bool Paid;

		public static string LastEvent, LastValue;

		// Gold per grade, for UIEV_BuyG's prices 6, 12 and 20: products "0".."2".
		private static int[] m_Ary_Gold = { 60000, 120000, 200000 };
		// Jade per grade for UIEV_BuyD: products "3".."5".
		private static int[] m_Ary_Jade = { 60, 120, 200 };
		// The full unlock (UIEV_Unlock).
		private const string PRODUCT_UNLOCK = "8";

		public static int getRecharge_Gold(int p_tier) { return m_Ary_Gold[p_tier]; }
		public static int getRechargeCount_Gold() { return m_Ary_Gold.Length; }
		public static int getRecharge_Jade(int p_tier) { return m_Ary_Jade[p_tier]; }
		public static int getRechargeCount_Jade() { return m_Ary_Jade.Length; }
		public static string getProductId_Jade(int p_tier) { return (m_Ary_Gold.Length + p_tier).ToString(); }

		public static void AndroidPay(string p_productId)
		{
			P_Answer(p_productId);
		}

		public static void AndroidPay360(string p_productId)
		{
			P_Answer(p_productId);
		}

		public static void TalkingDataEventValue(string p_event, string p_value)
		{
			LastEvent = p_event;
			LastValue = p_value;
			Debug.Log("TalkingData " + p_event + ": " + p_value);
		}

		private static void P_Answer(string p_productId)
		{
			Debug.Log("AndroidPay " + p_productId + (Paid ? ": paid" : ": unpaid"));
			if (PRODUCT_UNLOCK == p_productId)
			{
				if (Paid) UIEV_Unlock.UnlockCallback(); else UIEV_Unlock.UnlockFailedCallback();
			}
			else if (int.Parse(p_productId) < m_Ary_Gold.Length)
			{
				if (Paid) UIEV_BuyG.ShortGCallback(); else UIEV_BuyG.ShortGFailedCallback();
			}
			else
			{
				if (Paid) UIEV_BuyD.ShortDCallback(); else UIEV_BuyD.ShortDFailedCallback();
			}
		}
	}
}
