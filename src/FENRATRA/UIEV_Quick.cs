namespace FENRATRA
{
	/// <summary>
	/// Quick (free) play: the chosen arena, read by the value table.
	/// </summary>
	public class UIEV_Quick
	{
		private static int m_Arena;

		public static void setArena(int p_val) { m_Arena = p_val; }
		public static int getArena() { return m_Arena; }
	}
}
