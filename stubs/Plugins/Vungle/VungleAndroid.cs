// Stands in for the Vungle Android plugin (VungleAndroid): no video ad is ever available.
public static class VungleAndroid
{
	public static void init(string appId) { }

	public static bool isVideoAvailable()
	{
		return false;
	}

	public static void displayIncentivizedAdvert(bool showCloseButton, string user) { }

	public static void onPause() { }

	public static void onResume() { }
}
