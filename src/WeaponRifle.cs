/*
 * Drives a scoped rifle on top of the shared Weapon state machine. Pressing the trigger enters
 * PressTrigger, plays the aiming clip and zooms the player camera; Holding, scheduled for when the
 * camera zoom-in clip would end, then marks the aim as steady and slows the opponent's walk clips.
 * Releasing fires through Shoot or DryShoot, which zoom back out and schedule OnFireEnd to return
 * to ReadyNormal. Reloading plays one clip forward to open and backward to close, with a short
 * isReloading lock between loaded rounds. Timings come from weaponConfig and from clip lengths
 * read in Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponRifle : Weapon
{
	public GameObject modelObject;
	
	public Animation modelAnimation;

	public GameObject heatDistortPrefab;
	private HeatDistort heatDistort ; //cached component, not full object

	/// <summary>
	/// Playback speed for the lever clip; SetupAnimation overwrites whatever value is set here.
	/// </summary>
	public float leverAnimationSpeed;
	
	public Vector3 trapDoorPos;//(-89,261,0);
	
	public Texture repeatingTexture;
	
	public GameObject fireParticlePrefab;

	public string rifleAiming = "rifleAiming";
	public string rifleFire = "rifleFire";
	public string rifleFireLever = "rifleAimFireLever";
	public string rifleDryFire = "rifleDryFire";
	public string rifleAimDryFire = "rifleAimDryFire";
	public string rifleReload = "rifleReadyToLoad";
	public string rifleReloadBullet = "rifleReload";
	public string cameraZoomIn = "cameraZoomIn";
	public string cameraZoomOut = "cameraZoomOut";
	
	private float shootInterval;
	
	/// <summary>
	/// isHolding is true from Holding until ShootEnd and switches off the random spread in
	/// BulletCastPos. isReloading blocks further loads while the 0.24 second load window is open.
	/// </summary>
	private bool isHolding = false;
	private bool isReloading = false ;
	
	/// <summary>
	/// Degrees subtracted from the default vertical field of view to get the zoomed-in view.
	/// </summary>
	public float zoomViewportOffset = 15;
	
	private List<Transform> bullets;
	
	private float viewportInitF;
	private float maxFieldOfView;
	private float minFieldOfView;
	/// <summary>
	/// Seconds for each camera zoom in or out. zoomTimeScale is replaced from weaponConfig in Start
	/// and scales the opponent's walk clips while holding.
	/// </summary>
	private float zoomDuration = 0.17f;
	private float zoomTimeScale = 0.85f;
	private float reloadAnimationSpeed = 1.5f;

	public override void Start()
	{
		base.Start();
        
		// Without a duel scene and its GUI the component disables itself and skips all remaining
		// setup.
		if (DuelManager.duelScene == null || DuelManager.duelScene.gui == null)
		{
			this.enabled = false;
			return;
		}
		SetupCameraParams();
		
		this.modelAnimation = this.modelObject.animation;
		this.shootInterval = (float)this.weaponConfig.Shoot_interval;
		this.zoomTimeScale = (float)weaponConfig.Zoom_time_scale;
		
		// One heat distortion object is created per rifle and kept hidden, and only its
		// HeatDistort component is kept for later bursts.
		var heatDistortObj = UnityEngine.Object.Instantiate(this.heatDistortPrefab, Vector3.zero, this.heatDistortPrefab.transform.rotation) as GameObject ;
		heatDistortObj.renderer.enabled = false ;
		this.heatDistort = heatDistortObj.GetComponent<HeatDistort>() ;

		// Accuracy starts at the unscoped value; the crosshair's Zoom and Unzoom move between
		// these.
		crosshair.accuracyUnscoped = 100f;
		crosshair.accuracyScoped = 10f;
		crosshair.currentAccuracy = 100f;
		crosshair.scopeDuration = 0.16f;
		bullets = new List<Transform>();
		SetupAnimation();
		trapDoorPos = new Vector3(-89, 261, 0);
	}
	
	/// <summary>
	/// Example with zoomViewportOffset 15: a default vertical field of view of 60 gives
	/// maxFieldOfView 60 and minFieldOfView 45, and viewportInitF, the view Holding snaps to, is
	/// also 45.
	/// </summary>
	public void SetupCameraParams()
	{
		maxFieldOfView = DuelManager.duelScene.player.defaultVerticalFOV;
		minFieldOfView = maxFieldOfView - zoomViewportOffset;
		viewportInitF = minFieldOfView;
	}
	
	public void SetupAnimation()
	{
		// Aiming, lever and aim dry fire share layer 1 with blending, while fire and dry fire sit
		// on layer 100 as additive clips, so they add on top of whatever pose layer 1 holds.
		modelAnimation[rifleAiming].wrapMode = WrapMode.Once;
		modelAnimation[rifleAiming].blendMode = AnimationBlendMode.Blend;
		modelAnimation[rifleAiming].weight = 1.0f;
		modelAnimation[rifleAiming].layer = 1;
		modelAnimation[rifleFire].wrapMode = WrapMode.Once;
		modelAnimation[rifleFire].blendMode = AnimationBlendMode.Additive;
		modelAnimation[rifleFire].weight = 1.0f;
		modelAnimation[rifleFire].layer = 100;
		
		
		// Scales the lever clip so it lasts exactly shootInterval. Example: a 0.5 s clip with a 1
		// s interval plays at speed 0.5.
		leverAnimationSpeed = modelAnimation[rifleFireLever].length/this.shootInterval;
		modelAnimation[rifleFireLever].wrapMode = WrapMode.Once;
		modelAnimation[rifleFireLever].blendMode = AnimationBlendMode.Blend;
		modelAnimation[rifleFireLever].weight = 1.0f;
		modelAnimation[rifleFireLever].layer = 1;
			
		modelAnimation[rifleDryFire].wrapMode = WrapMode.Once;
		modelAnimation[rifleDryFire].blendMode = AnimationBlendMode.Additive;
		modelAnimation[rifleDryFire].weight = 1.0f;
		modelAnimation[rifleDryFire].layer = 100;
		
		modelAnimation[rifleAimDryFire].wrapMode = WrapMode.Once;
		modelAnimation[rifleAimDryFire].blendMode = AnimationBlendMode.Blend;
		modelAnimation[rifleAimDryFire].weight = 1.0f;
		modelAnimation[rifleAimDryFire].layer = 1;

		// The load-one-round clip runs at 2.5 times speed, and the open/close reload clip at
		// reloadAnimationSpeed.
		modelAnimation[rifleReloadBullet].speed = 2.5f;
		modelAnimation[rifleReload].speed = this.reloadAnimationSpeed;
	}

	/// <summary>
	/// Lag applies only while the rifle is idle in ReadyNormal; aiming and reloading call ResetLag
	/// instead.
	/// </summary>
	public override bool needLag()
	{
		return this.state == WeaponState.ReadyNormal;
	}
	
	/// <summary>
	/// A parabola equal to 2t(1 - t) with t = x / length: 0 at x = 0 and at x = length, with a peak
	/// of 0.5 halfway. E.g. x 1 and length 2 give -0.5 + 1 = 0.5.
	/// </summary>
	public float GetAlpha(float x, float length)
	{
		return -2.0f * Mathf.Pow(x, 2) / Mathf.Pow(length, 2) + 2.0f * x / length;
	}
	
	public override void Trigger()
	{
		
		if(!ToState(WeaponState.PressTrigger))
		{
			return ;
		}
		
		this.ResetLag();
		
		if (this.modelAnimation)
		{
			// The aiming clip restarts from its first frame at normal speed with ClampForever, so
			// it holds the aimed pose after it ends and Shoot can later play it backwards.
			this.modelAnimation.Stop(rifleAiming);
			this.modelAnimation[rifleAiming].wrapMode = WrapMode.ClampForever;
			this.modelAnimation[rifleAiming].time = 0;
			this.modelAnimation[rifleAiming].speed = 1;
			this.modelAnimation.Play(rifleAiming);
			DuelManager.duelScene.player.Zoom(maxFieldOfView, minFieldOfView, zoomDuration);
			// Holding is scheduled for when the viewport camera's zoom-in clip would finish;
			// releasing before then cancels it through CancelHolding.
			Invoke("Holding", this.viewportCamera.animation[cameraZoomIn].length);
			this.crosshair.Zoom();
		}
	}
	
	protected virtual void CancelHolding()
	{
		CancelInvoke("Holding");
		ResetLag();
	}
	
	public override void Shoot()
	{
		
		if(!ToState(WeaponState.ReleaseTrigger))
		{
			return;
		}
		
		CancelHolding();
		
		// Zooms out from wherever the camera has got to, so an early release does not jump to the
		// fully zoomed view first.
		DuelManager.duelScene.player.Zoom(DuelManager.duelScene.player.currentFieldOfView, maxFieldOfView, zoomDuration);

		ConsumeOneBullet();

		this.latestShootingTimestamp = Time.realtimeSinceStartup;
          
		float delay=0;
		
		// If the aim pose is still playing, the aiming clip runs backwards from its last frame
		// while the additive fire clip plays over it; otherwise the lever clip is sped up or
		// slowed to last shootInterval. Either way OnFireEnd runs after shootInterval.
		if(this.modelAnimation.IsPlaying(rifleAiming))  
		{
			float now=this.modelAnimation[rifleAiming].length;
            this.modelAnimation.Stop(rifleAiming);//<Fix> Must stop
            this.modelAnimation[rifleAiming].wrapMode=WrapMode.ClampForever;
			this.modelAnimation[rifleAiming].time=now;//Important refresh 
			this.modelAnimation[rifleAiming].speed=-1;
			this.modelAnimation.Play(rifleAiming);
			this.modelAnimation.Play(rifleFire);
			this.guiScript.ShakeCrosshair(this.gunType,false);
			delay=this.modelAnimation[rifleFire].length ;
			
			
			this.Invoke("OnFireEnd",shootInterval );
			
		}
		else
		{
			this.modelAnimation[rifleFireLever].speed = leverAnimationSpeed;
			this.modelAnimation.Play(rifleFireLever);
			this.guiScript.ShakeCrosshair(this.gunType,true);
			delay=shootInterval;
			
			this.Invoke("OnFireEnd", shootInterval);
		}
		
		this.crosshair.Unzoom();
		this.crosshair.CoolDown(shootInterval);                 

		// The muzzle flash comes a tenth of delay after the shot, e.g. 0.1 seconds on the lever
		// path with a 1 second interval.
		this.Invoke("PlayFireParticle",delay/10);
		this.Invoke("NextShotReadyHint", shootInterval);
	}
	
	/// <summary>
	/// Runs once the interval has passed and plays the trigger sound only if a round is left.
	/// </summary>
	private void NextShotReadyHint()
	{
        if (currentBulletNumber>0)
        {
            PlayerTriggerSound();
        }
	}

	public void PlayFireParticle()
	{
		if(this.doSpecialShootEffect)
		{
			this.PlaySpecialShootEffect();
		}
		else
		{
			Transform gunTrans = this.modelObject.transform;
			
			var spObject = UnityEngine.Object.Instantiate(fireParticlePrefab, Vector3.zero, this.fireParticlePrefab.transform.rotation) as GameObject ;
			Transform spTransform = spObject.transform ;
			
			// The particle is parented to the model only so local offsets can place it at the
			// muzzle. It is then moved under transformRef's parent, keeping its world pose, so it
			// stays where it was spawned instead of following the rifle.
			spTransform.parent = gunTrans;
			
			spTransform.localPosition=new Vector3(0.0133361f,0.03061043f,0.4606069f);
			Quaternion q=Quaternion.identity;
			q.eulerAngles=new Vector3(0.3001522f,359.5014f,0.03487927f);
			spTransform.localRotation=q;
			// Only the first child named Flash is played, for 3 seconds.
			foreach (Transform cTrans in spTransform)
			{
				if(cTrans.name=="Flash")
				{
					BaseOneShotEffect os = cTrans.gameObject.GetComponent<BaseOneShotEffect>() ;
					os.PlayEffect(3.0f) ;
					break ;
				}
			}
			
			
			spTransform.parent=this.transformRef.parent;
		}
		
		// The distortion burst is placed at muzzleLocator whether the normal or the special effect
		// was used.
		if(this.heatDistort != null)
		{
			this.heatDistort.Explosion(this.muzzleLocator.position);
		}
	}
	
	public override void DryShoot()
	{
		if(!ToState(WeaponState.ReleaseTrigger))
		{
			return;
		}
		
		CancelHolding();
		
		DuelManager.duelScene.player.Zoom(DuelManager.duelScene.player.currentFieldOfView, maxFieldOfView, zoomDuration);
		
		//because rifleAiming and rifleDryFire are the same track, temporarily switch the aniamtion track
		if(this.modelAnimation.IsPlaying(rifleAiming))
		{
			float now= this.modelAnimation[rifleAiming].length;
			this.modelAnimation.Stop(rifleAiming);
			this.modelAnimation[rifleAiming].wrapMode=WrapMode.ClampForever;
			this.modelAnimation[rifleAiming].time=now;
			this.modelAnimation[rifleAiming].speed=-1;
			this.modelAnimation.Play(rifleAiming);
			
			this.modelAnimation.Play(rifleDryFire);
			
			// OnFireEnd waits the aiming clip's length, the time the reversed clip takes at speed
			// 1.
			this.Invoke("OnFireEnd",this.modelAnimation[rifleAiming].length);
		}
		else
		{
			this.modelAnimation.Play(rifleAimDryFire);
			this.Invoke("OnFireEnd",this.modelAnimation[rifleAimDryFire].length);
		}
		this.crosshair.Unzoom();
	}
	
	/// <summary>
	/// Ignored if the trigger was released in the meantime. Otherwise it snaps the camera to the
	/// zoomed view, turns on steady aim, and slows the opponent's walk clips by zoomTimeScale until
	/// ShootEnd sets them back to 1.
	/// </summary>
	public void Holding()
	{
		if (this.state != WeaponState.PressTrigger)
		{
			return;
		}
		
		DuelManager.duelScene.player.SetCamera(viewportInitF);
		isHolding = true;
		if(DuelManager.duelScene.opponent)
		{
			DuelManager.duelScene.opponent.ConfigWalkSpeedAnimClips(this.zoomTimeScale);
		}
	}
	
	public void OnFireEnd()
	{
		if(!ToState(WeaponState.ReadyNormal))
		{
			return ;
		}
		
		// A completed shot clears isDartle.
		if(isDartle)
		{
			isDartle = false;
		}
	}
	
	/// <summary>
	/// Stops every clip on the model before ending the shot, so no reversed aim or fire clip keeps
	/// playing.
	/// </summary>
	public void ForceToFireEnd()
	{
		this.modelAnimation.Stop();
		this.OnFireEnd();
	}
	
	public override void ReloadBegin()
	{
		// The aim clip is stopped before any check, so even a refused request drops the aim pose.
		this.modelAnimation.Stop(rifleAiming);
		if (this.crosshair == null || this.modelAnimation == null)
		{
			string message = "Gun {0} is unable to Reload begin, crosshair: {1}, mAnimation: {2}, Scene:{3}, PrevScene:{4}, LvlLoaded:{5}";
			LogSystem.LogDebugPurposes(StackTraceUtility.ExtractStackTrace(),
			                           string.Format(message,this.weaponConfig, this.crosshair,
			                                         this.modelAnimation, HNSceneManager.instance.currentScene,
			                                         HNSceneManager.instance.prevScene, HNSceneManager.instance.levelBeingLoaded));
			return;
		}
		
		// Requests made while a single round is loading are dropped.
		if(this.modelAnimation.IsPlaying(rifleReloadBullet))
		{
			return ;
		}	
		
		if(!ToState(WeaponState.ReloadStarting))
		{
			return;
		}
		
		this.ResetLag();
		
		this.crosshair.stopPostRender = true;
		
		// Opening plays rifleReload forward from its first frame; ReloadEnd plays the same clip
		// backwards from its end to close.
		this.modelAnimation[rifleReload].time = 0;
		this.modelAnimation[rifleReload].speed = this.reloadAnimationSpeed;
		this.modelAnimation.Play(rifleReload);
		
		this.Invoke("OnReloadBeginAnimEnd", this.modelAnimation[rifleReload].length);
		PlayReloadBeginSound();
	}
	
	public void OnReloadBeginAnimEnd()
	{
		if(!ToState(WeaponState.Reloading))
		{
			return ;
		}
		
		this.guiScript.HideReloadPrompt();
		
		// Indicators and the instruction are offered only when there is room. The flag set here is
		// cleared by PerformReloadingActions, so the instruction reappears on a later reload only
		// if this one loads nothing.
		if (this.currentBulletNumber < this.bulletCount)
		{
			if (this.reloadWithoutAddingBullet)
			{
				this.guiScript.ShowReloadInstruction();
			}
			
			this.reloadIndicatorManager.CreateIndicators(bullets.ToArray()) ;
			
			this.reloadWithoutAddingBullet = true;
		}
	}
	
	
	public override void ReloadEnd()
	{
		if(this.modelAnimation.IsPlaying(rifleReloadBullet))
		{
			return ;
		}
		
		if(!ToState(WeaponState.ReloadEnding))
		{
			return;
		}
		this.reloadIndicatorManager.RemoveIndicators() ;
		
		// Starting at the clip's end with negative speed runs the opening motion in reverse.
		this.modelAnimation[rifleReload].time = this.modelAnimation[rifleReload].length;
		this.modelAnimation[rifleReload].speed = -this.reloadAnimationSpeed;
		this.modelAnimation.Play(rifleReload);
		
		this.Invoke("OnReloadEndAnimEnd", this.modelAnimation[rifleReload].length);
		PlayReloadEndSound();
	}
	
	public void OnReloadEndAnimEnd()
	{
		if(!ToState(WeaponState.ReadyNormal))
		{
			return ;
		}
		
		this.crosshair.stopPostRender = false;
		
		//move "show reload prompt" here if reload is cancelled
		if(this.currentBulletNumber <= 0)
		{
			this.guiScript.ShowReloadPrompt() ;
		}

		this.guiScript.HideReloadInstruction();
		if(this.currentBulletNumber > 0)
		{
			this.crosshair.ChangeToDefaultColor() ;   
		}
	}
	
	public override void ReloadOneBullet()
	{
		// Requests are dropped during the 0.24 second window opened by PerformReloadingActions.
		if(this.isReloading)
		{
			return ;
		}
		
		base.ReloadOneBullet();
		
		// The new round's index is the count before the increment; once the count reaches
		// bulletCount the indicators are removed, since nothing more can be loaded.
		this.bulletManager.AddOneBullet(this.currentBulletNumber);
		this.currentBulletNumber++ ;
		if(this.currentBulletNumber== this.bulletCount)
		{
			this.reloadIndicatorManager.RemoveIndicators() ;
		}
		
		this.PerformReloadingActions();
		
		this.guiScript.HideReloadInstruction();
	}
	
	public override void ReloadAllBullets()
	{
		if(this.isReloading)
		{
			return ;
		}
		
		
		base.ReloadAllBullets();
		
		this.PerformReloadingActions();
		
		this.reloadIndicatorManager.RemoveIndicators();
		
	}
	
	
	private void PerformReloadingActions()
	{
		
		// Sets the lock, plays the load clip and releases the lock after a fixed 0.24 seconds,
		// independent of that clip's length.
		this.isReloading = true ;
		this.modelAnimation.Play(rifleReloadBullet);
		
		this.Invoke("OnReloadOneBulletAnimEnd",0.24f) ;
		
		PlayFillBulletSound() ;
		if (this.reloadWithoutAddingBullet)
		{
			this.reloadWithoutAddingBullet = false;
		}
	}
	
	public void OnReloadOneBulletAnimEnd()
	{
		this.isReloading = false ; 
	}
	
	public override void FillBullet(int index)
	{
		
	}
	
	public override bool ReadyToShoot()
	{
		// Example: with Shoot_interval 1.0 and the last shot at 10.0, a check at 10.6 returns
		// false and one at 11.0 returns true, provided the state is PressTrigger.
		return ((Time.realtimeSinceStartup - this.latestShootingTimestamp >= this.weaponConfig.Shoot_interval) && this.state == WeaponState.PressTrigger) ;
	}
	
	public override void Stop()
	{
		CancelHolding();
		base.Stop();
	}
	
	public override Vector3 BulletCastPos()
	{
		Vector3 bulletPos;
		// Falls back to the screen centre when there is no crosshair.
		if (this.crosshair == null)
		{
			bulletPos = new Vector3(Camera.main.pixelWidth / 2.0f, Camera.main.pixelHeight / 2.0f, 0);
		}
		else
		{
			bulletPos = this.crosshair.GetTheCenterPos();
		}
		
		if (!this.isHolding)
		{ 
			// Before Holding, shots get a random offset of up to Turbulence on each screen axis.
			// The generator is reseeded with the whole seconds of Time.time, so shots within the
			// same second get the same offset.
			UnityEngine.Random.seed = (int)Time.time;
			bulletPos += new Vector3(UnityEngine.Random.Range(-(float)this.weaponConfig.Turbulence, (float)this.weaponConfig.Turbulence),
			                         
			                         UnityEngine.Random.Range(-(float)this.weaponConfig.Turbulence, (float)this.weaponConfig.Turbulence), 0);
		}
		return bulletPos;
	}
	
	/// <summary>
	/// Ends steady aim and restores the opponent's walk clips to normal speed.
	/// </summary>
	public override void ShootEnd()
	{
		isHolding = false;
		if(DuelManager.duelScene.opponent)
		{
			DuelManager.duelScene.opponent.ConfigWalkSpeedAnimClips(1);
		}
	}
    
}
