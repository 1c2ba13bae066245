using UnityEngine;

namespace FENRATRA
{
	// The game's fonts.
	public class Font_BCS
	{
		public const string Path_Default = "BCS/Font/default";

		private static Font m_DefaultFont;

		/// <summary>
		/// Loaded from Path_Default on first use.
		/// </summary>
		public static Font DefaultFont
		{
			get {
				if (null == m_DefaultFont) {
					m_DefaultFont = Resources.Load<Font>(Path_Default);
				}
				return m_DefaultFont;
			}
		}
	}
}
