namespace FENRATRA
{
	/// <summary>
	/// The raiders (deposer) mode: its tutorial step, kept in Perfs.
	/// </summary>
	public class Raiders_FENRATRA
	{
		public enum RaiderTutorialStep { None, Over }

		public static RaiderTutorialStep mRaiderTutorialStep
		{
			get { return (RaiderTutorialStep)Perfs_BCS.GetInt("r-t"); }
			set { Perfs_BCS.SetInt("r-t", (int)value); }
		}

		/// <summary>
		/// Reports the full unlock purchase to analytics, with the tutorial step it was made at.
		/// </summary>
		public static void RecordOpenPur()
		{
			AndroidStatic.TalkingDataEventValue("raiders", "OpenPur," + mRaiderTutorialStep);
		}
	}
}
