/*
 * Fades one blood splat to 60% alpha, holds it, fades it out and then destroys it, chaining the
 * steps through the tween's finish callback.
 */
using UnityEngine;



public class BloodSpatter : HNViewController
{
	public TweenAlpha anim = null;

	public void Start()
	{
		anim = gameObject.GetComponent<TweenAlpha>();
	}

	public void FadeIn()
	{
		// Delay 1 s with duration 0 gives a jump from full to 0.6 alpha after one second;
		// finishing then triggers FadeOut.
		anim.from = 1f;
		anim.to = 0.6f;
		anim.delay = 1f;
		anim.duration = 0f;
		anim.eventReceiver = gameObject;
		anim.callWhenFinished = "FadeOut";
		anim.Play(true);
	}

	public void FadeOut()
	{
		anim.from = 0.6f;
		anim.to = 0f;
		// The splat waits 5 s more, fades to 0 over 3 s, and is destroyed, about 9 s after FadeIn.
		anim.delay = 5f;
		anim.duration = 3f;
		anim.eventReceiver = gameObject;
		anim.callWhenFinished = "CompleteFadeOut";
		// Reset rewinds the tween so it can play again with the new settings.
		anim.Reset();
		anim.Play(true);
	}

	public void CompleteFadeOut()
	{
		GameObject.Destroy(this.gameObject);
		this.anim = null;
	}
}
