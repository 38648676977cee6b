/*
 * Drives a computer-controlled duel opponent. After a short idle wait it repeats a cycle of
 * standing, a start step, whole walk steps and a finish step, moving sideways along world X within
 * fixed bounds. JumpToStatus performs every sub-state change and schedules the next one through
 * string-started countdown coroutines or Invoke, while NormalStateUpdate advances X each frame,
 * turns toward the player and spawns dirt when a foot lands. Hits, dynamite, lasso and death break
 * into this cycle through JumpToStatus, which first clears pending walk timers with StopWalk.
 * Start creates the HP bar and Begin computes walk parameters, but movement only starts once
 * InitStateUpdate finds the avatar ready to animate.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Opponent's default behavior which is running toward a random set of XY 
/// coordinates and stop sometime.
/// The type of opponent who has no level, like: wildcat cowboy
/// </summary>
public class OpponentController : CharacterBaseController
{
	#region constants

	/// <summary>
	/// World X limits for walking. JumpToStatus keeps walk targets at least one start/finish step
	/// inside them.
	/// </summary>
	private const int DEFAULT_LEFT_MOVING_BOUNDARY = -9;
	private const int DEFAULT_RIGHT_MOVING_BOUNDARY = 22;

	/// <summary>
	/// Multiplied by the gender ratio in SetAvatarTransform to give the avatar's local scale.
	/// </summary>
	public const float AVATAR_SCALE = 3.65f;

	/// <summary>
	/// Keys into avatarMisc.bodypartColliders. InitStateUpdate caches their transforms so
	/// UpdateFootStatus can track foot heights.
	/// </summary>
	private const string AVATAR_RIGHT_FOOT_COLLIDER = "g_Ankle_R_collider";
	private const string AVATAR_LEFT_FOOT_COLLIDER = "g_Ankle_L_collider";

	/// <summary>
	/// Values of normalSubState, switched on in NormalStateUpdate and JumpToStatus.
	/// </summary>
	private const int STATUS_STANDING = 0;
	private const int STATUS_START_RUN = 1;
	private const int STATUS_RUNNING = 2;
	private const int STATUS_FINISH_RUN = 3;
	private const int STATUS_BEING_HIT = 4;
	private const int STATUS_WAITING_TO_DIE = 5;
	private const int STATUS_DIED = 6;
	private const int STATUS_BEING_HIT_BY_DYNAMITE = 7;

	/// <summary>
	/// Kept in rightFootStatus and leftFootStatus only, so sharing the number 7 with
	/// STATUS_BEING_HIT_BY_DYNAMITE causes no clash.
	/// </summary>
	private const int FOOT_STATUS_DOWN = 7;
	private const int FOOT_STATUS_UP = 8;

	private const float MOVE_DIST_WHEN_HIT_ARM = 16f;
	private const float MOVE_DIST_WHEN_HIT_FOOT = 12f;
	/// <summary>
	/// World-height threshold for foot tracking. A rising foot at or above 0.4 counts as up, and a
	/// falling foot below 0.4 counts as landed.
	/// </summary>
	private const float RIGHT_FOOT_FACTOR = 0.4f;
	private const float LEFT_FOOT_FACTOR = 0.4f;

	/// <summary>
	/// Share of the hit-react clip length to wait before walking again. For example, a 1.2 s clip
	/// gives a 0.3 s wait, plus any freezeDelay.
	/// </summary>
	private const float TIME_FACTOR_TO_WALK_WHEN_HIT = 0.25f;
	/// <summary>
	/// World X distance that iTween moves the avatar during a dynamite jump, in the current
	/// transDir.
	/// </summary>
	private const float MOVE_DIST_FACTOR_WHEN_HIT_BY_DYNAMITE = 4f;

	private const int WALK_ANIM_LAYER = 1;

	/// <summary>
	/// Lengths used for timing when the matching clip is absent from avatarAnim.
	/// </summary>
	private const float MOVE_CLIP_MOCK_LENGTH = 1f;
	private const float LASSO_TRICE_CLIP_MOCK_LENGTH = 2.5f;
	private const float LASSO_FALLDOWN_CLIP_MOCK_LENGTH = 1f;

	/// <summary>
	/// Seconds after InitStateUpdate during which NormalStateUpdate keeps an untouched opponent
	/// standing still.
	/// </summary>
	private const double NO_MOVE_INTERVAL = 2;

	#endregion constants
	
	#region inspector

	public AudioClip[] fireSoundClips;
	public AudioClip[] groanSoundsMale;
	public AudioClip[] groanSoundsFemale;
	/// <summary>
	/// Set in Begin to the female or male array, according to the opponent's gender.
	/// </summary>
	private AudioClip[] groanSounds;
	public GameObject newBloodFxPrefab;
	/// <summary>
	/// Indexed by PlayHitEffect. Indices outside the array are ignored.
	/// </summary>
	public GameObject[] hitEffects;
	public GameObject damageLabelPrefab;
	public GameObject recoverLabelPrefab;

	#endregion inspector
	
	#region hp logic

	protected HpBar hpBar;
	protected LabelController damageLabelController; 
	protected LabelController recoverLabelController;
	/// <summary>
	/// Set to Max_hp in Begin. ChangeHp clamps it to the range 0 to Max_hp.
	/// </summary>
	public float currentHp = 0f;

	#endregion hp logic
	
	#region lasso logic
	
	// lasso_mark: info for instantly changing status when opponent is being launched
	[HideInInspector]	public bool lassoMark = false;
	
	#endregion lasso logic
	
	#region normalState

	/// <summary>
	/// Current sub-state, written at the end of JumpToStatus.
	/// </summary>
	private int normalSubState = STATUS_STANDING;
	/// <summary>
	/// Its meaning depends on the sub-state: seconds of standing left in STATUS_STANDING, and the
	/// target world X in the run states. StopWalk and Resume reset it to 0, so a standing opponent
	/// starts a run on the next UpdateStanding.
	/// </summary>
	private float utilNumber = 0f;
	/// <summary>
	/// World distance covered by one loop of the sidewalk clip. It stays 0 when that clip is
	/// absent, which makes STATUS_RUNNING time the walk from distance and speed instead.
	/// </summary>
	private float avatarStepLength;
	/// <summary>
	/// Distance covered by a start or finish step clip. It is also the margin kept from both moving
	/// boundaries.
	/// </summary>
	private float avatarStartOrFinishStepLength;
	/// <summary>
	/// Walking direction along X, +1 or -1. A value of -1 selects the ...Right_ clips and +1 the
	/// ...Left_ clips.
	/// </summary>
	private float transDir;
	/// <summary>
	/// Clip speed derived from mv in CalculateWalkParams. Clip lengths are divided by it to get
	/// real seconds.
	/// </summary>
	private float sideWalkAnimSpeed;
	string moveClipName;
	/// <summary>
	/// Set by ConfigWalkSpeedAnimClips. It scales clip speeds, the per-frame move in UpdateRunning
	/// and the countdown decrements, so movement and timers stretch together.
	/// </summary>
	private float mvTimeScale = 1f;
	/// <summary>
	/// Equal to 0.68 × mvRatio. It scales walk speed and the walk step length.
	/// </summary>
	private float mvFactor = 1f;
	
	#endregion normalState
	
	#region footStatus

	/// <summary>
	/// Cached in InitStateUpdate. UpdateFootStatus reads them every frame, so they must be set
	/// before normal state starts.
	/// </summary>
	private Transform rightFootTransform;
	private Transform leftFootTransform;
	private int rightFootStatus;
	private int leftFootStatus;	
	private float rightFootPreHeight = 0f;		
	private float rightFootCurHeight = 0f;
	private float leftFootPreHeight = 0f;
	private float leftFootCurHeight = 0f;
	
	#endregion footStatus

	#region hit logic
	/// <summary>
	/// Opponent mv converted from reference pixels to world units per second by
	/// CalcDistanceToPixelFactor.
	/// </summary>
	private float opponentDataMv;
	/// <summary>
	/// Added as 100 × dodgeRatio to mv, and subtracted from the stand durations when
	/// dodgeShouldAffectStopDuration is set.
	/// </summary>
	private float dodgeRatio = 0f;
	/// <summary>
	/// Lightning effect duration recorded by PlayHitEffect. It is added once to the next hit-react
	/// delay and then reset to 0.
	/// </summary>
	private float freezeDelay = 0f;

	// moving boundaries
	private float leftMovingBoundary;
	private float rightMovingBoundary;
	
	/// <summary>
	/// Hit clip chosen from the body part in OnShot. It is null for parts
	/// ConvertPartColorToHitClipName does not list.
	/// </summary>
	private string reactClipNameOnShot;
	#endregion hit logic

	#region item logic

	/// <summary>
	/// Opponent secondary item component, set in OnDuelItemLoaded and ended in End.
	/// </summary>
	[HideInInspector] public BaseDuelItem item;

	#endregion item logic

	#region pause logic

	/// <summary>
	/// While set, new stands last forever and run states fall back to standing, unless the duel
	/// scene's moveWhenPaused is set.
	/// </summary>
	private bool paused;

	#endregion pause logic

	#region AI idle waiting logic

	// make a short time standing before battle to protect action purchaser (highlight action)
	private DateTime startTime;
    public GameObject footDownDirtFX;
    public GameObject footUpDirtFX;
	/// <summary>
	/// Bone chosen per gender in InitStateUpdate: the root bone for "male", otherwise the right
	/// ankle.
	/// </summary>
	public Transform lassoParentTrans;
	public Vector3 lassoLocalPosition;
	/// <summary>
	/// Keyed by the avatar transform's name. A name missing from the table yields null, and
	/// unboxing null in InitStateUpdate throws a NullReferenceException.
	/// </summary>
	private static Hashtable LASSO_LOCAL_POSITION = new Hashtable() {
		{ "male", new Vector3(0.0443f, -0.00351f, 0.00445f) },
		{ "female", new Vector3(-0.0342f, 0.0984f, -0.0811f) }
	};
	/// <summary>
	/// Root bone for "male", otherwise the waist bone.
	/// </summary>
	public Transform hpBarParentTrans;
	/// <summary>
	/// Set in CalculateWalkParams to true for any weapon slug that does not contain "revolver".
	/// </summary>
	private bool isUsingLongBarrelledGun = false;
	
	/// <summary>
	/// Opponent gun controller script
	/// 	Control muzzle flashes and smoke over the gun
	/// </summary>
	private OpponentGunController gunController;
	/// <summary>
	/// Set true in InitStateUpdate. It is cleared after NO_MOVE_INTERVAL seconds, or at once by a
	/// hit or dynamite.
	/// </summary>
	public bool isIdleWaiting = false;

	#endregion AI idle waiting logic

	/// <summary>
	/// Set by OnDie. OnStartLasso checks it before and after its 0.3 s delay, so a dead opponent is
	/// never tied.
	/// </summary>
	private bool receivedOnDie = false;

	// time interval between last opponent instance is destroyed and new one is created
	public double interval;
	
	/// <summary>
	/// Resets the avatar's local position and rotation. Scale is AVATAR_SCALE times the gender
	/// ratio, and the avatar counts as female when its transform is named "female".
	/// </summary>
	protected override void SetAvatarTransform()
	{
		avatarComponents.AvatarTransform.localPosition = Vector3.zero;
		avatarComponents.AvatarTransform.localRotation = Quaternion.identity;
		avatarComponents.AvatarTransform.localScale = Vector3.one * AVATAR_SCALE * AvatarScaleRatioForGender(avatarComponents.AvatarTransform.name == "female");
	}
	
    /// <summary>
    /// Runs before Begin, which needs the HP bar and labels created here.
    /// </summary>
    public override void Start()
    {
		CacheReferences();
		
		name = "Opponent";
		CreateHpBar();
		SetMovingBoundary();
	}
	
	// moving boundaries are set and will not change since we use default value (-9, 22) currently
	private void SetMovingBoundary()
    {
		leftMovingBoundary = DEFAULT_LEFT_MOVING_BOUNDARY;
		rightMovingBoundary = DEFAULT_RIGHT_MOVING_BOUNDARY;
	}

	/// <summary>
	/// Callback handed to ItemUtils.Create in Begin. It post-processes the loaded prefab, takes the
	/// first BaseDuelItem in its children, and initializes and begins it with the opponent's
	/// secondary item. A prefab without that component is only logged.
	/// </summary>
	public void OnDuelItemLoaded(GameObject prefab, string slug, string weaponSlug, bool owner)
	{
		GameObject newItem = null;
		newItem = ItemUtils.PostProcessPrefab(prefab, slug, owner);
		DuelContext ctx = DuelContext.instance;
		item = newItem.GetComponentInChildren<BaseDuelItem>();
		if (item != null)
		{
			item.Initialize(ctx.opponentSecondaryItem, false);
			item.Begin();
		}
		else
		{
			Destroy(item);
			HNDebug.Log("Script reference lost on item prefab for : " + ctx.mySecondaryItem.Slug + " ! Please Check !");
		}
	}

    /// <summary>
    /// Fills HP to max and equips the weapon before its effect setting is applied. It then computes
    /// walk speed from duel data and the camera, requests the secondary item asynchronously,
    /// attaches a gun controller to the weapon object and picks groan sounds.
    /// </summary>
    public override void Begin()
    {
		DuelContext ctx = DuelContext.instance;
		currentHp = ctx.opponentData.Max_hp;
		ToggleWeapon(DuelContext.instance.opponentData.Duel_weapon_item.Slug);
        var effectSetting = ItemConfigManager.ShowWeaponEffect(DuelContext.instance.opponentData.Duel_weapon_item);
		// NOTE: should call ToggleWeapon before SetWeaponEffectStatus because gun fire particles are parts of weapon prefab
		avatarMisc.SetWeaponEffectStatus(effectSetting);

		// Reads the opponent's current position through CalcDistanceToPixelFactor, so the avatar
		// must already be placed.
		CalculateWalkParams();
		if (hpBar != null)
			hpBar.Begin();
		// only opponent secondary item is instantiated here
		ItemUtils.Create(ctx.opponentSecondaryItem, false, OnDuelItemLoaded);
		
		// Add gunController
		gunController = avatarMisc.WeaponObjectRef.AddComponent<OpponentGunController>();
		// Added to the weapon object so Shoot can fire muzzle effects through it.
		gunController.Begin();
		
		// Assumes DuelContext's opponent is a TPlayer.
		groanSounds = ((TPlayer)ctx.opponent).Is_female ? groanSoundsFemale : groanSoundsMale;

		base.Begin();
    }
	
	/// <summary>
	/// Drops prefab and clip references when the component is destroyed.
	/// </summary>
	public void OnDestroy()
    {
		newBloodFxPrefab = null;
		damageLabelPrefab = null;
		recoverLabelPrefab = null;
        fireSoundClips = null;
    }
	
	/// <summary>
	/// CancelInvoke and StopAllCoroutines drop every pending step: walk countdowns, delayed groans,
	/// lasso timing and OnShot waits.
	/// </summary>
	public override void Stop()
	{
		// Unity's overloaded == reports a destroyed component as null, so a call that arrives
		// after destruction returns here.
		if (this == null) return;// delayed call
		CancelInvoke();
		StopAllCoroutines();
		
        if (null != avatarAnim)
        {
            avatarAnim.Stop();
        }
		if (hpBar != null) hpBar.Stop();
		base.Stop();
	}

	/// <summary>
	/// Releases the HP bar, labels, item and gun controller, then parks the avatar at FAR_POSITION.
	/// </summary>
	public override void End()
	{
		if (hpBar != null) hpBar.End();
		if (damageLabelController != null) damageLabelController.End();
		if (recoverLabelController != null) recoverLabelController.End();
		if (newBloodFxPrefab != null) newBloodFxPrefab = null;
		if (item != null) item.End ();
		if (gunController != null) Destroy(gunController);
		if (avatarMisc != null) avatarMisc.ModifyWeaponTransform(false);
		// move the avatar to FAR_POSITION directly instead of calling transform.position because avatarComponents are optimized for performance now
		// WARNING: set static object's position is NOT recommended (and is dangerous), it's relative expensive performance calculation
		// but here the position is a constant so, it's acceptable.
		if(avatarComponents != null) avatarComponents.AvatarTransform.position = FAR_POSITION;
		
		base.End();
	}
	
	/// <summary>
	/// Only sets the flag. It takes effect at the next JumpToStatus, which then makes stands
	/// infinite.
	/// </summary>
	public void Pause()
	{
		if (!paused)
		{
			paused = true;
		}
	}

	/// <summary>
	/// Clearing utilNumber ends an infinite stand started while paused, so UpdateStanding starts a
	/// run on the next frame.
	/// </summary>
	public void Resume()
	{
		if (paused)
		{
			paused = false;
			utilNumber = 0f;
		}
	}

	/// <summary>
	/// Needs a scene object named "UIRoot". Both labels are parented under it and their
	/// LabelControllers are cached for ChangeHp.
	/// </summary>
	protected void CreateHpBar()
	{
		hpBar = HpBar.Open(HpBarType.opponent);
		
		// attach damage and recover label 
		GameObject go;
		
		go = Instantiate(damageLabelPrefab) as GameObject;
		go.transform.parent = GameObject.Find("UIRoot").transform;
		this.damageLabelController = go.GetComponentInChildren<LabelController>();
		
		go = Instantiate(recoverLabelPrefab) as GameObject;
		go.transform.parent = GameObject.Find("UIRoot").transform;
		this.recoverLabelController = go.GetComponentInChildren<LabelController>();
	}
	
    /// <summary>
    /// Does nothing until avatarAnim can play and dressing has finished generating. Then it caches
    /// foot and attachment bones, configures clips, computes step lengths and starts the idle wait
    /// in normal state.
    /// </summary>
    protected override void InitStateUpdate()
    {
        if (avatarAnim.CanPlay && !avatarDressing.IsGenerating)
        {
            rightFootTransform = avatarMisc.bodypartColliders[AVATAR_RIGHT_FOOT_COLLIDER].transform;
            leftFootTransform = avatarMisc.bodypartColliders[AVATAR_LEFT_FOOT_COLLIDER].transform;
						
            // set init footheight
            rightFootCurHeight = rightFootTransform.position.y;
            leftFootCurHeight = leftFootTransform.position.y;
            rightFootStatus = FOOT_STATUS_DOWN;
            leftFootStatus = FOOT_STATUS_DOWN;

			// "male" uses the root bone for both the HP bar and the lasso. Any other name uses the
			// waist and the right ankle.
			switch(avatarComponents.AvatarTransform.name) {
			case "male":
				hpBarParentTrans = lassoParentTrans = avatarDressing.bones["g_Root_M"];
				break;
			default:
				hpBarParentTrans = avatarDressing.bones["g_Waist"];
				lassoParentTrans = avatarDressing.bones["g_Ankle_R"];
				break;
			}
			lassoLocalPosition = (Vector3)LASSO_LOCAL_POSITION[avatarComponents.AvatarTransform.name];

            // Step lengths below read clip lengths, so clips are configured first.
            ConfigAnimClips();
            animConfiged = true;             

            // Calculate avatarStepLength.
            if (avatarAnim["Duel_SidewalkRight_"] != null)
            {
                // Walk speed times the real duration of one walk loop. For example, opponentDataMv
                // 10, mvFactor 0.68, a 1 s clip and speed 1.7 give 10×0.68×1/1.7 = 4 world units.
                // That matches UpdateRunning's speed of opponentDataMv × mvFactor per second.
                avatarStepLength = opponentDataMv*mvFactor*avatarAnim["Duel_SidewalkRight_"].length /sideWalkAnimSpeed;                   
            }

            // Calculate avatarStartOrFinishStepLength.
            if (avatarAnim["Duel_StartSidewalkRight_"] != null)
            {
                // Computed like avatarStepLength but without mvFactor. For example, 10×1/1.7 ≈
                // 5.88.
                avatarStartOrFinishStepLength = opponentDataMv*avatarAnim["Duel_StartSidewalkRight_"].length / sideWalkAnimSpeed;                    
            }
			//only toggle when opponent avatar prefab is loaded
			avatarMisc.ModifyWeaponTransform(true);
            // Start opponent's movenment pattern
            status = Status.Normal;

			// IDLE WAITING logic
			startTime = DateTime.Now;
			// Holds the stand-still pose until NormalStateUpdate ends the idle wait.
			avatarAnim.Play("Duel_StandStill_");
			isIdleWaiting = true;
        }
    }

	/// <summary>
	/// Stores the scale even when avatarAnim is null, so UpdateRunning and the countdowns still use
	/// it. Each present stand and sidewalk clip gets sideWalkAnimSpeed × scale; for example 2.04 ×
	/// 0.5 = 1.02.
	/// </summary>
	public void ConfigWalkSpeedAnimClips(float scale)
	{
		mvTimeScale = scale;
		if (avatarAnim == null) return;
		if (avatarAnim["Duel_StandStill_"]) avatarAnim["Duel_StandStill_"].speed = sideWalkAnimSpeed * mvTimeScale;
		
		if (avatarAnim["Duel_SidewalkLeft_"]) avatarAnim["Duel_SidewalkLeft_"].speed = sideWalkAnimSpeed * mvTimeScale;
		if (avatarAnim["Duel_StartSidewalkLeft_"]) avatarAnim["Duel_StartSidewalkLeft_"].speed = sideWalkAnimSpeed * mvTimeScale;
        if (avatarAnim["Duel_FinishSidewalkLeft_"]) avatarAnim["Duel_FinishSidewalkLeft_"].speed = sideWalkAnimSpeed * mvTimeScale;

        if (avatarAnim["Duel_SidewalkRight_"]) avatarAnim["Duel_SidewalkRight_"].speed = sideWalkAnimSpeed * mvTimeScale;
        if (avatarAnim["Duel_StartSidewalkRight_"]) avatarAnim["Duel_StartSidewalkRight_"].speed = sideWalkAnimSpeed * mvTimeScale;
        if (avatarAnim["Duel_FinishSidewalkRight_"]) avatarAnim["Duel_FinishSidewalkRight_"].speed = sideWalkAnimSpeed * mvTimeScale;
	}

    /// <summary>
    /// Registers wrap and blend settings for every duel clip in one avatarAnim.Config call. Shoot
    /// and body-part hit clips are Additive, so they play over the current pose, while locomotion,
    /// death, lasso and dynamite clips Blend. The sidewalk clips get sideWalkAnimSpeed, so
    /// CalculateWalkParams should have run already.
    /// </summary>
    protected override void ConfigAnimClips()
    {
        AnimClipConfig standStillConfig = new AnimClipConfig("Duel_StandStill_", WrapMode.Loop, AnimationBlendMode.Blend, -1f, 1, -1f);
        AnimClipConfig moveLeftConfig = new AnimClipConfig("Duel_SidewalkLeft_", WrapMode.Loop, AnimationBlendMode.Blend, -1f, 1, sideWalkAnimSpeed);
        AnimClipConfig startMoveLeftConfig = new AnimClipConfig("Duel_StartSidewalkLeft_", WrapMode.Once, AnimationBlendMode.Blend, -1f, 1, sideWalkAnimSpeed);
        AnimClipConfig finishMoveLeftConfig = new AnimClipConfig("Duel_FinishSidewalkLeft_", WrapMode.Once, AnimationBlendMode.Blend, -1f, 1, sideWalkAnimSpeed);
        AnimClipConfig moveRightConfig = new AnimClipConfig("Duel_SidewalkRight_", WrapMode.Loop, AnimationBlendMode.Blend, -1f, 1, sideWalkAnimSpeed);
        AnimClipConfig startMoveRightConfig = new AnimClipConfig("Duel_StartSidewalkRight_", WrapMode.Once, AnimationBlendMode.Blend, -1f, 1, sideWalkAnimSpeed);
        AnimClipConfig finishMoveRightConfig = new AnimClipConfig("Duel_FinishSidewalkRight_", WrapMode.Once, AnimationBlendMode.Blend, -1f, 1, sideWalkAnimSpeed);
		
        AnimClipConfig deathConfig = new AnimClipConfig("Duel_ChestDie_", WrapMode.Once, AnimationBlendMode.Blend, -1f, 1, MOVE_CLIP_MOCK_LENGTH);
		
        AnimClipConfig shootConfig = new AnimClipConfig("Duel_Shoot_", WrapMode.Once, AnimationBlendMode.Additive, -1f, 100, -1f);
        AnimClipConfig hitOnChestConfig = new AnimClipConfig("Duel_ChestShot_", WrapMode.Once, AnimationBlendMode.Additive, -1f, 101, -1f);
        AnimClipConfig hitOnHeadConfig = new AnimClipConfig("Duel_HeadShot_", WrapMode.Once, AnimationBlendMode.Additive, -1f, 101, -1f);
        AnimClipConfig hitOnStomachConfig = new AnimClipConfig("Duel_StomachShot_", WrapMode.Once, AnimationBlendMode.Additive, -1f, 101, -1f);
        AnimClipConfig hitOnRightShoulderConfig = new AnimClipConfig("Duel_RightShoulderShot_", WrapMode.Once, AnimationBlendMode.Additive, -1f, 101, -1f);
        AnimClipConfig hitOnLeftShoulderConfig = new AnimClipConfig("Duel_LeftShoulderShot_", WrapMode.Once, AnimationBlendMode.Additive, -1f, 101, -1f);
        AnimClipConfig hitOnRightLegConfig = new AnimClipConfig("Duel_RightLegShot_", WrapMode.Once, AnimationBlendMode.Additive, -1f, 101, -1f);
        AnimClipConfig hitOnLeftLegConfig = new AnimClipConfig("Duel_LeftLegShot_", WrapMode.Once, AnimationBlendMode.Additive, -1f, 101, -1f);

        AnimClipConfig lassoRockyConfig = new AnimClipConfig("Duel_LassoRocky", WrapMode.Loop, AnimationBlendMode.Blend, -1f, -1, -1f);
        AnimClipConfig lassoFallDownConfig = new AnimClipConfig("Duel_LassoFallDown", WrapMode.Once, AnimationBlendMode.Blend, -1f, -1, -1f);
		AnimClipConfig lassoTriceConfig = new AnimClipConfig("Duel_LassoTrice", WrapMode.Once, AnimationBlendMode.Blend, -1f, -1, -1f);

		AnimClipConfig hitByDynamiteOnLeftConfig = new AnimClipConfig("Duel_DynamiteJumpLeft", WrapMode.Once, AnimationBlendMode.Blend, -1f, 101, -1f);
		AnimClipConfig hitByDynamiteOnRightConfig = new AnimClipConfig("Duel_DynamiteJumpRight", WrapMode.Once, AnimationBlendMode.Blend, -1f, 101, -1f);

        avatarAnim.Config
        (
            standStillConfig, 
            moveLeftConfig, startMoveLeftConfig, finishMoveLeftConfig, 
            moveRightConfig, startMoveRightConfig, finishMoveRightConfig,
            deathConfig, shootConfig, hitOnChestConfig, hitOnHeadConfig, 
            hitOnStomachConfig, hitOnRightShoulderConfig, hitOnLeftShoulderConfig, 
            hitOnRightLegConfig, hitOnLeftLegConfig, lassoRockyConfig, 
			lassoFallDownConfig, lassoTriceConfig, hitByDynamiteOnLeftConfig, hitByDynamiteOnRightConfig
        );
    }

    /// <summary>
    /// Calculates the walk params.
    /// </summary>
    private void CalculateWalkParams()
    {
		// Any slug without "revolver" counts as a long-barrelled gun, which uses the slower base
		// clip speed.
		isUsingLongBarrelledGun = !DuelContext.instance.opponentData.Duel_weapon_item.Slug.Contains("revolver");
		
		// The debug panel's values replace the duel data while the opponent debug panel is
		// selected.
		float mv = Settings.duelDebugPanel == Settings.DuelDebugPanel.Opponent ? opponentBaseMvForDebug : Convert.ToSingle(DuelContext.instance.opponentData.Mv);
		dodgeRatio = Settings.duelDebugPanel == Settings.DuelDebugPanel.Opponent ? dodgeRatioForDebug : Convert.ToSingle(DuelContext.instance.opponentData.Dodge_ratio);
		// Example: mv 150 and dodge 0.3 give 180. Then mvRatio is 1.2, sideWalkAnimSpeed is
		// 1.7×1.2 = 2.04 with a revolver, and mvFactor is 0.68×1.2 = 0.816.
		mv += 100*dodgeRatio;
		
		const float BASE_MV = 150f;
		
		float mvRatio = mv/BASE_MV;
		const float BASE_SPEED = 1.7f;
		const float BASE_SPEED_LONG_BARRELLED_GUN = 1.5f;
		float animConfigSpeed = isUsingLongBarrelledGun ? BASE_SPEED_LONG_BARRELLED_GUN : BASE_SPEED;
		sideWalkAnimSpeed = animConfigSpeed * mvRatio;

        // Converts mv from reference pixels to world units. For example, 180 ÷ 20 = 9 units per
        // second.
        opponentDataMv = mv / CalcDistanceToPixelFactor();
		 
		// factor to calc start & finish animation length that used for calculate movement logic
		const float BASE_FACTOR = 0.68f;
		mvFactor = BASE_FACTOR * mvRatio;
    }

    /// <summary>
    /// Calculates the distance to pixel factor.
    /// </summary>
    /// <returns>The distance to pixel factor.</returns>
    private float CalcDistanceToPixelFactor()
    {
        // Projects the opponent's position and a point 1 world unit to its right through the
        // player camera. The screen-X gap is rescaled to a 320-wide reference. For example, a 40
        // px gap on a 640 px screen gives 40/640×320 = 20 reference pixels per world unit, and the
        // factor shrinks as the opponent stands farther away.
        const float SCREEN_WIDTH = 320f;
        Camera mainCamera = DuelManager.duelScene.player.camera;

        float x1 = mainCamera.WorldToScreenPoint(new Vector3(transform.position.x + 1, transform.position.y, transform.position.z)).x;
        float x2 = mainCamera.WorldToScreenPoint(transform.position).x;

        float distanceToPixelFactor = (x1 - x2) / Screen.width * SCREEN_WIDTH;

        return distanceToPixelFactor;
    }

    /// <summary>
    /// Normals the state update.
    /// </summary>
    protected override void NormalStateUpdate()
    {
		// While lassoed, there are no sub-state updates, no turning toward the player and no foot
		// tracking.
		if (lassoMark) {
			return;
		}
    	
		// Seconds since InitStateUpdate. Before 2 s have passed the opponent stays put only while
		// still idle-waiting, since a hit clears the flag and lets the cycle run early.
		interval = (DateTime.Now-startTime).TotalSeconds;
		if(interval > NO_MOVE_INTERVAL) {
			isIdleWaiting = false;
		} else if(isIdleWaiting) {
			return;
		}

        // The three run states all move toward utilNumber through UpdateRunning. The hit, dynamite
        // and died states are advanced by Invoke, iTween or animation, not per frame.
        switch (normalSubState)
        {
            case STATUS_STANDING:
                UpdateStanding();
                break;

            case STATUS_START_RUN:
                UpdateRunning();
                break;

            case STATUS_RUNNING:
                UpdateRunning();
                break;

            case STATUS_FINISH_RUN:
                UpdateRunning();
                break;

            case STATUS_BEING_HIT:
                break;

            case STATUS_BEING_HIT_BY_DYNAMITE:
                break;
                
            case STATUS_WAITING_TO_DIE:
                UpdateWaitToDie();
                break;

            default:
                break;
        }
		
		bool lookAtPlayerDirectly = false;
        if (lookAtPlayerDirectly)
        {
            transform.LookAt(DuelManager.duelScene.player.transform);
        }
        else
        {
			// Faces the player's X and Z at a fixed height of -3 instead of the player's own
			// height.
			Vector3 playerPos = new Vector3();
			playerPos = DuelManager.duelScene.player.transform.position;
			playerPos.y = -3;
			transform.LookAt(playerPos);
        }
        UpdateFootStatus();
    }
	
	/// <summary>
    /// Update the foot status.
    /// </summary>
    private void UpdateFootStatus()
    {
        // Edge detection with a 0.4 threshold. The else-if chain handles at most one foot change
        // per frame, so a left-foot change waits a frame when the right foot changed. A landing
        // spawns dirt at the foot's X and Z on ground height 0.
        leftFootPreHeight = leftFootCurHeight;
        rightFootPreHeight = rightFootCurHeight;
        leftFootCurHeight = leftFootTransform.position.y;
        rightFootCurHeight = rightFootTransform.position.y;

        if (rightFootCurHeight > rightFootPreHeight
            && rightFootCurHeight >= RIGHT_FOOT_FACTOR
            && rightFootStatus == FOOT_STATUS_DOWN)
        {
            rightFootStatus = FOOT_STATUS_UP;
        }
        else if (rightFootCurHeight < rightFootPreHeight && rightFootCurHeight < RIGHT_FOOT_FACTOR 
            && rightFootStatus == FOOT_STATUS_UP)
        {
            rightFootStatus = FOOT_STATUS_DOWN;
            
            // Trigger dirt.
            Instantiate(footDownDirtFX, new Vector3(rightFootTransform.position.x, 0f, rightFootTransform.position.z), footDownDirtFX.transform.rotation);
        }
        else if (leftFootCurHeight > leftFootPreHeight 
            && leftFootCurHeight >= LEFT_FOOT_FACTOR 
            && leftFootStatus == FOOT_STATUS_DOWN)
        {
            leftFootStatus = FOOT_STATUS_UP;
        }
        else if (leftFootCurHeight < leftFootPreHeight && leftFootCurHeight < LEFT_FOOT_FACTOR 
            && leftFootStatus == FOOT_STATUS_UP)
        {
            leftFootStatus = FOOT_STATUS_DOWN;

            // Trigger dirt.
            Instantiate(footDownDirtFX, new Vector3(leftFootTransform.position.x, 0f, leftFootTransform.position.z), footDownDirtFX.transform.rotation);
        }
    }

    /// <summary>
    /// Updates the standing.
    /// </summary>
    private void UpdateStanding()
    {
        // Counts down the stand time. An infinite value set while paused never runs out until
        // Resume or StopWalk clears it.
        utilNumber -= Time.deltaTime ;
        if (utilNumber <= 0f)
        {
            JumpToStatus(STATUS_START_RUN);
        }
    }
	
    /// <summary>
    /// Updates the running state.
    /// </summary>
    private void UpdateRunning()
    {
        // Moves in transDir by speed × frame time, capped at the remaining distance to utilNumber,
        // then scaled by mvTimeScale. For example, 0.05 left at 6.8 units/s and 0.016 s gives
        // min(0.05, 0.109) = 0.05.
        float dist = utilNumber - transform.position.x;

        float moveDist = 0f;

        moveDist = mvTimeScale * Mathf.Min(Mathf.Abs(dist), opponentDataMv * mvFactor * Time.deltaTime);
        transform.Translate(new Vector3(moveDist * transDir, 0, 0), Space.World);
    }

    /// <summary>
    /// Updates the wait to die.
    /// </summary>
    private void UpdateWaitToDie()
    {
        // Ceiling of HP above 1 sends the opponent back to standing. For example, 1.2 rounds up to
        // 2 and returns to standing, while 0.8 rounds up to 1 and keeps waiting.
        if (Mathf.Ceil(currentHp) > 1)
        {
            JumpToStatus(STATUS_STANDING);
        }
    }
	
	/// <summary>
	/// fireSoundClips must be non-empty for the random index to be valid. The shoot clip plays only
	/// when not lassoed and some clip is already playing.
	/// </summary>
	public void Shoot(bool hit)
	{
		if(gunController) {
			gunController.Fire(hit);
		}
		
		int clipIndex = UnityEngine.Random.Range(0, fireSoundClips.Length);
		AudioController.PlaySoundClip(fireSoundClips[clipIndex], objectRef, true);
		
		if(!lassoMark && avatarAnim.isPlaying) {
			avatarAnim.Play("Duel_Shoot_");
		}
	}
	
	/// <summary>
	/// Groans after 0.2 s through Invoke, which Stop can cancel. It shows blood, applies damage and
	/// picks the react clip. A surviving, unlassoed opponent enters STATUS_BEING_HIT. At zero HP in
	/// the wildcat tutorial it waits 0.1 s and then delivers a mocked duel result.
	/// </summary>
	public virtual IEnumerator OnShot(float damage, Vector3 shotLocalPosition, WEAPON_TYPE weaponType, PLAYER_PART_COLOR partColor, Vector3 hitNormal, Transform hitTransform)
	{
		Invoke("PlayGroanSound", 0.2f);
		ShowBloodSpatters(shotLocalPosition, weaponType, hitNormal, hitTransform);
		ChangeHp(-damage);
		reactClipNameOnShot = ConvertPartColorToHitClipName(partColor);

        if (currentHp > 0f)
        {
			// friendly reminder: no shot react for opponent on lasso
			if(!lassoMark) JumpToStatus(STATUS_BEING_HIT);
        }
        else
        {
			// hack: for WildcatMission tutorial, we need duel to end when it starts at first time
			if( TutorialUtils.IsWildcat ) {
				// Show "0" first
				yield return new WaitForSeconds(0.1f);
				DuelResult2Message msg = TutorialUtils.MockDuelResultMessage(DuelContext.instance);
				DuelManager.duelScene.OnDuelResult2Message(msg);
			}
        }
	}
	
	/// <summary>
	/// Attaches the chosen effect at the avatar's origin. A lightning effect's duration also
	/// becomes freezeDelay, which lengthens the next hit reaction.
	/// </summary>
	public void PlayHitEffect(int index, float duration)
	{
		if (index >= 0 && index < hitEffects.Length)
		{
			Transform effectTransform = ((GameObject)(Instantiate(hitEffects[index]))).transform;
			effectTransform.parent = avatarComponents.AvatarTransform;
			effectTransform.localPosition = Vector3.zero;
			effectTransform.localRotation = Quaternion.identity;
			LightningHitEffectController effectController = effectTransform.GetComponent<LightningHitEffectController>();
			if (effectController != null)
			{
				effectController.emissionDuration = duration;
				freezeDelay = duration;
			}
		}
	}
	
	/// <summary>
	/// operates hp and makes damage/recover label to display for both me and opponent
	/// </summary>
	/// <param name="val">value you want to add or cost of player's hp</param>
	public void ChangeHp(float val)
	{ 
		// The label shows the change against the HP number currently displayed, not against the
		// stored HP. Changes under 1 show nothing. For example, 100 − 30 = 70 against a shown 100
		// gives "-30" on the damage label. A +12.4 change shows "+12" on the recover label, since
		// "#" rounds.
		this.currentHp = Mathf.Clamp(this.currentHp + val, 0, DuelContext.instance.opponentData.Max_hp);
		
		// calculate the real val making sense for player
		float trueVal = this.currentHp - hpBar.viewController.CurrentDisplayingHpLabelNumber;
		if (Mathf.Abs(trueVal) < 1f)
		{
			return;
		}
		Vector3 pos = (new Vector3(transform.position.x, transform.position.y, transform.position.z) + new Vector3(2f, 7f, -1f));
		string symbol = trueVal > 0? "+":string.Empty;
		LabelController l = trueVal > 0? recoverLabelController : damageLabelController;
        l.DisplayText(pos, symbol + trueVal.ToString("#"));
	}

	/// <summary>
	/// Reacts only while the player holds an item.
	/// </summary>
	public void OnDynamite()
	{
		if (DuelManager.duelScene.player.item == null) return;
		PlayGroanSound();
		JumpToStatus(STATUS_BEING_HIT_BY_DYNAMITE);
	}

	private void PlayGroanSound()
	{
		if(groanSounds != null && groanSounds.Length > 0) {
			int clipIndex = UnityEngine.Random.Range(0, groanSounds.Length);
			AudioController.PlaySoundClip(groanSounds[clipIndex], this.gameObject, true);
		}
	}
	
	/// <summary>
	/// Chooses the jump clip from transDir the same way PlayDynamiteAnims does, so callers get the
	/// matching length.
	/// </summary>
	public float WaitTimeForJumpAnim()
	{
		string jumpAnimName = (transDir == -1) ? "Duel_DynamiteJumpRight" : "Duel_DynamiteJumpLeft";
		return WaitTimeForJumpAnim(jumpAnimName);
	}
	
	private float WaitTimeForJumpAnim(string jumpAnimName)
	{
		return avatarAnim[jumpAnimName].length;
	}

	/// <summary>
	/// Slides the avatar 4 units in transDir over the jump clip's length and schedules a new start
	/// run after the same time. For example, x = 5 with transDir -1 tweens to x = 1.
	/// </summary>
	private void PlayDynamiteAnims()
	{
		string jumpAnimName = (transDir == -1) ? "Duel_DynamiteJumpRight" : "Duel_DynamiteJumpLeft";
		float waitTime = WaitTimeForJumpAnim(jumpAnimName);
		avatarAnim.Play(jumpAnimName);
		iTween.MoveTo(objectRef, new Vector3(transform.position.x + transDir * MOVE_DIST_FACTOR_WHEN_HIT_BY_DYNAMITE, transform.position.y, transform.position.z), waitTime);
		Invoke("JumpToStartRun", waitTime);
	}
	

	/// <summary>
	/// lasso logic
	/// </summary>
	/// <returns>The start lasso.</returns>
	public IEnumerator OnStartLasso(float speedScale)
	{
		// Clears walk timers and sets lassoMark so NormalStateUpdate freezes. It also makes
		// skinned meshes recompute bounds every frame while the lasso animation moves the body.
		if (receivedOnDie) yield break;
		
		StopWalk();
		lassoMark = true;
		avatarAnim.Stop();
		
		//Fix it for lasso.
		foreach (Renderer rd in avatarDressing.categoryRenderers.Values)
		{
			if (rd.GetType() != typeof(SkinnedMeshRenderer)) continue;
			SkinnedMeshRenderer smr = rd as SkinnedMeshRenderer;
			smr.updateWhenOffscreen = true;
		}

		// After the delay it rechecks receivedOnDie, plays the tie clip and schedules the looping
		// rocky clip, at speedScale, for when the tie clip ends.
		yield return new WaitForSeconds(0.3f);

		if (receivedOnDie) yield break;

		float triceClipLength = avatarAnim["Duel_LassoTrice"].length;
		avatarAnim.Play("Duel_LassoTrice");
		avatarAnim["Duel_LassoRocky"].speed = speedScale;
		Invoke("PlayLassoRocky", triceClipLength);
	}
	
	private void PlayLassoRocky()
	{
		avatarAnim.Play("Duel_LassoRocky");
	}

	/// <summary>
	/// Raises the stop lasso event.
	/// </summary>
	public void OnStopLasso()
	{
		// Runs as a coroutine so Stop's StopAllCoroutines can cut it short.
		StartCoroutine(StopLassoCo());
	}

	private IEnumerator StopLassoCo()
	{
		avatarAnim.Play("Duel_LassoFallDown");
		// The length is read after Play starts. LASSO_FALLDOWN_CLIP_MOCK_LENGTH is used when the
		// clip is absent.
		float fallDownClipLength = avatarAnim["Duel_LassoFallDown"] == null? LASSO_FALLDOWN_CLIP_MOCK_LENGTH : avatarAnim["Duel_LassoFallDown"].length;
		yield return new WaitForSeconds(fallDownClipLength);
		avatarAnim.Stop();

		//Restore it for lasso.
		foreach (Renderer rd in avatarDressing.categoryRenderers.Values)
		{
			if (rd.GetType() != typeof(SkinnedMeshRenderer)) continue;
			SkinnedMeshRenderer smr = rd as SkinnedMeshRenderer;
			smr.updateWhenOffscreen = false;
		}

		// Resumes by standing or starting a run with equal chance.
		float temp = UnityEngine.Random.value;
		if (temp >= 0.5f)
		{
			JumpToStatus(STATUS_STANDING);
		}
		else
		{
			JumpToStatus(STATUS_START_RUN);
		}
		// Cleared only after the new sub-state is set, so NormalStateUpdate resumes from a defined
		// state.
		lassoMark = false;
	}

	/// <summary>
	/// Raises the win event.
	/// </summary>
	public void OnWin()
	{
		// Stop cancels all timers first. A lassoed opponent then plays the fall-down clip
		// directly.
		Stop();
		if (lassoMark)
		{
			avatarAnim.Play("Duel_LassoFallDown");
			lassoMark = false;
		}
	}

	/// <summary>
	/// Raises the die event.
	/// </summary>
	/// <returns>The die.</returns>
	public virtual float OnDie()
	{
		// Returns the seconds the death sequence lasts. It prefers Duel_ChestDie_ at speed 1 over
		// Duel_Death_ at speed 2. For example, a 1.6 s Duel_Death_ gives 0.8 s, and a lassoed
		// opponent with a 1.2 s fall-down gives 2.0 s. If neither clip exists, only the fall-down
		// time counts.
		receivedOnDie = true;
		
		if (hpBar.viewController.CurrentDisplayingHpLabelNumber != 0)
		{
			hpBar.viewController.CurrentDisplayingHpLabelNumber = 0;
		}

		string deathAnimName;
		float speed;
		if (avatarAnim["Duel_ChestDie_"])
		{
			deathAnimName = "Duel_ChestDie_";
            speed = 1f;
		}
		else
		{
			deathAnimName = "Duel_Death_";
            speed = 2f;
		}

		float deathAnimLength = 0f;
		if (avatarAnim[deathAnimName] != null) 
		{
			deathAnimLength = avatarAnim[deathAnimName].length;
			avatarAnim[deathAnimName].speed = speed;			
		}

		if (lassoMark)
		{
			float fallDownClipLength = avatarAnim["Duel_LassoFallDown"] == null? LASSO_FALLDOWN_CLIP_MOCK_LENGTH : avatarAnim["Duel_LassoFallDown"].length;
			StartCoroutine(LassoFallDownThenDie(fallDownClipLength));
			return fallDownClipLength + deathAnimLength / speed;
		}
		else
		{
			JumpToStatus(STATUS_DIED);
			return deathAnimLength / speed;
		}
	}
	
	/// <summary>
	/// Cancels the pending rocky loop. Only the "male" avatar plays and waits out the fall-down
	/// clip; others go straight to restoring renderers.
	/// </summary>
	private IEnumerator LassoFallDownThenDie(float fallDownClipLength)
	{
		CancelInvoke("PlayLassoRocky");
		//lock the player on the rocky, when rodeo mode on.
		if(this.avatarComponents.Name == "male") {
			avatarAnim.Play("Duel_LassoFallDown");
			yield return new WaitForSeconds(fallDownClipLength);
		}
		avatarAnim.Stop("Duel_LassoRocky");

		//Restore it for lasso.
		foreach (Renderer rd in avatarDressing.categoryRenderers.Values)
		{
			if (rd.GetType() != typeof(SkinnedMeshRenderer)) continue;
			SkinnedMeshRenderer smr = rd as SkinnedMeshRenderer;
			smr.updateWhenOffscreen = false;
		}

		lassoMark = false;

		// Waits one frame after clearing lassoMark before the death crossfade.
		yield return 0;
		JumpToStatus(STATUS_DIED);
	}
	
	/// <summary>
	/// Determines whether this instance is alive.
	/// </summary>
	/// <returns><c>true</c> if this instance is alive; otherwise, <c>false</c>.</returns>
	public bool IsAlive()
	{
		// True for every sub-state except waiting-to-die and died.
		return normalSubState != STATUS_WAITING_TO_DIE && normalSubState != STATUS_DIED;
	}

	public void ResetAnimation()
	{
		avatarAnim.Play("base");
	}

	/// <summary>
	/// displayPosition is local to the opponent. The spatter is rotated so the prefab's forward
	/// matches the hit normal. BloodDrop and BloodSpray children move to the opponent's transform
	/// and play, and the spatter ends parented to hitTransform. Each played child needs an
	/// OppBloodSpatter.
	/// </summary>
	private void ShowBloodSpatters(Vector3 displayPosition, WEAPON_TYPE weaponType, Vector3 hitNormal, Transform hitTransform)
	{
		GameObject newFx = Instantiate(newBloodFxPrefab, transform.TransformPoint(displayPosition), Quaternion.FromToRotation(newBloodFxPrefab.transform.forward, hitNormal)) as GameObject;
        newFx.transform.parent = transform;
		Transform bloodDrop = null;
		Transform bloodSpray = null;
		foreach (Transform child in newFx.transform)
		{
			if(child.name == "BloodDrop")
			{
				bloodDrop = child;
			}
			else if(child.name == "BloodSpray")
			{
				bloodSpray = child;
			}
		}
		if(bloodDrop != null)
		{
			bloodDrop.parent = transform;
			OppBloodSpatter bloodSpatter = bloodDrop.GetComponent<OppBloodSpatter>();
			bloodSpatter.ShowBloodDropAndSpray();
		}
		if(bloodSpray != null)
		{
			bloodSpray.parent = transform;
			OppBloodSpatter bloodSpatter = bloodSpray.GetComponent<OppBloodSpatter>();
			bloodSpatter.ShowBloodDropAndSpray();
		}
		OppBloodSpatter newBloodSpatter = newFx.GetComponent<OppBloodSpatter>();
		newBloodSpatter.ShowBloodSpatter();
        newFx.transform.parent = hitTransform;
	}

	/// <summary>
	/// Counts down in mvTimeScale-scaled time and yields before each decrement, so even a zero time
	/// waits one frame. The countdowns are started by name so StopWalk's StopCoroutine(string) can
	/// stop them.
	/// </summary>
	private IEnumerator CountDownToJumpToStartRun(float time)
	{
		float t = time;
		while (t > 0f)
		{
			yield return 0;
			t -= Time.deltaTime * mvTimeScale;
		}

		JumpToStartRun();
	}

	/// <summary>
	/// Same countdown as above, ending in the walk loop.
	/// </summary>
	private IEnumerator CountDownToJumpToRunning(float time)
	{
		float t = time;
		while (t > 0f)
		{
			yield return 0;
			t -= Time.deltaTime * mvTimeScale;
		}

		JumpToRunning();
	}

	/// <summary>
	/// Same countdown, ending in the finish step.
	/// </summary>
	private IEnumerator CountDownToJumpToFinishWalk(float time)
	{
		float t = time ;
		while (t > 0f)
		{
			yield return 0;
			t -= Time.deltaTime * mvTimeScale;
		}

		JumpToFinishWalk();
	}

	/// <summary>
	/// Same countdown, ending in standing.
	/// </summary>
	private IEnumerator CountDownToJumpToStanding(float time)
	{
		float t = time ;
		while (t > 0f)
		{
			yield return 0;
			t -= Time.deltaTime * mvTimeScale;
		}

		JumpToStanding();
	}

	/// <summary>
	/// Single entry point for sub-state changes. Each case sets animation, the utilNumber target
	/// and the next scheduled transition. Cases that recurse and return leave normalSubState to the
	/// inner call.
	/// </summary>
	private void JumpToStatus(int target)
	{
		switch (target)
		{
			case STATUS_STANDING:
				StopWalk();

				standDurationMin = GetMinStandDuration();
				standDurationMax = GetMaxStandDuration();
				// Stand time is drawn from the min–max range, or is infinite when paused and the
				// scene may not move.
				utilNumber = paused && !DuelManager.duelScene.moveWhenPaused
                    ? float.PositiveInfinity : UnityEngine.Random.Range(standDurationMin, standDurationMax);
                avatarAnim.Play("Duel_StandStill_");
				break;

            case STATUS_START_RUN:
                // Zero speed or a pause turns a run into a stand.
                if (opponentDataMv == 0f || paused && !DuelManager.duelScene.moveWhenPaused)
                {
                    StopWalk();
                    JumpToStatus(STATUS_STANDING);
                    return;
                }

                // Get new direction.
                if (transform.position.x + avatarStartOrFinishStepLength > rightMovingBoundary - avatarStartOrFinishStepLength)
                {
                    transDir = -1;
                }
                else if (transform.position.x - avatarStartOrFinishStepLength < leftMovingBoundary + avatarStartOrFinishStepLength)
                {
                    transDir = 1;
                }
                else
                {
                    transDir = UnityEngine.Random.value;
                    transDir = transDir >= 0.5f ? 1 : -1;
                }

                utilNumber = transform.position.x + transDir * avatarStartOrFinishStepLength;
                moveClipName = transDir == -1 ? "Duel_StartSidewalkRight_" : "Duel_StartSidewalkLeft_";

				// Stops dynamite jump clips so the start step does not play on top of them.
				avatarAnim.Stop("Duel_DynamiteJumpLeft", "Duel_DynamiteJumpRight");
				avatarAnim.Play(moveClipName);
				
				float clipLength = avatarAnim[moveClipName] == null ? MOVE_CLIP_MOCK_LENGTH : avatarAnim[moveClipName].length;
				// Real duration of the start clip at walk speed. For example, 0.85 ÷ 1.7 = 0.5 s.
				float waitTime = clipLength / sideWalkAnimSpeed;
				StartCoroutine("CountDownToJumpToRunning", waitTime);
                break;

            case STATUS_RUNNING:
                if (opponentDataMv == 0f || paused && !DuelManager.duelScene.moveWhenPaused)
                {
                    StopWalk();
                    JumpToStatus(STATUS_STANDING);
                    return;
                }

                // Picks a random target between the current X and the far boundary margin. If one
                // full walk step does not fit, the target stays at the current X.
                if (transDir == 1)
                {
                    if (transform.position.x + avatarStepLength <= rightMovingBoundary - avatarStartOrFinishStepLength)
                    {
                        utilNumber = UnityEngine.Random.Range(transform.position.x , rightMovingBoundary - avatarStartOrFinishStepLength);
                    }
                    else
                    {
                        utilNumber = transform.position.x;
                    }
                }
                else
                {
                    if (transform.position.x - avatarStepLength >= leftMovingBoundary + avatarStartOrFinishStepLength)
                    {
                        utilNumber = UnityEngine.Random.Range(leftMovingBoundary + avatarStartOrFinishStepLength, transform.position.x);
                    }
                    else
                    {
                        utilNumber = transform.position.x;
                    }
                }

                float tempDistance = utilNumber - transform.position.x;

                if (avatarStepLength < float.Epsilon)
                {
                    // With no step length, the walk time is distance divided by walk speed.
                    waitTime = Mathf.Abs(tempDistance) / (opponentDataMv * mvFactor);
                }
                else
                {

                    // Rounds the distance down to whole steps so the loop ends on a clip boundary.
                    // For example, 9.5 with a step of 4 gives 2 steps, moves 8 units and waits 2 ×
                    // clip length ÷ speed. With zero steps no walk clip plays and the finish step
                    // follows at once.
                    float avatarStepCount = (int)Mathf.Floor((float)Mathf.Abs(tempDistance) / avatarStepLength);
                    tempDistance = (Mathf.Sign(tempDistance) ) * avatarStepLength * avatarStepCount;

                    moveClipName = transDir == -1 ? "Duel_SidewalkRight_" : "Duel_SidewalkLeft_";

                    if (avatarStepCount >= 1)
                    {
                        avatarAnim.Play(moveClipName);
                    }
                    waitTime = avatarStepCount * avatarAnim[moveClipName].length / sideWalkAnimSpeed;
                }
                utilNumber = transform.position.x + tempDistance;

                StartCoroutine("CountDownToJumpToFinishWalk", waitTime);
                break;

            case STATUS_FINISH_RUN:
                if (opponentDataMv == 0f || paused && !DuelManager.duelScene.moveWhenPaused)
                {
                    StopWalk();
                    JumpToStatus(STATUS_STANDING);
                    return;
                }

                // The finish step targets one more start/finish step length and waits its clip
                // length ÷ speed, or 0 if the clip is absent.
                moveClipName = transDir == -1 ? "Duel_FinishSidewalkRight_" : "Duel_FinishSidewalkLeft_";
                avatarAnim.Play(moveClipName);

                utilNumber = transform.position.x + transDir * avatarStartOrFinishStepLength;

                waitTime = ((avatarAnim[moveClipName] == null) ? 0f : avatarAnim[moveClipName].length) / sideWalkAnimSpeed;
                StartCoroutine("CountDownToJumpToStanding", waitTime);
                break;

			case STATUS_BEING_HIT:
				StopWalk();
				avatarAnim.Stop ();
				avatarAnim.Play ("Duel_StandStill_");
				utilNumber = 0f;
				isIdleWaiting = false;
				
                // The react clip plays only if the stand-still pose took effect and the clip
                // exists. Walking resumes after a quarter of the clip plus freezeDelay, which is
                // consumed here.
                if (avatarAnim.IsPlaying("Duel_StandStill_") && avatarAnim[reactClipNameOnShot] != null)
                {
					avatarAnim.Play(reactClipNameOnShot);
					Invoke("JumpToStartRun", avatarAnim[reactClipNameOnShot].length * TIME_FACTOR_TO_WALK_WHEN_HIT + freezeDelay);
					freezeDelay = 0f;
                }
                else
                {
					JumpToStatus(STATUS_STANDING);
					return;
				}

                break;
			// Restarts from stand-still, then hands timing to PlayDynamiteAnims.
			case STATUS_BEING_HIT_BY_DYNAMITE:
				StopWalk();
				avatarAnim.Stop();
				avatarAnim.Play("Duel_StandStill_");
				utilNumber = 0f;
				isIdleWaiting = false;
				PlayDynamiteAnims();
				break;

            case STATUS_WAITING_TO_DIE:
                StopWalk();
                break;
            // Crossfades over 0.1 s into the preferred death clip, stopping clips on the same
            // layer.
            case STATUS_DIED:
                StopWalk();

				if (avatarAnim["Duel_ChestDie_"])
				{
					avatarAnim.CrossFade("Duel_ChestDie_", 0.1f, PlayMode.StopSameLayer);
				}
				else
				{
					avatarAnim.CrossFade("Duel_Death_", 0.1f, PlayMode.StopSameLayer);
				}

                break;
            default:
                break;
        }
        
        normalSubState = target;
    }

	/// <summary>
	/// Subtracts dodgeRatio with a floor of 0.3 s; GetMaxStandDuration subtracts twice as much. For
	/// example, 1.0 and 2.0 with dodge 0.4 give 0.6 and 1.2. A negative dodge lengthens both.
	/// </summary>
	private float GetMinStandDuration()
	{
		float minStandDuration = Settings.duelDebugPanel == Settings.DuelDebugPanel.Opponent ? minStandDurationForDebug : Convert.ToSingle(DuelContext.instance.opponentData.Stand_state_duration_min);;
		if(dodgeShouldAffectStopDuration) {
			minStandDuration = Mathf.Max(0.3f, minStandDuration - dodgeRatio);
		}
		return minStandDuration;
	}
	
	private float GetMaxStandDuration()
	{
		float maxStandDuration = Settings.duelDebugPanel == Settings.DuelDebugPanel.Opponent ? maxStandDurationForDebug : Convert.ToSingle(DuelContext.instance.opponentData.Stand_state_duration_max);;
		if(dodgeShouldAffectStopDuration) {
			maxStandDuration = Mathf.Max(0.3f, maxStandDuration - 2 * dodgeRatio);
		}
		return maxStandDuration;
	}

	/// <summary>
	/// Stops every named countdown and pending jump Invoke, then clears utilNumber. It leaves
	/// animation running.
	/// </summary>
	private void StopWalk()
	{
		StopCoroutine("CountDownToJumpToStartRun");
		StopCoroutine("CountDownToJumpToRunning");
		StopCoroutine("CountDownToJumpToFinishWalk");
		StopCoroutine("CountDownToJumpToStanding");
		CancelInvoke("JumpToStartRun");
		CancelInvoke("JumpToRunning");
		CancelInvoke("JumpToFinishWalk");
		CancelInvoke("JumpToStanding");
		utilNumber = 0f;
	}

	private void JumpToStartRun()
	{
		JumpToStatus(STATUS_START_RUN);
	}

	private void JumpToRunning()
	{
		JumpToStatus(STATUS_RUNNING);
	}

	private void JumpToFinishWalk()
	{
		// Stops the right walk loop before the finish step starts.
		avatarAnim.Stop("Duel_SidewalkRight_");
		JumpToStatus(STATUS_FINISH_RUN);
	}

	private void JumpToStanding()
	{
		avatarAnim.Stop("Duel_FinishSidewalkRight_");
		JumpToStatus(STATUS_STANDING);
	}
	
	/// <summary>
	/// Converts the part color to hit clip name.
	/// </summary>
	/// <returns>The part color to hit clip name.</returns>
	/// <param name="partColor">Part color.</param>
	private string ConvertPartColorToHitClipName(PLAYER_PART_COLOR partColor)
	{
		
		// Both chest parts share one clip. Unlisted parts return null.
		string hitClipName = null;
		switch (partColor)
		{
		case PLAYER_PART_COLOR.HEAD: 
			hitClipName = "Duel_HeadShot_";
			break;

		case PLAYER_PART_COLOR.CHEST_LAVA:
			hitClipName = "Duel_ChestShot_";                   
			break;

		case PLAYER_PART_COLOR.CHEST_YELLOWNESS: 
			hitClipName = "Duel_ChestShot_";
			break;

		case PLAYER_PART_COLOR.ABDOMEN: 
			hitClipName = "Duel_StomachShot_";
			break;

		case PLAYER_PART_COLOR.LEFT_UPPER_ARM: 
			hitClipName = "Duel_LeftShoulderShot_";
			break;

		case PLAYER_PART_COLOR.RIGHT_UPPER_ARM: 
			hitClipName = "Duel_RightShoulderShot_";
			break;

		case PLAYER_PART_COLOR.LEFT_UPPER_LEG: 
			hitClipName = "Duel_LeftLegShot_";
			break;

		case PLAYER_PART_COLOR.RIGHT_UPPER_LEG: 
			hitClipName = "Duel_RightLegShot_";
			break;
		default:
			break;
		}
		return hitClipName;
	}

	#region GUIDebugPanel - for tweaking opponent and its dodge speeds

	private bool isDebugPanelShowing = false;
	/// <summary>
	/// Statics persist across opponent instances. mv and dodge are read only in CalculateWalkParams
	/// during Begin, so they apply next duel; stand durations are read on each stand, so they apply
	/// at once.
	/// </summary>
	private static float opponentBaseMvForDebug = 150f;
	private static float dodgeRatioForDebug = 0f;
	private bool dodgeShouldAffectStopDuration = true;
	private static float minStandDurationForDebug = 0f;
	private static float maxStandDurationForDebug = 0f;
	private float standDurationMin = -1f;
	private float standDurationMax = -1f;

	/// <summary>
	/// Shown only when needConnectToServer is set. It scales the GUI to a 320×480 layout and shows
	/// a single open button until expanded.
	/// </summary>
	public void GUIDebugPanel()
	{
		if(!Settings.needConnectToServer) return;

		float scaleHorizontal = Screen.width /320f;
		float scaleVertical = Screen.height /480f;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scaleHorizontal, scaleVertical, 1));
		
		if(!isDebugPanelShowing) {
			if (GUI.Button(new Rect(0, 60, 35, 35), ">")) {
				isDebugPanelShowing = true;
			}
			return;
		}
		
		GUILayout.BeginArea(new Rect(10, 60, 300, 400)); 
		GUILayout.BeginVertical("box");

		GUILayout.Label("<<< Tweak opponent movement >>>");
		GUILayout.Label("The following data will take effect from the next duel.");
		GUILayout.BeginHorizontal();
		GUILayout.Label("opponent mv: "+ opponentBaseMvForDebug.ToString("#.0"), GUILayout.Width(130)); 
		opponentBaseMvForDebug = GUILayout.HorizontalSlider(opponentBaseMvForDebug, 75f, 300f); 
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("dodge ratio: "+ dodgeRatioForDebug.ToString("#.000"), GUILayout.Width(130)); 
		dodgeRatioForDebug = GUILayout.HorizontalSlider(dodgeRatioForDebug, -0.9f, 2f); 
		GUILayout.EndHorizontal();
		
		GUILayout.Label("The following data will take effect at once.");
		GUILayout.BeginHorizontal();
		GUILayout.Label("min stand duration: "+ minStandDurationForDebug.ToString("#.0"), GUILayout.Width(130)); 
		minStandDurationForDebug = GUILayout.HorizontalSlider(minStandDurationForDebug, 0f, 5f); 
		// Keeps min no greater than max by moving whichever slider was not just dragged.
		if(minStandDurationForDebug > maxStandDurationForDebug) maxStandDurationForDebug = minStandDurationForDebug;
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("max stand duration: "+ maxStandDurationForDebug.ToString("#.0"), GUILayout.Width(130)); 
		maxStandDurationForDebug = GUILayout.HorizontalSlider(maxStandDurationForDebug, 0f, 5f); 
		if(minStandDurationForDebug > maxStandDurationForDebug) minStandDurationForDebug = maxStandDurationForDebug;
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		if(GUILayout.Button(dodgeShouldAffectStopDuration ? "Dodge affects stop duration" : "Dodge doesn't affect stop duration")) {
			dodgeShouldAffectStopDuration = !dodgeShouldAffectStopDuration;
		}
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("OK", GUILayout.Width(100))) {
			isDebugPanelShowing = false;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	#endregion
}
