using UnityEngine;

/// <summary>
/// Base of the ad network controllers. Each network is switched on by its own flag in the app
/// config.
/// </summary>
public class HNAdsBaseController : MonoBehaviour
{
	public static bool Enabled(string configKey)
	{
		return AppController.instance.GetBoolConfig(configKey);
	}
}
