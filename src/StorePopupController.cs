using System;
using System.Collections;
using P31RestKit;
using UnityEngine;

/// <summary>
/// The popup portion for the Store Item's detail page. It consists of a title, image, buy button, and use button.
/// </summary>
[ExecuteInEditMode]
public class StorePopupController : HNViewController
{
	private const float SHOW_POSITION_X = 134;
	private const float HIDE_POSITION_X = 1000;
	private const float HIDE_SCALE = 0.01f;
	private const int ITEM_LIMIT = 999;
	private const float TWEEN_DURATION = 0.2f;

	private const string FLASH_QTY_LABEL_FUNCTION = "StartFlashQtyLabel";

	/// <summary>
	/// Popup edges are derived from uiRoot.manualHeight so the layout follows the screen height:
	/// with a height of 640 the background is 640 - 2*10 = 620 tall and centred on the origin.
	/// </summary>
	private const float TOP_MARGIN_BG = 10; // = 317 - 307
	/// <summary>
	/// Smaller margin than the background, so the shadow stays about 16 units taller than the
	/// background and shows around it.
	/// </summary>
	private const float TOP_MARGIN_BG_SHADOW = 2; // = 317 - 315.5 (up to 2 rounding error)
	private const float TOP_MARGIN_UPPER_TABLE = 17; // = 307 - 290
	private const float TOP_MARGIN_QTY = 40;
	private const float BOTTOM_MARGIN_LOWER_TABLE = 50; // = 307 - 257
	private const float TIMER_LABEL_Y_OFFSET = 24;
	
	bool isShowing;
	bool isTweening;

	public StoreViewController outerViewController;

	public StoreItemDetailViewController itemDetailVC;

	public StoreWeaponDetailViewController weaponDetailVC;

	// the lower table composed by a lowerTable, buyButton and/or useButton, and a pricetag (for upgrade/master status).
	public UITable lowerTable;

	public UISprite background;
	public UISprite backgroundShadow;

	public BuyButton buyButton;
	public CustomUIButton useButton;
	public CustomUIButton closeButton;	// dress only

	public GameObject qtyRoot;
	public UILabel qtyLabel;
	
	public UIRoot uiRoot;
	public NGUIUtilScalableUIRoot scalableRoot;

	public CustomUIButton backBtn;
	
	bool isLoadingData;

	public bool IsLoadingData { get { return isLoadingData; } }
	public bool IsShowing { get { return isShowing; } }

	// data
	StoreItemInfo itemInfo;
	public string Slug { get; private set; }

	public UITexture itemImage;
	float itemImageOriginalYScale = -1f;
	
	StoreItemImageLoader imageLoader; //load store Item

	Store3DItemDisplayer itemDisplayer;
	
	Texture defaultImageTexture;
	
	bool enableCloseButtonAtStart;
	bool is3DItemLoaded;

	bool onlyOne;
	bool wearing;

	public void Start()
	{
		ShouldResponse = false;
		FirstUpdate();
	}

	public void BeginWaitingForResponse()
	{
		if (buyButton != null && buyButton.isActive)
			buyButton.SetEnable(false);
		ShouldResponse = false;
	}

	public void EndWaitingForResponse()
	{
		ShouldResponse = true;
		if (buyButton != null && buyButton.isActive)
			buyButton.SetEnable(true);
	}

	void FirstUpdate()
	{
		defaultImageTexture = itemImage.mainTexture as Texture2D;
		
		Vector3 scale = background.transform.localScale;
		// The background height is the full root height minus the top margin at both ends, since
		// the sprite is centred vertically.
		scale.y = uiRoot.manualHeight - 2 * TOP_MARGIN_BG;
		background.transform.localScale = scale;

		
		scale = backgroundShadow.transform.localScale;
		scale.y = uiRoot.manualHeight - 2 * TOP_MARGIN_BG_SHADOW;
		backgroundShadow.transform.localScale = scale;

		Vector3 pos = itemDetailVC.rootTable.transform.localPosition;
		// manualHeight / 2 is the top edge in local space; with 640 the upper table sits at 320 -
		// 17 = 303.
		pos.y = uiRoot.manualHeight / 2 - TOP_MARGIN_UPPER_TABLE;
		itemDetailVC.rootTable.transform.localPosition = pos;

		pos = qtyRoot.transform.localPosition;
		pos.y = uiRoot.manualHeight / 2 - TOP_MARGIN_QTY;
		qtyRoot.transform.localPosition = pos;


		pos = lowerTable.transform.localPosition;
		// Mirrors the top anchoring from the bottom edge: with 640 the lower table sits at 50 -
		// 320 = -270.
		pos.y = BOTTOM_MARGIN_LOWER_TABLE - uiRoot.manualHeight / 2;
		lowerTable.transform.localPosition = pos;

		pos = itemDetailVC.timerLabel.transform.localPosition;
		// Reads the background scale set above, so this must stay after the background resize.
		pos.y = background.transform.localScale.y / 2 - TIMER_LABEL_Y_OFFSET;
		itemDetailVC.timerLabel.transform.localPosition = pos;
	}

	public void Handle3DItemLoadedEvent(bool param)
	{
		is3DItemLoaded = param;
		// A loaded 3D item unlocks both the close and back buttons, and a failed load locks both.
		EnableCloseButton(param, param);
	}
	
	public override IEnumerator LoadDataCo(Hashtable data)
	{
		// Cleared only at the end of the coroutine, so an early exit on missing itemInfo leaves
		// IsLoadingData true.
		isLoadingData = true;

		itemInfo = data["itemInfo"] as StoreItemInfo;

		if (itemInfo == null)
		{
			yield break;
		}
		
		Slug = itemInfo.slug;

		// Initialize it before populating basic info because it controls which detail VIEW
		// should be shown which needs to happen before populating.
		if (IsWeaponItem(Slug)) {
			weaponDetailVC.Show();
			itemDetailVC.Hide();
		}
		else {
			itemDetailVC.Show();
			weaponDetailVC.Hide();
		}

		PopulateBasicInfo(itemInfo);

		// qtyLabel
		onlyOne = (bool)data["onlyOne"];
		int qty = PopulateQty(Slug, onlyOne);
		
		// buy/use button
		wearing = (bool)data["wearing"];
		enableCloseButtonAtStart = wearing;
		// ITEM_LIMIT is the owned-quantity cap, and reaching it replaces the level label with the
		// max-count message.
		if (qty == ITEM_LIMIT)
		{
			itemDetailVC.UpdateLevelLabelText(HNStrings.Get("STORE_ITEM_MAX_NUM"));
		}
		
		// Both buttons stay hidden while loading; OnShowCompleteCo sets their real state once the
		// show tween ends.
		buyButton.SetActive(false);
		NGUITools.SetActive(useButton.gameObject, false);

		// icon/image
		// weapons are 3d icons
		itemDisplayer = data["itemDisplayer"] as Store3DItemDisplayer;
		if (itemDisplayer)
		{
			// hide bunny head while loading
			itemImageOriginalYScale = itemImage.transform.localScale.y;
			Vector3 tmp = itemImage.transform.localScale;
			tmp.y = HIDE_SCALE;
			itemImage.transform.localScale = tmp;
			
			float placeholderHeight = (float)data["placeHolderSize"];
			itemDetailVC.SetTopPlaceHolderHeight(placeholderHeight);
		}
		else
		{
			InitializeImageLoader(Slug);
		}

		ITEM_TYPE itemType = ItemConfigManager.GetItemType(Slug);
		if (itemType == ITEM_TYPE.POTION)
		{
			itemDetailVC.StartUpdatingTimer();
		} else if (itemType == ITEM_TYPE.ENERGY &&
		           UserContext.instance.me.Energy >= UserContext.instance.me.Max_energy)
		{
			itemDetailVC.UpdateLevelLabelText(HNStrings.Get("STORE_JUICE_FULL_MESSAGE"));
		}
		
		// Waits two frames so NGUI has laid out the new content before the tables are
		// repositioned.
		yield return 0;
		yield return 0;
		Reposition();

		isLoadingData = false;
	}
	
	// @ NGUI scale guide line
	// A popupController initially has the following visibility. 
	// - lowerTable : visible/3-button type
	// - useButton :  visible/20
	// - buyButton :  in-visible
	// - useButton :  visible/16
	// - buyButton :  in-visible
	// - useButton :  visible/10
	// - buyButton :  in-visible
	void UpdateBuyAndUseButtonStatus(string slug)
	{
		if (IsWeaponItem(slug))
			UpdateBuyAndUseButtonStatusForWeapon(slug, wearing);
		else
		{
			TPlayerItem playerItem = UserContext.instance.GetPlayerItem(slug);
			int qty = (playerItem != null)? playerItem.Owned_qty : 0;
			// Default dressing items count as owned even without a player item record.
			if (qty == 0 && GameUtils.IsDefaultDressingItem(slug))
				qty = 1;
			
			UpdateBuyAndUseButtonStatusForItems(slug, qty);
		}
		
		lowerTable.Reposition();
	}
	
	void UpdateBuyAndUseButtonStatusForWeapon(string slug, bool wearing)
	{
		bool showBuyBtnEnabled = true, showUseBtnEnabled = true;	// show both buttons are both buy and use are available

		TPlayerItem playerItem = UserContext.instance.GetPlayerItem(slug);
		if (playerItem != null)	// user has the item
		{
			int maxLevel = ItemConfigManager.GetWeaponMaxLevelConfig(slug).Level;
			// At max level there is nothing left to buy or upgrade, so only the use button
			// remains.
			if (playerItem.Level == maxLevel)	// maxLevel user has is the same as the max level that can have
				showBuyBtnEnabled = false;	// hide the buy button 
		}
		else
			showUseBtnEnabled = false;	// user doesn't have it, we only have 2 buttons to show, hide use button.
		
		// Change visibility
		buyButton.SetActive(showBuyBtnEnabled);
		useButton.gameObject.SetActive(showUseBtnEnabled);
		
		if (showUseBtnEnabled)	// wearing a weapon equipped by the user
			useButton.isEnabled = !wearing;		// if wearing, the button should be disabled
		if (showBuyBtnEnabled)
		{
			buyButton.SetEnable(true);
			PopulateWeaponPrice(slug);
		}	
	}
	
	void UpdateBuyAndUseButtonStatusForItems(string slug, int qty)
	{
		TItemBase itemBase = ItemConfigManager.GetItemBaseConfig(slug);
		// We can buy it via one time purchsae
		bool hasWampumProperty = false;
		// It's in store or not
		bool isInStore = true;
		if (itemBase != null)
		{
			isInStore = itemBase.In_store;
			// An item is sellable if it has either currency price; without one only the use button
			// can apply.
			hasWampumProperty = itemBase.Wampum > 0 || itemBase.Price > 0;
		}

		bool showBuyBtnEnabled = false, showUseBtnEnabled = false;

		// Items limited to one that are already owned, or that have no price, show use instead of
		// buy.
		if ((qty > 0 && onlyOne) || !hasWampumProperty) {
			showBuyBtnEnabled = false;
			showUseBtnEnabled = wearing == false;
		} else {
			showBuyBtnEnabled = true;
			showUseBtnEnabled = true;
		}
		
		if (qty == ITEM_LIMIT || !isInStore)
			showUseBtnEnabled = false;
		
		// This slug always shows buy, and whether buy is enabled depends on the player's XP
		// booster flag.
		if (slug == "bounty_hunter")
		{
			showBuyBtnEnabled = true;
			showUseBtnEnabled = !UserContext.instance.me.Xp_booster;	// enable the buy if not extended or the user doesn't have it; 
		}
		
		// if we need to show both, both buttons should be enabled
		// else if only need to use button, use button should be allowed to use/use disabled
		// else if only need to buy button, buy button should be allowed to buy
		
		// Change visibility
		NGUITools.SetActive(useButton.gameObject, !showBuyBtnEnabled);
		buyButton.SetActive(showBuyBtnEnabled);

		if (showBuyBtnEnabled)	// If we don't need use button nor buy button, just leave it to whatever is set by the last caller.
			buyButton.SetEnable(showUseBtnEnabled);
		else
			useButton.isEnabled = showUseBtnEnabled;
		
		// price info
		if (showBuyBtnEnabled)
			PopulatePrice(slug);
	}

	public void FlashQtyLabel(int qty)
	{
		if (qty == 1)
			NGUITools.SetActive(qtyRoot, true);

		// Stops a running punch before restarting, so repeated buys don't stack tweens on qtyRoot.
		StopCoroutine(FLASH_QTY_LABEL_FUNCTION);
		iTween.Stop(qtyRoot);
		// Scales from near zero back to one, and the punch starts only after this tween finishes.
		TweenScale.Begin(qtyRoot, HIDE_SCALE, Vector3.one);

		HNLocalizationUtils.SetUILabelText(qtyLabel, qty.ToString());

		// The finished callback is set after Begin so it lands on the tween component that Begin
		// returns or reuses.
		qtyRoot.GetComponent<TweenScale>().onFinished = PunchAnimation;
	}
	
	void PunchAnimation(UITweener tween)
	{
		StartCoroutine(FLASH_QTY_LABEL_FUNCTION);
	}
	
	public void UpdateDataAfterBuy(string slug, bool onlyOne, bool wearing)
	{
		// keeps the flexibility of setting onlyOne dynamically
		this.onlyOne = onlyOne;
		
		this.wearing = wearing;

		// PopulateQty only turns the label on; it never hides it when qty drops to zero.
		int qty = PopulateQty(slug, onlyOne);
		if (qty > 0 && !onlyOne)
			FlashQtyLabel(qty);
		
		UpdateBuyAndUseButtonStatus(slug);
		
		ITEM_TYPE itemType = ItemConfigManager.GetItemType(slug);
		if (itemType == ITEM_TYPE.POTION)
		{
			itemDetailVC.StartUpdatingTimer();
		} else if (itemType == ITEM_TYPE.WEAPON) {
			weaponDetailVC.PopulateBasicInfo(itemInfo);
		}
	}
	
	// UpdateDataAfterBuy doesn't handle weapons
	public void UpdateWeaponStatus(bool wearing, bool fromMastery = true)
	{
		// we're here because the user clicked either a buy or a use button, signifying an effort to buy or switch weapons.
		// because we're talking about weapons, we know we're updating it for weapons.
		UpdateBuyAndUseButtonStatusForWeapon(itemInfo.slug, wearing);
		
		// The upgrade coroutine runs on this object, so hiding the popup does not stop it.
		StartCoroutine(weaponDetailVC.ShowUpGradeCo(itemInfo, fromMastery));
		
		// if it's a weapon, let's update the weapon's effect (active or not?) in the 3d view
		itemDisplayer.UpdateWeaponEffectStatus ();
	}
	
	// NB: Flash qty label coroutine doesn't work properly because we inherited other action script (a.k.a a tween)
	IEnumerator StartFlashQtyLabel()
	{
	    Hashtable ht = new Hashtable();
	    ht.Add("amount", 0.5f * Vector3.one);
	    ht.Add("time", 0.6f);
	    iTween.PunchScale(qtyRoot, ht);
		yield return 0;
	}
	
	void StopFlashQtyLabel()
	{
		iTween.Stop(qtyRoot);
		qtyRoot.transform.localScale = Vector3.one;
	}
	
	// split off to maintain cyclomatic complexity of UpdateBuyAndUseButtonStatusForItems
	void UpdateLevelInfo(string slug)
	{
		int requiredLevel = 1;
		
		if (slug != "bounty_hunter") {
			TItemBase itemBase = ItemConfigManager.GetItemBaseConfig(slug);
			if (itemBase == null)
				return;
			
			// Required level is clamped to at least 1, so a 0 in the config still reads "level 1".
			requiredLevel = Mathf.Max(itemBase.Required_level, 1);
		}
		
		string msg = string.Format(HNStrings.Get("UNLOCKED_LEVEL_FORMAT"), requiredLevel);
		itemDetailVC.UpdateLevelLabelText(msg);
	}

	void PopulateBasicInfo(StoreItemInfo itemInfo)
	{
		if (IsWeaponItem(Slug))
			weaponDetailVC.PopulateBasicInfo(itemInfo);
		else
			itemDetailVC.PopulateBasicInfo(itemInfo);
	}
	
	void PopulatePrice(string slug)
	{
		TItemBase itemBase = ItemConfigManager.GetItemBaseConfig(slug);
		if (itemBase == null)
		{
			// Items with no config are shown as a free bounty purchase.
			buyButton.SetPrice(0, true, BuyButton.Type.Bounty);
		} else if (itemBase.Wampum > 0)
		{
			buyButton.SetPrice(itemBase.Wampum, true, BuyButton.Type.Buy);
		} else
		{
			buyButton.SetPrice(itemBase.Price, false, BuyButton.Type.Buy);
		}
	}

	// split off to maintain cyclomatic complexity of PopulatePrice
	void PopulateWeaponPrice(string slug)
	{
		TItemBase itemBase = ItemConfigManager.GetItemBaseConfig(slug);
		if (itemBase == null)
			return;
		
		int price = 0;
		bool isWampum = true;
		BuyButton.Type buttonType = BuyButton.Type.Buy;
		
		TPlayerItem playerItem = UserContext.instance.GetPlayerItem(itemBase.Slug);
		if (playerItem == null)
		{
			buttonType = BuyButton.Type.Buy;
			if (itemBase.Wampum > 0)
			{
				price = itemBase.Wampum;
				isWampum = true;
			} else
			{
				price = itemBase.Price;
				isWampum = false;
			}
		} else if (UserContext.instance.IsItemUpgradable(itemBase.Slug))
		{
			buttonType = BuyButton.Type.Upgrade;
			TItemLevelUpConfig lvConfig = ItemConfigManager.GetWeaponLevelConfig(itemBase.Slug, playerItem.Level)
				.Levelup_cfg;
			if (lvConfig.Consume_wampum > 0)
			{
				price = lvConfig.Consume_wampum;
				isWampum = true;
			} else
			{
				price = lvConfig.Consume_money;
				isWampum = false;
			}
		} else
		{
			int requiredMasteryPoint =
				UserContext.instance.GetPlayerRequiredMasteryPoint(itemBase.Slug);
			if (requiredMasteryPoint >= 0)
			{
				buttonType = BuyButton.Type.Master;	
				// The price covers only the missing points: with 10 required, 4 owned and 2.5 per
				// point, the price is ceil(2.5*6) = 15.
				int remainingMasteryPoint = requiredMasteryPoint - playerItem.Mastery_point;
				ItemSettings itemSetting = ItemConfigManager.itemSettings;
				if (itemSetting.Wampum_per_mastery_point > 0)
				{
					price = Mathf.CeilToInt((float)itemSetting.Wampum_per_mastery_point *
					                     remainingMasteryPoint);
					isWampum = true;
				} else
				{
					price = Mathf.CeilToInt((float)itemSetting.Money_per_mastery_point *
					                     remainingMasteryPoint);
					isWampum = false;
				}
			} else
			{
				// With no mastery step left the buy button is hidden, but the SetPrice below still
				// runs with a price of 0.
				buyButton.SetActive(false);
			}
		}
		
		buyButton.SetPrice(price, isWampum, buttonType);
	}
	
	int PopulateQty(string slug, bool onlyOne)
	{
		int qty = 0;
		TPlayerItem playerItem = UserContext.instance.GetPlayerItem(slug);
		if (playerItem != null)
			qty = playerItem.Owned_qty;
		
		// The count is hidden for single items, since it is always 1.
		if (qty > 0 && !onlyOne)
		{
			NGUITools.SetActive(qtyRoot, true);
			HNLocalizationUtils.SetUILabelText(qtyLabel, qty.ToString());
		}
		
		return qty;
	}
	
	bool IsWeaponItem (string itemSlug)
	{
		ITEM_TYPE type = ItemConfigManager.GetItemType(itemSlug);
		return type == ITEM_TYPE.WEAPON;
	}
	
	// This method resizes the popup accordingly (qty on/off)  shifts the lower table & timer label accordingly
	// only at the beginning of each showing.
	public void Show(Hashtable data)
	{
		// Ignores calls during a transition or a repeated show, which keeps listener add and
		// remove calls paired.
		if (isTweening || isShowing)
			return;

		Messenger.AddListener<bool>(
			MessengerEventType.STORE_3D_ITEM_LOADED,
			Handle3DItemLoadedEvent
		);
		
		isTweening = true;
		// The store "trying" flag follows isShowing and is cleared in OnHideCompleteCo.
		isShowing = UserContext.instance.isTryingStore = true;
		
		Vector3 pos = transform.localPosition;
		pos.x = SHOW_POSITION_X;
		transform.localPosition = pos;

		// Blocks input to the store behind the popup until the hide completes.
		outerViewController.ShouldResponse = false;

		StartCoroutine(LoadDataCo(data));
		StartTransition(true);
	}
	
	public void Hide()
	{
		if (isTweening || !isShowing)
			return;
		
		Messenger.RemoveListener<bool>(
			MessengerEventType.STORE_3D_ITEM_LOADED,
			Handle3DItemLoadedEvent
		);
		
		isTweening = true;
		
		// Only one of the displayer or the image loader was set up per show, so only that one is
		// torn down.
		if (itemDisplayer != null)
			Destroy(itemDisplayer.gameObject);
		else
			FinalizeImageLoader();
			
		StartTransition(false);
		ShouldResponse = false;
		
		outerViewController.EnableBackBtn(false);
		outerViewController.EnableMoreWampumBtn(false);
	}
	
	void InitializeImageLoader(string slug)
	{
		string imageLoaderSlug = slug;
		// Hair and beard images are per colour, so the loader slug gets the selected colour
		// appended.
		if (slug.Contains("hair") || slug.Contains("beard"))
		{
			StoreViewController rootParentStoreController = NGUITools.FindInParents<StoreViewController>(gameObject);
			imageLoaderSlug = slug + "_" + rootParentStoreController.SelectedColor;
		}
		imageLoader = gameObject.AddComponent<StoreItemImageLoader>();
		imageLoader.small = false;
		imageLoader.Slug = imageLoaderSlug;
		imageLoader.name = imageLoaderSlug;
		imageLoader.onTextureChanged = this.OnItemImageSet;
	}
	
	void FinalizeImageLoader()
	{
		Destroy(imageLoader);
	}
	
	void OnItemImageSet()
	{
		HNDebug.Log("StorePopupController OnItemImageSet");
		
		if (itemImage && itemImage.mainTexture)
		{
			// Height is twice the texture height, so a 128-pixel texture gives a Y scale of 256.
			TransformUtils.SetLocalScaleY(itemImage.transform, itemImage.mainTexture.height * 2);	// because we want it big =/ don't ask and just respect it.
		}
		
		Reposition();
	}
	
	void Reposition()
	{
		itemDetailVC.Reposition();
		lowerTable.Reposition();
	}
	
	void StartTransition(bool show)
	{
		TweenScale tween = TweenScale.Begin(
			gameObject,
			TWEEN_DURATION,
			Vector3.one * (show ? 1 : HIDE_SCALE)
		);
		// Eases out on open and in on close, so each side moves quickly at the visible end.
		tween.method = show ? UITweener.Method.EaseOut : UITweener.Method.EaseIn;
		tween.eventReceiver = gameObject;
		// NGUI calls these by name through eventReceiver, so renaming the methods breaks the
		// callbacks.
		tween.callWhenFinished = show ? "OnShowComplete" : "OnHideComplete";
	}
	
	void OnShowComplete()
	{
		StartCoroutine(OnShowCompleteCo());
	}
	
	IEnumerator OnShowCompleteCo()
	{
		// Two frames pass before input is enabled, so the final tween frame cannot register a tap.
		yield return 0;
		yield return 0;
		
		ShouldResponse = true;
		isTweening = false;
		UpdateBuyAndUseButtonStatus(Slug);
		UpdateLevelInfo(Slug);

		outerViewController.EnableBackBtn(true);
		
		// only the case where left popup is still loading the item in left panel we need to - not enable the close button,
		// and make sure the bunny's body hasn't been loaded.
		if ((Slug.Contains("top_") || Slug.Contains("bottom_")) &&
		    enableCloseButtonAtStart == false && is3DItemLoaded == false)
		{
			EnableCloseButton(false, false);
		}
		else
			EnableCloseButton(true, true);
		
		if (itemDisplayer)
		{			
			Rect itemDisplayRect = IsWeaponItem(Slug) ?
				weaponDetailVC.RectFor3DItemDisplay() : itemDetailVC.RectFor3DItemDisplay();
			// The displayer needs the rect of whichever detail view is visible to place the model.
			itemDisplayer.OnPopupShowComplete(itemDisplayRect);
		}
		
		outerViewController.EnableMoreWampumBtn(true);
	}
	
	void UpdateBuyUseBtnStatus(bool enabled)
	{
		// Setting the opposite value first forces the setter to apply the state even when the
		// value is unchanged.
		buyButton.SetEnable(!enabled);
		buyButton.SetEnable(enabled);		// yes, even when invisible, we need to save it's flag for later usage.
		
		useButton.isEnabled = !enabled;
		useButton.isEnabled = enabled;
	}
	
	void EnableCloseButton(bool enableCloseBtn, bool enableBackBtn)
	{
		if (closeButton)
		{
			closeButton.isEnabled = enableCloseBtn;
			if (enableCloseBtn)
			{
				// The close collider covers the screen area outside the background, so a tap
				// beside the popup closes it.
				float width = scalableRoot.manualWidth - background.transform.localScale.x;
				float height = scalableRoot.manualHeight;
				
				// Offsets by the popup's own X so the collider stays put in screen space, centred
				// on the uncovered strip.
				float posX = -transform.localPosition.x - (scalableRoot.manualWidth / 2) + width / 2;
				float posY = 0;
				
				BoxCollider collider = closeButton.collider as BoxCollider;
				collider.enabled = true;
				collider.size = new Vector3(width, height, 1);
				collider.center = new Vector3(posX, posY, 0);
			}
		}
		
		if (backBtn != null)
		{
			// Toggled twice so the setter runs even when the value is unchanged.
			backBtn.isEnabled = !enableBackBtn;
			backBtn.isEnabled = enableBackBtn;
		}
	}
	
	void OnHideComplete()
	{
		StartCoroutine(OnHideCompleteCo());
	}
	
	IEnumerator OnHideCompleteCo()
	{
		yield return 0;
		yield return 0;
		
		isShowing = UserContext.instance.isTryingStore = false;
		outerViewController.ShouldResponse = true;
		// Moved off screen after shrinking, so the near-zero-scale popup never catches touches.
		TransformUtils.SetLocalPositionX(transform, HIDE_POSITION_X);
		
		ResetContents();
		
		isTweening = false;
		
		outerViewController.EnableBackBtn(true);
		outerViewController.EnableMoreWampumBtn(true);
	}
	
	public void DidAppear()
	{
		if (itemDisplayer)
			itemDisplayer.Show();
	}
	
	public void WillDisappear()
	{
		if (itemDisplayer)
			itemDisplayer.Hide();
	}
	
	void ResetContents()
	{
		itemDetailVC.ResetContents();
		StopCoroutine(FLASH_QTY_LABEL_FUNCTION);
		StopFlashQtyLabel();
		
		// Image
		itemImage.gameObject.SetActive(true);
		itemImage.material = null;
		itemImage.mainTexture = defaultImageTexture;
		if (itemImageOriginalYScale > 0)
		{
			TransformUtils.SetLocalScaleY(itemImage.transform, itemImageOriginalYScale);
		}

		// Buy/Equip
		buyButton.SetActive(true);
		NGUITools.SetActive(useButton.gameObject, true);

		// execute before the callback procedure of EnableCloseButton because its boxCollider size is different
		UpdateBuyUseBtnStatus(true);	
		EnableCloseButton(false, true);

		// qty
		NGUITools.SetActive(qtyRoot, false);

		// data
		Slug = null;
		enableCloseButtonAtStart = false;
		is3DItemLoaded = false;

		// Called directly to rescale the default image and lay out the reset contents.
		OnItemImageSet();
		Reposition();		// Is it safe to call as frequent as this?!
	}
}
