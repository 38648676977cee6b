/*
 * Builds and lays out the scrollable player list for ShitlistScene, along with its tab labels,
 * unread badges, empty-list hint and "view more" row. Start loads the prefabs and hides the
 * badges; the clip area is measured on the first Update, and enableRange then follows the scroll
 * position every frame. LoadDataCo destroys every existing row and rebuilds the whole list from
 * the data it is given, a few rows per frame, then decides whether dragging and the "view more"
 * row are needed. Rows are kept by player id so the scene's response handlers can change a single
 * row's remove button or checkbox.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PlayerMode = UserContext.SHITLIST_MODE;
using PlayerState = GameEnums.TPlayerState;

public class ShitlistViewController : HNViewController
{
	public UIPanel clippingPanel;
	public UIDraggablePanel draggablePanel;
	public Transform infoFb;
	public Transform info;
	public Transform infoBg;
	public NGUIUtilScalableUIRoot scalableUIRoot;
  	
	public UILabel myShitlistTabLabel;
	public UILabel reverseShitlistTabLabel;
	public UILabel nearbyShitlistTabLabel;
	public UICheckbox myShitlistTab;
	public UICheckbox reverseShitlistTab;
	public UICheckbox NearbyShitlistTab;
	
	public UILabel unreadNearbyBadgeLabel;
	public UILabel unreadReverseBadgeLabel;
	public UISprite nearbySprite;
	public UISprite reverseSprite;
	
	public Transform instruction;
	public UILabel instructionLabel;
	public UILabel hintLabel;
	
	/// <summary>
	/// Player id to row; cleared, with every row destroyed, at the start of each reload, and a
	/// repeated id replaces the earlier entry.
	/// </summary>
	private Dictionary<long, Transform> itemTransforms	= new Dictionary<long, Transform>();

	private GameObject reverseShitlistItemPrefab;
	private GameObject myShitlistItemPrefab;
	/// <summary>
	/// Loaded from the same ReverseShitlistItem prefab as reverse rows, so nearby rows also carry
	/// the checkbox controller used by SetShitlistChecked.
	/// </summary>
	private GameObject nearbyShitlistItemPrefab;
	
	private Transform viewMoreGroup;
	private UILabel viewMoreNumText;
	
	/// <summary>
	/// This copy only changes in ResetListView, so it can lag behind the scene's tab until a load
	/// starts.
	/// </summary>
	private SHITLIST_TAB_KEY currentTabKey;
	
	/// <summary>
	/// One frame is yielded after each 20th row (loop index 19, 39, and so on).
	/// </summary>
	static private readonly int ITEMS_PER_FRAME					= 20;
	
	static private readonly float ITEM_X						= 65f;
	/// <summary>
	/// Row n is placed at y = -300 - 90n, so row 3 sits at -570.
	/// </summary>
	static private readonly float FIRST_ITEM_Y					= -300f;
	static private readonly float ITEM_DISTANCE_Y				= 90f;
	static private readonly float VIEW_MORE_GROUP_OFFSET_Y		= 30f;
	
	static private readonly float TAB_LABEL_ALPHA_SELECTED		= 1f;
	/// <summary>
	/// About 0.65 alpha for tabs that are not selected.
	/// </summary>
	static private readonly float TAB_LABEL_ALPHA_UNSELECTED	= 166/255f;
	
	private bool scrollRangeInited 			= false;
	/// <summary>
	/// x is the upper bound and y the lower bound, each 1.5 clip heights from the panel's current
	/// centre.
	/// </summary>
	private Vector2 enableRange				= Vector2.zero;
	public Vector2 EnableRange {
		get {
			return enableRange;
		}
	}
	private float clipHeight				= 0;
	/// <summary>
	/// Static, so it is shared by every instance of this controller.
	/// </summary>
	static private Vector4 clipRange;
	
	void Start() 
	{
		EnableDraggablePanel(false);
		InitViewMoreGroup();
		LoadPrefabs();
		InitInstructionText();
		
		UpdateUnreadRevBadgeLabel(0);
		UpdateUnreadNearbyBadgeLabel(0);
	}
	
	public void UpdateUnreadRevBadgeLabel(int nReverse)
	{
		// Zero hides the label and badge sprite; any other value, negative included, is shown as
		// text.
		if (nReverse == 0)
		{
			unreadReverseBadgeLabel.enabled = false;
			reverseSprite.enabled = false;
		}
		else
		{	
			unreadReverseBadgeLabel.text = nReverse.ToString();		
			unreadReverseBadgeLabel.enabled = true;
			reverseSprite.enabled = true;
		}	
	}
	
	public void UpdateUnreadNearbyBadgeLabel(int nNearby)
	{
		if (nNearby == 0)
		{
			unreadNearbyBadgeLabel.enabled = false;	
			nearbySprite.enabled = false;
		}
		else
		{
			unreadNearbyBadgeLabel.text = nNearby.ToString();	
			unreadNearbyBadgeLabel.enabled = true;
			nearbySprite.enabled = true;
		}	
	}
	
	void InitInstructionText()
	{	        
		HNLocalizationUtils.SetUILabelText(instructionLabel, HNStrings.Get("MyShitlistEmptyHint"));
		HNLocalizationUtils.SetUILabelText(hintLabel, HNStrings.Get("ShitlistEmptyHint"));
	}
	
	public void ShowInstruction(bool show)
	{
		// SetActive is only called when the visible state would change.
		if(instruction.gameObject.activeSelf != show)
		{
			NGUITools.SetActive(instruction.gameObject, show);
		}
	}
	
	public void UpdateTabLabels(SHITLIST_TAB_KEY key)
	{
		// this code is to handle the alpha setting for label and sublabels
		myShitlistTabLabel.alpha = (key == SHITLIST_TAB_KEY.MY_SHITLIST)? TAB_LABEL_ALPHA_SELECTED : TAB_LABEL_ALPHA_UNSELECTED;
		
		reverseShitlistTabLabel.alpha = (key == SHITLIST_TAB_KEY.REVERSE_SHITLIST)? TAB_LABEL_ALPHA_SELECTED : TAB_LABEL_ALPHA_UNSELECTED;
		
		nearbyShitlistTabLabel.alpha =(key == SHITLIST_TAB_KEY.NEARBY_SHITLIST)? TAB_LABEL_ALPHA_SELECTED : TAB_LABEL_ALPHA_UNSELECTED;
		
		// Entering the reverse or nearby tab hides that tab's badge; each tab also gets its own
		// empty-list hint.
		if (key == SHITLIST_TAB_KEY.REVERSE_SHITLIST)
		{
			unreadReverseBadgeLabel.enabled = false;
			reverseSprite.enabled = false;
			
			HNLocalizationUtils.SetUILabelText(instructionLabel, HNStrings.Get("ShitlistBackEmptyHint"));
		}
		else if (key == SHITLIST_TAB_KEY.NEARBY_SHITLIST)
		{
			unreadNearbyBadgeLabel.enabled = false;
			nearbySprite.enabled = false;
			
			HNLocalizationUtils.SetUILabelText(instructionLabel, HNStrings.Get("ShitlistNearbyEmptyHint"));
		}
		else if (key == SHITLIST_TAB_KEY.MY_SHITLIST)
		{			
			HNLocalizationUtils.SetUILabelText(instructionLabel, HNStrings.Get("MyShitlistEmptyHint"));	
		}
	}
	
	void InitViewMoreGroup()
	{
		// Parented to the clipping panel so it scrolls with the rows, and its button collider is
		// registered like the row colliders.
		viewMoreGroup = NGUITools.AddChild(clippingPanel.gameObject, WWWResourceManager.Instance().GetNGUIPrefab(
				"SaloonGui", "ViewMorePeople") as GameObject).transform;
		viewMoreNumText = viewMoreGroup.Find("Textdescription/Number").GetComponent<UILabel>();
		GameObject viewMoreBtn = viewMoreGroup.Find("ViewMorePeopleBtn").gameObject;
		AddUIEventListenerForCollider(viewMoreBtn.GetComponent<BoxCollider>());
		
		// weird, delete the panel component, everything mixed together
		Destroy(viewMoreGroup.GetComponent<UIPanel>());
		
		// Hidden until ShowViewMoreGroupIfNeeded finds entries left to fetch.
		NGUITools.SetActive(viewMoreGroup.gameObject, false);
		
	}
	
	void LoadPrefabs()
	{
		myShitlistItemPrefab = WWWResourceManager.Instance().GetNGUIPrefab(
			"SaloonGui", "MyShitlistItem") as GameObject;
		reverseShitlistItemPrefab = WWWResourceManager.Instance().GetNGUIPrefab(
			"SaloonGui", "ReverseShitlistItem") as GameObject;
		nearbyShitlistItemPrefab = WWWResourceManager.Instance().GetNGUIPrefab(
			"SaloonGui", "ReverseShitlistItem") as GameObject;
	}
	
	void Update()
	{
		// Measured on the first Update, after Start, and then only again when ResetListView sees a
		// tab change.
		if(!scrollRangeInited)
		{
			InitScrollRange();
		}
		
		UpdateEnableRange();
	}
	
	private void UpdateEnableRange()
	{
		float centerY = clippingPanel.clipRange.y;
		
		// Example: centre -400 and clip height 600 give x = 500 and y = -1300.
		enableRange.x = centerY + clipHeight*1.5f;
		enableRange.y = centerY - clipHeight*1.5f;
	}
	
	private void InitScrollRange()
	{
		scrollRangeInited = true;
		
		// Moving the panel back to zero also resets any scroll.
		clippingPanel.transform.localPosition = Vector3.zero;
		
		float clipTopY = info.localPosition.y - infoBg.transform.localScale.y;

		// Example: manualHeight 960, info at y 0, infoBg scale 100 and infoFb at y 50 give
		// clipTopY -100, clipHeight 960 - 100 - 100 = 760 and centre -100 - 380 = -480, so the top
		// edge lies at clipTopY.
		clipHeight = scalableUIRoot.manualHeight + clipTopY - infoFb.transform.localPosition.y*2;
		clipRange = new Vector4(clippingPanel.clipRange.x, clipTopY - clipHeight/2, 
			clippingPanel.clipRange.z, clipHeight);
		clippingPanel.clipRange = clipRange;
		HNDebug.Log("[ShitlistViewControler InitScrollRange] clipRange: " + clippingPanel.clipRange);
	}
	
	public IEnumerator LoadDataCoWithCallback(Hashtable data, System.Action callback)
	{
		// The callback runs after LoadDataCo ends, even when it stops early because no prefab is
		// found; the scene passes LoadDataCompleted here.
		yield return StartCoroutine(LoadDataCo(data));
		
		if(callback != null)
		{
			callback();
		}
	}

	// Load shitlist data to UI
	public override IEnumerator LoadDataCo (Hashtable data)
	{
		// Runs first so currentTabKey already names the new tab when the prefab is chosen below.
		ResetListView((SHITLIST_TAB_KEY)data["currentTabKey"]);
		
		List<TPlayerInfo> oppInfos = data["shitlistInfos"] as List<TPlayerInfo>;
		
		// it's a hack because not sure in what condition we get a null list
		if(oppInfos == null)
		{
			oppInfos = new List<TPlayerInfo>();
		}
		
		GameObject itemPrefab = null;
		if(currentTabKey == SHITLIST_TAB_KEY.MY_SHITLIST)
		{
			itemPrefab = myShitlistItemPrefab;
		}
		else if(currentTabKey == SHITLIST_TAB_KEY.REVERSE_SHITLIST)
		{
			itemPrefab = reverseShitlistItemPrefab;
		}
		else if(currentTabKey == SHITLIST_TAB_KEY.NEARBY_SHITLIST)
		{
			itemPrefab = nearbyShitlistItemPrefab;
		}
		
		if(itemPrefab == null)
		{
			HNDebug.LogError("No Shitlist Item prefab is defined for tab: " + currentTabKey);
			yield break;
		}
		
		// The hint is shown only when no players were passed and none are left on the server.
		ShowInstruction(oppInfos.Count <= 0 && Convert.ToInt32(data["shitlistLeft"]) <= 0 ? true : false);
		
		int haveRemovedCount = 0;
		HashSet<long> shitlistSet = data["shitlistSet"] as HashSet<long>;
		for(int i = 0 ; i < oppInfos.Count; i++)
		{
			TPlayerInfo oppInfo = oppInfos[i];
			if(currentTabKey == SHITLIST_TAB_KEY.MY_SHITLIST)
			{
				// On the own-list tab, players no longer in the set are skipped and later rows
				// move up; with ids A, B, C where B was removed, A goes to index 0 and C to index
				// 1.
				if(!shitlistSet.Contains(oppInfo.Id))
				{
					haveRemovedCount++;
					continue;
				}
			}
			
			MakeAnItem(itemPrefab, oppInfo, (i - haveRemovedCount), shitlistSet);
			if(i % ITEMS_PER_FRAME == ITEMS_PER_FRAME - 1)
			{
				yield return 0;
			}
		}
		
		// This works out to 300 + 90 × row count; 5 rows give 750, and dragging is turned on only
		// if that reaches clipHeight.
		float totalHeight = -(FIRST_ITEM_Y - (ITEM_DISTANCE_Y)*(oppInfos.Count - haveRemovedCount));
		if(totalHeight >= clipHeight)
		{
			EnableDraggablePanel(true);
		}
		else
		{
			EnableDraggablePanel(false);
		}
		
		// Positioned after the rows actually built, not after every entry passed in.
		ShowViewMoreGroupIfNeeded((int)data["shitlistLeft"], oppInfos.Count - haveRemovedCount);
		
		HNDebug.Log("[ShitlistViewController] LoadDataCo completed");
	}
	
	public void EnableDraggablePanel(bool enabled)
	{
		// sometimes view is not loaded, so this
		if(draggablePanel)
		{
			draggablePanel.enabled = enabled;
		}
	}
	
	void ResetListView(SHITLIST_TAB_KEY newCurrentTabKey)
	{
		// hide view more group
		NGUITools.SetActive(viewMoreGroup.gameObject, false);
		
		// it's ok to just resign the values to 0, but for extra safety
		foreach(Transform item in itemTransforms.Values)
		{
			Destroy(item.gameObject);
		}
		itemTransforms.Clear();
		
		// The scroll area is reset only on a tab change, so appending a page keeps the current
		// scroll position.
		if(newCurrentTabKey != currentTabKey)
		{
			InitScrollRange();
			currentTabKey = newCurrentTabKey;
		}
	}	
	
	// make and populate shitlists items
	void MakeAnItem(GameObject itemPrefab, TPlayerInfo oppInfo, int index, HashSet<long> shitlistSet)
	{
		// The row's own UIPanel is removed so that it draws inside the clipping panel.
		Transform item = NGUITools.AddChild(clippingPanel.gameObject, itemPrefab).transform;
		item.localPosition = new Vector3(ITEM_X, FIRST_ITEM_Y - (ITEM_DISTANCE_Y)*index, 0);
		Destroy(item.gameObject.GetComponent<UIPanel>());	// weird, everything gets mixed up if not delete the panel
		
		// register ui event
		BoxCollider[] coliders = item.gameObject.GetComponentsInChildren<BoxCollider>(true);
		foreach(BoxCollider colider in coliders)
		{
			AddUIEventListenerForCollider(colider);
		}
		
		// insert an item
		itemTransforms[oppInfo.Id] = item;
		
		// initialize item
		item.gameObject.GetComponent<ShitlistItemBaseViewController>().LoadData(new Hashtable()
		{
			{"oppInfo", oppInfo},
			{"shitlistSet", shitlistSet},
			{"state", oppInfo.State},
			{"listController", this}
		});
	}
	
	private void ShowViewMoreGroupIfNeeded(int shitlistLeft, int listLength)
	{
		// With nothing left the group stays hidden, since ResetListView already hid it.
		if(shitlistLeft > 0)
		{
			NGUITools.SetActive(viewMoreGroup.gameObject, true);
			
			string content = string.Empty;
			if(currentTabKey == SHITLIST_TAB_KEY.NEARBY_SHITLIST)
			{
				content = string.Format(HNStrings.Get("MORE_NEARBY_PEOPLE_FORMAT"), shitlistLeft);
			}
			else if(currentTabKey == SHITLIST_TAB_KEY.REVERSE_SHITLIST)
			{
				// Only the reverse tab picks a singular text for exactly one remaining.
				if (shitlistLeft == 1)
					content = string.Format(HNStrings.Get("MORE_REVERSE_SHITLIST_FORMAT_SINGLE"), shitlistLeft);
				else
					content = string.Format(HNStrings.Get("MORE_REVERSE_SHITLIST_FORMAT"), shitlistLeft);
			}
			else if(currentTabKey == SHITLIST_TAB_KEY.MY_SHITLIST)
			{
				content = string.Format(HNStrings.Get("MORE_SHITLIST_FORMAT"), shitlistLeft);
			}
			HNLocalizationUtils.SetUILabelText(viewMoreNumText, content);
			
			// Placed just under the last row: 10 rows give y = -300 - 900 + 30 = -1170.
			viewMoreGroup.localPosition = new Vector3(0, FIRST_ITEM_Y - (ITEM_DISTANCE_Y)*listLength
				+ VIEW_MORE_GROUP_OFFSET_Y, 0);
		}
	}
	
	public void DestroyRemoveButton(long oppId)
	{
		// Ignored for ids with no row, for the nearby tab and for rows without a
		// MyShitlistItemViewController.
		if(!itemTransforms.ContainsKey(oppId))
			return;
		
		if(currentTabKey == SHITLIST_TAB_KEY.NEARBY_SHITLIST)
			return;
		
		MyShitlistItemViewController itemView = itemTransforms[oppId].gameObject.GetComponent<MyShitlistItemViewController>();
		if(itemView == null)
			return;
		
		itemView.DestroyRemoveButton();
	}
	
	public void SetShitlistChecked(long oppId, bool check)
	{
		// Ignored on the own-list tab; it works on reverse rows and, through the shared prefab, on
		// nearby rows.
		if(!itemTransforms.ContainsKey(oppId))
			return;
		
		if(currentTabKey == SHITLIST_TAB_KEY.MY_SHITLIST)
			return;
		
		ReverseShitlistItemViewController itemView = itemTransforms[oppId].gameObject.GetComponent<ReverseShitlistItemViewController>();
		if(itemView == null)
			return;
		
		itemView.SetShitlistChecked(check);
	}
	
	public void ToggleShitlistChecked(long oppId)

	{
		// Same checks as SetShitlistChecked; used to undo a checkbox flip after a failed request.
		if(!itemTransforms.ContainsKey(oppId))
			return;
		
		if(currentTabKey == SHITLIST_TAB_KEY.MY_SHITLIST)
			return;
		
		ReverseShitlistItemViewController itemView = itemTransforms[oppId].gameObject.GetComponent<ReverseShitlistItemViewController>();
		if(itemView == null)
			return;
		
		itemView.ToggleShitlistChecked();
	}
}
