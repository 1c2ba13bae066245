namespace FENRATRA
{
	/// <summary>
	/// The setup screen.
	/// </summary>
	public class UIEV_Setup
	{
		public static void Init()
		{
			UI3D.Setup.Show();
		}
	}
}
