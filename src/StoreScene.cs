/*
 * Runs the store scene: a 3D player avatar held in front of the camera, store pages built from a
 * static link, and the try-on, buy, use, master and upgrade actions on items. Open sets the static
 * link and loads the scene. Awake parses an optional auto-popup slug, Start builds the avatar in a
 * coroutine, and Update waits until that avatar is idle before attaching it to the camera and
 * loading the page GUI once. UI events arrive as strings and are routed by prefix or by reflection
 * to public On* methods, while avatar dressing callbacks drive a small state machine that settles
 * conflicts between dress, top, bottom and stockings. Purchases go to the server over sockets,
 * with the popup or items view held in a waiting state until the matching response restores player
 * data and dresses the item. Leaving sends any changed dressing and, after a transaction, a
 * player-items refresh before loading the saloon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Linq;

public class StoreScene : HNNGUIScene
{
	/// <summary>
	/// InitCharacter packs both values into the Vector3 it passes to CreateAvatar, the offset in x
	/// and the alpha in y, alongside Color.gray.
	/// </summary>
	public const float AVATAR_SHADOW_ALPHA = 0.63529411764705878f;
	public const float AVATAR_SHADOW_OFFSET_X = 0.00323f;

	public StoreViewController outerViewController;
	public StorePopupController popupController;
	public StoreItemsViewController itemsViewController;
	public Transform mainCamera;

	/// <summary>
	/// The current avatar. InitCharacter replaces it, including during a gender change, when the
	/// previous one is kept in oldStoreCharacter until EndChangeGender removes it.
	/// </summary>
	[HideInInspector] public StoreCharacter storeCharacter;
	/// <summary>
	/// World position where a new character object is created. Update later parents it to
	/// mainCamera and applies the two camera-local values below.
	/// </summary>
	private static Vector3 CHARACTER_INIT_POSITION = new Vector3(1000.0f, 1000.0f, 900.0f);
	private static Vector3 CHARACTER_RELATIVE_POSITION = new Vector3(-3.9f, -5.2f, 32.82f);
	private static Quaternion CHARACTER_RELATIVE_ROTATION = Quaternion.Euler(-7.8f, -8.0f, 0.0f);

	/// <summary>
	/// showAvatar becomes true once the character is idle and placed. transitionIsOver gates the
	/// single InitGUI call and purchase-event handling. hadTransaction tells Exit to request a
	/// player-items refresh.
	/// </summary>
	private bool showAvatar = false;
	private bool transitionIsOver = false;
	private bool hadTransaction = false;

	private StoreGenderFreePageInfo genderFreePageInfo;
	private bool isProcessingEvent = false;
	private bool resourceUpdateDone = false;
	/// <summary>
	/// Set by Open before the scene loads and read by Awake and FetchPageInfo. It holds a page
	/// name, optionally followed by "-popup?key=slug" for an item to open automatically. InitGUI
	/// clears it after loading the page.
	/// </summary>
	public static string storeItemLink = null;
	public static readonly string ScreenName = "StoreScene";
	/// <summary>
	/// needAutoPopup comes from the link in Awake. autoPopupMark lets the automatic OnItem call
	/// happen only once. categorySelected is set by the first OnCategory, so the popup waits until
	/// items are listed.
	/// </summary>
	private bool needAutoPopup = false;
	private bool autoPopupMark = false;
	private string popupItemSlug;
	private bool categorySelected = false;

	/// <summary>
	/// Full particle lifetime. BeginChangeGender and EndChangeGender each wait half of it, 2.5 s
	/// apiece.
	/// </summary>
	private static float CHANGE_GENDER_PARTICLE_DURATION = 5.0f;
	private GameObject changeGenderEffect = null;
	private StoreCharacter oldStoreCharacter = null;

	public SafeBoxController safeBoxController;
	public AudioClip buyOrUseSound;

	/// <summary>
	/// Both are computed in InitIndexPage from the tutorial state and rechecked by
	/// OnClickLockedIndexButton before the locked-feature prompt is shown.
	/// </summary>
	private bool lockGunShop;
	private bool lockIndianTrading;

	public override void Awake()
	{
		NotificationHandler.openTelegramComposeSceneDelegate = OpenTelegramComposeScene;

		needMyDetailTab = false;
		base.Awake();

		AppController.instance.SetNavigationHandler(this);

		// Later code relies on the base view controller being a StoreViewController.
		outerViewController = viewController as StoreViewController;

		// Example: "western-wear-popup?item=abc" sets needAutoPopup and takes the text after the
		// first '?' and then after its first '=', giving "abc".
		needAutoPopup = storeItemLink.Contains("popup");
		if (needAutoPopup) {
			popupItemSlug = storeItemLink.Split( '?' )[1].Split( '=' )[1];
		}
	}

	/// <summary>
	/// Static flag set by OpenWithNoAnim and applied to the more-wampum button in Start.
	/// </summary>
	public static bool enableGetWampumBtn = true;

	public override void Start()
	{
		if (DuelResult.instance)
		{
			DuelResult.instance.End();
		}
		// Ambient sound is halved while in the store, and OnDestroy restores the full user
		// setting.
		SaloonAudioController.instance.SetVolume(0.5f * UserContext.instance.ambientSoundsSetting);
		StoreCommon.InitSelectedDressing();

		// Paired with UnmarkBusy in OnDestroy.
		HNPlayerStateManager.MarkBusy();

		Init3DCamera();

		// The flag is set before the character coroutine starts so that Update's checks begin
		// running. InitCharacter waits a frame before building the avatar.
		resourceUpdateDone = true;
		StartCoroutine(InitCharacter());

		InitIndexPage();
		outerViewController.EnableMoreWampumBtn(enableGetWampumBtn);
	}

	/// <summary>
	/// Set by OpenWithNoAnim. TryOn consumes it on the first differing dressing item, putting the
	/// item on without the try-on animation and resetting the flag to false.
	/// </summary>
	public static bool noAnimForExpress = false;

	/// <summary>
	/// Polled every frame in three steps: it places the avatar once it is idle, then loads the GUI
	/// once, then fires the auto popup once every condition in CheckReadyToAutoPopup holds.
	/// </summary>
	public override void Update() {
		if (!resourceUpdateDone) {
			return;
		}

		//- Load character when everything is ready.
		if (!showAvatar && storeCharacter != null && storeCharacter.status == CharacterBaseController.Status.IDLE) {
			showAvatar = true;

			// Parenting to the camera makes the following pose camera-local, so the avatar keeps
			// its screen placement wherever the character object was spawned.
			storeCharacter.TransformRef.parent = mainCamera;
			storeCharacter.TransformRef.localPosition = CHARACTER_RELATIVE_POSITION;
			storeCharacter.TransformRef.localRotation = CHARACTER_RELATIVE_ROTATION;

			// This is subscribed each time a new character becomes idle, so a gender-changed
			// avatar also feeds the dressing state machine.
			storeCharacter.avatarDressing.onCategoryGenerated += OnCategoryGenerated;
			// On the first pass there is no old character or effect, so this finishes at once.
			// After a gender change it removes the previous avatar and fades the particles.
			StartCoroutine(EndChangeGender());
		}

		// transitionIsOver stays true after a gender change, so InitGUI is not repeated when
		// showAvatar is reset.
		if (showAvatar && !transitionIsOver) {
			transitionIsOver = true;
			InitGUI(false);
		}

		if (CheckReadyToAutoPopup()) {
			autoPopupMark = true;
			OnItem(popupItemSlug);
		}
	}

	/// <summary>
	/// All of these must hold: GUI loaded, avatar shown and idle, a popup requested, a category
	/// already selected, no earlier auto popup, and the view not loading.
	/// </summary>
	private bool CheckReadyToAutoPopup()
	{
		return transitionIsOver && showAvatar && needAutoPopup && categorySelected && !autoPopupMark
			&& storeCharacter.status == CharacterBaseController.Status.IDLE && !outerViewController.IsLoading;
	}

	/// <summary>
	/// Unloads store materials, textures and downloaded in-store items. It also returns audio to
	/// the full ambient setting, removes any gender-change leftovers and saves the current avatar
	/// before the scene goes.
	/// </summary>
	public void OnDestroy() {
		GameUtils.ForceUnloadResource(typeof(Material), new string[] {"StoreBasic", });
		GameUtils.ForceUnloadResource(typeof(Texture), new string[] {"StoreBasic", });
		if (WWWResourceManager.Instance() != null) {
			WWWResourceManager.Instance().UnloadAllResource(WWWResourceManager.DuleItemInstoreSubfix);
		}

		if (null != SaloonAudioController.instance)
		{
			SaloonAudioController.instance.SetVolume(UserContext.instance.ambientSoundsSetting);
		}

		DestroyChangeGenderEffect();
		HNPlayerStateManager.UnmarkBusy();

		AppController.instance.RemoveNavigationHandler();
		AppController.SaveCurrentAvatarToPlayerPrefs();
	}

	public override void SceneWillAppear() {
		base.SceneWillAppear();
		outerViewController.ResetIndexButtonColor();
	}

	public override void SceneWillDisappear()
	{
		base.SceneWillDisappear();
		popupController.WillDisappear();
	}

	/// <summary>
	/// Each time the scene reappears, the header is refreshed from current player data and the
	/// index buttons are made clickable again.
	/// </summary>
	public override void SceneDidAppear()
	{
		base.SceneDidAppear();
		popupController.DidAppear();
		outerViewController.UpdateMyData(FetchMyInfo());

        if (!outerViewController.couldClickIndexButton)
        {
            outerViewController.couldClickIndexButton = true;
        }
	}

	#region Store 3DAvatar
	/// <summary>
	/// needClear is false on the first load from Update and true when an index button switches
	/// pages. The page is built from storeItemLink, so callers must set the link first. If the page
	/// is unknown, the view returns to the index instead.
	/// </summary>
	private void InitGUI(bool needClear) {
		outerViewController.UpdateMyData(FetchMyInfo());

		// safe box info
		safeBoxController.playerInfo = UserContext.instance.me;


		genderFreePageInfo = FetchPageInfo();
		if (genderFreePageInfo == null) {
			outerViewController.ReturnToIndexPage();
			return;
		}

		// autoPopupItemSlug is added only when Awake found a popup slug in the link.
		if (needAutoPopup) {
			outerViewController.LoadData(new Hashtable()
			{
				{"pageInfo", genderFreePageInfo},
				{"path", storeItemLink},
				{"myLevel", UserContext.instance.me.Level},
				{"autoPopupItemSlug", popupItemSlug},
				{"needClear", needClear},
			});
		} else {
			outerViewController.LoadData(new Hashtable()
			{
				{"pageInfo", genderFreePageInfo},
				{"path", storeItemLink},
				{"myLevel", UserContext.instance.me.Level},
				{"needClear", needClear},
			});
		}

		// Cleared so the same link is not reused. OnClickIndexButton sets a fresh one before
		// calling InitGUI again.
		storeItemLink = null;
	}

	/// <summary>
	/// Used directly when a purchase event reports a wampum amount that the stored player data may
	/// not reflect yet. FetchMyInfo passes the stored wampum.
	/// </summary>
	private Hashtable FetchMyInfoWithForcedWampum(int wampumToShow) {
		Hashtable ret = new Hashtable();

		ret.Add("myName", UserContext.instance.me.Name);
		ret.Add("myMoney", Misc.NumberToMoneyFormat(UserContext.instance.me.Money));
		ret.Add("myWampum", Misc.NumberToMoneyFormat(wampumToShow));

		return ret;
	}

	private Hashtable FetchMyInfo() {
		return FetchMyInfoWithForcedWampum(UserContext.instance.me.Wampum);
	}

	/// <summary>
	/// The page name is the link text before "-popup" or, otherwise, before the first "?". Example:
	/// "western-wear-popup?item=abc" gives "western-wear", and "gun-shop" stays "gun-shop". Returns
	/// null when store info has no such page, otherwise the page variant for the player's current
	/// gender.
	/// </summary>
	private static StoreGenderFreePageInfo FetchPageInfo()
	{
		string storePageName = null;

		if (storeItemLink.Contains("-popup")) {
			storePageName = Regex.Split(storeItemLink, "-popup")[0];
		} else {
			// Regex.Split needs "?" escaped because it is a regex quantifier.
			storePageName = Regex.Split(storeItemLink, "\\?")[0];
		}

		StorePageInfo pageInfo = UserContext.storeInfo.GetPageInfo(storePageName);
		if (pageInfo == null) {
			return null;
		}

		StoreGenderFreePageInfo info = pageInfo.GetGenderFreePageInfo(UserContext.instance.me.Is_female);
		return info;
	}

	private void Init3DCamera()
	{
		Misc.StandarizeCameraWithConstantHorFOV(mainCamera.camera);
	}

	private void InitIndexPage() {
        // A button is locked while the tutorial says it cannot yet be unlocked.
        lockGunShop = !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.GUN_SHOP_BUTTON);
        lockIndianTrading = !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.INDIAN_TRADING_BUTTON);
		outerViewController.ConfigIndexPage(lockGunShop, lockIndianTrading);
	}
	#endregion

	//- Avatar

	private IEnumerator InitCharacter() {
		// Builds the player's avatar one frame after being started, under a new object at
		// CHARACTER_INIT_POSITION, and makes its dressing the store's selected dressing. It is
		// used at start, after a resource update, and by BeginChangeGender, which waits for it to
		// finish.
		yield return 0;

		GameObject characterObj = new GameObject("StoreCharacter");
		characterObj.transform.position = CHARACTER_INIT_POSITION;
		storeCharacter = characterObj.AddComponent<StoreCharacter>();

		long playerId = UserContext.instance.me.Id;

		string avatarType = null;
		string weaponSlug = null;
		Hashtable dressing = null;
		// If the saved dressing cannot be parsed, a default dressing for the player's gender with
		// the "rusty-revolver" weapon is used instead.
		if (!GameUtils.RetrieveAvatarInfo(UserContext.instance.me.Dressing, out avatarType, out weaponSlug, out dressing))
		{
			HNDebug.Log("StoreScene.Awake >> RetrieveAvatarInfo failed, use default info instead. But, pls check.");
			avatarType = UserContext.instance.me.Is_female ? "female" : "male";
			dressing = GameUtils.GetDefaultDressing(UserContext.instance.me.Is_female);
			weaponSlug = "rusty-revolver";
		}

		// The saved avatar type disagrees with the player's gender right after BeginChangeGender
		// flips Is_female. In that case the default dressing for the new gender is used and only
		// the weapon is carried over.
		if ((UserContext.instance.me.Is_female && avatarType == "male") ||
			(!UserContext.instance.me.Is_female && avatarType == "female"))
		{
			avatarType = UserContext.instance.me.Is_female ? "female" : "male";
			dressing = GameUtils.GetDefaultDressing(UserContext.instance.me.Is_female);
			dressing["weapon"] = weaponSlug;
		}

		AvatarComponents avatarComponents = AvatarAssetManager.Instance.CreateAvatar(UserContext.instance.me.Id, avatarType, weaponSlug, dressing, new Vector3(AVATAR_SHADOW_OFFSET_X, AVATAR_SHADOW_ALPHA, 0.0f), Color.gray, new string[] {"Shared", "Store"});
		storeCharacter.Init(playerId, avatarComponents);

		// The weapon is also stored under the "weapon" key, so Revert and Exit see it as part of
		// the dressing.
		StoreCommon.selectedDressing = dressing;
		StoreCommon.selectedDressing["weapon"] = weaponSlug;
	}

	#region State Mechine
	private void CheckResourceUpdate() {
		// Chooses the tutorial or the final-step resource label. When that label is already
		// downloaded, it behaves as if the update callback had just arrived.
		string storeResource = TutorialUtils.CurrentFixedStep == TutorialUtils.FINAL_STEP ? HNResourceDelegate.LABEL_BEFORE_STORE : HNResourceDelegate.LABEL_BEFORE_STORE_TUTORIAL;
		if(ResourceManager.ResourceUpdateDone(storeResource)) {
			RequestedUpdateWasDone(storeResource, true);
		} else {
			HNDebug.Log("[Store Scene] " + storeResource + " needs update");
		}
	}

	/// <summary>
	/// "this == null" uses Unity's overloaded equality, which is true once the scene object is
	/// destroyed, so a late callback does nothing. Callbacks for any other label are ignored.
	/// </summary>
	public void RequestedUpdateWasDone(string resName, bool success) {
		if (this == null) {
			return;
		}
		HNDebug.Log("[StoreScene] Resource '" + resName + "' has been downloaded");
		string storeResource = TutorialUtils.CurrentFixedStep == TutorialUtils.FINAL_STEP ? HNResourceDelegate.LABEL_BEFORE_STORE : HNResourceDelegate.LABEL_BEFORE_STORE_TUTORIAL;
		if (resName != storeResource) {
			return;
		}

		resourceUpdateDone = true;
		StartCoroutine(InitCharacter());
	}

	#endregion

	#region Events
	/// <summary>
	/// Only "PurchaseSucceeded" is handled, and only after the GUI is loaded. param must parse as
	/// an integer, which is shown as the new wampum total. The player's XP booster flag is also
	/// turned on.
	/// </summary>
	public void HandleProductsEvent(string methodName, string param)
	{
		HNDebug.Log("[Store Scene] ======HandleProductsEvent====" + methodName);
		if (methodName != "PurchaseSucceeded") {
			return;
		}

		if(transitionIsOver)
		{
			UserContext.instance.me.Xp_booster = true;
			outerViewController.UpdateMyData(FetchMyInfoWithForcedWampum(int.Parse(param)));
		}
	}

	public override void AddEventListener()
	{
		// Every listener added here is removed in RemoveEventListener, which unregisters before
		// calling the base.
		base.AddEventListener();
		Messenger.AddListener<string, string>(MessengerEventType.CHANGE_DRESS_EVENT, HandleChangeDressEvent);
		Messenger.AddListener<string, string>(MessengerEventType.SELECT_EVENT, HandleSelectEvent);
		Messenger.AddListener<string, string>(MessengerEventType.PRODUCTS_EVENT, HandleProductsEvent);
		Messenger.AddListener<string>(MessengerEventType.UPGRADE_INDIAN_ITEM_EVENT, OnUpgradeIndianItem);
	}

	public override void RemoveEventListener()
	{
		Messenger.RemoveListener<string, string>(MessengerEventType.PRODUCTS_EVENT, HandleProductsEvent);
		Messenger.RemoveListener<string, string>(MessengerEventType.SELECT_EVENT, HandleSelectEvent);
		Messenger.RemoveListener<string, string>(MessengerEventType.CHANGE_DRESS_EVENT, HandleChangeDressEvent);
		Messenger.RemoveListener<string>(MessengerEventType.UPGRADE_INDIAN_ITEM_EVENT, OnUpgradeIndianItem);
		base.RemoveEventListener();
	}

	public override void HandleUIEvent (string eventName) {
		// Handling runs as a coroutine so the short delays before category, item and index actions
		// do not block the frame.
		StartCoroutine(HandleStoreUIEvent(eventName));
	}

	/// <summary>
	/// Strips a leading digits-and-dash prefix, then dispatches by prefix. Any name left over is
	/// tried as a public parameterless method "On" + name, such as OnBackBtn or OnBuyBtn.
	/// isProcessingEvent marks an event in progress and is cleared after each branch.
	/// </summary>
	public IEnumerator HandleStoreUIEvent(string eventName) {
		if (isProcessingEvent) {
			yield return 0;
		}
		isProcessingEvent = true;

		// Example: "3-CategoryHair" becomes "CategoryHair". Names without a leading number stay
		// unchanged unless they start with "-".
		eventName = Regex.Replace(eventName, @"^\d*-", string.Empty);

		if (eventName.StartsWith("Category")) {
			// Example: "CategoryHair" yields "Hair", which is passed on as "hair".
			string categoryName = Regex.Split(eventName, "Category")[1];
			yield return new WaitForSeconds(0.2f);
			OnCategory(categoryName.ToLower());
			isProcessingEvent = false;
			yield return 0;
		}

		if (eventName.StartsWith("Item-")) {
			string itemSlug = Regex.Split(eventName, "Item-")[1];
			// Hair and beard event slugs carry a colour suffix, and only the first three
			// underscore parts are kept. Example: "hair_a_b_red" becomes "hair_a_b" before OnItem.
			if (itemSlug.Contains("hair") || itemSlug.Contains("beard")) {
				string[] tmpArray = itemSlug.Split('_');
				yield return new WaitForSeconds(0.2f);
				OnItem(tmpArray[0] + "_" + tmpArray[1] + "_" + tmpArray[2]);
			} else {
				yield return new WaitForSeconds(0.2f);
				OnItem(itemSlug);
			}
			isProcessingEvent = false;
			yield return 0;
		}

		if (eventName.StartsWith("Index")) {
			// The target page is the part after the first underscore. Example: "Index_gun-shop"
			// gives "gun-shop".
			string targetPage = Regex.Split(eventName, "_")[1];
			yield return new WaitForSeconds(0.2f);
			OnClickIndexButton(targetPage);
			isProcessingEvent = false;
			yield return 0;
		}

		if (eventName.StartsWith("Color-")) {
			string colorSlug = Regex.Split(eventName, "Color-")[1];
			OnColor(colorSlug);
		}

		// GetMethod with no binding flags finds only public methods, and Invoke with null
		// arguments fits only parameterless ones.
		MethodInfo mi = GetType().GetMethod("On" + eventName);
		if (mi != null) {
			mi.Invoke(this, null);
		}
		isProcessingEvent = false;
	}

	public override void HandleUIEventWithObject (string eventName, GameObject sender)
	{
		// Only "Lock" is acted on, after the same prefix stripping. Every other name is ignored.
		if (isProcessingEvent) {
			return;
		}
		isProcessingEvent = true;

		eventName = Regex.Replace(eventName, @"^\d*-", string.Empty);

		if (eventName == "Lock") {
			OnClickLockedIndexButton(sender);
			isProcessingEvent = false;
			return;
		}

		isProcessingEvent = false;
	}
	#endregion

	#region Index Page
	private void OnClickLockedIndexButton (GameObject lockObj)
	{
		// The lock object's parent name is split on "_" and its second part is the page, as in
		// "Index_gun-shop". The prompt appears only while that page is still locked, and its
		// callback re-enables the index buttons.
		string indexName = Regex.Split(lockObj.transform.parent.name, "_")[1];
		outerViewController.ResetIndexButtonColor();
		if (indexName == "gun-shop" && lockGunShop) {
            TutorialUtils.PromptLockedFeatureInStore(TutorialUtils.LOCKED_BUTTONS.GUN_SHOP_BUTTON, LockedStorePromptDialogCallback);
		} else if (indexName == "indian-trading-post" && lockIndianTrading) {
            TutorialUtils.PromptLockedFeatureInStore(TutorialUtils.LOCKED_BUTTONS.INDIAN_TRADING_BUTTON, LockedStorePromptDialogCallback);
		}
	}

    public void LockedStorePromptDialogCallback()
    {
        outerViewController.couldClickIndexButton = true;
    }

	/// <summary>
	/// "wampum" opens the purchase scene instead of a page. Any other target becomes the new link,
	/// and the GUI reloads with needClear true, which cancels any pending auto popup.
	/// </summary>
	private void OnClickIndexButton(string targetPage) {
		//- Use wampum button
		if (targetPage == "wampum") {
			OnGetMoreWampum();
			return;
		}

		needAutoPopup = false;
		storeItemLink = targetPage;
		InitGUI(true);
	}
	#endregion

	#region Message Handler
	public void HandleChangeDressEvent(string methodName, string param) {
		// Both messenger events name a public method of this scene that takes one string, such as
		// TryOn or TakeIt, and pass it the argument. Unknown names are ignored.
		InvokeMethod(methodName, param);
	}

	public void HandleSelectEvent(string methodName, string param) {
		InvokeMethod(methodName, param);
	}

	private void InvokeMethod(string methodName, string param) {
		MethodInfo mi = GetType().GetMethod(methodName);
		if (mi != null) {
			mi.Invoke(this, new object[] { param });
		}
	}
	#endregion

	#region on category generated
	/// <summary>
	/// Records which dressing change is still waiting for the avatar to finish generating pieces,
	/// so OnCategoryGenerated knows which follow-up step to take. Each handler returns the state to
	/// DEFAULT once its last expected piece appears.
	/// </summary>
	private enum BuyClothesStatus {
		DEFAULT,
		TRYING_ON,
		TAKING_OFF,
		DRESSING_IT,
		REVERTING,
	}

	/// <summary>
	/// Pieces removed during a try-on to make room, as category to slug. Revert puts them back, and
	/// DressItAndUpdateData drops them from the selected dressing.
	/// </summary>
	private Dictionary<string, string> destroyedConflictingCategories = new Dictionary<string, string>();
	/// <summary>
	/// Free pieces put on during a try-on to fill a gap, as category to slug. DressItAndUpdateData
	/// adds them to the selected dressing. Both maps are cleared after every commit, revert or
	/// take-off.
	/// </summary>
	private Dictionary<string, string> categoriesToAvoidBeingNaked = new Dictionary<string, string>();
	private BuyClothesStatus buyClothesStatus = BuyClothesStatus.DEFAULT;

	/// <summary>
	/// Called by the avatar dressing each time a category's piece is generated. Dispatch goes by
	/// the store category the user is browsing, and any other category resets the state.
	/// </summary>
	private void OnCategoryGenerated(string category, string element, GameObject go) {
		HNDebug.Log("[StoreScene OnCategoryGenerated] Category: " + category + ", Element: " + element);

		switch (outerViewController.SelectedCategory) {
			case "dress":
				OnCategoryGeneratedForDress(category, element);
				break;
			case "top":
				OnCategoryGeneratedForTop(category, element);
				break;
			case "bottom":
				OnCategoryGeneratedForBottom(category, element);
				break;
			case "stocking":
				OnCategoryGeneratedForStocking(category, element);
				break;
			default:
				buyClothesStatus = BuyClothesStatus.DEFAULT;
				break;
		}
	}

	/// <summary>
	/// Handles callbacks while the user browses dresses. Trying on a dress removes top and bottom
	/// and remembers their slugs. Reverting waits for top and bottom to be back, then removes the
	/// dress. Taking off commits the free top and bottom once both exist. Dressing it removes any
	/// top and bottom from avatar and selection once the dress appears.
	/// </summary>
	private void OnCategoryGeneratedForDress(string category, string element) {
		Hashtable freeFemaleDressing = GameUtils.GetFreeFemaleDressing();

		switch (buyClothesStatus) {
			case BuyClothesStatus.TRYING_ON:
				if (category == "dress") {
					foreach (string each in new string[] {"top", "bottom", }) {
						if (StoreCommon.selectedDressing.ContainsKey(each)) {
							destroyedConflictingCategories[each] = StoreCommon.selectedDressing[each].ToString();
							HNDebug.LogError("conflict: " + each);
						}
						storeCharacter.TakeOffDressingElement(each);
					}
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;

			case BuyClothesStatus.REVERTING:
				if ((category == "top" && storeCharacter.avatarDressing.categoryRenderers.ContainsKey("bottom")) ||
						(category == "bottom" && storeCharacter.avatarDressing.categoryRenderers.ContainsKey("top"))) {
					storeCharacter.TakeOffDressingElement("dress");
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;

			case BuyClothesStatus.TAKING_OFF:
				// This is true when the second of the two pieces arrives, since each check looks
				// for the other piece already rendered.
				if ((category == "top" && storeCharacter.avatarDressing.categoryRenderers.ContainsKey("bottom")) ||
						(category == "bottom" && storeCharacter.avatarDressing.categoryRenderers.ContainsKey("top"))) {
					StoreCommon.selectedDressing.Remove("dress");
					StoreCommon.selectedDressing["top"] = freeFemaleDressing["top"];
					StoreCommon.selectedDressing["bottom"] = freeFemaleDressing["bottom"];
					storeCharacter.TakeOffDressingElement("dress");
					outerViewController.UpdateSelectedItem();
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;

			case BuyClothesStatus.DRESSING_IT:
				if (category == "dress") {
					if (storeCharacter.avatarDressing.categoryRenderers.ContainsKey("top")) {
						StoreCommon.selectedDressing.Remove("top");
						storeCharacter.TakeOffDressingElement("top");
					}
					if (storeCharacter.avatarDressing.categoryRenderers.ContainsKey("bottom")) {
						StoreCommon.selectedDressing.Remove("bottom");
						storeCharacter.TakeOffDressingElement("bottom");
					}
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Trying on a top with no bottom present puts on the free bottom and records it. When that
	/// bottom arrives, the dress is removed and recorded as displaced. If a bottom is already
	/// present, no filler is needed and the state ends.
	/// </summary>
	private void OnCategoryGeneratedForTop(string category, string element) {
		Hashtable freeFemaleDressing = GameUtils.GetFreeFemaleDressing();

		switch (buyClothesStatus) {
			case BuyClothesStatus.TRYING_ON:
				if (category == "top") {
					if (!storeCharacter.avatarDressing.categoryRenderers.ContainsKey("bottom")) {
						storeCharacter.ToggleDressingElement((string)freeFemaleDressing["bottom"]);
						categoriesToAvoidBeingNaked["bottom"] = (string)freeFemaleDressing["bottom"];
					} else {
						buyClothesStatus = BuyClothesStatus.DEFAULT;
					}
				} else if (category == "bottom") {
					storeCharacter.TakeOffDressingElement("dress");
					destroyedConflictingCategories["dress"] = (string)StoreCommon.selectedDressing["dress"];
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;

			case BuyClothesStatus.REVERTING:
				if (category == "dress") {
					storeCharacter.TakeOffDressingElement("bottom");
					storeCharacter.TakeOffDressingElement("top");
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;

			case BuyClothesStatus.DRESSING_IT:
				// After DressItAndUpdateData puts on the free bottom for a dress wearer, the
				// arrival of that bottom removes the dress and selects the bottom.
				if (category == "bottom") {
					storeCharacter.TakeOffDressingElement("dress");
					StoreCommon.selectedDressing["bottom"] = element;
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Mirrors the top handler with top and bottom swapped. In addition, a bottom whose third
	/// underscore part starts with "long" removes any selected stocking and records it for Revert.
	/// </summary>
	private void OnCategoryGeneratedForBottom(string category, string element) {
		Hashtable freeFemaleDressing = GameUtils.GetFreeFemaleDressing();

		switch (buyClothesStatus) {
			case BuyClothesStatus.TRYING_ON:
				if (category == "bottom") {
					if (!storeCharacter.avatarDressing.categoryRenderers.ContainsKey("top")) {
						storeCharacter.ToggleDressingElement((string)freeFemaleDressing["top"]);
						categoriesToAvoidBeingNaked["top"] = (string)freeFemaleDressing["top"];
					} else {
						buyClothesStatus = BuyClothesStatus.DEFAULT;
					}

					// Example: "x_y_long1" splits into "x", "y", "long1", and the third part
					// starts with "long".
					if (element.Split('_')[2].StartsWith("long")) {
						if (StoreCommon.selectedDressing.ContainsKey("stocking")) {
							storeCharacter.TakeOffDressingElement("stocking");
							destroyedConflictingCategories["stocking"] = (string)StoreCommon.selectedDressing["stocking"];
						}
					}
				} else if (category == "top") {
					storeCharacter.TakeOffDressingElement("dress");
					destroyedConflictingCategories["dress"] = (string)StoreCommon.selectedDressing["dress"];
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;

			case BuyClothesStatus.REVERTING:
				if (category == "dress") {
					storeCharacter.TakeOffDressingElement("top");
					storeCharacter.TakeOffDressingElement("bottom");
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;

			case BuyClothesStatus.DRESSING_IT:
				if (category == "top") {
					storeCharacter.TakeOffDressingElement("dress");
					StoreCommon.selectedDressing["top"] = element;
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// TryOn swaps a long bottom for the free bottom before adding a stocking. When that bottom is
	/// generated, the stocking shown in the popup is put on, animated if possible, and the
	/// stocking's own arrival ends the try-on. Reverting ends on the next generated piece.
	/// </summary>
	private void OnCategoryGeneratedForStocking(string category, string element) {
		switch (buyClothesStatus) {
			case BuyClothesStatus.TRYING_ON:
				if (category == "bottom") {
					if (!storeCharacter.ToggleDressingElementWhilePlayingAnimation("stocking", popupController.Slug, true)) {
						storeCharacter.ToggleDressingElement(popupController.Slug);
					}
				} else if (category == "stocking") {
					buyClothesStatus = BuyClothesStatus.DEFAULT;
				}
				break;

			case BuyClothesStatus.REVERTING:
				buyClothesStatus = BuyClothesStatus.DEFAULT;
				break;

			default:
				break;
		}
	}

	#endregion

	#region Detail Page

	/// <summary>
	/// Used when the popup needs no further interaction: an item already owned up to its maximum is
	/// dressed and the popup closes.
	/// </summary>
	private void DressItAndClosePopup(string slug) {
		DressItAndUpdateData(slug);
		popupController.Hide();
	}

	/// <summary>
	/// Called after a successful non-weapon purchase, so the popup is refreshed instead of closed.
	/// </summary>
	private void DressIt(string slug) {
		DressItAndUpdateData(slug);
		popupController.UpdateDataAfterBuy(slug, outerViewController.OnlyOne, true);
	}

	/// <summary>
	/// Commits an item as worn. It plays the buy/use sound, adds the colour suffix for coloured
	/// hair and any beard, and handles "nothing" items by taking off the current category. It then
	/// toggles the weapon or dressing, records it in StoreCommon.selectedDressing, applies the
	/// try-on bookkeeping and refreshes the selected-item highlight.
	/// </summary>
	private void DressItAndUpdateData(string slug) {
		AudioController.PlaySoundClip(buyOrUseSound, gameObject, true);

		string dressingCategory = GameUtils.GetDressingCategory(slug);

		if (((dressingCategory == "hair") && (!slug.Contains(UserContext.instance.KEY_WORD_NO_COLOR)))
			|| (dressingCategory == "beard")) {
			// Example: a beard slug with colour "red" selected becomes slug + "_red".
			slug = slug + "_" + outerViewController.SelectedColor;
		}

		if (slug.Contains(UserContext.instance.KEY_WORD_NO_MESH)) {		//- If player wears "nothing"
			string dressingCategoryForTakeOff = CalculateCurrentDressingCategory();
			TakeOff(dressingCategoryForTakeOff);
		}

		if (dressingCategory == "weapon") {	//- If do weapon
			StoreCommon.selectedDressing[dressingCategory] = slug;
			storeCharacter.ToggleWeapon(slug);
		} else if (dressingCategory != string.Empty) {	//- If do dressing
			// When the player wears a dress and picks a top or bottom, the free opposite piece is
			// put on and the dress dropped from the selection. DRESSING_IT lets the category
			// callbacks remove the dress once the new piece appears.
			if (storeCharacter.avatarDressing.categoryRenderers.ContainsKey("dress")) {
				if (dressingCategory == "top" || dressingCategory == "bottom") {
					buyClothesStatus = BuyClothesStatus.DRESSING_IT;
					storeCharacter.ToggleDressingElement((string)GameUtils.GetFreeFemaleDressing()[dressingCategory == "top" ? "bottom" : "top"]);
					StoreCommon.selectedDressing.Remove("dress");
				}
			}
			// An owned slug is re-applied only when it differs from the selection. A slug not yet
			// in the player's dress list is always toggled on.
			if (UserContext.instance.me.DressDict.ContainsValue(slug)) {
				if (StoreCommon.selectedDressing[dressingCategory] as string != slug) {
					if (dressingCategory == "dress") buyClothesStatus = BuyClothesStatus.DRESSING_IT;
					// When the animated toggle cannot run, the item is toggled directly. The
					// confirm animation plays either way.
					if (!storeCharacter.ToggleDressingElementWhilePlayingAnimation(dressingCategory, slug, false)) {
						storeCharacter.ToggleDressingElement(slug);
						storeCharacter.PlayConfirmDressingAnimation();
					} else {
						storeCharacter.PlayConfirmDressingAnimation();
					}
				}
			} else {
				if (dressingCategory == "dress") buyClothesStatus = BuyClothesStatus.DRESSING_IT;
				storeCharacter.ToggleDressingElement(slug);
				storeCharacter.PlayConfirmDressingAnimation();
			}

			StoreCommon.selectedDressing[dressingCategory] = slug;
		}

		// Pieces displaced during the try-on are removed from the selection and fillers are added,
		// so the selection matches what the avatar shows.
		foreach (string each in destroyedConflictingCategories.Keys) {
			StoreCommon.selectedDressing.Remove(each);
		}
		foreach (string each in categoriesToAvoidBeingNaked.Keys) {
			StoreCommon.selectedDressing[each] = categoriesToAvoidBeingNaked[each];
		}
		destroyedConflictingCategories.Clear();
		categoriesToAvoidBeingNaked.Clear();

		outerViewController.UpdateSelectedItem();
	}


	/// <summary>
	/// Previews an item without changing the selected dressing, apart from the try-on bookkeeping
	/// maps, and always returns true. Weapons are swapped directly. Dressing items change only when
	/// they differ from the current selection, and TRYING_ON lets the category callbacks finish the
	/// change.
	/// </summary>
	public bool TryOn(string slug) {
		HNDebug.Log("TryOn " + slug);
		string dressingCategory = GameUtils.GetDressingCategory(slug);

		if (((dressingCategory == "hair") && (!slug.Contains(UserContext.instance.KEY_WORD_NO_COLOR)))
			|| (dressingCategory == "beard")) {
			slug = slug + "_" + outerViewController.SelectedColor;
		}

		if (slug.Contains(UserContext.instance.KEY_WORD_NO_MESH)) {		//- If player wears "nothing"
			string dressingCategoryForTakeOff = CalculateCurrentDressingCategory();
			// Passing false leaves the selected dressing untouched, so Revert can restore it.
			TakeOff(dressingCategoryForTakeOff, false); 
		}
		
		if (dressingCategory == "weapon") {	//- If do weapon
			storeCharacter.ToggleWeapon(slug);
		} else if (dressingCategory != string.Empty) {	//- If do dressing
			if (StoreCommon.selectedDressing[dressingCategory] as string != slug) {
				buyClothesStatus = BuyClothesStatus.TRYING_ON;

				// For a stocking over a long bottom, the free bottom replaces the long one, which
				// is recorded for Revert, and the free one is recorded for commit. The stocking
				// itself goes on later, when the free bottom is generated.
				if (dressingCategory == "stocking" &&
					StoreCommon.selectedDressing.ContainsKey("bottom") &&
					(StoreCommon.selectedDressing["bottom"] as string).Split('_')[2].StartsWith("long")) {
					storeCharacter.ToggleDressingElement(GameUtils.GetFreeFemaleDressing()["bottom"].ToString());
					destroyedConflictingCategories["bottom"] = StoreCommon.selectedDressing["bottom"].ToString();
					categoriesToAvoidBeingNaked["bottom"] = GameUtils.GetFreeFemaleDressing()["bottom"].ToString();
				}
				else if (noAnimForExpress) {
					storeCharacter.ToggleDressingElement(slug);
					noAnimForExpress = false;
				}
				else if (!storeCharacter.ToggleDressingElementWhilePlayingAnimation(dressingCategory, slug, true)) {
					storeCharacter.ToggleDressingElement(slug);
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Undoes a try-on for the slug's category. It restores the selected weapon or dressing, or
	/// takes the preview off, then re-applies any displaced pieces. When the category had nothing
	/// selected but pieces were displaced, REVERTING lets the category callbacks remove fillers
	/// once the restored pieces appear. Always returns true.
	/// </summary>
	private bool Revert(string slug) {
		string dressingCategory = GameUtils.GetDressingCategory(slug);

		if (dressingCategory == "weapon") {
			if (slug != StoreCommon.selectedDressing[dressingCategory].ToString()) {
				storeCharacter.ToggleWeapon(StoreCommon.selectedDressing[dressingCategory].ToString());
			}
		} else if (dressingCategory != string.Empty) {
			if (StoreCommon.selectedDressing.ContainsKey(dressingCategory)) {
				if (slug != StoreCommon.selectedDressing[dressingCategory].ToString()) {
					// A selected "nothing" item is restored by taking the category off again
					// without touching the selection.
					if (StoreCommon.selectedDressing[dressingCategory].ToString().Contains(UserContext.instance.KEY_WORD_NO_MESH)) {
						TakeOff(dressingCategory, false);
					} else {
						storeCharacter.ToggleDressingElement(StoreCommon.selectedDressing[dressingCategory].ToString());
					}
				}
			} else if (new string[] { "dress", "top", "bottom", "stocking" }.Contains(dressingCategory) && destroyedConflictingCategories.Count > 0) {
				buyClothesStatus = BuyClothesStatus.REVERTING;
				if (dressingCategory == "stocking") {
					storeCharacter.TakeOffDressingElement(dressingCategory);
				}
			} else {
				storeCharacter.TakeOffDressingElement(dressingCategory);
			}

			foreach (string each in destroyedConflictingCategories.Keys) {
				storeCharacter.ToggleDressingElement(destroyedConflictingCategories[each]);
			}
		}
		destroyedConflictingCategories.Clear();
		categoriesToAvoidBeingNaked.Clear();
		return true;
	}

	/// <summary>
	/// For a dress, nothing is removed yet: the free top and bottom go on, and TAKING_OFF lets
	/// OnCategoryGeneratedForDress update the selection once both exist. Other categories are
	/// removed from the avatar and, if updateSelected, from the selection. An empty or unselected
	/// category changes nothing, but both try-on maps are always cleared. Returns true.
	/// </summary>
	public bool TakeOff(string category, bool updateSelected = true) {
		if (!string.IsNullOrEmpty(category) && StoreCommon.selectedDressing.ContainsKey(category)) {
			if (category == "dress") {
				buyClothesStatus = BuyClothesStatus.TAKING_OFF;
				Hashtable freeFemaleDressing = GameUtils.GetFreeFemaleDressing();
				storeCharacter.ToggleDressingElement(freeFemaleDressing["top"].ToString());
				storeCharacter.ToggleDressingElement(freeFemaleDressing["bottom"].ToString());
			} else {
				if (updateSelected) {
					StoreCommon.selectedDressing.Remove(category);
				}
				storeCharacter.TakeOffDressingElement(category);
				outerViewController.UpdateSelectedItem();
			}
		}

		destroyedConflictingCategories.Clear();
		categoriesToAvoidBeingNaked.Clear();
		return true;
	}
	
	/// <summary>
	/// Buys the item if the player owns fewer than its maximum, otherwise dresses it and closes the
	/// popup. Returns false after an alert when the item is unknown or money is short. Returns true
	/// once a request is sent or the item is dressed.
	/// </summary>
	public bool TakeIt(string slug) {
		HNDebug.Log("TakeIt: " + slug);
		if (ItemConfigManager.GetItemConfig(slug) == null) {
			AlertDialogModule.Alert(null, HNStrings.Get (HNString.ITEM_UNAVAILABLE), null);
			return false;
		}

		TItemBase itemBase = ItemConfigManager.GetItemBaseConfig(slug);
		TPlayerItem playerItem = UserContext.instance.GetPlayerItem(slug);

		// Wampum is checked before silver, and either check can stop the purchase.
		if (playerItem == null || playerItem.Owned_qty < itemBase.Max_owned_qty) {
			if (itemBase.Wampum > 0 && UserContext.instance.me.Wampum < itemBase.Wampum) {
				AlertForNotEnoughWampum();
				return false;
			}

			if (itemBase.Price > 0 && UserContext.instance.me.Money < itemBase.Price) {
				bool enableStreamlinePurchases = AppController.instance.GetBoolConfig("enableStreamlinePurchases");
				if (enableStreamlinePurchases) {
					AlertForStreamlinePurchase(slug, itemBase.Price, TransType.ItemTransaction);
				} else {
					AlertForNotEnoughSilver();
				}
				return false;
			}

			// Example: an item with a maximum of 5 already owned twice is a fast buy, so quantity
			// and money update locally at once and no waiting state is shown. A first purchase or
			// a single-copy item waits for the server reply.
			bool isFastBuy = itemBase.Max_owned_qty > 1 && playerItem != null && playerItem.Owned_qty > 0;
			if (isFastBuy) {
				FastBuy(slug, itemBase.Price, itemBase.Wampum);
			}
			SendItemTransactionMessage(slug, isStreamline: false, isFastBuy: isFastBuy);
		} else {
			DressItAndClosePopup(slug);
		}

		return true;
	}

	/// <summary>
	/// Tells the streamline callback which request to send once wampum covers the missing silver.
	/// </summary>
	private enum TransType
	{
		ItemTransaction = 0,
		MasterItem,
		LevelUpItem,
	}

	/// <summary>
	/// Offers to cover the shortfall with wampum. Example: price 500 with 320 silver gives 180
	/// missing, which GameUtils.GetSilverToWampumExchangeRate converts to wampum. The amounts and
	/// transType ride along in the dialog context.
	/// </summary>
	private void AlertForStreamlinePurchase(string slug, int silverPrice, TransType transType) {
		int curSilver = UserContext.instance.me.Money;
		int missingSilver = silverPrice - curSilver;
		int curRequiredWampum = GameUtils.GetSilverToWampumExchangeRate(missingSilver);
		int requiredWampumToBuyItem = curRequiredWampum;

		var dialogInfo = new TDialog();
		dialogInfo.Button_layout = TDIALOG_STYLE.ONE_BUTTON;
		var actionFormat = HNStrings.Get("STREAMLINE_PURCHASE_NO_ENOUGH_SILVER_MSG_FORMAT");
		dialogInfo.Title = string.Format(actionFormat, missingSilver);
		dialogInfo.Yes_btn = HNStrings.Get("NO_ENOUGH_SILVER_YES_BTN");
		dialogInfo.No_btn = HNStrings.Get("NO_ENOUGH_SILVER_NO_BTN");
		dialogInfo.Slug = AlertDialogModule.BUY_SILVER_ITEM_USING_WAMPUM_SLUG;

		var context = new Hashtable();
		context.Add("itemSlug", slug);
		context.Add("availableSilver", curSilver);
		context.Add("missingSilver", missingSilver);
		context.Add("requiredWampum", requiredWampumToBuyItem);
		context.Add("transType", transType);

		AlertDialogModule.Alert(dialogInfo, context, StreamlinePurchasePopupCallback, false);
	}

	/// <summary>
	/// Runs when the streamline dialog closes. The "no" button, a bad context or non-positive
	/// amounts end it. Wampum is checked again because it may have changed while the dialog was
	/// open. The change_gender item goes through its confirmation dialog instead of a direct
	/// request.
	/// </summary>
	private void StreamlinePurchasePopupCallback(string buttonIdentifier, string inputText, object context) {
		if (buttonIdentifier == HNStrings.Get("NO_ENOUGH_SILVER_NO_BTN")) {
			return;
		}

		var dict = context as Hashtable;
		if (dict == null) {
			HNDebug.LogError("Wrong type of context is passed for streamline purchase! Context: " + context);
			return;
		}

		string slug = dict["itemSlug"] as string;
		if (string.IsNullOrEmpty(slug)) {
			HNDebug.LogError("No item slug to do streamline purchase!");
			return;
		}

		var silverQty = System.Convert.ToInt32(dict["availableSilver"]);
		var missingSilver = System.Convert.ToInt32(dict["missingSilver"]);
		var wampumQty = System.Convert.ToInt32(dict["requiredWampum"]);
		if (wampumQty <= 0 || missingSilver <= 0) {
			HNDebug.LogError("Wrong silver or wampum amount for streamline purchase!");
			return;
		}

		if (UserContext.instance.me.Wampum < wampumQty) {
			AlertForNotEnoughWampum();
			return;
		}

		var transType = (TransType)dict["transType"];
		if (transType == TransType.ItemTransaction) {
			var itemBase = ItemConfigManager.GetItemBaseConfig(slug);
			if (itemBase.Slug == "change_gender") {
				ShowChangeGenderDialog(isStreamline: true);
				return;
			}
			var playerItem = UserContext.instance.GetPlayerItem(slug);
			bool isFastBuy = itemBase.Max_owned_qty > 1 && playerItem != null && playerItem.Owned_qty > 0;
			if (isFastBuy) {
				// The fast-buy path subtracts all the silver the player had plus the wampum, since
				// the wampum covers what the silver lacked. Example: 320 silver becomes 0.
				FastBuy(slug, silverQty, wampumQty);
			}
			SendItemTransactionMessage(slug, isStreamline: true, isFastBuy: isFastBuy);
		} else if (transType == TransType.MasterItem) {
			SendMasterItemMessage(slug, isStreamline: true);
		} else if (transType == TransType.LevelUpItem) {
			SendLevelUpItemMessage(slug, isStreamline: true);
		}
	}

	private void SendItemTransactionMessage(string slug, bool isStreamline, bool isFastBuy) {
		//- Send request to server
		if (!isFastBuy) {
			BeginWaitingForServerResponse(slug);
		}

		ItemTransactionMessage request = new ItemTransactionMessage();
		request.Slug = slug;
		request.Qty = 1;
		request.Is_streamline = isStreamline;
		request.Item_version = ItemConfigManager.Version;
		SocketsManager.instance.Send(request);
		HNDebug.Log("Send ItemTransactionMessage: " + request);
	}

	private void SendMasterItemMessage(string slug, bool isStreamline) {
		// Master and level-up requests always wait for a response.
		BeginWaitingForServerResponse(slug);

		MasterItemMessage message = new MasterItemMessage();
		message.Item_slug = slug;
		message.Item_version = ItemConfigManager.Version;
		message.Is_streamline = isStreamline;
		SocketsManager.instance.Send(message);
		HNDebug.Log("Send MasterItemMessage: " + message);
	}

	private void SendLevelUpItemMessage(string slug, bool isStreamline) {
		BeginWaitingForServerResponse(slug);

		LevelUpItemMessage message = new LevelUpItemMessage();
		message.Item_slug = slug;
		message.Item_version = ItemConfigManager.Version;
		message.Is_streamline = isStreamline;
		SocketsManager.instance.Send(message);
		HNDebug.Log("Send LevelUpItemMessage: " + message);
	}

	private void AlertForNotEnoughWampum() {
		AlertDialogModule.Alert(new TDialog{Button_layout = TDIALOG_STYLE.TWO_BUTTONS,
				Desc = HNStrings.Get("NO_ENOUGH_WAMPUM_MSG"),
				Yes_btn = HNStrings.Get("NO_ENOUGH_WAMPUM_YES_BTN"),
				No_btn = HNStrings.Get("NO_ENOUGH_WAMPUM_NO_BTN"),
				Yes_action = HNStrings.Get("NO_ENOUGH_WAMPUM_YES_ACTION"),});
	}

	private void AlertForNotEnoughSilver() {
		AlertDialogModule.Alert(new TDialog{Button_layout = TDIALOG_STYLE.ONE_BUTTON,
				Desc = HNStrings.Get("NO_ENOUGH_SILVER_MSG")});
	}

	private void AlertForUnknownErrorMsg(int code) {
		string title = HNStrings.Get("UnknownErrorTitle");
		string descFormat = HNStrings.Get("UnknownErrorMsgFormat");
		string desc = string.Format(descFormat, code);
		AlertDialogModule.Alert(title, desc, HNStrings.Get("OK"));
	}

	/// <summary>
	/// Local prediction for a fast buy: it adds one to the owned quantity, flashes the new count,
	/// subtracts the given silver and wampum, then refreshes the header and the item's quantity
	/// label.
	/// </summary>
	private void FastBuy(string slug, int silverDelta, int wampumDelta) {
		int newQty = UserContext.instance.IncreasePlayerItemQty(slug, 1);
		popupController.FlashQtyLabel(newQty);

		UserContext.instance.me.Money -= silverDelta;
		UserContext.instance.me.Wampum -= wampumDelta;
		outerViewController.UpdateMyData(FetchMyInfo());
		outerViewController.UpdateItemQty(slug);
	}
	
	/// <summary>
	/// Sends the dressing only if it changed, and asks for player items only after a transaction,
	/// then loads the saloon. Always returns true.
	/// </summary>
	bool Exit()
	{
		SaloonScene.needPlayGuitarSound = false;

		if (StoreCommon.HasSelectedDressingChanged()) {
			HNMessageHandler.instance.SendChangeDressingMessage(StoreCommon.selectedDressing);
		}
		if (hadTransaction) {
			GetPlayerItemsMessage message = new GetPlayerItemsMessage();
			SocketsManager.instance.Send(message);
		}

		GoToSaloon();
		return true;
	}

	/// <summary>
	/// Unblocks the scene and hides the camera and avatar before loading PreSaloonScene. Open turns
	/// reduceUpdateFrequcy off again when the store is entered.
	/// </summary>
	private void GoToSaloon() {
		this.Unblock(false);
		mainCamera.camera.enabled = false;
		storeCharacter.gameObject.SetActive(false);
		AvatarAssetManager.Instance.reduceUpdateFrequcy = true;
		HNSceneManager.instance.LoadLevel("PreSaloonScene");
	}
	#endregion

	#region Change Gender
	/// <summary>
	/// Started by a successful change_gender purchase. It flips the player's gender, spawns the
	/// matching particle effect near the avatar, keeps the current avatar in oldStoreCharacter and
	/// builds a new one. After half the effect duration, showAvatar is reset so that Update places
	/// the new avatar and calls EndChangeGender.
	/// </summary>
	private IEnumerator BeginChangeGender() {
		UserContext.instance.me.Is_female = !UserContext.instance.me.Is_female;
		changeGenderEffect = Instantiate(Resources.Load(UserContext.instance.me.Is_female ? "GenderChange/GenderChangeToFemale" : "GenderChange/GenderChangeToMale"),
			storeCharacter.transform.position, Quaternion.Euler(270.0f, 357.4f, 0.0f)) as GameObject;
		changeGenderEffect.transform.position += new Vector3(-0.6863499f, 0.0f, -7.129301f);

		oldStoreCharacter = storeCharacter;
		yield return StartCoroutine(InitCharacter());

		yield return new WaitForSeconds(CHANGE_GENDER_PARTICLE_DURATION / 2.0f);
		showAvatar = false;
	}

	/// <summary>
	/// Destroys the old avatar, stops the particles, and removes the effect after the other half of
	/// the duration. With no change in progress it does nothing.
	/// </summary>
	private IEnumerator EndChangeGender() {
		if (oldStoreCharacter) {
			oldStoreCharacter.DestroyCharacter();
			oldStoreCharacter = null;
		}

		if (changeGenderEffect) {
			changeGenderEffect.GetComponent<ParticleSystem>().Stop();
			yield return new WaitForSeconds(CHANGE_GENDER_PARTICLE_DURATION / 2.0f);
			DestroyChangeGenderEffect();
		}
	}

	/// <summary>
	/// Also called from OnDestroy, so a change interrupted by leaving the scene still cleans up
	/// both objects.
	/// </summary>
	private void DestroyChangeGenderEffect() {
		if (oldStoreCharacter) {
			oldStoreCharacter.DestroyCharacter();
			oldStoreCharacter = null;
		}

		if (changeGenderEffect) {
			Destroy(changeGenderEffect);
			changeGenderEffect = null;
		}
	}
	#endregion

	#region on GUI event

	/// <summary>
	/// Back is handled in order: exit if resources never finished, close an open item popup (which
	/// reverts any try-on), exit from the index page, otherwise return to the index.
	/// </summary>
	public void OnBackBtn() {
		if (!resourceUpdateDone) {
			Exit();
		} else if (popupController.IsShowing) {
			OnCloseDetailBtn();
		} else if (outerViewController.IsInIndexPage) {
			Exit();
		} else {
			outerViewController.ReturnToIndexPage();
		}
	}

	#endregion

	#region on GUI Event Category
	public void OnGetMoreWampum() {
		PurchaseScene.Open(false);
	}

	/// <summary>
	/// Ignores the current category and clicks while the view is loading. The first category chosen
	/// while an auto popup is pending unblocks CheckReadyToAutoPopup. The preselected colour comes
	/// from the currently worn item when the category uses colours.
	/// </summary>
	public void OnCategory(string categoryName) {
		if (categoryName == outerViewController.SelectedCategory) {
			return;
		}

		if (outerViewController.IsLoading) {
			return;
		}

		if (needAutoPopup && !categorySelected) {
			categorySelected = true;
		}

		StoreCategoryInfo storeCategoryInfo = genderFreePageInfo.GetCategoryInfo(categoryName);
		if (storeCategoryInfo == null ) {
			HNDebug.LogError(string.Format("Cannot find category info '{0}' in page '{1}'", categoryName, genderFreePageInfo.name));
			return;
		}

		StartCoroutine(outerViewController.SelectCategory(new Hashtable()
			{
				{"pageName", genderFreePageInfo.name},
				{"categoryName", categoryName},
				{"colorInfos", storeCategoryInfo.colors},
				{"selectedColorSlug", GetSelectedColorSlug(categoryName, storeCategoryInfo.needColors)},
				{"itemInfos", storeCategoryInfo.items},
			}));
	}

	/// <summary>
	/// Example: a worn "x_y_z_brown" yields "brown". Returns empty when nothing is worn in that
	/// category or colours are not used.
	/// </summary>
	private static string GetSelectedColorSlug(string categoryName, bool needColors) {
		if (StoreCommon.selectedDressing.ContainsKey (categoryName) && needColors) {
			return (StoreCommon.selectedDressing[categoryName] as string).Split('_').Last();
		}
		return string.Empty;
	}
	#endregion

	#region on GUI Event Item
	private void PopupLockedItemAlert(string itemTitle, int level) {
		AlertDialogModule.Alert(null, string.Format(HNStrings.Get("LEVEL_ERROR_FORMAT"), level, itemTitle), null);
	}

	/// <summary>
	/// Opens the detail popup for an item in the selected category, unless the view is loading or
	/// the item is locked, which shows a level alert instead. An empty slug with level 0, outside
	/// the weapon category and the general store, is the "none" entry and takes the category off.
	/// </summary>
	public void OnItem(string itemSlug) {
		StoreItemInfo storeItemInfo = genderFreePageInfo.GetCategoryInfo(outerViewController.SelectedCategory).GetItemInfo(itemSlug);
		if (storeItemInfo == null) {
			return;
		}

		if (outerViewController.IsLoading) {
			return;
		}

		string dressingCategoryForPopupUI = CalculateCurrentDressingCategory();
		int requiredLevel = CalculateItemRequiredLevel(itemSlug);
		if (outerViewController.ItemIsLocked(itemSlug)) {
			PopupLockedItemAlert(storeItemInfo.title, requiredLevel);
			return;
		}

		if (requiredLevel == 0 && string.IsNullOrEmpty(itemSlug) && dressingCategoryForPopupUI != "weapon" && genderFreePageInfo.name != "general-store") {
			TakeOff(dressingCategoryForPopupUI);
			return;
		}

		// change_gender never gets a 3D displayer. Other items get one only when they have popup
		// model attributes, and its placeholder height is then passed along.
		bool isItemPlayerWearing = IsPlayerWearing(dressingCategoryForPopupUI, itemSlug);
		bool hasPopupModelAttrs = storeItemInfo.popupModelAttrs != null;

		Store3DItemDisplayer itemDisplayer = null;

		if (hasPopupModelAttrs && itemSlug != "change_gender") {
			itemDisplayer = Init3DItemDisplayer(dressingCategoryForPopupUI, storeItemInfo);
		}

		Hashtable showDetailPageData = new Hashtable()
		{
			{"itemInfo", storeItemInfo},
			{"dressingCategory", dressingCategoryForPopupUI},
			{"wearing", isItemPlayerWearing},
			{"itemDisplayer", itemDisplayer},
		};

		if (itemDisplayer) {
			showDetailPageData["placeHolderSize"] = storeItemInfo.popupModelAttrs.placeHolderHeight;
		}

		outerViewController.ShowItemDetail(showDetailPageData);
	}

	/// <summary>
	/// Loads the displayer prefab, copies the item's model settings, and adds the colour suffix the
	/// same way DressItAndUpdateData does. The avatar is linked only for dressing categories, not
	/// for weapons or pages without a category.
	/// </summary>
	private Store3DItemDisplayer Init3DItemDisplayer(string dressingCategory, StoreItemInfo itemInfo) {
		GameObject go = Instantiate(Resources.Load("Store/Store3DItemDisplayer")) as GameObject;

		Store3DItemDisplayer displayer = go.GetComponent<Store3DItemDisplayer>();
		displayer.dressingCategory = dressingCategory;
		displayer.modelScaleFactor = itemInfo.popupModelAttrs.modelScaleFactor;
		displayer.needHairStand = itemInfo.popupModelAttrs.needHairStand;
		displayer.isFemale = UserContext.instance.me.Is_female;
		displayer.popupController = popupController;
		displayer.slug = ((dressingCategory == "hair") && (!itemInfo.slug.Contains(UserContext.instance.KEY_WORD_NO_COLOR))) ||
			(dressingCategory == "beard") ? itemInfo.slug + "_" + outerViewController.SelectedColor : itemInfo.slug;
		displayer.needDoubleSidedShader = itemInfo.popupModelAttrs.needDoubleSidedShader;

		if (!string.IsNullOrEmpty(dressingCategory) && dressingCategory != "weapon") {
			displayer.storeCharacter = storeCharacter;
		}
		return displayer;
	}

	/// <summary>
	/// An item missing from the selection counts as worn only if it is a "nothing" item. Hair and
	/// beard compare by prefix because the selected slug carries a colour suffix, and everything
	/// else must match exactly.
	/// </summary>
	private bool IsPlayerWearing(string dressingCategory, string itemSlug) {
		if (dressingCategory == null) return false;

		if (!StoreCommon.selectedDressing.Contains(dressingCategory)) {
			if (itemSlug.Contains(UserContext.instance.KEY_WORD_NO_MESH)) {
				return true;
			}
			return false;
		}

		if ((dressingCategory == "beard") || (dressingCategory == "hair")) {
			return (StoreCommon.selectedDressing[dressingCategory] as string).StartsWith(itemSlug);
		}
		return StoreCommon.selectedDressing[dressingCategory].ToString() == itemSlug;
	}

	/// <summary>
	/// Only western-wear and barber-shop map store categories to dressing categories. gun-shop
	/// always means weapon, and every other page returns null.
	/// </summary>
	private string CalculateCurrentDressingCategory() {
		if (genderFreePageInfo.name == "western-wear" || genderFreePageInfo.name == "barber-shop") {
			return outerViewController.SelectedCategory;
		}

		if (genderFreePageInfo.name == "gun-shop") {
			return "weapon";
		}

		return null;
	}

	/// <summary>
	/// Returns -1 when the item has no config, 0 for an empty slug without config, and the
	/// configured level otherwise.
	/// </summary>
	private static int CalculateItemRequiredLevel(string slug) {
		int requiredLevel = -1;
		if (slug == string.Empty) requiredLevel = 0;

		TItemBase itemBase = ItemConfigManager.GetItemBaseConfig(slug);
		if (itemBase != null) {
			requiredLevel = itemBase.Required_level;
		}

		return requiredLevel;
	}
	#endregion

	#region on GUI Event Color
	public void OnColor(string colorSlug) {
		// Re-selecting the current colour and clicks during loading are ignored.
		if (colorSlug == outerViewController.SelectedColor) {
			return;
		}

		if (outerViewController.IsLoading) {
			return;
		}

		outerViewController.SelectColor(colorSlug);
	}
	#endregion

	#region on GUI Event Detail
	public void OnCloseDetailBtn() {
		// Closing the popup undoes any try-on of the shown item.
		Revert(popupController.Slug);
		popupController.Hide();
	}

	/// <summary>
	/// Handles special slugs first. "bounty_hunter" opens the purchase scene. "change_username" and
	/// "change_gender" need enough wampum and show a dialog, and change_gender also checks silver,
	/// offering streamline or an alert. Every other item goes through TakeIt.
	/// </summary>
	public void OnBuyBtn() {
		if (!string.IsNullOrEmpty(popupController.Slug)) {
			if (popupController.Slug == "bounty_hunter") {
				PurchaseScene.Open(false);
				return;
			}

			TItemBase itemBase = ItemConfigManager.GetItemBaseConfig(popupController.Slug);
			if (itemBase == null) {
				AlertDialogModule.Alert(null, HNStrings.Get (HNString.ITEM_UNAVAILABLE), null);
				return;
			}

			if (popupController.Slug == "change_username" || popupController.Slug == "change_gender") {
				if (itemBase.Wampum > UserContext.instance.me.Wampum) {
					AlertForNotEnoughWampum();
					return;
				}

				if (itemBase.Slug == "change_username") {
					ShowChangeUsernameDialog();
				} else if (itemBase.Slug == "change_gender") {
					if (itemBase.Price > UserContext.instance.me.Money) {
						bool enableStreamlinePurchases = AppController.instance.GetBoolConfig("enableStreamlinePurchases");
						if (enableStreamlinePurchases) {
							AlertForStreamlinePurchase(itemBase.Slug, itemBase.Price, TransType.ItemTransaction);
						} else {
							AlertForNotEnoughSilver();
						}
						return;
					}

					ShowChangeGenderDialog(isStreamline: false);
				}

				return;
			}

			TakeIt(itemBase.Slug);
		}
	}
	
	/// <summary>
	/// Prices the missing mastery points at the wampum rate if it is above zero, otherwise at the
	/// silver rate, rounded up. Example: 0.5 wampum per point and 7 missing points give ceil(3.5) =
	/// 4. A shortfall alerts or offers streamline; otherwise a confirmation dialog leads to
	/// SendMasterMessageCallback.
	/// </summary>
	public void OnMasterBtn()
	{
		string slug = popupController.Slug;
		int requiredMasteryPoint = UserContext.instance.GetPlayerRequiredMasteryPoint(slug);
		if (requiredMasteryPoint < 0) {
			HNDebug.LogError("Cannot master the weapon! Slug: " + slug);
			return;
		}

		TPlayerItem playerItem = UserContext.instance.GetPlayerItem(slug);
		if (playerItem == null) return;

		int needUpdatedMasteryPoint = requiredMasteryPoint - playerItem.Mastery_point;

		int wampumNeeded = 0;
		int silverNeeded = 0;

		ItemSettings itemSettings = ItemConfigManager.itemSettings;
		if (itemSettings.Wampum_per_mastery_point > 0) {
			wampumNeeded = Mathf.CeilToInt((float)itemSettings.Wampum_per_mastery_point * needUpdatedMasteryPoint);
		} else if (itemSettings.Money_per_mastery_point > 0) {
			silverNeeded = Mathf.CeilToInt((float)itemSettings.Money_per_mastery_point * needUpdatedMasteryPoint);
		}

		if (wampumNeeded > 0 && UserContext.instance.me.Wampum < wampumNeeded) {
			AlertForNotEnoughWampum();
			return;
		}

		if (silverNeeded > 0 && UserContext.instance.me.Money < silverNeeded) {
			bool enableStreamlinePurchases = AppController.instance.GetBoolConfig("enableStreamlinePurchases");
			if (enableStreamlinePurchases) {
				AlertForStreamlinePurchase(slug, silverNeeded, TransType.MasterItem);
			} else {
				AlertForNotEnoughSilver();
			}
			return;
		}

		var consumeWampumFormat = HNStrings.Get("CONSUME_WAMPUM_CONFIRMATION");
		var consumeWampumMessage = string.Format(consumeWampumFormat, wampumNeeded.ToString());
		AlertDialogModule.Alert(string.Empty, consumeWampumMessage, HNStrings.Get("CANCEL"), HNStrings.Get("OK"), SendMasterMessageCallback, this);
	}

	private void SendMasterMessageCallback(string buttonIdentifier, string inputText, object context) {
		if (context != null) {
			// The context is this scene, as passed to Alert. The request goes out only for OK and
			// uses the popup's current slug.
			if (buttonIdentifier == HNStrings.Get(HNString.OK)) {
				string slug = popupController.Slug;
				SendMasterItemMessage(slug, isStreamline: false);
			}
		}
	}

	public void OnUpgradeBtn()
	{
		string slug = popupController.Slug;
		// The weapon level config is read for the player's current item level. A false from
		// IsItemUpgradable stops the method before the player item is used.
		bool upgradable = UserContext.instance.IsItemUpgradable(slug);
		if (!upgradable) return;

		TPlayerItem playerItem = UserContext.instance.GetPlayerItem(slug);
		TItemLevelUpConfig levelUpConfig = ItemConfigManager.GetWeaponLevelConfig(slug, playerItem.Level).Levelup_cfg;

		UpgradeItem(slug, levelUpConfig);
	}

	/// <summary>
	/// Messenger handler for UPGRADE_INDIAN_ITEM_EVENT. It works like OnUpgradeBtn but uses the
	/// Indian item level config and the slug from the event.
	/// </summary>
	public void OnUpgradeIndianItem(string slug)
	{
		bool upgradable = UserContext.instance.IsItemUpgradable(slug);
		if (!upgradable) return;

		TPlayerItem playerItem = UserContext.instance.GetPlayerItem(slug);
		TItemLevelUpConfig levelUpConfig = ItemConfigManager.GetIndianItemLevelConfig(slug, playerItem.Level).Levelup_cfg;

		UpgradeItem(slug, levelUpConfig);
	}

	private void UpgradeItem(string slug, TItemLevelUpConfig levelUpConfig) {
		// A wampum cost takes priority: if it is above zero, only wampum is checked. Otherwise
		// silver is checked, with the streamline offer when enabled.
		if (levelUpConfig.Consume_wampum > 0) {
			if (UserContext.instance.me.Wampum >= levelUpConfig.Consume_wampum) {
				SendLevelUpItemMessage(slug, isStreamline: false);
			} else {
				AlertForNotEnoughWampum();
			}

			return;
		}

		if (UserContext.instance.me.Money >= levelUpConfig.Consume_money) {
			SendLevelUpItemMessage(slug, isStreamline: false);
		} else {
			bool enableStreamlinePurchases = AppController.instance.GetBoolConfig("enableStreamlinePurchases");
			if (enableStreamlinePurchases) {
				AlertForStreamlinePurchase(slug, levelUpConfig.Consume_money, TransType.LevelUpItem);
			} else {
				AlertForNotEnoughSilver();
			}
		}
	}

	private void ShowChangeUsernameDialog() {
		var dialogMessage = new AlertDialogData(null, OnTryToChangeUsername)
		{
			title = HNStrings.Get(HNString.CHANGE_NAME),
			message = HNStrings.Get(HNString.NAME_TEXT_FIELD_TIPS),
			cancelButtonTitle = HNStrings.Get(HNString.CANCEL),
			confirmButtonTitle = HNStrings.Get(HNString.CONFIRM),
			inputHint = string.Empty,
			keyboardType = UIInput.KeyboardType.Default,
		};
		AlertDialogModule.Alert(dialogMessage);
	}

	private void OnTryToChangeUsername(string buttonId, string inputText, object context) {
		// Sends the typed name only for the confirm button and non-empty input. The reply arrives
		// in OnChangeUsernameResponseMessage.
		if (buttonId != HNStrings.Get(HNString.CONFIRM) || inputText == null || inputText.Length < 1) {
			return;
		}

		HNDebug.Log("inputText: '" + inputText + "'");

		ChangeUsernameMessage message = new ChangeUsernameMessage();
		message.Username = inputText;
		SocketsManager.instance.Send(message);
	}

	private void ShowChangeGenderDialog(bool isStreamline) {
		// Does nothing while a gender-change effect is still present. The streamline flag becomes
		// the dialog context and is read back in OnAlertToChangeGender.
		if (changeGenderEffect != null) return;

		var dialogMessage = new AlertDialogData(isStreamline, OnAlertToChangeGender)
		{
			title = HNStrings.Get("WARNING"),
			message = HNStrings.Get("CHANGE_GENDER_WARNING"),
			cancelButtonTitle = HNStrings.Get(HNString.CANCEL),
			confirmButtonTitle = HNStrings.Get(HNString.OK),
		};
		AlertDialogModule.Alert(dialogMessage);
	}

	private void OnAlertToChangeGender(string buttonId, string inputText, object context) {
		// Only OK sends the change_gender request, and the context is the bool given to
		// AlertDialogData.
		if (buttonId != HNStrings.Get(HNString.OK)) {
			return;
		}

		bool isStreamline = (bool)context;
		SendItemTransactionMessage("change_gender", isStreamline, isFastBuy: false);
	}

	public void OnUseBtn() {
		if (!string.IsNullOrEmpty(popupController.Slug)) {
			TakeIt(popupController.Slug);
		}
	}
	#endregion

	#region Handle Server Response
	/// <summary>
	/// A version mismatch goes to the message handler with the new config, and the method stops
	/// there. Otherwise the wait ends. On success the item, money, wampum and attributes are
	/// updated and the weapon popup or the Indian item view is refreshed. Any other code shows the
	/// unknown-error alert with its number.
	/// </summary>
	public void OnLevelUpItemResponseMessage(LevelUpItemResponseMessage msg) {
		HNDebug.Log("Received LevelUpItemResponseMessage: " + msg);

		if (msg.Result_code == LEVELUP_ITEM_RESULT_CODE.ITEM_VERSION_MISMATCH) {
			HNMessageHandler.instance.HandleItemVersionMismatch(msg.Item_config_data);
			return;
		}

		EndWaitingForServerResponse(msg.Item_slug);

		if (msg.Result_code == LEVELUP_ITEM_RESULT_CODE.SUCCEED) {
			UserContext.instance.UpdatePlayerItem(msg.Item);
			UserContext.instance.me.Money = msg.Player_money;
			UserContext.instance.me.Wampum = msg.Player_wampum;
			UserContext.instance.me.UpdatePlayerAttributes(msg.Player_attributes);
			outerViewController.UpdateMyData(FetchMyInfo());

			var itemType = ItemConfigManager.GetItemType(msg.Item_slug);
			if (itemType == ITEM_TYPE.WEAPON) {
				HandleSuccessfulWeaponUpdate(msg.Item, fromMastery: false);
			} else if (itemType == ITEM_TYPE.INDIAN) {
				HandleSuccessfulIndianItemUpdate(msg.Item);
			}
		} else {
			HNDebug.LogError("Level up item failed! Resp: " + msg);
			AlertForUnknownErrorMsg((int)msg.Result_code);
		}
	}

	public void OnMasterItemResponseMessage(MasterItemResponseMessage msg) {
		HNDebug.Log("Received MasterItemResponseMessage: " + msg);

		// Follows the same flow as the level-up response, and on success also stores the item's
		// new level in PlayerPrefs under its slug.
		if (msg.Result_code == MASTER_ITEM_RESULT_CODE.ITEM_VERSION_MISMATCH) {
			HNMessageHandler.instance.HandleItemVersionMismatch(msg.Item_config_data);
			return;
		}

		EndWaitingForServerResponse(msg.Item_slug);

		if (msg.Result_code == MASTER_ITEM_RESULT_CODE.SUCCEED) {
			UserContext.instance.UpdatePlayerItem(msg.Item);
			UserContext.instance.me.Money = msg.Player_money;
			UserContext.instance.me.Wampum = msg.Player_wampum;
			outerViewController.UpdateMyData(FetchMyInfo());

			HandleSuccessfulWeaponUpdate(msg.Item);

			TPlayerItem playerItem = UserContext.instance.GetPlayerItem(msg.Item_slug);
			PlayerPrefs.SetInt(msg.Item_slug, playerItem.Level);
		} else {
			HNDebug.LogError("Master item failed! Resp: " + msg);
			AlertForUnknownErrorMsg((int)msg.Result_code);
		}
	}

	private void HandleSuccessfulWeaponUpdate(TPlayerItem playerItem, bool fromMastery = true) {
		string dressingCategoryForPopupUI = CalculateCurrentDressingCategory();
		bool isItemPlayerWearing = IsPlayerWearing(dressingCategoryForPopupUI, playerItem.Slug);
		popupController.UpdateWeaponStatus(isItemPlayerWearing, fromMastery);

		storeCharacter.UpdateWeaponEffectStatus(playerItem.Slug);
	}

	private void HandleSuccessfulIndianItemUpdate(TPlayerItem playerItem)
	{
		itemsViewController.UpdateIndianItem(playerItem.Slug);
	}

	/// <summary>
	/// Ends the wait and lets the shared message handler apply the result; hadTransaction is set
	/// whatever the outcome. When applied, change_gender starts the gender change and the header
	/// and quantity refresh. Weapons update the popup; other items are dressed, and the popup
	/// closes when the item is maxed out or consumed immediately, potions excepted. Always returns
	/// true.
	/// </summary>
	public bool OnItemTransactionResponseMessage(ItemTransactionResponseMessage msg) {
		HNDebug.Log("[StoreScene] Received ItemTransactionResponseMessage: " + msg);
		
		if (msg.Result_code == ITEM_TRANSACTION_CODE.ITEM_VERSION_MISMATCH) {
			HNMessageHandler.instance.HandleItemVersionMismatch(msg.Item_config_data);
			return true;
		}

		EndWaitingForServerResponse(msg.Slug);

		bool updated = HNMessageHandler.instance.OnItemTransactionResponseMessage(msg);
		hadTransaction = true;

		TItemBase itemBase = ItemConfigManager.GetItemBaseConfig(msg.Slug);
		TPlayerItem playerItem = UserContext.instance.GetPlayerItem(msg.Slug);
		if (updated) {
			if (msg.Slug == "change_gender") {
				StartCoroutine(BeginChangeGender());
			}
			outerViewController.UpdateMyData(FetchMyInfo());
			outerViewController.UpdateItemQty(msg.Slug);

			if (itemBase.Item_type == ITEM_TYPE.WEAPON) {
				popupController.UpdateDataAfterBuy(msg.Slug, true, false);
			} else {
				DressIt(msg.Slug);
				if ((playerItem != null && playerItem.Owned_qty == itemBase.Max_owned_qty) || IsImmediatelyConsumableItem(msg.Slug)) {
					if (itemBase.Item_type != ITEM_TYPE.POTION) {
						popupController.Hide();
					}
				}
			}
		}

		return true;
	}

	private bool IsImmediatelyConsumableItem(string slug) {
		// True for items whose config marks them as consumed immediately.
		TItemBase itemBase = ItemConfigManager.GetItemBaseConfig(slug);
		return itemBase.Consume_type == ITEM_CONSUME_TYPE.IMMEDIATELY;
	}

	public bool OnChangeUsernameResponseMessage(ChangeUsernameResponseMessage msg) {
		// The sound plays and the popup closes only on success, but name, money and wampum are
		// copied from the response either way.
		if (msg.Code == GENERIC_CODE.SUCCEED) {
			AudioController.PlaySoundClip(buyOrUseSound, gameObject, true);
			popupController.Hide();
		}

		UserContext.instance.me.Name = msg.Username;
		UserContext.instance.me.Money = msg.Money;
		UserContext.instance.me.Wampum = msg.Wampum;
		outerViewController.UpdateMyData(FetchMyInfo());

		return false;
	}
	#endregion

	#region showing loading
	private void BeginWaitingForServerResponse(string slug) {
		// Indian items show the wait on the items view and other items on the popup. Enable stays
		// false until EndWaitingForServerResponse sets it again.
		ITEM_TYPE itemType = ItemConfigManager.GetItemType(slug);
		if (itemType == ITEM_TYPE.INDIAN) {
			itemsViewController.BeginWaitingForResponse();
		} else {
			popupController.BeginWaitingForResponse();
		}
		Enable = false;
	}

	private void EndWaitingForServerResponse(string slug) {
		Enable = true;
		ITEM_TYPE itemType = ItemConfigManager.GetItemType(slug);
		if (itemType == ITEM_TYPE.INDIAN) {
			itemsViewController.EndWaitingForResponse();
		} else {
			popupController.EndWaitingForResponse();
		}
	}
	#endregion

	#region Store Item Link
	public void OpenTelegramComposeScene(int opponentId, string opponentName) {
		TelegramComposeScene.OpenScene(HNSceneManager.SCENE_TRANSITION.CROSS_FADE, opponentId, opponentName);
	}

	/// <summary>
	/// Logs the notification click. A saloon target sets that scene's default page and leaves the
	/// store. A store target only replaces storeItemLink for the next InitGUI, and anything else is
	/// ignored.
	/// </summary>
	public override void OnNavigation(Hashtable notificationData)
	{
		string selectedSceneName = null;
		string notificationText = null;
		APNS_TYPE apnsType;
		NotificationHandler.ExtractNavigationParameters(notificationData, out apnsType, out selectedSceneName, out notificationText);

		LogSystem.LogClickedNotification(apnsType);

		if (selectedSceneName == null) {
			return;
		}

		if (selectedSceneName == SaloonScene.ScreenName) {
			SaloonScene.defaultOpenGUIPageName = notificationText;
			GoToSaloon();
		} else if (selectedSceneName == ScreenName) {
			storeItemLink = notificationText;
		}
	}

	public static void OpenWithNoAnim(string newStoreItemLink, bool noAnim = false, bool enableGetWampum = true)
	{
		// Sets the static flags that Start and TryOn read, then opens the store.
		noAnimForExpress = noAnim;
		enableGetWampumBtn = enableGetWampum;
		Open(newStoreItemLink);
	}

	public static void Open(string newStoreItemLink = "") {
		HNDebug.Log("StoreScene.Open : " + newStoreItemLink);;
		// The link must be set before the scene loads, because Awake reads it. The default is an
		// empty string.
		storeItemLink = newStoreItemLink;
		AvatarAssetManager.Instance.reduceUpdateFrequcy = false;
		HNSceneManager.instance.LoadLevel("StoreScene");
	}
	#endregion
}
