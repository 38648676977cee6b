// Stands in for the Java side of the phone's push notifications, which the game reaches through the Android Java
// bridge: the notification plugin (com.elletro.unity_notification_plugin.NotificationPlugin: GCM registration and
// local notifications) and the game's activity (com.elletro.HN2.HNUnityPlayerActivity: the data of the notification
// that brought the game to the front). No push service is reached: registering hands back an id made for this install
// (kept in PlayerPrefs, as the phone keeps it), and the Player delivers a push as the phone would (Deliver, Open).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace PushNotifications.StandIn
{
	public class PushService
	{
		public const string PluginClass = "com.elletro.unity_notification_plugin.NotificationPlugin";
		public const string ActivityClass = "com.elletro.HN2.HNUnityPlayerActivity";
		const string REGISTRATION_ID_KEY = "GCM_STANDIN_REGISTRATION_ID";
		const string REGISTERED_KEY = "GCM_STANDIN_REGISTERED";

		string callbackObject, onRegistered, onMessage;
		string notificationData;
		int lastLocalNotificationId;
		readonly Dictionary<int, string> localNotifications = new Dictionary<int, string>();

		/// <summary>The phone's push notifications for the Java bridge, once a process as the game keeps its plugin object.</summary>
		public static void Install()
		{
			if (Current != null) return;
			PushService service = new PushService();
			Engine.JavaClasses[PluginClass] = service;
			Engine.JavaClasses[ActivityClass] = service;
		}

		public static PushService Current { get { return Engine.JavaClasses.TryGetValue(PluginClass, out object s) ? (PushService)s : null; } }

		public PushService getInstance() { return this; }

		public void initializeGCM(string gameObject, string senderId, string onRegistered, string onUnregistered, string onMessage, string onError, string onDeletedMessages)
		{
			callbackObject = gameObject;
			this.onRegistered = onRegistered;
			this.onMessage = onMessage;
		}

		/// <summary>The push service's answer: the install's id, a new one after an update of the app.</summary>
		public void register(bool isUpdated)
		{
			if (isUpdated || !PlayerPrefs.HasKey(REGISTRATION_ID_KEY))
				PlayerPrefs.SetString(REGISTRATION_ID_KEY, "gcm-" + SystemInfo.deviceUniqueIdentifier + "-" + Guid.NewGuid().ToString("N"));
			SendToGame(onRegistered, PlayerPrefs.GetString(REGISTRATION_ID_KEY));
		}

		public string getRegistrationId() { return PlayerPrefs.GetString(REGISTRATION_ID_KEY, string.Empty); }

		public void setGCMRegisterStatus(bool registered) { PlayerPrefs.SetInt(REGISTERED_KEY, registered ? 1 : 0); }

		public bool getGCMRegisterStatus() { return PlayerPrefs.GetInt(REGISTERED_KEY, 0) == 1; }

		public int scheduleLocalNotification(long secondFromNow, string sound, string title, string subtitle, string ticker, string data)
		{
			localNotifications[++lastLocalNotificationId] = data;
			Debug.Log("[Notifications] in " + secondFromNow + " s: " + title + ": " + subtitle);
			return lastLocalNotificationId;
		}

		public void cancelLocalNotification(int localNotificationId) { localNotifications.Remove(localNotificationId); }

		/// <summary>The data of the notification that brought the game to the front, handed once.</summary>
		public string getNotificationData()
		{
			string data = notificationData;
			notificationData = null;
			return data;
		}

		/// <summary>A push arrives while the game is in front: the plugin hands its data to the game.</summary>
		public void Deliver(string json)
		{
			SendToGame(onMessage, json);
		}

		/// <summary>The player taps a push's notification: the game goes to the background and comes back with its data.</summary>
		public void Open(string json)
		{
			Engine.Pause(true);
			notificationData = json;
			Engine.Pause(false);
		}

		void SendToGame(string method, string value)
		{
			GameObject target = callbackObject == null ? null : GameObject.Find(callbackObject);
			if (target == null || method == null) Debug.Log("[Notifications] no game object takes " + method);
			else target.SendMessage(method, value);
		}
	}
}
