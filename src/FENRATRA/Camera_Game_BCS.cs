/*
 * Places its transform around its parent's origin for a car. Each frame the pitch comes from the
 * static Angle_X and the yaw from CarMove.SrcAngle_Y, and the camera sits Distance back along its
 * view direction.
 */
using UnityEngine;
using QUALARA;
using Sys;

using System.Collections.Generic;

namespace FENRATRA {
public class Camera_Game_BCS : Sys.Camera_Game
		{
		public static float Angle_X;
		public static float Distance;


		/// <summary>
		/// 玩家参照物的引用，负责提供角度和位置
		/// </summary>
		public CarMove_FENRATRA CarMove;


		private static Camera_Game_BCS m_Instance;//实例
		public static Camera_Game_BCS Instance
		{
			get{ return m_Instance;}
		}
		//加载
		
			void Start()
			{
				Env.Initializer.Remove( Name );
				m_Instance = this;
				P_Init();
			}

		// Update is called once per frame
		void Update()
			{
				UpdateCamera();
			}
		
			public void UpdateCamera()
			{
				if(null == CarMove)
				{	return;	}
			
				
				Vector3 v;
				Quaternion q = Quaternion.Euler(Angle_X,CarMove.SrcAngle_Y,0);
				// Abs keeps the camera behind for either sign of Distance; with Angle_X 0 and yaw
				// 90, v is (-Distance, 0, 0).
				v = q*new Vector3(0,0,-Mathf.Abs(Distance));
				base.transform.localPosition = v;
				base.transform.rotation = q;
			
			}


		}
}
