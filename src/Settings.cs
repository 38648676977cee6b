/// <summary>
/// The build's settings. The desktop build talks to the local server stand-in: the start sets
/// ServerListUrl and AccountServiceUrl to the address it was given.
/// </summary>
public class Settings
{
	public enum DuelDebugPanel
	{
		Disable,
		Enable,
		Opponent,
	}

	/// <summary>
	/// Static fields rather than constants, so any of these can be reassigned at run time; each
	/// starts with the value given here when the class is first used.
	/// </summary>
	public static bool Release = false;
	public static bool isDebugBuild = true;
	public static string AppId = "com.hn.western";
	public static string AppVersion = "1.0.0";

	public static bool needConnectToServer = true;
	public static string ServerListUrl = "http://127.0.0.1:8951/serverlist";
	public static string AccountServiceUrl = "http://127.0.0.1:8951/account/";
	/// <summary>
	/// Starts null, so anything reading it before it is assigned gets null rather than an empty
	/// array.
	/// </summary>
	public static string[] IPCandidate = null;
	public static string startScene = "SaloonScene";

	public static bool isResourceManagerEnabled = false;
	public static string ResourceUpdaterUrl = "http://127.0.0.1:8951/resources/";
	public static bool splitBinaryApplication = false;

	public static bool enableGoogleIAB = false;
	public static bool useTestProduct = false;
	public static string googleIABTestProductId = "android.test.purchased";
	public static string googleIABPublicKey = "";
	public static string GCMSenderId = "";

	/// <summary>
	/// Field initializers run in text order, so this copies isDebugBuild's starting value once;
	/// setting isDebugBuild later leaves this flag unchanged.
	/// </summary>
	public static bool enableTestingTools = isDebugBuild;
	public static DuelDebugPanel duelDebugPanel = DuelDebugPanel.Disable;
	public static bool needSyncTUTProgressWithServer = true;
	public static bool skipHolsterGesture = false;
	public static int minLevelToForcePlayerToRegister = 3;
}
