namespace FENRATRA
{
	/// <summary>
	/// Character names: the design order is the character screen's index (Player_BCS Data.Selected),
	/// the art name "chaNNN" names the model bundle and its textures, NNN being the art order.
	/// </summary>
	public class Chara_BCS
	{
		private static string[] m_Ary_ArtName = { "cha001", "cha002", "cha003", "cha004", "cha005", "cha006", "cha007" };

		public static string getArtName_DesignOrder(int p_order)
		{
			return m_Ary_ArtName[p_order];
		}

		/// <summary>
		/// "cha004" gives 4.
		/// </summary>
		public static int ArtName2ArtOrder(string p_artName)
		{
			return int.Parse(p_artName.Substring(3));
		}
	}
}
