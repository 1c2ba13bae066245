/*
 * Runs the unlock purchase dialog: Init picks the in-game or main-menu panel, wires Buy and Close,
 * and fades the screen. Buy hides the dialog and starts a platform payment whose outcome arrives
 * through UnlockCallback or UnlockFailedCallback. Either outcome reports once to E_End_Once, true
 * on success and false on close or failure, then clears it.
 */
using UnityEngine;

namespace FENRATRA
{
	public class UIEV_Unlock
	{
		public static int mUnLockBool
		{
			get
			{
				// Reads the stored value on every access, so the field only mirrors the last read
				// or write.
				unLockBool = Perfs_BCS.GetInt("b-u");
				return unLockBool;
			}
			set
			{
				unLockBool = value;
				Perfs_BCS.SetInt("b-u", unLockBool);
			}
		}
		private static int unLockBool;
		#region Base唯读属性
		/// <summary>
		/// True only while a caller has set E_End_Once; Init does not set it.
		/// </summary>
		public static bool isActive { get { return (null != E_End_Once); } }
		#endregion

		#region 委派
		/// <summary>
		/// p_ok：使者是否成功交任务
		/// </summary>
		public delegate void D_End(bool p_ok);
		/// <summary>
		/// 事件「_End」的「单次调用」版本。只要不做激活/Hide，始终提供单次调用。
		/// </summary>
		public static D_End E_End_Once;
		#endregion

		#region Base变数

		#endregion

		#region Base初始化
		/// <summary>
		/// p_ingame：是否为game内
		/// </summary>
		public static void Init(bool p_ingame)
		{
			m_InGame = p_ingame;

			if (p_ingame) UI3D.Unlock = UI3D.Unlock_inGame; else UI3D.Unlock = UI3D.Unlock_inMain;
			UI3D.Unlock.Show();

			UI3D.Unlock.Btn.Buy.E_Click = E_Click_Buy;
			UI3D.Unlock.Btn.Close.E_Click = E_Click_Close;

			UIEV_FX.Fade_Fixed(0.5f);
			UI3D.Unlock.Btn.Pay_360.Hide();
		}
		#endregion

		#region Enumerator
		#endregion
		#region Coroutine
		#endregion

		#region 互动函式
		private static bool m_InGame;
		private static void E_Click_Buy360(QUALARA.UICore.Clickable p_tgt)
		{
			P_Cleanup();
			AndroidStatic.AndroidPay360("8");
		}

		private static void E_Click_Buy(QUALARA.UICore.Clickable p_tgt)
		{
			P_Cleanup();
			AndroidStatic.AndroidPay("8");
		}

		public static void UnlockCallback()
		{
			// Read before any rewards are granted. For example, a max unlocked chapter of 1 adds
			// the three chase messages after the gold message.
			int maxChapter = Player_BCS.me.Record.Chapter_getMaxUnlocked();

			mUnLockBool = 1;
			Player_BCS.me.Data.Unlock_Free = 1;
			Player_BCS.me.Data.Unlock_Story = 1;

			if (E_End_Once != null)
			{
				E_End_Once(true);
				// Cleared after the call, so a repeated callback cannot report twice.
				E_End_Once = null;
			}

			Raiders_FENRATRA.RecordOpenPur();

			Player_BCS.me.Data.Gold += 120000;
			MessageS_FENRATRA.Add(new MessageData_FENRATRA(MessageDescrip_BCS.Obtain_Unlock, new object[] { MessageBonusType_BCS.Gold, 120000 }));
			if (maxChapter < 2)
			{   //解锁追顶
				MessageS_FENRATRA.Add(new MessageData_FENRATRA(MessageDescrip_BCS.ChaseReady_1, new object[] { }));
				MessageS_FENRATRA.Add(new MessageData_FENRATRA(MessageDescrip_BCS.ChaseReady_2, new object[] { }));
				MessageS_FENRATRA.Add(new MessageData_FENRATRA(MessageDescrip_BCS.ChaseReady_3, new object[] { }));
			}
			// m_InGame, stored by Init, decides where the queued messages are shown.
			MessageS_FENRATRA.Begin(m_InGame);
		}

		public static void UnlockFailedCallback()
		{
			E_Click_Close(null);
		}

		private static void E_Click_Close(QUALARA.UICore.Clickable p_tgt)
		{
			P_Cleanup();

			if (E_End_Once != null)
			{
				E_End_Once(false);
				E_End_Once = null;
			}
		}
		#endregion

		#region 功能函式
		private static void P_Cleanup()
		{
			UI3D.Unlock.Hide();
			UIEV_FX.Fade_End();
		}
		#endregion
	}
}
