namespace FENRATRA
{
	/// <summary>
	/// The state of the game being played: its mode, its kind (story or free), its step and the
	/// number of cars still racing.
	/// </summary>
	public class Game_BCS
	{
		/// <summary>
		/// The values index GameCfg_FENRATRA.Npc.Config.Ary_Mode and the free-play tables.
		/// </summary>
		public enum PlayMode
		{
			SpeedRace,
			Versus,
			Knockout,
			Shoot,
		}

		public enum PlayType
		{
			Story,
			Free,
		}

		/// <summary>
		/// Unknown until the race starts; cars drive during Race and Win_Idle.
		/// </summary>
		public enum GameStep
		{
			Unknown,
			Race,
			Win_Idle,
			End,
		}

		public static PlayMode GameMode { get; set; }
		public static PlayType GameType { get; set; }
		public static GameStep Step { get; set; }

		/// <summary>
		/// Cars still in the race, the user's included.
		/// </summary>
		public static int Count_Car { get; set; }
	}
}
