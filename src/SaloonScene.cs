/*
 * Runs the 3D saloon scene: it loads the "SaloonGui" asset bundle and keeps input off until that
 * bundle has arrived, then opens the navigation bar, the detail tab, the mission map and the
 * practice object and turns input on. Taps are raycast into the scene and routed by tag, object
 * name or parent to scene transitions such as wildcat, shitlist, gangs, casino, practice, store
 * and player detail, with a separate, narrower branch while the tutorial's fixed steps are
 * unfinished. Each activated frame resizes the scrollable background to the number of characters
 * and, while a store move is pending, eases the camera toward the store before opening it.
 * Repeating timers poll the ad providers to show or hide the movie repair state. Lifecycle
 * callbacks register and unregister gestures, message handlers and the busy mark in matching
 * pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Scene controller for the saloon. Awake assigns it to the static instance, and it is also
/// registered as the navigation, socket and iOS message handler.
/// </summary>
public class SaloonScene : HN3DMoveableScene
{
    public SaloonCharacterManager charactersRoot;
    public ShitlistBoard shitlistBoard;

    private NavigationBar navBar;
    private MyDetailTab myDetailTab;
    private SaloonMissionMap saloonMissionMap;
    private GameObject practice;

    /// <summary>
    /// Assigned in Awake. MoveCameraForStore reads the camera through this reference rather than
    /// through its own fields.
    /// </summary>
    public static SaloonScene instance;

    /// <summary>
    /// Set by PrepareToStore. While it is true, Update calls MoveCameraForStore every frame, and
    /// MoveCameraForStore clears it once the camera has reached cameraTargetX.
    /// </summary>
    private bool isPreparingToStore = false;
    /// <summary>
    /// Becomes true only in OnSaloonGUILoaded. BeginCoroutine and ShowFBToShitlistScene both wait
    /// on it before they touch any GUI.
    /// </summary>
    private bool isNGUIWWWloaded = false;
    /// <summary>
    /// Set at the end of PrepareToShow. FinishSceneTransition waits for it through IsUIReady.
    /// </summary>
    private bool ismainUIloaded = false;

    /// <summary>
    /// Shared ad movie controllers keyed by provider name. CheckAdsAvailable and PlayVideo
    /// lowercase each provider string before looking it up here.
    /// </summary>
    Dictionary<string, HNAdsMovieBaseController> movieControllerMap;

    /// <summary>
    /// Cleared in SceneWillAppear. Set again by FinishSceneTransition only once the avatars, the
    /// camera and the main UI are all ready.
    /// </summary>
    [HideInInspector]
    public bool isSceneReadyToShow = false;

    public BackgroundElement background;
    /// <summary>
    /// Lets Start reset the background to its base width only the first time it runs for this
    /// instance. Update then widens it from the character count.
    /// </summary>
    protected bool backgroundInitialized;
    /// <summary>
    /// Update sets this on the first activated frame with no DuelResult and calls
    /// CheckTutorialState at that moment. While it stays true, that tutorial check is not repeated.
    /// </summary>
    public bool canPlayAvatarAnimation;

    /// <summary>
    /// Camera target for the zero-time tween in GoToWildcatAnim1Finished. The tween's completion
    /// then loads the wildcat level.
    /// </summary>
    private static readonly Vector3 CAMERA_MOVE_FOR_WILDCAT_ANIM2_POSITION = new Vector3(-10f, 9.4f, 32.56f);
    /// <summary>
    /// Size and offset pair handed to TutorialMask.Show with a center pivot. CheckTutorialState
    /// uses it when the tutorial is at the wildcat step.
    /// </summary>
    private static readonly Vector2 WILDCAT_MASK_SIZE = new Vector2(240f, 600f);
    private static readonly Vector2 WILDCAT_MASK_OFFSET = new Vector2(0.5f, 0.5f);

    /// <summary>
    /// Mask pair that CheckTutorialState shows for every fixed step before WILDCAT_INTRO.
    /// </summary>
    private static readonly Vector2 PRACTICE_MASK_SIZE = new Vector2(240f, 600f);
    private static readonly Vector2 PRACTICE_MASK_OFFSET = new Vector2(0.5f, 0.5f);

    /// <summary>
    /// The MSG1, MSG2 and MSG3 pairs go with the SALOON_INTRO1, SALOON_INTRO2 and SALOON_INTRO3
    /// steps in ShowTutorialPopup's switch.
    /// </summary>
    private static readonly Vector2 MSG1_MASK_SIZE = new Vector2(470f, 180f);
    private static readonly Vector2 MSG1_MASK_OFFSET = new Vector2(0f, 0f);

    private static readonly Vector2 MSG2_MASK_SIZE = new Vector2(160f, 50f);
    private static readonly Vector2 MSG2_MASK_OFFSET = new Vector2(0.5f, 0.18f);

    private static readonly Vector2 MSG3_MASK_SIZE = new Vector2(110f, 150f);
    private static readonly Vector2 MSG3_MASK_OFFSET = new Vector2(0.5f, 0f);

    /// <summary>
    /// OnTap compares these names with the name of the transform hit by the raycast. A hit on the
    /// nearby button is consumed and does nothing.
    /// </summary>
    private static readonly string INVITE_FRIEND_BUTTON_NAME = "InviteFriendsButton";
    private static readonly string VIEW_NEARBY_BUTTON_NAME = "NearbyButton";
    private static readonly string MISSION_BOARD_NAME = "MissionBoard";
    /// <summary>
    /// Static pending navigation. PrepareToShow runs it through DoInLevelNavigation only when both
    /// the name and the data are non-null, then clears both so it runs at most once.
    /// </summary>
    public static string defaultOpenGUIPageName = null;
    public static Hashtable defaultOpenGUIPageData = null;

    public float wantedWidth = 50.0f;
    /// <summary>
    /// Added to the character arc in Update to give the background width. Start uses it alone as
    /// the initial width.
    /// </summary>
    protected static readonly float BACKGROUND_WIDTH_BASE = 60.0f;

    /// <summary>
    /// Also used by AddDelayedFingerGestures as the first delay before any gestures are registered.
    /// </summary>
    protected static readonly float WAIT_BEFORE_CAMERA_MOVE_FOR_PLAYER_DETAIL = 0.5f;
    /// <summary>
    /// Tween duration for the camera move in GoToPlayerDetailScene.
    /// </summary>
    protected static readonly float CAMERA_MOVE_TIME_FOR_PLAYER_DETAIL = 0.3f;

    /// <summary>
    /// MoveCameraForStore speed terms: a constant 5 units per second toward the target, plus 3
    /// times the remaining distance. The move therefore slows as it approaches but never drops
    /// below the base speed.
    /// </summary>
    protected static readonly float CAMERA_BASE_VELOCITY = 5f;
    protected static readonly float CAMERA_EXP_COEF = 3f;
    /// <summary>
    /// Camera x at which MoveCameraForStore stops and opens the store.
    /// </summary>
    protected float cameraTargetX = -8.3f;

    public static bool needPlayGuitarSound = false;

    /// <summary>
    /// False when there is no character manager. Otherwise it asks the manager whether the
    /// configured count of opponents to load before showing, plus one, avatars are prepared.
    /// </summary>
    public bool IsAvatarsPrepared()
    {
        return charactersRoot != null && charactersRoot.IsAvatarsPrepared(
            GameUtils.LOAD_OPPONENT_COUNT_BEFORE_SHOW + 1);
    }

    public bool IsUIReady()
    {
        return ismainUIloaded;
    }

    /// <summary>
    /// Does nothing until the scene phase is SceneActivated, which keeps the tutorial check, the
    /// background sizing and message popping out of the loading period.
    /// </summary>
    public override void Update()
    {        
        if (phase != BehaviourPhase.SceneActivated)
        {
            return;
        }

        if (DuelResult.instance == null && !canPlayAvatarAnimation)
        {
            this.canPlayAvatarAnimation = true;

            CheckTutorialState();
        }

        // The boss count is added without its first boss, which the manager already counts.
        // Example: 4 characters and 3 bosses give 6, so the arc is max(7, 2) intervals, clampXMin
        // becomes -(arc + 10) and the background width is arc + 60. With no characters and no
        // bosses, the arc stays at 2 intervals.
        if (charactersRoot)
        {
            int charCount = charactersRoot.CurrentCharacterCount();
            int bossCount = UserContext.instance.missionManager.GetCurrentBossesCount();
            if (bossCount > 0)
            {
                // Don't need to count the first boss because he's in charactersRoot list
                charCount += bossCount - 1;
            }

            float arc = Mathf.Max(charCount + 1, 2) * SaloonCharacterManager.POSITION_INTERVAL;
            clampXMin = -(arc + 10);
            background.width = arc + BACKGROUND_WIDTH_BASE;
            
            // Handler messages are popped and analyzed only on frames when the character manager
            // is not set to update characters. GoToOpponentDetailScene is one place that clears
            // that flag.
            if(!charactersRoot.shouldUpdateCharacters)
            {
                HNMessageHandler.instance.PopMessageAndAnalyze();                        
            }
        }

        if (isPreparingToStore)
        {
            MoveCameraForStore();
        }

        allowShowNotification = true;

        // Base update runs last, after the clamp and background width have been set for this
        // frame.
        base.Update();
    }

    /// <summary>
    /// Callback for the "SaloonGui" bundle load started in Awake. It sets the flag that releases
    /// BeginCoroutine and then opens the main UI through PrepareToShow.
    /// </summary>
    private void OnSaloonGUILoaded (AssetBundle ab)
    {
    	// this function might get invoked after SaloonScene is destroyed by GoToWildcatScene().
    	if (this == null)
    	{
			// SaloonScene has been destroyed
			return;
		}

		isNGUIWWWloaded = true;
		PrepareToShow ();
    }

    /// <summary>
    /// Clears duel and bullet resources, takes over the camera and background, disables input and
    /// marks the player busy. It then registers handlers, optionally requests competition info, and
    /// starts the GUI bundle load last.
    /// </summary>
    public override void Awake()
    {
        // Clear the dump to make sure gunfight scene resource won't be loaded
        WWWResourceManager.Instance().UnloadAllResource(WWWResourceManager.DuelItemSubfix);
        WWWResourceManager.Instance().UnloadAllResource(WWWResourceManager.BulletTextureSubfix);

        DuelScene.UnLoadDuelGui();
        NotificationHandler.openTelegramComposeSceneDelegate = OpenTelegramComposeScene;
        TelegramUpdater.CreateInstance();
        base.Awake();

        mainCamera = Camera.main;
        cameraTransform = mainCamera.transform;
        cameraLastPosition = cameraTransform.position;
        // The camera is cached and disabled here. cameraLastPosition keeps its starting position
        // for the base scene.
        mainCamera.enabled = false;

        GameObject backgroundGameObject = UnityEngine.GameObject.Find ("/Background");
        background = backgroundGameObject.GetComponent< BackgroundElement >(); 
        Enable = false;

        // Paired with the UnmarkBusy call in BeginCoroutine and the one in OnDestroy. The
        // markedBusy flag keeps these calls from stacking.
        MarkBusy();

        instance = this;

        AppController.instance.SetNavigationHandler(this);

        SocketsManager.instance.RegisterMessageHandler(this);
        AppController.instance.RegisterIOSMessageHandler(this);

        // Runs fixed physics updates 10 times per second.
        Time.fixedDeltaTime = 0.1f;

        // The listener is removed again in OnDestroy. CloseVideo is what restores the scene after
        // a movie.
        Messenger.MarkAsPermanent(MessengerEventType.CLOSE_VIDEO_EVENT);
		Messenger.AddListener(MessengerEventType.CLOSE_VIDEO_EVENT, CloseVideo);

        this.movieControllerMap = HNAdsManager.movieControllerMap;

        // Asks the server for competition info only when none is cached and the player's level
        // reaches the configured minimum, which defaults to 0. BeginCoroutine and PrepareToShow
        // later pick the navigation bar type from whether that info exists.
        if (UserContext.instance.me.Level >= AppController.instance.GetIntConfig("competitionMinLevel", 0) &&
                UserContext.instance.currentCompetitionInfo == null)
        {
            GetCompetitionInfoMessage msg = new GetCompetitionInfoMessage();
            SocketsManager.instance.Send(msg);
        }

		// The callback can arrive after this object has been destroyed, which OnSaloonGUILoaded
		// checks for.
		WWWResourceManager.Instance().LoadNGUIResources ("SaloonGui", OnSaloonGUILoaded);
    }

    public override void OnDidFinishFBLogin()
    {
        Enable = true;
    }

    /// <summary>
    /// Puts the camera at x = -15 while keeping its y and z, starts the delayed gesture
    /// registration, and broadcasts the tutorial step when testing tools are on. It also switches
    /// off the frame-rate cap and starts the ad polling timers.
    /// </summary>
    public override void Start()
    {
        base.Start();
        
        // Only the first Start of this instance writes the base width.
        if(!backgroundInitialized)
        {
            backgroundInitialized = true;  
            background.width = BACKGROUND_WIDTH_BASE;            
        }
        
        StartCoroutine(AddDelayedFingerGestures());

        mainCamera.transform.position = new Vector3(-15f, mainCamera.transform.position.y,
                mainCamera.transform.position.z);
        if (Settings.enableTestingTools && UserContext.instance.me != null)
        {
            if (TutorialUtils.FixedStepsFinished)
            {
                Messenger.Broadcast<int>(MessengerEventType.CURRENT_USER_TUTORIAL_STEP,
                    (int)TutorialUtils.FIRST_STEPS_FOR_TUTORIAL.FINISH_ALL);
            }
            else
            {
                Messenger.Broadcast<int>(MessengerEventType.CURRENT_USER_TUTORIAL_STEP, TutorialUtils.CurrentFixedStep);
            }
        }

        if (!TutorialUtils.FixedStepsFinished)
        {
            SaloonCameraController.instance.SetTutorialCamera();
        }

        UserContext.instance.isLoginFinished = true;
        // -1 lets the platform use its default frame rate.
        Application.targetFrameRate = -1;
        AvatarAssetManager.Instance.reduceUpdateFrequcy = true;

        if (HNSponsorPayController.instance)
        {
            // InvokeRepeating finds the method by its string name, so these names must match the
            // method names exactly. HandleCharacterHit cancels the three timers by the same names
            // while a movie plays, and CloseVideo restarts them.
            InvokeRepeating("requestMBEOffers", 0.1f, 5f);
        }

		if (HNFlurryController.instance)
		{
			InvokeRepeating("requestFlurryAds", 0.1f, 5f);
		}

        InvokeRepeating("CheckAdsAvailable", 0.1f, 2f);

        AppController.instance.StartRefreshHeadhunterMessages();
    }

    /// <summary>
    /// Runs every 2 seconds and does nothing unless the movie repair object is active. It hides the
    /// repair object as soon as any listed provider reports an available movie, and shows it when
    /// the provider list is empty or no provider has one ready.
    /// </summary>
    private void CheckAdsAvailable()
    {
        if (Movies.instance == null || !Movies.instance.repair.activeSelf)
        {
            return;
        }

        if (HNUltraController.providersOrderList == null)
        {
            return;
        }

        // check if some ad is available
        int providerSize = HNUltraController.providersOrderList.Count;

        if (providerSize == 0)
        {
            Movies.instance.ShowRepair();
            return;
        }

        bool availableAdFound = false;

        bool isUltraOrder = HNUltraController.isUltraOrder;

        for (int index = 0; index < providerSize; index++)
        {
            // Entries are Hashtables with a "provider" key when the order comes from the ultra
            // controller, and plain strings otherwise.
            object providerObject = HNUltraController.providersOrderList[index];
            string adProviderLowercase;

            if (isUltraOrder)
            {
                Hashtable providerInfo = (Hashtable)providerObject;
                adProviderLowercase = (string)providerInfo["provider"];
            }
            else
            {
                adProviderLowercase = (string)providerObject;
            }

            // Lowercased so that mixed-case provider names still match the controller map.
            adProviderLowercase = adProviderLowercase.ToLower();

            if (movieControllerMap.ContainsKey(adProviderLowercase))
            {
                HNAdsMovieBaseController controller = movieControllerMap[adProviderLowercase];

                bool available = controller.IsMovieAvailable();
                if (available)
                {
                    availableAdFound = true;
                    Movies.instance.HideRepair();
                    return;
                }
            }
        }

        // Reached only when no provider had a movie ready, because a hit returns early.
        if (!availableAdFound)
        {
            Movies.instance.ShowRepair();
        }
    }

    /// <summary>
    /// Called by OpenSaloonMissionMap after the mission map and the characters have registered with
    /// the mission manager.
    /// </summary>
    private void UpdateMissionInfo()
    {
        HNDebug.Log ("SaloonScene.UpdateMissionInfo");

        if (UserContext.instance != null)
        {
            UserContext.instance.missionManager.SendGetMissionInfoListMessage();
        }
    }
    
    public void RemoveBoss(int MissionGUID)
    {
    	charactersRoot.RemoveBoss(MissionGUID);
    }
    
    public void RemoveAllBosses()
    {
    	charactersRoot.RemoveAllBosses();
    }

    /// <summary>
    /// Defers the base Begin to BeginCoroutine so that the scene is activated only after the GUI
    /// bundle has loaded.
    /// </summary>
    public override void Begin()
    {
        StartCoroutine(BeginCoroutine());
    }

    // This function defer the time to set scene phase as SceneActivated and allow user interaction
    // Only continue until the low res has been downloaded so that user won't
    // see low res character
    public IEnumerator BeginCoroutine()
    {
        // Always skips at least one frame, even if the bundle has already loaded.
        yield return null;
        while (!isNGUIWWWloaded)
        {
            yield return null;
        }
        base.Begin();        
        Enable = true;

        // Ends the busy mark taken in Awake.
        UnmarkBusy();

        if (HNSceneManager.instance != null && HNSceneManager.instance.currentScene != null)
        {
            HNSceneManager.instance.currentScene.Unblock();  // this will cause it to create the NGUI scene camera
        }
        
        // Logs the intro tutorial stage for these specific fixed step values.
        if (TutorialUtils.CurrentFixedStep == 1 || TutorialUtils.CurrentFixedStep == 10)
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.INTRO_GET_ON_BIKE);
        }
		else if(TutorialUtils.CurrentFixedStep == 11)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FAIR_PIC, LogSystem.TUTORIAL_SUBSTAGE.INTRO_GET_ON_BIKE);
		}

		// The same guarded opens as in PrepareToShow, so whichever of the two runs second finds
		// the objects already present and creates no duplicates.
		if (!myDetailTab)
        {
            myDetailTab = MyDetailTab.Open(false, new string[]{"SaloonGui"});
        }
        
        // The navigation bar type follows whether competition info was cached by the time the bar
        // is opened.
        if (!navBar)
        {
            if (UserContext.instance.currentCompetitionInfo != null)
            {
                navBar = NavigationBar.Open(NavBarType.Competition, new string[]{"SaloonGui"});
            }
            else
            {
                navBar = NavigationBar.Open(NavBarType.Saloon, new string[]{"SaloonGui"});
            }
        }

		if (saloonMissionMap == null)
		{
			OpenSaloonMissionMap();
		}

        // The practice object is opened only here. OnTap and OnTapDuringTutorial compare hit
        // parents against its transform.
        if (!practice)
        {
            practice = Practice.Open();
        }

        if (navBar) { 
            navBar.Enable = true;
        }

        if (myDetailTab)
        {
            myDetailTab.Enable = true;
        }        

        if (saloonMissionMap)
        {
            saloonMissionMap.Enable = true;
        }

        if (TutorialUtils.IsLevel2 && myDetailTab)
        {
            myDetailTab.DisplayDefaults();
        }

        // Runs on every Begin, after the UI has been enabled.
        AppController.SaveCurrentAvatarToPlayerPrefs();
    }

    /// <summary>
    /// Called once from Update. The checks run in order: nothing once the fixed steps are finished;
    /// a deferral while a pending shitlist response is about to show its own scene; the wildcat
    /// mask with the tutorial head; the practice mask for any step before WILDCAT_INTRO, with the
    /// head only on GO_TO_PRACTICE; then the saloon message popups or, on BUY_ITEMS, the scroll
    /// message.
    /// </summary>
    protected void CheckTutorialState()
    {
        if (TutorialUtils.FixedStepsFinished)
        {
            return;
        }

        if (pendingFBToShitlistResponseMessage != null)
        {
            return;
        }

        if (TutorialUtils.IsWildcat)
        {
            TutorialMask.Instance.Show(mainCamera, TutorialMask.PIVOT.CENTER, WILDCAT_MASK_OFFSET, WILDCAT_MASK_SIZE);
            TutorialMask.Instance.ShowHead();
            return;
        }

        // This is an integer comparison, so it depends on the step values being ordered as the
        // tutorial proceeds.
        if (TutorialUtils.CurrentFixedStep < (int)TutorialUtils.FIRST_STEPS_FOR_TUTORIAL.WILDCAT_INTRO)
        {
            if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FIRST_STEPS_FOR_TUTORIAL.GO_TO_PRACTICE)
            {
                TutorialMask.Instance.ShowHead();
            }
            
            TutorialMask.Instance.Show(mainCamera, TutorialMask.PIVOT.CENTER, PRACTICE_MASK_OFFSET,
                PRACTICE_MASK_SIZE);
            return;
        }

        if (TutorialUtils.IsSaloonMessages)
        {
            ShowTutorialPopup(null, null, null);
        }
        else if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FIRST_STEPS_FOR_TUTORIAL.BUY_ITEMS)
        {
            ShowScrollMessage();
        }
    }

    /// <summary>
    /// Runs from the bundle callback. It opens the detail tab, the navigation bar and the mission
    /// map when they are missing, starts the benchmark, and applies any pending static navigation
    /// before setting ismainUIloaded, which FinishSceneTransition waits for.
    /// </summary>
    public void PrepareToShow()
    {
   
        if (!myDetailTab)
        {
            myDetailTab = MyDetailTab.Open(false, new string[]{"SaloonGui"});
        }
        
        if (!navBar)
        {
            if (UserContext.instance.currentCompetitionInfo != null)
            {
                navBar = NavigationBar.Open(NavBarType.Competition, new string[]{"SaloonGui"});
            }
            else
            {
                navBar = NavigationBar.Open(NavBarType.Saloon, new string[]{"SaloonGui"});
            }
        }      

        if (saloonMissionMap == null)
        {            
            OpenSaloonMissionMap();
        }    
        
        StartBenchmark();   
        if (defaultOpenGUIPageData != null && defaultOpenGUIPageName != null)
        {
            DoInLevelNavigation(defaultOpenGUIPageName, defaultOpenGUIPageData);
            defaultOpenGUIPageName = null;
            defaultOpenGUIPageData = null;
        }
        ismainUIloaded = true;
    }
    
    /// <summary>
    /// Also used as the callback of the dialog it opens, so each press of Continue re-enters it.
    /// That press logs the step and advances it, then the mask for the new step is shown along with
    /// the next head message. When no message remains, the mask is hidden, base gestures are
    /// registered and the scroll message is shown. The first call from CheckTutorialState passes a
    /// null button, so no step is advanced.
    /// </summary>
    private void ShowTutorialPopup(string buttonId, string inputText, object context)
    {
        LogSystem.TUTORIAL_SUBSTAGE tutorialSubStage = GetTutorialSubstageForTutorialPopup();
        // The substage stays 0 for any step other than the three saloon intro steps, and then
        // nothing is logged or advanced.
        if (tutorialSubStage > 0)
        {
            if (buttonId == HNStrings.Get(HNString.CONTINUE))
            {
                // The third intro step logs the CONTINUE_POPUP click type. The other two intro
                // steps log ACCEPT.
                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FAIR_PIC, tutorialSubStage,
                LogSystem.TUTORIAL_ACTION.SAY,
                tutorialSubStage != LogSystem.TUTORIAL_SUBSTAGE.LEARN_TO_GUSTOM_CONTINUE_POPUP
                    ? LogSystem.TUTORIAL_CLICK_TYPE.ACCEPT
                    : LogSystem.TUTORIAL_CLICK_TYPE.CONTINUE_POPUP);

                TutorialUtils.GoToNextFixedStep();
            }
            else
            {
                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FAIR_PIC, tutorialSubStage);
            }
        }
        
        // Uses the step after any advance above, so the mask matches the message about to be
        // shown.
        switch (TutorialUtils.CurrentFixedStep)
        {
            case (int)TutorialUtils.FIRST_STEPS_FOR_TUTORIAL.SALOON_INTRO1:
                TutorialMask.Instance.Show(mainCamera, TutorialMask.PIVOT.CENTER, MSG1_MASK_OFFSET,
                    MSG1_MASK_SIZE);
                break;
                
            case (int)TutorialUtils.FIRST_STEPS_FOR_TUTORIAL.SALOON_INTRO2:
                TutorialMask.Instance.Show(mainCamera, TutorialMask.PIVOT.CENTER, MSG2_MASK_OFFSET,
                    MSG2_MASK_SIZE);
                break;
                
            case (int)TutorialUtils.FIRST_STEPS_FOR_TUTORIAL.SALOON_INTRO3:
                TutorialMask.Instance.Show(mainCamera, TutorialMask.PIVOT.CENTER, MSG3_MASK_OFFSET,
                    MSG3_MASK_SIZE);
                break;
        }
    
        string tutorialMessage = TutorialUtils.TutorialHeadMessage;
        if (string.IsNullOrEmpty(tutorialMessage))
        {
            TutorialMask.Instance.Hide();
            RegisterBaseFingerGestures();
            ShowScrollMessage();
        }
        else
        {
            // Passing this method as the callback keeps the chain going until TutorialHeadMessage
            // comes back empty.
            AlertDialogData data = new AlertDialogData(null, ShowTutorialPopup)
            {
                message = tutorialMessage,
                showTutorialGuy = true,
                confirmButtonTitle = HNStrings.Get(HNString.CONTINUE),
                buttonLayout = TDIALOG_STYLE.SINGLE,
            };
            
            AlertDialogModule.Alert(data);
        }
    }

    /// <summary>
    /// Maps the three saloon intro steps to their logging substages. Every other step gives 0.
    /// </summary>
    private LogSystem.TUTORIAL_SUBSTAGE GetTutorialSubstageForTutorialPopup()
    {
        LogSystem.TUTORIAL_SUBSTAGE tutorialSubstage = 0;
        switch(TutorialUtils.CurrentFixedStep)
        {
            case (int)TutorialUtils.FIRST_STEPS_FOR_TUTORIAL.SALOON_INTRO1:
                tutorialSubstage = LogSystem.TUTORIAL_SUBSTAGE.LEARN_TO_GUSTOM_INTRO;
                break;

            case (int)TutorialUtils.FIRST_STEPS_FOR_TUTORIAL.SALOON_INTRO2:
                tutorialSubstage = LogSystem.TUTORIAL_SUBSTAGE.LEARN_TO_GUSTOM_NAV_BAR_EXPLAIN;
                break;

            case (int)TutorialUtils.FIRST_STEPS_FOR_TUTORIAL.SALOON_INTRO3:
                tutorialSubstage = LogSystem.TUTORIAL_SUBSTAGE.LEARN_TO_GUSTOM_CONTINUE_POPUP;
                break;
        }

        return tutorialSubstage;
    }
    /// <summary>
    /// Does nothing when the navigation bar has not been opened yet.
    /// </summary>
    private void ShowScrollMessage()
    {
        if (navBar)
        {
            navBar.ShowTutorialMessage();
        }
    }

    /// <summary>
    /// Opens the mission map, registers the map and then the character manager with the mission
    /// manager, and only then requests mission info, so the response reaches both.
    /// </summary>
    private void OpenSaloonMissionMap()
    {
        saloonMissionMap = SaloonMissionMap.Open();
        saloonMissionMap.RegisterToMissionManager();
        charactersRoot.RegisterToMissionManager ();
            
        UpdateMissionInfo();
    }

    /// <summary>
    /// Undoes Awake's registrations, destroys the mission map GameObject opened by this scene, and
    /// drops this scene's busy mark if it is still held.
    /// </summary>
    protected void OnDestroy()
    {	
        if (saloonMissionMap != null)
        {
            UnityEngine.Object.Destroy(saloonMissionMap.gameObject);
            saloonMissionMap = null;
        }

        SocketsManager.instance.UnregisterMessageHandler(this);
        AppController.instance.UnregisterIOSMessageHandler(this);

        Messenger.RemoveListener(MessengerEventType.CLOSE_VIDEO_EVENT, CloseVideo);

        EndBenchmark();
        AppController.instance.RemoveNavigationHandler();
        UnmarkBusy();
        UnregisterFingerGestures();
        SceneClosed ();
        TutorialMask.Instance.Hide();
    }

    /// <summary>
    /// Taps are ignored from any finger but the first, from a touch that only stopped the camera
    /// sliding, and before fingerDownTime is set. Otherwise the first physics hit under the tap
    /// picks the action.
    /// </summary>
    protected override void OnTap(int fingerIndex, Vector2 pos, int tapCount)
    {
        base.OnTap(fingerIndex, pos, tapCount);

        if (fingerIndex > 0) { return; }

        if (fingerDownToStopSliding)
        {
            return;
        }
        
        // Without this check, the user will be able to activate things like the store door
        // and wildcat before the characters have been drawn on the screen, giving the impression
        // that the game has locked up or crashed.
        if (fingerDownTime == 0)
        {            
            return;
        }
        
        
        Ray rayFinger = mainCamera.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));                                                        

        RaycastHit hit;              

        if (Physics.Raycast(rayFinger,out hit))
        {
            // While the tutorial's fixed steps are unfinished, only the targets allowed by
            // OnTapDuringTutorial react.
            if (!TutorialUtils.FixedStepsFinished)
            {
                OnTapDuringTutorial(hit);
            }
            else
            {
                // Tag checks come first, so a tagged avatar or movie wins over any name match
                // below.
                if (hit.transform.tag == "Avatar" ||
                    hit.transform.tag == "MultiSceneAvatar" ||
                        hit.transform.tag == "Movie")
                {
                    HandleCharacterHit(hit);
                }
                else if (hit.transform == shitlistBoard.boardTransform)
                {      
                    GoToShitlist();
                }
                else if (hit.transform.name == INVITE_FRIEND_BUTTON_NAME)
                {
                    GoToInviteMenuPage();
                }
                else if (hit.transform.name == VIEW_NEARBY_BUTTON_NAME)
                {
                    return;
                }
                else if (hit.transform.name == "HideoutEntrance")
                {
                    GoToGangs();
                }
                else if (hit.transform.name == "CasinoEntrance")
                {
                    GoToCasino();
                }
                else if(hit.transform.parent && hit.transform.parent == practice.transform)
                {
                    GoToPractice();
                }
                else if (hit.transform.name == MISSION_BOARD_NAME)
                {
                    MissionPopUpDialog.Open(hit.transform);
                }
            }
        }
    }

    /// <summary>
    /// Tells the hit apart by its parent's tag, then by its own tag. A Wildcat parent leads to the
    /// wildcat scene when the player has energy, and to the exhausted scene otherwise. A movie tag
    /// plays an ad. Anything else is looked up as a SaloonCharacter on the parent: bosses and the
    /// player's own character go to their detail scenes, and other ids go to the opponent detail
    /// only if they are in the online players list.
    /// </summary>
    private void HandleCharacterHit(RaycastHit hit)
    {
        if (hit.transform.parent.tag == "Wildcat")
        {           
            if (UserContext.instance.me.Energy > 0)
            {                                        
                GoToWildcatScene();
            }
            else
            {
                GoToExhausted();
            }
        }
        else if (hit.transform.tag == "Movie")
        {
            if (!TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.BUTTON_COIN_MOVIE))
            {
                TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.BUTTON_COIN_MOVIE);
                return;
            }
            
            // An active repair object means CheckAdsAvailable found no ready movie.
            if (Movies.instance.repair.activeSelf)
            {
                return;
            }
            bool videoFound = PlayVideo();
            if (videoFound)
            {
                // Disabling the component stops Update. Each step here, including the busy mark
                // and the cancelled timers, is reversed in CloseVideo when the close video event
                // fires.
                this.enabled = false;
                CancelInvoke("CheckAdsAvailable");
                CancelInvoke("requestMBEOffers");
                CancelInvoke("requestFlurryAds");
                UnregisterFingerGestures();
                HNPlayerStateManager.MarkBusy();
            }
        }
        else
        {
            SaloonCharacter character =
                hit.transform.parent.gameObject.GetComponent<SaloonCharacter>();
            if (character is SaloonMissionBossCharacter)
            {
                GoToOpponentDetailScene(null, (character as SaloonMissionBossCharacter));
                return;
            }
            long id = character.id;
            if (UserContext.instance.me.Id == id)
            {
                GoToMyDetailScene();
            }
            else if (UserContext.instance.onlinePlayers.ContainsKey(id))
            {
                HNPlayer player = UserContext.instance.GetPlayer(id);
                GoToOpponentDetailScene(player, character);
            }
        }
    }

    /// <summary>
    /// Walks the providers in order and displays the first available movie with the player id. In
    /// ultra mode each visited provider is reported back: with providers [a, b, c] and only b
    /// ready, a is reported false, b true, and c is never reached. An empty list returns false.
    /// </summary>
    private bool PlayVideo()
    {
        int providerSize = HNUltraController.providersOrderList.Count;

        bool videoFound = false;
        bool isUltraOrder = HNUltraController.isUltraOrder;
        for (int index = 0; index < providerSize; index++)
        {
            object providerObject = HNUltraController.providersOrderList[index];
            string adProviderLowercase;

            if (isUltraOrder)
            {
                Hashtable providerInfo = (Hashtable)providerObject;
                // Reads the provider name through the controller's key constant. CheckAdsAvailable
                // reads the "provider" key directly.
                adProviderLowercase = (string)providerInfo[HNUltraController.PROVIDER_KEY];
            }
            else
            {
                adProviderLowercase = (string)providerObject;
            }

            adProviderLowercase = adProviderLowercase.ToLower();

            if (movieControllerMap.ContainsKey(adProviderLowercase))
            {
                HNAdsMovieBaseController controller = movieControllerMap[adProviderLowercase];

                bool available = controller.IsMovieAvailable();
                if (available)
                {
                    SaloonAudioController.instance.DisableStreetNoise();
                    controller.DisplayMovie(UserContext.instance.me.Id.ToString());
                    videoFound = true;
                }
            }

            if (isUltraOrder)
            {
                bool isDisplayed = false;
                if (videoFound)
                {
                    isDisplayed = true;
                }

                HNUltraController.instance.ResponseToUltra((Hashtable)providerObject, isDisplayed);
            }

            if (videoFound)
            {
                break;
            }
        }

        return videoFound;
    }

    /// <summary>
    /// Listener for the close video event. Showing the repair object makes the restarted
    /// CheckAdsAvailable look for a movie again and hide it once one is found.
    /// </summary>
    public void CloseVideo()
    {
        HNDebug.Log("SaloonScene: close video");
        Movies.instance.ShowRepair();
        this.enabled = true;
        RegisterFingerGestures();
        InvokeRepeating("CheckAdsAvailable", 0.1f, 2f);
        SaloonAudioController.instance.EnableStreetNoise();
        HNPlayerStateManager.UnmarkBusy();

        if (HNSponsorPayController.instance)
        {
            InvokeRepeating("requestMBEOffers", 0.1f, 5f);
        }

        if (HNFlurryController.instance)
        {
            InvokeRepeating("requestFlurryAds", 0.1f, 5f);
        }
    }

    /// <summary>
    /// Disables input and detaches the character from its parent before the detail scene opens. The
    /// camera tweens so that its x equals the avatar x plus the detail-camera offset for the
    /// avatar's gender. For a boss, the gender comes from its description's AvatarType being
    /// "female".
    /// </summary>
    public virtual void GoToPlayerDetailScene(bool isMyDetail, HNPlayer playerInfo, SaloonCharacter character, Transform rootTransform)
    {
        Enable = false;
        UnregisterFingerGestures();

        character.transform.parent = null;
        character.OnOpenDetail();

        Vector3 avatarPosition = character.TransformRef.position;
        Vector3 cameraPosition = mainCamera.transform.position;
        Vector3 dstPosition;

        bool isBossCharacter = character is SaloonMissionBossCharacter;
        if (isBossCharacter)
        {
            SaloonMissionBossCharacter bossCharacter = character as SaloonMissionBossCharacter;
            MissionBossDesc desc = bossCharacter.RetrieveDesc();

            bool isFemale = desc.AvatarType == "female" ? true : false;

            dstPosition = new Vector3(avatarPosition.x + GetCameraXOffsetForPlayerDetail(isFemale),
                cameraPosition.y, cameraPosition.z);
        }
        else
        {
            dstPosition = new Vector3(avatarPosition.x + GetCameraXOffsetForPlayerDetail(playerInfo.Is_female),
                cameraPosition.y, cameraPosition.z);
        }
        
        // The tween runs alongside the push of the new scene, which is opened right after it
        // starts.
        iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position", dstPosition,
            "time", CAMERA_MOVE_TIME_FOR_PLAYER_DETAIL, "easetype", "easeInOutSine"));

        PlayerDetailScene openScene = null;

        if (isMyDetail)
        {
            openScene = MyDetailScene.Open(HNSceneManager.SCENE_TRANSITION.PUSH);
        }
        else
        {
            if (isBossCharacter)
            {
                SaloonMissionBossCharacter bossCharacter = character as SaloonMissionBossCharacter;
                openScene = BossDetailScene.Open(bossCharacter, HNSceneManager.SCENE_TRANSITION.PUSH, true);
            }
            else
            {
                openScene = OpponentDetailScene.Open(playerInfo, HNSceneManager.SCENE_TRANSITION.PUSH, false);
            }

        }

        // The opened scene receives the character and the transform it was detached from, and is
        // marked as coming from the saloon or hideout.
        openScene.character = character;
        openScene.fromSaloonOrHideout = true;
        openScene.rootTransform = rootTransform;
    }

    public virtual void GoToOpponentDetailScene(HNPlayer oppInfo, SaloonCharacter oppChar, Transform rootTransform)
    {
        GoToPlayerDetailScene(false, oppInfo, oppChar, rootTransform);
    }

    /// <summary>
    /// At the wildcat step, only a hit whose parent is tagged Wildcat reacts. At every other step,
    /// only hits on children of the practice object react.
    /// </summary>
    public void OnTapDuringTutorial(RaycastHit hit)
    {
        Transform hitObj = hit.transform;
        TutorialUtils.FIRST_STEPS_FOR_TUTORIAL currentStep = (TutorialUtils.FIRST_STEPS_FOR_TUTORIAL)TutorialUtils.CurrentFixedStep;
        
        switch (currentStep)
        {
          case TutorialUtils.FIRST_STEPS_FOR_TUTORIAL.FIRST_WILDCAT_IN_POSTAL:
              if (hitObj.parent && hitObj.parent.tag == "Wildcat")
              {
                  TutorialMask.Instance.Hide();
                  GoToWildcatScene();
                  LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.INTRO, 
                    LogSystem.TUTORIAL_SUBSTAGE.INTRO_GET_ON_BIKE,
                    LogSystem.TUTORIAL_ACTION.SAY, LogSystem.TUTORIAL_CLICK_TYPE.WILD_CAT_FOREST);
              }
              break;
    
          default:
              if (hitObj.parent && hitObj.parent == practice.transform)
              {
                  GoToPractice();
              }
              break;
        }
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    public string GetStorePath(String hitGoName)
    {
        string storePath;

        storePath = hitGoName;
        
        return storePath;
    }
    
    /// <summary>
    /// Stops the characters, removes gestures and the wildcat highlight, then goes directly to the
    /// step that loads the wildcat level.
    /// </summary>
    public void GoToWildcatScene()
    {
        Enable = false;

        charactersRoot.Stop ();

        UnregisterFingerGestures();
        
        WildcatCharacter wildcat = charactersRoot.wildcatCharacter;
        wildcat.Unhighlight();
        Vector3 dstPosition = new Vector3(-10, mainCamera.transform.position.y, mainCamera.transform.position.z);

        // Skip stage_01
        GoToWildcatAnim2Finished();
    }

    /// <summary>
    /// A zero-duration tween whose completion, called by name on this GameObject, loads the wildcat
    /// level.
    /// </summary>
    public void GoToWildcatAnim1Finished()
    {
        iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position", CAMERA_MOVE_FOR_WILDCAT_ANIM2_POSITION,
            "time", 0f, "oncomplete", "GoToWildcatAnim2Finished", "oncompletetarget", gameObject, 
            "easetype", "easeInOutSine"));
    }

    public void GoToWildcatAnim2Finished()
    {
        HNSceneManager.instance.LoadLevel("WildcatScene");
    }

    /// <summary>
    /// Stops the characters and input and marks the player busy. From then on Update eases the
    /// camera to cameraTargetX, and MoveCameraForStore opens the store when the camera arrives.
    /// </summary>
    public void PrepareToStore()
    {
        charactersRoot.Stop();
        UnregisterFingerGestures();
        HNPlayerStateManager.MarkBusy();
        isPreparingToStore = true;
    }
    
    /// <summary>
    /// Shows the locked-feature prompt while the shitlist button cannot be unlocked, and does
    /// nothing while a duel context exists.
    /// </summary>
    public void GoToShitlist()
    {
        if (!TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.BUTTON_SHITLIST))
        {
            TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.BUTTON_SHITLIST);
            return;
        }
        
        if (DuelContext.instance != null)
        {
            return;
        }
        
        Enable = false;
        UnregisterFingerGestures();
        ShitlistScene.Open();
    }

    /// <summary>
    /// When gangs are disabled by config, shows a coming-soon alert. A player outside a gang goes
    /// to gang creation if their level reaches the required level. Below that level, a NO/YES
    /// dialog offers to join instead. A player already in a gang opens the hideout with their gang
    /// id.
    /// </summary>
    public void GoToGangs()
    {
        bool isGangEnabled = AppController.instance.GetBoolConfig("enableGang");
        if (!isGangEnabled)
        {
            AlertDialogModule.Alert(string.Empty,
                                    HNStrings.Get("COMING_SOON_PROMPT"),
                                    HNStrings.Get(HNString.CONTINUE),
                                    null,
                                    null,
                                    null);
            return;
        }
        if (!UserContext.instance.me.IsInAGang)
        {
            TGangServerSetting settings = AppController.instance.gangServerSettings;

            // A zero maximum gang name length is treated as missing gang settings.
            if (settings.Gang_name_max_length == 0)
            {
                HNDebug.LogError("No gang server settings found!");
            }
            else
            {
                int playerLevel = UserContext.instance.me.Level;
                if (playerLevel < settings.Create_gang_required_level)
                {
                    string content = string.Format(HNStrings.Get("CreateGangLevelNotEnough"), 
                        settings.Create_gang_required_level);

                    AlertDialogModule.Alert(string.Empty, 
                        content,
                        HNStrings.Get("NO"),
                        HNStrings.Get("YES"),
                        JoinGangPopupCallback,
                        this);
                }
                else
                {
                    CreateGangScene.Open();
                }
            }
        }
        else
        {
            HideoutScene.Open(UserContext.instance.me.Gang_info.Id);
        }
    }
    
    /// <summary>
    /// Opens gang selection only if this scene is still current and the player pressed YES.
    /// </summary>
    private void JoinGangPopupCallback(string buttonIdentifier, string inputText, object context)
    {
        if (IsCurrentScene() && buttonIdentifier == HNStrings.Get("YES"))
        {
            SelectGangScene.Open();
        }
    }
    
    private static void OnCASINOGUILoaded (AssetBundle ab)
    {
    	HNSceneManager.instance.LoadLevel ("CASLobbyScene");
    }

    /// <summary>
    /// When the casino is enabled and unlocked, stops the saloon audio and input and loads the
    /// "CasinoGui" bundle. The lobby level is loaded from that bundle's callback.
    /// </summary>
    public void GoToCasino()
    {
        bool isCasinoEnabled = AppController.instance.GetBoolConfig("enableCasino");

        if(isCasinoEnabled)
        {
            if (!TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.BUTTON_CASINO))
            {

                TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.BUTTON_CASINO);
                return;
            }

            if (SaloonAudioController.instance != null)
            {
                SaloonAudioController.instance.Stop();
            }                 
            
            Enable = false;

			WWWResourceManager.Instance ().LoadNGUIResources ("CasinoGui", OnCASINOGUILoaded);
        }
        else
        {
            AlertDialogModule.Alert(string.Empty,
                                    HNStrings.Get("COMING_SOON_PROMPT"),
                                    HNStrings.Get(HNString.CONTINUE),
                                    null,
                                    null,
                                    null);
        }
    }

    /// <summary>
    /// Advances the tutorial when it is at GO_TO_PRACTICE, then slides the camera to the practice
    /// object's x over 0.2 seconds. GoToPracticeAnimFinished is called by name on this GameObject
    /// when the tween finishes.
    /// </summary>
    public void GoToPractice()
    {
        Enable = false;
        UnregisterFingerGestures();
        if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FIRST_STEPS_FOR_TUTORIAL.GO_TO_PRACTICE)
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.INTRO_GET_ON_BIKE, 
                LogSystem.TUTORIAL_ACTION.SAY, LogSystem.TUTORIAL_CLICK_TYPE.GUSTOM_PRACTICE, true);

            TutorialUtils.GoToNextFixedStep();
        }
        
        Vector3 dstPosition = new Vector3(practice.transform.position.x, 
            mainCamera.transform.position.y, mainCamera.transform.position.z);
        iTween.MoveTo(mainCamera.gameObject,
            iTween.Hash("position", dstPosition,
                        "time", 0.2f,
                        "oncomplete", "GoToPracticeAnimFinished",
                        "oncompletetarget", this.gameObject,
                        "easetype", "easeInOutSine")
        );
    }
    
    /// <summary>
    /// Runs after the camera tween, using the step after any advance in GoToPractice. At
    /// AIMING_COMIC it plays the aiming comic first. Otherwise it opens practice directly unless a
    /// duel context exists.
    /// </summary>
    public void GoToPracticeAnimFinished()
    {
        if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FIRST_STEPS_FOR_TUTORIAL.AIMING_COMIC)
        {
            TutorialMask.Instance.Hide();

            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.PRACTICE, 
                LogSystem.TUTORIAL_SUBSTAGE.LEARN_TO_GUSTOM_GUSTOM_PRAC);
            
            ComicScene.OpenSceneWithAnimation(ComicScene.ComicAnimationMode.FADE_IN, 
                PAGE_LIST.AIMING_PAGE, false, 0.2f, HNSceneManager.SCENE_TRANSITION.PUSH, OnAimingComicDidFinished);
        }
        else if (DuelContext.instance == null)
        {
            DuelManager.OpenPractice();
        }
    }

    /// <summary>
    /// Comic completion callback: it advances past the comic step and then opens practice.
    /// </summary>
    public void OnAimingComicDidFinished(String lastPageName)
    {
        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.PRACTICE, 
            LogSystem.TUTORIAL_SUBSTAGE.LEARN_TO_GUSTOM_GUSTOM_PRAC, 
            LogSystem.TUTORIAL_ACTION.SAY, LogSystem.TUTORIAL_CLICK_TYPE.COMIC_CONTINUE, true);

        TutorialUtils.GoToNextFixedStep();
        DuelManager.OpenPractice();
    }
    
    public void GoToExhausted()
    {
        if (DuelContext.instance == null)
        {
            Enable = false;
            UnregisterFingerGestures();
            HNSceneDelegates.openExhaustedScene(false);
        }
    }

    /// <summary>
    /// Uses the shitlist lock. While locked, the player is marked busy and shown a description, and
    /// the dialog callback removes the busy mark. When unlocked and no duel context exists, it
    /// tells the board about the add-friend press and opens the invite page.
    /// </summary>
    public void GoToInviteMenuPage()
    {
        if (!TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.BUTTON_SHITLIST))
        {
            HNPlayerStateManager.MarkBusy();
            string featureDesc = string.Format(HNStrings.Get(HNString.INVITE_FRIENDS_DESC),
                HNStrings.Get(HNString.SHITLIST));
            AlertDialogModule.Alert(null, featureDesc, null,
                HNStrings.Get(HNString.CONTINUE), InviteLockedPopupCallback, null);
        }
        else
        {
            if (DuelContext.instance == null)
            {
                Enable = false;
                shitlistBoard.OnPressAddFriendButton();

                UnregisterFingerGestures();
                InviteMenuPage.Open();
            }
        }
    }

    private void InviteLockedPopupCallback(string buttonIdentifier, string inputText, object context)
    {
        HNPlayerStateManager.UnmarkBusy();
    }

    /// <summary>
    /// Called each frame while isPreparingToStore is set. Example: with the camera at x = -15 and
    /// the target at -8.3, delta is 6.7 and velocity is 5 + 20.1 = 25.1 units per second. Once
    /// |delta| is no more than 5 times the frame time, the camera snaps to the target, the flag
    /// clears and the store opens.
    /// </summary>
    public void MoveCameraForStore()
    {
        float delta = cameraTargetX - instance.mainCamera.transform.position.x;
        
        if (Mathf.Abs(delta) > CAMERA_BASE_VELOCITY * Time.deltaTime)
        {
            float velocity = Mathf.Sign(delta) * CAMERA_BASE_VELOCITY + delta * CAMERA_EXP_COEF;

            instance.mainCamera.transform.Translate(new Vector3(velocity * Time.deltaTime, 0, 0), Space.World);
        }
        else
        {
            isPreparingToStore = false;
            
            instance.mainCamera.
                transform.position = new Vector3(cameraTargetX, instance.mainCamera.transform.position.y,
                    instance.mainCamera.transform.position.z);

            if (DuelContext.instance == null)
            {
                StoreScene.Open();
            }
        }
    }
    
    /// <summary>
    /// Disables the overlay UI, opens the detail scene relative to the character root, and then
    /// clears shouldUpdateCharacters, which lets Update resume popping handler messages.
    /// </summary>
    public void GoToOpponentDetailScene(HNPlayer oppInfo, SaloonCharacter oppChar)
    {
        if (navBar != null)
        {
            navBar.Enable = false;
        }

        if (myDetailTab != null)
        {
            myDetailTab.Enable = false;
        }

        if (saloonMissionMap != null)
        {
            saloonMissionMap.Enable = false;
        }

        GoToOpponentDetailScene(oppInfo, oppChar, charactersRoot.transform);

        charactersRoot.shouldUpdateCharacters = false;
    }
    
    public void GoToMyDetailScene()
    {
        if (navBar != null)
        {
            navBar.Enable = false;
        }

        if (myDetailTab != null)
        {
            myDetailTab.Enable = false;
        }

        if (saloonMissionMap != null)
        {
            saloonMissionMap.Enable = false;
        }

        // Requires the player's own id to be present in the character dictionary.
        SaloonCharacter myChar = charactersRoot.GetAllSaloonCharacters()[UserContext.instance.me.Id];
        HNPlayer me = UserContext.instance.me;
        GoToPlayerDetailScene(true, me, myChar, charactersRoot.transform);
    }
    
    public void UpdateRank()
    {
        if (navBar != null)
        {
            navBar.UpdateMyRank();  
        }
    }

    public void UpdateShitlistCount()
    {
        if (navBar != null)
        {
            navBar.StartRefreshShitlistCount();
        }
    }

    /// <summary>
    /// Shows the dialog stored for the saloon once and then clears it.
    /// </summary>
    public void OnComicDidFinished(String lastPageName)
    {
        AlertDialogModule.Alert(UserContext.instance.dialogToShowInSaloon);
        UserContext.instance.dialogToShowInSaloon = null;
    }
    
    /// <summary>
    /// Resets the ready flag for FinishSceneTransition, restarts the telegram updates and the iOS
    /// handler that SceneWillDisappear stops, and refreshes the rank. The shitlist count is
    /// refreshed only when the current scene is ShitlistScene.
    /// </summary>
    public override void SceneWillAppear()
    {
        base.SceneWillAppear();
        if (!ResourceManager.ResourceUpdateDone("in_saloon"))
        {
        }

        isSceneReadyToShow = false;

        TelegramUpdater.instance.StartUpdate();

        AppController.instance.RegisterIOSMessageHandler(this);
        UpdateRank();

        if (HNSceneManager.instance.currentScene != null &&
            HNSceneManager.instance.currentScene.GetType() == typeof(ShitlistScene))
        {
            UpdateShitlistCount();
        }
    }
    
    /// <summary>
    /// Requests offers only while the repair object shows that no movie is ready.
    /// </summary>
    private void requestMBEOffers()
    {
        if (Movies.instance != null && Movies.instance.repair.activeSelf)
        {
            HNSponsorPayController.instance.requestMBEOffers();
        }
    }
    
    private void requestFlurryAds()
    {
        if (Movies.instance != null && Movies.instance.repair.activeSelf)
        {
            HNFlurryController.instance.fetchFullScreenAds();
        }
    }

    /// <summary>
    /// Re-registers gestures and makes Enable follow whether the scene is activated. It then
    /// refreshes the characters, the overlays and the board, and starts FinishSceneTransition.
    /// </summary>
    public override void SceneDidAppear()
    {
        base.SceneDidAppear();
        RegisterFingerGestures();
        if (phase != BehaviourPhase.SceneActivated) {
            Enable = false;
        }
        else
        {
            Enable = true;
        }

        charactersRoot.DidAppear();

        StartBenchmark();

        if (navBar != null)
        {
            navBar.DidAppear();
        }

        if (myDetailTab != null)
        {
            myDetailTab.RefreshAppearance();
            // The tab that SceneWillDisappear (or a tap on it) turned off takes touches again with the saloon.
            myDetailTab.Enable = Enable;
        }

        if(shitlistBoard != null)
        {
            shitlistBoard.ResetAddFriendButton();
        }

        StartCoroutine(FinishSceneTransition());
    }

    /// <summary>
    /// Checks once per end of frame until the avatars, the camera and the main UI are ready. It
    /// then marks the scene ready, waits for any account manage scene to close, and only then
    /// offers the weapon upgrade prompt.
    /// </summary>
    IEnumerator FinishSceneTransition()
    {
        while (!IsAvatarsPrepared() || mainCamera == null || !IsUIReady())
        {
            yield return new WaitForEndOfFrame();
        }

        // Not under a screen pushed while the saloon appeared (a tapped push's page): its move would stop.
        if (HNSceneManager.instance.GetPrevScene() != this)
        {
            HNSceneManager.instance.SetNGUISceneCameraActive(false);
        }

        isSceneReadyToShow = true;
        
        while (AccountManageScene.instance != null)
        {
            yield return new WaitForEndOfFrame();
        }

        PromptMasterDialog();

    }

    /// <summary>
    /// Undoes what SceneDidAppear and SceneWillAppear set up: gestures, telegram updates, the iOS
    /// handler, the benchmark and overlay input. It also unregisters the socket handler.
    /// </summary>
    public override void SceneWillDisappear()
    {
        base.SceneWillDisappear();
        UnregisterFingerGestures();

        TelegramUpdater.instance.StopUpdate();

        charactersRoot.WillDisappear();
        AppController.instance.UnregisterIOSMessageHandler(this);
        
        EndBenchmark();

        if (navBar)
        {
            navBar.WillDisappear();
        }

        if (myDetailTab)
        {
            myDetailTab.RefreshAppearance();
        }

        if (myDetailTab)
        {
            myDetailTab.Enable = false;
        }

        SocketsManager.instance.UnregisterMessageHandler(this);
    }
    
    /// <summary>
    /// Drops the references to the navigation bar and detail tab and unloads the "SaloonGui" bundle
    /// that Awake loaded.
    /// </summary>
    public override void OnLevelWillUnload()
    {
        base.OnLevelWillUnload();

        if (navBar)
        {
            navBar.Enable = false;
        }

        if (myDetailTab)
        {
            myDetailTab.Enable = false;
        }
        
        myDetailTab = null;
        navBar = null;
        WWWResourceManager.Instance().UnloadUI("SaloonGui");

    }
    
    /// <summary>
    /// Toggles the whole character root. On activation it resumes the regular characters, the
    /// wildcat and every boss, in that order.
    /// </summary>
    public override void SetActiveState(bool active)
    {
        charactersRoot.gameObject.SetActive(active);
        
        if (active)
        {
            foreach (SaloonCharacter character in charactersRoot.GetAllSaloonCharacters().Values)
            {
                character.ResumeAnimation();
            }
            
            if (charactersRoot.wildcatCharacter)
            {
                charactersRoot.wildcatCharacter.ResumeAnimation();
            }
            
            List<SaloonMissionBossCharacter> bossList = charactersRoot.GetBossCharacters();
            for(int i = 0; i < bossList.Count; i++)
            {
                SaloonMissionBossCharacter bossChar = bossList[i];
                bossChar.ResumeAnimation();
            }
        }
    }
    
    /// <summary>
    /// Set in Awake as the notification handler's compose delegate, and also used by
    /// DoInLevelNavigation.
    /// </summary>
    public void OpenTelegramComposeScene(int opponentId, string opponentName)
    {        
        TelegramComposeScene.OpenScene(HNSceneManager.SCENE_TRANSITION.PUSH, opponentId, opponentName);
    }
    
    /// <summary>
    /// Adds the benchmark component the first time and re-enables it after that, so calls from both
    /// PrepareToShow and SceneDidAppear leave a single instance. Nothing happens when the feature
    /// is off.
    /// </summary>
    private void StartBenchmark()
    {
        if (!SaloonBenchmark.featureEnabled)
        {
            return;
        }
        if (SaloonBenchmark.instance == null)
        {
            gameObject.AddComponent<SaloonBenchmark>();
        }
        else
        {
            SaloonBenchmark.instance.enabled = true;
        }
    }

    /// <summary>
    /// Only disables the benchmark and leaves the component in place for StartBenchmark to
    /// re-enable.
    /// </summary>
    private void EndBenchmark()
    {
        if (!SaloonBenchmark.featureEnabled)
        {
            return;
        }
        if (SaloonBenchmark.instance != null)
        {
            SaloonBenchmark.instance.enabled = false;
        }
    }

    /// <summary>
    /// Logs the notification type, then routes by scene name: the saloon goes to in-level
    /// navigation, the store opens with the target page as its item link, and a null or any other
    /// scene name does nothing.
    /// </summary>
    public override void OnNavigation(Hashtable notificationData)
    {
        string sceneName = null, targetPageName = null;
        APNS_TYPE notificationType;
        NotificationHandler.ExtractNavigationParameters(notificationData, out notificationType, out sceneName, out targetPageName);
        LogSystem.LogClickedNotification(notificationType);

        if (sceneName == null)
        {
            return;
        }

        if (sceneName == "SaloonScene")
        {
            DoInLevelNavigation(targetPageName, notificationData);
        }
        else if (sceneName == "StoreScene")
        {
            StoreScene.storeItemLink = targetPageName;
            StoreScene.Open(targetPageName);
        }
    }

    /// <summary>
    /// A null page name falls to default. Only "journal" and "telegramCompose" do anything, and
    /// compose opens only for a positive opponent id.
    /// </summary>
    private void DoInLevelNavigation(string targetPageName, Hashtable notificationData)
    {

        switch (targetPageName)
        {
            case "journal":
                JournalScene.Open();
                break;

            case "telegramCompose":
                int opponentId = -1;
                string opponentName = null;
                NotificationHandler.ExtractChatParameters(notificationData, out opponentId, out opponentName);
                if (opponentId > 0)
                {
                    OpenTelegramComposeScene(opponentId, opponentName);
                }
                break;
            case "myDetailPage":
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Makes MarkBusy and UnmarkBusy idempotent. Example: Awake marks, BeginCoroutine unmarks, and
    /// the unmark in OnDestroy then does nothing. Direct HNPlayerStateManager calls elsewhere in
    /// this class do not go through this flag.
    /// </summary>
    private bool markedBusy = false;
    
    void MarkBusy()
    {
        if (markedBusy)
        {
            return;
        }
        markedBusy = true;
        HNPlayerStateManager.MarkBusy();
    }
    
    void UnmarkBusy()
    {
        if (!markedBusy)
        {
            return;
        }
        markedBusy = false;
        HNPlayerStateManager.UnmarkBusy();
    }
    
    public static void Open()
    {
        HNSceneManager.instance.LoadLevel("SaloonScene");
    }

    /// <summary>
    /// The x component of the avatar's local position relative to the avatar camera, chosen by
    /// gender.
    /// </summary>
    private static float GetCameraXOffsetForPlayerDetail(bool isFemale)
    {
        return GameUtils.GetAvatarLocalPositionToAvatarCamera(isFemale).x;
    }

    float WaitingSecondsBeforeRegisterTap()
    {
        return 0.5f;
    }

    public override Camera GetMainCamera()
    {
        return mainCamera;
    }

    /// <summary>
    /// Registers gestures without taps after 0.5 seconds and adds taps another 0.5 seconds later,
    /// so taps arrive about a second after Start.
    /// </summary>
    protected IEnumerator AddDelayedFingerGestures()
    {
        // wait for camera move finished
        yield return new WaitForSeconds(WAIT_BEFORE_CAMERA_MOVE_FOR_PLAYER_DETAIL);
        RegisterFingerGestures(false);

        yield return new WaitForSeconds(WaitingSecondsBeforeRegisterTap());
        RegisterFingerGestureTapEvent();
    }


    /// <summary>
    /// When theme download is finished, respond to the event. Right now no implementation
    /// </summary>
    /// <param name="resName">resource finished</param>
    /// <param name="success">Does download themes succeed?</param>
    public void RequestedUpdateWasDone(string resName, bool success)
    {
        // The same destroyed-object check as in OnSaloonGUILoaded, since the callback can arrive
        // late. Otherwise it only logs.
        if (this == null)
        { 
        	return;
        }
        HNDebug.Log(string.Format("[SaloonScene] Resource '{0}' has been downloaded", resName));
    }

    /// <summary>
    /// The first drag from finger 0 during BUY_ITEMS advances the tutorial and hides the scroll
    /// message that CheckTutorialState showed.
    /// </summary>
    protected override void OnDragMove(int fingerIndex, Vector2 pos, Vector2 delta)
    {
        if (fingerIndex > 0)
        {
            return;
        }

        // Turn off breathing text
        if (navBar && TutorialUtils.CurrentFixedStep == (int)TutorialUtils.FIRST_STEPS_FOR_TUTORIAL.BUY_ITEMS)
        {
            TutorialUtils.GoToNextFixedStep();
            navBar.HideTutorialMessage();
        }

        base.OnDragMove(fingerIndex, pos, delta);
    }
    
    /// <summary>
    /// Held while FBToShitlistScene waits to open. CheckTutorialState returns early while it is
    /// set.
    /// </summary>
    FBToShitlistResponseMessage pendingFBToShitlistResponseMessage = null;

    /// <summary>
    /// A null message is only logged. Each friend's player id is added to the shitlist id set, and
    /// a non-empty list schedules FBToShitlistScene and clears the listener's app user list. An
    /// empty list does nothing.
    /// </summary>
    public void OnFBToShitlistResponseMessage(FBToShitlistResponseMessage msg)
    {
        HNDebug.LogError("OnFBToShitlistResponseMessage " + msg);

        if (msg == null)
        {
            HNDebug.Log("Got null mission info list");
            return;
        }

        HNDebug.LogError("Facebook_friends.Count Response:" + msg.Facebook_friends.Count);

        if (msg.Facebook_friends != null)
        {
            if (msg.Facebook_friends.Count > 0)
            {
                for (int i = 0; i < msg.Facebook_friends.Count; i++)
                {
                    UserContext.instance.shitlistIdSet.Add(msg.Facebook_friends[i].PlayerID);
                }

                pendingFBToShitlistResponseMessage = msg;
                StartCoroutine(ShowFBToShitlistScene(msg));

                // cleanup the app user list so that this will not show up twice
                HNFacebookEventListener facebookEventListener = AppController.instance.gameObject.GetComponent<HNFacebookEventListener>();
                if (facebookEventListener != null)
                {
                    if (facebookEventListener.appUsers.Count > 0)
                    {
                        facebookEventListener.appUsers.Clear();
                    }
                }
            }
        }
    }

	/// <summary>
	/// Polls once a second until the GUI bundle has loaded, then opens the scene and clears the
	/// pending field.
	/// </summary>
	IEnumerator ShowFBToShitlistScene(FBToShitlistResponseMessage pendingFBToShitlistResponseMessage){
		while(!isNGUIWWWloaded){
			yield return new WaitForSeconds(1);
		}
		HNDebug.LogError("ShowFBToShitlistScene isNGUIWWWloaded" + isNGUIWWWloaded);
		FBToShitlistScene.Open(pendingFBToShitlistResponseMessage);
		this.pendingFBToShitlistResponseMessage = null;

	}
    
    /// <summary>
    /// Copies Money and Wampum from the message only when the link result is a success.
    /// </summary>
    public void OnFBLinkedResponseMessage(FBLinkedResponseMessage msg)
    {
        HNDebug.Log("[SaloonScene] OnFBLinkedResponseMessage " + msg); 
        if (msg.Result_code == FB_LINKED_RESULT_CODE.FB_LINKED_SUCCESS)
        {
            UserContext.instance.me.Money = msg.Money;
            UserContext.instance.me.Wampum = msg.Wampum;
        }
    }

    /// <summary>
    /// Prompts at most once per weapon level. PlayerPrefs stores, under the weapon slug, the last
    /// level prompted. Example: item level 3 with 2 stored, not the max level, and mastery points
    /// at or above the requirement gives a prompt and stores 3; later calls skip until the level
    /// rises. At the max level it returns without storing anything.
    /// </summary>
    public void PromptMasterDialog()
    {
        // check if weapon is mastered
        int masterRequirement = UserContext.instance.GetPlayerRequiredMasteryPoint(
            UserContext.instance.me.HoldingWeaponSlug);

        int masterPoints = UserContext.instance.GetPlayerCurrentWeaponMasteryPoint();

        string slug = UserContext.instance.me.HoldingWeaponSlug;
        TPlayerItem item = UserContext.instance.GetPlayerItem(slug);

        if (item != null)
        {
            // check if shown
            int shownLevel = PlayerPrefs.GetInt(slug, 0);

            if (shownLevel < item.Level)
            {
                TWeaponItem cfgItem = ItemConfigManager.GetItemConfig(slug) as TWeaponItem;
                int maxlevel = ItemConfigManager.GetWeaponMaxLevelConfig(cfgItem.Base_info.Slug).Level;

                if (item.Level == maxlevel)
                {
                    return;
                }

                if (masterPoints >= masterRequirement)
                {
                    // prompt here
                    TDialog info = new TDialog();
                    info.Button_layout = TDIALOG_STYLE.DOUBLE;
                    string original = HNStrings.Get("PROMPT_UPGRADE");
                    string title = UserContext.storeInfo.GetItemTitleBySlug(slug);
                    info.Desc = string.Format(original, title);
                    info.Yes_btn = HNStrings.Get("NO");
                    info.No_btn = HNStrings.Get("Upgrade");
                    // The callback identifies buttons by label text, so it compares against the
                    // same "NO" and "Upgrade" strings set here.
                    AlertDialogModule.Alert(info, null, TryUpgradeWeaponPopupCallback, true);    

                    // Store current level
                    PlayerPrefs.SetInt(slug, item.Level);
                }
            }
        }
    }

    /// <summary>
    /// "NO" does nothing. "Upgrade" opens the store's gun-shop popup for the currently held weapon
    /// slug. Any other identifier falls through without action.
    /// </summary>
    void TryUpgradeWeaponPopupCallback(string buttonIdentifier, string inputText, object context)
    {
        if (buttonIdentifier == HNStrings.Get("NO"))
        {
            return;
        }
        else if (buttonIdentifier == HNStrings.Get("Upgrade"))
        {
            string currentSlug = UserContext.instance.me.HoldingWeaponSlug;
            StoreScene.OpenWithNoAnim("gun-shop-popup?slug=" + currentSlug, false, true);
            return;
        }
    }
}
