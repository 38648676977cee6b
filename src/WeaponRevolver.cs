/*
 * Drives a revolver on top of the shared Weapon state machine. Most actions first ask ToState for
 * the next WeaponState and do nothing if refused. They then play an Animation clip and schedule
 * the callback (Invoke, coroutine or iTween oncomplete) that moves to the following state. The
 * chamber's child transforms act as the visible rounds, shown and hidden in step with
 * currentBulletNumber. Reloading runs ReloadBegin, then the Reloading state with indicators, spins
 * and per-round fills, then ReloadEnd. A tutorial branch in DryShoot pauses the duel once to show
 * a comic.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class WeaponRevolver : Weapon
{
	public GameObject chamber;
	public GameObject gunFireSample;
	
	
	/// <summary>
	/// Seconds each 60 degree reload spin of the chamber takes, used both for a fresh spin and for
	/// a spin that replaces one still running.
	/// </summary>
	public float ReloadRotationTime = 0.05f;
	
	public static string AnimationHammerCock = "revolverHammerCock";
	
	public static string AnimationFire = "revolverFire";
	
	public static string AnimationDryFire = "revolverDryFire";
	
	public static string AnimationReloadBegin = "revolverSwingOutv1"; // From Swing out to reload
	
	public static string AnimationReloadEnd = "revolverSwingBackv1"; // From reload to Swing out
	
	private static readonly float GUN_FIRE_EFFECT_LENGHT = 2.0f; // sec
	
	
	private Animation gunAnimation ;
	private Transform[] bulletArr ;
	
	private float animationReloadBeginLength ;
	private float animationReloadEndLength ;

	/// <summary>
	/// Set by the first tutorial dry shot, so the reload comic opens at most once per weapon
	/// instance.
	/// </summary>
	private bool didDryShoot = false;

	/// <summary>
	/// lastAmount is the chamber's z angle when a spin starts; destAmount is the angle that spin
	/// should end at, kept so a new spin can take over the part of the current one not yet done.
	/// </summary>
	public float lastAmount;
	public float destAmount;


	/// <summary>
	/// Clip lengths are cached so the reload coroutines know how long to wait. Every direct child
	/// of chamber becomes one round, in child order, all starting visible, so the count starts at
	/// the number of children.
	/// </summary>
	public override void Start()
	{
		base.Start();
		this.gunAnimation = this.animation ;
		this.animationReloadBeginLength = this.gunAnimation[AnimationReloadBegin].clip.length ;
		this.animationReloadEndLength = this.gunAnimation[AnimationReloadEnd].clip.length ;
		
		List<Transform> temp = new List<Transform>() ;
		
		this.currentBulletNumber = 0 ;
        foreach (Transform each in chamber.transform)
        {
            temp.Add(each);
            this.currentBulletNumber++;
            each.gameObject.renderer.enabled = true;
        }
		
		this.bulletArr = temp.ToArray();

		hasShootRecoilEffect = true;
		shootRecoilEffectAngle = 5f;
		shootRecoilEffectTime = 0.1f;
	}
    public override void OnDestroy()
    {
        chamber = null;
        gunFireSample = null;
        base.OnDestroy();
    }
	
	//-1 backward
	//1 forward
	public void RevolverReloadSpin(int spinDirection)
	{
		// A spin requested while one runs is not queued: the running tween is stopped and a new
		// one, started next frame, covers what remained plus a fresh step. Otherwise entering
		// ReloadSpining starts a plain 60 degree tween, forward being a negative z turn, that
		// calls OnRevolverReloadSpinOver when done.
		float deltaAmount = 0 ;
		if(state == WeaponState.ReloadSpining)
		{
			this.lastAmount = chamber.transform.localEulerAngles.z ;
			deltaAmount = this.destAmount - lastAmount ;
			
			iTween.Stop(chamber) ;

			this.StartCoroutine(RotateWithDeltaAmount(spinDirection, deltaAmount)) ;

		}
		else if(ToState(WeaponState.ReloadSpining))
		{
			this.lastAmount = chamber.transform.localEulerAngles.z ;
			
			this.destAmount = this.lastAmount - spinDirection*60 ;
			
			Vector3 rotationAmount = - Vector3.forward * spinDirection*60 ;
			
			iTween.RotateAdd(chamber, iTween.Hash("amount", rotationAmount, "time",this.ReloadRotationTime ,
			                                      "oncomplete", "OnRevolverReloadSpinOver","oncompletetarget",gameObject)) ;
		}
	}
	
	/// <summary>
	/// Waits one frame after iTween.Stop before adding the new rotation. Example, forward from 0:
	/// destAmount is -60; if the chamber reads 330 when a second forward spin arrives, deltaAmount
	/// is -60 - 330 = -390, the step is (60 + 390) % 360 = 90, and the chamber turns -90 to 240,
	/// which is -120, two steps from the start.
	/// </summary>
	IEnumerator RotateWithDeltaAmount(int spinDirection, float deltaAmount)
	{
		yield return null ;
		
		this.destAmount = this.lastAmount - (spinDirection*60 - deltaAmount)%360 ;
		Vector3 rotationAmount = - Vector3.forward * ((spinDirection*60 - deltaAmount)%360) ;
		
		iTween.RotateAdd(chamber, iTween.Hash("amount", rotationAmount, "time",this.ReloadRotationTime ,
		                                      "oncomplete", "OnRevolverReloadSpinOver","oncompletetarget",gameObject)) ;
	}
	
	/// <summary>
	/// Called by iTween when a spin finishes; moves the gun back to Reloading so rounds can be
	/// filled again.
	/// </summary>
	public void OnRevolverReloadSpinOver()
	{
		if(!ToState(WeaponState.Reloading))
		{
			LogSystem.LogDebugPurposes(StackTraceUtility.ExtractStackTrace(),"Gun "+this.weaponConfig+" is unable to go to GunStateReload; in state "+this.state+", expected "+WeaponState.ReloadSpining);
		}
	}
	
	/// <summary>
	/// Acts only in ReadyNormal: cocks the hammer, turns the chamber one 60 degree step over 0.2
	/// seconds and plays the trigger sound, without changing the state.
	/// </summary>
	public override void Trigger()
	{
		if(this.state != WeaponState.ReadyNormal)
		{
			return;
		}
		
		if(this.gunAnimation)
		{
			this.gunAnimation.Play(AnimationHammerCock) ;
            iTween.RotateAdd(chamber, -Vector3.forward * 60, 0.2f);
            DelayedPlayerTriggerSound();
		}
	}
	
	public override void Shoot()
	{

		if(!ToState(WeaponState.Shooting))
		{
			return;
		}

		// Only a loaded gun fires, and the fire clip's length decides when OnFiringEnded returns
		// it to ReadyNormal. While TutorialUtils.IsBeforeReload is true no round is used up.
		if(this.currentBulletNumber > 0)
		{
			this.latestShootingTimestamp = Time.realtimeSinceStartup ;
			this.guiScript.ShakeCrosshair(this.gunType,false);

			if (!TutorialUtils.IsBeforeReload)
			{
				ConsumeOneBullet();
			}

			//show flash
			this.gunAnimation.Play(AnimationFire);
			float delay = this.gunAnimation[AnimationFire].length ;
			this.Invoke("OnFiringEnded", delay);
			this.PlayFireParticle();
		}
	}
	
	/// <summary>
	/// Restores the crosshair's default colour after a reload, but only if a round is loaded.
	/// </summary>
	private void NextShotReadyHint()
	{
        if (currentBulletNumber>0)
        {
            crosshair.ChangeToDefaultColor();   
        }
	}

	public void PlayFireParticle()
	{
		// A special shoot effect replaces the normal muzzle flash entirely.
		if(this.doSpecialShootEffect)
		{
			this.PlaySpecialShootEffect();
			return;
		}

		// The flash is spawned 0.4 up and 1 forward of the gun in its own rotated frame and
		// parented to transformRef's parent; its Fire child then plays for GUN_FIRE_EFFECT_LENGHT
		// seconds.
		Transform gfTrasform=(UnityEngine.Object.Instantiate(this.gunFireSample,this.transform.position + this.transform.rotation*new Vector3(0,0.4f,1) ,this.transform.rotation) as GameObject).transform;
		gfTrasform.parent=this.transformRef.parent;
		BaseOneShotEffect os = gfTrasform.Find("Fire").GetComponent<BaseOneShotEffect>() ;
		os.PlayEffect(GUN_FIRE_EFFECT_LENGHT) ;
	}
	
	public override void DryShoot()
	{
		if(!ToState(WeaponState.Shooting))
		{
			return;
		}

		// Only the first dry shot with an empty gun during the RELOAD_1 tutorial step opens the
		// comic, and OnComicDidFinished later ends that shot. Any other dry shot plays the dry
		// fire clip and ends after its length.
		if(this.currentBulletNumber <= 0
			&& TutorialUtils.CurrentFixedStep == (int)TutorialUtils.TUTORIAL_FIXED_STEPS.RELOAD_1
			&& !didDryShoot)
		{
			didDryShoot = true;
			FreezeGameAndShowReloadComic();
		}
		else
		{
			this.gunAnimation.Play(AnimationDryFire) ;
			float delay = this.gunAnimation[AnimationDryFire].length ;
			this.Invoke("OnFiringEnded", delay);
		}
	}
	
	public override void ReloadBegin()
	{
		if(!ToState(WeaponState.ReloadStarting))
		{
			return;
		}
		
		// stopPostRender stays true from reload start until OnReloadEndAnimEnd reaches
		// ReadyNormal.
		this.ResetLag() ;
		this.crosshair.stopPostRender = true ;
		
		gunAnimation.Play(AnimationReloadBegin) ;
		PlayReloadBeginSound();
		
		StartCoroutine(OnReloadBeginAnimEnd()) ;
	}
	
	public override void ReloadEnd()
	{
		if(!ToState(WeaponState.ReloadEnding))
		{
			return;
		}
		// Indicators created in OnReloadBeginAnimEnd are cleared before the swing-back clip plays.
		this.reloadIndicatorManager.RemoveIndicators() ;
		
		gunAnimation.Play(AnimationReloadEnd) ;
		PlayReloadEndSound();
		StartCoroutine(OnReloadEndAnimEnd()) ;
	}
	
	public void OnFiringEnded()
	{
		if(!ToState(WeaponState.ReadyNormal))
		{
			LogSystem.LogDebugPurposes(StackTraceUtility.ExtractStackTrace(),"Gun "+this.weaponConfig+" is unable to go to GunStateNormal; in state "+this.state+", expected "+WeaponState.Shooting);
		}
	}
	
	public IEnumerator OnReloadBeginAnimEnd()
	{
		yield return new WaitForSeconds(this.animationReloadBeginLength) ;
		
		if(!ToState(WeaponState.Reloading))
		{
			LogSystem.LogDebugPurposes(StackTraceUtility.ExtractStackTrace(),"Gun "+this.weaponConfig+" is unable to go to GunStateReload; in state "+this.state+", expected "+WeaponState.ReloadStarting);
		}

		// Waits one more frame after entering Reloading and checks the state again, so a change in
		// that frame keeps the indicators from being set up.
		yield return null ; 
		//update bullet here to avoid mis operation during reload.
		
		if(this.state == WeaponState.Reloading)
		{
			this.guiScript.HideReloadPrompt() ;
			// If the flag is still true from an earlier reload that filled no round, the reload
			// instruction is shown again; it is set true below and cleared by FillBullet or
			// FillAllBullets.
			if (this.reloadWithoutAddingBullet)
			{
				this.guiScript.ShowReloadInstruction();
			}

			if (this.currentBulletNumber < this.bulletCount)
			{
				// Indicators are offered only when there is room for another round.
				this.reloadIndicatorManager.CreateIndicators(bulletArr) ;
			}

			this.reloadWithoutAddingBullet=true;
		}
	}
	
	public IEnumerator OnReloadEndAnimEnd()
	{
		yield return new WaitForSeconds(this.animationReloadEndLength) ;
		
		// If the gun cannot return to ReadyNormal, the crosshair and prompts are left as they are.
		if(!ToState(WeaponState.ReadyNormal))
		{
			yield break ;
		}
		
		this.crosshair.stopPostRender = false ;
		
		NextShotReadyHint() ;
		
		//move "show reload prompt" here if reload is cancelled
		if(this.currentBulletNumber == 0)
		{
			this.guiScript.ShowReloadPrompt() ;
		}

		this.guiScript.HideReloadInstruction();
	}

	public void FreezeGameAndShowReloadComic()
	{
		// <pause gameplay>;
		DuelManager.duelScene.Pause();
		
		//<log fixed step> Start to show reload comic;
		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.REVOLVER, LogSystem.TUTORIAL_SUBSTAGE.REVOLVER_RELOAD_1);
		
		ComicScene.OpenSceneWithAnimation(ComicScene.ComicAnimationMode.Doodle, PAGE_LIST.TUTORIAL_1_JIMMIE_MISS, true, 0.3f,  HNSceneManager.SCENE_TRANSITION.FLIP, OnComicDidFinished);
	}
	
	/// <summary>
	/// Resumes the duel and finishes the pending dry shot, moving the gun from Shooting back to
	/// ReadyNormal.
	/// </summary>
	public void OnComicDidFinished(string lastPageName)
	{
		//<Log fixed step> ended show comic;
		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.REVOLVER, LogSystem.TUTORIAL_SUBSTAGE.REVOLVER_RELOAD_1, LogSystem.TUTORIAL_ACTION.IN, LogSystem.TUTORIAL_CLICK_TYPE.CLICK_SCREEN_TO_CONTINUE);
		// <resume gameplay>;
		DuelManager.duelScene.Resume();
		OnFiringEnded();
	}
	
	public override void ConsumeOneBullet()
	{
		base.ConsumeOneBullet();
		
		// Hides the first visible round in chamber child order, so rounds disappear from the start
		// of bulletArr.
		for(int i=0; i<this.bulletArr.Length ; ++i)
		{
			if(this.bulletArr[i].gameObject.renderer.enabled ==true)
			{
				this.bulletArr[i].gameObject.renderer.enabled = false ;
				break ;
			}
		}
	}
	
	public override void ReloadOneBullet()
	{
		base.ReloadOneBullet();
		
		// The new round's index is the count before the increment, e.g. with 2 rounds loaded it is
		// index 2.
		this.bulletManager.AddOneBullet(this.currentBulletNumber);
		this.currentBulletNumber++ ;
		
		this.guiScript.HideReloadInstruction();

		// The first round loaded during RELOAD_1 logs the stage and advances the tutorial step, so
		// this branch runs once for that step.
		if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.TUTORIAL_FIXED_STEPS.RELOAD_1)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.REVOLVER, LogSystem.TUTORIAL_SUBSTAGE.REVOLVER_RELOAD_2, LogSystem.TUTORIAL_ACTION.RELOAD_ONE_BULLET);
			TutorialUtils.GoToNextFixedStep();
		}
		
	}
	
	public override void FillBullet(int index)
	{
		if(this.reloadWithoutAddingBullet)
		{
			this.reloadWithoutAddingBullet = false ;
		}
		
		// Only an empty slot is shown and plays the fill sound; a visible slot is left alone apart
		// from clearing the flag above.
		if(!bulletArr[index].renderer.enabled)
		{
			bulletArr[index].renderer.enabled = true ;
			PlayFillBulletSound() ;
		}
		
	}
	
	public override void FillAllBullets()
	{
		if(this.reloadWithoutAddingBullet)
		{
			this.reloadWithoutAddingBullet = false ;
		}
		
		// One sound covers the whole batch, and only if at least one slot was empty.
		bool played = false ;
		for(int i=0; i<this.bulletArr.Length ; ++i)
		{
			if(!bulletArr[i].renderer.enabled)
			{
				bulletArr[i].renderer.enabled = true ;
				played = true ;
			}
		}
		if(played)
		{
			PlayFillBulletSound() ;
		}
	}
		
	public override void ForceSetBulletNumber(int num)
	{
		// Clamps to 0..bulletCount, then shows exactly the first num rounds; e.g. num 8 with
		// bulletCount 6 becomes 6, and -1 becomes 0.
		if(num<0)
		{
			num = 0 ;
		}
		
		if(num > this.bulletCount)
		{
			num = this.bulletCount ;
		}
		
		for(int i=0; i< this.bulletArr.Length ; ++i)
		{
			this.bulletArr[i].renderer.enabled = i<num ;
		}
		
		this.bulletManager.ForceSetBulletNumber(num) ;
		this.currentBulletNumber = num ;
	}
}
