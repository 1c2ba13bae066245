namespace FENRATRA
{
	/// <summary>
	/// The main menu. Success13: the chase-unlock offer after stage 1-3, kept in Perfs.
	/// </summary>
	public class UIEV_Main
	{
		public enum Success13 { None, Over }

		public static Success13 mSuccess13
		{
			get { return (Success13)Perfs_BCS.GetInt("s-13"); }
			set { Perfs_BCS.SetInt("s-13", (int)value); }
		}
	}
}
