/*
 * Turns on the gyroscope when the device has one and reports its attitude rotated 180 degrees
 * about Z, or identity when there is none.
 */
using UnityEngine;
public class GyroScript : MonoBehaviour
{
	public static bool enableGyro;

	public void Awake()
	{
		GyroScript.enableGyro = SystemInfo.supportsGyroscope;
		if (GyroScript.enableGyro)
		{
			Input.gyro.enabled = true;
		}
	}

	public Quaternion GetRotation()
	{
		if (GyroScript.enableGyro)
		{
			return Input.gyro.attitude * new Quaternion(0f, 0f, 1f, 0f);
		}
		return Quaternion.identity;
	}
}
