/*
 * Answers the IHNTools device and app queries on Android by calling into the Java side through
 * Unity's JNI bridge. Most answers come from static methods of a plugin tools class, each given
 * the current Unity activity. The bundle identifier and version come from methods on the activity
 * itself. Those two are cached in static fields, and the persistent data path, ads id and wifi
 * manager in instance fields, so their Java call is made until a non-null value is kept. The other
 * queries call into Java each time, and several iOS-only queries return empty strings or false.
 */
using System;

using UnityEngine;

public class HNToolsAndroid: IHNTools
{
	private const string PACKAGE_NAME = "com.elletro.HN2";
	
	private static string _bundleIdentifier = null;
	/// <summary>
	/// Filled on first read by calling GetBundleIdentifier on the current activity; null means not
	/// yet fetched, so a null answer from Java is asked for again on the next read.
	/// </summary>
	private static string bundleIdentifier
	{
		get
		{
			if (_bundleIdentifier != null) return _bundleIdentifier;

			// The using blocks release the JNI references to the player class and the activity
			// once the value has been read.
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				_bundleIdentifier = activity.Call<string>("GetBundleIdentifier");
			}
			
			HNDebug.Log("[HNToolsAndroid bundleIdentifier] initialize bundleIdentifier: " + _bundleIdentifier);
			
			return _bundleIdentifier;
		}
	}
	
	private static string _bundleVersion;
	/// <summary>
	/// Filled the same way as the identifier, from the activity's GetBundleVersion, with the same
	/// retry on a null answer.
	/// </summary>
	private static string bundleVersion
	{
		get
		{
			if (_bundleVersion != null) return _bundleVersion;

			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				_bundleVersion = activity.Call<string>("GetBundleVersion");
			}
			
			HNDebug.Log("[HNToolsAndroid bundleVersion] initialize bundleVersion: " + _bundleVersion);
			
			return _bundleVersion;
		}
	}

	#region IHNTools implementation
	public OS_TYPE OsType()
	{
		return OS_TYPE.ANDROID;
	}

	public string DeviceId()
	{
		// Device id is the same Android id that AndroidId returns, not the telephony id.
		return CallPlugin("GetAndroidId");
	}

	public string AndroidId()
	{
		return CallPlugin("GetAndroidId");
	}

	public string AndroidTelephonyId()
	{
		// The telephony id comes from the plugin's GetDeviceId.
		return CallPlugin("GetDeviceId");
	}
	
	public bool CanReceivePushNotification()
	{
		bool pushEnabled = false;
		
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaClass javaClass = new AndroidJavaClass("com.elletro.HN2.HNTools"))
		using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			pushEnabled = javaClass.CallStatic<bool>("CanReceivePushNotification", activity);
		}
		
		return pushEnabled;
	}

	/// <summary>
	/// functionName must name a static method of the plugin tools class that takes the activity and
	/// returns a string; each string query here other than the bundle ones goes through this.
	/// </summary>
	private string CallPlugin(string functionName)
	{
		string res = string.Empty;
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaClass javaClass = new AndroidJavaClass("com.elletro.HN2.HNTools"))
		using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			res = javaClass.CallStatic<string>(functionName, activity);
		}
		return res;
	}

	public string ResourceUpdaterUrlFormatPlatform()
	{
		// Gives a URL template of the resource updater base and the Unity version joined by
		// Misc.PathCombine, ending in an "android{0}" segment whose {0} the caller fills with
		// string.Format.
		return Misc.PathCombine(Settings.ResourceUpdaterUrl, Application.unityVersion, "android{0}");
	}	

	public string OsVersion()
	{
		// Split(null) splits on whitespace, so the version is the third word; an operating system
		// string shaped like "Android OS 7.0 / API-24" gives "7.0".
		string[] splitted = SystemInfo.operatingSystem.Split(null);
		return splitted[2];
	}

	private string _persistentDataPath;
	public string PersistentDataPath()
	{
		string path = Application.persistentDataPath;
		
		// The returned path always comes from the plugin's GetPersistenDataPath, fetched on the
		// first call and cached in the instance.
		if (_persistentDataPath == null)
		{
			_persistentDataPath = CallPlugin("GetPersistenDataPath");
		}
		path = _persistentDataPath;
		
		return path;
	}
	
	public string GetNotificationData ()
	{
		// A static call on the player activity class with no activity argument; the desktop class
		// makes the same call.
		using (AndroidJavaClass playerActivity = new AndroidJavaClass("com.elletro.HN2.HNUnityPlayerActivity"))
			return playerActivity.CallStatic<string>("getNotificationData");
	}
	
	public string Odin()
	{
		return string.Empty;
	}

	private AndroidJavaObject wifiManager;
	public string MacAddress()
	{
		string macAddress = string.Empty;
		
		// The wifi system service is looked up once and kept; if the lookup yields null it is
		// tried again on the next call, and this call returns an empty string.
		if (wifiManager == null)
		{
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				wifiManager = activity.Call<AndroidJavaObject>("getSystemService", "wifi");
			}
		}		
		
		if (wifiManager != null)
		{
			// Reads the address from the current connection info of the Java wifi manager.
			macAddress = wifiManager.Call<AndroidJavaObject>("getConnectionInfo").Call<string>("getMacAddress");
		}
		
		return macAddress;
	}
	
	public string OpenUdid()
	{
		return string.Empty;
	}
	
	public string AppleAdsId()
	{
		return string.Empty;
	}

	public bool IsAppleAdsTrackEnabled()
	{
		return false;
	}

	private string adsId = null;
	public string AndroidAdsId()
	{
		// Cached after the first plugin call; a null answer leaves the cache empty so the next
		// call asks again.
		if ( adsId == null ) {
			adsId = CallPlugin("GetAndroidAdsId");
		}

		return adsId; 
	}

	public bool IsAndroidLimitAdTrackingEnabled()
	{
		bool adTrackingEnabled = false;
		
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaClass javaClass = new AndroidJavaClass("com.elletro.HN2.HNTools"))
		using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			adTrackingEnabled = javaClass.CallStatic<bool>("IsLimitAdTrackingEnabled", activity);
		}
		
		return adTrackingEnabled;
	}

	public string BundleIdentifier()
	{
		return HNToolsAndroid.bundleIdentifier;
	}

	public string BundleVersion()
	{
		return HNToolsAndroid.bundleVersion;
	}
	
	public bool HasVibrator()
	{
		// Reported as true without asking the device.
		return true;
	}
	#endregion
}
