/*
 * Plays a particle blood effect, schedules a stain copy after delay, and stops the particles and
 * destroys its own object after duration.
 */
using UnityEngine;

public class OppBloodSpatter : MonoBehaviour {
	private const float STAIN_POSITION_Z_OFFSET = 3f;
	public GameObject bloodStainPrefab;
	public int renderQueueOffset = 150;
	public float duration = 1f;
	public float delay = 1f;
	
	public void Start() {
		// Sets the queue relative to the shader's default, so 3000 plus 150 draws at 3150;
		// sharedMaterial changes every object using this material.
		int renderQueue = renderer.sharedMaterial.shader.renderQueue + renderQueueOffset;
		renderer.sharedMaterial.renderQueue = renderQueue;
	}

	public void OnDestroy() {
		bloodStainPrefab = null;	
	}
	
	public void ShowBloodSpatter() {
		particleSystem.Play();
		Invoke("ShowBloodStain", delay);
		Invoke("StopEffect", duration);
	}

	public void ShowBloodDropAndSpray() {
		particleSystem.Play();
		Invoke("StopEffect", duration);
	}
	
	public void ShowBloodStain() {
		if (bloodStainPrefab != null) {
			// The copy takes the prefab's own rotation, not this object's.
			GameObject bloodStain = Instantiate(bloodStainPrefab, transform.position, bloodStainPrefab.transform.rotation) as GameObject;
			Transform bloodStainTransform = bloodStain.transform;
			// Keeps the spawned x but pins the stain to y 0 and z 3.
			bloodStainTransform.position = new Vector3(bloodStainTransform.position.x, 0f, STAIN_POSITION_Z_OFFSET);
		}
	}
	
	public void StopEffect() {
		particleSystem.Stop();
		Destroy(gameObject);
	}
}
