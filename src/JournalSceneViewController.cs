/*
 * Builds a vertical list of journal entries by cloning a hidden template item into a clipping
 * panel, and sets that panel's clip area once. LoadData takes either a name, which updates the
 * title label, or a list of journals. UpdateItemLayoutAndCollider lays out each entry's text, time
 * and collider and returns the entry's height, which sets how far down the next entry is placed.
 * On the first frame, Update calls InitScrollRange once, guarded by scrollRangeInited.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JournalSceneViewController : HNViewController
{
    const float SPACE_BETWEEN_TEXT_AND_TIME = 3f;
    const float SPACE_BETWEEN_JOURNAL_ITEMS = 22f;

    public UILabel nameLabel;
	public Transform journalItemExample;
	public UIPanel clippingPanel;
	public NGUIUtilScalableUIRoot scalableUIRoot;
	public Transform title;
	public UITexture titleBg;
	public UIPanel mainPanel;
	
	private List<Transform> journalItems = new List<Transform>();
	
	/// <summary>
	/// Set on the first Update, so the clip range is computed only once.
	/// </summary>
	private bool scrollRangeInited = false;
	
	public void Start()
	{
		NGUITools.SetActive(journalItemExample.gameObject, false);
	}
	
	public void Update()
	{
		if(!scrollRangeInited)
		{
			InitScrollRange();
		}
	}
	
	public override void LoadData(Hashtable data)
	{		
		// A name update returns early, so journals in the same table are ignored.
		if(data.ContainsKey("name"))
		{
			HNLocalizationUtils.SetUILabelText(nameLabel, data["name"].ToString());
			return;
		}
		
		if(!data.ContainsKey("journals"))
		{
			return;
		}
		
		ArrayList journals = data["journals"] as ArrayList;
		
		int i = 0;
		float startY = 0;
		Vector3 startPos = journalItemExample.localPosition;
		foreach(Hashtable journal in journals)
		{
			GameObject journalItem = NGUITools.AddChild(clippingPanel.gameObject, journalItemExample.gameObject);
			// The clone's own UIPanel is removed so that it is clipped by clippingPanel instead.
			Destroy(journalItem.gameObject.GetComponent<UIPanel>());
			// For example, index 5 gives a name starting with "Content_005_".
			journalItem.name = string.Format("Content_{0}_\"{1}\"", i.ToString("000"), journal["url"]);
			journalItems.Add(journalItem.transform);
			
			NGUITools.SetActive(journalItem, true);
			
			float itemWidth = UpdateItemLayoutAndCollider(journalItem.transform, journal["desc"].ToString(), journal["time"].ToString());
			
			journalItem.transform.localPosition = startPos-new Vector3(0, startY, 0);
			// For example, an entry of height 63 moves the next one down by 63 + 22 = 85.
			startY += itemWidth + SPACE_BETWEEN_JOURNAL_ITEMS;
			i ++;
		}
		
		AddUIEventListeners();
	}
	
	float UpdateItemLayoutAndCollider(Transform item, string desc, string time)
	{
	 Transform TextTransform = item.Find("ContentText");
	 UILabel label0 = TextTransform.GetComponent<UILabel>();
		
	 // For languages other than Arabic, HNLocalize is disabled and the raw text is assigned; for
	 // Arabic the text goes through SetUILabelText.
	 if (HNLocalizationUtils.GetCurrentLanguage() != "Arabic") {
				HNLocalize hnLocalize = label0.GetComponent<HNLocalize>();
				hnLocalize.enabled = false;
				label0.text = desc;
	 } else {
				HNLocalizationUtils.SetUILabelText(label0, desc);
			}
	
	Transform timeTransform = item.Find("ContentTime");
	UILabel label = timeTransform.GetComponent<UILabel>();
	
	Vector2 textSize0 = GameUtils.GetTextSize(label0);
	
	// Places the time label under the description, 3 units below its measured height.
	timeTransform.localPosition = -new Vector3(0, textSize0.y+SPACE_BETWEEN_TEXT_AND_TIME, 0);
	
	HNLocalizationUtils.SetUILabelText(label, time);
	
	
	Vector2 actualTimeSize = GameUtils.GetTextSize(label);
	
	BoxCollider timeCollider = item.GetComponent<BoxCollider>();
	if(timeCollider)
	{
		// The collider covers only the description text, with its top-left corner at the item's
		// origin and sitting slightly in front on z.
		timeCollider.center = new Vector3(textSize0.x/2, -textSize0.y/2, -1);
		timeCollider.size = new Vector3(textSize0.x, textSize0.y, 1);
	}
	
	// For example, text 40 high and time 20 high give 40 + 3 + 20 = 63.
	return textSize0.y + SPACE_BETWEEN_TEXT_AND_TIME + actualTimeSize.y ;
	}
	
	void InitScrollRange()
	{
		scrollRangeInited = true;

		float panelTop = title.localPosition.y - titleBg.transform.localScale.y;
		float panelBottom = scalableUIRoot.manualHeight + panelTop;
		
		// For example, title y 300 and background scale 80 give a top of 220; with manualHeight
		// 640, the height is 860 and the centre is 220 - 430 = -210.
		clippingPanel.clipRange = new Vector4(clippingPanel.clipRange.x, panelTop - panelBottom/ 2f, clippingPanel.clipRange.z, panelBottom);
	}
}
