/*
 * Builds the member rows of the gang list from one template item.
 */
using UnityEngine;

public class ListGangMembersSceneViewController : HNViewController 
{
    public UITable playersTable;
    public GangMemberItem memberItemTemplate;
	public UILabel gangNameLabel;
	
	string memberItemNamePrefix = "GangMemberItem";
	readonly string[] bgSpriteNames = new string[2] {"list-bg-one", "list-bg-two"};
	
	void Start()
	{
		// Keeps the template hidden until UpdateContent has data; a null or memberless gang leaves
		// it hidden.
		memberItemTemplate.gameObject.SetActive(false);
	}
	
	public void UpdateContent(TGang gangData)
	{
		if (gangData == null || gangData.Members.Count == 0) return ;
		
		HNLocalizationUtils.SetUILabelText(gangNameLabel, gangData.Name);
		
		var list = gangData.Members;
		for (int i = 0; i < list.Count; i++)
		{
			GangMemberItem item;
			
			if (i == 0)
			{
				memberItemTemplate.gameObject.SetActive(true);
				// The first row reuses the template itself, and later rows are clones of it.
				item = memberItemTemplate;
			}
			else
			{
				item = GameObject.Instantiate(memberItemTemplate) as GangMemberItem;
			}
			
			var playerBriefInfo = list[i];
			var playerId = playerBriefInfo.Id;
			var playerName = playerBriefInfo.Name;
			int price = playerBriefInfo.Bounty;
			string playerRoleName = GetRoleName(playerBriefInfo.Gang_role);
			// Backgrounds alternate: rows 0, 1 and 2 get list-bg-one, list-bg-two and list-bg-one.
			var bgType = bgSpriteNames[i % bgSpriteNames.Length];
			
			item.UpdateContent(playerId, playerName, playerRoleName, price, bgType);
			
			item.transform.parent = playersTable.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localRotation = Quaternion.identity;
			// Zero-padded indices keep names in row order when compared as text, e.g.
			// GangMemberItem002 before GangMemberItem010.
			item.gameObject.name = memberItemNamePrefix + i.ToString("000");
			
			// Clicks go to OnClickWithObject with the row object, and the scene reads its
			// GangMemberItem to find the player.
			UIEventListener.Get(item.gameObject).onClick = this.OnClickWithObject;	
			
			// 旧代码遗留，防止动态添加的item响应控制
			UIPanel p = item.GetComponent<UIPanel>();
			if (p) Destroy(p);
		}
		
		playersTable.repositionNow = true;
		
		// 玩家已经下500cc邀请，无法再操作
		if (UserContext.instance.DidIApplyToJoinGang(gangData.Id))
		{
			
		}
	}
	
	string GetRoleName(GANG_ROLE role)
	{
		if (role == GANG_ROLE.LEADER) return HNStrings.Get("Leader");
		if (role == GANG_ROLE.ELITE) return HNStrings.Get("Veteran");
		if (role == GANG_ROLE.REGULAR) return HNStrings.Get("Member");
		
		// Any other role also shows as Member.
		return HNStrings.Get("Member");
	}
}
