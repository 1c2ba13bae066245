using UnityEngine;

namespace FENRATRA
{
	// The game's log calls, handed on to the engine's console.
	public class Debug_BCS
	{
		public static void Log(string p_msg)
		{
			Debug.Log(p_msg);
		}

		public static void LogWarning(string p_msg)
		{
			Debug.LogWarning(p_msg);
		}

		public static void LogError(string p_msg)
		{
			Debug.LogError(p_msg);
		}
	}
}
