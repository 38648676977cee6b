/*
 * Destroys its own game object life seconds after Start, one second by default.
 */
using System;
using UnityEngine;
public class EffectRemoveTimer : MonoBehaviour
{
	public float life = 1f;

	private void Start()
	{
		UnityEngine.Object.Destroy(base.gameObject, this.life);
	}
}
