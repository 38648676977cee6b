using UnityEngine;

/// <summary>
/// Flurry analytics and full-screen ads for the signed-in player. No Flurry SDK is linked into
/// this build, so no ad is ever fetched.
/// </summary>
public class HNFlurryController : MonoBehaviour
{
	public static HNFlurryController instance;

	public void Awake()
	{
		instance = this;
	}

	public void addUserCookieUserId(string userId)
	{
	}

	public void clearUserCookie()
	{
	}

	public void fetchFullScreenAds()
	{
	}
}
