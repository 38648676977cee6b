/*
 * Spawns effectPrefab, unrotated, at the point where a raycast hit.
 */
using System;
using UnityEngine;
public class EnvironmentSpecialHitEffect : MonoBehaviour
{
	public GameObject effectPrefab;

	private void Start()
	{
	}

	public void EffectStart(RaycastHit hit)
	{
		UnityEngine.Object.Instantiate(this.effectPrefab, hit.point, Quaternion.identity);
	}
}
