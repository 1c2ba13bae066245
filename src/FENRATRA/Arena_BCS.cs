namespace FENRATRA
{
	/// <summary>
	/// The arena of the current game, from the free play value table.
	/// </summary>
	public class Arena_BCS
	{
		public static Arena_BCS Current;

		public int ID;
	}
}
