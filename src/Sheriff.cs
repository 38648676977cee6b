/*
 * Plays a sheriff's default animation on Start. SheriffShoot spawns a gunfire effect and plays its
 * sound, and DestroySheriff removes the sheriff.
 */
using UnityEngine;

public class Sheriff : MonoBehaviour
{
	public AudioClip sheriffGunFire;
	
	private Vector3 gunFirePosition = new Vector3(-90f, 72f, -30f);
	
	public void Start(){
		gameObject.animation.Play();
	}
	public void SheriffShoot(GameObject gunFirePrefab){
		GameObject gunFire = Instantiate(gunFirePrefab) as GameObject;
		// The effect becomes a sibling, so the fixed offset is measured from the sheriff's parent,
		// and the effect outlives DestroySheriff.
		gunFire.transform.parent = transform.parent;
		gunFire.transform.localPosition = gunFirePosition;
		AudioController.PlaySoundClip(sheriffGunFire,gameObject,true);
	}
	
	public void Update(){
	}
	
	public void DestroySheriff(){
		Destroy(gameObject);
	}
}
