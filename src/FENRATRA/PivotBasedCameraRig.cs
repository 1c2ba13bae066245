using UnityEngine;

using BCS_1;

namespace FENRATRA {
public abstract class PivotBasedCameraRig : AbstractTargetFollower
{
	protected Transform m_Cam;                  // the transform of the camera
	protected Transform m_Pivot;                // the point at which the camera pivots around
	protected Vector3 m_LastTargetPosition;    // the last frame's position of the target
	
	
	/// <summary>
	/// Registers the first child Camera as the game camera. An override of Awake must call base to
	/// keep this.
	/// </summary>
	protected virtual void Awake()
	{
		//初始化相机管理器
		CamMgr_BCS.Game = GetComponentInChildren<Camera>();
	
	}
	//所有相机）（后端，跟随相机，绕圈相机，前端相机）都调用这个函数
	public void Init()
	{
		
		m_Cam = GetComponentInChildren<Camera>().transform; // get the transform of the main camera
		
		
		// The pivot is whatever the camera's direct parent is.
		m_Pivot = m_Cam.parent;    //摄像机POS的父物体
	}

}
}
