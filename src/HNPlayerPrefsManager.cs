using UnityEngine;

/// <summary>
/// Player preferences that several screens share, kept in PlayerPrefs.
/// </summary>
public static class HNPlayerPrefsManager
{
	private const string VIBRATION_ENABLED_KEY = "VIBRATION_ENABLED";

	/// <summary>
	/// On unless the player turned it off.
	/// </summary>
	public static bool VibrationEnabled
	{
		get { return PlayerPrefs.GetInt(VIBRATION_ENABLED_KEY, 1) != 0; }
		set
		{
			PlayerPrefs.SetInt(VIBRATION_ENABLED_KEY, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
