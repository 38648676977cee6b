/*
 * Plays the attached particle system first after delay plus or minus delayVar seconds, then again
 * every duration plus or minus durationVar seconds.
 */
using UnityEngine;

public class ParticleRandomTimer : MonoBehaviour
{
    public float delay;

    public float delayVar;

    public float duration;

    public float durationVar;

    void Start()
    {
        Invoke ( "RandomStart", Random.Range ( delay - delayVar, delay + delayVar ) );
    }
    void RandomStart()
    {
        particleSystem.Play();
        Invoke ( "RandomStart", Random.Range ( duration - durationVar, duration + durationVar ) );
    }
}
