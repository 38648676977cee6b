/*
 * Pairs an animation index with that animation's length as a plain value.
 */
using UnityEngine;

public struct CASAnimState
{
	public int animIndex;
	public float animLength;

	public CASAnimState(int animIndex, float animLength)
	{
		this.animIndex = animIndex;
		this.animLength = animLength;
	}
} 
