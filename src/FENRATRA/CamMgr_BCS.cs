using UnityEngine;

namespace FENRATRA
{
	//相机管理器: the race camera, registered by the camera rig when it wakes.
	public class CamMgr_BCS
	{
		public static Camera Game { get; set; }
	}
}
