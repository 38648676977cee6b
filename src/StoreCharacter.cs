/*
 * Drives a store avatar's animations: a looping idle, rest clips scheduled every 7 to 13 seconds,
 * and body-plus-expression clips for changing a top or bottom or confirming a dressing. A dressing
 * change is deferred: ToggleDressingElementWhilePlayingAnimation stores the element, and
 * UpdateAnimation, run from each normal-state update, toggles it once the change clip passes its
 * toggle fraction. Finished expression clips cross-fade back to the default expression. A weapon
 * toggle refreshes the weapon effect and restarts the idle clip. ConfigAnimClips must run before
 * UpdateAnimation, since it fills expressionAnimations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoreCharacter : CharacterBaseController
{	
	/// <summary>
	/// The next rest clip starts 10 ± 3 seconds after now, anywhere from 7 to 13 seconds.
	/// </summary>
	private const float REST_ANIMATION_BASIC_INTERVAL = 10.0f;
	private const float REST_ANIMATION_CLAMP_RANGE = 3.0f;
	/// <summary>
	/// Null until ConfigAnimClips fills it.
	/// </summary>
	private List<string> expressionAnimations;
	/// <summary>
	/// Maps a dressing category to its change clip; only "top" and "bottom" are present.
	/// </summary>
	Hashtable dressingCategoryAnimation = new Hashtable();
	/// <summary>
	/// Maps a change clip to the normalized time after which the pending element is toggled.
	/// </summary>
	Hashtable dressingAnimationToggleTime = new Hashtable();

	/// <summary>
	/// The element waiting to be toggled; null means none is pending.
	/// </summary>
	string elementToToggle = null;

	/// <summary>
	/// -1 means rest scheduling has not started; the else branch of UpdateAnimation starts it.
	/// </summary>
	float nextAnimateTime = -1;
	
	static Vector3 AVATAR_LOCAL_POSITION = Vector3.zero;
	static Vector3 AVATAR_LOCAL_EULER_ANGLES = new Vector3(0.0f, 180.0f, 0.0f);
	
	protected override void NormalStateUpdate()
	{
		UpdateAnimation();
	}
	
	protected override void ConfigAnimClips()
	{
		HNDebug.Log("[StoreCharacter ConfigAnimClips]");
		AnimClipConfig idle = new AnimClipConfig("Shared_Idle_", WrapMode.Loop, AnimationBlendMode.Blend, 1, 0); // Animation idle that never stop.
		AnimClipConfig exprDefault = new AnimClipConfig("Shared_AvatarUseExpressionDefault", WrapMode.Once, AnimationBlendMode.Blend, 1, 2);
		AnimClipConfig rest1 = new AnimClipConfig("Store_AvatarRestPartA", WrapMode.Once, AnimationBlendMode.Additive, 1, 1);
		AnimClipConfig rest2 = new AnimClipConfig("Store_AvatarRestPartB", WrapMode.Once, AnimationBlendMode.Additive, 1, 1);
		AnimClipConfig changeUpperBody = new AnimClipConfig("Store_AvatarChangeUpperBody", WrapMode.Once, AnimationBlendMode.Additive, 1, 1);
		AnimClipConfig changeLowerBody = new AnimClipConfig("Store_AvatarChangeLowerBody", WrapMode.Once, AnimationBlendMode.Additive, 1, 1);
		AnimClipConfig useBody = new AnimClipConfig("Store_AvatarUseBody", WrapMode.Once, AnimationBlendMode.Additive, 1, 1);
		// "Store_AvatarChangeUpperBody" gives "Store_AvatarChangeUpperExpression", which matches a
		// name in expressionAnimations.
		AnimClipConfig changeUpperExpression = new AnimClipConfig(GetExpressionAnimationName("Store_AvatarChangeUpperBody"), WrapMode.Once, AnimationBlendMode.Blend, 1, 2);
		AnimClipConfig changeLowerExpression = new AnimClipConfig(GetExpressionAnimationName("Store_AvatarChangeLowerBody"), WrapMode.Once, AnimationBlendMode.Blend, 1, 2);
		AnimClipConfig useExpression = new AnimClipConfig(GetExpressionAnimationName("Store_AvatarUseBody"), WrapMode.Once, AnimationBlendMode.Blend, 1, 2);
		avatarAnim.Config(new AnimClipConfig[]{idle, exprDefault, rest1, rest2, changeUpperBody, changeLowerBody, useBody, changeUpperExpression, changeLowerExpression, useExpression});
		
		// Init expression animations
		expressionAnimations = new List<string>();
		expressionAnimations.Add("Store_AvatarChangeUpperExpression");
		expressionAnimations.Add("Store_AvatarChangeLowerExpression");
		expressionAnimations.Add("Store_AvatarUseExpression");
		
		dressingCategoryAnimation = new Hashtable(){
			{"top", "Store_AvatarChangeUpperBody"},
			{"bottom", "Store_AvatarChangeLowerBody"}
		};
		
		// changed by animation name
		dressingAnimationToggleTime = new Hashtable(){
			{"Store_AvatarChangeUpperBody", 0.15f},
			{"Store_AvatarChangeLowerBody", 0.25f}
		};
	}

	protected override void SetAvatarTransform()
	{
		avatarComponents.AvatarTransform.localPosition = AVATAR_LOCAL_POSITION;
		avatarComponents.AvatarTransform.localEulerAngles = AVATAR_LOCAL_EULER_ANGLES;
		
		HNPlayer player =  UserContext.instance.GetPlayer(id);
		// Uses the player's gender for scale when the player is found, and the default scale
		// otherwise.
		Vector3 scale = player == null ? AVATAR_DEFAULT_SCALE : CalculateScale(player.Is_female);
		avatarComponents.AvatarTransform.localScale = scale;
	}

	/// <summary>
	/// True only while the clip plays strictly between its toggle fraction and 1. For the
	/// upper-body clip (0.15), 0.2 gives true, while 0.1 or 1.0 give false. Callers pass keys of
	/// dressingAnimationToggleTime, so the cast never meets a missing key.
	/// </summary>
	bool TimeToToggle(string animClipKey)
	{
		if(avatarAnim.IsPlaying(animClipKey))
		{
			float animationPercent = avatarAnim[animClipKey].normalizedTime;
			float toggleTimePercent = (float)dressingAnimationToggleTime[animClipKey];
			if(animationPercent < 1.0f && animationPercent > toggleTimePercent) return true;
		}
		return false;
	}
	void UpdateAnimation()
	{
		// Toggles at most once, on the first change clip past its threshold. If no change clip is
		// playing, the element stays pending.
		if(elementToToggle != null)
		{
			foreach(string key in dressingAnimationToggleTime.Keys)
			{
				if(TimeToToggle(key))
				{
					avatarDressing.ToggleElement(elementToToggle);
					elementToToggle = null;
					break;
				}
			}
		}
		
		for (int i=0; i<expressionAnimations.Count; i++) 
		{
			string key = expressionAnimations[i];
			// A finished expression clip (normalizedTime at or above 1) cross-fades back to the
			// default expression.
			if(avatarAnim && avatarAnim[key] && avatarAnim.IsPlaying(key) && avatarAnim[key].normalizedTime >= 1.0f)
					avatarAnim.CrossFade("Shared_AvatarUseExpressionDefault");
		}
		
		if( nextAnimateTime > 0 )
		{
			// Play rest animations
			if(Time.time > nextAnimateTime)
			{
				// If a change clip or the use-body clip is still running when a rest is due, the
				// rest is postponed by a new 7 to 13 second interval instead of cutting in.
				foreach(string key in dressingAnimationToggleTime.Keys)
				{
					if(avatarAnim.IsPlaying(key) && avatarAnim[key].normalizedTime < 1.0f)
					{
						nextAnimateTime = CalculateNextAnimateTime();
						return;
					}
				}
				string useBody = "Store_AvatarUseBody";
				if(avatarAnim.IsPlaying(useBody) && avatarAnim[useBody].normalizedTime < 1.0f)
				{
					nextAnimateTime = CalculateNextAnimateTime();
					return;
				}

				// Alternates the rest clips: B if A is still playing, otherwise A.
				if(avatarAnim.IsPlaying("Store_AvatarRestPartA"))
				{
					avatarAnim.CrossFade("Store_AvatarRestPartB");
				}
				else
				{
					avatarAnim.CrossFade("Store_AvatarRestPartA");
				}
				nextAnimateTime = CalculateNextAnimateTime();
			}
		}
		else 
		{
			// First run: asks for rest A, and only once it is reported playing starts idle with
			// the default expression and schedules the next rest; otherwise it tries again on the
			// next update.
			avatarAnim.Play(new string[]{"Store_AvatarRestPartA"});
			if(avatarAnim.IsPlaying("Store_AvatarRestPartA"))
				{
				avatarAnim.Play(new string[]{"Shared_Idle_", "Shared_AvatarUseExpressionDefault"});
				nextAnimateTime = CalculateNextAnimateTime();
			}
		}
	}

	float CalculateNextAnimateTime()
	{
		return Time.time + REST_ANIMATION_BASIC_INTERVAL + UnityEngine.Random.Range(-REST_ANIMATION_CLAMP_RANGE, REST_ANIMATION_CLAMP_RANGE);
	}
	
	string GetExpressionAnimationName(string bodyAnimationName)
	{
		// Replaces every "Body" in the name, not only the last one.
		return bodyAnimationName.Replace("Body", "Expression");
	}
	
	public bool ToggleDressingElementWhilePlayingAnimation(string categoryName, string elementName, bool playAnimation = true)
	{
		string animation = null;
		if(dressingCategoryAnimation.ContainsKey(categoryName)) animation = (string)dressingCategoryAnimation[categoryName];

		// Returns false, storing nothing, for categories without a change clip or when that clip
		// is not configured.
		if(animation == null || avatarAnim[animation] == null) return false;
		
		elementToToggle = elementName; 

		// Only top and bottom get past the check above, so here playAnimation alone decides. With
		// false the element stays pending until some change clip passes its threshold.
		if(playAnimation || ((categoryName != "top") && (categoryName != "bottom")))
		{
			PlayBodyAndExpressionAnims(animation);
		}
	
		return true;
	}
	
	public void PlayConfirmDressingAnimation()
	{
		PlayBodyAndExpressionAnims("Store_AvatarUseBody");
	}
	
	public void PlayBodyAndExpressionAnims(string animClipNameKey)
	{
		// Stop animations
		string exprName = GetExpressionAnimationName(animClipNameKey);
		// Stops any running body or expression clip before cross-fading both in.
		if(avatarAnim.IsPlaying(animClipNameKey))
		{
			avatarAnim.Stop(new string[]{animClipNameKey});
		}
		if(avatarAnim.IsPlaying(exprName))
		{
			avatarAnim.Stop(new string[]{exprName});
		}
		avatarAnim.CrossFade(animClipNameKey);
		avatarAnim.CrossFade(exprName);
	}
	
	public override void ToggleWeapon(string newWeaponSlug)
	{
		base.ToggleWeapon(newWeaponSlug);
		UpdateWeaponEffectStatus(newWeaponSlug);
		
		// Restart idle animation
		ConfigAndRestartIdleAnim();
	}
	
	public void UpdateWeaponEffectStatus(string newWeaponSlug)
	{
		// The effect is shown only for an owned weapon slug, with whatever ItemConfigManager
		// returns; unowned slugs pass null.
		if(UserContext.myWeapons.ContainsKey(newWeaponSlug))
		{
			var showWeaponEffect = ItemConfigManager.ShowWeaponEffect(UserContext.myWeapons[newWeaponSlug]);
			avatarMisc.SetWeaponEffectStatus(showWeaponEffect);
		}
		else
		{
			avatarMisc.SetWeaponEffectStatus(null);
		}
	}
	
	private void ConfigAndRestartIdleAnim()
	{
		avatarAnim.Config(new AnimClipConfig[]{new AnimClipConfig("Shared_Idle_", WrapMode.Loop, AnimationBlendMode.Blend, 1, 0)}); // Animation idle that never stop.
		avatarAnim.CrossFade("Shared_Idle_");
	}
}
