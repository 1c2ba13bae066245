namespace FENRATRA
{
	/// <summary>
	/// The game's result screen.
	/// </summary>
	public class UIEV_Result
	{
		/// <summary>After a retry, free or bought: the shoot game starts again.</summary>
		public static void BuyShootAgainCallBack()
		{
			UI3D.Result.Hide();
			Main_BCS.Step = Main_BCS.MainStep.Game_Enter;
			UIEV_FX.Fade_Begin();
		}

		/// <summary>Yes in the chase-unlock dialog: the result closes before the game goes back to main.</summary>
		public static void TutorialUpGrade()
		{
			UI3D.Result.Hide();
		}
	}
}
