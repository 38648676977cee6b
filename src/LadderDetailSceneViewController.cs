/*
 * Shows a ranked ladder screen for either players or gangs. Start decides from the "ladders"
 * config which filter checkboxes to show, then a coroutine sizes the scrolling panel's clip area a
 * few frames later. LoadData switches the header labels between the gang and player variants.
 * RefreshLadderContent fills two reused pools of LadderItem rows, the top section and the main
 * list, through RefreshLadderItems. It then lays out the table, centers on the highlighted row and
 * turns dragging on or off. The two passes share maxValue, whose running maximum drives progress
 * bars and flashing, and flashGeneration, whose increment stops earlier FlashItem loops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LadderDetailSceneViewController : HNViewController
{
	public CustomUIButton menuButton;
	public UICheckbox mostWantedButton;
	public UICheckbox mostWealthyButton;
	public UICheckbox mostCrookedButton;
	public UICheckbox highRollerButton;
	public UILabel gangNameLabel;
	public UILabel playerNameLabel;
	public UILabel inRangeLabel;
	public UILabel ladderTypeLabel;
	public UIPanel contentPanel;
	public UIDraggablePanel draggablePanel;
	public UITable ladderTable;
	public LadderItem ladderItemPrefab;
	public UITexture bottomBarSprite;
	public UISlicedSprite topBarSprite;
	public UISprite buttonCheckMarkSprite;
	public GameObject topLadderHeaderItem;
	public UILabel topRangeTypeLabel;
	public GameObject ladderHeaderItem;
	public UILabel[] filterTypeLabels;

	private long maxValue;
	private int flashGeneration;

	private List<LadderItem> top10LadderItems = new List<LadderItem>();
	private List<LadderItem> ladderItems = new List<LadderItem>();

	private static readonly float ITEM_DISTANCE_Y = 80f;
	
	void Start()
	{
		List<UICheckbox> checkButtons = new List<UICheckbox>();
		// Each config integer is cast to LADDER_FILTER; values outside the four handled cases are
		// skipped, and a repeated value adds the same checkbox twice.
		int[] buttonMode = AppController.instance.GetIntArrayConfig ("ladders");
		foreach(int mode in buttonMode)
		{
			switch( (LADDER_FILTER) mode )
			{
			case LADDER_FILTER.MOST_WANTED:
				checkButtons.Add(mostWantedButton);
				break;
			case LADDER_FILTER.MOST_WEALTHY:
				checkButtons.Add(mostWealthyButton);
				break;
			case LADDER_FILTER.MOST_CROOKED:
				checkButtons.Add(mostCrookedButton);
				break;
			case LADDER_FILTER.HIGH_ROLLERS:
				checkButtons.Add(highRollerButton);
				break;
			default:
				break;
			}
		}
		// With an empty or fully unmatched config this falls back to Most Wanted, so
		// checkButtons[0] below always exists.
		if( checkButtons.Count <= 0 )
		{
			checkButtons.Add( mostWantedButton );
		}
		// The first configured filter starts checked, so config order decides the initial ladder.
		checkButtons[0].isChecked = true;

		// All four checkboxes are hidden first; they are re-shown only when more than one filter
		// is configured, so a single filter shows no tabs at all.
		NGUITools.SetActive (mostWantedButton.gameObject, false);
		NGUITools.SetActive (mostWealthyButton.gameObject, false);
		NGUITools.SetActive (mostCrookedButton.gameObject, false);
		NGUITools.SetActive (highRollerButton.gameObject, false);
		
		bool mutiTag = checkButtons.Count > 1;
		if (mutiTag) 
		{
			foreach( UICheckbox button in checkButtons )
			{
				NGUITools.SetActive (button.gameObject, true);
			}
		}

		this.topLadderHeaderItem.SetActive(false);
		this.ladderHeaderItem.SetActive(false);

		StartCoroutine (PositionContentPanel(mutiTag)); 	// Should be delayed.
	}

	/**
	 * Position the content panel below everything.
	 */
	IEnumerator PositionContentPanel(bool need_tag)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		NGUIUtilScalableUIRoot root = GetComponent<NGUIUtilScalableUIRoot>();
		
		float screenHeight = root.manualHeight;
		float topBarHeight = topBarSprite.transform.localScale.y;
		float bottomBarHeight = 0f;
		float buttonHeight = buttonCheckMarkSprite.transform.localScale.y;
		
		// Worked example: manualHeight 960, top bar scale 100 and button scale 60 give 960 - 100 -
		// 0 - 60 = 800 with tabs, or 900 without them.
		float clippingHeight = screenHeight - (need_tag ? topBarHeight : 0f) - bottomBarHeight - buttonHeight;
		float clippingWidth = root.manualWidth;
		
		float centerX = root.manualWidth / 2;
		// The centre sits at minus half the height, so the clip region extends downward from the
		// panel origin (800 tall gives y = -400).
		float centerY = -clippingHeight / 2f;
		
		// clipRange is a Vector4 struct, so it is copied, all four components are replaced, and it
		// is written back below.
		Vector4 clippingSize = contentPanel.clipRange;
		clippingSize.x = centerX;
		clippingSize.y = centerY;
		clippingSize.z = clippingWidth;
		clippingSize.w = clippingHeight;

		// Without tabs the panel moves by topBarHeight + 20, which is 120 for the example above;
		// with tabs it stays at the origin.
		contentPanel.transform.localPosition = new Vector3(0, need_tag ? 0 : topBarHeight + 20, -1);
		contentPanel.clipRange = clippingSize;
	}

	public void SetRangeNameText(string rangeName)
	{
		HNLocalizationUtils.SetUILabelText(inRangeLabel, rangeName);
	}

	public override void LoadData (Hashtable data)
	{
		// A missing key yields null, which Convert.ToBoolean turns into false, hiding the menu
		// button.
		bool isMenuButtonVisible = Convert.ToBoolean(data["showMenuButton"]);
		menuButton.gameObject.SetActive(isMenuButtonVisible);

		bool isGangLadder = Convert.ToBoolean(data["isGangLadder"]);
		if (isGangLadder) {
			this.playerNameLabel.gameObject.SetActive(false);			
			this.inRangeLabel.gameObject.SetActive(false);

			// The "as" cast gives null when the entry is missing or not a string.
			string gangName = data["gangName"] as string;
			HNLocalizationUtils.SetUILabelText(this.gangNameLabel, gangName);
			HNLocalizationUtils.SetUILabelText(this.ladderTypeLabel, HNStrings.Get("TopGangs"));
		} else {
			// The gang name label is not shown on player ladders.
			this.gangNameLabel.gameObject.SetActive(false);

			string playerName = data["playerName"] as string;
			string rangeName = data["rangeName"] as string;
			HNLocalizationUtils.SetUILabelText(this.playerNameLabel, playerName);
			HNLocalizationUtils.SetUILabelText(this.inRangeLabel, rangeName);
			HNLocalizationUtils.SetUILabelText(this.ladderTypeLabel, HNStrings.Get("TopGunslingers"));
		}
	}

	public void RefreshLadderContent(List<TLadderInfo> topLadders, List<TLadderInfo> ladders, long highlightId, string textForFilterType, bool isGangLadder)
	{
		foreach (UILabel filterTypeLabel in this.filterTypeLabels) {
			HNLocalizationUtils.SetUILabelText(filterTypeLabel, textForFilterType);
		}

		// Starting from int.MinValue lets the first row's value become the maximum; the value is
		// not reset between the two passes, so main-list bars are measured against the top
		// section's values as well.
		this.maxValue = int.MinValue;
		// Each running FlashItem captured the old generation, so this increment ends every flash
		// loop started by the previous refresh.
		this.flashGeneration++;

		// Top 10.
		RefreshLadderItems(topLadders, 
			               this.topLadderHeaderItem, 
			               this.top10LadderItems, 
			               highlightId, 
			               1,
				           isGangLadder);
		// Normal ladder list.
		Transform highlightTransform = RefreshLadderItems(ladders, 
			               this.ladderHeaderItem, 
			               this.ladderItems, 
			               highlightId, 
			               100,
				           isGangLadder);
		// skip special sorting method and use our.
		this.ladderTable.Reposition ();

		//focus on highlighted ladder item.
		Misc.CenterScrollableAreaToItem(draggablePanel, highlightTransform);
		
		// Null lists count as zero, matching how RefreshLadderItems treats them as empty.
		int top10Count = topLadders == null ? 0 : topLadders.Count;
		int currentCount = ladders == null ? 0 : ladders.Count;
		
		this.EnableDragging(top10Count + currentCount);		
	}

	// Return the item that is currently highlight.
	// Return null if no highlight.
	private Transform RefreshLadderItems(List<TLadderInfo> ladders, 
	                               GameObject startObject, 
	                               List<LadderItem> itemsContainer, 
	                               long highlightId,
	                               int currentCount,
	                               bool isGangLadder)
	{
		// Handle empty list
		if (ladders == null || ladders.Count == 0) {
			// An empty section hides its header and every pooled row, and contributes no
			// highlight.
			startObject.SetActive(false);
			for(int i = 0; i < itemsContainer.Count; i++) {
				itemsContainer[i].gameObject.SetActive(false);
			}
			return null;
		}

		Transform highLightItem = null;

		startObject.SetActive(true);
		// Zero-padded names keep string order equal to row order: the top section starts at 1
		// ("001 Ladder", then "002 LadderItem"…), while the main list starts at 100 ("100 Ladder",
		// "101 LadderItem"…).
		startObject.name = string.Format("{0:000}", currentCount) + " Ladder";

		for (int i = 0; i < ladders.Count; i ++) {

			currentCount ++;

			TLadderInfo info = ladders[i];

			LadderItem item;
			
			// Instantiate new item if needed.
			if (i >= itemsContainer.Count) {
				item = InstantiateNewLadderItem();
				// Here i always equals itemsContainer.Count, so the insert appends and the pool
				// grows by one row.
				itemsContainer.Insert(i, item);
			} else {
				item = itemsContainer[i];
			}

			item.gameObject.SetActive(true);
			item.gameObject.name = string.Format("{0:000}", currentCount) + " LadderItem";
			item.Id = info.Id;

			// The "#,###" format renders 0 as an empty string, hence the explicit "0"; 1234567
			// becomes "1,234,567" with the current culture's separator.
			string value = info.Value == 0 ? "0" : info.Value.ToString("#,###");

			// The maximum only grows as rows are visited, so each bar is relative to the largest
			// value seen so far. With values 500 then 1000, both rows fill completely.
			if(maxValue < info.Value)
			{
				maxValue = info.Value;
			}

			// Update user name and gang name. But since TLadderInfo.Name doesn't 
			// specify the format of the return string, they are handled here a bit.
			string playerName = string.Empty;
			string gangTag = null;
			// On a player ladder, the viewer's own row uses the local profile name and gang tag
			// instead of parsing info.Name; gang ladders always parse.
			if(!isGangLadder && item.Id == UserContext.instance.me.Id)
			{
				playerName = ((TPlayer)UserContext.instance.me).Name;
				if(UserContext.instance.me.IsInAGang)
				{
					gangTag = ((TPlayer)UserContext.instance.me).Gang_info.Tag;
				}
				else
				{
					gangTag = null;
				}
				
			} else {
				GameUtils.ExtractPlayerNameAndGangTag(info.Name, out playerName, out gangTag);
			}
			
			item.UpdateContent(info.Rank, value, 
			                   playerName, 
			                   gangTag, 
			                   info.Badge_info);
			item.progressBar.fillAmount = (float)info.Value / (float)maxValue;
			// A reused row may have been altered by an earlier FlashItem, so its bar alpha and
			// outline are restored to the prefab's values.
			item.progressBar.alpha = ladderItemPrefab.progressBar.alpha;
			item.nameLabel.playerNameLabel.effectStyle = ladderItemPrefab.nameLabel.playerNameLabel.effectStyle;
			item.nameLabel.playerNameLabel.effectColor = ladderItemPrefab.nameLabel.playerNameLabel.effectColor;


			// Any row equal to the running maximum at that moment flashes, so ties and rising
			// values can make several rows flash.
			if(info.Value == maxValue)
			{
				StartCoroutine( FlashItem(item) );
			}
			
			// The parity restarts at zero in each section.
			item.IsEven = (i % 2 == 0);

			// If several rows match highlightId, the transform of the last one is returned.
			if ( info.Id == highlightId ) {
				item.Highlight = true;	
				highLightItem = item.transform;
			} else {
				item.Highlight = false;
			}

			// Assigning onClick replaces any earlier handler, so reusing a row does not stack
			// callbacks.
			UIEventListener.Get(item.gameObject).onClick = this.OnClickWithObject;

		}

		// Hide those not in use.
		if (ladders.Count < itemsContainer.Count) {
			// Surplus pooled rows are only hidden, which keeps them available for a later, longer
			// list.
			for (int i = itemsContainer.Count - 1; i >= ladders.Count; i--) {
				itemsContainer[i].gameObject.SetActive(false);
			}
		}

		return highLightItem;

	}

	/// <summary>
	/// Loops until the ladder content is refreshed again. Bar alpha swings 0 to 0.25 over 0.5 s; the
	/// outline alpha stays within 0 to 0.0625.
	/// </summary>
	IEnumerator FlashItem(LadderItem item)
	{
		// The generation is captured at start; the loop runs until RefreshLadderContent increments
		// flashGeneration.
		int generation = this.flashGeneration;
		item.nameLabel.playerNameLabel.effectStyle = UILabel.Effect.Outline;
		while (generation == this.flashGeneration)
		{
			item.progressBar.alpha = Mathf.PingPong(Time.time, 0.25f);
			item.nameLabel.playerNameLabel.effectColor = new Color(1, 1, 1, Mathf.PingPong(Time.time + 0.05f, 0.25f) / 4);
			yield return null;			
		}
	}
	
	LadderItem InstantiateNewLadderItem()
	{
		LadderItem newItem = Instantiate(ladderItemPrefab) as LadderItem;

		// Rows are parented to the table so that ladderTable.Reposition lays them out; scale and
		// position are reset after parenting.
		newItem.transform.parent = this.ladderTable.transform;
		newItem.transform.localScale = Vector3.one;
		newItem.transform.localPosition = Vector3.zero;
		
		// Any UIPanel copied from the prefab is removed so the row's widgets fall under the
		// enclosing scrolling panel.
		UIPanel panel = newItem.GetComponent<UIPanel>();
		if (panel != null)
		{
			DestroyImmediate(panel);
		}
		
		return newItem;		
	}
	
	/**
	 * Calculate and lock the panel if total content is less than total height.
	 * Unlock if there are enough to fill the panel.
	 */
	void EnableDragging(int itemsCount)
	{
		// Some tolerance is put in.
		float extraHeight = (itemsCount + 2) * ITEM_DISTANCE_Y;
		
		// Worked example: 8 rows give (8 + 2) * 80 = 800, which does not exceed a clip height of
		// 800, so dragging and scalable clipping are switched off.
		UIPanelScalableCliping scalableClipPanel = draggablePanel.gameObject.GetComponent<UIPanelScalableCliping>();
		bool enableDragging = extraHeight > contentPanel.clipRange.w;
		scalableClipPanel.enabled = enableDragging;
		draggablePanel.enabled = enableDragging;
	}
}
