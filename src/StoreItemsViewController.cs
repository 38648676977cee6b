using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System;

/// <summary>
/// Lists store items as icon groups, one child group per inner list, and on the
/// "indian-trading-post" page shows one selectable upgradeable item per group instead.
/// </summary>
public class StoreItemsViewController : StoreBaseIconGroupViewController
{
	public NGUIUtilScalableUIRoot scalableRoot;         // The root object of this view
	public GameObject itemGroupPrefab;
	public UITable rootTable;

	public GameObject indianItemIntroObject;
	public StoreIndianItem indianItemPrefab;

	// We still keep track of these tutorial items for now so that they'll be scrolled to, since the normal tutorial arrow flows don't work here :(
	List<GameObject> tutorialItems = new List<GameObject>();

	private string pageName;
	private UIEventListener.VoidDelegate onClick;
	private bool onlyOne;
	private int myLevel;
	
	private Vector2 normalTablePadding = new Vector2(0, 12);
	private Vector2 indianItemTablePadding = new Vector2(0, 4);
	
	private float normalXOffset = -35;
	private float indianItemXOffset = -45;
	
	private BoxCollider _cancelButtonCollider;

	#region Indian item properties
	
	private StoreIndianItem selectedIndianItem;
	private Dictionary<string, StoreIndianItem> slugToIndianItems;
	
	#endregion
	
	/// <summary>
	/// Created on first use, so the full-screen cancel collider only exists once something touches
	/// it.
	/// </summary>
	private BoxCollider cancelButtonCollider
	{
		get
		{
			if(_cancelButtonCollider == null)
			{
				_cancelButtonCollider = CreateCancelButton();
			}
			
			return _cancelButtonCollider;
		}
	}

	protected override void Init()
	{
		this.bgTransformPath = "Button/Background";
		this.selectedImageName = "wear-selected-bg";
		this.selectedImageScale = new Vector3(108, 108, 1);
		this.unselectedImageName = "room-items-background";
		this.unselectedImageScale = new Vector3(94, 94, 1);
	}

	/// <summary>
	/// Clears the previous page first, then waits a frame so the destroyed children are gone before
	/// new groups are added and the table repositions.
	/// </summary>
	public override IEnumerator LoadDataCo(Hashtable data)
	{
		isLoadingData = true;
		Clear();

		yield return new WaitForEndOfFrame();
		this.selectedIndianItem = null;

		onClick = data["onClick"] as UIEventListener.VoidDelegate;
		// Throws if "onlyOne" or "myLevel" is missing or not of the unboxed type, since both are
		// cast directly.
		onlyOne = (bool) data["onlyOne"];

		string categoryName = data["categoryName"].ToString();
		pageName = data["pageName"].ToString();
		myLevel = (int) data["myLevel"];

		List<List<StoreItemInfo>> allItems = data["itemInfos"] as List<List<StoreItemInfo>>;
		bool isIndianItems = pageName == "indian-trading-post";
		
		this.slugToIndianItems = new Dictionary<string, StoreIndianItem>();
		
		this.rootTable.padding = isIndianItems ? indianItemTablePadding: normalTablePadding;
		
		// Update X positions of table to center the content, since we are using an oversize background texture
		Vector3 pos = rootTable.transform.localPosition;
		pos.x = isIndianItems ? indianItemXOffset : normalXOffset;
		rootTable.transform.localPosition = pos;

		int groupCount = 0;
		for(int i=0; i<allItems.Count; i++)
		{
			// Only the first group of the general store's non-duel category gets the bounty offer.
			bool withXpBooster = (i == 0 && pageName == "general-store" && categoryName == "non-duel"); 
			
			List<StoreItemInfo> groupInfo = allItems[i];
			GameObject group = NGUITools.AddChild(this.gameObject, this.itemGroupPrefab);
			// Zero-padded names keep the table's child order equal to the group order, for example
			// group 7 becomes "007-ItemGroup".
			group.name = String.Format("{0:000}-ItemGroup", groupCount);
			
			if(isIndianItems)
			{
				yield return StartCoroutine(PopulateIndianItems(groupInfo, group));
			}
			else
			{
				yield return StartCoroutine(PopulateItemsUnderGroup(groupInfo, group, withXpBooster));
			}

			groupCount ++;
		}
		
		yield return 0;
		
		// In the Indian area, show the intro tag
		if(isIndianItems)
		{
			// Parenting the intro object to the table lets the reposition place it with the
			// groups; Clear moves it back out so it is not destroyed with them.
			this.indianItemIntroObject.transform.parent = rootTable.transform;
			this.indianItemIntroObject.SetActive(true);
			
			// Start playing stars
			StartCoroutine("PlayIndianItemStarAnimation");
		}
		
		// Runs before the intro object is re-centered, because the reposition overwrites its x.
		rootTable.Reposition();
		
		// Center the Indian item intro object
		Vector3 localPos = indianItemIntroObject.transform.localPosition;
		// This runs on every page, not just the trading post.
		localPos.x = 0;
		indianItemIntroObject.transform.localPosition = localPos;

		if(isIndianItems)
		{
			// Disable cancel button collider to avoid stealing clicks
			cancelButtonCollider.enabled = false;
		}

		isLoadingData = false;
	}
	
	public override void Clear ()
	{
		base.Clear ();
		
		if(indianItemIntroObject != null)
		{
			// Must move out before the child loop below, otherwise the intro object would be
			// destroyed with the groups.
			this.indianItemIntroObject.transform.parent = this.transform.parent;
			this.indianItemIntroObject.SetActive(false);
		}

		foreach(Transform t in this.transform)
		{
			// Destroy is deferred to the end of the frame, which is why LoadDataCo waits a frame
			// after calling this.
			Destroy(t.gameObject);
		}
	}
	
	public void HideView()
	{
		// Reset Indian item
		if(selectedIndianItem != null)
		{
			selectedIndianItem.UnSelect();
			selectedIndianItem = null;
		}

		// Touching the property here creates the collider if it does not exist yet.
		cancelButtonCollider.enabled = false;
		
		// Stops star animation
		StopCoroutine("PlayIndianItemStarAnimation");
	}
	
	public void BeginWaitingForResponse()
	{
		if(selectedIndianItem != null)
		{
			selectedIndianItem.SetUpgradeButtonEnableStatus(false);
		}
	}
	
	public void EndWaitingForResponse()
	{
		if(selectedIndianItem != null)
		{
			selectedIndianItem.SetUpgradeButtonEnableStatus(true);
		}
	}

	/// <summary>
	/// Hidden when the item has no config or is disabled; otherwise shown when in store or already
	/// owned.
	/// </summary>
	bool IsVisibleInStore(string slug)
	{
		// First check if it's in config.
		TItemBase itemConfig = ItemConfigManager.GetItemBaseConfig(slug);
		if(itemConfig == null)
		{
			return false;
		}
		
		// This overrides in_store flag. If not disabled, we can show the item.
		if(itemConfig.Disabled)
		{
			return false;
		}

		// OK, item is active in the config, so we check if it should be visible.
		if(itemConfig.In_store)
		{
			return true;
		}
		
		// In_store flag is not true. But, maybe user already has it.
		TPlayerItem playerItem = UserContext.instance.GetPlayerItem(slug);
		if(playerItem != null && playerItem.Owned_qty > 0)
		{
			// OK, user has it. So we must show it.
			// Example: user bought beaver_coat. Now it's out of season, it is_out_of_store in config. User already owns it. We must show it.
			return true;
		}

		return false;
	}

	/// <summary>
	/// Null infos and unknown slugs sort first; otherwise ascending required level, and within a
	/// level descending slug.
	/// </summary>
	int CmpGroupItems(StoreItemInfo x, StoreItemInfo y)
	{
		if (x == null)
		{
			return y == null ? 0 : -1;
		}

		if (y == null)
		{
			return 1;
		}

		TItemBase a = ItemConfigManager.GetItemBaseConfig(x.slug);
		if (a == null)
		{
			return ItemConfigManager.GetItemBaseConfig(y.slug) == null ? 0 : -1;
		}

		TItemBase b = ItemConfigManager.GetItemBaseConfig(y.slug);
		if (b == null)
		{
			return 1;
		}

		if (a.Required_level == b.Required_level)
		{
			// Arguments are reversed on purpose, giving descending slug order for equal levels.
			return y.slug.CompareTo(x.slug);
		}

		return a.Required_level.CompareTo(b.Required_level);
	}

	
	/// <summary>
	/// Populate items into the item group
	/// </summary>
	IEnumerator PopulateItemsUnderGroup(List<StoreItemInfo> groupItems, GameObject group, bool withXpBooster = false)
	{
		int holeCount = 0;
		// Sorting comes before the bounty insert, so the bounty entry always stays first.
		groupItems.Sort(CmpGroupItems);

		// Throws on an empty group, since index 0 is read before any count check.
		if(withXpBooster && groupItems[0].slug != "bounty_hunter")
		{
			string bounty_desc = HNStrings.Get(HNString.bountyItemDesc);
			string bounty_effectDest = HNStrings.Get(HNString.bountyItemEffectDest);
			string bounty_title = HNStrings.Get(HNString.bountyItemTitle);

			groupItems.Insert(0, new StoreItemInfo("bounty_hunter", bounty_title, bounty_desc ,bounty_effectDest));
		}
		
		for(int i=0; i<groupItems.Count; i++)
		{
			StoreItemInfo itemInfo = groupItems[i];
			TItemBase itemBaseConfig = ItemConfigManager.GetItemBaseConfig(itemInfo.slug);

			// Empty slugs and the bounty entry are shown even with no config; other items need
			// config and store visibility.
			if(itemInfo.slug == string.Empty || itemInfo.slug == "bounty_hunter" || (itemBaseConfig != null && IsVisibleInStore(itemInfo.slug)))
			{
				GameObject item = NGUITools.AddChild(group, this.singleIconPrefab);

                UIPanel autoGenPanel = item.GetComponent<UIPanel>();
                if (autoGenPanel != null)
                {
                    // The prefab's own panel is removed, so the icon draws under the view's panel.
                    Destroy(autoGenPanel);
                }

				// slug to cache
				string fullSlug = itemInfo.slug;
				
				// add color info for hair & beard
				if( (itemInfo.slug.Contains("hair") && !itemInfo.slug.Contains(UserContext.instance.KEY_WORD_NO_COLOR)) || itemInfo.slug.Contains("beard") )
				{
					StoreViewController storeViewController = NGUITools.FindInParents<StoreViewController>(this.gameObject);
					
					if(string.IsNullOrEmpty(storeViewController.SelectedColor))
						storeViewController.colorsController.SetDefaultIconKey();
					
					// Hair and beard icons carry the selected color in the name, for example a
					// slug "x_hair" with color "red" gives "x_hair_red"; ResetColor later swaps
					// that part.
					fullSlug = itemInfo.slug + "_" + storeViewController.SelectedColor;
				}
								
				// Skipped items are subtracted from the index so shown items stay numbered 000,
				// 001, 002 without gaps.
				item.name = String.Format("{0:000}-Item-{1}", i - holeCount, fullSlug);

				GameObject button = item.transform.Find("Button").gameObject;
				this.InitButtonScript(button, Color.white, this.onClick);

				StoreItemIconController iconController = item.GetComponent<StoreItemIconController>();

				iconController.LoadData(new Hashtable() {
					{"itemInfo", itemInfo},
					{"onlyOne", onlyOne},
					{"myLevel", myLevel}
				});
				
				// Keyed by the plain slug, so UpdateQty and ItemIsLocked find the icon regardless
				// of color.
				this.singleIconTransformDict[itemInfo.slug] = item.transform;
				
				// Check if this item shows a tutorial arrow
				if(TutorialUtils.TUT_STORE_ITEM_SLUGS.Contains(itemInfo.slug))
				{
					tutorialItems.Add(item.transform.Find("Button").gameObject);
				}

				rootTable.Reposition();
			}
			else
			{
				holeCount++;
			}
		}
		
		yield return 0;
		
		group.GetComponent<UIGrid>().Reposition();
	}
	
	/// <summary>
	/// Populate all the indian items into the item group
	/// </summary>
	IEnumerator PopulateIndianItems(List<StoreItemInfo> groupItems, GameObject group)
	{
		// Push the group away from the grid, so that the grid won't auto-resize it
		group.transform.localPosition = new Vector3(10000, 10000, 0);
		
		// Keep only the first item of the group
		groupItems.RemoveRange(1, groupItems.Count - 1);
		
		for(int i=0; i<groupItems.Count; i++)
		{
			GameObject indianItemObj = NGUITools.AddChild(group, this.indianItemPrefab.gameObject);
			StoreIndianItem indianItem = indianItemObj.GetComponent<StoreIndianItem>();
			this.slugToIndianItems[groupItems[i].slug] = indianItem;

			// Setup callbacks
			UIEventListener.Get(indianItem.selectItemCollider.gameObject).onClick = OnIndianItemClicked;
			
			StoreItemInfo itemInfo = groupItems[i];
			indianItem.InitUI(itemInfo);
		}
		
		yield return 0;
		
		// Redo grid to re-sort group objects
		group.GetComponent<UIGrid>().Reposition();
	}
	
	IEnumerator PlayIndianItemStarAnimation()
	{
		// One second delay, then one random Normal item sparkles every 8 seconds until HideView
		// stops it by name.
		yield return new WaitForSeconds(1);
		
		int playAnimInterval = 8;
		
		while(true)
		{
			// Find out all the items which are normal
			List<StoreIndianItem> items = new List<StoreIndianItem>();
			foreach(KeyValuePair<string, StoreIndianItem> pair in this.slugToIndianItems)
			{
				if(pair.Value.status == StoreIndianItem.Status.Normal)
				{
					items.Add(pair.Value);
				}
			}
			
			// Play star animation for one random item
			if(items.Count > 0)
			{
				int randomIndex = UnityEngine.Random.Range(0, items.Count);
				items[randomIndex].PlayStarAnim();
			}
			
			yield return new WaitForSeconds(playAnimInterval);
		}
	}
	
	BoxCollider CreateCancelButton()
	{
		GameObject buttonObj = new GameObject("CancelButton");
		// Must share the UI layer or the UI camera will not raycast against it.
		buttonObj.layer = this.gameObject.layer; // NOTE, must same as UI layer!
		
		Transform buttonObjTransform = buttonObj.transform;
		buttonObjTransform.parent = this.scalableRoot.transform;
		buttonObjTransform.localPosition = Vector3.zero;
		buttonObjTransform.localScale = Vector3.one;
		
		BoxCollider collider = buttonObj.AddComponent<BoxCollider>();
		// Covers the whole scaled root, so any click outside the item closes the selection.
		collider.size = new Vector3(scalableRoot.manualWidth, scalableRoot.manualHeight, 1);
		
		UIEventListener.Get(buttonObj).onClick = this.OnCancelButtonClicked;
		
		return collider;
	}
	
	void OnIndianItemUpgradeClicked(GameObject obj)
	{
		// Only reachable through Select, so an item is selected when this runs.
		string slug = this.selectedIndianItem.itemInfo.slug;
		Messenger.Broadcast(MessengerEventType.UPGRADE_INDIAN_ITEM_EVENT, slug);
	}
	
	void OnIndianItemClicked(GameObject obj)
	{
		StoreIndianItem indianItem = obj.GetComponent<StoreIndianItem>();
		
		if(indianItem == null)
		{
			HNDebug.LogError("Can't find StoreIndianItem from object: " + obj, obj);
			return;
		}
		
		// Nothing changed
		if(selectedIndianItem != null && selectedIndianItem == indianItem)
		{
			return;
		}

		// Switch selection
		if(selectedIndianItem != null)
		{
			selectedIndianItem.UnSelect();
		}
			
		indianItem.Select(OnIndianItemUpgradeClicked);
		this.selectedIndianItem = indianItem;
		cancelButtonCollider.enabled = true;
	}
	
	/// <summary>
	/// Perform logic when the cancel button is clicked
	/// </summary>
	void OnCancelButtonClicked(GameObject button)
	{
		if(selectedIndianItem != null)
		{
			// Unselect the indian item
			selectedIndianItem.UnSelect();
			selectedIndianItem = null;

			// Disable the cancel button
			cancelButtonCollider.enabled = false;
		}
	}
	
	public void UpdateIndianItem(string slug)
	{
		// Check if this item is among the indian items
		if(slugToIndianItems.ContainsKey(slug))
		{
			StoreIndianItem item = slugToIndianItems[slug];
			
			// The callback runs after the effect, when the item status has been refreshed.
			StartCoroutine(item.ShowFX(IndianItemRefreshedCallback));
		}
	}
	
	private void IndianItemRefreshedCallback(StoreIndianItem indianItem)
	{
		// If it's the selected item and it is no longer selected after refresh, update selection
		if(selectedIndianItem != null && selectedIndianItem == indianItem
			&& indianItem.status != StoreIndianItem.Status.Selected)
		{
			// If it's maxed out or locked, nothing can be done to it
			if(indianItem.status == StoreIndianItem.Status.MaxedOut 
				|| indianItem.status == StoreIndianItem.Status.Locked)
			{
				// Disable the cancel button
				cancelButtonCollider.enabled = false;
			}
			
			selectedIndianItem = null;
		}
	}

	public void UpdateQty(string itemSlug)
	{
		if(!this.singleIconTransformDict.ContainsKey(itemSlug))
		{
			return;
		}

		Transform target = this.singleIconTransformDict[itemSlug];
		StoreItemIconController itemIconController = target.gameObject.GetComponent<StoreItemIconController>();
		itemIconController.Refresh();
	}
	
	public bool ItemIsLocked(string itemSlug)
	{
		if(!this.singleIconTransformDict.ContainsKey(itemSlug)) 
		{
			return false;
		}
		
		Transform target = this.singleIconTransformDict[itemSlug];
		return target.gameObject.GetComponent<StoreItemIconController>().IsLocked;
	}
	
	public void ResetColor()
	{
		StoreViewController storeView = NGUITools.FindInParents<StoreViewController>(this.gameObject);
		if(!storeView) return;
		StoreItemIconController[] itemIcons = this.gameObject.GetComponentsInChildren<StoreItemIconController>();
		foreach(var item in itemIcons) {
			GameObject storeItemGO = item.gameObject;
			// Depends on the "Item-" name format from PopulateItemsUnderGroup; a name without it
			// throws on index 1.
			string itemName = Regex.Split(storeItemGO.name, "Item-")[1];
			if(string.IsNullOrEmpty(itemName)) continue;
			// The fourth underscore-separated part is treated as the color; names with fewer parts
			// are skipped.
			string[] itemSlug = itemName.Split("_"[0]);
			if(itemSlug.Length < 4) continue;
			string slug = itemSlug[3];
			// Replace changes every occurrence of that part in the name, not only the trailing
			// color.
			string newName = storeItemGO.name.Replace(slug, storeView.SelectedColor);
			storeItemGO.name = newName;
			StoreItemImageLoader loader = storeItemGO.GetComponentInChildren<StoreItemImageLoader>();
			if (loader != null) 
			{
				GameObject child = loader.gameObject;
				GameObject.Destroy(loader);
				// Replacing the loader component makes it load the icon again under the new name.
				child.AddComponent<StoreItemImageLoader>();
			}
		}
	}
}
