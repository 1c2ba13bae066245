namespace FENRATRA
{
	/// <summary>
	/// The screen fade behind dialogs and before a game starts, and the input mask.
	/// Alpha is the fade's darkness, 0 clear to 1 black.
	/// </summary>
	public class UIEV_FX
	{
		public static float Alpha;
		public static bool isMask;

		/// <summary>Holds the fade at p_alpha, e.g. 0.5 behind a dialog.</summary>
		public static void Fade_Fixed(float p_alpha)
		{
			Alpha = p_alpha;
		}

		/// <summary>Fades to black before the game starts.</summary>
		public static void Fade_Begin()
		{
			Alpha = 1f;
		}

		public static void ShowMask()
		{
			isMask = true;
		}

		/// <summary>Clears the fade and the mask.</summary>
		public static void Fade_End()
		{
			Alpha = 0f;
			isMask = false;
		}
	}
}
