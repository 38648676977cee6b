/*
 * Stops lightningParticle emissionDuration seconds after Start, once per component.
 */
using UnityEngine;

public class LightningHitEffectController : MonoBehaviour
{
    public float emissionDuration;
    public ParticleSystem lightningParticle;
    private void Start()
    {
        Invoke("StopEmission", emissionDuration);
    }

    private void StopEmission()
    {
        lightningParticle.Stop();
    }
}
