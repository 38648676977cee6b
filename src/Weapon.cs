/*
 * Base class for the player's duel gun. CreateWeapon builds the gun under a WeaponAttach wrapper
 * on the main camera and applies damage and effect settings from the item config. It also spawns
 * the reload indicator manager and the bullet HUD from Resources, then starts loading the gun
 * texture. Start resets the magazine, state, shot timer and lag baseline. Update swings the gun
 * slightly against camera yaw while it is Ready. State changes go through ToState and a transition
 * table. Shot pacing compares realtimeSinceStartup with the configured Shoot_interval. Subclasses
 * override shooting and bullet filling.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Weapon : HNBaseBehaviour
{
	/// <summary>
	/// Yaw change per frame, in degrees, below which camera turning adds no lag and the existing
	/// lag only decays.
	/// </summary>
	private const float LAG_THRESHOLD = 1.0f;
	
	private TWeaponItem _weaponConfig;
	
	public int damage_shoot = 0; 
	public int damage_head_shoot = 0; 
	/// <summary>
	/// Both tables come from the config's effect params with the "isHeadShot" key removed; see the
	/// weaponConfig setter.
	/// </summary>
	public Hashtable shakeEffectNonHead;
	public Hashtable shakeEffectHead;
	
	public BaseReloadIndicatorManager reloadIndicatorManager;
	
	public GUIScript guiScript;
	
	public BaseBulletManager bulletManager;
	public string bulletType;
	public string gunType;
	
	public WeaponState state;
	
	public AudioClip gunCockHammerSound;
	public AudioClip reloadStartSound;
	public AudioClip reloadFinishSound;
	public AudioClip reloadBulletSound;
	public AudioClip youFireFinalSound;
	public AudioClip youFireSound;
	
	public Crosshair crosshair;
	
	public Camera viewportCamera;
	public Transform cameraTransform;
	
	/** If true, then the player can dart to the goblin */
	public bool isDartle = false;
	
	/** Whether will add speedload, bullet fill, and call server reload final API. */
	public bool reloadWithoutAddingBullet;
	
	/// <summary>
	/// Indexed by shootEffectIndex; see doSpecialShootEffect.
	/// </summary>
	public GameObject[] specialShootEffectPrefab;
	public Transform muzzleLocator;

	public WeaponState GetStartState()
	{
		return WeaponState.Ready;
	}
	
	/// <summary>
	/// The transition is allowed only if the table for the current state has the target as a key. A
	/// null callback allows it, and a callback returning false vetoes it. State stays unchanged on
	/// failure, and every call returns false until Start has set stateTransitions. Each value in
	/// the outer table must be a Hashtable keyed by target state.
	/// </summary>
	public bool ToState(WeaponState target)
	{
		bool success = false;
		if (stateTransitions != null && stateTransitions.Contains(state)) {
			Hashtable table = stateTransitions[state] as Hashtable;
			if (table.Contains(target)) {
				success = true;
				WeaponUtils.StateTranstionCallback callback = table[target] as WeaponUtils.StateTranstionCallback;
				if (callback != null) {
					success = callback();
				}
				if (success) {
					state = target;
				}
			}
		}
		return success;
	}

	/// <summary>
	/// Magazine capacity from config, while currentBulletNumber counts the rounds left.
	/// </summary>
	public int bulletCount;
	
	public int currentBulletNumber;
	
	public short bulletNumberAfterloaded;
	
	public ReloadBulletMessage reloadMessage;
	
	public Hashtable stateTransitions;
	
	public Texture gunTexture;
	
	/// <summary>
	/// Time of the last shot in realtimeSinceStartup seconds, used by ReadyToShoot.
	/// </summary>
	public float latestShootingTimestamp;
	
	/// <summary>
	/// When true, every Play…Sound method in this class returns at once.
	/// </summary>
	public bool silent;
	
    private float lastAngle;

	/// <summary>
	/// This is an offset in degrees, subtracted from the initial local Y and kept within plus or
	/// minus degrees.
	/// </summary>
	private float mAngle;  //mAngle is latest angle of bulgeObj to world

	private Vector3 initLocalRotation;
	
	private float initLocalRotationY;

	/// <summary>
	/// Serves as both the clamp bound for mAngle and the divisor for each yaw change.
	/// </summary>
	private float degrees = 2.4f;
	
	/// <summary>
	/// The per-second rate at which lag eases back to zero.
	/// </summary>
	private float lagSpeed = 3.8f;
	
	public TWeaponItem weaponConfig {
		get {
			return _weaponConfig;
		}
		set {
			// Each effect's binary JSON params are decoded and skipped if not a table.
			// Convert.ToBoolean(null) is false, so params without "isHeadShot" count as non-head,
			// and a later effect overwrites an earlier one with the same flag.
			_weaponConfig = value;
			if (_weaponConfig.Effects != null) {
				foreach (TItemEffect itemEffect in _weaponConfig.Effects) {
					Hashtable effectParams = MiniJSON.JsonDecodeFromBinary(itemEffect.Effect_params) as Hashtable;
					if (effectParams == null)
						continue;
					
					if (Convert.ToBoolean(effectParams["isHeadShot"])) {
						// The table is shallow-cloned so that removing the flag leaves the decoded
						// table intact.
						shakeEffectHead = (Hashtable)effectParams.Clone();
						shakeEffectHead.Remove("isHeadShot");
					} else {
						shakeEffectNonHead = (Hashtable)effectParams.Clone();
						shakeEffectNonHead.Remove("isHeadShot");
					}
				}
			}
		}
	}
	
	// gun effect params
	public int shootEffectIndex = -1;
	public float effectDuration = 0.2f;
	public bool hasShootRecoilEffect;
	public float shootRecoilEffectAngle;
	public float shootRecoilEffectTime;
	
	public bool doSpecialShootEffect {
		get {
			// This is false when shootEffectIndex is -1, the value that SetUpEffectParams uses for
			// no effect.
			return specialShootEffectPrefab != null && shootEffectIndex >= 0 && shootEffectIndex < specialShootEffectPrefab.Length;
		}
	}
	
	public virtual void OnDestroy()
	{
		reloadIndicatorManager = null;
		guiScript = null;
		bulletManager = null;
		
		gunCockHammerSound = null;
		reloadStartSound = null;
		reloadFinishSound = null;
		reloadBulletSound = null;
		youFireFinalSound = null;
		youFireSound = null;
		gunTexture = null;
	}
	
	/// <summary>
	/// Returns null only when the gun prefab is missing. A missing indicator or bullet manager
	/// prefab just logs a warning, so those fields can stay null on the returned gun.
	/// </summary>
	public static Weapon CreateWeapon(TPlayerData duelPlayerData, BaseReloadIndicatorManager.ReloadingStyle reloadingStyle, BaseReloadIndicatorManager.SpeedLoadCallback onSpeedLoadExecute)
	{
		// get weapon config data
		TWeaponItem weaponConfig = (TWeaponItem)ItemConfigManager.GetItemConfig(duelPlayerData.Duel_weapon_item.Slug);
		
		WEAPON_TYPE weaponType = weaponConfig.Weapon_type;
		string weaponName = WeaponUtils.GetWeaponNameByType(weaponType);
		
		Hashtable showWeaponEffect = ItemConfigManager.ShowWeaponEffect(duelPlayerData.Duel_weapon_item);
		GameObject gunObj = CreateWeaponObject(duelPlayerData.Duel_weapon_item.Slug, showWeaponEffect);
		if (gunObj == null)
		{
			return null;
		}
		
		// The gun's parent is the WeaponAttach wrapper, and hanging it on the camera makes the gun
		// follow the view.
		gunObj.transform.parent.transform.parent = Camera.main.transform;
		
		Weapon gun = gunObj.GetComponent<Weapon>();
		
		// Must be set before SetUpDamageParams, which reads the levels from weaponConfig.
		gun.weaponConfig = weaponConfig;
		
		gun.bulletCount = weaponConfig.Bullet_count;
		
		gun.gunType = weaponName;
		
		// set up damage params
		gun.SetUpDamageParams (duelPlayerData.Duel_weapon_item, duelPlayerData.Duel_secondary_item);
		gun.SetUpEffectParams(showWeaponEffect);
		
		GameObject indicatorManagerPrefab = Resources.Load(WeaponUtils.DUEL_WEAPON_RESOURCES_FLODER + weaponName + "IndicatorManagerPrefab") as GameObject;
		if(indicatorManagerPrefab == null)
		{
			HNDebug.LogWarning("Can not find ReloadIndicatorManager prefab for " + weaponName);
		}
		else
		{
			// Only one indicator manager may exist, so if one already exists this gun gets none.
			if (BaseReloadIndicatorManager.instance != null) {
				HNDebug.LogWarning("There is already one BaseReloadIndicatorManager instance!!");
			}
			else {
				GameObject reloadIndicatorManagerObj = Instantiate(indicatorManagerPrefab) as GameObject;
				BaseReloadIndicatorManager reloadIndicatorManager = reloadIndicatorManagerObj.GetComponent<BaseReloadIndicatorManager>();

				// Needs this UI path in the scene, since GameObject.Find returns null otherwise.
				reloadIndicatorManager.transform.parent = GameObject.Find ("UIRoot/UIPanel/BottomAnchor").transform; 
				reloadIndicatorManager.transform.localPosition = Vector3.zero;
				reloadIndicatorManager.transform.localScale = Vector3.one;

				gun.reloadIndicatorManager = reloadIndicatorManager;
				
				gun.reloadIndicatorManager.reloadingStyle = reloadingStyle;
				gun.reloadIndicatorManager.speedLoadCallback = onSpeedLoadExecute;
				gun.reloadIndicatorManager.Begin();
			}
		}
		
		gun.bulletType = WeaponUtils.GetBulletType(weaponType);
		GameObject bulletManagerPrefab = Resources.Load(WeaponUtils.DUEL_WEAPON_RESOURCES_FLODER + "BulletManager" + gun.bulletType) as GameObject;
		
		if(bulletManagerPrefab == null)
		{
			HNDebug.LogWarning("Can not find bulletManager prefab for " + weaponName);
		}
		else
		{
			GameObject bulletManagerObj = GameObject.Instantiate(bulletManagerPrefab) as GameObject;
			bulletManagerObj.transform.parent = DuelManager.duelScene.gui.topAnchor.transform;
			bulletManagerObj.transform.localPosition = new Vector3(-95f, -45f, 0f);
			bulletManagerObj.transform.localScale = Vector3.one;
			
			gun.bulletManager = bulletManagerObj.GetComponent<BaseBulletManager> ();
			// set bulletManager with secondary item
			if (DuelContext.instance.myData.Duel_secondary_item != null) {
				gun.UpdateBulletTexture ();
			}
		}	
		
		// gunTexture stays null until OnTextureLoaded runs.
		WWWResourceManager.Instance().LoadWeaponTexture(duelPlayerData.Duel_weapon_item.Slug, WWWResourceManager.TextureType._3D , new WeaponTextureLoader.OnTextureLoaded(gun.OnTextureLoaded));
		
		return gun;
	}
	
	/// <summary>
	/// The damage factor comes only from a secondary item of type ITEM_TYPE_JUN whose first effect
	/// is a damage effect; otherwise it is 1. The first config level matching the item's level sets
	/// both damages, truncated. For example, Damage 37 with factor 1.5 gives 55. If no level
	/// matches, the previous values stay, which are 0 by default.
	/// </summary>
	public void SetUpDamageParams(TPlayerItem duelWeaponItem,TPlayerItem duel_secondary_item)
	{
		float factor = 1;
	
		if(duel_secondary_item != null && ItemConfigManager.GetItemType(duel_secondary_item.Slug) == ITEM_TYPE.ITEM_TYPE_JUN){
			System.Object o = ItemConfigManager.GetItemConfig(duel_secondary_item.Slug);
			TSecondaryItem juns = o as TSecondaryItem;
			TItemEffect effect = juns.Effects[0];
			
			if(effect.Effect_type == ITEM_EFFECT_TYPE.ITEM_EFFECT_TYPE_DAMAGE_EFFECT){
				Hashtable ht = MiniJSON.JsonDecodeFromBinary(effect.Effect_params) as Hashtable;
				bool success = float.TryParse(ht["factor"].ToString(),out factor);
				if(!success){
					factor = 1;
				}
			}
		}
		if (weaponConfig != null && weaponConfig.Levels != null) {
		    foreach(TWeaponLevel weaponLevel in weaponConfig.Levels){
				if(duelWeaponItem.Level == weaponLevel.Level){
					damage_shoot = (int)((float)weaponLevel.Damage * factor);
					damage_head_shoot = (int)((float)weaponLevel.Damage_head_shoot * factor);
	
					break;
				}
			}
		}

	}
	
	public void SetUpEffectParams(Hashtable showWeaponEffect)
	{
		// Convert.ToSingle(null) is 0, so a missing "freeze_duration" gives an effect duration of
		// 0.
		if (showWeaponEffect != null) {
		   
			shootEffectIndex = 0;
			effectDuration = Convert.ToSingle(showWeaponEffect["freeze_duration"]);
			
			// Only children and grandchildren named "EffectLightning" are toggled, not deeper
			// descendants.
			foreach(Transform child in this.transform){
				if(child.gameObject.name == "EffectLightning"){
					child.gameObject.SetActive(true);
				}
				foreach(Transform gChild in child){
					if(gChild.gameObject.name == "EffectLightning"){
						gChild.gameObject.SetActive(true);
					}
				}
			}
		} else {

			shootEffectIndex = -1;
			foreach(Transform child in this.transform){
				if(child.gameObject.name == "EffectLightning"){
					child.gameObject.SetActive(false);
				}
				foreach(Transform gChild in child){
					if(gChild.gameObject.name == "EffectLightning"){
						gChild.gameObject.SetActive(false);
					}
				}
			}
		}
	}
	
	public void OnTextureLoaded(Texture texture)
	{
		gunTexture = texture;
		WeaponUtils.ConfigMaterial(texture, WeaponUtils.gunCubeMap, transform);
	}
	
	public void On3DBulletTextureLoaded(Texture texture)
	{
		// A null or destroyed texture is ignored.
		if(texture){
			WeaponUtils.BindBulletTexture(texture,transform);
		}
		
	}
	/// <summary>
	/// Requires a non-null secondary item. Items that are not bullets leave the bullet sprite and
	/// texture unchanged, and the same derived name picks both the HUD sprite and the 3D texture.
	/// </summary>
	public void UpdateBulletTexture()
	{
		string weaponSlug = this.weaponConfig.Base_info.Slug;
		string secondary_item_slug = DuelContext.instance.myData.Duel_secondary_item.Slug;
		if (!GameUtils.IsBulletsItem (secondary_item_slug))
			return;
		
		// New Bullet
		this.bulletManager.bulletSpriteName = WeaponUtils.BulletsItemName(secondary_item_slug, weaponSlug);
		string textureName = WeaponUtils.BulletsItemName(secondary_item_slug, weaponSlug);
		// New Texture
		WWWResourceManager.Instance().LoadWeaponTexture(textureName, WWWResourceManager.TextureType._Bullet_3D , new WeaponTextureLoader.OnTextureLoaded(On3DBulletTextureLoaded));
	}
	
	public static GameObject CreateWeaponObject(string weaponSlug,Hashtable showWeaponEffect)
	{
		string weaponName = WeaponUtils.GetWeaponNameBySlug(weaponSlug);
		GameObject gunPrefab = Resources.Load(WeaponUtils.DUEL_WEAPON_RESOURCES_FLODER + weaponName + "Prefab") as GameObject;
		if(gunPrefab == null)
		{
			HNDebug.LogWarning("Can not find Weapon prefab for " + weaponName);
			return null;
		}
		
		GameObject gunObj = GameObject.Instantiate(gunPrefab) as GameObject;
		
		// The wrapper copies the gun's world position and scale. Once the gun is parented, its
		// local scale is set to 1, so the wrapper carries the prefab's size and the gun sits at
		// its local origin.
		GameObject weaponAttach = new GameObject("WeaponAttach");
		weaponAttach.transform.position = gunObj.transform.position;
		weaponAttach.transform.localScale = gunObj.transform.localScale;
		gunObj.transform.parent = weaponAttach.transform;
		gunObj.transform.localScale = new Vector3(1,1,1);
		
		if(showWeaponEffect!=null){
			foreach(Transform child in gunObj.transform){
				if(child.gameObject.name == "EffectLightning"){
					child.gameObject.SetActive(true);
				}
				foreach(Transform gChild in child){
					if(gChild.gameObject.name == "EffectLightning"){
						gChild.gameObject.SetActive(true);
					}
				}
			}
			
		}else{
			foreach(Transform child in gunObj.transform){
				if(child.gameObject.name == "EffectLightning"){
					child.gameObject.SetActive(false);
				}
				foreach(Transform gChild in child){
					if(gChild.gameObject.name == "EffectLightning"){
						gChild.gameObject.SetActive(false);
					}
				}
			}
		}
		
		return gunObj;
	}
	
	public override void End ()
	{
		if (bulletManager)
			Destroy(bulletManager.gameObject);
		
		// The indicator manager is ended rather than destroyed, while the bullet HUD object is
		// destroyed.
		if (reloadIndicatorManager)
			reloadIndicatorManager.End();
		
		base.End ();
	}
	
	public virtual void Start ()
	{
		CacheReferences();
		
		bool basicCheck = (DuelManager.duelScene == null) || (DuelManager.duelScene.gui == null);

		  
		// Without a duel scene and GUI the component disables itself, so Update never runs for it.
		if (basicCheck) {
			this.enabled = false;
			return;
		}
		
		guiScript = DuelManager.duelScene.gui;
		crosshair = guiScript.crosshair;
		
		// The magazine starts full.
		currentBulletNumber = bulletCount;
		
		reloadMessage = null;
		
		state = GetStartState();
		
		reloadWithoutAddingBullet = false;
		
		viewportCamera = Camera.main;
		cameraTransform = viewportCamera.transform;
		
		// Sets the yaw baseline, so the first Update does not read a large jump.
		lastAngle = cameraTransform.eulerAngles.y;
        initLocalRotation = transform.localRotation.eulerAngles;
		initLocalRotationY = initLocalRotation.y;
        mAngle = 0;
		
		stateTransitions = WeaponUtils.GetDefaultStateTransitions();

		if(weaponConfig != null) {
			// Backdating by one interval makes ReadyToShoot true at once. For example, at 100 s
			// with a 0.8 s interval the stamp is 99.2, and 0.8 ≥ 0.8.
			latestShootingTimestamp = Time.realtimeSinceStartup - (float)weaponConfig.Shoot_interval;
		}
	}
	
	public virtual void Update () 
    {
		if(needLag()) {
			// DeltaAngle gives the signed shortest difference, so yaw 359→1 is +2. With the
			// defaults, a 6° turn adds 6/2.4 = 2.5, which is clamped to 2.4. At a delta time of
			// 0.02 the Lerp then leaves 2.4 × (1 − 0.076) ≈ 2.218.
			float delta = Mathf.DeltaAngle(lastAngle, cameraTransform.eulerAngles.y);
			if(Mathf.Abs(delta) >= LAG_THRESHOLD) {
				mAngle += delta / degrees;
			}
			mAngle = Mathf.Clamp(mAngle, -degrees, degrees);
			mAngle = Mathf.Lerp(mAngle, 0, lagSpeed * Time.deltaTime);
			// Snapping tiny values to zero stops endless sub-visible rotation updates.
			if (Mathf.Abs(mAngle) < 0.001f) {
				mAngle = 0;
			}
			transform.localRotation = Quaternion.Euler(initLocalRotation.x,
														initLocalRotationY - mAngle, 
														initLocalRotation.z);
		}
		// The baseline updates even when lag is off, so turning while not Ready adds no jump
		// later.
		lastAngle = cameraTransform.eulerAngles.y;
	}
	
	public virtual bool needLag()
	{
		return state == WeaponState.Ready;
	}
	
	public virtual void ResetLag()
	{
		lastAngle = cameraTransform.eulerAngles.y;
		mAngle = 0;
		transform.localRotation = Quaternion.Euler(initLocalRotation.x,
													initLocalRotationY, 
													initLocalRotation.z);
	}
	
	public virtual void ChangeLagParas(float newDegrees, float newLagSpeed)
	{
		this.degrees = newDegrees;
		this.lagSpeed = newLagSpeed;
	
		// Resets the lag so that the new parameters start from rest.
		ResetLag();
	}
	
	public virtual void InitBulletHUD ()
	{
		bulletManager.InitBulletHUD(bulletCount);
	}
	
	public virtual bool ReadyToShoot ()
	{
		return Time.realtimeSinceStartup - latestShootingTimestamp >= weaponConfig.Shoot_interval && state == WeaponState.Ready;
	}
	
	public virtual void Shoot ()
	{
	}
	
	public virtual void DryShoot ()
	{
	}
	
	public virtual void Trigger ()
	{
	}
	
	public virtual void PlayerTriggerSound ()
	{
		if (silent)
			return;
		
		AudioController.PlaySoundClip(gunCockHammerSound, gameObject, true);
	}
	
	public void PlaySpecialShootEffect ()
	{
		if (!doSpecialShootEffect)
			return;
		
		GameObject prefab = specialShootEffectPrefab[shootEffectIndex];
		Instantiate(prefab, muzzleLocator.position, Quaternion.identity);
	}
	
	public virtual void ReloadBegin ()
	{
	}
	
	public virtual void PlayReloadBeginSound()
	{
		if (silent)
			return;
		
		// Uses this object's own AudioSource at the user's effects volume and replaces any clip
		// already playing on it.
		audio.clip = reloadStartSound;
		audio.volume = UserContext.instance.soundEffectsSetting;
		audio.Play();
	}
	
	public virtual void ReloadEnd()
	{
	}
	
	public virtual void PlayReloadEndSound()
	{
		if (silent)
			return;
		
		audio.clip = this.reloadFinishSound;
		audio.volume = UserContext.instance.soundEffectsSetting;
		audio.Play();
	}
	
	public virtual void ReloadOneBullet ()
	{
		reloadMessage = new ReloadBulletMessage();
		// Records one more round than is now loaded without changing currentBulletNumber. For
		// example, 1 loaded gives a count of 2.
		reloadMessage.Bullets_count = (short)(currentBulletNumber + 1);
	}
	
	public virtual void ReloadAllBullets ()
	{
		bulletManager.AddAllBullets();
		currentBulletNumber = bulletCount;
		guiScript.HideReloadInstruction();
		
		reloadMessage = new ReloadBulletMessage();
		reloadMessage.Bullets_count = (short)bulletCount;
	}
	
	public virtual void ConsumeOneBullet ()
	{
		// Decrements first, so the HUD removes the slot at the new count. For example, from 2
		// rounds it removes index 1.
		currentBulletNumber--;
		bulletManager.RemoveOneBullet(currentBulletNumber);
		
		if (currentBulletNumber <= 0)
			guiScript.ShowReloadPrompt();
	}
	
	public virtual void FillBullet (int index)
	{
		
	}
	
	public virtual void FillAllBullets ()
	{
		
	}
	
	public virtual void ForceSetBulletNumber(int number)
	{
		
	}
	
	public virtual void PlayFillBulletSound ()
	{
		if (silent)
			return;
		
		AudioController.PlaySoundClip(this.reloadBulletSound, gameObject, true);
	}
	
	public virtual void PlayShootSound (bool isLastShoot)
	{
		if (silent)
			return;
		
		if (isLastShoot) {
			AudioController.PlaySoundClip(youFireFinalSound, gameObject, true);
		} else {
			AudioController.PlaySoundClip(youFireSound, gameObject, true);
		}
	}
	
	public virtual Vector3 BulletCastPos ()
	{
		if (crosshair == null)
			return new Vector3(Camera.main.pixelWidth / 2f, Camera.main.pixelHeight / 2f, 0);
		return crosshair.GetTheCenterPos();
	}
	
	public void DelayedPlayerTriggerSound()
	{
		if (ReadyToShoot()) {
			PlayerTriggerSound();
		} else {
			// Invoke finds the method by its name, so renaming PlayerTriggerSound stops this call.
			// When the state rather than the interval blocks the shot, the computed delay is zero
			// or negative.
			Invoke("PlayerTriggerSound", (float)weaponConfig.Shoot_interval - (Time.realtimeSinceStartup - latestShootingTimestamp));
		}
	}
	
	public virtual void ShootEnd()
	{
		
	}
}
