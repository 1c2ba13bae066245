using UnityEngine;
using Sys;

namespace FENRATRA
{
	/// <summary>
	/// The render-texture rig on layer Env.Layer.GRT: Cam bakes the texture sheets, Cam_FX renders
	/// the effects under TF_FX. Both cameras are orthographic and render only when asked.
	/// </summary>
	public class GRT
	{
		public static Camera Cam;
		public static Camera Cam_FX;
		public static Transform TF_FX;

		/// <summary>
		/// Builds the rig "/GRT" at the origin unless it is already there.
		/// </summary>
		public static void Attach()
		{
			if (null != Cam) {
				return;
			}
			Transform tf = QUALARA.GO_QUALARA.New("GRT", null);
			tf.gameObject.layer = Env.Layer.GRT;
			Cam = P_Camera("Cam", tf);
			Cam_FX = P_Camera("Cam_FX", tf);
			TF_FX = QUALARA.GO_QUALARA.New("TF_FX", tf);
			TF_FX.gameObject.layer = Env.Layer.GRT;
		}

		private static Camera P_Camera(string p_name, Transform p_parent)
		{
			Transform tf = QUALARA.GO_QUALARA.New(p_name, p_parent);
			tf.gameObject.layer = Env.Layer.GRT;
			tf.localPosition = new Vector3(0, 0, -100);
			Camera cam = tf.gameObject.AddComponent<Camera>();
			cam.orthographic = true;
			cam.cullingMask = 1 << Env.Layer.GRT;
			cam.enabled = false;
			return cam;
		}
	}
}
