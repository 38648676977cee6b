/*
 * Drives the store screen, which switches between an index page of shop buttons and a right-hand
 * part listing categories, colours and items for one shop path. The two views are swapped by
 * enabling one UIAnchor, disabling the other and parking the hidden root far off-screen, and
 * IsInIndexPage reads the index anchor's state back as the flag. LoadData enters a shop and, only
 * when the path changes, starts SetupLayout to reload the categories. SelectCategory then loads
 * colours and items in order, repositioning the colour selector and the scroll panel between steps
 * from the heights of the grids above them. Index and lock clicks pass through a one-shot gate
 * that ReturnToIndexPage re-opens.
 */
using UnityEngine;
using System.Collections;

public class StoreViewController : HNViewController {
    public const float SCREEN_HEIGHT = 480F;
    public const float SCROLL_PANEL_BASE_Y = 200F;
    public const float CLIPPING_CENTER_X = 50F;
    public const float CLIPPING_SIZE_X = 640F;
    public const float GRID_OFFSET_Y = 8F;
    public const float COLOR_GRID_POS_Y = -53F;
    public const float TOP_SPACE_Y = 20F;

    static Vector3 INDEX_LOCK_COLLIDER_CENTER = new Vector3(2.66F, 0, 0);
    public static Vector3 INDEX_DISPLAY_POS = new Vector3(-52.58571F, 516.6818F, -1);
    /// <summary>
    /// Hiding moves a root 10000 units away instead of deactivating it, so its components keep
    /// running and can be anchored back into place.
    /// </summary>
    public static Vector3 INDEX_HIDE_POS = Vector3.up*10000;
    public static Vector3 RIGHTPART_DISPLAY_POS = new Vector3 (-320F, 533.0002F, 0);
    public static Vector3 RIGHTPART_HIDE_POS = Vector3.left * 10000;

    string path;
    bool needColors;
	StoreGenderFreePageInfo genderFreePageInfo;
    int myLevel;
	
	public StorePopupController popupController;
	public StoreCategoriesViewController categoriesController;
	public StoreColorsViewController colorsController;
	public StoreItemsViewController itemsController;
    public Transform rightPartTrans;
    UIAnchor rightPartAnchor;
    public Transform indexButtonRootTrans;
    UIAnchor indexButtonRootAnchor;
	public CustomUIButton gunShopIndexButton;
	public CustomUIButton generalStoreIndexButton;
	public CustomUIButton westernWearIndexButton;
	public CustomUIButton barberShopIndexButton;
	public CustomUIButton indianTradingIndexButton;
	public CustomUIButton wampumIndexButton;	
    /// <summary>
    /// Set by ConfigIndexPage; while true, ResetIndexButtonColor leaves the gun shop button as
    /// LockButton configured it.
    /// </summary>
    bool lockGunShop;
    public GameObject gunShopIndexLock;
    bool lockIndianTrading;
    public GameObject indianTradingIndexLock;
    
	//changed to HideInInspector instead of "NonSerialized" to preserve the value across scene loads,
	//thus prevent store index page button being clickable again after initial click.
	[HideInInspector]
	public bool couldClickIndexButton = false;			//prevent clicking category button multiple times
    public GameObject backBtn;
    public GameObject getMoreWampum;
    //property for use by tutorial.
    bool backBtnMaskedInTut = false;

	public UILabel myNameLabel;
	public UILabel myMoneyLabel;
	public UILabel myWampumLabel;

    public GameObject colorsRoot;
    public UIGrid colorsGrid;
    public UIGrid categoryGrid;

    public GameObject scrollOutline;
    public GameObject scrollPanel;
    public GameObject clickProtector;
    public UIRoot uiRoot;

    public bool BackBtnMaskedInTut{
        get{ return backBtnMaskedInTut; }
    }

	public string SelectedCategory {
		get{ 
			if(categoriesController == null)
				return null;
			return categoriesController.SelectedIconKey;
		}
	}
	
	/// <summary>
	/// True for every non-null path that lacks "general-store", and false before any path is
	/// loaded; the value is passed to the item list and the detail popup.
	/// </summary>
	public bool OnlyOne {
		get { 
			if(path == null)
				return false;
			return path.Contains("general-store") == false; 
		}
	}
	
	public string SelectedColor {
		get{ 
			if(colorsController == null)
				return null;
			return colorsController.SelectedIconKey; 
		}
	}
	
	public string SelectedItem {
		get{ 
			if(itemsController == null)
				return null;
			return itemsController.SelectedIconKey; 
		}
	}
	
	public bool NeedColors {
		get{ return needColors; }
	}
	
	public StoreGenderFreePageInfo PageInfo {
		get{ return genderFreePageInfo; }
	}
    
	/// <summary>
	/// Counts as loading while any of the four sub-controllers is fetching or while the detail
	/// popup is open.
	/// </summary>
	public bool IsLoading {
		get{ 
            return 
                colorsController.IsLoadingData || 
                itemsController.IsLoadingData || 
                categoriesController.IsLoadingData || 
                popupController.IsLoadingData || 
                popupController.IsShowing; 
        }
	}
    
    /// <summary>
    /// LoadData and ReturnToIndexPage toggle the two anchors in opposite directions, so the index
    /// anchor's enabled state doubles as the page flag.
    /// </summary>
    public bool IsInIndexPage {
        get { return indexButtonRootAnchor.enabled; }
    }

    public override void Awake() {
        base.Awake();
        rightPartAnchor = rightPartTrans.GetComponent<UIAnchor>();
        indexButtonRootAnchor = indexButtonRootTrans.GetComponent<UIAnchor>();
	}
	
	//call this method when displaying index page
	public void ResetIndexButtonColor() {
		// Locked buttons are skipped so a reset does not undo the locked look applied in
		// ConfigIndexPage.
		if(lockGunShop == false)
			gunShopIndexButton.Reset();
		generalStoreIndexButton.Reset();
		westernWearIndexButton.Reset();
		barberShopIndexButton.Reset();
		if(lockIndianTrading == false)
			indianTradingIndexButton.Reset();
		wampumIndexButton.Reset();
	}
	
    public void ReturnToIndexPage() {
        indexButtonRootAnchor.enabled = true;
        rightPartAnchor.enabled = false;
        rightPartTrans.localPosition = RIGHTPART_HIDE_POS;
        // Re-opens the gate in OnClickEvent and OnClickWithObject, allowing one more index or lock
        // click.
        couldClickIndexButton = true;
        itemsController.HideView();
    }
    
    /// <summary>
    /// Returns the grid's laid-out height plus GRID_OFFSET_Y. With 5 children, maxPerLine 3 and
    /// cellHeight 40: ceil(4.5/3)=2 rows, 80+8=88. With 3 children: ceil(2.5/3)=1 row, 48. With no
    /// children the ceiling of -0.5/3 is 0, so no offset is added. When maxPerLine is 0 (one line),
    /// a non-empty grid counts as one cell height with no offset.
    /// </summary>
    static float GetGridHeight(UIGrid grid) {
        int childCount = grid.transform.childCount;
        if (grid.maxPerLine == 0) {
            return childCount == 0 ? 0 : grid.cellHeight;
        }

        float gridHeight = Mathf.Ceil((childCount - 0.5f) / (float)grid.maxPerLine) * grid.cellHeight;
        if (gridHeight > 0.01f) {
            gridHeight += GRID_OFFSET_Y;
        }
        return gridHeight;
    }

    /// <summary>
    /// Moves the colour selector below however many category rows exist, so it has to run after the
    /// category grid is filled.
    /// </summary>
    void PositionColorSelector() {
        float categoryGridHeight = GetGridHeight(categoryGrid);
        TransformUtils.SetLocalPositionY(colorsRoot.transform, COLOR_GRID_POS_Y - categoryGridHeight);
    }

    /// <summary>
    /// Splits the screen below the category and colour grids. With totalHeight 100 and manualHeight
    /// 480, the click protector is centred at -50 with height 100, and the outline is centred at
    /// -290 with height 380. The panel moves to -100, and its clip centre -190, relative to the
    /// panel, also lands at -290 with height 380.
    /// </summary>
    void PositionScrollPanel() {
        float categoryGridHeight = GetGridHeight(categoryGrid);
        float colorGridHeight = GetGridHeight(colorsGrid);

        float totalHeight = categoryGridHeight + colorGridHeight + TOP_SPACE_Y;

        // Vertical adjustment for non-vertical-clipping parts
        TransformUtils.SetLocalPositionY(clickProtector.transform, -totalHeight / 2.0f);
        TransformUtils.SetLocalScaleY(clickProtector.transform, totalHeight);
        TransformUtils.SetLocalPositionY(scrollOutline.transform, -(totalHeight + uiRoot.manualHeight) / 2.0f);
        TransformUtils.SetLocalScaleY(scrollOutline.transform, uiRoot.manualHeight - totalHeight);

        // Vertical adjustment for the vertical-clipping part
        TransformUtils.SetLocalPositionY(scrollPanel.transform, -totalHeight);
        UIPanel panel = scrollPanel.GetComponent<UIPanel>();
        var clipRange = panel.clipRange;
        clipRange.y = (totalHeight - uiRoot.manualHeight) / 2.0f;
        clipRange.w = uiRoot.manualHeight - totalHeight;
        panel.clipRange = clipRange;
    }

    /// <summary>
    /// Locked buttons get a lock overlay whose collider is recentred and routed to
    /// OnClickWithObject. For unlocked buttons the overlay object is destroyed, so this is meant to
    /// be called once per scene setup.
    /// </summary>
    public void ConfigIndexPage(bool lockGunShop, bool lockIndianTrading) {
        this.lockGunShop = lockGunShop;
        this.lockIndianTrading = lockIndianTrading;
        
        if (lockGunShop) {
			LockButton(gunShopIndexButton);
			gunShopIndexLock.GetComponent<BoxCollider>().center = INDEX_LOCK_COLLIDER_CENTER;
            UIEventListener.Get(gunShopIndexLock.gameObject).onClick = OnClickWithObject;
        } else {
            GameObject.Destroy(gunShopIndexLock);
        }
        
        if (lockIndianTrading) {
			LockButton(indianTradingIndexButton);
			indianTradingIndexLock.GetComponent<BoxCollider>().center = INDEX_LOCK_COLLIDER_CENTER;
            UIEventListener.Get(indianTradingIndexLock.gameObject).onClick = OnClickWithObject;
        } else {
            GameObject.Destroy(indianTradingIndexLock);
        }
    }
    
    public override void LoadData(Hashtable data) {
        rightPartAnchor.enabled = true;
        indexButtonRootAnchor.enabled = false;
        indexButtonRootTrans.localPosition = INDEX_HIDE_POS;
        
		// Compared before path is overwritten; only a new path triggers a rebuild, so reloading
		// the same shop keeps its current layout.
		bool pathChange = (path != data["path"].ToString());
		path = data["path"].ToString();
		// The unboxing casts require data to hold a boxed int here and a boxed bool under
		// "needClear" whenever the path changes.
		myLevel = (int)data["myLevel"];
		genderFreePageInfo = data["pageInfo"] as StoreGenderFreePageInfo;
		needColors = genderFreePageInfo.needColors;
        string autoPopupItemSlug = data.ContainsKey("autoPopupItemSlug") ? data["autoPopupItemSlug"].ToString() : null;
        
        if (pathChange) {
			StartCoroutine(SetupLayout(genderFreePageInfo.needCategories, autoPopupItemSlug, (bool)data["needClear"]));
        }
    }
	
	public void UpdateMyData(Hashtable data) {
		HNLocalizationUtils.SetUILabelText(myNameLabel, data["myName"].ToString());
		HNLocalizationUtils.SetUILabelText(myMoneyLabel, data["myMoney"].ToString());
		HNLocalizationUtils.SetUILabelText(myWampumLabel, data["myWampum"].ToString());
	}

    /// <summary>
    /// Clearing is followed by a one-frame wait before categories are requested again. Category
    /// selection later arrives through SelectCategory, not from here.
    /// </summary>
    IEnumerator SetupLayout(bool needCategories, string autoPopupItemSlug, bool needClear) {
		//if this is not the first time the item is loaded, clear them all before repopulating again.
		if(needClear){
			categoriesController.Clear();
			colorsController.Clear();
			itemsController.Clear();
			yield return 0;
		}
        Hashtable data = new Hashtable() { 
			{"genderName", genderFreePageInfo.genderName},
			{"needCategories", needCategories},
			{"onClick", new UIEventListener.VoidDelegate(OnClickEvent)},
			{"categoryInfos", genderFreePageInfo.categories} ,
			{"autoPopupItemSlug", autoPopupItemSlug}
		};
		categoriesController.StartCoroutine(categoriesController.LoadDataCo(data));
    }
	
	public IEnumerator SelectCategory(Hashtable data) {
		string categoryName = data["categoryName"].ToString();
        categoriesController.SelectIcon(categoryName);
        // The category grid now has its final size, so the colour selector can be placed before
        // the colours load.
        PositionColorSelector();
		yield return StartCoroutine(colorsController.LoadDataCo(new Hashtable() {
			{"onClick", new UIEventListener.VoidDelegate(OnClickEvent)},
			{"colorInfos", data["colorInfos"]},
			{"selectedColorSlug", data["selectedColorSlug"]}
		}));

        // Runs after the colours finish loading because the panel's top edge depends on the colour
        // grid's height.
        PositionScrollPanel();
		yield return StartCoroutine(itemsController.LoadDataCo(new Hashtable() {
			{"onlyOne", OnlyOne},
			{"onClick", new UIEventListener.VoidDelegate(OnClickItem)},
			{"itemInfos", data["itemInfos"]} ,
			{"pageName", data["pageName"]},
			{"myLevel", myLevel},
			{"categoryName", categoryName}
		}));

        // Runs last so the items being highlighted already exist in the list.
        UpdateSelectedItem();
    }
	
	public void SelectColor(string colorSlug) {
        string categoryName = SelectedCategory;
		colorsController.SelectIcon(colorSlug);
		itemsController.ResetColor();
		
		if(StoreCommon.selectedDressing.ContainsKey(categoryName)) {
			string currentDressingName = StoreCommon.selectedDressing[categoryName].ToString();
			// Keeps everything up to and including the last underscore and appends the new colour
			// slug. If there is no underscore, the result is the colour slug alone.
			string toChangeDressName = currentDressingName.Substring(0, currentDressingName.LastIndexOf("_")+1) + colorSlug;
            
            if (currentDressingName != toChangeDressName) {
                // For hair and beard, the name without its colour suffix is broadcast instead.
                if (categoryName == "hair" || categoryName == "beard") {
					toChangeDressName = currentDressingName.Substring(0, currentDressingName.LastIndexOf("_"));
				}
				
				if (currentDressingName.Contains(UserContext.instance.KEY_WORD_NO_COLOR)) {
					toChangeDressName = currentDressingName;
				}
                
                // Items named with the no-mesh keyword never broadcast a dress change.
                if(currentDressingName.Contains(UserContext.instance.KEY_WORD_NO_MESH) == false){
                    Messenger.Broadcast<string, string>(MessengerEventType.CHANGE_DRESS_EVENT, "TakeIt", toChangeDressName);
                }
            }
		}
	}
    
    public void UpdateIndianItem(string slug) {
        itemsController.UpdateIndianItem(slug);
    }

    public void UpdateSelectedItem() {
        string categoryName = SelectedCategory;
        
        // Gun shop items are looked up under the "weapon" key regardless of the selected category.
        if(path.Contains("gun-shop")){
				categoryName = "weapon";
        }
                    
        string itemName;
        if (categoryName != null && StoreCommon.selectedDressing.ContainsKey(categoryName)) {
            itemName = StoreCommon.selectedDressing[categoryName].ToString();
            // Because && binds tighter than ||, a beard name always loses its colour suffix, while
            // a hair name loses it only when it lacks the no-colour keyword.
            if (categoryName == "beard" || 
                categoryName == "hair" && !itemName.Contains(UserContext.instance.KEY_WORD_NO_COLOR)) {
                    itemName = itemName.Substring(0, itemName.LastIndexOf('_'));
                }
        }
        else {
            itemName = string.Empty;
        }
        itemsController.SelectIcon(itemName);
    }
	
	public void UpdateItemQty(string itemSlug) {
		itemsController.UpdateQty(itemSlug);
	}
	
	public void ShowItemDetail(Hashtable data) {
        StoreItemInfo itemInfo = data["itemInfo"] as StoreItemInfo;
		if(itemInfo == null || popupController.IsShowing)
			return;
        
        // Writes into the caller's table so the popup receives the same OnlyOne value as the item
        // list.
        data["onlyOne"] = OnlyOne;
		popupController.Show(data);

        //try the equipment
        Messenger.Broadcast<string, string>(MessengerEventType.CHANGE_DRESS_EVENT, "TryOn", itemInfo.slug);
	}
    
    public void EnableBackBtn(bool enabled) {
        backBtn.collider.enabled = enabled;
    }

    public void EnableMoreWampumBtn(bool enabled) {
        getMoreWampum.collider.enabled = enabled;

        if (enabled) {
            // Only ever sets the static flag; disabling the button leaves it as it was.
            StoreScene.enableGetWampumBtn = true;
        }
    }

    void OnClickItem(GameObject go) {
		// The item's slug is taken from the name of the clicked object's parent.
		string itemSlug = go.transform.parent.name;
		Messenger.Broadcast<string>(MessengerEventType.UI_EVENT, itemSlug);
	}

    public bool ItemIsLocked(string slug) {
		return itemsController.ItemIsLocked(slug);
    }
    
    public override void OnClickEvent(GameObject go) {
        // Objects whose names start with "Index" pass through only while the gate is open, and the
        // first such click closes it until ReturnToIndexPage runs.
        if (go.name.StartsWith("Index")) {
            if (couldClickIndexButton) {
                couldClickIndexButton = false;
                base.OnClickEvent(go);
            }
        }
        else {
            base.OnClickEvent(go);
        }
    }
	
	public override void OnClickWithObject(GameObject go) {
        if (go.name == "Lock") {
            if (couldClickIndexButton) {
                couldClickIndexButton = false;
                base.OnClickWithObject(go);
            }
        }
        else {
            base.OnClickWithObject(go);
        }
    }
}
