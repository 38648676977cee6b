/*
 * On the second frame every AudioSource on this object starts playing; while the drum beat plays,
 * the logo turns opaque white 0.2 seconds later, and LoadingScene waits on isDrumBeatFinished.
 */
using UnityEngine;


public class LoadingSceneSound : MonoBehaviour
{
	private int updateTime = 0;

	[SerializeField]
	private UITexture Logo;

	[SerializeField]
	private AudioSource drumBeat;

	void LightupLogo()
	{
		Logo.color = new Color(1f, 1f, 1f, 1f);
	}

	public bool isDrumBeatFinished()
	{
		return !drumBeat.isPlaying;
	}

	void Update()
	{
		updateTime++;

		//Delay 2 frames
		if (updateTime == 2) {
			AudioSource[] sounds = GetComponents<AudioSource>();

			foreach (AudioSource se in sounds) {
				se.Play();
			}
		}

		if (drumBeat.isPlaying) {
			Invoke("LightupLogo", 0.2f);
		}
	}
}
