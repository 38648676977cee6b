/*
 * Builds one reward card: a condition label, a wampum amount and the reward items laid out in rows
 * of up to three. It then stretches the background to fit and returns the card height.
 * UpdateContent fills FacebookRewardItem instances, reusing itemTemplate for the first item and
 * cloning it for the rest. It clones itemsLineTemplate once per row and calls
 * PositionItemsInOneLine to place and centre that row's items. The returned height is the
 * background height plus topOverlappedHeight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacebookRewardContainer : HNBaseBehaviour
{
	[SerializeField]
	private FacebookRewardItem itemTemplate;
	
	[SerializeField]
	private Transform itemsLineTemplate;
	
	[SerializeField]
	private UILabel conditionLabel;
	
	[SerializeField]
	private UILabel wampumAmountLabel;
	
	[SerializeField]
	private UISprite bgSprite;
	
	/// <summary>
	/// Layout constants in UI units: at most three items per row, 30 between items, 20 between
	/// rows, 91 and 50 of frame above and below the rows, and 52 added to the returned height.
	/// </summary>
	private readonly int maxItemCountPerLine = 3;
	private readonly int itemHorizontalGap = 30;
	private readonly int itemVerticalGap = 20;
	private readonly int bottomBorder = 50;
	private readonly int topBorder = 91;
	private readonly int topOverlappedHeight = 52;
	
	public float UpdateContent(int level, FBInviteRewardInfo reward, float screenWidth)
	{
		// A null reward hides the template item and reports zero height; the labels and background
		// are left as they are.
		if (reward == null)
		{
			itemTemplate.gameObject.SetActive(false);
			return 0;
		}
		
		string levelDesc = string.Empty;
		// Level 0 uses the sign-up text; any other level fills the level-based format string.
		if (level == 0)
		{
			levelDesc = HNStrings.Get("FBFriendSignsUp");    
		}
		else
		{
			levelDesc = string.Format(HNStrings.Get("FBFriendReachesLevelFormat"), level);
		}
		
		HNLocalizationUtils.SetUILabelText(this.conditionLabel, levelDesc);
		
		int wampumAmount = reward.Wampum_reward;
		HNLocalizationUtils.SetUILabelText(this.wampumAmountLabel, wampumAmount.ToString());
		
		
		List<string> itemSlugs = new List<string>(reward.Slug_to_qty.Keys);
		List<FacebookRewardItem> rewardItems = new List<FacebookRewardItem>();
		
		// Rows needed, rounding up: 5 items give ceil(5 / 3) = 2 rows.
		int lineCount = Mathf.CeilToInt(((float)itemSlugs.Count) / maxItemCountPerLine);
		for (int i = 0; i < itemSlugs.Count; i++) {
			
			// Clone itemTemplate
			FacebookRewardItem rewardItem = null;
			if (i == 0)
			{
				// The template itself becomes the first item, so only items after the first are
				// new instances.
				rewardItem = itemTemplate;
			}
			else {
				rewardItem = UnityEngine.Object.Instantiate(itemTemplate) as FacebookRewardItem;
			}
			
			// Activated before UpdateContent because that method starts a coroutine, which Unity
			// will not start on an inactive object.
			rewardItem.gameObject.SetActive(true);
			
			string itemSlug = itemSlugs[i];
			int itemQty = reward.Slug_to_qty[itemSlug];
			rewardItem.UpdateContent(itemSlug, itemQty);
			
			rewardItems.Add(rewardItem);
        }
	
		for (int i = 0; i < lineCount; i++) 
		{
			// Every row starts as a clone sharing the template's parent and position;
			// PositionItemsInOneLine then shifts it horizontally and offsets its items vertically.
			Transform line = UnityEngine.Object.Instantiate(itemsLineTemplate) as Transform;
			line.parent = itemsLineTemplate.parent;
			line.localScale = Vector3.one;
			line.localPosition = itemsLineTemplate.localPosition;
			
			int fromIndex = i * this.maxItemCountPerLine;
			// This is the count argument of GetRange, not an end index. For 5 items, row 0 takes 3
			// from index 0 and the last row takes 5 % 3 = 2 from index 3; a full last row keeps 3.
			int toIndex = this.maxItemCountPerLine;
			if (i == lineCount - 1 && rewardItems.Count % this.maxItemCountPerLine != 0)
			{
				toIndex = rewardItems.Count % this.maxItemCountPerLine;
			}
			List<FacebookRewardItem> rewardItemsInLine = rewardItems.GetRange(fromIndex, toIndex);
			
			PositionItemsInOneLine(line, i, rewardItemsInLine, screenWidth);
		}
		
		
		// Update frame size
		float contentHeight = lineCount * this.itemTemplate.ItemSize.y + (lineCount - 1) * itemVerticalGap;
		// For 2 rows of items 80 high, content is 2 * 80 + 1 * 20 = 180 and the frame 180 + 91 +
		// 50 = 321; the method returns 321 + 52 = 373.
		float frameHeight = contentHeight + this.topBorder + this.bottomBorder;
		
		Vector3 scale = this.bgSprite.transform.localScale;
		// The background is sized through its transform's y scale.
		scale.y = frameHeight;
		this.bgSprite.transform.localScale = scale;
		
		return frameHeight + this.topOverlappedHeight;
	}
	
	/// <summary>
	/// Places one row's items left to right under the row transform and centres the row within
	/// screenWidth; an empty list leaves the row untouched.
	/// </summary>
	private void PositionItemsInOneLine(Transform parent, int lineNumber, List<FacebookRewardItem> items, float screenWidth)
	{
		if (items.Count == 0)
		{
			return;
		}

		for (int i = 0; i < items.Count; i++)
		{
			FacebookRewardItem item = items[i];
			item.transform.parent = parent;
			item.transform.localScale = Vector3.one;
			
			// Item i sits at i * (width + 30) along the row; its y steps down by (height + 20) per
			// row number, since every row transform keeps the template's y.
			float xPosition = i * item.ItemSize.x + i * this.itemHorizontalGap;
			float yPosition = - (lineNumber * item.ItemSize.y + lineNumber * this.itemVerticalGap);
			item.transform.localPosition = new Vector3(xPosition, yPosition, 0);
		}
		
		float contentWidth = items.Count * items[0].ItemSize.x + (items.Count - 1) * itemHorizontalGap;
		// With screenWidth 640 and three items 100 wide, content is 300 + 60 = 360, so xStart =
		// 140 + 50 = 190 and the items land at 190, 320 and 450 in the row's parent space.
		float xStart = (screenWidth - contentWidth)/2;
		xStart += items[0].ItemSize.x / 2;
		
		parent.localPosition = new Vector3(xStart, parent.localPosition.y, parent.localPosition.z);
		
	}
}
