namespace FENRATRA
{
	public class UIEV_About
	{
		public static MessageData_FENRATRA Msg;

		public static Main_BCS.MainStep Step_Back { get; set; }

		public static void Init()
		{
			GRT_UI_BCS.Overlay("setup_1", "about_2", false);
			UI3D.About.Num.Version.setValue("2.4.7");
		}

		/// <summary>
		/// Every exit from the about screen shows setup again; the callers differ only in what they
		/// set afterwards.
		/// </summary>
		private static void P_Cleanup()
		{
			UI3D.About.Hide();
			UIEV_Setup.Init();
			Main_BCS.Step = Main_BCS.MainStep.Setup_Enter;
		}

		public static void Back()
		{
			P_Cleanup();
		}

		public static void To_Chara()
		{
			P_Cleanup();
			// Set after cleanup: the character screen is entered, and leaving it returns to setup.
			Main_BCS.Step = Main_BCS.MainStep.Chara_Enter;
			UIEV_Chara.Step_Back = Main_BCS.MainStep.Setup_Enter;
		}

		public static void To_Setup()
		{
			P_Cleanup();
		}
	}
}
