/*
 * Places name cards over the saloon's row of characters, spaced along x by
 * SaloonCharacterManager.POSITION_INTERVAL: the local player's card, a wildcat card, one card per
 * current mission boss, and pooled cards for online opponents. InitViews and CreateViewsForBosses
 * each move the opponents' parent further left, so a repeated call moves it again.
 * ResetBriefViewsParent restores the x recorded in Start. RefreshOpponentsBriefView then lays
 * opponents out leftward from the parent's current x.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaloonPlayersBriefView: BasePlayersBriefView
{
	[SerializeField] private GameObject bossViewPrefab;
	[SerializeField] private GameObject practiceView;

	[SerializeField] private GameObject wildcatView;
	
	public List<GameObject> bossBriefViewGroup;
	public float initalBriefViewParentPosition;
	
	private void Start()
	{
		bossBriefViewGroup = new List<GameObject>();
		initalBriefViewParentPosition = briefViewsParent.transform.position.x;
	}

	public void ResetBriefViewsParent()
	{
		briefViewsParent.transform.position = 
			new Vector3(initalBriefViewParentPosition, briefViewsParent.transform.position.y, briefViewsParent.transform.position.z);
	}

	public void InitViews() {
		// With an interval of 5, offSet is 10. The parent then moves left by 15, and the wildcat
		// card lands at the original x minus 10 plus 5, that is, 5 to its left.
		float offSet = SaloonCharacterManager.POSITION_INTERVAL - 5f + 10;

		float pos = briefViewsParent.transform.position.x;

		// for myView
		briefViewsParent.transform.position -= new Vector3 (offSet + SaloonCharacterManager.POSITION_INTERVAL, 0, 0);
		
		// for wildcat
		float wildcatOffSet = (SaloonCharacterManager.POSITION_INTERVAL - 5f + 10);
		wildcatView.transform.position = new Vector3(pos - wildcatOffSet + SaloonCharacterManager.POSITION_INTERVAL, briefViewsParent.transform.position.y, briefViewsParent.transform.position.z);
	}


	public void CreateViewsForBosses()
	{
		// Boss cards start one interval left of the local player's card and continue leftward.
		// They copy the wildcat card's y, z, rotation and scale.
		float posX = myView.transform.position.x - SaloonCharacterManager.POSITION_INTERVAL;
		
		List<MissionBossDesc> currentBosses = UserContext.instance.missionManager.GetCurrentBossesDesc();
		
		for (int i = 0; i < currentBosses.Count; ++i)
		{
			GameObject go = Instantiate(bossViewPrefab) as GameObject;
			go.transform.parent = panel.transform;
			go.transform.position = new Vector3(posX, wildcatView.transform.position.y, wildcatView.transform.position.z);
			go.transform.rotation = wildcatView.transform.rotation;
			go.transform.localScale = wildcatView.transform.localScale;
			
			UILabel bossNameLabel = go.transform.Find("NameLabel").gameObject.GetComponent<UILabel>();
			HNLocalizationUtils.SetUILabelText(bossNameLabel, currentBosses[i].Name);
			
			posX -= SaloonCharacterManager.POSITION_INTERVAL;
			this.bossBriefViewGroup.Add(go);
		}
		
		// The parent moves left one interval per boss, so opponents begin after the last boss.
		// With no bosses it stays put.
		int count = currentBosses.Count;
		float offset = SaloonCharacterManager.POSITION_INTERVAL * count;
		briefViewsParent.position -= new Vector3(offset, 0, 0);
	}


	
	public void ClearBossBriefView()
	{
		for (int i = 0; i < this.bossBriefViewGroup.Count; ++i) {
			// Destroys the boss cards and empties the list. The parent offset added by
			// CreateViewsForBosses stays until ResetBriefViewsParent.
			GameObject.Destroy(bossBriefViewGroup[i].gameObject);
		}
		this.bossBriefViewGroup.Clear();	
	}
	
	public void RefreshOpponentsBriefView(long[] opponentIds) {
		// Widgets are marked non-static while cards are moved and retexted, then set static again
		// at the end.
		panel.widgetsAreStatic = false;

		// The map is rebuilt on each call, so ids absent from this array no longer respond to
		// SetPlayerBriefViewVisible.
		idToBriefView.Clear();
		
		float originalPosX = briefViewsParent.position.x;
		for (int i = 0; i < opponentIds.Length; i++) {
			long opponentId = opponentIds[i];
			HNPlayer opponent = null;
			if (opponentId != UserContext.instance.me.Id && UserContext.instance.onlinePlayers.TryGetValue(opponentId, out opponent))
			{
				// The pool index and x slot follow the array index, so a skipped id (the player or
				// someone offline) leaves a gap whose view is hidden.
				BriefView briefView = GetBriefView(i);
				briefView.gameObject.SetActive(true);
				idToBriefView[opponentId] = briefView;
				
				// Gang name
				string gangName = string.Empty;
				if (opponent.IsInAGang)
				{
					gangName = opponent.Gang_info.Name;
				}
				// Player name
				briefView.UpdateTexts(gangName, opponent.Name, opponent.Level, opponent.Bounty);
				// Index 0 sits at the parent's x, and index 2 sits two intervals to its left.
				float posX = originalPosX - i * SaloonCharacterManager.POSITION_INTERVAL;
				briefView.transform.position = new Vector3(posX, briefViewsParent.position.y, briefViewsParent.position.z);

			}
			else if (i < allBriefViews.Count)
			{
				allBriefViews[i].gameObject.SetActive(false);
			}
				
		}
		// Views beyond the array length are hidden here; views at skipped indices inside it are
		// hidden in the loop above.
		for (int i = allBriefViews.Count - 1; i >= opponentIds.Length; i--)
		{
			allBriefViews[i].gameObject.SetActive(false);
		}
		panel.widgetsAreStatic = true;
	}
	
	public void SetWildCatBriefViewVisible(bool visible) {
		if (wildcatView.activeSelf != visible) {
			wildcatView.SetActive (visible);
		}
	}



	public static SaloonPlayersBriefView CreateView() {
		GameObject go = Instantiate(Resources.Load("NGUI/BriefView/SaloonPlayersBriefView")) as GameObject;
		SaloonPlayersBriefView view = go.GetComponent<SaloonPlayersBriefView>();
		return view;
	}
}
