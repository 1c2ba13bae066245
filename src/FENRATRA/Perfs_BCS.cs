using UnityEngine;

namespace FENRATRA
{
	/// <summary>
	/// The game's saved preferences, kept in PlayerPrefs. A missing key reads as 0.
	/// </summary>
	public class Perfs_BCS
	{
		public static int GetInt(string p_key) { return PlayerPrefs.GetInt(p_key, 0); }
		public static void SetInt(string p_key, int p_val) { PlayerPrefs.SetInt(p_key, p_val); }
		public static float GetFloat(string p_key) { return PlayerPrefs.GetFloat(p_key, 0f); }
		public static void SetFloat(string p_key, float p_val) { PlayerPrefs.SetFloat(p_key, p_val); }
	}
}
