/*
 * Moves all child particle systems between the Default and DuelCloseShot layers when a
 * WeaponSniper raises ScopeOn or ScopeOff. Start uses the assigned sniper or, if none is assigned,
 * searches the ancestors for one.
 */
using UnityEngine;

public class LightningBodyEffectController : MonoBehaviour
{
    public WeaponSniper scopeRef;

    public ParticleSystem[] particles;
    private void Start()
    {
        if (scopeRef == null)
        {
            // Walks up from the parent, and the nearest ancestor with a WeaponSniper wins.
            for (Transform target = transform.parent; target != null; target = target.parent)
            {
                WeaponSniper scipt = target.GetComponent<WeaponSniper>();
                if (scipt != null)
                {
                    scopeRef = scipt;
                    break;
                }
            }
        }

        if (scopeRef != null)
        {
            scopeRef.ScopeOn += new WeaponSniper.ScopeEffectHandler(HandleScopeRefScopeOn);
            scopeRef.ScopeOff += new WeaponSniper.ScopeEffectHandler(HandleScopeRefScopeOff);
        }

        // Replaces any particles assigned in the inspector with all ParticleSystems found under
        // this object.
        particles = GetComponentsInChildren<ParticleSystem>();
    }

    private void HandleScopeRefScopeOn()
    {
        foreach (ParticleSystem ps in particles)
        {
            ps.gameObject.layer = LayerMask.NameToLayer("Default");
        }
    }

    private void HandleScopeRefScopeOff()
    {
        foreach (ParticleSystem ps in particles)
        {
            ps.gameObject.layer = LayerMask.NameToLayer("DuelCloseShot");
        }
    }
}
