/*
 * Spins its object about the z axis by deltaAngleDeg every delaySec seconds while enabled, using a
 * coroutine started in OnEnable and stopped in OnDisable.
 */
using System.Collections;
using UnityEngine;

class CASWaitIndicator : MonoBehaviour
{
	private float angle;

	public float deltaAngleDeg = -30f;

	public float delaySec = 0.1f;

	public void OnEnable() {
		StartCoroutine("PlayCo");
	}

	public void OnDisable() {
		StopCoroutine("PlayCo");
	}

	private IEnumerator PlayCo() {
		angle = 0f;
		while (true) {
			yield return new WaitForSeconds(delaySec);
			angle += deltaAngleDeg;
			// These checks keep the angle within (-360, 360).
			if (angle >= 360f) {
				angle -= 360f;
			}
			if (angle <= -360f) {
				angle += 360f;
			}
			
			gameObject.transform.localEulerAngles = new Vector3(0, 0, angle);
		}
	}
}
