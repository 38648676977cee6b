/*
 * A duel particle that can stop emitting new particles before DuelParticleBase stops the whole
 * system at `duration`.
 */
using UnityEngine;

public class BlindParticle : DuelParticleBase
{
	public float emittingDuration;
	
	public override void Start()
	{
		// Zero or negative means no early stop: emission runs until StopEffect.
		if (emittingDuration > 0)
			this.Invoke("StopEmitting", emittingDuration);
		
		base.Start();
	}
	
	public void StopEmitting()
	{
		this.particleSystem.enableEmission = false;
	}
}
