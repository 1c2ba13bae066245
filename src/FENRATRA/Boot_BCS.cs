using UnityEngine;
using QUALARA;
using Sys;

namespace FENRATRA
{
	/// <summary>
	/// The component that the engine calls in the first scene: it builds the main object and the
	/// cameras, then runs the main object every frame.
	/// </summary>
	public class Boot_BCS : MonoBehaviour
	{
		void Awake()
		{
			Env.Construct(new Main_BCS(), P_CreateCameras);
		}

		void Update()
		{
			Env.Main.Framemove();
		}

		void OnGUI()
		{
			Env.Main.OnGUI();
		}

		/// <summary>
		/// The game camera is made first, so its Start runs first and Camera_Game_BCS.Instance is
		/// set when the UI camera's Start finishes the last step and Main_BCS.Init runs.
		/// </summary>
		string[] P_CreateCameras()
		{
			Transform tf_cams = GO_QUALARA.Find("/Cameras");

			GameObject go = new GameObject("Camera_Game");
			go.transform.parent = tf_cams;
			go.AddComponent<Camera>();
			go.AddComponent<Camera_Game_BCS>();

			go = new GameObject("Camera_UI");
			go.transform.parent = tf_cams;
			Camera cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			cam.cullingMask = 1 << Env.Layer.UI;
			go.AddComponent<Camera_UI_BCS>();

			return new string[] { Camera_Game_BCS.Name, Camera_UI_BCS.Name };
		}
	}
}
