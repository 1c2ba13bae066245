/*
 * Keeps a skid trail alive only after Detach moves it under /FX_SkidTail; from then Update counts
 * Time_Persist seconds down and destroys the object at zero.
 */
using UnityEngine;
using QUALARA;

namespace FENRATRA
{
	//'车辆失控时产生的尾烟' 的生命周期维护。
	public class FX_SkidTrail : MonoBehaviour
	{

		private bool m_Detached = false;

		public float Time_Persist = 1.0f;


		public void Detach() {
			var t_tf_skidTail = GO_QUALARA.Find("/FX_SkidTail");
			m_Detached = true;
			this.transform.parent = t_tf_skidTail;
		}

		void Update()
		{
			if (!m_Detached) {
				return;
			}
			Time_Persist -= Time.deltaTime;
			if (Time_Persist <= 0.0f) {
				GO_QUALARA.Destroy(base.gameObject);
			}				
		}
	}
}
