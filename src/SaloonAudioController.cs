using UnityEngine;

/// <summary>
/// Saloon ambience: looping street noise and the guitar played on entering. Both follow the
/// ambient volume; the street noise also has its own fade level and can be muted while a video
/// plays.
/// </summary>
public class SaloonAudioController : MonoBehaviour
{
	private static SaloonAudioController sInstance;

	/// <summary>
	/// The saloon level's audio object; made with its two sources when asked for before one exists.
	/// </summary>
	public static SaloonAudioController instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new GameObject("SaloonAudioController").AddComponent<SaloonAudioController>();
			}
			return sInstance;
		}
	}

	public AudioSource streetNoise;
	public AudioSource guitarSound;

	private float volume = 1f;
	private float streetNoiseVolume = 1f;

	void Awake()
	{
		sInstance = this;
		if (streetNoise == null)
		{
			streetNoise = gameObject.AddComponent<AudioSource>();
			guitarSound = gameObject.AddComponent<AudioSource>();
		}
		volume = PlayerPrefs.GetFloat("SOUND_AMBIENT_SOUNDS_VALUE_SETTING", 1f);
	}

	void OnDestroy()
	{
		if (sInstance == this)
		{
			sInstance = null;
		}
	}

	public void PlayStreetNoise()
	{
		streetNoise.loop = true;
		ApplyVolume();
		if (!streetNoise.isPlaying)
		{
			streetNoise.Play();
		}
	}

	public void PlayGuitarSound()
	{
		ApplyVolume();
		guitarSound.Play();
	}

	public void SetStreetNoiseVolume(float newVolume)
	{
		streetNoiseVolume = newVolume;
		ApplyVolume();
	}

	public void SetVolume(float newVolume)
	{
		volume = newVolume;
		ApplyVolume();
	}

	public void DisableStreetNoise()
	{
		streetNoise.mute = true;
	}

	public void EnableStreetNoise()
	{
		streetNoise.mute = false;
	}

	public void Stop()
	{
		streetNoise.Stop();
		guitarSound.Stop();
	}

	private void ApplyVolume()
	{
		streetNoise.volume = volume * streetNoiseVolume;
		guitarSound.volume = volume;
	}
}
