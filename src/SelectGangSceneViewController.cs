/*
 * Builds the gang rows from ladder entries using one template item, and turns dragging on only
 * when the rows are taller than the visible panel.
 */
using UnityEngine;
using System.Collections;
using P31RestKit;
using System.Collections.Generic;

public class SelectGangSceneViewController : HNViewController
{
	public UIPanel contentPanel;
	public UIDraggablePanel draggablePanel;
	public UITable gangsTable;
	public SelectGangItem gangItemTemplate;
	public UISprite gangItemTemplateBGSprite;
	
	string gangItemNamePrefix = "GangInfoItem";
	readonly string[] bgSpriteNames = new string[2] {"list-bg-one", "list-bg-two"};
	
	void Start()
	{
		gangItemTemplate.gameObject.SetActive(false);
	}
	
	public void UpdateList(List<TLadderInfo> gangs)
	{
		if (gangs == null || gangs.Count == 0) return ; 	
		
		for (int i = 0; i < gangs.Count; i++)
		{
			SelectGangItem item;
			
			if (i == 0)
			{
				gangItemTemplate.gameObject.SetActive(true);
				item = gangItemTemplate;
			}
			else
			{
				item = GameObject.Instantiate(gangItemTemplate) as SelectGangItem;
			}
			
			var gangInfo = gangs[i];
			var gangId = gangInfo.Id;
			// The ladder name holds JSON and its name field is shown; when decoding fails, the row
			// shows an empty name and an error is logged.
			var nameJson = MiniJSON.JsonDecode(gangInfo.Name) as Hashtable;
			var gangName = string.Empty;
			
			if (nameJson != null) {
				gangName = nameJson["name"] as string;
			}
			else
			{
				HNDebug.LogError("[SelectGangSceneViewController UpdateList] info.Name json expected");
			}
			
			// 黑帮悬赏的平均值存储在 TLadderInfo#Value 里
			int reward = (int)gangInfo.Value;
			
			// Backgrounds alternate by row index, as in the member list.
			var bgType = bgSpriteNames[i % bgSpriteNames.Length];
				
			item.UpdateContent(gangId, gangName, reward, bgType);
			
			item.transform.parent = gangsTable.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localRotation = Quaternion.identity;
			item.gameObject.name = gangItemNamePrefix + i.ToString("000");
			
			UIEventListener.Get(item.gameObject).onClick = this.OnClickWithObject;	
			
			// 旧代码遗留，防止动态添加的item响应控制
			UIPanel p = item.GetComponent<UIPanel>();
			if (p) Destroy(p);
		}
		
		gangsTable.repositionNow = true;
		// Example: 5 rows of height 100 with padding.y 10 give 5*100 + 4*10 = 540.
		float totalHeight = gangs.Count * gangItemTemplateBGSprite.transform.localScale.y;
		totalHeight += (gangs.Count - 1) * gangsTable.padding.y;
		EnableDragging(totalHeight);
	}
	
	void EnableDragging(float contentHeight)
	{	
		// Without a content panel, the draggable panel keeps its current state.
		if (contentPanel == null) return ;
		
		// clipRange.w is the visible height, so content that fits exactly is not draggable.
		bool shouldEnable = contentHeight > contentPanel.clipRange.w;

		draggablePanel.enabled = shouldEnable;
	}
}
