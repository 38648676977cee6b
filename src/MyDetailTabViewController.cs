/*
 * Shows the player's currency, XP bar, weapon mastery bar, energy and rank info, and animates
 * gains between refreshes. Each Refresh updates energy first. It then redraws the reward widgets
 * directly on the first call, or whenever UserContext asks for no animation. When an animation is
 * asked for and some value has changed, it spawns a RewardAnimController that animates from the
 * cached displaying* values to the player's new ones. While that controller exists, Refresh stops
 * after energy; Update polls the controller, destroys it once it is finished and fires
 * collectAnimCallback once.
 */
using UnityEngine;
using System;

public class MyDetailTabViewController : HNViewController {
	/// <summary>
	/// Seconds between energy countdown ticks, scheduled with InvokeRepeating in Start and
	/// cancelled in OnDestroy.
	/// </summary>
	private static readonly float ENERGY_COUNTDOWN_INTERVAL = 1f;

	public UIAnchor rootAnchor;

	public PlayerCurrency currency;
	public ProgressBar xpProgressBar;
	public ProgressBar weaponMPProgressBar;
	public Energy energy;
	public RewardRankInfo rewardRankInfo;
	public UIButton getMoreWampumButton;
	public CustomUIButton storeButton;

	public Animation moneyIconAnim;
	public Animation bountyIconAnim;
	public Animation wampumIconAnim;
	public Animation masteryPointIconAnim;
	
	/// <summary>
	/// Called once by Update after the reward animation finishes, then cleared, so it must be set
	/// again before each animation.
	/// </summary>
	public RewardAnimController.OnAnimFinished collectAnimCallback { get; set; }
	
	private static readonly string REWARD_ANIM_CONTROLLER_PREFAB = "Saloon/Reward/CollectingPrefab";
	private RewardAnimController rewardAnimController;
	/// <summary>
	/// The displaying* fields hold what the widgets currently show: they are the baseline
	/// CouldPlayRewardAnimation compares against and the start values of the animation.
	/// </summary>
	private int displayingSilver = 0;
	private int displayingWampum = 0;
	private long displayingChips = 0;
	private int displayingCollectedLevelBounty = 0;
	private int displayingMasteryPoint = 0;
	private int displayingMaxLevelBounty = 0;
	
	/// <summary>
	/// Each Remove method destroys its widget and nulls the field, so the null checks in Refresh,
	/// RefreshAppearance and the energy tick skip it afterwards.
	/// </summary>
	public void RemoveStoreButton()
	{
		if(storeButton != null)
		{
			UnityEngine.GameObject.Destroy(storeButton.gameObject);
			storeButton = null;
		}
	}
	
	public void RemoveGetWampumButton()
	{
		if(getMoreWampumButton != null)
		{
			UnityEngine.GameObject.Destroy(getMoreWampumButton.gameObject);
			getMoreWampumButton = null;
		}	
	}
	
	public void RemoveRewardRankInfo()
	{
		if(rewardRankInfo != null)
		{
			UnityEngine.Object.Destroy(rewardRankInfo.rootObject);
			rewardRankInfo = null;	
		}
	}
	
	public void RemoveEnergyInfo()
	{
		if(energy != null)
		{
			energy.DestroySelf();
			energy = null;	
		}
		
		if(currency != null)
		{
			// With the energy widget gone, the currency labels are widened.
			currency.AdjustLabelWidthLonger();
		}
	}
	
	public void Refresh(HNPlayer me) {
		// refresh energy first before refresh rest of the parts.
		// but if it is during refresh playing animation, then no need to refresh at this moment.
		if (energy != null) {
			energy.countDownUpdateTimeStamp = DateTime.Now;
			energy.SetEnergyCount(me.Energy, me.Max_energy);
		}
		
		// A live controller tests true; during its animation nothing else is redrawn, so the
		// animated values are not overwritten.
		if (rewardAnimController)
		{
			return;	
		}
		
		// The first refresh draws the values without animation, setting the baseline for later
		// comparisons.
		if(!inited)
		{
			RefreshRewardPart(me);
			inited = true;
			return;
		}
				
		if(UserContext.instance.needToPlayRewardAnim)
		{
			// If the flag is set but nothing changed, the widgets are left as they are and the
			// flag stays set for the next Refresh.
			if(CouldPlayRewardAnimation(me))
			{
				DoRewardAnimation(me);
				
				// DoRewardAnimation has already passed the old cached values to the coroutine, so
				// the cache can move to the new totals here.
				displayingCollectedLevelBounty = me.Collected_level_bounty;
				displayingMaxLevelBounty = me.Level_bounty;
				displayingMasteryPoint = UserContext.instance.GetPlayerCurrentWeaponMasteryPoint();
				displayingSilver = me.Money;
				displayingChips = UserContext.instance.casinoChips;				
				displayingWampum = me.Wampum;
				
				UserContext.instance.needToPlayRewardAnim = false;
			}
		}
		else
		{
			RefreshRewardPart(me);
		}
	}
		
	void RefreshRewardPart(HNPlayer me) {
		if(me == null) return;
		
		displayingCollectedLevelBounty = me.Collected_level_bounty;
		displayingMaxLevelBounty = me.Level_bounty;
		displayingMasteryPoint = UserContext.instance.GetPlayerCurrentWeaponMasteryPoint();
		displayingSilver = me.Money;
		displayingChips = UserContext.instance.casinoChips;
		displayingWampum = me.Wampum;

		if (currency != null) {
			currency.SetCurrencyValues(displayingSilver, displayingWampum, displayingChips);
		}
		
		if (xpProgressBar != null) {
			// Level 1 uses a fixed bar maximum of 200; the max level (config "maxLevel", default
			// 30) shows a full bar without numbers.
			if(me.Level == 1)
			{
				xpProgressBar.SetProgress(displayingCollectedLevelBounty, 200, me.Level);
			}
			else if(me.Level == AppController.instance.GetIntConfig("maxLevel", 30))
			{
				xpProgressBar.SetFullWithoutValues(me.Level);
			}
			else
			{		
				xpProgressBar.SetProgress(displayingCollectedLevelBounty, me.Level_bounty, me.Level);
			}
		}
		
		string curWeaponSlug = UserContext.instance.me != null ? UserContext.instance.me.HoldingWeaponSlug : null;
		if (!String.IsNullOrEmpty(curWeaponSlug)) {
			TPlayerItem weaponInfo = UserContext.instance.GetPlayerItem(curWeaponSlug);
			if(weaponInfo != null)
			{
				TWeaponLevel weaponLevelConfig = ItemConfigManager.GetWeaponLevelConfig(curWeaponSlug, weaponInfo.Level);
				TWeaponLevel weaponMaxLevelConfig = ItemConfigManager.GetWeaponMaxLevelConfig(curWeaponSlug);
				// The mastery bar is only drawn when both the current and max level configs are
				// found.
				if (weaponLevelConfig != null && weaponMaxLevelConfig != null && weaponMPProgressBar != null) {
					if (weaponMaxLevelConfig.Level == weaponLevelConfig.Level) {
						weaponMPProgressBar.SetFullWithoutValues(weaponLevelConfig.Grade);
					} else {
						int nextMP = UserContext.instance.GetPlayerRequiredMasteryPoint(curWeaponSlug);
						if (nextMP > 0) {
							int maxGrade = weaponLevelConfig.Grade;
							weaponMPProgressBar.SetProgress(displayingMasteryPoint, nextMP, maxGrade);
						}
						// Once shown mastery reaches the requirement, the bar is drawn full with
						// the max label, e.g. 120 MP against 100 required.
						if(displayingMasteryPoint < nextMP)
						{
							weaponMPProgressBar.maxEffectLabel.gameObject.SetActive(false);
						}
						else
						{
							weaponMPProgressBar.maxEffectLabel.gameObject.SetActive(true);
							weaponMPProgressBar.SetFullWithoutValues(weaponLevelConfig.Grade);
						}
					}
				}
			}
		} else {
			HNDebug.LogWarning("No weapon found for player!");
		}
		
		if (rewardRankInfo != null) {
			rewardRankInfo.Refresh();
		}
	}
	
	bool CouldPlayRewardAnimation(HNPlayer me) {
		int displayingMP = UserContext.instance.GetPlayerCurrentWeaponMasteryPoint();
		// Level bounty uses != because it can drop after a level-up resets progress; the other
		// values only trigger on an increase.
		return me.Collected_level_bounty != displayingCollectedLevelBounty 
			||
			me.Money > displayingSilver
			||
			me.Wampum > displayingWampum
			||
			displayingMP > displayingMasteryPoint;
	}
	
	void DoRewardAnimation(HNPlayer me)
	{		
		// Touches stay off during the animation; Update turns them back on only for a mission
		// scene in the OutGameWin state.
		this.ShouldResponse = false;
		GameObject go = (Instantiate(Resources.Load(REWARD_ANIM_CONTROLLER_PREFAB))) as GameObject;
		go.transform.parent = this.transform.parent;
		go.transform.localPosition = go.transform.position;
		rewardAnimController = go.GetComponent<RewardAnimController>();

		rewardAnimController.Init(currency, xpProgressBar, weaponMPProgressBar, moneyIconAnim, bountyIconAnim, wampumIconAnim, masteryPointIconAnim);
		HNScene curScene = HNSceneManager.instance.currentScene;
		// On the duel result scene the animation starts from the positions set in the public
		// Vector3 fields below.
		if(curScene != null && curScene is DuelResult)
		{			
			rewardAnimController.UpdateAnimStartPos(silverAnimStartPos, xpAnimStartPos, mpAnimStartPos);
		}
		
		// Progress that wrapped past a level-up is made continuous, e.g. shown 180 of 200, now 30
		// gives a target of 230.
		int levelGained = me.Collected_level_bounty;
		if (levelGained < displayingCollectedLevelBounty) {
			levelGained += displayingMaxLevelBounty;
		}
		int mpEar = UserContext.instance.GetPlayerCurrentWeaponMasteryPoint();
		StartCoroutine(rewardAnimController.Play(displayingCollectedLevelBounty, levelGained, displayingSilver, me.Money,
			displayingWampum, 
			me.Wampum, displayingMasteryPoint, mpEar));
	}
	
	bool inited = false;
	
	// Use this for initialization
	void Start() {
		InvokeRepeating("UpdateEnergyCountDown", 0, ENERGY_COUNTDOWN_INTERVAL);
		
		HNScene curScene = HNSceneManager.instance.currentScene;
		// Saloon and Hideout use the camera object found by name; other scenes use the scene
		// manager's NGUI camera.
		if(curScene is SaloonScene || curScene is HideoutScene)
		{
			GameObject uiCameraGo = GameObject.Find("NGUI2DCamera");
			if (uiCameraGo != null) {
				rootAnchor.uiCamera = uiCameraGo.camera;
			}	
		}
		else
		{
			rootAnchor.uiCamera = HNSceneManager.instance.GetNGUISceneCamera();	
		}
	}
	
	void OnDestroy() {
		CancelInvoke("UpdateEnergyCountDown");
	}
	
	public Vector3 xpAnimStartPos;
	public Vector3 mpAnimStartPos;
	public Vector3 silverAnimStartPos;
	// Update is called once per frame
	public void Update() {
		if(!rewardAnimController)
		{
			return;
		}	
		if(!rewardAnimController.isFinished)
		{
			return;
		}
		
		// Reached only when a controller exists and reports finished; destroying it lets Refresh
		// run fully again.
		Destroy(rewardAnimController.gameObject);

		if(collectAnimCallback != null)
		{
			collectAnimCallback();
			HNScene curScene = HNSceneManager.instance.currentScene;
			if(curScene != null && curScene.GetType() == typeof(MissionScene)
				&& curScene.viewState == HNScene.ViewState.OutGameWin)
			{
				this.ShouldResponse = true;
			}
			
			collectAnimCallback = null;
		}	
	}

	void UpdateEnergyCountDown() {
		if (energy != null) {
			energy.UpdateEnergyCountDown();
		}
	}

	public void RefreshAppearance() {
		if (currency != null) {
			currency.RefreshAppearance();
		}
		if (xpProgressBar != null) {
			xpProgressBar.RefreshAppearance();
		}
		if (weaponMPProgressBar != null) {
			weaponMPProgressBar.RefreshAppearance();
		}
		if (energy != null) {
			energy.RefreshAppearance();
		}
	}
	
	protected override void AddUIEventListenerForCollider(BoxCollider collider)
	{
		// Clicks on each collider are routed to OnClickWithObjectCor.
		UIEventListener.Get(collider.gameObject).onClick = OnClickWithObjectCor;
	}
}
