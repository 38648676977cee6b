using System;
using System.Collections;

using UnityEngine;

public class HNToolsController
{
	private static IHNTools _instance;
	private static IHNTools instance
	{
		get
		{
#if UNITY_EDITOR || !UNITY_ANDROID
			if (_instance == null) _instance = new HNToolsDesktop();
#elif UNITY_ANDROID
			if (_instance == null) _instance = new HNToolsAndroid();
#endif
			return _instance;
		}
	}
	
	public static OS_TYPE OsType
	{
		get
		{
			return instance.OsType();
		}
	}
	
	public static string DeviceId
	{
		get
		{
			return instance.DeviceId();
		}
	}
	
	public static string AndroidId
	{
		get
		{
			return instance.AndroidId();
		}
	}
	
	public static string AndroidTelephonyId
	{
		get
		{
			return instance.AndroidTelephonyId();
		}
	}
	
	public static string OsVersion
	{
		get
		{
			return instance.OsVersion();
		}
	}
	
	public static string ResourceUpdaterUrlFormatGeneric
	{
		get
		{
			return Settings.ResourceUpdaterUrl + "{0}";
		}
	}

	public static string ResourceUpdaterUrlFormatPlatform
	{
		get
		{
			return instance.ResourceUpdaterUrlFormatPlatform();
		}
	}

	public static string PersistentDataPath
	{
		get
		{
			return instance.PersistentDataPath();
		}
	}

	public static bool CanReceivePushNotification
	{
		get
		{
			return instance.CanReceivePushNotification();
		}
	}

	public static Hashtable NotificationData
	{
		get
		{
			string dataStr = instance.GetNotificationData();
			if (dataStr == null) return null;
			
			string jsonStr = dataStr.Replace("\"{", "{").Replace("}\"", "}").Replace("\\\"", "\"");
			
			Hashtable data = MiniJSON.JsonDecode(jsonStr) as Hashtable;
			return data;
		}
	}
	
	public static string Odin
	{
		get
		{
			return instance.Odin();
		}
	}
	
	public static string MacAddress
	{
		get
		{
			return instance.MacAddress();
		}
	}
	
	public static string OpenUdid
	{
		get
		{
			return instance.OpenUdid();
		}
	}
	
	public static string AppleAdsId
	{
		get
		{
			return instance.AppleAdsId();
		}
	}
	
	public static bool IsAppleAdsTrackEnabled
	{
		get
		{
			return instance.IsAppleAdsTrackEnabled();
		}
	}

	public static string AndroidAdsId
	{
		get
		{
			return instance.AndroidAdsId();
		}
	}

	public static bool IsAndroidLimitAdTrackingEnabled
	{
		get
		{
			return instance.IsAndroidLimitAdTrackingEnabled();
		}
	}

	public static string BundleIdentifier
	{
		get
		{
			return instance.BundleIdentifier();
		}
	}

	public static string BundleVersion
	{
		get
		{
			return instance.BundleVersion();
		}
	}
	
	public static bool HasVibrator
	{
		get
		{
			return instance.HasVibrator();
		}
	}
}
