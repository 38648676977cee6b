using UnityEngine;

/// <summary>
/// The holster gauge: position runs from 0 (phone up) to 1 (holstered) and moves the marker
/// between its two end points.
/// </summary>
public class Rip : MonoBehaviour
{
	public Vector3 startLocalPosition;
	public Vector3 endLocalPosition;

	private float mPosition;

	public float position
	{
		get
		{
			return mPosition;
		}
		set
		{
			mPosition = Mathf.Clamp01(value);
			transform.localPosition = Vector3.Lerp(startLocalPosition, endLocalPosition, mPosition);
		}
	}
}
