using UnityEngine;

/// <summary>
/// Heat haze at the muzzle: its renderer stays off until a shot places it, and goes off again
/// after duration seconds.
/// </summary>
public class HeatDistort : MonoBehaviour
{
	public float duration = 0.2f;

	public void Explosion(Vector3 position)
	{
		transform.position = position;
		renderer.enabled = true;
		CancelInvoke("Hide");
		Invoke("Hide", duration);
	}

	private void Hide()
	{
		renderer.enabled = false;
	}
}
