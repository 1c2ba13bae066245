namespace FENRATRA
{
	/// <summary>
	/// The chase screen: isGo is set when a shoot game is about to start from it.
	/// </summary>
	public class UIEV_Chase
	{
		public static bool isGo;
	}
}
