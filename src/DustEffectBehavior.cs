/*
 * Snaps ground to height zero with world-aligned rotation on start.
 */
using UnityEngine;

public class DustEffectBehavior : MonoBehaviour {

	public Transform ground;

	void Start() {
		Vector3 position = ground.position;
		position.y = 0;
		ground.position = position;
		ground.rotation = Quaternion.identity;
	}
}
