/*
 * Animates a speed loader. ReloadBegin plays the ready clip forward from its start.
 * SpeedReloadExecute plays the reload clip at most once per ReloadBegin. If no execute happened,
 * ReloadEnd plays the ready clip backward from its end at double speed.
 */
using UnityEngine;

public class SpeedLoaderItem : BaseDuelItem 
{
	private static string ANIM_CLIP_RELOAD_BEGIN = "SpeedloaderAnimReady";
	private static string ANIM_CLIP_RELOAD_EXECUTE = "SpeedloaderAnimReload";
	
	private bool reloadExecuted;
	
	public Animation childAnimationRef;
	
	public void ReloadBegin()
	{
		// Clearing the flag here is what lets each reload cycle execute once.
		reloadExecuted = false;
		
		childAnimationRef[ANIM_CLIP_RELOAD_BEGIN].normalizedTime = 0.0f;
		childAnimationRef[ANIM_CLIP_RELOAD_BEGIN].speed = 1.0f;
		childAnimationRef.Play(ANIM_CLIP_RELOAD_BEGIN);
	}
	
	public void SpeedReloadExecute()
	{
		if (!reloadExecuted) {
			reloadExecuted = true;
			childAnimationRef.Play(ANIM_CLIP_RELOAD_EXECUTE);	
		}
	}
	
	public void ReloadEnd()
	{
		if (!reloadExecuted) {
			// Starting at normalized time 1 with speed -2 rewinds the ready clip at twice its
			// normal rate.
			childAnimationRef[ANIM_CLIP_RELOAD_BEGIN].normalizedTime = 1.0f;
			childAnimationRef[ANIM_CLIP_RELOAD_BEGIN].speed = -2.0f;
			childAnimationRef.Play(ANIM_CLIP_RELOAD_BEGIN);
		}
	}
}
