using UnityEngine;

namespace FENRATRA
{
	/// <summary>
	/// The dev GUI: while Enabled, shows one panel at a time; the common row switches panels.
	/// </summary>
	public static class DevGUI_BCS
	{
		public static bool Enabled { get; set; }
		public static int Current { get; set; }

		private static DevGUIBase_BCS[] m_Ary_Panel = new DevGUIBase_BCS[] {
			new DevGUI_CoinClone_BCS(), new DevGUI_CoinHori_BCS(), new DevGUI_Scale_BCS(),
			new DevGUI_SkidSteerSpd_BCS(), new DevGUI_Speed_BCS(), new DevGUI_Wheel_BCS(),
		};
		public static DevGUIBase_BCS[] Ary_Panel { get { return m_Ary_Panel; } }

		/// <summary>
		/// Called each frame from the main object's OnGUI.
		/// </summary>
		public static void OnGUI()
		{
			if (!Enabled)
				return;
			m_Ary_Panel[Current].OnGUI(Current, new Rect(0, 0, Screen.width, Screen.height / 2));
		}
	}
}
