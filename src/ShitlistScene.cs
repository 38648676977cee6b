/*
 * Drives a scene with three tabs of player lists (own list, reverse list, nearby players), sending
 * socket requests and rebuilding the list view from the responses. A tab switch or a "view more"
 * press sets Enable to false, records whether the next response should replace or extend the list,
 * and sends a request. The matching response handler merges players into oppInfos, removes
 * duplicate ids and starts the view controller's load coroutine, whose callback sets Enable back
 * to true. Responses that belong to another tab are ignored or only update badge counts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using P31;
using PlayerMode = UserContext.SHITLIST_MODE;
using PlayerState = GameEnums.TPlayerState;

public class ShitlistScene : HNNGUIScene
{
	private SHITLIST_TAB_KEY currentTabKey;
	private	List<TPlayerInfo> oppInfos		= new List<TPlayerInfo>();
	
	private bool hasEverFetchedData					= false;
	/// <summary>
	/// True means the next list response replaces oppInfos, the request offset is 0 and the view
	/// scrolls to the top; "view more" sets it to false so pages are appended.
	/// </summary>
	private bool isFirstTime						= true;
	/// <summary>
	/// Page index for the nearby request; it starts at 1, goes back to 1 on entering the nearby
	/// tab, and goes up by one when a response reports Remain above zero.
	/// </summary>
	private int shitlistNearbyIndex					= 1;
	/// <summary>
	/// Sent as Count in each nearby request.
	/// </summary>
	private int shitlistNearbyMaxCnt				= 50;
	
	private ShitlistViewController shitlistController;
	
	private bool hasEverFetchedNearbyRevBadgeCount	= false;
	
	/// <summary>
	/// When true, GetSomeShitlist builds a local response after one second and sends nothing.
	/// </summary>
	static private bool useFakeData = false;
	
	public void OnBack()
	{
		Enable = false;

		HNSceneManager.instance.PopScene(this);
	}
	
	public void OnSocial()
	{
		InviteMenuPage.Open();
	}
	
	public void OnMyShitlist()
	{
		// Tapping the tab that is already shown does nothing, so the loaded list and its scroll
		// position are kept.
		if(currentTabKey == SHITLIST_TAB_KEY.MY_SHITLIST)
			return;
		
		Enable = false;
		isFirstTime = true;
		currentTabKey = SHITLIST_TAB_KEY.MY_SHITLIST;
		// Dragging stays off until LoadDataCo finds out whether the new rows are taller than the
		// clip area.
		shitlistController.EnableDraggablePanel(false);
		shitlistController.UpdateTabLabels(SHITLIST_TAB_KEY.MY_SHITLIST);
		GetSomeShitlist();
	}
	
	public void OnReverseShitlist()
	{
		if(currentTabKey == SHITLIST_TAB_KEY.REVERSE_SHITLIST)
			return;
		
		Enable = false;
		isFirstTime = true;
		currentTabKey = SHITLIST_TAB_KEY.REVERSE_SHITLIST;
		shitlistController.EnableDraggablePanel(false);		
		shitlistController.UpdateTabLabels(SHITLIST_TAB_KEY.REVERSE_SHITLIST);
		GetSomeShitlist();
	}
	
	public void OnNearbyShitlist()
	{
		if(currentTabKey == SHITLIST_TAB_KEY.NEARBY_SHITLIST)
			return;
		
		Enable = false;
		isFirstTime = true;
		// Nearby paging starts from the first page again, unlike the other tabs, which page by
		// offset.
		shitlistNearbyIndex = 1;
		currentTabKey = SHITLIST_TAB_KEY.NEARBY_SHITLIST;
		shitlistController.EnableDraggablePanel(false);		
		shitlistController.UpdateTabLabels(SHITLIST_TAB_KEY.NEARBY_SHITLIST);
		GetNearbyShitlist();
	}
	
	public void OnEnable()
	{
		// The listener is added here and removed in OnDisable under the same setting, so
		// RemoveAllShitlistOpp only runs while the scene is enabled.
		if(Settings.enableTestingTools)
		{
			gameObject.AddComponent<ShitlistTool>();
			Messenger.AddListener(MessengerEventType.REMOVE_ALL_SHITLIST_PEOPLE_MESSAGE, RemoveAllShitlistOpp);
		}
	}
	
	public void OnDisable()
	{
		if(Settings.enableTestingTools)
		{
			Messenger.RemoveListener(MessengerEventType.REMOVE_ALL_SHITLIST_PEOPLE_MESSAGE, RemoveAllShitlistOpp);
		}
	}
		
	public override void Awake() 
	{
		base.Awake();
		
		shitlistController = viewController as ShitlistViewController;
	}
		
	public override void Start() 
	{   
		// Paired with UnmarkBusy in OnDestroy, which also unregisters this scene's socket message
		// handlers.
		HNPlayerStateManager.MarkBusy();
	}
	
	public void OnDestroy()
	{
		HNPlayerStateManager.UnmarkBusy();
		SocketsManager.instance.UnregisterMessageHandler(this);
	}
	
	public override void SceneDidAppear()
	{
		base.SceneDidAppear();
		
		// The flags are set as soon as a request goes out, so later appearances, such as returning
		// from a pushed scene, do not fetch again.
		if(!hasEverFetchedData)
		{
			GetSomeShitlist();
		}
		
		if(!hasEverFetchedNearbyRevBadgeCount)
		{
			GetNearbyRevShitlistCount();
		}
	}
	
	public override void SceneWillDisappear()
	{
		base.SceneWillDisappear();
	}
	
	public override void HandleUIEvent(string eventName) 
	{
		// Item events are named "<player id>-<kind>"; for example "123-Remove" gives id 123 and
		// calls OnRemove(123). Every name with a dash is consumed here, even if no kind matches,
		// and Convert.ToInt64 throws if the part before the first dash is not a number.
		if(eventName.Contains("-"))
		{
			long id = Convert.ToInt64(eventName.Split('-')[0]);
			if(eventName.EndsWith("-ShitlistItem"))
			{
				OnOpponent(id);
			}
			else if(eventName.EndsWith("-Remove"))
			{
				OnRemove(id);
			}
			else if(eventName.EndsWith("-ShitlistCheckbox"))
			{
				OnShitlistCheckbox(id);
			}
			
			return;
		}
		
		base.HandleUIEvent(eventName);
	}
	
	private void OnOpponent(long id)
	{
		Enable = false;
		OpponentDetailScene.PrepareToOpen(id, HNSceneManager.SCENE_TRANSITION.PUSH_RIGHT);
	}
	
	public bool OnGetPlayerResponseMessage(GetPlayerResponseMessage msg)
	{
		// Opens the detail scene from the server's player record and passes on whether that player
		// is in this user's list.
		OpponentDetailScene detailScene = OpponentDetailScene.Open(new HNPlayer(msg.Player), 
				HNSceneManager.SCENE_TRANSITION.PUSH_RIGHT,
				false);
		
		detailScene.shitlisted = msg.Is_in_shitlist;
		
		return true;
	}

	
	private void OnRemove(long id)
	{
		Enable = false;
		
		// user is removing herself from my shitlist
		if(UserContext.instance.shitlistIdSet.Contains(id))
		{
			// Enable stays false until OnShitlistRemovePlayerResponseMessage arrives.
			SendShitlistRemovePlayerMessage(id);
		}
		// user is removing some one who not in my shitlist, in this case
		// instead of sending message I just destroy remove button
		else
		{
			shitlistController.DestroyRemoveButton(id);
			Enable = true;
		}		
	}
	
	private void SendShitlistRemovePlayerMessage(long id)
	{
		ShitlistRemovePlayerMessage sampleMessage = new ShitlistRemovePlayerMessage();
		sampleMessage.Player_id = id;		
		SocketsManager.instance.Send(sampleMessage);
	}
	
	private void SendShitlistAddPlayerMessage(long id)
	{
		ShitlistAddPlayerMessage msg = new ShitlistAddPlayerMessage();
		msg.Player_id = id;		
		SocketsManager.instance.Send(msg);
	}
	
	private void OnShitlistCheckbox(long id)
	{
		// The checkbox flips membership according to the local shitlistIdSet; the add or remove
		// response handler sets Enable back to true and confirms or reverts the box.
		Enable = false;
		
		// user is adding his new shitlist to my shitlist
		if(!UserContext.instance.shitlistIdSet.Contains(id))
		{
			SendShitlistAddPlayerMessage(id);
		}
		// user is removing his old shitlist from my shitlist
		else
		{
			SendShitlistRemovePlayerMessage(id);
		}
	}	
	
	public void OnViewMorePeopleBtn()
	{
		Enable = false;
		// Not first time, so GetOffset counts the rows already shown and the response is appended
		// to oppInfos.
		isFirstTime = false;
		
		if(currentTabKey == SHITLIST_TAB_KEY.MY_SHITLIST)
		{
			GetSomeShitlist();
		}
		else if(currentTabKey == SHITLIST_TAB_KEY.REVERSE_SHITLIST)
		{
			GetSomeShitlist();
		}
		else if(currentTabKey == SHITLIST_TAB_KEY.NEARBY_SHITLIST)
		{
			GetNearbyShitlist();
		}
	}
	
	public bool OnShitlistRemovePlayerResponseMessage(ShitlistRemovePlayerResponseMessage msg)
	{
		if(msg.Code == GENERIC_CODE.OK)
		{
			if(currentTabKey == SHITLIST_TAB_KEY.REVERSE_SHITLIST)
			{
				// hasn't changed tab during backend API request
				shitlistController.SetShitlistChecked(msg.Player_id, false);
			}
			else
			{
				// On the other tabs a confirmed removal only takes away the row's remove button;
				// the row stays until the next reload.
				shitlistController.DestroyRemoveButton(msg.Player_id);
			}
		}
		else
		{
			if(currentTabKey == SHITLIST_TAB_KEY.REVERSE_SHITLIST)
			{
				// switched back in this case
				shitlistController.ToggleShitlistChecked(msg.Player_id);
			}
		}
		
		// A remove sent from a screen over this one (OpponentDetailScene) leaves this one off.
		if(HNSceneManager.instance.currentScene == this)
			Enable = true;
		
		return false;
	}
		
	public bool OnShitlistAddPlayerResponseMessage(ShitlistAddPlayerResponseMessage msg)
	{		
		if(msg.Code == GENERIC_CODE.OK && currentTabKey == SHITLIST_TAB_KEY.REVERSE_SHITLIST)
		{
			// On success the row is looked up by Shitlist_player.Id, while a failure on this tab
			// toggles the row named by Player_id back.
			shitlistController.SetShitlistChecked(msg.Shitlist_player.Id, true);
		}
		else if(currentTabKey == SHITLIST_TAB_KEY.REVERSE_SHITLIST)
		{
			shitlistController.ToggleShitlistChecked(msg.Player_id);
		}
		
		// An add sent from a screen over this one (AddFriendScene, OpponentDetailScene) leaves this one off.
		if(HNSceneManager.instance.currentScene == this)
			Enable = true;
		
		return false;
	}
	
	public bool OnGetShitlistCountsResponseMessage(GetShitlistCountsResponseMessage msg)
	{
		if(msg == null)
			return false;
		
		// Both badges are set from one counts response; a zero hides a badge.
		shitlistController.UpdateUnreadNearbyBadgeLabel(msg.Shitlist_nearby);
		shitlistController.UpdateUnreadRevBadgeLabel(msg.Shitlist_back);
		return false;
	}
	
	public bool OnGetNearbyPlayersResponseMessage(GetNearbyPlayersResponseMessage msg)
	{
		// With no players the view is not reloaded and input is enabled again.
		if(msg.Players == null)
		{
			Enable = true;
			return false;
		}
		
		if(isFirstTime)
		{
			// Nearby players in the OfflineHospital state are dropped, then duplicates are removed
			// across old and new pages.
			oppInfos.Clear();
		}
		foreach(TPlayerInfo player in msg.Players)
		{
			if(player.State != GameEnums.TPlayerState.OfflineHospital)
				oppInfos.Add(player);
		}
		oppInfos = RemoveDuplicatePlayers(oppInfos);
		
		if(currentTabKey == SHITLIST_TAB_KEY.MY_SHITLIST)
		{
			// On the own-list tab a nearby response only sets the nearby badge, using the player
			// count before filtering; no load starts, so LoadDataCompleted is not called.
			shitlistController.UpdateUnreadNearbyBadgeLabel(msg.Players.Count);
		}
		else
		{
			if (msg.Remain > 0)
			{
				shitlistNearbyIndex++;
			}
			
			StartCoroutine(shitlistController.LoadDataCoWithCallback(new Hashtable()
				{
					{"currentTabKey",currentTabKey},					
					{"shitlistLeft",msg.Remain},			// it's shitlistNearby left
					{"shitlistInfos",oppInfos},
					{"shitlistSet",UserContext.instance.shitlistIdSet},
					{"shouldScrollToTop",isFirstTime}
				},
				LoadDataCompleted));
		}
		
		return true;
	}
	
	public bool OnShitlistGetSomeResponseMessage(ShitlistGetSomeResponseMessage msg)
	{
        // A list response that arrives after switching to the nearby tab is ignored.
        if (currentTabKey == SHITLIST_TAB_KEY.NEARBY_SHITLIST)
            return true;

        // A reverse response that arrives while the own list is shown only sets the reverse badge,
        // to the number of players returned.
        if (currentTabKey == SHITLIST_TAB_KEY.MY_SHITLIST && msg.Is_reverse)
        {
            shitlistController.UpdateUnreadRevBadgeLabel(msg.Players != null ? msg.Players.Count : 0);
            return true;
        }
		
        // A non-reverse response that arrives while the reverse tab is shown is stale, so it is
        // dropped and Enable is set back to true.
        if ((currentTabKey != SHITLIST_TAB_KEY.REVERSE_SHITLIST && currentTabKey != SHITLIST_TAB_KEY.MY_SHITLIST)	//user didn't switch back
			|| (currentTabKey == SHITLIST_TAB_KEY.REVERSE_SHITLIST && !msg.Is_reverse))
		{
			Enable = true;
			return false;
		}
		
		if(isFirstTime)
		{
			oppInfos.Clear();
		}
		if(msg.Players != null)
		{
			oppInfos.AddRange(msg.Players);
		}
		oppInfos = RemoveDuplicatePlayers(oppInfos);
		
		StartCoroutine(shitlistController.LoadDataCoWithCallback(new Hashtable()
			{
				{"currentTabKey",currentTabKey},					
				{"shitlistLeft",msg.Number_left},
				{"shitlistInfos",oppInfos},
				{"shitlistSet",UserContext.instance.shitlistIdSet},
				{"shouldScrollToTop",isFirstTime}
			},
			LoadDataCompleted));
		
		return true;
	}
	
	/// <summary>
	/// Walks backwards so RemoveAt never shifts an entry not yet visited, keeping the last copy of
	/// each id; ids [5,7,5] become [7,5]. The given list is changed in place and returned, and null
	/// or empty input gives a new empty list.
	/// </summary>
	private List<TPlayerInfo> RemoveDuplicatePlayers(List<TPlayerInfo> players)
	{
		if(players == null || players.Count == 0)
			return new List<TPlayerInfo>();
		
		List<long> playerIDs = new List<long>();
		for(int i = players.Count - 1; i >= 0; --i)
		{
			if(playerIDs.Contains(players[i].Id))
				players.RemoveAt(i);
			else
				playerIDs.Add(players[i].Id);
		}
		return players;
	}
	
	private void LoadDataCompleted()
	{
		Enable = true;
	}
	
	private int GetOffset()
	{
		int offset = 0;
		
		// first time, it's 0
		if(isFirstTime) 
		{
			return offset;
		}
		
		// Items removed locally still appear in oppInfos; for example 20 loaded with 3 removed
		// gives offset 17. On the nearby tab the offset stays 0.
		if(currentTabKey == SHITLIST_TAB_KEY.MY_SHITLIST)
		{
			// should count reverse shitlists in our view because they are still here
			// only account shitlists who are still in my shitlist
			for(int i = 0 ; i < oppInfos.Count; i++)
			{
				if(oppInfos[i] != null && UserContext.instance.shitlistIdSet.Contains(oppInfos[i].Id))
				{
					offset++;	
				}
			}
		}
		else if(currentTabKey == SHITLIST_TAB_KEY.REVERSE_SHITLIST)
		{
			offset = oppInfos.Count;
		}
		
		return offset;
	}
	
	private void GetNearbyRevShitlistCount()
	{
		// Set before sending so the counts are asked for only once per scene instance.
		hasEverFetchedNearbyRevBadgeCount = true;
		// user can ask who shitlist him while he is in shitlist tab
		GetShitlistCountsMessage sampleMessage = new GetShitlistCountsMessage();
		SocketsManager.instance.Send(sampleMessage);	
	}
	
	private void GetReverseShitlistCount()
	{
		// A reverse request with no offset set; while the own list is shown, its response only
		// updates the reverse badge.
		ShitlistGetSomeMessage sampleMessage = new ShitlistGetSomeMessage();
		sampleMessage.Is_reverse = true;
		SocketsManager.instance.Send(sampleMessage);		
	}
	
	private void GetNearbyShitlist()
	{
		hasEverFetchedData = true;
		
		GetNearbyPlayersMessage sampleMessage = new GetNearbyPlayersMessage();
		sampleMessage.Count = shitlistNearbyMaxCnt;
		sampleMessage.Index = shitlistNearbyIndex;
		SocketsManager.instance.Send(sampleMessage);
	}
	
	private void GetSomeShitlist()
	{
		hasEverFetchedData = true;
		
		if(useFakeData)
		{
			Invoke("FakeDataAndApply", 1.0f);
		}
		else
		{
			// The nearby tab pages through GetNearbyShitlist instead, so nothing is sent here for
			// it.
			if(currentTabKey != SHITLIST_TAB_KEY.NEARBY_SHITLIST)
			{
				ShitlistGetSomeMessage sampleMessage = new ShitlistGetSomeMessage();
				sampleMessage.Offset = GetOffset();
				// hacky because can do the type conversion properly in the message
				if(currentTabKey == SHITLIST_TAB_KEY.REVERSE_SHITLIST)
				{
					sampleMessage.Is_reverse = true;
				}
				else if(currentTabKey == SHITLIST_TAB_KEY.MY_SHITLIST)
				{
					sampleMessage.Is_reverse = false;
				}
				SocketsManager.instance.Send(sampleMessage);
			}
		}
	}
	
	private void RemoveAllShitlistOpp()
	{
		// Only on the own-list tab; each entry goes through OnRemove, so ids still in
		// shitlistIdSet send a remove message and the others only lose their button.
		if(oppInfos == null || currentTabKey != SHITLIST_TAB_KEY.MY_SHITLIST)
			return;
		
		foreach(TPlayerInfo opp in oppInfos)
		{
			OnRemove(opp.Id);
		}
	}
	
	void FakeDataAndApply()
	{
		// Builds 50 players with random ids and two remaining, then passes them through the same
		// handler as a server response, including its tab checks.
		ShitlistGetSomeResponseMessage sampleMessage = new ShitlistGetSomeResponseMessage();
		
		if(currentTabKey == SHITLIST_TAB_KEY.REVERSE_SHITLIST)
		{
			sampleMessage.Is_reverse = true;
		}
		else if(currentTabKey == SHITLIST_TAB_KEY.MY_SHITLIST)
		{
			sampleMessage.Is_reverse = false;
		}
		else
		{
			sampleMessage.Is_reverse = false;
		}
		
		sampleMessage.Players = new List<TPlayerInfo>();
		for(float i = 0; i < 50; i++)
		{
			TPlayerInfo player = new TPlayerInfo();
			player.Name = "Shitlist player";
			player.Level = 10;
			player.Bounty = 200;
			player.Id = UnityEngine.Random.Range(0, Int32.MaxValue);
			
			sampleMessage.Players.Add(player);
		}
		
		sampleMessage.Number_left = 2;

		OnShitlistGetSomeResponseMessage(sampleMessage);
	}
	
	public static ShitlistScene Open()
	{
		// always create new
        GameObject shitlistUI =
			Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", "ShitlistScene")) as GameObject;
		ShitlistScene shitlistScene = shitlistUI.GetComponent<ShitlistScene>();
		
		HNSceneManager.instance.PushScene(shitlistScene, HNSceneManager.SCENE_TRANSITION.POP_UP);
		
		return shitlistScene;
	}
}
