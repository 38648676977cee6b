/*
 * Stages the coffin ending: after a delay it resets the opponent, plays a shrug, places the
 * opponent at a fixed pose and starts the coffin animation. Wood sounds are counted, and one dirt
 * sound follows the third.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoffinScript: HNBaseBehaviour
{
	public const float OPPONENT_DELAY = 1.2f;

	private const int WOOD_LID_NUM = 3;
	private const float DIRT_SOUND_DELAY = 0.3f;

	static public Vector3 OPPONENT_POSITION = new Vector3(4.36f, -1.02f, -71.6f);
	static public Vector3 OPPONENT_ROTATION = new Vector3(8.8f, 155.2f, 358.2f);

	private int woodSoundCount = 0;
	public AudioClip woodSound;
	public AudioClip dirtSound;

	public void Start()
	{
		this.CacheReferences();
	}

	public IEnumerator PlayAnimation()
	{
		OpponentController opponent = DuelManager.duelScene.opponent;
		
		yield return new WaitForSeconds(OPPONENT_DELAY);
		
		opponent.ResetAnimation();
		// A frame passes between reset, the new clip and the repositioning, so each step takes
		// effect before the next.
		yield return null;
		
		opponent.avatarAnim.Play(new string[]{"Duel_WinShrugShoulders"});
		yield return null;
		
		opponent.TransformRef.position = OPPONENT_POSITION;
		opponent.TransformRef.eulerAngles = OPPONENT_ROTATION;
		
		animation.Play();
	}

	public void PlayWoodSound()
	{
		AudioController.PlaySoundClip(this.woodSound, this.gameObject, true);
		// The count is never reset, so only the third call starts the dirt sound; later calls pass
		// 3 and trigger nothing.
		if (++this.woodSoundCount == WOOD_LID_NUM)
		{
			StartCoroutine(PlayDirtSound());
		}
	}

	private IEnumerator PlayDirtSound()
	{
		yield return new WaitForSeconds(DIRT_SOUND_DELAY);
		AudioController.PlaySoundClip(this.dirtSound, this.gameObject, true);
	}
}
