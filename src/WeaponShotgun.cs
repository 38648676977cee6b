/*
 * Drives a break-action shotgun's firing and reload cycle: every action first asks ToState for a
 * WeaponState change and gives up if refused, then plays a model animation and uses Invoke to
 * finish the step when that clip ends. Loaded shells are the visible shell meshes found under the
 * barrel in Start, so consuming, filling and BulletIsLoaded all read or toggle renderer
 * visibility. Firing marks the emptied barrel, and the next reload plays that barrel's smoke.
 * Reloading runs ReloadBegin, OnReloadBeginAnimEnd, shell fills, ReloadEnd, then
 * OnReloadEndAnimEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponShotgun : Weapon
{
    /// <summary>
    /// Static, so the debug panel's tweaks to these three values are shared by every shotgun
    /// instance.
    /// </summary>
    static int	damage = 81;
    static int	pellets = 15;
    static float radius = 40.0f;

    string shotgunFire = "shotgunFire";
    string shotgunDryFire = "shotgunDryFire";
    string shotgunPivotDown = "shotgunPivotDown";
    string shotgunPressDown = "shotgunPressDown";
    int reloadSpeed = 4;
    static bool isDebugPanelShowing;

    public GameObject modelObject;
    public GameObject barrelSmokeManagerLPrefab;
    public GameObject barrelSmokeManagerRPrefab;
    public GameObject fireParticlePrefab;
    public GameObject heatDistortPrefab;

    Animation modelAnimation;
    List<Transform> bullets;
    Vector3 barrelSmokeManagerLPos = new Vector3(-0.003186252f, 0.003981846f, -0.01471647f);
    Vector3 barrelSmokeManagerRPos = new Vector3(0.003498893f, 0.00426848f, -0.01464507f);

    bool needBarrelSmokeL = false;
    bool needBarrelSmokeR = false;
    ShotgunBarrelSmokeManager barrelSmokeManagerL;
    ShotgunBarrelSmokeManager barrelSmokeManagerR;
    HeatDistort heatDistort;

    public override void Start()
    {
        base.Start();

        // The animation comes from the model child, not this object, so every clip name below must
        // exist on that model.
        modelAnimation = modelObject.animation;

        GameObject go = Object.Instantiate(heatDistortPrefab, Vector3.zero, heatDistortPrefab.transform.rotation) as GameObject;
        // The distortion object starts hidden; PlayFireParticle only triggers it through
        // HeatDistort.Explosion.
        go.renderer.enabled = false;
        heatDistort = go.GetComponent<HeatDistort>();

        bullets = new List<Transform>();
        // Searches only the "Shotgun" child and then its "shotgun_barrel" child, and stops at the
        // first match of each, so the smoke managers and shell list are built once.
        foreach (Transform trans in transform)
        {
            if (trans.name == "Shotgun")
            {
                foreach (Transform t in trans.transform)
                {

                    if (t.name == "shotgun_barrel")
                    {
                        go = Object.Instantiate(barrelSmokeManagerLPrefab) as GameObject;
                        Transform temp = go.transform;
                        temp.parent = t;
						
                        temp.localPosition = barrelSmokeManagerLPos;
                        temp.localRotation = Quaternion.Euler(270.0f, 1.000012f, 0.0f);
                        barrelSmokeManagerL = go.GetComponent<ShotgunBarrelSmokeManager>();

                        go = Object.Instantiate(barrelSmokeManagerRPrefab) as GameObject;
                        temp = go.transform;
                        temp.parent = t;

                        temp.localPosition = barrelSmokeManagerRPos;
                        temp.localRotation = Quaternion.Euler(270.0f, 1.000012f, 0.0f);
                        barrelSmokeManagerR = go.GetComponent<ShotgunBarrelSmokeManager>();

                        // Shells enter the list in child order, and that order fixes which index
                        // ConsumeOneBullet, FillBullet and BulletIsLoaded mean.
                        foreach (Transform tt in t.transform)
                        {
                            if(
								tt.name == "shotgun_shell_left" ||
								tt.name == "shotgun_shell_right"
							)
							{
                                bullets.Add(tt);
							}
                        }
                        break;
                    }
                }
                break;
            }
        }

        hasShootRecoilEffect = true;
        shootRecoilEffectAngle = 8.0f;
        shootRecoilEffectTime = 0.25f;
    }

	public override void Trigger()
	{
		// The press-down animation and sound play only from NORMAL, so pressing during a shot or a
		// reload does nothing.
		if (state != WeaponState.NORMAL)
            return;
		
		if(modelAnimation)
		{
            modelAnimation.Play(shotgunPressDown);
			DelayedPlayerTriggerSound();
		}
	}

    public override void Shoot()
    {
        if (!ToState(WeaponState.FIRING))
            return;

        if (currentBulletNumber > 0)
        {
			latestShootingTimestamp = Time.realtimeSinceStartup;
            guiScript.ShakeCrosshair(gunType, false);

            ConsumeOneBullet();
            modelAnimation.Play(shotgunFire);

            // The muzzle effect waits a tenth of the fire clip; with a 0.5 s clip it appears after
            // 0.05 s.
            Invoke("PlayFireParticle", modelAnimation[shotgunFire].length / 10);

            crosshair.CoolDown((float)weaponConfig.Shoot_interval);
        }
		// Scheduled even with no shells loaded, so the state always returns to NORMAL after the
		// fire clip length.
		Invoke("OnFireEnd", modelAnimation[shotgunFire].length);
    }

	void NextShotReadyHint()
	{
		if(currentBulletNumber > 0)
		{
			crosshair.ChangeToDefaultColor();
		}
	}

    public void PlayFireParticle()
    {
		if( doSpecialShootEffect )
		{
			PlaySpecialShootEffect();
		}
		else
		{
	        Transform muzzleTrans = modelObject.transform;
	        // The effect is first parented to the model so the local offset and rotation place it
	        // at the muzzle, then moved to this object's parent so it no longer follows the gun
	        // model.
	        GameObject go = Object.Instantiate(fireParticlePrefab, Vector3.zero, fireParticlePrefab.transform.rotation) as GameObject;
	        Transform trans = go.transform;
	        trans.parent = muzzleTrans;
	
	        trans.localPosition = new Vector3(-0.001870537f, 0.02414561f, 0.1055106f);
	        Quaternion q = Quaternion.identity;
	        q.eulerAngles = new Vector3(2.300076f, 359.501f, 0.01746409f);
	        trans.localRotation = q;
	
	        foreach (Transform t in trans)
	        {
	            if (t.name == "Flash")
	            {
	                BaseOneShotEffect os = t.gameObject.GetComponent<BaseOneShotEffect>();
	                // Only the first child named "Flash" is played.
	                os.PlayEffect(3.0f);
	                break;
	            }
	        }
			
	        trans.parent = this.transformRef.parent;
		}
		
		// heat distortion
		if( heatDistort != null ) {
			heatDistort.Explosion(muzzleLocator.position);
		}
    }

    public override void DryShoot()
    {
        if (!ToState(WeaponState.FIRING))
            return;

        modelAnimation.Play(shotgunDryFire);
        Invoke("OnFireEnd", modelAnimation[shotgunDryFire].length);
    }

    public void OnFireEnd()
    {
        if (!ToState(WeaponState.NORMAL))
            return;
    }

    public override void ReloadBegin()
    {
        if (!ToState(WeaponState.RELOAD_BEGIN))
            return;
            
        ResetLag();
        
        crosshair.stopPostRender = true;
        
        // Time is reset to zero so the pivot always plays forward from the closed pose at
        // reloadSpeed times normal speed.
        modelAnimation[shotgunPivotDown].time = 0.0f;
        modelAnimation[shotgunPivotDown].speed = (float)reloadSpeed;
        modelAnimation.Play(shotgunPivotDown);

        // The clip is sped up, so its end arrives after length divided by reloadSpeed; a 1 s clip
        // at speed 4 ends after 0.25 s.
        Invoke("OnReloadBeginAnimEnd", modelAnimation[shotgunPivotDown].length / reloadSpeed);
        
        PlayReloadBeginSound();
    }

    public void OnReloadBeginAnimEnd()
    {
        if (!ToState(WeaponState.RELOADING))
            return;
            
        guiScript.HideReloadPrompt();

        // Smoke plays only for barrels emptied since the last reload, and each flag is cleared so
        // it plays once.
        if (needBarrelSmokeL)
        {
            barrelSmokeManagerL.PlaySmoke();
            needBarrelSmokeL = false;
        }
        
        if (needBarrelSmokeR)
        {
            barrelSmokeManagerR.PlaySmoke();
            needBarrelSmokeR = false;
        }
        
        // The flag is set at the end of this method and cleared only by FillBullet or
        // FillAllBullets, so the instruction shows when the previous reload opened the gun without
        // adding a shell.
        if (reloadWithoutAddingBullet)
        {
            guiScript.ShowReloadInstruction();
        }
        
        // Indicators are offered only when the gun is not full.
        if(currentBulletNumber < bulletCount)
		{
        	reloadIndicatorManager.CreateIndicators(bullets.ToArray());
		}
		reloadWithoutAddingBullet = true;
    }

    public override void ReloadEnd()
    {
        if (!ToState(WeaponState.RELOAD_END))
            return;
            
        reloadIndicatorManager.RemoveIndicators();
        
        // Starting at the clip's end with negative speed plays the pivot backwards, closing the
        // gun in the same length divided by reloadSpeed.
        modelAnimation[shotgunPivotDown].time = modelAnimation[shotgunPivotDown].length;
        modelAnimation[shotgunPivotDown].speed = -reloadSpeed;
        modelAnimation.Play(shotgunPivotDown);
		
        Invoke("OnReloadEndAnimEnd", modelAnimation[shotgunPivotDown].length / reloadSpeed);
		
        PlayReloadEndSound();
    }

    public void OnReloadEndAnimEnd()
    {
        if (!ToState(WeaponState.NORMAL))
            return;
			
        crosshair.stopPostRender = false;
        
        // An empty gun after closing brings back the reload prompt; a loaded one gets the ready
        // colour from NextShotReadyHint.
        if (currentBulletNumber <= 0)
            guiScript.ShowReloadPrompt();
            
        guiScript.HideReloadInstruction();
        
        NextShotReadyHint();
    }

    public override void ReloadOneBullet()
    {
        base.ReloadOneBullet();

        // The manager receives the count before the increment, so the first shell added to an
        // empty gun is index 0.
        bulletManager.AddOneBullet(currentBulletNumber);
        currentBulletNumber += 1;
        
        guiScript.HideReloadInstruction();
    }

    public override void ConsumeOneBullet()
    {
        base.ConsumeOneBullet();

        // Hides the highest-indexed visible shell, starting from bulletCount - 1, and marks its
        // barrel for smoke; any shell not named left counts as right.
        for(int i = bulletCount - 1; i >= 0; i--)
        {
            if (bullets[i].gameObject.renderer.enabled)
            {
                bullets[i].gameObject.renderer.enabled = false;
                if(bullets[i].name == "shotgun_shell_left")
                {
                    needBarrelSmokeL = true;
                }
                else
                {
                    needBarrelSmokeR = true;
                }
                break;
            }
        }
    }

    public override void FillBullet(int index)
    {
		PlayFillBulletSound();

        bullets[index].gameObject.renderer.enabled = true;
		
		if(reloadWithoutAddingBullet)
		{
			reloadWithoutAddingBullet = false;
		}
    }

    public override void FillAllBullets()
    {
		if(reloadWithoutAddingBullet)
		{
			reloadWithoutAddingBullet = false;
		}
		
		bool hideBefore = false;
		
        for(int i = 0; i < bullets.Count; i ++)
        {
	        // The fill sound plays once, and only if at least one shell was hidden.
	        if (!bullets[i].renderer.enabled)
	        {
				bullets[i].renderer.enabled = true;
				hideBefore = true;
	        }
        }
        
        if(hideBefore)
			PlayFillBulletSound();
    }

    public bool BulletIsLoaded(int index)
    {
        // An index past the list logs an error and reports the shell as unloaded.
        if (index >= bullets.Count)
        {
            HNDebug.LogError("error shotgun bullet index!");
            return false;
        }
        
        return bullets[index].gameObject.renderer.enabled;
    }
	
	
	void OnDebugPanel()
	{
		// Scales the GUI from a 320 by 480 layout to the real screen, so the rectangles below are
		// in that reference size.
		float scaleX = Screen.width / 320.0f;
		float scaleY = Screen.height / 480.0f;
		
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scaleX, scaleY, 1));
		
		// While collapsed, only the ">" button is drawn and the method returns before pushing any
		// values.
		if(!isDebugPanelShowing)
		{
			if(GUI.Button(new Rect(0, 60, 35, 35), ">" ))
			{
				isDebugPanelShowing = true;		
			}		
			return;
		}
		
        GUILayout.BeginArea(new Rect(10, 60, 300, 400));
        GUILayout.BeginVertical("box");
        GUILayout.Label("Shotgun tweak");
        
		GUILayout.BeginHorizontal();
		GUILayout.Label("damage: " + damage.ToString(), GUILayout.Width(100));
		// The slider returns a float and the cast truncates, so 81.9 becomes 81.
		damage = (int)GUILayout.HorizontalSlider(
            damage, 1.0f, 200.0f);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("pellets: " + pellets.ToString(), GUILayout.Width(100));
		pellets = (int)GUILayout.HorizontalSlider(
            pellets, 1.0f, 50.0f);
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("radius: " + radius.ToString("#.000"), GUILayout.Width(100));
		radius = GUILayout.HorizontalSlider(
            radius, 0.0f, 100.0f);
		GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        
        if (GUILayout.Button("OK", GUILayout.Width(100)))
        {
			isDebugPanelShowing = false;
        }
        
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
        GUILayout.EndVertical();
        GUILayout.EndArea();
		
		// While the panel is open, each call copies the tweaked values into the shared damage
		// fields and weaponConfig; the float radius is truncated, so 40.7 becomes 40.
		damage_shoot = damage;
		damage_head_shoot = damage;
		weaponConfig.Pellets_per_bullet = pellets;
		weaponConfig.Pellet_spread_radius = (int)radius;
	}
}
