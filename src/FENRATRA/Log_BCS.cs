/*
 * Collects log lines in one shared static buffer and writes it out through File_QUALARA.Save. New
 * clears the buffer and moves on to a numbered file name.
 */
using System.Text;

namespace FENRATRA
{
	public class Log_BCS
	{
		private static StringBuilder m_SB = new StringBuilder();
		public static StringBuilder Data { get { return m_SB; } }

		private static string m_Name = "log_bcs";
		private static string m_Ext = ".txt";
		private static string m_Path;

		private static int m_Count;

		public static void Log(string p_val)
		{
			m_SB.Append(p_val);
			m_SB.Append("\r\n");
		}

		public static void New()
		{
			m_SB.Remove(0, m_SB.Length);
			++m_Count;
			// For example, the first call to New gives "log_bcs_1.txt".
			m_Path = m_Name + "_" + m_Count + m_Ext;
		}

		public static void Save()
		{
			// If New was never called, Save writes to "log_bcs.txt".
			if (null == m_Path)
				m_Path = m_Name + m_Ext;
			QUALARA.File_QUALARA.Save(m_Path, m_SB);
		}
	}
}
