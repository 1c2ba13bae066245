using System.Collections.Generic;

namespace FENRATRA
{
	// Sound effects by name. Playing keeps the names started and not stopped since.
	public class SoundMgr_BCS
	{
		private static HashSet<string> m_Set_Playing = new HashSet<string>();

		public static IEnumerable<string> Playing
		{
			get { return m_Set_Playing; }
		}

		/// <summary>
		/// Starting a name that is already playing restarts it, so it is kept once.
		/// </summary>
		public static void playSE(string p_name, bool p_loop)
		{
			m_Set_Playing.Add(p_name);
		}

		public static void StopSE(string p_name)
		{
			m_Set_Playing.Remove(p_name);
		}

		public static void StopSE()
		{
			m_Set_Playing.Clear();
		}
	}
}
