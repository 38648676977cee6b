/*
 * Static bridge to a Java singleton through Unity's AndroidJavaObject. Each method forwards its
 * arguments to the Java method of the quoted name and returns that method's result. The static
 * constructor fetches the instance once, through the Java class's static getInstance, on first use
 * of this class.
 */
using UnityEngine;

public class NotificationPlugin
{
    private static AndroidJavaObject notificationPlugin;

	static NotificationPlugin()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.elletro.unity_notification_plugin.NotificationPlugin"))
		{
			notificationPlugin = jc.CallStatic<AndroidJavaObject>("getInstance");
		}
	}

    public static void InitializeGCM(string gameObject, string senderId, string onRegistered, string onUnregistered, string onMessage, string onError, string onDeletedMessages)
    {
        notificationPlugin.Call("initializeGCM", gameObject, senderId, onRegistered, onUnregistered, onMessage, onError, onDeletedMessages);
    }

    public static void RegisterGCM(bool isUpdated)
    {
        notificationPlugin.Call("register", isUpdated);
    }

    public static void SetGCMRegisterStatus(bool registered)
    {
        notificationPlugin.Call("setGCMRegisterStatus", registered);
    }

    public static string GetGCMRegistrationId()
    {
        return notificationPlugin.Call<string>("getRegistrationId");
    }

    public static bool GetGCMRegisterStatus()
    {
        return notificationPlugin.Call<bool>("getGCMRegisterStatus");
    }

    /// <summary>
    /// The int returned is the Java-side notification id; NotificationHandler stores it for later
    /// cancellation.
    /// </summary>
    public static int ScheduleLocalNotification(long secondFromNow, string sound, string title, string subtitle, string ticker, string data)
    {
        return notificationPlugin.Call<int>("scheduleLocalNotification", secondFromNow, sound, title, subtitle, ticker, data);
    }

    public static void CancelLocalNotification(int localNotificationId)
    {
        notificationPlugin.Call("cancelLocalNotification", localNotificationId);
    }
}
