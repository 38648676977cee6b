/*
 * Spawns the barrel smoke prefab at this object's position and rotation, then plays its
 * BaseOneShotEffect with the argument 4.
 */
using UnityEngine;

public class ShotgunBarrelSmokeManager : MonoBehaviour
{
	public GameObject barrelSmoke;
	public void PlaySmoke (){
		GameObject smokeEffect = Instantiate(barrelSmoke, transform.position, transform.rotation) as GameObject;
		BaseOneShotEffect effect = smokeEffect.gameObject.GetComponent<BaseOneShotEffect>();
		effect.PlayEffect(4);
	}
}
