using UnityEngine;

/// <summary>
/// Plays sound effects at the sound effects volume the player set; nothing plays when it is off.
/// </summary>
public static class AudioController
{
	/// <summary>
	/// A synchro sound plays on the object's own audio source, replacing what it played; otherwise
	/// it plays as a one-shot beside it.
	/// </summary>
	public static void PlaySoundClip(AudioClip clip, GameObject source, bool synchro)
	{
		float volume = UserContext.instance != null ? UserContext.instance.soundEffectsSetting : 1.0f;
		if (clip == null || source == null || volume <= 0.0f)
		{
			return;
		}
		AudioSource audioSource = source.GetComponent<AudioSource>();
		if (audioSource == null)
		{
			audioSource = source.AddComponent<AudioSource>();
		}
		if (synchro)
		{
			audioSource.volume = volume;
			audioSource.clip = clip;
			audioSource.Play();
		}
		else
		{
			audioSource.PlayOneShot(clip, volume);
		}
	}
}
