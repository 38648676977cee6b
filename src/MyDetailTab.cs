/*
 * HUD tab for the local player's details that passes its work to a MyDetailTabViewController. Open
 * sets the 2D-scene flag before Start runs, so Start can strip the store and energy parts. Each
 * LateUpdate while enabled pushes UserContext.me into the controller: always the first time, then
 * only when needsUpdate is set, which is cleared after refreshing. Button handlers disable the tab
 * and hand control to other scenes.
 */
using UnityEngine;

public class MyDetailTab : HNNGUIiHud
{
	private bool isInited = false;
	private bool isIn2DScene;

	public bool IsInited
	{
		get
		{
			return isInited;
		}
	}
	
	public override void Start ()
	{
		base.Start ();

		// OnDestroy removes the subscription with an equal delegate, so the handler does not
		// outlive the tab.
		Messenger.MarkAsPermanent(MessengerEventType.TUTORIAL_COMPLETE_EVENT);
		Messenger.AddListener(MessengerEventType.TUTORIAL_COMPLETE_EVENT, new Callback(OnTutorialComplete));
		
		if (isIn2DScene)
		{
			RemoveStoreButton ();
			RemoveEnergyInfo ();
		}

		string currentLevel = AppController.instance.currentLevel;
		// Reward and rank info stay only in the saloon and hideout scenes.
		if (currentLevel != "SaloonScene" && currentLevel != "HideoutScene")
		{
			RemoveRewardRankInfo ();
		}
	}

	public void LateUpdate() {
		if (!isEnabled)
			return;
		UpdateMyDetailTab ();
	}

	public override void OnDestroy ()
	{
		Messenger.RemoveListener(MessengerEventType.TUTORIAL_COMPLETE_EVENT, new Callback(OnTutorialComplete));
		
		base.OnDestroy ();
	}

	public RewardAnimController.OnAnimFinished collectAnimCallback {
		set {
			(viewController as MyDetailTabViewController).collectAnimCallback = value;
		}
		get {
			return (viewController as MyDetailTabViewController).collectAnimCallback;
		}
	}

	public void RemoveGetWampumButton() {
		(viewController as MyDetailTabViewController).RemoveGetWampumButton ();
	}

	public void RemoveEnergyInfo() {
		(viewController as MyDetailTabViewController).RemoveEnergyInfo ();
	}

	public void RemoveStoreButton() {
		(viewController as MyDetailTabViewController).RemoveStoreButton ();
	}
	
	public void RemoveRewardRankInfo ()
	{
		(viewController as MyDetailTabViewController).RemoveRewardRankInfo ();
	}
	
	void OnTutorialComplete ()
	{
		// The player's values replace the blank player that the tutorial's saloon showed.
		UserContext.instance.needsUpdate = true;
	}
	
	/// <summary>
	/// Shows placeholder values without touching UserContext: level 1, zero currencies, and energy
	/// at 10 of 10.
	/// </summary>
	public void DisplayDefaults()
	{
		HNPlayer player = new HNPlayer ();
		player.Name = string.Empty;
		player.Level = 1;
		player.Wampum = 0;
		player.Money = 0;
		player.Bounty = 0;
		player.Energy = 10;
		player.Max_energy = 10;
		
		(viewController as MyDetailTabViewController).Refresh(player);
	}
	
	public void UpdateCollectRewardAnimStartPosition(Vector3 silverPos, Vector3 xpPos, Vector3 mpPos)
	{
		MyDetailTabViewController viewControler = viewController as MyDetailTabViewController;
		
		viewControler.mpAnimStartPos = mpPos;
		viewControler.silverAnimStartPos = silverPos;
		viewControler.xpAnimStartPos = xpPos;
	}
	
	
	
	public void UpdateMyDetailTab()
	{
		if (UserContext.instance == null)
		{
			return;
		}
		
		MyDetailTabViewController playerInfoViewController = viewController as MyDetailTabViewController;		
		// On the first call the view refreshes whatever the flag says and leaves it as it is.
		// After that, the flag is cleared only once the refresh has run.
		if (isInited)
		{
			if (UserContext.instance.needsUpdate)
			{
				playerInfoViewController.Refresh(UserContext.instance.me);
				UserContext.instance.needsUpdate = false;
			}
		}
		else
		{
			playerInfoViewController.Refresh(UserContext.instance.me);
			isInited = true;
		}
	}
	
	public void OnPersonalDetail(GameObject go)
	{
		// Does nothing until the fixed tutorial steps are done, and nothing while a daily surprise
		// scene exists. The tab disables itself only when a saloon or hideout scene takes over.
		if (!TutorialUtils.FixedStepsFinished)
			return;

		if (DailySurpriseScene.instance) {
			return;
		}
		
		if (SaloonScene.instance)
		{
			Enable = false;
			SaloonScene.instance.GoToMyDetailScene();
		}
		else if (HideoutScene.instance)
		{
			Enable = false;
			HideoutScene.instance.GoToMyDetailScene();
		}
		else
		{
			HNDebug.LogWarning("Error! couldn't find saloon scene");
		}
	}
	
	public void OnGetMoreWampum(GameObject go)
	{
		Enable = false;
		
		PurchaseScene.Open(false);
	}
	
	public void OnWeaponInfo(GameObject go)
	{
		Enable = false;

		
		// In a duel, UserContext is first updated from the duel context, so the weapon slug read
		// next reflects the duel.
		if (AppController.instance.currentLevel == "DuelScene" && DuelContext.instance != null)
		{
			DuelContext.instance.UpdateUserContext();
		}
		
		string currentHoldingWeaponSlug = UserContext.instance.me.HoldingWeaponSlug;
		StoreScene.OpenWithNoAnim("gun-shop-popup?slug=" + currentHoldingWeaponSlug,false,false);
		
	}
	
	public void OnStore(GameObject go)
	{
		// The store does not open while a duel context exists. Unlike the other handlers, this one
		// leaves the tab enabled.
		if (DuelContext.instance != null)
		{
			return;
		}
		
		StoreScene.Open(string.Empty);
	}

	public static MyDetailTab Open(bool isIn2DScene, string[] guiAsset) {
		var resource = WWWResourceManager.Instance().GetNGUIPrefab(guiAsset, "MyDetailTab");
		GameObject go = UnityEngine.Object.Instantiate(resource) as GameObject;
		MyDetailTab mydetailTab = go.GetComponent<MyDetailTab> ();
		// This is set right after instantiation and before Start runs, so Start sees the flag.
		mydetailTab.isIn2DScene = isIn2DScene;
		return mydetailTab;
	}
	
	public void RefreshAppearance()
	{
		MyDetailTabViewController playerInfoViewController = viewController as MyDetailTabViewController;
		if (playerInfoViewController != null)
		{
			playerInfoViewController.RefreshAppearance();
		}
	}
}
