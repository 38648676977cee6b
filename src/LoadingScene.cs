/*
 * Drives the startup loading screen: Start, a coroutine, runs an optional resource update, starts
 * avatar asset preparation, waits for NGUI resources and the caching system, clears the asset
 * cache after an engine version change and registers scene-opening delegates. Update shares flags
 * with Start: resourceUpdateBegin lets it draw the progress bar, and the resourceUpdateDone it
 * sets ends Start's wait. Once StartCorrutinEnd is set, it waits for avatars and the drum-beat
 * sound and then leaves the scene a single time.
 */
using System.Collections;
using UnityEngine;

public class LoadingScene : MonoBehaviour
{
	public static float StreetNoiseVolume = 0.1f;

	private bool startedToLoadNextScene;

	private bool StartCorrutinEnd;

	private GameObject kochava;

	private GameObject ProgressBarObject;

	private UILabel Lable_ResourceUpdate;

	private UISprite Foreground_ResourceUpdate;

	private bool resourceUpdateDone;

	private bool resourceUpdateBegin;

	private LoadingSceneSound loadingSound;

	private GameObject resourceManager;

	/// <summary>
	/// Upper bound in seconds on the wait for Caching.ready in WaitingForCachingSystem; once it
	/// passes, loading goes on whether or not the cache is ready.
	/// </summary>
	private static readonly float CACHING_WAITING_TIME_OUT = 10f;

	private void Awake()
	{
		ThreadSchedulerHook.Install();

		LoadingMask.Instance.Hide();

		InitLanguage();
		LogSystem.LogOpenClientStage(LogSystem.OPEN_CLIENT_STAGE.BEGIN_ENTER_LOADING_SCENE, LogSystem.OPEN_CLIENT_SUB_STAGE.BEGIN_ENTER_LOADING_SCENE);
		ProgressBarObject = GameObject.Find("GameObject - ProgressBar");
		Lable_ResourceUpdate = GameObject.Find("Lable_ResourceUpdate").GetComponent<UILabel>();
		Foreground_ResourceUpdate = GameObject.Find("Foreground_ResourceUpdate").GetComponent<UISprite>();
		// Hidden only after the lookups above, since GameObject.Find skips inactive objects;
		// ShowResourceUpdateUI shows it again only when files need downloading.
		ProgressBarObject.SetActive(false);
		loadingSound = GameObject.Find("LoadingSceneUI").GetComponent<LoadingSceneSound>();
		SetQualityLevel();
	}

	private void SetQualityLevel()
	{
		CheckLowEndDevice();
		if (AppController.is_low_end_Device) {
			QualitySettings.SetQualityLevel(AppController.lowEndQualityIndex, true);
		}
	}

	private void ShowResourceUpdateUI()
	{
		ProgressBarObject.SetActive(true);
	}

	public void SetKochava(GameObject ko)
	{
		kochava = ko;
	}

	public IEnumerator Start()
	{
		Input.multiTouchEnabled = false;

		if (!IsDeviceSupported()) {
			ShowUnsupportedDeviceDialog();
			yield break;
		}

		if (Settings.isResourceManagerEnabled) {
			resourceManager = new GameObject("ResourceManager");
			var rr = resourceManager.AddComponent<ResourceManager>();
			rr.managerDelegate = new HNResourceDelegate();
			ResourceManager.BeginResourceUpdate();
		}

		if (Settings.isResourceManagerEnabled) {
			// Polls once per frame until the update check reports UP_TO_DATE or FAILED; a failure
			// then takes the same path as success.
			while (ResourceManager.GetState() != ResourceManager.Status.UP_TO_DATE)
			{
				if (ResourceManager.GetState() == ResourceManager.Status.FAILED) {
					break;
				}
				yield return 0;
			}

			if (ResourceManager.HasSomethingToUpdate()) {
				// This flag must be set before the wait, because Update calls UpdateProcessBar,
				// the one place resourceUpdateDone becomes true, only after resourceUpdateBegin is
				// set.
				resourceUpdateBegin = true;
				ShowResourceUpdateUI();
				while (!resourceUpdateDone) {
					yield return 0;
				}
			} else {
				resourceUpdateBegin = true;
			}

			OnUpdateWasDone();
		} else {
			resourceUpdateBegin = true;
			resourceUpdateDone = true;
			OnUpdateWasDone();
		}

		// Each step below starts only after the previous one finishes, and StartCorrutinEnd is set
		// last so Update cannot leave the scene before caches and delegates are ready.
		yield return StartCoroutine(CheckNGUIResource.instance.Check());

		yield return StartCoroutine(WaitingForCachingSystem());

		CheckUnityVersionAndCleanCacheIfNeeded();

		RegisterHNSceneDelegates();

		StartCorrutinEnd = true;
	}

	public void OnUpdateWasDone()
	{
		HNDebug.Log("[LoadingScene] RequestedUpdateWasDone");

		// Unity's overloaded equality reports a destroyed component as null, so this stops the
		// method if the loading scene was destroyed before it ran.
		if (this == null) return;

		AppController app = AppController.instance;
		if (null != resourceManager) {
			resourceManager.transform.parent = app.gameObject.transform;
		}

		AvatarAssetManager avatarManager = AvatarAssetManager.Instance;
		avatarManager.Begin();

		// The PlayerPrefs flag defaults to 1, so the object given to SetKochava is activated and
		// kept across scene loads unless the flag was stored as 0 or less.
		int val = PlayerPrefs.GetInt("enableKochava", 1);
		if (val > 0) {
			kochava.SetActive(true);
			DontDestroyOnLoad(kochava);
		}
	}

	private bool IsDeviceSupported()
	{
		return true;
	}

	private void CheckLowEndDevice()
	{
		if (AppController.is_low_end_Device) {
			var qualityLevels = QualitySettings.names;
			for(int i = 0; i < qualityLevels.Length; ++i)
			{
				if (qualityLevels[i] == "LowEnd") {
					AppController.lowEndQualityIndex = i;
					break;
				}
			}
		}
	}

	private void ShowUnsupportedDeviceDialog()
	{
		TDialog alert = new TDialog();
		alert.Title = HNStrings.Get(HNString.GENERAL_ERROR_FROM_SERVER);
		alert.Desc = HNStrings.Get(HNString.UNSUPPORTED_DEVICE_DIALOG_BODY_TEXT);
		alert.Button_layout = TDIALOG_STYLE.RIGHT;
		alert.Show_now = true;
		AlertDialogModule.Alert(alert);
	}

	private void InitLanguage()
	{
		HNLocalizationUtils.InitLanguage();
	}

	private IEnumerator WaitingForCachingSystem()
	{
		// 要參照 Caching.ready 才能動 asset cache, 但有時候 phone 會隨機地掛
		// 在啟動 caching system 這邊, 所以只能 defensive programming.
		float startWaitingTime = Time.time;
		while (!Caching.ready && (Time.time-startWaitingTime) < CACHING_WAITING_TIME_OUT) {
			yield return null;
		}
	}

	private void CheckUnityVersionAndCleanCacheIfNeeded()
	{
		string cachedUnityVersion = PlayerPrefs.GetString("UNITY_VERSION_KEY", string.Empty);
		string unityVersion = Application.unityVersion;
		HNDebug.Log("[LoadingScene CheckUnityVersionAndCleanCacheIfNeeded] cachedUnityVersion: '" + cachedUnityVersion + "', unityVersion: '" + unityVersion + "'");
		// On first launch the stored value is empty, so it differs from the running version and
		// the cache is cleaned then as well.
		if (cachedUnityVersion != unityVersion) {
			PlayerPrefs.SetString("UNITY_VERSION_KEY", unityVersion);
			PlayerPrefs.Save();
			GameUtils.CleanCache();
		}
	}

	private void RegisterHNSceneDelegates()
	{
		HNSceneDelegates.openGetWampumScene = PurchaseScene.Open;
		HNSceneDelegates.openExhaustedScene = ExhaustedScene.Open;
		HNSceneDelegates.openAccountManageScene = AccountManageScene.Open;
		HNSceneDelegates.openMyDetailTab = MyDetailTab.Open;
		HNSceneDelegates.openTelegramListScene = TelegramListScene.OpenScene;
	}

	private void UpdateProcessBar()
	{
		if (!Settings.isResourceManagerEnabled) return;

		int totalFileCount = 0;
		int currentFileCount = 0;
		ResourceManager.GetFileCount(ref totalFileCount, ref currentFileCount);

		// With nothing to download both counts are 0, which marks the update done, and the return
		// below skips the label and the division by zero. Example: 10 of 40 files shows "10/40"
		// and a fill of 0.25.
		if (totalFileCount == currentFileCount) {
			resourceUpdateDone = true;
		}

		if (totalFileCount < 1) {
			return;
		}

		Lable_ResourceUpdate.text = string.Format("Updating Contents... {0}/{1}", currentFileCount, totalFileCount);
		Foreground_ResourceUpdate.fillAmount = (float)currentFileCount / (float)totalFileCount;
	}

	private void Update()
	{
		if (!resourceUpdateBegin) {
			return;
		}

		UpdateProcessBar();
		if (!StartCorrutinEnd) {
			return;
		}

		// Each guard returns until its condition holds, so the scene change waits for all of them;
		// startedToLoadNextScene makes the switch below happen a single time.
		if (CrashManager.stopGame) {
			return;
		}

		if (startedToLoadNextScene) {
			return;
		}

		if (!AvatarAssetManager.Instance.basePrepared) {
			return;
		}

		if (!IsDeviceSupported()) {
			// Don't go to next screen. Show dialog to explain.
			return;
		}

		if (!loadingSound.isDrumBeatFinished())
		{
			return;
		}
		startedToLoadNextScene = true;

		if (Settings.needConnectToServer) {
			AccountManageScene.Open(AccountUtils.SITUATION.Startup);
		} else {
			HNSceneManager.instance.LoadLevel(Settings.startScene);
		}
	}

	void OnDestroy()
	{
		AppController.instance.UnregisterIOSMessageHandler(this);
	}
}
