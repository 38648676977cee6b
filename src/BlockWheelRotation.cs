/*
 * While rotating, turns its object 30 degrees about the negative z axis every 0.15 seconds; the
 * flag makes repeated start and stop calls do nothing.
 */
using UnityEngine;

public class BlockWheelRotation : MonoBehaviour 
{
	bool rotating = false;
	void WheelRotate()
	{
		gameObject.transform.Rotate(Vector3.back * 30);
	}
	public void StartRotate()
	{
		if (rotating)
		{
			return;
		}
		rotating = true;
		InvokeRepeating("WheelRotate", 0, 0.15f);
	}
	public void StopRotate()
	{
		if (!rotating)
		{
			return;
		}
		rotating = false;
		CancelInvoke("WheelRotate");
	}
}
