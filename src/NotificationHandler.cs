/*
 * Turns server schedule messages into local notifications through NotificationPlugin, and turns
 * incoming remote-notification payloads into alert dialogs. Local notifications are tracked as one
 * plugin id per notification type, so scheduling or cancelling a type replaces whatever was
 * pending for it. HandleRemoteNotification filters a payload by its "type" entry and passes it to
 * NotifyPlayer. NotifyPlayer checks the payload's shape, picks a dialog layout by type, and shows
 * the dialog at once or deferred depending on the current scene. The button callbacks get the
 * payload back as context and either send a shitlist add request or open or refresh the telegram
 * compose scene. ExtractNavigationParameters and ExtractChatParameters read a target scene, page
 * and chat partner from a payload.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class NotificationHandler
{
    /// <summary>
    /// Keys into payload dictionaries. "aps" holds a nested dictionary whose "alert" entry is read
    /// as a plain string for most types, but as another dictionary holding "name" and "body" for
    /// chat.
    /// </summary>
    private const string DATA_APS_KEY = "aps";
    private const string DATA_BADGE_KEY = "badge";
    private const string DATA_TYPE_KEY = "type";
    private const string DATA_ALERT_KEY = "alert";
    private const string DATA_TITLE_KEY = "title";
    private const string DATA_OPPONENT_NAME_KEY = "name";
    private const string DATA_BODY_KEY = "body";
    private const string DATA_OPPONENT_ID_KEY = "opponent_id";
    private const string DATA_WITHBACK_KEY = "with_back";

    /// <summary>
    /// OnAlertDialogButtonClicked calls this when Reply is pressed outside TelegramComposeScene;
    /// while it stays null, Reply does nothing there.
    /// </summary>
    public delegate void OpenTelegramComposeScene(int opponentId, string opponentName);
    public static OpenTelegramComposeScene openTelegramComposeSceneDelegate = null;

    public NotificationHandler()
    {

    }
	//Store local notification ids by notification type.
    private static Dictionary<int, int> localNotifications = new Dictionary<int, int>();
	/// <summary>
	/// Cancelling the same type first replaces any pending notification of that type. It also keeps
	/// the Dictionary.Add at the end from throwing on a duplicate key.
	/// </summary>
	public static void ScheduleLocalNotification(ScheduleLocalNotificationMessage msg)
	{
		CancelLocalNotification (msg.Local_notification_type);
        // Fire_time is an epoch value turned into UTC. When a socket is connected, that socket's
        // ConvertToLocalTime adjusts it before the delay is computed.
        DateTime scheduleTime = Misc.EpochToUniversalTime(msg.Fire_time);
        if(SocketsManager.instance.curSocket != null)
        {
            scheduleTime = SocketsManager.instance.curSocket.ConvertToLocalTime(Misc.EpochToUniversalTime(msg.Fire_time));
        }
		// The plugin takes a delay from now, not an absolute time; Convert.ToInt64 rounds the
		// interval to a whole number.
		long secondFromNow = Convert.ToInt64(Misc.TimeIntervalBetween (System.DateTime.UtcNow, scheduleTime));
		int notificationId;
		// The JSON-encoded user info goes to the plugin as the notification's data. It has the
		// same type/title/aps.alert shape that remote payloads use.
		Hashtable userInfo = ConstructGCMLocalNotificationUserInfo (msg);
		// Sound is left empty, and the title serves as both title and ticker; the id the plugin
		// returns is what CancelLocalNotification later needs.
		notificationId = NotificationPlugin.ScheduleLocalNotification(secondFromNow, string.Empty, msg.Title, msg.Notification_body, msg.Title, MiniJSON.JsonEncode(userInfo));
		// Add notificationId to localNotifications that key is local_notification_type.
		localNotifications.Add (msg.Local_notification_type, notificationId);
	}

    /// <summary>
    /// UserInfo for Android format is different with previous versions.
    /// </summary>
    /// <param name="msg">Message.</param>
    private static Hashtable ConstructGCMLocalNotificationUserInfo(ScheduleLocalNotificationMessage msg)
	{
		Hashtable userInfoHashtable = new Hashtable ();
		// The local type is mapped to the remote type numbering so both kinds of payload share one
		// type space. The body sits under aps.alert as a plain string, which is the shape
		// NotifyPlayer's non-chat branch reads.
		int typeForApns = LocalNotificationType.ConvertLocalNotificationTypeToApnsType (msg.Local_notification_type);
        userInfoHashtable.Add(DATA_TYPE_KEY, typeForApns);
        userInfoHashtable.Add(DATA_TITLE_KEY, msg.Title);
        Hashtable alert = new Hashtable();
		alert.Add(DATA_ALERT_KEY, msg.Notification_body);
        userInfoHashtable.Add(DATA_APS_KEY, alert);
        return userInfoHashtable;
    }

    /// <summary>
    /// UserInfo for not Android.
    /// </summary>
    /// <returns>The AP n local notification user info.</returns>
    /// <param name="msg">Message.</param>
	private static IDictionary ConstructAPNLocalNotificationUserInfo(ScheduleLocalNotificationMessage msg)
	{
		IDictionary userInfoHashtable = new Dictionary<string, string> ();
		int typeForApns = LocalNotificationType.ConvertLocalNotificationTypeToApnsType (msg.Local_notification_type);
		userInfoHashtable [DATA_TYPE_KEY] = typeForApns.ToString();
		userInfoHashtable [DATA_TITLE_KEY] = msg.Title;		
		userInfoHashtable [DATA_BODY_KEY] = msg.Notification_body;
		return userInfoHashtable;
	}

    /// <summary>
    /// A type with no stored id is ignored. Ids stay stored after their notification fires, until
    /// this method or a reschedule removes them.
    /// </summary>
    public static void CancelLocalNotification(int notificationType)
	{
		if (localNotifications.ContainsKey (notificationType)) {
			int notificationId = localNotifications[notificationType];
			NotificationPlugin.CancelLocalNotification (notificationId);
			localNotifications.Remove (notificationType);
		}
	}

	public static void CancelAllLocalNotification()
	{		
		// Clearing happens after the loop, because removing entries inside the foreach would break
		// the enumerator.
		foreach (KeyValuePair<int,int> notification in localNotifications) {
			NotificationPlugin.CancelLocalNotification (notification.Value);
		}
		localNotifications.Clear ();
	}

	public static void HandleLocalNotifications()
	{
	}

    /// <summary>
    /// Call when AppController instance call its Start() method.
    /// </summary>
    /// <param name="userInfo">User info.</param>
	public static void HandleRemoteNotification(IDictionary userInfo)
	{
        if (userInfo == null)
        {
            HNDebug.Log("NotificationHandler.HandleRemoteNotification is called with null userInfo.");
            return;
        }
        HNDebug.Log("NotificationHandler.HandleRemoteNotification is called.");
        // A missing "type" becomes -1. Convert.ToInt32 accepts boxed numbers and numeric strings,
        // so integer, double and string types from decoded JSON all work.
        int type = userInfo.Contains(DATA_TYPE_KEY) ? Convert.ToInt32(userInfo[DATA_TYPE_KEY]) : -1;
        if (type == -1 || type == (int)APNS_TYPE.RECONNECT)
            return;
		// The pending-message flag is set for chat even if NotifyPlayer then drops the payload
		// because the player is not logged in.
		if (type == (int)APNS_TYPE.CHAT) {
            HNDebug.Log("NotificationHelper.HandleRemoteNotification >> not logged in yet, and it's new chat notification.");
            AppController.instance.hasPendingMessage = true;
		}
        // couldAlertImmediate picks between showing the dialog now and queuing it through
        // AlertDelay.
        NotifyPlayer(type, userInfo, couldAlertImmediate);
	}

    /// <summary>
    /// Called when AppController instance call its Awake() method.
    /// </summary>
    /// <param name="userInfo">User info.</param>
    public static void HandleRemoteNotificationAtLaunch(IDictionary userInfo)
    {
        HNDebug.Log("NotificationHandler.HandleRemoteNotificationAtLaunch is called.");
        // At launch only chat payloads are acted on. No dialog is shown; the payload and flags are
        // stored on AppController so startup can go straight to the telegram scene.
        int type = userInfo.Contains(DATA_TYPE_KEY) ? Convert.ToInt32(userInfo[DATA_TYPE_KEY]) : -1;
        if(type == (int)APNS_TYPE.CHAT)
        {
            HNDebug.Log("NotificationHelper.HandleRemoteNotificationAtLaunch >> chat APN, will directly to telegram scene.");
            AppController.instance.remoteNotification = userInfo;
            AppController.instance.isLaunchForTelegram = true;
            AppController.instance.hasPendingMessage = true;
        }
    }

    private static void NotifyPlayer(int type, IDictionary userInfo, bool immediate)
    {
        HNDebug.Log("Could notify player immediate ? " + immediate);
        if (!userInfo.Contains(DATA_APS_KEY))
        {
            HNDebug.Log("Notification data error, data does not contains key \"aps\".");
            return;
        }
        // "x as IDictionary is IDictionary" is true only for a non-null dictionary; any other
        // value is logged and the payload is dropped.
        if (!(userInfo[DATA_APS_KEY] as IDictionary is IDictionary))
        {
            HNDebug.Log("Notification data error, the value for key \"aps\" is not a IDictionary.");
            return;
        }
        IDictionary aps = userInfo[DATA_APS_KEY] as IDictionary;
        // Chat requires a logged-in player, a top-level opponent_id, and an aps.alert dictionary
        // with name and body. Any missing piece logs and stops before a dialog is built.
        if (type == (int)APNS_TYPE.CHAT)
        {
            if (!AppController.instance.IsLoggedIn())
                return;
            if (!userInfo.Contains(DATA_OPPONENT_ID_KEY))
            {
                HNDebug.Log("Chat Notification data error, data does not contains opponent_id, which is necessary.");
                return;
            }
            int opponentId = Convert.ToInt32(userInfo[DATA_OPPONENT_ID_KEY]);
            if (!aps.Contains(DATA_ALERT_KEY))
            {
                HNDebug.Log("Chat Notification data error, aps does not contains key \"alert\", which is necessary.");
                return;
            }
            if(!(aps[DATA_ALERT_KEY] as IDictionary is IDictionary))
            {
                HNDebug.Log("Chat Notification data error, the value for key \"alert\" in aps is not a IDictionary.");
                return;
            }
            IDictionary alert = aps[DATA_ALERT_KEY] as IDictionary;
            if (!alert.Contains(DATA_OPPONENT_NAME_KEY))
            {
                HNDebug.Log("Chat Notification data error, alert does not contains opponent name, which is necessary.");
                return;
            }
            string opponentName = alert[DATA_OPPONENT_NAME_KEY] as string;
            if (!alert.Contains(DATA_BODY_KEY))
            {
                HNDebug.Log("Chat Notification data error, alert does not contains alert body, which is necessary.");
                return;
            }
            string alertContent = alert[DATA_BODY_KEY] as string;
            HNDebug.Log("opponentId : " + opponentId + ", opponentName : " + opponentName + 
                        ", alertContent : " + alertContent);
            // The whole payload is the dialog context, so OnAlertDialogButtonClicked can read the
            // opponent from it again.
            AlertDialogData data = new AlertDialogData(userInfo, OnAlertDialogButtonClicked);
            data.title = opponentName;
            data.message = alertContent;
            data.confirmButtonTitle = HNStrings.Get(HNString.REPLY);
            data.cancelButtonTitle = HNStrings.Get(HNString.CLOSE);
            if(immediate)
            {
                AlertDialogModule.Alert(data);
            } else
            {
                AlertDialogModule.AlertDelay(data);
            }
        } else if(type == (int)APNS_TYPE.SHITTALK_BACK)
        {
            string title = userInfo.Contains(DATA_TITLE_KEY) ? userInfo[DATA_TITLE_KEY] as string : null;
            // For this type a missing alert drops the payload without a log entry; the alert is
            // read as a plain string.
            if (!aps.Contains(DATA_ALERT_KEY))
            {
                return;
            }
            string message = aps[DATA_ALERT_KEY] as string;
            AlertDialogData data = new AlertDialogData(userInfo, OnAlertDialogShitlistbackButtonClicked);
            data.title = title;
            data.message = message;
            string withBack = string.Empty;
            if (userInfo.Contains(DATA_WITHBACK_KEY))
                withBack = userInfo[DATA_WITHBACK_KEY] as string;

            // A with_back of exactly "0" gives one OK button and no confirm button. A missing key
            // (empty string) or a non-string value (null from "as") gives Yes/No.
            if (withBack != null && withBack == "0")
            {
                data.cancelButtonTitle = HNStrings.Get(HNString.OK);
                data.confirmButtonTitle = null;
            }
            else
            {
                data.cancelButtonTitle = HNStrings.Get(HNString.NO);
                data.confirmButtonTitle = HNStrings.Get(HNString.YES);
            }
            if (immediate)
            {
                AlertDialogModule.Alert(data);
            }
            else
            {
                AlertDialogModule.AlertDelay(data);
            }
		} else {
			// Energy is refilled before the alert check, so it happens even when the payload has
			// no alert.
			if (type == (int)APNS_TYPE.WHIMSY_ENERGY_FULL) {
		        AppController.instance.updateEnergyToFull();
			}
            string title = userInfo.Contains(DATA_TITLE_KEY) ? userInfo[DATA_TITLE_KEY] as string : null;
            if (!aps.Contains(DATA_ALERT_KEY))
            {
                HNDebug.Log("Other Notification data error, aps does not contains alert, which is necessary.");
                return;
            }
            string message = aps[DATA_ALERT_KEY] as string;
            // Other types get a context-free, OK-only dialog handled by the default callback.
            AlertDialogData data = new AlertDialogData(null, AlertDialogModule.DefaultCallback);
            data.title = title;
            data.message = message;
            data.cancelButtonTitle = HNStrings.Get(HNString.OK);
            if (immediate)
            {
                AlertDialogModule.Alert(data);
            }
            else
            {
                AlertDialogModule.AlertDelay(data);
            }
        }
    }

    /// <summary>
    /// A plain holder pairing an opponent id with a name.
    /// </summary>
    public class ChatNotificationKeyData
    {
        public int opponentId;
        public string opponentName;

        public ChatNotificationKeyData(int opponentId, string opponentName)
        {
            this.opponentId = opponentId;
            this.opponentName = opponentName;
        }
    }

    /// <summary>
    /// True only in the five listed scenes, compared by exact name; in any other scene dialogs are
    /// deferred through AlertDelay.
    /// </summary>
    private static bool couldAlertImmediate
    {
        get
        {
            var sceneName = AppController.instance.currentLevel;
            return sceneName == "SaloonScene" || sceneName == "PreSaloonScene" || sceneName == "StoreScene" || sceneName == "HideoutScene" || sceneName == "CASLobbyScene";
        }
    }

    private static bool needDelayEnergyFullNotification
    {
        get
        {
            var sceneName = AppController.instance.currentLevel;
			return sceneName == "WildcatScene" || sceneName == "ChallengeScene" || sceneName == "HolsterScene" || sceneName == "DuelScene";
		}
    }

	public static void OnAlertDialogShitlistbackButtonClicked(string buttonIdentifier, string inputText, object context) {
        // Only YES sends the request, and a payload without opponent_id sends
        // nothing.
        if (buttonIdentifier != HNStrings.Get(HNString.YES))
        {
            return;
        }
        // The context is the payload NotifyPlayer passed to AlertDialogData; the cast assumes a
        // dictionary.
        IDictionary userInfo = (IDictionary)context;
        if (!userInfo.Contains(DATA_OPPONENT_ID_KEY)) {
			return;
		}
        int opponentId = Convert.ToInt32(userInfo[DATA_OPPONENT_ID_KEY]);
        // The payload's opponent_id becomes the Player_id of an add request sent over the current
        // socket.
        ShitlistAddPlayerMessage message = new ShitlistAddPlayerMessage();
        message.Player_id = opponentId;
        SocketsManager.instance.Send(message);
	}

    public static void OnAlertDialogButtonClicked(string buttonIdentifier, string inputText, object context)
    {
        // In the telegram list or compose scene, the payload is stored on AppController whichever
        // button was pressed, since this runs before the Reply check.
        if (HNSceneManager.instance.currentScene.name == "TelegramListScene" || HNSceneManager.instance.currentScene.name == "TelegramComposeScene")
        {
            AppController.instance.localNotification = (IDictionary)context;
        }
        if (buttonIdentifier != HNStrings.Get(HNString.REPLY))
        {
            return;
        }
        IDictionary userInfo = (IDictionary)context;
        IDictionary aps = userInfo[DATA_APS_KEY] as IDictionary;
        // The alert shape is checked again. Name and id are then read directly, relying on
        // NotifyPlayer having required them before it built this dialog.
        if (!(aps.Contains(DATA_ALERT_KEY)) || !(aps[DATA_ALERT_KEY] as IDictionary is IDictionary)) {
            return;
        }
        IDictionary alert = aps[DATA_ALERT_KEY] as IDictionary;
        string opponentName = alert[DATA_OPPONENT_NAME_KEY] as string;
        int opponentId = Convert.ToInt32(userInfo[DATA_OPPONENT_ID_KEY]);
        // If current scene already be TelegramComposeScene.
        if (HNSceneManager.instance.currentScene.name == "TelegramComposeScene") {
            // If the compose scene is already open, a public "Refresh" method is looked up by
            // reflection on the scene's runtime type and called with (opponentId, opponentName).
            // If there is no such method, nothing happens.
            Type type = HNSceneManager.instance.currentScene.GetType();
            var method = type.GetMethod("Refresh");
            if (method == null) {
                return;
            }
            object[] parameterArray = new object[2];
            parameterArray[0] = opponentId;
            parameterArray[1] = opponentName;
            method.Invoke(HNSceneManager.instance.currentScene, parameterArray);
        } else // Current scene is not TelegramComposeScene.
        {
            // In any other scene, opening the compose scene is left to the registered delegate.
            if (openTelegramComposeSceneDelegate != null) {
                openTelegramComposeSceneDelegate.Invoke(opponentId, opponentName);
            }
        }
    }

    /// <summary>
    /// extract navigation page from notification data.
    /// </summary>
    /// <param name="data">Data.</param>
    public static void ExtractNavigationParameters(Hashtable data, out APNS_TYPE type, out string levelName, out string inLevelPage)
    {
        levelName = null;
        inLevelPage = null;
		var typeInt = 0;
        // The type may arrive as int, double (from JSON decoding; 7.9 truncates to 7) or string
        // (int.Parse, which throws on non-numeric text). A missing key or any other value type
        // leaves 0.
        if (data.ContainsKey(DATA_TYPE_KEY)) {
            if (data[DATA_TYPE_KEY] is int) {
                typeInt = (int)data[DATA_TYPE_KEY];
            } else if (data[DATA_TYPE_KEY] is double) {
                var dtype = (double)data[DATA_TYPE_KEY];
				typeInt = (int)dtype;
			} else if (data[DATA_TYPE_KEY] is string) {
				typeInt = int.Parse (data[DATA_TYPE_KEY] as string);
			}
		}
        type = (APNS_TYPE)typeInt;
        // Type 0 returns with both outputs null. The enum cast is not range-checked, so any
        // unlisted nonzero value falls to default: SaloonScene with an empty page.
        if (typeInt == 0)
            return;
        switch (type)
        {
            case APNS_TYPE.NEW_GUN:
            case APNS_TYPE.GUN_EXPIRE:
                inLevelPage = "gun-shop";
                levelName = "StoreScene";
                break;
            case APNS_TYPE.SAFE_WILL_EXPIRE:
            case APNS_TYPE.BHL_EXPIRED:
                inLevelPage = "general-store";
                levelName = "StoreScene";
                break;
            case APNS_TYPE.BE_STOLEN_MONEY:
                inLevelPage = "journal";
                levelName = "SaloonScene";
                break;
            case APNS_TYPE.CHAT:
                inLevelPage = "telegramCompose";
                levelName = "SaloonScene";
                break;
            default:
                inLevelPage = string.Empty;
                levelName = "SaloonScene";
                break;
        }
    }

    public static void ExtractChatParameters(Hashtable data, out int opponentId, out string opponentName)
    {
        // These defaults come back when opponent_id is missing. If only the name is missing, the
        // id is filled and the name stays empty.
        opponentId = -1;
        opponentName = string.Empty;
        if (!data.Contains(DATA_OPPONENT_ID_KEY))
        {
            HNDebug.Log("Chat Notification data error, data does not contains opponent_id, which is necessary.");
            return;
        }
        opponentId = Convert.ToInt32(data[DATA_OPPONENT_ID_KEY]);
        IDictionary aps = data[DATA_APS_KEY] as IDictionary;
        if (!aps.Contains(DATA_ALERT_KEY))
        {
            HNDebug.Log("Chat Notification data error, aps does not contains key \"alert\", which is necessary.");
            return;
        }
        if (!(aps[DATA_ALERT_KEY] as IDictionary is IDictionary))
        {
            HNDebug.Log("Chat Notification data error, the value for key \"alert\" in aps is not a IDictionary.");
            return;
        }
        IDictionary alert = aps[DATA_ALERT_KEY] as IDictionary;
        if (!alert.Contains(DATA_OPPONENT_NAME_KEY))
        {
            HNDebug.Log("Chat Notification data error, alert does not contains opponent name, which is necessary.");
            return;
        }
        // A name that is not a string comes back as null through "as".
        opponentName = alert[DATA_OPPONENT_NAME_KEY] as string;
    }
}
