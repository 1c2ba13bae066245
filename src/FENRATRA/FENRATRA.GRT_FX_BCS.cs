/*
 * Renders bonus and shield effect prefabs into a shared render texture with the GRT FX camera.
 * Init places the prefabs on the GRT layer, and Render redraws them at a reduced rate.
 */
using Sys;
using UnityEngine;

namespace FENRATRA
{
	public class GRT_FX_BCS : ClassBase
	{
		public const int Tex_W = 512;

		public const int Tex_H = 512;

		private static RenderTexture m_RT;

		private static int m_Count;

		public static RenderTexture RT
		{
			get { return m_RT; }
		}

		public static void Init()
		{
			GRT.Attach();
			Camera cam_FX = GRT.Cam_FX;
			m_RT = Resources.Load<RenderTexture>("BCS/RT_FX");
			cam_FX.targetTexture = m_RT;
			cam_FX.orthographicSize = 13f;
			GRT.TF_FX.localPosition = new Vector3(0f, 0f, -10f);
			P_Load("fx_bonus_bottle_temp", -10f, -10.8f);
			P_Load("fx_bonus_random_temp", -4f, -10.8f);
			Transform shield = P_Load("fx_shield_temp", 4f, 9f);
			FxGRT_BCS.adjustUV_Shield(shield);
			FxTexMgr_BCS.LoadT2D_Shield(shield);
		}

		public static void Term()
		{
			m_RT = null;
		}

		/// <summary>
		/// m_Count advances on every call, whether or not a frame is drawn. A frame renders only
		/// when the count is a multiple of 3, and also a multiple of 2 on Medium or 4 on lower
		/// levels. High renders at counts 0,3,6, Medium at 0,6,12, and lower levels at 0,12,24.
		/// </summary>
		public static void Render()
		{
			bool skip = false;
			switch (Requirement_BCS.Level)
			{
			case Requirement_BCS.HwLevel.High:
				break;
			case Requirement_BCS.HwLevel.Medium:
				if (m_Count % 2 != 0)
				{
					skip = true;
				}
				break;
			default:
				if (m_Count % 4 != 0)
				{
					skip = true;
				}
				break;
			}
			if (m_Count % 3 != 0)
			{
				skip = true;
			}
			m_Count++;
			if (skip)
			{
				return;
			}
			Camera cam_FX = GRT.Cam_FX;
			if (null != cam_FX)
			{
				cam_FX.Render();
			}
		}

		/// <summary>
		/// Returns null if the prefab fails to load. Otherwise it puts every traversed transform on
		/// the GRT layer and sets x and y while keeping the prefab's z.
		/// </summary>
		private static Transform P_Load(string p_name, float p_x, float p_y)
		{
			Transform transform = QUALARA.GO_QUALARA.Load_fromPrefab("BCS/Prefab/FX/", p_name);
			if (null == transform)
			{
				return transform;
			}
			QUALARA.GO_QUALARA.Traversal_TF(transform, delegate(Transform p_tf)
			{
				p_tf.gameObject.layer = Env.Layer.GRT;
				return true;
			});
			Vector3 localPosition = transform.localPosition;
			localPosition.x = p_x;
			localPosition.y = p_y;
			transform.localPosition = localPosition;
			return transform;
		}
	}
}
