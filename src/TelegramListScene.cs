/*
 * Shows the telegram (chat) list scene: it keeps the list view in step with
 * UserContext.instance.chatLog and sends read states and gang decisions to the server through
 * SocketsManager. Update turns a pending notification into a new chat entry, refreshes the list
 * and confirms it as read. UI events from the list arrive through Messenger listeners added in
 * AddEventListener, and most of them set Enable to false until a dialog callback or a server
 * response sets it back to true. The scene registers as a socket message handler in Awake and
 * unregisters in OnDestroy. It also marks the player busy in Start and clears that mark in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HNGUITextLinks;
using System;

public class TelegramListScene : HNNGUIScene {

	/// <summary>
	/// Prefab name that OpenScene looks up, first in the "SaloonGui" group and then in the
	/// "DuelGui" group.
	/// </summary>
	private static readonly string TELEGRAM_LIST_PREFAB_PATH = "ListPrefab";

	/// <summary>
	/// Typed view of the base viewController; it is null if the attached controller is not a
	/// TelegramListViewController.
	/// </summary>
	TelegramListViewController vc
	{
		get
		{
			return viewController as TelegramListViewController;
		}
	}

	/// <summary>
	/// Set by OpenScene before the push, passed to the first Refresh in SceneWillAppear, and then
	/// cleared so it applies to one appearance only.
	/// </summary>
	public bool hasNewSendFromMe;
	/// <summary>
	/// Holds the chat id between HandleDeleteEvent and OnDeleteConfirmed, because the dialog
	/// callback receives only the button identifier.
	/// </summary>
	int toBeDeletedChatId;

	/// <summary>
	/// Registers this scene with SocketsManager so its response handlers can be reached; OnDestroy
	/// undoes this.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();
		SocketsManager.instance.RegisterMessageHandler(this);
		TelegramCellController.TestInterpretChatContent();

	}
	
	/// <summary>
	/// Polls every frame for a notification that should open into this list, and does nothing while
	/// the scene is disabled.
	/// </summary>
	public override void Update()
	{
		if (!this.Enable) return;

		// handle deep link from push notification
		if (!AppController.instance.hasPendingMessage) {
			return;
		}
		IDictionary dict;
		// isLaunchForTelegram chooses the remote notification over the local one; if the chosen
		// dictionary is null, the pending flag stays set and is checked again next frame.
		if (AppController.instance.isLaunchForTelegram && AppController.instance.remoteNotification != null) {
			dict = AppController.instance.remoteNotification;
		} else if (!AppController.instance.isLaunchForTelegram && AppController.instance.localNotification != null) {
			dict = AppController.instance.localNotification;
		} else {
			return;
		}
		// All four flags are cleared before the payload is parsed, so a notification is consumed
		// only once even if a later step fails.
		AppController.instance.remoteNotification = null;
		AppController.instance.localNotification = null;
		AppController.instance.hasPendingMessage = false;
		AppController.instance.isLaunchForTelegram = false;
		// The payload must carry chat_id, opponent_id and an aps.alert dictionary with name and
		// body; these become the fields of the new chat.
		int chatId = System.Convert.ToInt32(dict["chat_id"]);
		int opponentId = System.Convert.ToInt32(dict["opponent_id"]);
		IDictionary apsDict = dict["aps"] as IDictionary;
		IDictionary aps_alert = apsDict["alert"] as IDictionary;
		string name = aps_alert["name"] as string;
		string body = aps_alert["body"] as string;

		// generate chat item for UserContext
		TChat chat = new TChat();
		chat.Chat_id = chatId;
		chat.Opponent_id = opponentId;
		// Converts local now to UTC by subtracting the zone offset, then counts seconds since
		// 1970-01-01. Example: 10:00 local at UTC+2 becomes 08:00 UTC on the same day. The result
		// fits an int only while the seconds stay below Int32.MaxValue.
		int timestamp = System.Convert.ToInt32(DateTime.Now.Add(-System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now)).Subtract(new System.DateTime(1970,1,1)).TotalSeconds);
		chat.Timestamp = timestamp;
		chat.Opponent_name = name;
		chat.Content = body;
		chat.Is_send_from_me = false;
		chat.Is_read = false;
		// Stored as unread here, then reported to the server as read just below, because the user
		// is looking at the list.
		UserContext.instance.AddChatMessage(chat);

		//refresh the list
		vc.Refresh(UserContext.instance.chatLog, false);
		
		//send out confirmation
		SetChatsStateMessage csMsg = new SetChatsStateMessage();
		List<int> chatIds = new List<int>();
		chatIds.Add(chat.Chat_id);
		csMsg.Chat_ids = chatIds;
		csMsg.State = CHAT_MESSAGE_STATE.CHAT_MESSAGE_READ;
		// The count is fixed at 1 because this confirmation covers only the single chat just
		// added.
		csMsg.Fetched_and_unread_count = 1;
		SocketsManager.instance.Send(csMsg);
	}

	#region Scene Life Cycle

	/// <summary>
	/// Redraws the list from the shared chat log each time the scene comes into view.
	/// </summary>
	public override void SceneWillAppear()
	{
		base.SceneWillAppear();
		List<TChat> chatLog = UserContext.instance.chatLog;
		
		vc.Refresh(chatLog, hasNewSendFromMe);
		hasNewSendFromMe = false;
	}
	
	/// <summary>
	/// On leaving, reports the chats the view collected as read, then recomputes the unread count,
	/// saves and resets the view.
	/// </summary>
	public override void SceneWillDisappear()
	{
		base.SceneWillDisappear();
		
		TelegramListViewController vc = viewController as TelegramListViewController;
		
		//send telegram read msg
		if (vc.pendingReadChats != null && vc.pendingReadChats.Count > 0)
		{
			SetChatsStateMessage csMsg = new SetChatsStateMessage();
			csMsg.Chat_ids = vc.pendingReadChats;
			csMsg.State = CHAT_MESSAGE_STATE.CHAT_MESSAGE_READ;
			// localUnreadChatMsgCount is read before UpdateLocalUnreadMsgCount runs on the next
			// lines, so the server gets the count from before that recalculation.
			csMsg.Fetched_and_unread_count = UserContext.instance.localUnreadChatMsgCount;
			
			SocketsManager.instance.Send(csMsg);
		}
		UserContext.instance.UpdateLocalUnreadMsgCount();
		UserContext.instance.Save();
		
		vc.Reset();
	}

	/// <summary>
	/// Paired with UnmarkBusy in OnDestroy, so the busy mark lasts for the life of this scene
	/// object.
	/// </summary>
	public override void Start()
	{
		HNPlayerStateManager.MarkBusy();
	}
	
	/// <summary>
	/// Each AddListener here has a matching RemoveListener in RemoveEventListener with the same
	/// type arguments and handler; a new event must be added to both.
	/// </summary>
	public override void AddEventListener ()
	{
		Messenger.MarkAsPermanent(MessengerEventType.TELEGRAM_LIST_BACK_EVENT);
		Messenger.MarkAsPermanent(MessengerEventType.TELEGRAM_VIEW_OPP_EVENT);
		Messenger.MarkAsPermanent(MessengerEventType.TELEGRAM_REPLY_EVENT);
		Messenger.MarkAsPermanent(MessengerEventType.TELEGRAM_DELETE_EVENT);
		Messenger.MarkAsPermanent(MessengerEventType.TELEGRAM_URL_NAV_EVENT);
		
		Messenger.AddListener(MessengerEventType.TELEGRAM_LIST_BACK_EVENT, HandleBackEvent);
		
		Messenger.MarkAsPermanent(MessengerEventType.TELEGRAM_ACCEPT_GANG_APPLICATION);
		Messenger.MarkAsPermanent(MessengerEventType.TELEGRAM_REJECT_GANG_APPLICATION);
		Messenger.MarkAsPermanent(MessengerEventType.TELEGRAM_ACCEPT_GANG_INVITATION);
		Messenger.MarkAsPermanent(MessengerEventType.TELEGRAM_REJECT_GANG_INVITATION);

		Messenger.AddListener<long> (MessengerEventType.TELEGRAM_VIEW_OPP_EVENT, HandleViewOpponentEvent);
		Messenger.AddListener<long, string> (MessengerEventType.TELEGRAM_REPLY_EVENT, HandleReplyEvent);
		Messenger.AddListener<int> (MessengerEventType.TELEGRAM_DELETE_EVENT, HandleDeleteEvent);
		Messenger.AddListener<string>(MessengerEventType.TELEGRAM_URL_NAV_EVENT, HandleUrlNavEvent);
		
		Messenger.AddListener<TGangApplication>(MessengerEventType.TELEGRAM_ACCEPT_GANG_APPLICATION, HandleAcceptGangApplicationEvent);
		Messenger.AddListener<TGangApplication>(MessengerEventType.TELEGRAM_REJECT_GANG_APPLICATION, HandleRejectGangApplicationEvent);
		Messenger.AddListener<TGangInvitation>(MessengerEventType.TELEGRAM_ACCEPT_GANG_INVITATION, HandleAcceptGangInvitationEvent);
		Messenger.AddListener<TGangInvitation>(MessengerEventType.TELEGRAM_REJECT_GANG_INVITATION, HandleRejectGangInvitationEvent);
	}
	
	public override void RemoveEventListener ()
	{
		Messenger.RemoveListener(MessengerEventType.TELEGRAM_LIST_BACK_EVENT, HandleBackEvent);
		
		Messenger.RemoveListener<long> (MessengerEventType.TELEGRAM_VIEW_OPP_EVENT, HandleViewOpponentEvent);
		Messenger.RemoveListener<long, string> (MessengerEventType.TELEGRAM_REPLY_EVENT, HandleReplyEvent);
		Messenger.RemoveListener<int> (MessengerEventType.TELEGRAM_DELETE_EVENT, HandleDeleteEvent);
		Messenger.RemoveListener<string>(MessengerEventType.TELEGRAM_URL_NAV_EVENT, HandleUrlNavEvent);
		
		Messenger.RemoveListener<TGangApplication>(MessengerEventType.TELEGRAM_ACCEPT_GANG_APPLICATION, HandleAcceptGangApplicationEvent);
		Messenger.RemoveListener<TGangApplication>(MessengerEventType.TELEGRAM_REJECT_GANG_APPLICATION, HandleRejectGangApplicationEvent);
		Messenger.RemoveListener<TGangInvitation>(MessengerEventType.TELEGRAM_ACCEPT_GANG_INVITATION, HandleAcceptGangInvitationEvent);
		Messenger.RemoveListener<TGangInvitation>(MessengerEventType.TELEGRAM_REJECT_GANG_INVITATION, HandleRejectGangInvitationEvent);
	}
	
	/// <summary>
	/// Repeats the unread-count update and save, so the counts are also kept when the scene is
	/// destroyed, then detaches from the socket and the busy state.
	/// </summary>
	public void OnDestroy()
	{
		UserContext.instance.UpdateLocalUnreadMsgCount();
		UserContext.instance.Save();
		SocketsManager.instance.UnregisterMessageHandler(this);
		
		HNPlayerStateManager.UnmarkBusy();
	}
	
	#endregion

	#region Event Handling

	/// <summary>
	/// Disables input before popping so the scene takes no further events during the transition.
	/// </summary>
	public void HandleBackEvent()
	{
		this.Enable = false;
		AppController.instance.isLaunchForTelegram = false;
		HNSceneManager.instance.PopScene(this);
	}

	/// <summary>
	/// Second entry point that runs the same back path.
	/// </summary>
	public void OnBack()
	{
		this.HandleBackEvent();
	}
	
	/// <summary>
	/// Disables the scene while the confirmation dialog is open; OnDeleteConfirmed enables it
	/// again.
	/// </summary>
	public void HandleDeleteEvent(int chatId)
	{
		this.Enable = false;

		toBeDeletedChatId = chatId;
		
		//confirm first
		AlertDialogModule.Alert(null, HNStrings.Get(HNString.CONFIRM_DELETE_MESSAGE), HNStrings.Get(HNString.NO), HNStrings.Get(HNString.YES), OnDeleteConfirmed, null);
		
	}
	
	/// <summary>
	/// Re-enables the scene for either button. Only a button other than NO deletes, removing the
	/// cell first and then every chat log entry with the stored id.
	/// </summary>
	public void OnDeleteConfirmed(string identifier, string inputText, object context)
	{
		this.Enable = true;
		
		if (identifier == HNStrings.Get(HNString.NO)) return;
		
		TelegramListViewController vc = viewController as TelegramListViewController;
		vc.RemoveCell(toBeDeletedChatId);
		UserContext.instance.chatLog.RemoveAll((c) => c.Chat_id == toBeDeletedChatId);
	}
	
	/// <summary>
	/// Disables the scene while the opponent detail is prepared.
	/// </summary>
	public void HandleViewOpponentEvent(long opponentId)
	{
		this.Enable = false;
		
		HNDebug.Log("HandleViewOpponentEvent >> " + opponentId);
		OpponentDetailScene.PrepareToOpen(opponentId, HNSceneManager.SCENE_TRANSITION.PUSH);
	}

	public void HandleReplyEvent(long opponentId, string opponentName)
	{
		this.Enable = false;
		
		HNDebug.Log("HandleReplyEvent >> " + opponentId + ", " + opponentName);
		// Opens the compose scene for this opponent, using the POP transition.
		TelegramComposeScene.OpenScene(HNSceneManager.SCENE_TRANSITION.POP, opponentId, opponentName);
	}

	public void HandleUrlNavEvent(string url)
	{
		// The URL is unescaped before the generic handler gets it, with this scene's name as the
		// source.
		GenericUrlHandler.HandleUrl(Uri.UnescapeDataString(url), "TelegramListScene");
	}
	
	#endregion
	
	#region Gang Apply Action
	
	/// <summary>
	/// Asks for confirmation and passes the application as the dialog context so the callback can
	/// send its player id.
	/// </summary>
	public void HandleAcceptGangApplicationEvent(TGangApplication application)
	{
		this.Enable = false;
		
		string msg = HNStrings.Get("AcceptApplicationConfirmMsg");
		string newMsg = string.Format(msg, application.Player_name);
		string title = HNStrings.Get("AcceptApplicationConfirmMsgTitle");
		
		AlertDialogModule.Alert(title, newMsg, HNStrings.Get("NotYet"), HNStrings.Get("OK"), AcceptGangApplicationPopupCallback, application);
	}
	
	/// <summary>
	/// Ignores the answer if another scene is now current. On OK the scene stays disabled until
	/// OnGangHandleApplicationResponseMessage enables it; on any other button it is enabled at
	/// once.
	/// </summary>
	private void AcceptGangApplicationPopupCallback(string buttonIdentifier, string inputText, object context)
	{
		if (!IsCurrentScene())
			return;
		
		if (buttonIdentifier == HNStrings.Get("OK"))
		{
			// Requires the exact TGangApplication type, so a subclass in the context is rejected
			// as well.
			if (context.GetType() != typeof(TGangApplication))
				return;
			
			TGangApplication application = context as TGangApplication;
			SendGangHandleApplicationMessage(application.Player_id, true);
		}
		else
		{
			this.Enable = true;
		}
	}
	
	/// <summary>
	/// Rejection needs no confirmation and sends the decision straight away.
	/// </summary>
	public void HandleRejectGangApplicationEvent(TGangApplication application)
	{
		this.Enable = true;
		
		long playerId = application.Player_id;
		SendGangHandleApplicationMessage(playerId, false);
	}
	
	private void SendGangHandleApplicationMessage(long targetPlayerId, bool approved)
	{
		GangHandleApplicationMessage message = new GangHandleApplicationMessage();
		message.Target_player_id = targetPlayerId;
		message.Is_approve = approved;
		
		SocketsManager.instance.Send(message);
	}
	
	#endregion
	
	#region Gang Invite Action
	
	/// <summary>
	/// Same confirmation flow as an application, but it carries the invitation, names the inviter
	/// and shows an empty title.
	/// </summary>
	public void HandleAcceptGangInvitationEvent(TGangInvitation invitation)
	{
		this.Enable = false;
		
		string msg = HNStrings.Get("AcceptInvitationConfirmMsg");
		string newMsg = string.Format(msg, invitation.Inviter_name);
		
		AlertDialogModule.Alert(string.Empty, newMsg, HNStrings.Get("NotYet"), HNStrings.Get("OK"), AcceptGangInvitationPopupCallback, invitation);
	}
	
	/// <summary>
	/// Mirrors AcceptGangApplicationPopupCallback for invitations and sends the gang id on OK.
	/// </summary>
	private void AcceptGangInvitationPopupCallback(string buttonIdentifier, string inputText, object context)
	{
		if (!IsCurrentScene())
			return;
		
		if (buttonIdentifier == HNStrings.Get("OK"))
		{
			if (context.GetType() != typeof(TGangInvitation))
				return;
			
			TGangInvitation invitation = context as TGangInvitation;
			SendGangHandleInvitationMessage(invitation.Gang_id, true);
		}
		else
		{
			this.Enable = true;
		}
	}

	/// <summary>
	/// Sends the rejection without confirmation; the response handler enables the scene again.
	/// </summary>
	public void HandleRejectGangInvitationEvent(TGangInvitation invitation)
	{
		this.Enable = false;
		
		long gangId = invitation.Gang_id;
		SendGangHandleInvitationMessage(gangId, false);
	}

	private void SendGangHandleInvitationMessage(long gangId, bool accepted)
	{
		GangHandleInvitationMessage message = new GangHandleInvitationMessage();
		message.Gang_id = gangId;
		message.Is_accept = accepted;
		
		SocketsManager.instance.Send(message);
	}
	
	#endregion

	#region Gang Response
	
	/// <summary>
	/// Server reply to an application decision: it enables the scene and then branches on the
	/// echoed approve flag.
	/// </summary>
	public bool OnGangHandleApplicationResponseMessage(GangHandleApplicationResponseMessage msg)
	{
		this.Enable = true;
		
		if (msg.Is_approve)
		{
			return HandleGangApprovedApplicationResponseMessage(msg);
		}
		else
		{
			return HandleGangRejectedApplicationResponseMessage(msg);
		}
	}
	
	/// <summary>
	/// On success the application is removed, the list redrawn and the player told. If that player
	/// is cached, their gang brief is rebuilt from my own gang's id, name, tag and type plus the
	/// role and join time from the reply.
	/// </summary>
	private bool HandleGangApprovedApplicationResponseMessage(GangHandleApplicationResponseMessage msg)
	{
		if (msg.Result_code == GANG_HANDLE_APPLICATION_CODE.SUCCESS)
		{
			UserContext.instance.RemoveReceivedGangApplication(msg.Target_player_id);
			vc.Refresh(UserContext.instance.chatLog, false);
			
			string dialog = HNStrings.Get("AcceptApplicationSucceededMsg");
			string newDialog = string.Format(dialog, msg.Target_player_info.Name);
			AlertDialogModule.Alert(string.Empty, newDialog, HNStrings.Get("OK"), null, null, null);
			
			HNPlayer player = UserContext.instance.GetPlayer(msg.Target_player_id);
			if (player != null)
			{
				TPlayerGangBrief newGangInfo = new TPlayerGangBrief();
				newGangInfo.Id = ((TPlayer)UserContext.instance.me).Gang_info.Id;
				newGangInfo.Name = ((TPlayer)UserContext.instance.me).Gang_info.Name;
				newGangInfo.Tag = ((TPlayer)UserContext.instance.me).Gang_info.Tag;
				newGangInfo.Gang_type = ((TPlayer)UserContext.instance.me).Gang_info.Gang_type;
				
				newGangInfo.Gang_role = msg.Target_player_info.Gang_role;
				newGangInfo.Join_time = msg.Target_player_info.Join_time;
				
				((TPlayer)player).Gang_info = newGangInfo;
			}
		}
		else if (msg.Result_code == GANG_HANDLE_APPLICATION_CODE.ERR_GANG_FULL_SHARK
		         || msg.Result_code == GANG_HANDLE_APPLICATION_CODE.ERR_EMIGRATED
		         || msg.Result_code == GANG_HANDLE_APPLICATION_CODE.ERR_ALREADY_IN_THIS_GANG
		         || msg.Result_code == GANG_HANDLE_APPLICATION_CODE.ERR_ALREADY_IN_OTHER_GANG)
		{
			AlertDialogModule.Alert(msg.Dialog);
			UserContext.instance.RemoveReceivedGangApplication(msg.Target_player_id);
			vc.Refresh(UserContext.instance.chatLog, false);
		}
		else
		{
			AlertDialogModule.Alert(msg.Dialog);
		}
		return false;
	}
	
	/// <summary>
	/// A rejection is removed locally whatever the result code.
	/// </summary>
	private bool HandleGangRejectedApplicationResponseMessage(GangHandleApplicationResponseMessage msg)
	{
		UserContext.instance.RemoveReceivedGangApplication(msg.Target_player_id);
		vc.Refresh(UserContext.instance.chatLog, false);
		return false;
	}
	
	/// <summary>
	/// Server reply to an invitation decision: it enables the scene and then branches on the echoed
	/// accept flag.
	/// </summary>
	public bool OnGangHandleInvitationResponseMessage(GangHandleInvitationResponseMessage msg)
	{
		this.Enable = true;
		
		if (msg.Is_accept)
		{
			return HandleGangAcceptedInvitationResponseMessage(msg);
		}
		else
		{
			return HandleGangRejectedInvitationResponseMessage(msg);
		}
	}
	
	/// <summary>
	/// On success every received invitation is dropped, membership is stored and the hideout opens.
	/// This is the only path in these gang handlers that returns true.
	/// </summary>
	private bool HandleGangAcceptedInvitationResponseMessage(GangHandleInvitationResponseMessage msg)
	{
		if (msg.Result_code == GANG_HANDLE_INVITATION_CODE.SUCCESS)
		{
			UserContext.instance.RemoveAllReceivedGangInvitations();
			UserContext.instance.BecomeGangMember(msg.Player_gang_info);
			
			HideoutScene.Open(msg.Gang_id);
			return true;
		}
		else if (msg.Result_code == GANG_HANDLE_INVITATION_CODE.ERR_GANG_FULL_SHARK
		         || msg.Result_code == GANG_HANDLE_INVITATION_CODE.ERR_ALREADY_IN_THIS_GANG
		         || msg.Result_code == GANG_HANDLE_INVITATION_CODE.ERR_ALREADY_IN_OTHER_GANG
		         || msg.Result_code == GANG_HANDLE_INVITATION_CODE.ERR_EMIGRATED)
		{
			AlertDialogModule.Alert(msg.Dialog);
			UserContext.instance.RemoveReceivedGangInvitation(msg.Gang_id);
			vc.Refresh(UserContext.instance.chatLog, false);
		}
		else
		{
			AlertDialogModule.Alert(msg.Dialog);
		}
		return false;
	}
	
	/// <summary>
	/// A rejected invitation is removed locally whatever the result code.
	/// </summary>
	private bool HandleGangRejectedInvitationResponseMessage(GangHandleInvitationResponseMessage msg)
	{
		UserContext.instance.RemoveReceivedGangInvitation(msg.Gang_id);
		vc.Refresh(UserContext.instance.chatLog, false);
		return false;
	}

	#endregion
	
	#region get player response:

	/// <summary>
	/// Opens the opponent detail from the returned player and copies the server's shitlist flag
	/// onto the new scene.
	/// </summary>
	public bool OnGetPlayerResponseMessage(GetPlayerResponseMessage msg)
	{
		OpponentDetailScene scene = OpponentDetailScene.Open(new HNPlayer(msg.Player), HNSceneManager.SCENE_TRANSITION.PUSH, false);
		scene.shitlisted = msg.Is_in_shitlist;
		
		return true;
	}
	
	#endregion
	
	/// <summary>
	/// Builds and pushes a new scene instance. The flag is set before PushScene so the first
	/// SceneWillAppear can use it.
	/// </summary>
	public static void OpenScene(HNSceneManager.SCENE_TRANSITION transition, bool hasNewSendFromMe)
	{
		UnityEngine.Object prefab = WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", TELEGRAM_LIST_PREFAB_PATH);
		// If the prefab is not found in the first group, it is loaded from the second group.
		if (prefab == null) {
			prefab = WWWResourceManager.Instance().GetNGUIPrefab("DuelGui", TELEGRAM_LIST_PREFAB_PATH);
		}
		GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
		obj.name = "TelegramListScene";
		TelegramListScene scene = obj.GetComponent<TelegramListScene>();
		scene.hasNewSendFromMe = hasNewSendFromMe;
		HNSceneManager.instance.PushScene(scene, transition);
	}
	
	/// <summary>
	/// Id counter shared by the mock helpers; MockSomeChatLog resets it so the mock chats get ids
	/// 0, 1 and 2.
	/// </summary>
	static int chatId;
	/// <summary>
	/// Replaces the whole chat log with three fixed entries, the last one unread.
	/// </summary>
	private static void MockSomeChatLog()
	{
		UserContext.instance.chatLog.Clear();
		chatId = 0;
		AddChatLogToUserContext(true, "POSTMASTER", "<a href=\"abcdefgh\">bbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbb</a>");
		AddChatLogToUserContext(true, "POSTMASTER", "bbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbb");
		AddChatLogToUserContext(false, "POSTMASTER", "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
	}
	
	/// <summary>
	/// Appends one incoming chat with the next counter id, a fixed timestamp of 100 and a fixed
	/// Rgba string.
	/// </summary>
	private static void AddChatLogToUserContext(bool isRead, string oppName, string content)
	{
		TChat chat = new TChat();
		
		chat.Chat_id = chatId++;
		chat.Opponent_name = oppName;
		chat.Timestamp = 100;
		chat.Content = content;
		chat.Is_send_from_me = false;
		chat.Is_read = isRead;
		
		chat.Rgba = "{0.5f, 0.5f, 0.5f, 0.5f}";
		
		UserContext.instance.chatLog.Add(chat);
	}
}
