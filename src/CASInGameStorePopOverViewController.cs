/*
 * Drives the in-game store pop-over: a store button that slides in, and a panel of category
 * buttons over a scrollable table of item rows. A coroutine polls until store data exists and the
 * game is playing, then builds the views once. A four-state show state gates Show, Dismiss and
 * clicks, and tween completion callbacks advance it. Item rows are pooled and reused across
 * categories. A single selected item is bought for either side through the items manager, whose
 * purchase event refreshes the chip label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CASInGameStorePopOverViewController : HNBaseBehaviour 
{
	public Transform popOverRoot;
	public BoxCollider backgroundOverlay;
	public GameObject inGameStoreButton;
	public UICamera nguiCamera;

	public CASInGameStoreItem storeItemPrefab;
	public NGUIUtilScalableUIRoot scalableUIRoot;
	public CASMainGame2DViewController hudViewController;
	public UISprite categoryButtonBGSprite;
	public UILabel playerBankChipsLabel;
	public UISprite[] categoryIconSprites;
	public UITable storeItemsTable;
	public UIPanel itemsClippingPanel;
	public UIDraggablePanel draggablePanel;
	public UIScrollBar scrollBar;
	public UISprite scrollBarBGSprite;
	public UISprite backgroundSprite;
	public CustomUIButton closeButton;
	public CASBuyItemButtonContainer buttonsContainer;

	/// <summary>
	/// Height reserved below the clipped item list, subtracted in ResizePanel.
	/// </summary>
	private static int bottomHeight = 116;

	CASInGameStoreItemsManager itemsManager;

	/// <summary>
	/// The button's Y scale stands in for its height. Moving the button to this Y puts it in its
	/// hidden position, and Y = 0 is its visible position.
	/// </summary>
	private float storeButtonHeight
	{
		get
		{
			return inGameStoreButton.transform.localScale.y;
		}
	}

	/// <summary>
	/// Vertical offset the panel tweens from and to when showing and hiding. It stays 0 until
	/// ResizePanel runs.
	/// </summary>
	private int uiHeight;

	List<CASInGameStoreItem> storeItems = new List<CASInGameStoreItem>();
	private bool viewInited;

	CASInGameStoreItem selectedItem;

	private string selectedCategoryName = string.Empty;

	private enum ShowState
	{
		Showing,
		Shown,
		Hiding,
		Hidden
	}

	/// <summary>
	/// Start calls Hide, which sets this to Hidden before any user interaction.
	/// </summary>
	private ShowState showState = ShowState.Shown;

	private readonly float buttonTransitionDuration = 0.1f;
	private readonly float uiTransitionDuration = 0.3f;

	#region Mono

	/// <summary>
	/// Cached here because Awake runs before OnEnable, which subscribes to this manager.
	/// </summary>
	void Awake()
	{
		itemsManager = CASInGameStoreItemsManager.instance;
	}

	void Start()
	{
		foreach (UISprite categoryButtonSprite in categoryIconSprites)
		{
			UIEventListener.Get(categoryButtonSprite.transform.parent.gameObject).onClick = OnClickCategoryButton;
		}

		UIEventListener.Get(closeButton.gameObject).onClick = OnCloseButtonClicked;
		UIEventListener.Get(backgroundOverlay.gameObject).onClick = OnBackgroundOverlayClicked;
		UIEventListener.Get(inGameStoreButton).onClick = InGameStoreButtonClicked;

		UIEventListener.Get(buttonsContainer.buyForMeButton.collider.gameObject).onClick = OnClickBuyItemButton;
		UIEventListener.Get(buttonsContainer.buyForOpponentButton.collider.gameObject).onClick = OnClickBuyItemButton;

		CASInGameStoreItem.ButtonsContainer = buttonsContainer;

		// Snaps the button and panel to their hidden positions without animating.
		Hide();
	}

	/// <summary>
	/// Subscribe and unsubscribe are paired so a disabled view stops receiving purchase events.
	/// </summary>
	void OnEnable()
	{
		itemsManager.OnNewItemBoughtEvent += OnNewItemBought;
	}

	void OnDisable()
	{
		itemsManager.OnNewItemBoughtEvent -= OnNewItemBought;
	}

	/// <summary>
	/// Reacts only to purchases made by the local user. It updates the chip label and, if the
	/// selected item is now unaffordable, highlights its price and refreshes the buy button for the
	/// other target.
	/// </summary>
	void OnNewItemBought(long buyerId, long ownerId, string itemSlug)
	{
		string buyerStr = buyerId == CASUserContext.id ? "I" : "Opponent";
		string receiverStr = ownerId == CASUserContext.id ? "me" : "opponent";

		CASDebug.Log(buyerStr + " bought new item for " + receiverStr);

		if (buyerId == CASUserContext.id)
		{
			UpdatePlayerChipsAmount();

			if (selectedItem != null)
			{
				if (selectedItem.itemInfo.price > CASUserContext.availableChips)
				{
					selectedItem.HighlightPriceLabel();

					if (ownerId == CASUserContext.id)
					{
						buttonsContainer.RefreshForOpponentButton();
					}
					else
					{
						buttonsContainer.RefreshForMeButton();
					}
				}
			}
		}
	}

	#endregion

	#region Initiaize

	public void PrepareToShow()
	{
		StartCoroutine(CheckIfIsReadyToShow());
	}

	/// <summary>
	/// Polls every 0.3 s for up to 50 tries, which is roughly 15 s. It stops early once data exists
	/// and the game is playing.
	/// </summary>
	IEnumerator CheckIfIsReadyToShow()
	{
		int tryCount = 50;

		while(tryCount > 0)
		{
			yield return new WaitForSeconds(0.3f);

			if (itemsManager.hasData && CASGameContext.status == CASGamePlayStatus.Playing)
			{
				break;
			}

			tryCount--;
		}

		// If data arrived but the game never reached Playing within the tries, neither branch runs
		// and the views stay unbuilt.
		if (!itemsManager.hasData)
		{
			CASDebug.LogError("No items available for in-game store");
		}
		else if (CASGameContext.status == CASGamePlayStatus.Playing)
		{
			InitViews();
		}
	}

	void InGameStoreButtonClicked(GameObject go)
	{
		Show();
	}
	#endregion

	#region Show
	/// <summary>
	/// Only starts from Hidden. The state stays Hidden during the tweens and becomes Shown in
	/// OnShowComplete.
	/// </summary>
	public void Show()
	{
		if (showState != ShowState.Hidden)
		{
			return;
		}

		UpdatePlayerChipsAmount();

		// move the button first, then tween a panel
		Vector3 pos = new Vector3(0, storeButtonHeight, 0);
		// First slides the button to its hidden Y over 0.1 s.
		TweenPosition buttonTween = TweenPosition.Begin(inGameStoreButton, buttonTransitionDuration, pos);
		buttonTween.delay = 0;
		buttonTween.method = UITweener.Method.Linear;
		buttonTween.style = UITweener.Style.Once;
		buttonTween.enabled = true;

		Vector3 fromPos = new Vector3(0, uiHeight, 0);
		pos = Vector3.zero;
		TweenPosition tween = TweenPosition.Begin(popOverRoot.gameObject, uiTransitionDuration, pos);
		tween.from = fromPos;
		// This delay equals the button tween's duration, so the panel drops from uiHeight to 0
		// only after the button has moved away.
		tween.delay = buttonTransitionDuration;
		tween.method = UITweener.Method.BounceIn;
		tween.style = UITweener.Style.Once;
		tween.enabled = true;
		tween.onFinished = OnShowComplete;
	}

	void OnShowComplete(UITweener t)
	{
		showState = ShowState.Shown;
	}
	#endregion

	#region Dismiss
	/// <summary>
	/// Only allowed from Shown. Setting Hiding at once makes clicks and repeated dismisses ignored
	/// while the tweens run.
	/// </summary>
	public void Dismiss()
	{
		if (showState != ShowState.Shown)
		{
			return;
		}

		showState = ShowState.Hiding;

		if (selectedItem != null)
		{
			selectedItem.DeSelect(false);
			storeItemsTable.Reposition();
		}

		// hide the popover, move the button
		Vector3 fromPos =  new Vector3(0, uiHeight, 0);
		Vector3 pos = Vector3.zero;
		// Panel rises to uiHeight over 0.3 s, then the button returns to Y = 0 after a 0.3 s
		// delay, and only then does the state become Hidden.
		TweenPosition tween = TweenPosition.Begin(popOverRoot.gameObject, uiTransitionDuration, fromPos);
		tween.delay = 0;
		tween.method = UITweener.Method.Linear;
		tween.style = UITweener.Style.Once;
		tween.enabled = true;

		TweenPosition buttonTween = TweenPosition.Begin(inGameStoreButton, buttonTransitionDuration, pos);
		buttonTween.delay = uiTransitionDuration;
		buttonTween.method = UITweener.Method.Linear;
		buttonTween.style = UITweener.Style.Once;
		buttonTween.enabled = true;
		buttonTween.onFinished = OnDismissComplete;


	}
	#endregion

	/// <summary>
	/// Parks the button at its hidden Y and the panel at Y = 2000, off screen.
	/// </summary>
	public void Hide()
	{
		inGameStoreButton.transform.localPosition = new Vector3(0, storeButtonHeight, 0);
		popOverRoot.transform.localPosition = new Vector3(0, 2000f, 0);
		showState = ShowState.Hidden;
	}

	/// <summary>
	/// Reveals the store button after a 0.3 s delay. It reuses OnDismissComplete, which leaves the
	/// state Hidden so Show is allowed.
	/// </summary>
	void ShowInGameStoreButtonWithAnimation()
	{
		Vector3 pos = Vector3.zero;
		TweenPosition buttonTween = TweenPosition.Begin(inGameStoreButton, buttonTransitionDuration, pos);
		buttonTween.delay = uiTransitionDuration;
		buttonTween.method = UITweener.Method.Linear;
		buttonTween.style = UITweener.Style.Once;
		buttonTween.enabled = true;
		buttonTween.onFinished = OnDismissComplete;
	}

	void OnDismissComplete(UITweener t)
	{
		showState = ShowState.Hidden;
	}

	/// <summary>
	/// Destroys the parent of the panel root, so the whole store UI hierarchy goes with it.
	/// </summary>
	public void DestroyUI()
	{
		GameObject uiRoot = popOverRoot.transform.parent.gameObject;
		Destroy(uiRoot);
	}

	#region Views

	/// <summary>
	/// Builds views on the first successful call only. Later calls just refresh chips and slide the
	/// button back in.
	/// </summary>
	void InitViews()
	{
		UpdatePlayerChipsAmount();

		if (viewInited)
		{
			ShowInGameStoreButtonWithAnimation();
			return;
		}


		// set up category sprites
		List<string> categoriesList = CASInGameStoreItemsInfoManager.instance.GetAllCategoriesInfo();

		// Sprites and categories are paired by index. On a count mismatch it aborts, and because
		// viewInited stays false a later call retries.
		if (categoriesList.Count != categoryIconSprites.Length)
		{
			CASDebug.LogError("Wrong category information!");
			return;
		}

		for (int i = 0; i < categoriesList.Count; i++)
		{
			UISprite iconSprite = categoryIconSprites[i];
			GameObject buttonGo = iconSprite.transform.parent.gameObject;

			// OnClickCategoryButton and RefreshItemsForCategory rely on this name to identify the
			// category.
			buttonGo.name = categoriesList[i];		// the boject's name is the category name
			UIEventListener.Get(buttonGo).onClick = OnClickCategoryButton;

			string iconSpriteName = CASInGameStoreItemsInfoManager.instance.GetCategoryIconSpriteName(buttonGo.name);
			iconSprite.spriteName = iconSpriteName;
		}

		ShowInGameStoreButtonWithAnimation();

		ResizePanel();

		// show featured items
		RefreshItemsForCategory(categoryIconSprites[0].transform.parent.name);

		// view inited
		viewInited = true;
	}

	/// <summary>
	/// Example with manualHeight 960 and bottom buttons 100: uiHeightInPixel = 960 − 91 − 100 =
	/// 769, newHalfHeight = 769 − 91 − 116 = 562, newY = −91 − 281 = −372, and uiHeight = 769 + 91
	/// = 860.
	/// </summary>
	void ResizePanel()
	{
		int topHeight = 91;
		int uiHeightInPixel = (int)(scalableUIRoot.manualHeight - (topHeight) - hudViewController.GetBottomButtonsHeight());


		// resize the background
		Vector3 bgScale = backgroundSprite.transform.localScale;
		bgScale.y = uiHeightInPixel;
		backgroundSprite.transform.localScale = bgScale;

		// set clip panel size
		Vector4 range = itemsClippingPanel.clipRange;
		float halfWidth = range.z / 2;
		float newHalfHeight = uiHeightInPixel - topHeight - bottomHeight;
		float newY = -topHeight - newHalfHeight / 2;

		// NGUI clipRange holds centre in x,y and size in z,w. Centring x at half the width keeps
		// the clip area's left edge at local 0, and y and w place the list below the top band.
		range.x = halfWidth;
		range.y = newY;
		range.w = newHalfHeight;

		itemsClippingPanel.clipRange = range;

		// and scrollBar BG
		Vector3 scrollBarBGSpriteScale = scrollBarBGSprite.transform.localScale;
		scrollBarBGSpriteScale.y = range.w;
		scrollBarBGSprite.transform.localScale = scrollBarBGSpriteScale;

		// The top band is added back so the hide position moves the whole panel out of view.
		uiHeight = uiHeightInPixel + topHeight;
	}

	/// <summary>
	/// Reuses pooled rows. With 5 existing rows and 3 slugs, rows 3–4 are deactivated. With 7
	/// slugs, 2 new rows are instantiated.
	/// </summary>
	void RefreshItemsForCategory(string categoryName)
	{
		draggablePanel.ResetPosition();

		selectedCategoryName = categoryName;
		List<string> storeItemSlugs = itemsManager.GetItemSlugsForCategory(categoryName);

		int maxCount = storeItemSlugs.Count > storeItems.Count ? storeItemSlugs.Count : storeItems.Count;

		for (int i = 0; i < maxCount; i++)
		{
			if (i >= storeItemSlugs.Count)
			{
				storeItems[i].gameObject.SetActive(false);
				continue;
			}
			
			string slug = storeItemSlugs[i];
			GameObject storeItemGo;

			// New rows take the next index, so Insert(i) is an append here.
			if (i >= storeItems.Count)
			{
				CASInGameStoreItem storeItem = (CASInGameStoreItem)Instantiate(storeItemPrefab);
				storeItem.ItemSlug = slug;
				
				storeItems.Insert(i, storeItem);
				storeItem.SetDraggablePanel(draggablePanel);
				
				storeItemGo = storeItem.collider.gameObject;
				storeItemGo.transform.parent = storeItemsTable.transform;
				storeItemGo.transform.localScale = Vector3.one;
				storeItemGo.transform.localPosition = Vector3.zero;
				
				UIEventListener.Get(storeItemGo).onClick = OnClickStoreItemButton;
				
				// remove Panel from prefab so the UITable can handle it
				UIPanel storeItemPanel = storeItem.GetComponent<UIPanel>();
				if (storeItemPanel != null)
				{
					// DestroyImmediate is used because Destroy is deferred to the end of the
					// frame, and the Reposition call below runs in this frame.
					DestroyImmediate(storeItemPanel);
				}
			}
			else
			{
				storeItemGo = storeItems[i].gameObject;
				storeItemGo.SetActive(true);
				storeItems[i].ItemSlug = slug;
			}

			storeItems[i].DeSelect(false);
			// The zero-padded price prefix makes name order follow price order, e.g. 250 →
			// "0000000250" sorts before 1000 → "0000001000".
			storeItemGo.name = ConvertPriceToName((storeItems[i].itemInfo.price)) + " " + storeItems[i].itemInfo.name;
		}
		
		storeItemsTable.Reposition();

		scrollBar.scrollValue = 0;
		draggablePanel.ResetPosition();
	}
	#endregion

	void UpdatePlayerChipsAmount()
	{
		playerBankChipsLabel.text = CASUserContext.availableChips.ToString();
	}

	/// <summary>
	/// Left-pads with zeros to 10 characters. Longer strings are returned unchanged.
	/// </summary>
	string ConvertPriceToName(int number)
	{
		int length = 10;

		string text = number.ToString();
		while( text.Length < length )
		{
			text = "0" + text;
		}

		return text;
	}

	#region Events

	/// <summary>
	/// Ignored unless fully shown. Clicking the current category only updates the button sprites.
	/// </summary>
	void OnClickCategoryButton(GameObject go)
	{
		if (showState != ShowState.Shown)
		{
			return;
		}

		if (selectedCategoryName != go.name)
		{
			RefreshItemsForCategory(go.name);
		}

		foreach(UISprite categoryButtonSprite in categoryIconSprites)
		{
			GameObject buttonGo = categoryButtonSprite.transform.parent.gameObject;
			// Each category button needs a child named "Background"; otherwise Find returns null
			// and the .gameObject access throws.
			GameObject background = buttonGo.transform.Find("Background").gameObject;
			UISprite buttonSprite = background.GetComponent<UISprite>();
			
			if (buttonSprite != null)
			{
				// The clicked button gets "Option_bg" and every other button gets
				// "Selected_Option_bg".
				buttonSprite.spriteName = buttonGo == go ? "Option_bg" : "Selected_Option_bg";
			}
		}
	}

	/// <summary>
	/// Toggles selection and keeps at most one item selected. Any previous selection is deselected
	/// first, and an unaffordable item has its price highlighted.
	/// </summary>
	void OnClickStoreItemButton(GameObject go)
	{
		CASInGameStoreItem item = go.GetComponent<CASInGameStoreItem>();
		if (item == null)
		{
			CASDebug.LogError("Couldn't find CASInGameStoreItem component from the object", go);
			return;
		}

		if (item.Selected)
		{
			item.DeSelect(true);
			selectedItem = null;
		}
		else
		{
			if (selectedItem != null)
			{
				selectedItem.DeSelect(false);
			}

			item.Select(true);

			if (item.itemInfo.price > CASUserContext.availableChips)
			{
				item.HighlightPriceLabel();
			}

			selectedItem = item;
		}

		storeItemsTable.Reposition();
	}

	/// <summary>
	/// Expects selectedItem to be set. The target is chosen by whether the clicked object is the
	/// for-me button's GameObject.
	/// </summary>
	void OnClickBuyItemButton(GameObject go)
	{
		bool buyForMe = false;
		if (go == buttonsContainer.buyForMeButton.gameObject)
		{
			buyForMe = true;
		}

		itemsManager.BuyItem(selectedItem.ItemSlug, buyForMe ? CASGameContext.myId : CASGameContext.opponentId);
	}

	void OnCloseButtonClicked(GameObject go)
	{
		if (showState != ShowState.Shown)
		{
			return;
		}

		Dismiss();
	}

	/// <summary>
	/// Shares the close button's Shown-only guard.
	/// </summary>
	void OnBackgroundOverlayClicked(GameObject go)
	{
		OnCloseButtonClicked(go);
	}
	#endregion
}
