/*
 * Answers the IHNTools queries when not running as an Android player, mostly with fixed values or
 * Unity's own device and path data. The bundle identifier and version are read from the project's
 * settings file on first request and cached per instance. An empty string stands for a key that
 * was not found.
 */
using System;
using System.IO;

using UnityEngine;

public class HNToolsDesktop: IHNTools
{
	private const string PROJECT_SETTINGS_PATH = "ProjectSettings/ProjectSettings.asset";

	private string bundleIdentifier;
	private string bundleVersion;

	#region IHNTools implementation
	public OS_TYPE OsType()
	{
		return OS_TYPE.ANDROID;
	}

	public string DeviceId()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public string AndroidId()
	{
		return string.Empty;
	}
	
	public string AndroidTelephonyId()
	{
		return string.Empty;
	}

	public string OsVersion()
	{
		// Takes the last whitespace-separated word of SystemInfo.operatingSystem, so "Mac OS X
		// 10.14.6" gives "10.14.6".
		string[] splitted = SystemInfo.operatingSystem.Split(null);
		return splitted[splitted.Length - 1];
	}
	
	public string ResourceUpdaterUrlFormatPlatform()
	{
		return Misc.PathCombine(Settings.ResourceUpdaterUrl, Application.unityVersion, "android{0}");
	}

	public bool CanReceivePushNotification()
	{
		return false;
	}
	
	public string PersistentDataPath()
	{
		return Application.persistentDataPath;
	}
	
	public string GetNotificationData ()
	{
		using (AndroidJavaClass playerActivity = new AndroidJavaClass("com.elletro.HN2.HNUnityPlayerActivity"))
			return playerActivity.CallStatic<string>("getNotificationData");
	}
	
	public string Odin()
	{
		return string.Empty;
	}
	
	public string MacAddress()
	{
		return string.Empty;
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
	
	public string AndroidAdsId()
	{
		return string.Empty;
	}
	
	public bool IsAndroidLimitAdTrackingEnabled()
	{
		return false;
	}
	
	public string BundleIdentifier()
	{
		if (bundleIdentifier != null) return bundleIdentifier;

		ParseProjectSettings();
		
		// Empty string marks a parsed file without the key, so later calls return at once instead
		// of reading the file again.
		if (bundleIdentifier == null) bundleIdentifier = string.Empty;
		
		return bundleIdentifier;
	}
	
	public string BundleVersion()
	{
		if (bundleVersion != null) return bundleVersion;

		ParseProjectSettings();
		
		if (bundleVersion == null) bundleVersion = string.Empty;


		return bundleVersion;	
	}
	
	private void ParseProjectSettings()
	{
		// The relative path resolves against the current directory, which is the project folder in
		// the editor; File.ReadAllLines throws to the caller if the file is not there.
		string[] settings = File.ReadAllLines(PROJECT_SETTINGS_PATH);
		for (int i = 0; i < settings.Length; ++i)
		{
			string line = settings[i].Trim();
			// One parse fills both fields, whichever getter started it; a later matching line
			// overwrites an earlier one.
			if (line.StartsWith("iPhoneBundleIdentifier:"))
			{
				// Only the text between the first and second colon is kept, trimmed, so a value
				// containing its own colon is cut there.
				bundleIdentifier = line.Split(new char[] { ':' })[1].Trim();
			}
			else if (line.StartsWith("iPhoneBundleVersion:"))
			{
				bundleVersion = line.Split(new char[] { ':' })[1].Trim();
			}
		}
	}	

	public bool HasVibrator()
	{
		return true;
	}

	#endregion
}
