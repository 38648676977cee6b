/*
 * Runs a single shared navigation bar HUD, created through Open and kept in the static go, that
 * drives a NavigationBarViewController. Start shows the cached world rank, requests fresh ranks
 * and starts repeating shitlist count requests. Each frame Update copies unread chat counts into
 * the view and feeds queued gang chat messages to a ticker. Socket responses and Messenger events
 * then update the counts, the rank and the bar layout. Messenger listeners are added in OnEnable
 * and removed in OnDisable, and socket registration lasts from Start to OnDestroy. ChatBar,
 * ShitlistButton, ChatButton and GangChatButton are serializable widget helpers that show or hide
 * their own badges.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NavigationBar : HNNGUIiHud 
{
	/// <summary>
	/// Holds the single bar instance: Open returns it if set, and OnDestroy clears it so a later
	/// Open builds a new one.
	/// </summary>
	public static GameObject go;
		
	/// <summary>
	/// Minimum seconds between ticker updates in RefreshGangChatViews.
	/// </summary>
	private static readonly float REFRESH_UNREAD_MESSAGE_RATE = 4.0f;
	
	private float lastUpdateGangChatTime = 0;
	private int unreadChatCount = 0;
	/// <summary>
	/// Pushed gang chat messages waiting to appear in the ticker, one per interval.
	/// </summary>
	private Queue<TChatMessage> msgQueue = new Queue<TChatMessage>();
	
	private int shitlistOnlineCount = 0;
	private int shitlistCount = 0;

	private NavBarType barType;

	private NavigationBarViewController _vc;
	/// <summary>
	/// Lazily cast from viewController; stays null if the controller is of another type.
	/// </summary>
	private NavigationBarViewController vc
	{
		get
		{
			if (_vc == null)
			{
				_vc = this.viewController as NavigationBarViewController;
			}
			return _vc;
		}
	}

	public void InitWithType(NavBarType type)
	{
		barType = type;
		vc.InitLayout(type);
		// Joins the gang's chat channel when the player is in a gang; UserContext.me must already
		// be set.
		if (UserContext.instance.me.IsInAGang)
		{
			GangChatManager.instance.JoinChannel(UserContext.instance.me.Gang_info.Id, false);
		}
		if (type == NavBarType.MyGang)
		{
			vc.ShowGangChatDisabledIcon(false);
		}
	}

	/// <summary>
	/// Unlike InitWithType, only swaps the layout; no channel is joined.
	/// </summary>
	public void RefreshBarType(NavBarType type)
	{
		barType = type;
		vc.InitLayout(type);
	}

	public void OnEnable()
	{
		AddGangChatListener();
		AddCompetitionMessageListener();
		AddEnterCompetitionEventListener();
		AddQuitCompetitionEventListener();
	}

	public void OnDisable()
	{
		RemoveGangChatListener();
		RemoveCompetitionMessageListener();
		RemoveEnterCompetitionEventListener();
		RemoveQuitCompetitionEventListener();
	}

	public override void Awake()
	{
		base.Awake();
		Messenger.MarkAsPermanent(MessengerEventType.GANGCHAT_PUSH_MESSAGE);
	}
	
	// Use this for initialization
	public override void Start()
	{
		// Registered here and unregistered in OnDestroy, so the On*Message handlers below receive
		// server responses.
		SocketsManager.instance.RegisterMessageHandler(this);
		
		vc.UpdateShitlistCount(shitlistCount);
		vc.UpdateShitlistOnlineCount(shitlistOnlineCount);
		
		vc.UpdateUnreadChatMsgCount(unreadChatCount);			
		if (GangChatManager.instance) {
			vc.UpdateUnreadGangChatMsgCount(GangChatManager.instance.GetUnreadMessageNum());
		} else {
			vc.UpdateUnreadGangChatMsgCount(0);
		}
		
		// Shows the cached world rank at once; UpdateRank then asks the server for a fresh one.
		RankResponseMessage rankMessage = new RankResponseMessage();
		rankMessage.Range = LADDER_RANGE.WORLD;
		rankMessage.Filter = LADDER_FILTER.ALL;
		rankMessage.Rank = UserContext.instance.rank.worldRank;
		vc.UpdateLadderRank(rankMessage);
				
		RefreshChatViews();
		StartRefreshShitlistCount();
		StartRefreshShitlistOnlineCount();
		UpdateRank();
	}
	
	// Update is called once per frame
	public override void Update()
	{
		if (!isEnabled) return;
		if (UserContext.instance == null) return;
		
		RefreshChatViews();
		RefreshGangChatViews();
		if (barType == NavBarType.Saloon 
			|| barType == NavBarType.Competition)
		{
			if (vc != null)
			{
				// Saloon and competition bars show the disabled gang chat icon while the player
				// has no gang.
				vc.ShowGangChatDisabledIcon(!UserContext.instance.me.IsInAGang);
			}
		}
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		StopRefreshShitlistOnlineCount();
		go = null;
		SocketsManager.instance.UnregisterMessageHandler(this);
	}
	
	// ladder
	public void UpdateRank()
	{
		// Saloon requests the player's own rank and gang bars request the hideout gang's rank;
		// other bar types send nothing.
		if (barType == NavBarType.Saloon)
		{
			UpdateMyRank();
		}
		else if (barType == NavBarType.MyGang
			|| barType == NavBarType.OthersGang)
		{
			// refresh my gang rank
			UpdateGangRank(HideoutScene.gangId);
		}
	}

	public void UpdateMyRank()
	{
		RankMessage rankMessage = new RankMessage();
		rankMessage.Request_id = UserContext.instance.me.Id;
		rankMessage.Range = LADDER_RANGE.WORLD;
		rankMessage.Filter = LADDER_FILTER.GANG;
		SocketsManager.instance.Send(rankMessage);
	}
		
	public void UpdateGangRank(long gangId)
	{
		RankMessage rankMessage = new RankMessage();
		rankMessage.Request_id = gangId;
		rankMessage.Range = LADDER_RANGE.MY_GANG;
		rankMessage.Filter = LADDER_FILTER.ALL;
		SocketsManager.instance.Send(rankMessage);
	}
		
	public void UpdateGangTotalReward(int totalReward)
	{
		vc.UpdateGangTotalReward(totalReward);
	}
	
	// shitlist
	private void StartRefreshShitlistOnlineCount()
	{
		// Cancelling first keeps repeated calls from stacking two schedules; the first send
		// happens immediately, then every configured interval (default 10 seconds).
		StopRefreshShitlistOnlineCount();
		int interval = AppController.instance.GetIntConfig("getShitlistOnlineCountInterval", 10);
		InvokeRepeating("SendShitlistOnlineCountMessage", 0, interval);
	}
	
	private void StopRefreshShitlistOnlineCount()
	{
		CancelInvoke("SendShitlistOnlineCountMessage");
	}
	
	private void SendShitlistOnlineCountMessage()
	{
		// With an empty shitlist no request is sent and zero is shown directly.
		if (UserContext.instance.shitlistIdSet.Count > 0)
		{
			ShitlistGetOnlinePlayersCountMessage message = new ShitlistGetOnlinePlayersCountMessage();
			SocketsManager.instance.Send(message);
		}
		else
		{
			vc.UpdateShitlistOnlineCount(0);
		}
	}
	
	public void StartRefreshShitlistCount()
	{
		StopRefreshShitlistCount();
		int interval = AppController.instance.GetIntConfig("getShitlistCountsInterval", 10);
		InvokeRepeating("SendShitlistCountMessage", 0, interval);
	}
	
	private void StopRefreshShitlistCount()
	{
		CancelInvoke("SendShitlistCountMessage");
	}
	
	private void SendShitlistCountMessage()
	{
		// Counts are only requested in the saloon or shitlist scene, matching the filter in the
		// response handler.
		if (IsInSaloon() || IsInShitlistScene())
		{
			GetShitlistCountsMessage message = new GetShitlistCountsMessage();
			SocketsManager.instance.Send(message);
		}
	}
	
	public void ShowTutorialMessage()
	{
		vc.ShowTutorialMessage();
	}
	
	public void HideTutorialMessage()
	{
		vc.HideTutorialMessage();
	}

	void RefreshChatViews()
	{
		if (unreadChatCount != TelegramUpdater.instance.currentUnread)
		{
			unreadChatCount = TelegramUpdater.instance.currentUnread;
		}
		
		int headhunterMsgCount = UserContext.instance.unhandledHeadhunterMessageCount;
		// The chat badge shows telegram and unhandled headhunter messages together.
		vc.UpdateUnreadChatMsgCount(unreadChatCount + headhunterMsgCount);
	}
	
	void RefreshGangChatViews()
	{
		
		// Once the interval passes, messages are dequeued until one has a creator name; that one
		// is shown and the rest wait. If the queue runs out first, the bar is hidden. The
		// timestamp only moves when a message was dequeued, so three messages arriving together
		// appear about four seconds apart.
		if (Time.time - lastUpdateGangChatTime > REFRESH_UNREAD_MESSAGE_RATE)
		{
			bool found = false;
			while (msgQueue.Count > 0)
			{
				lastUpdateGangChatTime = Time.time;
				TChatMessage chatMsg = msgQueue.Dequeue();
				
				if (chatMsg.Creator_name == null || chatMsg.Creator_name.Length == 0)
				{
					continue;
				}
				vc.chatBar.SetLabelText(String.Format("{0} : {1}", chatMsg.Creator_name, chatMsg.Content));
				found = true;
				break;
			}
			
			if (found)
			{
				if (!vc.chatBar.active)
				{
					vc.chatBar.Enable();
				}
			}
			else
			{
				if (vc.chatBar.active)
				{
					vc.chatBar.Disable();
				}
			}
		}
	}
	
	public void OnBack()
	{
		if (IsInHideout())
		{
			HNSceneManager.instance.LoadLevel("SaloonScene");
		}
	}

	public void OnShitlist()
	{
		if (IsInSaloon())
		{
			// The bar stops taking touches before the shitlist scene opens.
			this.Enable = false;
			ShitlistScene.Open();
		}
	}


	public void OnChat()
	{
		if (IsInSaloon())
		{
			// first need to get headhunter msgs from server.
			AppController.instance.StartRefreshHeadhunterMessages();
			
			this.Enable = false;
			OpenTelListScene ();
		}
	}

	public void OnGangChat()
	{
		HNDebug.LogWarning("On Gang Chat", this.gameObject);
		if (UserContext.instance.me.IsInAGang)
		{
			this.Enable = false;
			GangChatScene.Open(HNSceneManager.SCENE_TRANSITION.FADE_BLACK, new string[] { "SaloonGui", "SaloonGui" });
			// Opening gang chat counts as reading it, so the unread number and badge are reset.
			GangChatManager.instance.resetUnreadMessageNum();
			vc.UpdateUnreadGangChatMsgCount(0);
		}
		else
		{
			String promptMsg = HNStrings.Get("NotInGangPromptJoinMsg");
			String promptTitle = HNStrings.Get("NotInGangPromptJoinTitle");
			AlertDialogModule.Alert(promptTitle, promptMsg, HNStrings.Get("NO"), HNStrings.Get("YES"), this.JoinGangPopupCallback, this);
		}
	}
	
	void JoinGangPopupCallback(string buttonIdentifier, String inputText, object context) {
		// The pressed button is identified by comparing it with the localized YES text.
		if (buttonIdentifier == HNStrings.Get("YES")) {
			SelectGangScene.Open();
		} 
	}
		

	public void OnLadderBar()
	{
		if (IsInSaloon()) 
		{
			// If previous competition info is not cached, a request is sent and the competition
			// scene opens without waiting for the reply.
			if (vc.GetCurrnetLadderBarCategory() == NavBarCategory.Competition)
			{
				if(UserContext.instance.previousCompetitionInfo == null)
				{
					GetCompetitionInfoMessage getinfoMessage = new GetCompetitionInfoMessage();
					getinfoMessage.Previous = true;
					SocketsManager.instance.Send(getinfoMessage);	
				}
				
				LadderCompetitionScene.Open(UserContext.instance.me, HNSceneManager.SCENE_TRANSITION.FADE_BLACK);
			}
			else
			{
				LadderHomePageScene.Open(UserContext.instance.me, HNSceneManager.SCENE_TRANSITION.FADE_BLACK);
			}
		}
		else if (IsInHideout())
		{
			TGangBrief gang = HideoutScene.instance.GetGangBriefInfo();
			LadderDetailScene.Open(LADDER_RANGE.MY_GANG, gang, HNSceneManager.SCENE_TRANSITION.FADE_WHITE, false);
		}
	}

	bool IsInSaloon()
	{
		return HNSceneManager.instance.currentScene != null && HNSceneManager.instance.currentScene.GetType() == typeof(SaloonScene);
	}

	bool IsInShitlistScene()
	{
		return HNSceneManager.instance.currentScene != null && HNSceneManager.instance.currentScene.GetType() == typeof(ShitlistScene);
	}

	bool IsInHideout()
	{
		return HNSceneManager.instance.currentScene != null && HNSceneManager.instance.currentScene.GetType() == typeof(HideoutScene);
	}
	
	public static NavigationBar Open(NavBarType type, string[] guiAsset)
	{
		// When a bar already exists, the type and asset arguments are ignored.
		if (go != null) return go.GetComponent<NavigationBar>();
		UnityEngine.Object prefab = WWWResourceManager.Instance().GetNGUIPrefab(guiAsset, "NavigationBar");
		if (prefab)
		{
			go = Instantiate(prefab) as GameObject;
			NavigationBar navBar = go.GetComponent<NavigationBar>();
			navBar.InitWithType(type);
			return navBar;
		}
		return null;
	}

	// Socket Handling
	public void OnRankResponseMessage(RankResponseMessage msg)
	{
		if (msg.Result_code == RANK_RESULT_CODE.OK)
		{
			vc.UpdateLadderRank(msg);
			// Only a reply for the player's own id with WORLD range and ALL filter updates the
			// cached rank; UpdateMyRank asks with the GANG filter, so its reply only updates the
			// view.
			if (msg.Request_id == UserContext.instance.me.Id
				&& msg.Range == LADDER_RANGE.WORLD
				&& msg.Filter == LADDER_FILTER.ALL)
			{
				UserContext.instance.rank.worldRank = msg.Rank;
			}
		}
	}
	
	public void OnGetShitlistCountsResponseMessage(GetShitlistCountsResponseMessage msg)
	{
		if (IsInSaloon() == false && IsInShitlistScene() == false) return;
		
		// The shown count is nearby plus back, e.g. 3 + 2 = 5, and the view is touched only when
		// it changes.
		if (msg.Shitlist_nearby + msg.Shitlist_back != shitlistCount)
		{
			shitlistCount = msg.Shitlist_nearby + msg.Shitlist_back;
			vc.UpdateShitlistCount(shitlistCount);
		}
	}
	
	public void OnShitlistGetOnlinePlayersCountResponseMessage(ShitlistGetOnlinePlayersCountResponseMessage msg)
	{
		// The shared count is stored on every reply; the view updates only when it differs.
		UserContext.instance.shitlistOnlineCount = msg.Players_count;
	
		if (msg.Players_count != shitlistOnlineCount)
		{
			shitlistOnlineCount = msg.Players_count;
			vc.UpdateShitlistOnlineCount(shitlistOnlineCount);
		}
	}
	
	public bool OnListChatResponseMessage(ListChatResponseMessage msg)
	{
	    HNMessageHandler.instance.HandleListChatResponseMessage(msg);
		// Copies the unread count that the handler left in UserContext into the updater that
		// RefreshChatViews reads.
		TelegramUpdater.instance.currentUnread = UserContext.instance.localUnreadChatMsgCount;
		return true;
	}


	public void OnGangChatPushMessage(List<TChatMessage> msgs)
	{
		foreach (TChatMessage msg in msgs)
		{
			msgQueue.Enqueue(msg);
		}
		int numUnreadMsg = GangChatManager.instance.GetUnreadMessageNum();
		// The badge is capped at 99.
		vc.UpdateUnreadGangChatMsgCount(numUnreadMsg<=99?numUnreadMsg:99);
	}
	
	public void ClearMsgQueue() {
		msgQueue.Clear();
		vc.UpdateUnreadGangChatMsgCount(0);	
	}
	
	public void DidAppear()
	{
		RefreshAppearance();
		// The screen under the bar is back: the bar that WillDisappear (or a tap on it) turned off takes touches again.
		this.Enable = true;
	}
	
	public void WillDisappear()
	{
		RefreshAppearance();
		// Touches stay off until DidAppear turns them back on.
		this.Enable = false;
	}

	public void RefreshAppearance()
	{
		if (vc != null)
		{
			vc.RefreshAppearance();
		}
	}

	// mession delegate.
	public void AddGangChatListener()
	{
		Messenger.AddListener<List<TChatMessage>>(MessengerEventType.GANGCHAT_PUSH_MESSAGE, OnGangChatPushMessage);
	}
	public void RemoveGangChatListener()
	{
		Messenger.RemoveListener<List<TChatMessage>>(MessengerEventType.GANGCHAT_PUSH_MESSAGE, OnGangChatPushMessage);
	}

	public void OnCompetitionInfoMessage()
	{
		vc.UpdateCompetitionRank();
	}

	public void AddCompetitionMessageListener()
	{
		Messenger.AddListener(MessengerEventType.COMPETITION_INFO_MESSAGE, OnCompetitionInfoMessage);
	}
	
	public void RemoveCompetitionMessageListener()
	{
		Messenger.RemoveListener(MessengerEventType.COMPETITION_INFO_MESSAGE, OnCompetitionInfoMessage);
	}

	public void EnterCompetition()
	{
		if (barType == NavBarType.Saloon)
		{
			// Only a saloon bar can switch, and only once competition info exists.
			if (UserContext.instance.currentCompetitionInfo == null) return;
			
			//check rank to enter!
			int enterConditionRank = AppController.instance.GetIntConfig("competitionLadderCondition1", 5);
			// The default threshold (config default 5) rises to the second config (default 30)
			// when the ladder button shows NPC_COMMON/ALL with a rank above 50. For example,
			// competition rank 20 enters when that ladder rank is 60, but not when it is 40.
			if (vc.GetLadderBarButton().CurrentLadderState.Filter == LADDER_FILTER.ALL
				&& vc.GetLadderBarButton().CurrentLadderState.Range == LADDER_RANGE.NPC_COMMON
				&& vc.GetLadderBarButton().CurrentLadderState.Rank > 50)
			{
				enterConditionRank = AppController.instance.GetIntConfig("competitionLadderCondition2", 30);
			}
			if (UserContext.instance.currentCompetitionInfo.Rank > enterConditionRank) return;
			RefreshBarType(NavBarType.Competition);
		}
	}

	public void AddEnterCompetitionEventListener()
	{
		Messenger.AddListener(MessengerEventType.ENTER_COMPETITION_EVENT, EnterCompetition);
	}

	public void RemoveEnterCompetitionEventListener()
	{
		Messenger.RemoveListener(MessengerEventType.ENTER_COMPETITION_EVENT, EnterCompetition);
	}

	public void QuitCompetition()
	{
		if (barType == NavBarType.Competition)
		{
			RefreshBarType(NavBarType.Saloon);
		}
	}

	public void AddQuitCompetitionEventListener()
	{
		Messenger.AddListener(MessengerEventType.QUIT_COMPETITION_EVENT, QuitCompetition);
	}

	public void RemoveQuitCompetitionEventListener()
	{
		Messenger.RemoveListener(MessengerEventType.QUIT_COMPETITION_EVENT, QuitCompetition);
	}

}

[Serializable]
public class ChatBar
{
	public GameObject root;
	public UILabel label;
	/// <summary>
	/// Reads root's own active flag, so root must be assigned.
	/// </summary>
	public bool active { get { return root.activeSelf; } }
	
	public void Disable()
	{
		root.SetActive(false);
	}
	
	public void Enable()
	{
		root.SetActive(true);
	}
	
	public void SetLabelText(string text)
	{
		HNLocalizationUtils.SetUILabelText(label, text);
	}
}

[Serializable]
public class ShitlistButton
{
	public CustomUIButton rootButton;
	public UISprite icon;
	public UILabel numberLabel ;
	public UISprite splitLineSprite;
	public UISprite smallBGSprite;
	public UISprite bigBGSprite;
	public UILabel unreadBadgeLabel;
	
	/// <summary>
	/// Starts at -1 so the first update always applies, even a count of 0.
	/// </summary>
	private int currentUnreadCount = -1;
	
	private static readonly Vector3 IconBottomPosition = new Vector3(0, -10, 0);
	private static readonly Vector3 IconCenterPosition = Vector3.zero;

	public void UpdateCount(int count)
	{
		// Zero hides the number and centers the icon; otherwise the number shows and the icon
		// drops 10 units.
		if (count == 0)
		{
			numberLabel.enabled = false;
			icon.transform.localPosition = IconCenterPosition;
		}
		else
		{
			numberLabel.enabled = true;
			icon.transform.localPosition = IconBottomPosition;
			numberLabel.text = count.ToString();
		}
		icon.MarkAsChangedLite();
	}

	// at this point every shitlist count is coming from nearby.
	public void UpdateRevNearbyCount(int count)
	{
		// Negative counts are treated as 0; repeating the same count changes nothing.
		count = count < 0 ? 0 : count;

		if (currentUnreadCount == count)
		{
			return;
		}
		
		currentUnreadCount = count;
		
		if (count == 0)
		{
			smallBGSprite.enabled = false;
			bigBGSprite.enabled = false;
			unreadBadgeLabel.enabled = false;
		}
		else
		{
			// Two-digit counts need the wide background, e.g. 9 uses the small one and 10 the big
			// one.
			if (count >= 10)
			{
				smallBGSprite.enabled = false;
				bigBGSprite.enabled = true;		
			}
			else
			{
				smallBGSprite.enabled = true;
				bigBGSprite.enabled = false;
			}
			unreadBadgeLabel.enabled = true;
			unreadBadgeLabel.text = count.ToString();
		}
	}
	
	public void ShowButton(bool show)
	{
		rootButton.gameObject.SetActive(show);
	}
	
	public void MoveTo(Transform t)
	{
		rootButton.transform.localPosition = t.localPosition;
	}
}

[Serializable]
public class ChatButton
{
	public CustomUIButton rootButton;
	public UISprite smallBGSprite;
	public UISprite bigBGSprite;
	public UILabel unreadBadgeLabel;
	public GameObject disabledIconSprite;
	
	private int currentUnreadCount = -1;
	
	public void EnableButton(bool enabled)
	{
		rootButton.isEnabled = enabled;
	}
	
	/// <summary>
	/// Showing the button also re-enables it, undoing an earlier EnableButton(false).
	/// </summary>
	public virtual void ShowButton(bool show)
	{
		rootButton.gameObject.SetActive(show);
		if (show)
		{
			rootButton.isEnabled = true;
		}
	}
	
	public void ShowDisabledIcon(bool show)
	{
		// The disabled icon is optional; SetActive is only called when the state differs.
		if (disabledIconSprite == null) return;
		if (disabledIconSprite.activeSelf != show)
		{
			disabledIconSprite.SetActive(show);
		}
	}
	
	public void UpdateUnreadCount(int count)
	{
		count = count<0?0:count;
		if (currentUnreadCount == count)
		{
			return;
		}
		
		currentUnreadCount = count;
		
		if (count == 0)
		{
			smallBGSprite.enabled = false;
			bigBGSprite.enabled = false;
			unreadBadgeLabel.enabled = false;
		}
		else
		{
			if (count >= 10)
			{
				smallBGSprite.enabled = false;
				bigBGSprite.enabled = true;		
			}
			else
			{
				smallBGSprite.enabled = true;
				bigBGSprite.enabled = false;
			}
			unreadBadgeLabel.enabled = true;
			unreadBadgeLabel.text = count.ToString();
		}
	}
	
	public void MoveTo(Transform t)
	{
		rootButton.transform.localPosition = t.localPosition;
	}
}

[Serializable]
public class GangChatButton : ChatButton
{
	public override void ShowButton(bool show)
	{
		// When the enableGangChat config is false, the button stays hidden even if asked to show.
		if (!AppController.instance.GetBoolConfig("enableGangChat"))
		{
			show = false;
		}
		base.ShowButton(show);
	}
}
