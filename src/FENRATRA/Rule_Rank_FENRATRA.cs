using System.Collections.Generic;

namespace FENRATRA
{
	/// <summary>
	/// The race ranking: the car farthest along the route is rank 1.
	/// </summary>
	public class Rule_Rank_FENRATRA
	{
		/// <summary>
		/// Ranks the cars left in Car_FENRATRA.Ary_Cars (retired slots are null) by Distance_All.
		/// </summary>
		public static void Update()
		{
			List<CarMove_FENRATRA> list = new List<CarMove_FENRATRA>();
			Car_FENRATRA[] ary = Car_FENRATRA.Ary_Cars;
			for (int i = 0; i < ary.Length; ++i) {
				if (null != ary[i]) {
					list.Add(ary[i].CM);
				}
			}
			list.Sort((a, b) => b.m_MP_Car.Distance_All.CompareTo(a.m_MP_Car.Distance_All));
			for (int i = 0; i < list.Count; ++i) {
				list[i].Rank = i + 1;
			}
		}
	}
}
