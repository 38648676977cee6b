/*
 * Base for duel particle effects. On Start it can raise the material's render queue by an offset,
 * then it stops the particle system after `duration` seconds; only the root object destroys
 * itself.
 */
using UnityEngine;

public class DuelParticleBase : MonoBehaviour
{
	public bool isRoot;
	public float duration = 2.0f;
	public int renderQueueOffset = 160;
	
	public virtual void Start()
	{
		// The offset is added to the shader's own queue. It is written to sharedMaterial, so every
		// object using that material is affected.
		if(this.renderQueueOffset > 0)
		{
			ParticleSystemRenderer systemRenderer = this.gameObject.GetComponent<ParticleSystemRenderer>();
			if(systemRenderer == null)
			{
				HNDebug.LogWarning("Can not get the particle system renderer! (name = " + this.name + ")");
				// If no ParticleSystemRenderer component is found, the generic renderer is cast
				// instead.
				systemRenderer = this.renderer as ParticleSystemRenderer;
			}
			
			int desireRenderQueue = systemRenderer.sharedMaterial.shader.renderQueue + this.renderQueueOffset;
			systemRenderer.sharedMaterial.renderQueue = desireRenderQueue;
		}
		
		this.Invoke("StopEffect", this.duration);
	}
	
	public void StopEffect()
	{
		this.particleSystem.Stop();
		
		// Non-root parts only stop emitting; destroying the root also removes its children.
		if(this.isRoot)
		{
			Destroy(this.gameObject);
		}
	}
}
