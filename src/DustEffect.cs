/*
 * Turns the hit-dust hole toward the player, keeping only its yaw, then fades it out over
 * holeFadeOutDuration and destroys the whole effect when the fade completes.
 */
using UnityEngine;

public class DustEffect : MonoBehaviour {
	/// <summary>
	/// Transform of a tripod haven to zero position, which records facing orientation.
	/// </summary>
	public Transform hole;
	public float holeFadeOutDuration;
	public Transform dustExploder;
	public Transform dustInWind;

	public void Start () {
		hole.transform.LookAt (DuelManager.duelScene.player.TransformRef);
		// Pitch is zeroed so the hole stays level.
		Vector3 euler = hole.localEulerAngles;
		euler.x = 0;
		hole.transform.localEulerAngles = euler;
		
		iTween.FadeTo(hole.gameObject, iTween.Hash("alpha", 0, "time", holeFadeOutDuration, "oncomplete", "OnFadeOut", "oncompletetarget", gameObject));
		//destroy effect gameObject after effect is finish.
	}
	
	public void OnFadeOut() {
		Destroy(gameObject);
	}
}
