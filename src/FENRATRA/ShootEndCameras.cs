using UnityEngine;
using QUALARA;

namespace FENRATRA
{
	/// <summary>
	/// The end-of-shoot view: sits on a node at the user's car, takes the game camera off its rig and
	/// circles the car with it.
	/// </summary>
	public class ShootEndCameras : MonoBehaviour
	{
		public float Distance = 6f;
		public float Height = 2f;
		public float Pitch = 15f;
		/// <summary>Degrees per second.</summary>
		public float Speed = 30f;

		void Start()
		{
			Transform cam = GO_QUALARA.Find(CameraSpeciallyEffect.CAMERANAME);
			cam.parent = transform;
			cam.localPosition = new Vector3(0f, Height, -Distance);
			cam.localEulerAngles = new Vector3(Pitch, 0f, 0f);
		}

		void Update()
		{
			transform.localEulerAngles += new Vector3(0f, Speed * Time.deltaTime, 0f);
		}
	}
}
