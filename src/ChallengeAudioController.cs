/*
 * Holds three audio sources and exposes the most recently started instance through a static
 * property, which OnDestroy clears only if it still points here. Each play method is skipped when
 * the user's sound effects setting is zero or less, while Stop halts all three regardless of it.
 */
using UnityEngine;

public class ChallengeAudioController : MonoBehaviour
{
    public static ChallengeAudioController instance { get; private set; }

    public AudioSource challengeSound;
    public AudioSource fightButtonSound;
    public AudioSource holsterSound;

    void Start()
    {
        instance = this;
    }

    void OnDestroy()
    {
        // The holster's controller goes after the duel's has started.
        if (instance == this)
            instance = null;
    }

    public void PlayChallengeSound()
    {
        // Returning early keeps a repeated request from restarting a challenge sound already in
        // progress.
        if(this.challengeSound.isPlaying)
        {
            return;
        }

        if (UserContext.instance.soundEffectsSetting > 0.0f)
        {
            this.challengeSound.Play();
        }
    }

    public void PlayFightButtonSound()
    {
        if (UserContext.instance.soundEffectsSetting > 0.0f)
        {
            this.fightButtonSound.Play();
        }        
    }

    public void PlayHolsterSound()
    {
        if (UserContext.instance.soundEffectsSetting > 0.0f)
        {
            this.holsterSound.Play();
        }
    }

    public void Stop()
    {
        this.challengeSound.Stop();
        this.fightButtonSound.Stop();
        this.holsterSound.Stop();
    }
}
