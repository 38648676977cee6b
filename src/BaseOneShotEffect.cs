/*
 * Plays this object's particle system for lifeTime seconds, then stops it and destroys the parent
 * object. The effect therefore needs a parent that can be thrown away.
 */
using UnityEngine;

public class BaseOneShotEffect : MonoBehaviour
{
    public void PlayEffect(float lifeTime){
        particleSystem.Play();
        Invoke("StopEffect", lifeTime);
    }

    public void StopEffect()
    {
        particleSystem.Stop();
        if (transform != null && transform.parent != null)
        {
            Destroy(transform.parent.gameObject);
        }
        else
        {
            HNDebug.LogWarning("[BaseOneShotEffect StopEffect] transform or transform.parent is null");
        }
    }
}
