using UnityEngine;

namespace FENRATRA
{
	/// <summary>
	/// A start-position marker of the stage (/Stage/CSP_1, CSP_2, ...). Each marker registers itself
	/// in Car_FENRATRA.Dict_CSP under its object name; the car with index i starts at "CSP_"+(i+1).
	/// </summary>
	public class CarStartPosition_FENRATRA : MonoBehaviour
	{
		void Awake()
		{
			Car_FENRATRA.Dict_CSP[name] = this;
		}
	}
}
