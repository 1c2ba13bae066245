// The host plays the engine's part and no more: it makes the objects that the first scene holds
// (the paths the game finds), adds the game's boot component and runs frames of game time.
using UnityEngine;
using FENRATRA;

namespace Host
{
	static class Program
	{
		const float Seconds = 5f;

		// Start positions on the default route, two abreast; the user, the last car, starts at CSP_6.
		static readonly Vector3[] Ary_CSP = {
			new Vector3(94.22f, 0, 23.06f), new Vector3(100.05f, 0, 24.48f), new Vector3(95.76f, 0, 15.45f),
			new Vector3(101.68f, 0, 16.41f), new Vector3(96.69f, 0, 7.75f), new Vector3(102.67f, 0, 8.23f),
		};

		static int Main()
		{
			Transform rig = P_New("CarCameraRig", P_New("Cameras", null));
			P_New("Camera_Main", P_New("Pivot", rig)).gameObject.AddComponent<Camera>();
			// AutoCam's Awake looks for the camera below the rig, so the camera comes first.
			rig.gameObject.AddComponent<AutoCam>();

			Transform stage = P_New("Stage", null);
			P_New("Cars", stage);
			P_New("CarMoveTarget", stage);
			for (int i = 0; i < Ary_CSP.Length; ++i)
			{
				Transform csp = P_New("CSP_" + (i + 1), stage);
				csp.position = Ary_CSP[i];
				csp.gameObject.AddComponent<CarStartPosition_FENRATRA>();
			}

			Transform fx = P_New("FX_Screen", null);
			for (int i = 1; i <= 6; ++i)
			{
				P_New("FX_suduxian0" + i, fx).gameObject.SetActive(false);
			}
			P_New("FX_SkidTail", null);
			P_New("Bonus_Coin", P_New("Bonus", null));
			P_New("NPC", null);

			new GameObject("Boot").AddComponent<Boot_BCS>();
			// After the boot component, so that the effect's Start saves the view that the camera
			// config gives once the start-up steps are done.
			rig.gameObject.AddComponent<CameraSpeciallyEffect>();

			int frames = 0;
			while (Time.time < Seconds)
			{
				Engine.Frame();
				++frames;
				if (0 == frames % 30)
				{
					System.Console.WriteLine("frame " + frames + ", " + Time.time.ToString("F2") + " s: user car at " + Car_FENRATRA.User.transform.position);
				}
			}
			System.Console.WriteLine("ran " + frames + " frames");
			return 0;
		}

		static Transform P_New(string p_name, Transform p_parent)
		{
			Transform tf = new GameObject(p_name).transform;
			tf.parent = p_parent;
			return tf;
		}
	}
}
