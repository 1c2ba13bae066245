using UnityEngine;

namespace FENRATRA
{
	/// <summary>
	/// The device's hardware tier, which sizes the texture sheets and thins the effect renders.
	/// </summary>
	public class Requirement_BCS
	{
		public enum HwLevel
		{
			High,
			Medium,
			Low,
		}

		private static HwLevel m_Level = P_Detect();
		public static HwLevel Level { get { return m_Level; } set { m_Level = value; } }

		/// <summary>
		/// Judged by the screen: 1080 lines or more is High, 720 or more Medium, else Low.
		/// </summary>
		private static HwLevel P_Detect()
		{
			if (Screen.height >= 1080) {
				return HwLevel.High;
			}
			if (Screen.height >= 720) {
				return HwLevel.Medium;
			}
			return HwLevel.Low;
		}
	}
}
