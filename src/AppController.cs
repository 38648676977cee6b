using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The application's object, kept across levels: it carries the app-wide components (sockets,
/// scene manager, push registration), answers the game server connection's events, holds the
/// server's settings and the level history, and signs the player out.
/// </summary>
public class AppController : MonoBehaviour, GameManagerDelegate
{
	/// <summary>
	/// The wampum products the store offers: the server's "wampumProducts" setting, a list of
	/// { "wid", "productId", "quantity" }.
	/// </summary>
	public class WProductHelper
	{
		private const string WAMPUM_PRODUCTS_KEY = "wampumProducts";

		public List<TWampum> WProductsList = new List<TWampum>();

		/// <summary>
		/// Hands the products to the billing plugin, which asks the store for them; its answer goes
		/// to the purchase screen. Without billing (the desktop player) or products, the purchase
		/// screen hears that the products could not be had.
		/// </summary>
		public void InitProductsData()
		{
			ArrayList products = AppController.instance.serverConfigs[WAMPUM_PRODUCTS_KEY] as ArrayList;
			if (AppController.instance.googleIABHelper == null || products == null)
			{
				Messenger.Broadcast<string, string>(MessengerEventType.PRODUCTS_EVENT, HNShopBaseHelper.QUERY_PRODUCTS_FAILED_METHOD,
				                                    HNStrings.Get(HNString.BILLING_IS_NOT_SUPPORTED));
				return;
			}
			WProductsList.Clear();
			Dictionary<string, string> productIds = new Dictionary<string, string>();
			foreach (Hashtable product in products)
			{
				TWampum wampum = new TWampum();
				wampum.Wid = Convert.ToString(product["wid"]);
				wampum.Quantity = Convert.ToInt32(product["quantity"]);
				WProductsList.Add(wampum);
				productIds[wampum.Wid] = (string)product["productId"];
			}
			AppController.instance.googleIABHelper.WProductIds = productIds;
		}
	}

	private const string CURRENT_AVATAR_DRESSING_KEY = "CURRENT_AVATAR_DRESSING";
	private const string CURRENT_AVATAR_IS_FEMALE_KEY = "CURRENT_AVATAR_IS_FEMALE";

	/// <summary>
	/// The levels in build order: a level's index is its position here.
	/// </summary>
	public static readonly string[] levelNames =
	{
		"LoadingScene",
		"AccountManageScene",
		"PreSaloonScene",
		"SaloonScene",
		"StoreScene",
		"HideoutScene",
		"ChallengeScene",
		"HolsterScene",
		"DuelScene",
		"WildcatScene",
		"SignUp3DScene",
		"InstructionsScene",
		"CASLobbyScene",
		"CASMainGame",
		"CASFAQScene",
	};

	/// <summary>
	/// The desktop player is never a low-end device.
	/// </summary>
	public static bool is_low_end_Device = false;
	public static int lowEndQualityIndex;

	private static AppController _instance;

	/// <summary>
	/// Made on first use, as the first level's object was.
	/// </summary>
	public static AppController instance
	{
		get
		{
			if (_instance == null)
			{
				new GameObject("AppController").AddComponent<AppController>();
			}
			return _instance;
		}
	}

	public SocketsManager socketsManager;
	public HNGoogleIABHelper googleIABHelper;
	public WProductHelper wProductHelper = new WProductHelper();
	public Hashtable serverConfigs = new Hashtable();
	public TGangServerSetting gangServerSettings = new TGangServerSetting();

	public string currentLevel;
	public string lastLevel;
	public bool isLoggedOut;
	public bool confirmSkipTutorialFlag;
	public bool dontNavigateWhenGameResumed;

	public bool hasPendingMessage;
	public bool isLaunchForTelegram;
	public IDictionary remoteNotification;
	public IDictionary localNotification;

	private MonoBehaviour navigationHandler;
	private readonly List<MonoBehaviour> iosMessageHandlers = new List<MonoBehaviour>();
	private bool connectFailed;

	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);
		currentLevel = Application.loadedLevelName;

		socketsManager = gameObject.AddComponent<SocketsManager>();
		gameObject.AddComponent<HNSceneManager>();
		gameObject.AddComponent<GCMController>();

		// Crash reports come from the Android crash reporter, whose callback lets the game go on;
		// elsewhere nothing holds the game.
		if (Application.platform == RuntimePlatform.Android)
		{
			CrashManager.AppIdentifier = Settings.AppId;
			gameObject.AddComponent<CrashManager>();
		}
		else
		{
			CrashManager.stopGame = false;
		}

		if (Settings.enableGoogleIAB)
		{
			googleIABHelper = gameObject.AddComponent<HNGoogleIABHelper>();
			gameObject.AddComponent<HNGoogleIABEventListener>();
		}

		// The testing tools' button stands from the start in a build with the tools.
		if (Settings.enableTestingTools)
		{
			GenericTestingTools.instance.ShowButton();
		}
	}

	#region levels

	/// <summary>
	/// Called before a level replaces the current one.
	/// </summary>
	public void OnLevelWillUnload()
	{
		lastLevel = currentLevel;
	}

	/// <summary>
	/// Starts again from the first level, signing in anew (after a language change, for example).
	/// </summary>
	public void ForceAppToReSignInFromStart()
	{
		isLoggedOut = true;
		SocketsManager.instance.DisconnectFromServer();
		HNSceneManager.instance.LoadLevel(levelNames[0]);
	}

	public void QuitGame()
	{
		Application.Quit();
	}

	/// <summary>
	/// Opens the challenge of the opponent in msg; from the wildcat it opens over the wildcat's
	/// level, which fades its wildcat out as the opponent shows.
	/// </summary>
	public void PrepareChallenge(ChallengedMessage msg, bool initiatedByMe, bool fromWildcat = false)
	{
		DuelContext.instance = new DuelContext();
		DuelContext.instance.opponent = msg.Opponent;
		DuelContext.instance.challengeReason = msg.Challenge_reason;
		DuelContext.instance.initiatedByMe = initiatedByMe;
		DuelContext.instance.fromWildcat = fromWildcat;
		if (fromWildcat && WildcatScene.instance != null)
			HNSceneManager.instance.LoadLevelAdditive("ChallengeScene");
		else
			HNSceneManager.instance.LoadLevel("ChallengeScene");
	}

	/// <summary>
	/// Opens the sign-up that follows the tutorial's practice.
	/// </summary>
	public void PrepareSignUp()
	{
		HNSceneManager.instance.LoadLevel("SignUp3DScene");
	}

	/// <summary>
	/// Runs the coroutine made by waitFor, then the callback.
	/// </summary>
	public IEnumerator CheckCoroutineAndExecCallback(Func<IEnumerator> waitFor, Action callback)
	{
		yield return StartCoroutine(waitFor());
		callback();
	}

	/// <summary>
	/// The scene told where to go when the game resumes from a notification.
	/// </summary>
	public void SetNavigationHandler(MonoBehaviour handler)
	{
		navigationHandler = handler;
	}

	public void RemoveNavigationHandler()
	{
		navigationHandler = null;
	}

	/// <summary>
	/// Back in front: the notification that brought the game back opens its page in the scene told
	/// where to go, unless a screen holds the navigation. Before a scene is told, the data waits for
	/// the sign-in's own look at it.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (paused || dontNavigateWhenGameResumed || navigationHandler == null || !(navigationHandler is HNScene))
		{
			return;
		}
		Hashtable data = HNToolsController.NotificationData;
		if (data != null)
		{
			((HNScene)navigationHandler).OnNavigation(data);
		}
	}

	/// <summary>
	/// Scenes that hear the iOS player's native messages; the desktop player sends none.
	/// </summary>
	public void RegisterIOSMessageHandler(MonoBehaviour handler)
	{
		if (!iosMessageHandlers.Contains(handler))
		{
			iosMessageHandlers.Add(handler);
		}
	}

	public void UnregisterIOSMessageHandler(MonoBehaviour handler)
	{
		iosMessageHandlers.Remove(handler);
	}

	/// <summary>
	/// An avatar that a screen no longer shows.
	/// </summary>
	public void UnspawnAvatar(GameObject avatar)
	{
		if (avatar != null)
		{
			Destroy(avatar);
		}
	}

	#endregion

	#region player

	/// <summary>
	/// The app's store is always current on the desktop player.
	/// </summary>
	public bool IsAppUpdatedOrUndetectable
	{
		get { return true; }
	}

	/// <summary>
	/// Signed in: a player context exists and the player has not signed out since.
	/// </summary>
	public bool IsLoggedIn()
	{
		return !isLoggedOut && UserContext.instance != null;
	}

	public void PlayerLogOut()
	{
		isLoggedOut = true;
		AccountUtils.SignOut();
	}

	public void updateEnergyToFull()
	{
		if (UserContext.instance == null)
		{
			return;
		}
		UserContext.instance.me.Energy = UserContext.instance.me.Max_energy;
		UserContext.instance.needsUpdate = true;
	}

	/// <summary>
	/// Counts the gang invitations and applications waiting for the player.
	/// </summary>
	public void StartRefreshHeadhunterMessages()
	{
		if (UserContext.instance == null)
		{
			return;
		}
		UserContext context = UserContext.instance;
		context.unhandledHeadhunterMessageCount = context.GetReceivedGangInvitations().Count + context.GetReceivedGangApplications().Count;
	}

	/// <summary>
	/// Keeps the player's look for the loading screen of the next start.
	/// </summary>
	public static void SaveCurrentAvatarToPlayerPrefs()
	{
		if (UserContext.instance == null || UserContext.instance.me == null || UserContext.instance.me.Dressing == null)
		{
			return;
		}
		PlayerPrefs.SetString(CURRENT_AVATAR_DRESSING_KEY, Convert.ToBase64String(UserContext.instance.me.Dressing));
		SaveCurrentGenderToPlayerPrefs(UserContext.instance.me.Is_female);
	}

	public static void SaveCurrentGenderToPlayerPrefs(bool isFemale)
	{
		PlayerPrefs.SetInt(CURRENT_AVATAR_IS_FEMALE_KEY, isFemale ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void ClearCurrentAvatarInPlayerPrefs()
	{
		PlayerPrefs.DeleteKey(CURRENT_AVATAR_DRESSING_KEY);
		PlayerPrefs.DeleteKey(CURRENT_AVATAR_IS_FEMALE_KEY);
		PlayerPrefs.Save();
	}

	#endregion

	#region server settings

	/// <summary>
	/// The ad and offer services that the server's settings switch on, on this object; each starts
	/// once.
	/// </summary>
	public void InitAdsControllers()
	{
		HNTapjoyController.Init(gameObject);
		HNSponsorPayController.Init(gameObject);
		HNVungleController.Init(gameObject);
		HNMdotMController.Init(gameObject);
		HNUltraController.Init(gameObject);
	}

	/// <summary>
	/// The server sends its settings once connected.
	/// </summary>
	public bool ServerConfigsReady()
	{
		return serverConfigs.Count > 0;
	}

	/// <summary>
	/// Null when the server did not set it.
	/// </summary>
	public string GetStringConfig(string key)
	{
		object value = serverConfigs[key];
		return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// False when the server did not set it; a number counts as true unless it is 0.
	/// </summary>
	public bool GetBoolConfig(string key)
	{
		object value = serverConfigs[key];
		if (value is bool)
		{
			return (bool)value;
		}
		if (value is string)
		{
			return (string)value == "true" || (string)value == "1";
		}
		return value != null && Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0.0;
	}

	public int GetIntConfig(string key, int defaultValue)
	{
		object value = serverConfigs[key];
		return value == null ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
	}

	public float GetFloatConfig(string key, float defaultValue)
	{
		object value = serverConfigs[key];
		return value == null ? defaultValue : Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Empty when the server did not set it.
	/// </summary>
	public int[] GetIntArrayConfig(string key)
	{
		IList values = serverConfigs[key] as IList;
		int[] result = new int[values == null ? 0 : values.Count];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = Convert.ToInt32(values[i], CultureInfo.InvariantCulture);
		}
		return result;
	}

	public string[] GetStringArrayConfig(string key)
	{
		IList values = serverConfigs[key] as IList;
		string[] result = new string[values == null ? 0 : values.Count];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = Convert.ToString(values[i], CultureInfo.InvariantCulture);
		}
		return result;
	}

	#endregion

	#region GameManagerDelegate

	/// <summary>
	/// A reconnect of a signed-in player outside the account screen signs in again with the stored
	/// session; the account screen runs its own sign-in.
	/// </summary>
	public void OnConnected(BaseSocketGameManager server, bool isReconnect)
	{
		HNDebug.Log("[AppController] Connected to " + server.serverAddr + (isReconnect ? " again" : string.Empty));
		connectFailed = false;
		if (isReconnect && IsLoggedIn() && AccountManageScene.instance == null)
		{
			HNMessageHandler.instance.SendSSOSignInMessage(PlayerPrefs.GetString(PlayerPrefsCache.ACCOUNT_SESSION_ID, string.Empty));
		}
	}

	/// <summary>
	/// The failed server is dropped, so a retry picks another one.
	/// </summary>
	public void OnConnectedFailed(BaseSocketGameManager server, Exception ex)
	{
		HNDebug.LogWarning("[AppController] Cannot connect to " + server.serverAddr + ": " + (ex == null ? string.Empty : ex.Message));
		connectFailed = true;
		SocketsManager.instance.ConnectedFailed();
		ShowConnectionAlert(HNString.TITLE_CONNECTION_REFUSED, HNString.MESSAGE_CONNECTION_REFUSED);
	}

	/// <summary>
	/// The disconnect that follows a failed connect shows no second alert.
	/// </summary>
	public void OnDisconnected(BaseSocketGameManager server, Exception ex, bool needAlert)
	{
		HNDebug.Log("[AppController] Disconnected from " + server.serverAddr + (ex == null ? string.Empty : ": " + ex.Message));
		if (connectFailed)
		{
			connectFailed = false;
			return;
		}
		if (needAlert)
		{
			ShowConnectionAlert(HNString.TITLE_NO_CONNECTION, HNString.MESSAGE_NO_CONNECTION);
		}
	}

	public void ReconnectToServer()
	{
		SocketsManager.instance.ReconnectToServer();
	}

	private void ShowConnectionAlert(HNString title, HNString message)
	{
		AlertDialogModule.Alert(HNStrings.Get(title), HNStrings.Get(message), null, HNStrings.Get(HNString.RETRY), OnConnectionAlertButton);
	}

	private void OnConnectionAlertButton(string buttonIdentifier, string inputText, object context)
	{
		ReconnectToServer();
	}

	#endregion
}
