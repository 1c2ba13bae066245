/*
 * Shows a yes/no prompt over a mask, captioned for chase or for the other case by p_chase. No
 * closes it and marks the matching tutorial flow as over. Yes closes it, ends the game step and
 * routes back to the main entry.
 */
using UnityEngine;

namespace FENRATRA
{
	public class UIEV_UnlockChase
	{
		#region Base唯读属性
		public static bool isActive;
		#endregion

		#region Base变数

		#endregion

		#region Base初始化
		public static void Init(bool p_chase)
		{
			UIEV_FX.ShowMask();
			UI3D.UnlockChase.Show();
			// Both captions are hidden first, so only the one chosen below shows.
			UI3D.UnlockChase.Img.Font_Chase.Hide();
			UI3D.UnlockChase.Img.Font_Deposer.Hide();
			m_Chase = p_chase;
			if (p_chase)
				UI3D.UnlockChase.Img.Font_Chase.Show();
			else
				UI3D.UnlockChase.Img.Font_Deposer.Show();
			UI3D.UnlockChase.Btn.No.E_Click = E_Click_No;
			UI3D.UnlockChase.Btn.Yes.E_Click = E_Click_Yes;
			isActive = true;
		}
		#endregion

		#region Enumerator

		#endregion
		#region Coroutine

		#endregion

		#region 互动函式
		public static void E_Click_No(QUALARA.UICore.Clickable p_tgt)
		{
			P_Cleanup();
			if (m_Chase)
			{
				UIEV_Main.mSuccess13 = UIEV_Main.Success13.Over;
			}
			else
			{
				Raiders_FENRATRA.mRaiderTutorialStep = Raiders_FENRATRA.RaiderTutorialStep.Over;
			}
		}

		private static void E_Click_Yes(QUALARA.UICore.Clickable p_tgt)
		{
			P_Cleanup();
			SoundMgr_BCS.StopSE();
			UIEV_Result.TutorialUpGrade();
			Game_BCS.Step = Game_BCS.GameStep.End;
			Main_BCS.Next_BackFromGame = Main_BCS.MainStep.Main_Enter;
		}
		#endregion

		#region 功能函式
		private static bool m_Chase;
		private static void P_Cleanup()
		{
			// isActive stays true from Init until either button runs this.
			isActive = false;
			UIEV_FX.Fade_End();
			UI3D.UnlockChase.Hide();
		}
		#endregion
	}
}
