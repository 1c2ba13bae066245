/*
 * Declares a parameterless float-returning delegate and an interface for boost and countdown
 * camera effects.
 */
namespace FENRATRA{
using UnityEngine;

using QUALARA;
using FENRATRA;

public delegate float	D_CheckWait();

public interface ICameraSpecliallyEffect
{
	void BoostCameraEffect(float p_boostTime);
	void ChangeCameraDownTime(GameCfg_FENRATRA.Ready.CountDown.Camera_CD cameraData,Vector3 pos,Vector3 eul);
}
}
