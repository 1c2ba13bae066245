namespace FENRATRA
{
	/// <summary>
	/// Tutorial flags: while isTutorial is set the AI missiles stay off and the last two obstacle
	/// cars wait to be placed beside the user.
	/// </summary>
	public class Tutorial_BCS
	{
		public static bool isTutorial;
		public static bool RaceTurtorialEnd;
	}
}
