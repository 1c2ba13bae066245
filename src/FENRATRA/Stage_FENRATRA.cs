namespace FENRATRA
{
	/// <summary>
	/// A race stage as the level data gives it.
	/// </summary>
	public class Stage_FENRATRA
	{
		/// <summary>
		/// Obstacle cars on the track; in the tutorial the last two are the extras.
		/// </summary>
		public int Obstacle;
	}
}
