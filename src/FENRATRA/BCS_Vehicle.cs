/*
 * Declares internal enums for a car's drive wheels and speed unit.
 */
using UnityEngine;
namespace FENRATRA{
	internal enum CarDriveType{
		FrontWheelDrive,
		RearWheelDrive,
		FourWheelDrive
	}
	internal enum SpeedType{
		MPH,
		KPH
	}
}
