namespace FENRATRA
{
	/// <summary>
	/// The character screen: Step_Back is the main step to return to when it closes.
	/// </summary>
	public class UIEV_Chara
	{
		public static Main_BCS.MainStep Step_Back;
	}
}
