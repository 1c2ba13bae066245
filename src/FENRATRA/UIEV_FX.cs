/*
 * Timed effect components: each subtracts Time.deltaTime from LifeTime every frame and, once it
 * falls below zero, deactivates its GameObject or, for FX_AutoRelease, passes its transform to
 * FX_Mgr.stopFX.
 */
using UnityEngine;

using QUALARA.UICore;
//功能： 特效管理
namespace FENRATRA
{
	//粒子特效管理
	public class FX_AutoHide : MonoBehaviour
	{
		public string Type;
		public float LifeTime = 2.0f;

		void Update()
		{
			LifeTime -= Time.deltaTime;
			if (LifeTime < 0)
			{
				gameObject.SetActive(false);
			}
		}
	}

	public class FX_AutoDeactive : MonoBehaviour
	{
		public string Type;
		public float LifeTime = 1;

		void Update()
		{
			LifeTime -= Time.deltaTime;
			if (LifeTime < 0)
			{
				// Reset before deactivating, so a re-enabled object runs another full second.
				LifeTime = 1;
				gameObject.SetActive(false);
			}
		}
	}

	public class FX_AutoRelease : MonoBehaviour
	{
		public string Type;
		public static Transform tf;
		public float LifeTime = 2.0f;//特效释放

		void Start()
		{
			// Only one instance holds the shared slot, and any instance started while it is taken
			// is stopped at once.
			if (tf != null)
			{
				FX_Mgr.stopFX(Type, transform);
			}
			else
			{
				tf = transform;
			}
		}

		void Update()
		{
			LifeTime -= Time.deltaTime;
			if (LifeTime < 0)
			{
				FX_Mgr.stopFX(Type, transform);
				tf = null;
			}
		}
	}

	public class FX_Bonus : MonoBehaviour
	{
		public float LifeTime;

		void Start()
		{
			LifeTime = 1;
		}

		void Update()
		{
			LifeTime -= Time.deltaTime;
			if (LifeTime < 0)
			{
				gameObject.SetActive(false);
				LifeTime = 1;
			}
		}
	}
}
