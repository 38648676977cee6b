using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The last handler of the message chain: it takes the messages no open screen took and keeps
/// the player's data in step with them. Screens also pass it the replies they handle, for the
/// part every screen shares. It sends the sign-in, sign-up, dressing and tutorial messages.
/// </summary>
public class HNMessageHandler
{
	private const string ITEM_CONFIG_VERSION_KEY = "itemConfigVersion";

	public static readonly HNMessageHandler instance = new HNMessageHandler();

	/// <summary>
	/// Holster faults that came before the duel scene took over; the duel scene replays them.
	/// </summary>
	public List<HolsterFaultResponseMessage> holsterfaultMsgs = new List<HolsterFaultResponseMessage>();

	private readonly Queue<PlayerStateChangeMessage> playerStateChanges = new Queue<PlayerStateChangeMessage>();

	#region Sending
	public void SendSSOSignInMessage(string sessionId)
	{
		SSOSignInMessage msg = new SSOSignInMessage();
		msg.Session_id = sessionId;
		msg.Version = Settings.AppVersion;
		msg.App_id = Settings.AppId;
		msg.Launch_source = (int)LAUNCH_SOURCE.DIRECT;
		msg.Conn_type = Misc.GetConnectionTypeString();
		msg.Os_type = HNToolsController.OsType;
		msg.Os_ver = HNToolsController.OsVersion;
		msg.Device_type = SystemInfo.deviceModel;
		msg.Device_id = HNToolsController.DeviceId;
		msg.Language = UserContext.GetUserLanguage();
		msg.Device_language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		msg.Time_zone_offset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalSeconds;
		msg.Time_zone_name = TimeZoneInfo.Local.Id;
		SocketsManager.instance.Send(msg);
	}

	/// <summary>
	/// An empty username lets the server name the new player.
	/// </summary>
	public void SendSSOSignUpMessage(string sessionId, string username)
	{
		SSOSignUpMessage msg = new SSOSignUpMessage();
		msg.Session_id = sessionId;
		msg.Username = username;
		SocketsManager.instance.Send(msg);
	}

	/// <summary>
	/// The dressing (element per category, and the weapon) is the player's at once.
	/// </summary>
	public void SendChangeDressingMessage(Hashtable dressing)
	{
		byte[] stored = MiniJSON.JsonEncodeToBinary(dressing);
		UserContext.instance.me.Dressing = stored;
		ChangeDressingMessage msg = new ChangeDressingMessage();
		msg.Dressing = stored;
		SocketsManager.instance.Send(msg);
	}

	/// <summary>
	/// Stores the current tutorial step on the server by name ("aim_1").
	/// </summary>
	public void SendSetHNUTutorialFixedStepMessage()
	{
		SetHNUTutorialFixedStepMessage msg = new SetHNUTutorialFixedStepMessage();
		msg.Step = ((TutorialUtils.TUTORIAL_FIXED_STEPS)TutorialUtils.CurrentFixedStep).ToString().ToLower();
		SocketsManager.instance.Send(msg);
	}
	#endregion

	#region Sign-in and settings
	/// <summary>
	/// The settings are merged into the app's server configs; they carry the item catalogue
	/// version that sign-in compares with the stored catalogue.
	/// </summary>
	public bool OnGetServerSettingsResponseMessage(GetServerSettingsResponseMessage msg)
	{
		Hashtable settings = MiniJSON.JsonDecode(msg.Server_settings) as Hashtable;
		if (settings != null)
		{
			foreach (DictionaryEntry entry in settings)
			{
				AppController.instance.serverConfigs[entry.Key] = entry.Value;
			}
			if (settings["gangServerSettings"] is Hashtable)
			{
				ReadGangServerSettings((Hashtable)settings["gangServerSettings"]);
			}
		}
		ItemConfigManager.cachedServerVersion = AppController.instance.GetIntConfig(ITEM_CONFIG_VERSION_KEY, ItemConfigManager.cachedServerVersion);
		AppController.instance.InitAdsControllers();
		return true;
	}

	/// <summary>
	/// The gang limits and timings come as one object of the settings, each under the name of its
	/// field (gang_name_max_length...); one the server leaves out keeps its value.
	/// </summary>
	private static void ReadGangServerSettings(Hashtable values)
	{
		foreach (DictionaryEntry entry in values)
		{
			string key = (string)entry.Key;
			PropertyInfo property = typeof(TGangServerSetting).GetProperty(char.ToUpperInvariant(key[0]) + key.Substring(1));
			if (property != null)
			{
				property.SetValue(AppController.instance.gangServerSettings, Convert.ChangeType(entry.Value, property.PropertyType, CultureInfo.InvariantCulture), null);
			}
		}
	}

	/// <summary>
	/// The signed-in player's info, or the server's update of it (after a purchase); with
	/// server-kept tutorial progress it also sets the tutorial step (no step means the tutorial is
	/// over).
	/// </summary>
	public bool OnGetMyInfoResponseMessage(GetMyInfoResponseMessage msg)
	{
		if (UserContext.instance == null && msg.Player != null)
		{
			new UserContext(new HNPlayer(msg.Player));
		}
		else if (msg.Player != null && msg.Player.Id == UserContext.instance.me.Id)
		{
			ThriftUtils.CopyThriftObjectToObject(msg.Player, UserContext.instance.me);
			UserContext.instance.needsUpdate = true;
		}
		if (Settings.needSyncTUTProgressWithServer)
		{
			TutorialUtils.SetCurrentFixedStepByName(msg.Hnu_tutorial_fixed_step);
		}
		if (UserContext.instance != null && msg.Shitlist_ids != null)
		{
			UserContext.instance.shitlistIdSet = new HashSet<long>(msg.Shitlist_ids);
		}
		return true;
	}

	public bool OnGetItemConfigResponseMessage(GetItemConfigResponseMessage msg)
	{
		ItemConfigManager.OnGetItemConfigResponseMessage(msg);
		return true;
	}

	/// <summary>
	/// The answer to a request for the previous competition (one that has ended by the server's
	/// clock) is kept apart from the current one, when the player had a group in it; the current
	/// one refreshes the navigation bar.
	/// </summary>
	public bool OnGetCompetitionInfoResponseMessage(GetCompetitionInfoResponseMessage msg)
	{
		if (msg.End_time <= Misc.UnixEpoch(SocketsManager.instance.curSocket.ConvertToServerTime(DateTime.UtcNow)))
		{
			if (msg.Group_id > 0)
			{
				UserContext.instance.previousCompetitionInfo = msg;
			}
			return true;
		}
		UserContext.instance.UpdateCurrentCompetitionInfo(msg);
		Messenger.Broadcast(MessengerEventType.ENTER_COMPETITION_EVENT);
		Messenger.Broadcast(MessengerEventType.COMPETITION_INFO_MESSAGE);
		return true;
	}

	/// <summary>
	/// A dialog shows as an alert, but for the daily surprise (slug "daily_surprise"), whose text is
	/// its data: {"days": the day of the row in a row, "last_collected": whether yesterday's was taken,
	/// "items": {"&lt;day&gt;&lt;row&gt;": [[slug, count], [slug, count]], ...}}; its screen shows after the
	/// next play.
	/// </summary>
	public bool OnDialogMessage(DialogMessage msg)
	{
		if (msg.Dialog != null && msg.Dialog.Slug == "daily_surprise")
		{
			Hashtable data = MiniJSON.JsonDecode(msg.Dialog.Desc) as Hashtable;
			if (data == null || UserContext.instance == null)
			{
				return true;
			}
			UserContext.instance.dailySurpriseDays = Convert.ToInt32(data["days"]);
			UserContext.instance.lastCollected = Convert.ToBoolean(data["last_collected"]);
			Dictionary<string, List<KeyValuePair<string, int>>> items = new Dictionary<string, List<KeyValuePair<string, int>>>();
			foreach (DictionaryEntry day in (Hashtable)data["items"])
			{
				List<KeyValuePair<string, int>> pairs = new List<KeyValuePair<string, int>>();
				foreach (ArrayList pair in (ArrayList)day.Value)
				{
					pairs.Add(new KeyValuePair<string, int>((string)pair[0], Convert.ToInt32(pair[1])));
				}
				items[(string)day.Key] = pairs;
			}
			UserContext.instance.dailySurpriseItem = items;
		}
		else if (msg.Dialog != null)
		{
			AlertDialogModule.Alert(msg.Dialog);
		}
		return true;
	}
	#endregion

	#region Money and items
	public bool OnFBLinkedResponseMessage(FBLinkedResponseMessage msg)
	{
		if (msg.Result_code == FB_LINKED_RESULT_CODE.SUCCESS || msg.Result_code == FB_LINKED_RESULT_CODE.FB_LINKED_SUCCESS)
		{
			UserContext.instance.me.Money = msg.Money;
			UserContext.instance.me.Wampum = msg.Wampum;
		}
		return true;
	}

	/// <summary>
	/// Adds the stolen silver; a theft that costs energy takes one. The detail tab shows them.
	/// </summary>
	public bool OnStealMoneyResponseMessage(StealMoneyResponseMessage msg)
	{
		HNPlayer me = UserContext.instance.me;
		me.Money += msg.Steal_money;
		if (msg.Is_cost_energy && me.Energy > 0)
		{
			me.Energy--;
		}
		UserContext.instance.needsUpdate = true;
		return true;
	}

	/// <summary>
	/// A bought item and the new balances are the player's; a refused purchase shows the server's
	/// dialog. Tells whether the purchase went through.
	/// </summary>
	public bool OnItemTransactionResponseMessage(ItemTransactionResponseMessage msg)
	{
		if (msg.Result_code != ITEM_TRANSACTION_CODE.SUCCESS)
		{
			if (msg.Dialog != null)
			{
				AlertDialogModule.Alert(msg.Dialog);
			}
			return false;
		}
		HNPlayer me = UserContext.instance.me;
		me.Money = msg.Player_money;
		me.Wampum = msg.Player_wampum;
		if (msg.Player_attributes != null)
		{
			me.UpdatePlayerAttributes(msg.Player_attributes);
		}
		if (msg.Item != null)
		{
			UserContext.instance.UpdatePlayerItem(msg.Item);
		}
		return true;
	}

	/// <summary>
	/// The answer to GetPlayerItemsMessage: the items the player owns now, and the server's catalogue
	/// version, which asks for the newer catalogue when the stored one is older.
	/// </summary>
	public bool OnGetPlayerItemsResponseMessage(GetPlayerItemsResponseMessage msg)
	{
		UserContext.instance.ClearPlayerItems();
		if (msg.Player_items != null)
		{
			foreach (TPlayerItem item in msg.Player_items)
			{
				UserContext.instance.UpdatePlayerItem(item);
			}
		}
		ItemConfigManager.cachedServerVersion = msg.Item_version;
		if (ItemConfigManager.Version < msg.Item_version)
		{
			ItemConfigManager.RefreshVersion(msg.Item_version);
		}
		return true;
	}

	/// <summary>
	/// The request was made with an outdated item catalogue: the newer one that came with the
	/// answer is taken, and the player is told the item could not be had this time.
	/// </summary>
	public void HandleItemVersionMismatch(GetItemConfigResponseMessage itemConfigData)
	{
		if (itemConfigData != null)
		{
			ItemConfigManager.OnGetItemConfigResponseMessage(itemConfigData);
		}
		AlertDialogModule.Alert(HNStrings.Get(HNString.ALERT_ERROR_TITLE), HNStrings.Get(HNString.ITEM_UNAVAILABLE),
		                        HNStrings.Get(HNString.OK), null, null);
	}
	#endregion

	#region Duel
	public void SetDuelData(DuelStartMessage msg)
	{
		if (DuelContext.instance == null)
		{
			DuelContext.instance = new DuelContext();
		}
		DuelContext context = DuelContext.instance;
		context.myData = msg.My_data;
		context.opponentData = msg.Opponent_data;
		context.mySecondaryItem = SecondaryItem(msg.My_data);
		context.opponentSecondaryItem = SecondaryItem(msg.Opponent_data);
		context.myGrantHp = GrantedHp(msg.My_data);
		context.opponentGrantHp = GrantedHp(msg.Opponent_data);
	}

	private static ItemDescription SecondaryItem(TPlayerData data)
	{
		if (data == null || data.Duel_secondary_item == null)
		{
			return null;
		}
		return ItemConfigManager.GetItemDescription(data.Duel_secondary_item.Slug);
	}

	/// <summary>
	/// The hit points items add above the base.
	/// </summary>
	private static int GrantedHp(TPlayerData data)
	{
		return data == null ? 0 : Math.Max(0, data.Max_hp - data.Base_hp);
	}

	/// <summary>
	/// Kept for the result screen, which may open after the duel scene has gone.
	/// </summary>
	public bool OnDuelResult2Message(DuelResult2Message msg)
	{
		if (DuelContext.instance != null)
		{
			DuelContext.instance.cachedDuelResultMessage = msg;
		}
		return true;
	}

	/// <summary>
	/// A challenge no open screen took (another player called this one out): the challenge begins.
	/// </summary>
	public bool OnChallengedMessage(ChallengedMessage msg)
	{
		if (msg.Item_config_update != null)
		{
			ItemConfigManager.OnGetItemConfigResponseMessage(msg.Item_config_update);
		}
		AppController.instance.PrepareChallenge(msg, false);
		return true;
	}

	/// <summary>
	/// The screen that challenged has taken its buttons back; the server's dialog tells why.
	/// </summary>
	public bool OnChallengeFailedMessage(ChallengeFailedMessage msg)
	{
		if (msg.Dialog != null)
		{
			AlertDialogModule.Alert(msg.Dialog);
		}
		return true;
	}

	public bool OnHolsterFaultResponseMessage(HolsterFaultResponseMessage msg)
	{
		holsterfaultMsgs.Add(msg);
		return true;
	}

	#endregion

	#region Missions
	/// <summary>
	/// A mission's reward or a rank-up that came on its own waits in the mission manager until the
	/// mission scene collects it.
	/// </summary>
	public bool OnMissionRewardMessage(MissionRewardMessage msg)
	{
		UserContext.instance.missionManager.pendingMissionRewardInfo = new PendingMissionRewardInfo(msg);
		MissionScene.needAskForNewMissions = true;
		return true;
	}

	public bool OnMissionRankUpRewardMessage(MissionRankUpRewardMessage msg)
	{
		UserContext.instance.missionManager.pendingMissionRankUpInfo = new PendingMissionRankUpInfo(msg);
		MissionScene.needAskForNewMissions = true;
		return true;
	}
	#endregion

	#region Shitlist
	/// <summary>
	/// The screens that add or remove a player pass the answer on; the ids of the player's
	/// shitlist follow it.
	/// </summary>
	public bool OnShitlistAddPlayerResponseMessage(ShitlistAddPlayerResponseMessage msg)
	{
		if (msg.Code == GENERIC_CODE.SUCCESS && msg.Shitlist_player != null && UserContext.instance != null)
		{
			UserContext.instance.shitlistIdSet.Add(msg.Shitlist_player.Id);
		}
		return true;
	}

	public bool OnShitlistRemovePlayerResponseMessage(ShitlistRemovePlayerResponseMessage msg)
	{
		if (msg.Code == GENERIC_CODE.SUCCESS && UserContext.instance != null)
		{
			UserContext.instance.shitlistIdSet.Remove(msg.Player_id);
		}
		return true;
	}
	#endregion

	#region Chat and gang
	public bool OnListChatResponseMessage(ListChatResponseMessage msg)
	{
		HandleListChatResponseMessage(msg);
		return true;
	}

	/// <summary>
	/// Merges the listed chats into the chat log by id and recounts the unread ones.
	/// </summary>
	public void HandleListChatResponseMessage(ListChatResponseMessage msg)
	{
		UserContext context = UserContext.instance;
		if (context == null || msg.Chats == null)
		{
			return;
		}
		foreach (TChat chat in msg.Chats)
		{
			int index = context.chatLog.FindIndex(c => c.Chat_id == chat.Chat_id);
			if (index >= 0)
			{
				context.chatLog[index] = chat;
			}
			else
			{
				context.chatLog.Add(chat);
			}
		}
		context.UpdateLocalUnreadMsgCount();
		context.Save();
	}

	/// <summary>
	/// Changes to the player's own gang membership; other members are the hideout's concern.
	/// </summary>
	public bool OnGangPlayerStatusChangedMessage(GangPlayerStatusChangedMessage msg)
	{
		UserContext context = UserContext.instance;
		if (context == null || msg.Player_id != context.me.Id)
		{
			return true;
		}
		switch (msg.Status_change)
		{
			case GANG_PLAYER_STATUS_CHANGE_CODE.JOINED_GANG:
				context.BecomeGangMember(msg.Player_gang_info);
				break;
			case GANG_PLAYER_STATUS_CHANGE_CODE.LEFT_GANG:
			case GANG_PLAYER_STATUS_CHANGE_CODE.KICKED_OUT:
				context.ClearAllGangInfo();
				break;
			case GANG_PLAYER_STATUS_CHANGE_CODE.PROMOTED:
			case GANG_PLAYER_STATUS_CHANGE_CODE.DEMOTED:
				context.me.Gang_info = msg.Player_gang_info;
				break;
		}
		return true;
	}
	#endregion

	#region Saloon players
	/// <summary>
	/// Kept until the saloon asks for it with PopMessageAndAnalyze.
	/// </summary>
	public bool OnPlayerStateChangeMessage(PlayerStateChangeMessage msg)
	{
		playerStateChanges.Enqueue(msg);
		return true;
	}

	/// <summary>
	/// Takes the oldest kept player state change into the saloon's queues: a player who comes
	/// online (the change then carries the player) is added, one who goes offline removed, and a
	/// known player's newer state updated. False when nothing was kept.
	/// </summary>
	public bool PopMessageAndAnalyze()
	{
		UserContext context = UserContext.instance;
		if (playerStateChanges.Count == 0 || context == null)
		{
			return false;
		}
		PlayerStateChangeMessage msg = playerStateChanges.Dequeue();
		context.lastVersion = Math.Max(context.lastVersion, msg.Version);
		long id = msg.Player_id;
		if (id == context.me.Id)
		{
			return true;
		}
		bool online = msg.State != PLAYER_STATE.OFFLINE && msg.State != PLAYER_STATE.OFF_LINE;
		HNPlayer player;
		if (!context.onlinePlayers.TryGetValue(id, out player))
		{
			if (online && msg.Player != null)
			{
				player = new HNPlayer(msg.Player);
				player.State = msg.State;
				context.onlinePlayers[id] = player;
				context.playersNeedAddInSaloon.Add(id);
			}
			return true;
		}
		if (!online)
		{
			context.playersNeedRemoveInSaloon.Add(id);
			return true;
		}
		if (player.Version > msg.Version)
		{
			return true;
		}
		player.Version = msg.Version;
		player.State = msg.State;
		player.In_duel_start_time = msg.In_duel_start_time;
		player.Away_start_time = msg.Away_start_time;
		player.Opp_name_in_duel = msg.Opp_name_in_duel;
		context.playersNeedUpdateInSaloon.Add(id);
		return true;
	}
	#endregion
}
