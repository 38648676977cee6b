using UnityEngine;

/// <summary>
/// Shakes the player's camera when a shot hits: it sways at speed degrees of phase per second by
/// up to intensity degrees, the intensity falling by decay each frame, for duration seconds. The
/// sway is added after the aiming has set the camera for the frame.
/// </summary>
public class PlayerCameraShaker : MonoBehaviour
{
	private float intensity;
	private float duration;
	private float decay;
	private float speed;
	private float elapsed;

	public static void StartShaking(GameObject target, float intensity, float duration, float decay, float speed)
	{
		PlayerCameraShaker shaker = target.GetComponent<PlayerCameraShaker>();
		if (shaker == null)
		{
			shaker = target.AddComponent<PlayerCameraShaker>();
		}
		shaker.intensity = intensity;
		shaker.duration = duration;
		shaker.decay = decay;
		shaker.speed = speed;
		shaker.elapsed = 0f;
		shaker.enabled = true;
	}

	public static void StopShaking(GameObject target)
	{
		PlayerCameraShaker shaker = target.GetComponent<PlayerCameraShaker>();
		if (shaker != null)
		{
			shaker.enabled = false;
		}
	}

	public void LateUpdate()
	{
		elapsed += Time.deltaTime;
		if (elapsed >= duration || intensity <= 0f)
		{
			enabled = false;
			return;
		}

		float angle = Mathf.Sin(elapsed * speed * Mathf.Deg2Rad) * intensity;
		transform.Rotate(angle, angle * 0.5f, 0f);
		intensity -= decay;
	}
}
