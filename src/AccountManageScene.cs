/*
 * Drives the splash and account stage of the client: it connects to the server, picks a sign-in
 * path from the stored SSO session kind and the static situation, and then loads the next level
 * while a loading avatar plays. Control runs from Start through ConnectToServer and ProceedSSO
 * into HandleSSOSession, then through server replies and SSO page callbacks that move situation
 * along. Once situation is DO_LOGIN_IN or POST_REPLACE_ACCOUNT, the per-frame coroutine calls
 * StartLoadNextLevel and Update loads that level. When it is ready, a camera tween and a sound
 * fade hand over to it and the scene destroys its own object. Open must set situation before the
 * scene's Start runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using APNSMessageDefinition;
using TMessageDefinition;

public class AccountManageScene : HNNGUIScene, IAccountEventHandler
{
  /// <summary>
  /// Set in Start and cleared in OnDestroy, so other code sees null when no instance of this scene
  /// is alive.
  /// </summary>
  public static AccountManageScene instance;

  [SerializeField]
  private GameObject LoadingCharacter = null;
  [SerializeField]
  private Camera LoadingCharacterCameral = null;

  /// <summary>
  /// Static so that Open can set it before the scene loads; Start and the handlers branch on it and
  /// move it along until CouldLoadSaloon accepts DO_LOGIN_IN or POST_REPLACE_ACCOUNT.
  /// </summary>
  public static AccountUtils.SITUATION situation = AccountUtils.SITUATION.PRE_PLAY;
  /// <summary>
  /// LoadingAvatar component added to LoadingCharacter by ReloadAvatar; null when no current avatar
  /// could be read or after the final cleanup.
  /// </summary>
  private LoadingAvatar loadingavatar = null;
  /// <summary>
  /// Avatar elements registered by PreloadAssetsBeforeSaloon, kept free of duplicates by
  /// RegisterAvatarElement.
  /// </summary>
  private List<AvatarElement> preloadAvatarElements = new List<AvatarElement>();

  /// <summary>
  /// Together with resourceUpdateDone this marks the window in which the pre-saloon content update
  /// runs; CouldLoadSaloon refuses to load while started is true and done is false.
  /// </summary>
  private bool resourceUpdateStarted = false;
  private bool resourceUpdateDone = false;
  /// <summary>
  /// Guards SwitchToComicOrSaloonScene, which is started every frame, so that only one run reaches
  /// StartLoadNextLevel; OnComicDidFinished clears it.
  /// </summary>
  private bool switchingScene = false;
  /// <summary>
  /// Chosen by StartLoadNextLevel and read by Update to decide between a direct load and an
  /// additive async load.
  /// </summary>
  private string nextLevelName = null;
  /// <summary>
  /// Set by StartLoadNextLevel as the request for Update to begin loading nextLevelName.
  /// </summary>
  private bool loadNextLevelAsync = false;
  /// <summary>
  /// Set when sign-in or linking came from an SSO page, so a successful sign-up opens the sign-up
  /// record scene; SSOSignUPRecordDone clears it.
  /// </summary>
  private bool needSSORecordScene = false;
  /// <summary>
  /// Handle of the additive async load; non-null means loading has begun, and Update fades out once
  /// isDone is true.
  /// </summary>
  private AsyncOperation nextLevelLoading;
  private SSOLoginSelectScene ssoLoginSelectScene;
  /// <summary>
  /// Makes SceneFadingOut start the transition tween only on the first of its per-frame calls.
  /// </summary>
  private bool firstFadeOut = true;
  public GameObject renderCameraObj = null;
  /// <summary>
  /// True while the sign-up record scene is open and for a short delay after it closes; Update will
  /// not fade into the saloon while it is set.
  /// </summary>
  private bool SSORecordSceneShowing = false;
  /// <summary>
  /// Mirrors whether this scene has marked the player busy, so OnDestroy only unmarks a mark it
  /// made.
  /// </summary>
  private bool markedBusy = false;
  /// <summary>
  /// Time.time when FadeTrasition starts, the origin for the avatar blend ratio.
  /// </summary>
  private float tweenTime;
  /// <summary>
  /// Ensures HandleFacebookConnection sends the friend id message at most once, though it runs on
  /// every fade-out call.
  /// </summary>
  private bool isFBToShitlistMsgSent = false;
  /// <summary>
  /// True until the first login selection decision, the saloon readiness check or this scene's
  /// destruction; ShowSSOLoginSelectScene honours the skip-at-start config only while it is set.
  /// </summary>
  public static bool isAtAppStart = true;

  /// <summary>
  /// Order matters: the instance and message handler are registered before ConnectToServer, whose
  /// reply arrives through OnGetServerSettingsResponseMessage, and the avatar is reloaded with
  /// skipIfNone true so a missing saved avatar leaves no LoadingAvatar. In
  /// DEVELOPING_ANONYMOUS_SESSION the player is marked busy until Update begins loading the next
  /// level.
  /// </summary>
  public override void Start()
  {
    HNDebug.Log("[AccountManageScene] Start");
    instance = this;
    SocketsManager.instance.RegisterMessageHandler (this);
    SignInModule.Instance().onSignInFailed += this.OnSignInFaild;
    SignInModule.Instance().onSignInSuccessful += this.OnSignInSuccessful;
    ReloadAvatar(true, false);
    Misc.StandarizeCameraWithConstantHorFOV(LoadingCharacterCameral);

    HNFacebookConnectorWrapper.Init(this);
    AvatarAssetManager.Resume ();

    ConnectToServer();

    SaloonScene.needPlayGuitarSound = false;
    viewController.LoadData(new Hashtable(){{"version", Settings.AppVersion}});
    if(situation == AccountUtils.SITUATION.DEVELOPING_ANONYMOUS_SESSION)
      MarkBusy();
  } 

  /// <summary>
  /// Rebuilds the LoadingAvatar component on LoadingCharacter. With SkipIfNotNone true an existing
  /// avatar is kept; otherwise the old component and the first child model are destroyed before a
  /// fresh component reads the current avatar. skipIfNone is passed to ReadCurrentAvatar; when that
  /// read fails the new component is removed and loadingavatar stays null, which later code checks
  /// before use.
  /// </summary>
  private void ReloadAvatar(bool skipIfNone, bool SkipIfNotNone) {

    if (loadingavatar != null) {
      if (SkipIfNotNone) return;
      Destroy(loadingavatar);
      Transform child = LoadingCharacter.transform.GetChild(0);
      if (child != null) Destroy(child.gameObject);
      // Detaching removes the old model from the hierarchy at once, while Destroy only takes
      // effect at the end of the frame.
      LoadingCharacter.transform.DetachChildren();
    }
    loadingavatar = LoadingCharacter.AddComponent<LoadingAvatar>();
    if(!loadingavatar.ReadCurrentAvatar(skipIfNone))
    {
      Destroy(loadingavatar);
      loadingavatar = null;
      return;
    }
    loadingavatar.SetAvatarLayer(LoadingCharacter.layer);
    loadingavatar.SetPlayerCameral(LoadingCharacterCameral);
  }

  /// <summary>
  /// Runs the resource check and starts the switch coroutine every frame, then waits while the
  /// loading character is visible and its animation has not completed; a visible LoadingCharacter
  /// without a LoadingAvatar also holds here.
  /// </summary>
  public override void Update()
  {
    UpdateBeforeSaloonResource();
    StartCoroutine(SwitchToComicOrSaloonScene());
    
    if(LoadingCharacter.activeSelf)
      if (loadingavatar == null || !loadingavatar.IsAnimationCompleted())
        return;

    // Before loading begins, the busy mark set in Start for DEVELOPING_ANONYMOUS_SESSION is
    // released.
    if (loadNextLevelAsync && nextLevelLoading == null)
    {
      if (situation == AccountUtils.SITUATION.DEVELOPING_ANONYMOUS_SESSION && markedBusy)
        UnmarkBusy();

      if (nextLevelName == GameUtils.CASLOBBY_LEVEL_NAME)   //We want to use LoadLevelAdditiveAsync for other levels.
      {
        HNSceneManager.instance.LoadLevel(nextLevelName);
      }
      else
      {
        nextLevelLoading = HNSceneManager.instance.LoadLevelAdditiveAsync(nextLevelName);
        loadNextLevelAsync = false;
      }
    }
    // SceneFadingOut is called on every frame after the load completes, and its firstFadeOut flag
    // limits the transition to one start. For the saloon it also waits until the record scene is
    // gone and the saloon reports its avatars and UI ready.
    if (nextLevelLoading != null && nextLevelLoading.isDone)
    {
      if (nextLevelName == GameUtils.SALOON_LEVEL_NAME)
      {
        if (!SSORecordSceneShowing && IsSaloonReadyToShow())
        {          
          SceneFadingOut();
        }
      }
      else
      {
        SceneFadingOut();
      }
    }
  }

  /// <summary>
  /// MarkBusy, UnmarkBusy and ResetPlayerState keep markedBusy in step with the player state
  /// manager, so OnDestroy can release a mark left behind.
  /// </summary>
  private void MarkBusy()
  {
    HNPlayerStateManager.MarkBusy();
    markedBusy = true;
  }
  private void UnmarkBusy()
  {
    HNPlayerStateManager.UnmarkBusy();
    markedBusy = false;
  }
  private void ResetPlayerState()
  {
    HNPlayerStateManager.Reset();
    markedBusy = false;
  }

  /// <summary>
  /// Also clears isAtAppStart as a side effect; returns true only when a saloon instance exists and
  /// has both prepared avatars and a ready UI.
  /// </summary>
  private bool IsSaloonReadyToShow()
  {
    isAtAppStart = false;
    if (SaloonScene.instance !=null){
      return SaloonScene.instance.IsAvatarsPrepared() && SaloonScene.instance.IsUIReady();
    }
    return false;
  }

  /// <summary>
  /// Completion callback of the camera move tween in FadeTrasition: removes any SSO login select
  /// scenes still present and turns off both cameras of this scene, so only the next level renders.
  /// </summary>
  private void OnSceneFadingOutFinished()
  {
    if (ssoLoginSelectScene)
    {
      for (int i = 0; i < SSOLoginSelectScene.ssoLoginSelectScenes.Count; ++i)
      {
        SSOLoginSelectScene currentScene = SSOLoginSelectScene.ssoLoginSelectScenes[i];
        if(currentScene != null)
          Destroy(currentScene.gameObject);
      }
    }

    LoadingCharacterCameral.enabled = false;
    renderCameraObj.camera.enabled = false;
  }

  /// <summary>
  /// Per-frame callback of the camera move tween that blends the loading avatar toward the player's
  /// saloon character. The ratio is the elapsed share of the transition: with a transition time of
  /// 2 seconds, 0.5 s after tweenTime it is 0.25, and later calls are clamped to 1.
  /// </summary>
  private void tweenOnUpdateCallBack()
  {
    if(!LoadingCharacter.activeSelf)
     return; 

    // The next level may be another than the saloon (a tapped store push opens the store).
    SaloonCharacter myCharacter = SaloonScene.instance != null ? SaloonScene.instance.charactersRoot.GetMyCharacter() : null;
    // Without a saloon character or a loading avatar nothing is copied.
    if(myCharacter != null && loadingavatar != null)
    {
      float ratio = (Time.time - tweenTime)/ HNSceneManager.TRANSITION_TIME;
      ratio = Mathf.Clamp(ratio,0.0f,1.0f);
      loadingavatar.CopyFromAnotherCharacter(myCharacter, ratio);
    }
  }

  /// <summary>
  /// Completion of the volume tween: destroys the loading camera and character, clears the static
  /// SSO scene list and the saved character info, then destroys this scene's object and render
  /// camera and unloads the SSO GUI resources, which ends this scene's life.
  /// </summary>
  private void OnPlaySaloonSoundFinished()
  {
    Destroy(LoadingCharacterCameral);
    if(LoadingCharacter.activeSelf)
      Destroy(LoadingCharacter);

    loadingavatar = null;

    SSOLoginSelectScene.ssoLoginSelectScenes.Clear();
    UserContext.instance.saveCharacterInfo = null;

    Destroy(gameObject);
    Destroy(renderCameraObj);
    WWWResourceManager.Instance().UnloadUI("SSOGui");
  }

  /// <summary>
  /// iTween onupdate target that receives the tweened volume as it goes from 0 to 1.
  /// </summary>
  private void tweenOnVolumeUpdateCallBack(float Volume)
  {
    SaloonAudioController.instance.SetStreetNoiseVolume (Volume);
  }

  /// <summary>
  /// Starts the guitar and street noise and silences the loading avatar's audio, then raises the
  /// street noise linearly from 0 to 1 over 0.5 seconds; the tween's completion tears the scene
  /// down through OnPlaySaloonSoundFinished.
  /// </summary>
  private void PlaySaloonSound()
  {
    SaloonAudioController.instance.PlayGuitarSound ();
    if (loadingavatar != null && loadingavatar.gameObject.activeSelf)
      loadingavatar.StopAudio();
    SaloonAudioController.instance.PlayStreetNoise ();
    SaloonAudioController.instance.SetStreetNoiseVolume (0.0f);
    iTween.ValueTo (gameObject, iTween.Hash ("from", 0.0f, "to", 1.0f, "time", 0.5f,"onupdatetarget", gameObject, "onupdate", "tweenOnVolumeUpdateCallBack", "oncomplete", "OnPlaySaloonSoundFinished", "oncompletetarget", gameObject, "easetype",iTween.EaseType.linear));
  }

  /// <summary>
  /// Invoked one second after the first fade-out. It moves the render camera two units down over
  /// the transition time while tweenOnUpdateCallBack blends the avatar, records the start time for
  /// that blend, and starts the sound that finishes the handover.
  /// </summary>
  private void FadeTrasition()
  {
    iTween.MoveTo(renderCameraObj, iTween.Hash("position", renderCameraObj.transform.position + Vector3.down*2.0f,"time", HNSceneManager.TRANSITION_TIME, "onupdate", "tweenOnUpdateCallBack", "onupdatetarget", gameObject, "oncomplete", "OnSceneFadingOutFinished", "oncompletetarget", gameObject, "easetype", "easeInOutSine"));
    tweenTime = Time.time;
    PlaySaloonSound ();
  }

  /// <summary>
  /// Called every frame once the next level is loaded. The saloon camera and Facebook handling run
  /// each time; the delayed transition and the avatar's back animation start only on the first
  /// call.
  /// </summary>
  private void SceneFadingOut()
  {
    if(SaloonScene.instance != null)
    {
      SaloonScene.instance.mainCamera.enabled = true;
      HandleFacebookConnection();
    }

    SaloonCharacterManager.HighlightCharacter();

    if (firstFadeOut)
    {
      Invoke("FadeTrasition", 1.0f);
      
      if(LoadingCharacter.activeSelf)
      {
        loadingavatar.PlayBackAnim();
      }
    }
    firstFadeOut = false;
  }

  /// <summary>
  /// Clears the cached app users when no Facebook access token exists. The friend id list goes to
  /// the server once, only after the tutorial's fixed steps are finished and at least one app user
  /// is known, and a pending Facebook-linked message is flushed if SignInModule holds one.
  /// </summary>
  private void HandleFacebookConnection()
  {
    HNFacebookEventListener FBEventListener = AppController.instance.gameObject.GetComponent<HNFacebookEventListener>();

    if (String.IsNullOrEmpty(HNFacebookConnectorWrapper.GetAccessToken()))
      if (FBEventListener != null && FBEventListener.appUsers != null)
        FBEventListener.appUsers.Clear();

    if (TutorialUtils.FixedStepsFinished && !isFBToShitlistMsgSent && FBEventListener != null && FBEventListener.appUsers.Count > 0)
    {
      HNDebug.Log("[saloon scene] FBEventListener.appUsers.Count = " + FBEventListener.appUsers.Count);
      FBToShitlistMessage message = new FBToShitlistMessage();
      message.Facebook_friend_ids = FBEventListener.appUsers;
      SocketsManager.instance.Send(message);
      isFBToShitlistMsgSent = true;
    }

    if (SignInModule.Instance().pendingFBLinkedMessage != null)
    {
      SignInModule.Instance().SendPendingFBLinkedMessage();
    }
  }

  /// <summary>
  /// Undoes what Start registered, cancels the progress poll and releases the busy mark if this
  /// scene still holds it; also unloads the splash texture and clears isAtAppStart.
  /// </summary>
  public void OnDestroy()
  {
    HNDebug.Log("[AccountManageScene] OnDestroy");
    BlockMask.Instance.Hide();
    CancelInvoke("CheckUpdatingProgress");
    instance = null;
    SocketsManager.instance.UnregisterMessageHandler (this);
    SignInModule.Instance().onSignInFailed -= this.OnSignInFaild;
    SignInModule.Instance().onSignInSuccessful -= this.OnSignInSuccessful;

    HNFacebookConnectorWrapper.FinishedLaunchFacebook();
    if (markedBusy)
    {
      UnmarkBusy();
    }
    GameUtils.ForceUnloadResource(typeof(Texture), new string[]{"splash-page"});
    isAtAppStart = false;
  }

  /// <summary>
  /// With the socket already connected ProceedSSO runs now; otherwise the connect is started and
  /// ProceedSSO runs later from OnGetServerSettingsResponseMessage.
  /// </summary>
  public void ConnectToServer()
  {
    IncreaseProgressBar(LoadingProgressBar.STEPS.CONNECT_TO_LOGIN_SERVER);
    if (! SocketsManager.instance.IsConnected())
    {
      HNDebug.Log("=== ConnectToServer ===");

      SocketsManager.instance.ConnectToServer();
    }
    else
    {
      ProceedSSO();
    }
  }

  /// <summary>
  /// Passes the settings to the shared handler, continues the SSO flow and returns true.
  /// </summary>
  public bool OnGetServerSettingsResponseMessage(GetServerSettingsResponseMessage msg)
  {
    HNDebug.Log("=== GetServerSettingsResponseMessage ===");

    HNMessageHandler.instance.OnGetServerSettingsResponseMessage(msg);
    ProceedSSO();
    return true;
  }

  /// <summary>
  /// Does nothing until the socket is connected and server configs are ready, so it may be called
  /// early; the settings reply calls it again.
  /// </summary>
  public void ProceedSSO()
  {
    HNDebug.Log("=== ProceedSSO ===");
    if (! SocketsManager.instance.IsConnected() || !AppController.instance.ServerConfigsReady())
    {
      return;
    }

    // If we are switching app accounts, we don't need to check SSO session nor gender, photo, name etc.
    if (situation == AccountUtils.SITUATION.DEVELOPING_APP_SWITCH_PLAYER)
    {
      IncreaseProgressBar(LoadingProgressBar.STEPS.PLAYER_SETTINGS);
      StartLoadNextLevel();
      return;
    }

    IncreaseProgressBar(LoadingProgressBar.STEPS.CHECK_SSO_SESSION_ID);
    HandleSSOSession();
  }

  public override void SceneDidAppear()
  {
    viewState = ViewState.IN_FOCUS;
  }

  public override void SceneDidDisappear()
  {
    viewState = ViewState.OUT_OF_FOCUS;
  }

  /// <summary>
  /// Dispatches on the stored SSO session kind; a status outside the four cases does nothing.
  /// </summary>
  public void HandleSSOSession()
  {
    AccountUtils.SSO_SESSION_STATUS sessionStatus = AccountUtils.GetSSOSessionStatus();
    switch (sessionStatus)
    {
      case AccountUtils.SSO_SESSION_STATUS.NONE:
      {
        HandleNoneSession();
      }
      break;
      case AccountUtils.SSO_SESSION_STATUS.ANONY:
      {
        HandleAnonySession();
      }
      break;
      case AccountUtils.SSO_SESSION_STATUS.NORMAL:
      {
        HandleNormalSession();
      }
      break;
      case AccountUtils.SSO_SESSION_STATUS.FACEBOOK:
      {
        HandleFBSession();
      }
      break;
    }
  }

  /// <summary>
  /// Shows the login selection only for the four situations that can start without a session,
  /// hiding the loading avatar first; any other situation only logs a warning.
  /// </summary>
  private void HandleNoneSession()
  {
    //We should use POST app/start resp to create anonymous session!!
    if (situation == AccountUtils.SITUATION.PRE_PLAY || situation == AccountUtils.SITUATION.POST_PLAY || situation == AccountUtils.SITUATION.DEVELOPING_ANONYMOUS_SESSION || situation == AccountUtils.SITUATION.LOGIN_SCENE)
    {
      EnableLoadingAvatar(false);
      ShowSSOLoginSelectScene();
    }
    else
    {
      HNDebug.LogWarning("Warning, can't get valid SSO session!!");
    }
  }

  /// <summary>
  /// Returns at once when a Facebook login has finished. In PRE_PLAY and POST_PLAY the anonymous
  /// session is signed in directly; other situations get the login selection.
  /// </summary>
  private void HandleAnonySession()
  {
    HNDebug.Log("[AccountManage Scene] HandleAnonySession HNFacebookConnectorBase.didFinishFacebookLogin" + HNFacebookConnectorBase.didFinishFacebookLogin);
    if (HNFacebookConnectorBase.didFinishFacebookLogin)
    {
      HNDebug.Log("[AccountManage Scene] HNFacebookConnectorBase.didFinishFacebookLogin and return");
      return;
    }

    if (situation == AccountUtils.SITUATION.PRE_PLAY || situation == AccountUtils.SITUATION.POST_PLAY)
    {
       HNDebug.Log("[AccountManage Scene] situation =" + situation);
      SendSSOSignInMessage();
    }
    else
    {
      HNDebug.Log("[AccountManageScene] else ");
      EnableLoadingAvatar(false);
      ShowSSOLoginSelectScene();
    }
  }

  /// <summary>
  /// Also returns when a Facebook login has finished. Signs in with the stored session in the
  /// pre-play, post-play and session-replacement sign-in situations; ReplaceSSOAccountCallback and
  /// handlerAfterSSORecord set the latter before they reconnect.
  /// </summary>
  private void HandleNormalSession()
  {
    HNDebug.Log("[AccountManage Scene] HandleNormalSession HNFacebookConnectorBase.didFinishFacebookLogin" + HNFacebookConnectorBase.didFinishFacebookLogin);
    if (HNFacebookConnectorBase.didFinishFacebookLogin)
    {
      HNDebug.Log("[AccountManageScene] HNFacebookConnectorBase.didFinishFacebookLogin and return");
      return;
    }
    //To avoid attach FBlinked ACCOUNT_SESSION_ID message
    string accessToken = PlayerPrefs.GetString(PlayerPrefsCache.FB_ACCESS_TOKEN);
    if(!string.IsNullOrEmpty(accessToken))
    {
      HNFacebookConnectorWrapper.GetAccessToken();
    }

    if (situation == AccountUtils.SITUATION.PRE_PLAY || situation == AccountUtils.SITUATION.POST_PLAY || situation == AccountUtils.SITUATION.DEVELOPING_REPLACE_SESSION_ID_SSO_SIGNIN)
    {
      SendSSOSignInMessage();
    }
    else
    {
      HNDebug.LogWarning("Warning, already have normal session!!");
    }
  }

  /// <summary>
  /// Only finishes the Facebook launch and logs; no sign-in is sent from here.
  /// </summary>
  private void HandleFBSession()
  {
    HNFacebookConnectorWrapper.FinishedLaunchFacebook();
    HNDebug.Log("[AccountManageScene ] HandleFBSession " + HNFacebookConnectorWrapper.GetAccessToken());
  }

  /// <summary>
  /// Chooses the step after the sign-up record closes. A first record after sign-up becomes
  /// POST_REPLACE_ACCOUNT, which CouldLoadSaloon accepts; a session replacement commits the new
  /// session id and reconnects to sign in again; the switch, logout, anonymous, save and login
  /// situations complete registration and load the next level; anything else falls back to a fresh
  /// sign-in.
  /// </summary>
  private void handlerAfterSSORecord()
  {
    if(situation == AccountUtils.SITUATION.POST_REPLACE_ACCOUNT_REPLACE_ACCOUNT_FIRST_SSO_RECORD)
    {
      situation = AccountUtils.SITUATION.POST_REPLACE_ACCOUNT;
    }
    else if(situation == AccountUtils.SITUATION.DEVELOPING_REPLACE_SESSION_ID_RECONNECT_TO_NETWORK)
    {
      UpdateSSOLoginData(false,true);
      situation = AccountUtils.SITUATION.DEVELOPING_REPLACE_SESSION_ID_SSO_SIGNIN;
      AppController.instance.ReconnectToServer();
    }
    else if (situation == AccountUtils.SITUATION.DEVELOPING_APP_SWITCH_PLAYER || situation == AccountUtils.SITUATION.PLAYLOGOUT || situation == AccountUtils.SITUATION.DEVELOPING_ANONYMOUS_SESSION || situation == AccountUtils.SITUATION.MYDETAIL_SAVE_CHARACTER || situation == AccountUtils.SITUATION.LOGIN_SCENE)
    {
      if(HNTapjoyController.instance)
        HNTapjoyController.instance.CompleteRegistration();

      StartLoadNextLevel();
    }else
    {
      HNDebug.Log("handlerAfterSSORecord Error!! " + situation);
      // Try SSO sign in again to recovery system.
      SendSSOSignInMessage();
    }
  }
  //Should not disable SSO Record scene immediately, because of enableSSOCurrentscene check. It will cause problems when enableSSOCurrentscene check is on.
  private void handlerAfterSSORecordDelay()
  {
    SSORecordSceneShowing = false;
  }
  /// <summary>
  /// Re-enables the current SSO page only when no Facebook email is stored.
  /// </summary>
  public void FinishedLaunchFacebook()
  {
    HNDebug.Log("[AccountManageScene FinishedLaunchFacebook]");
    if (String.IsNullOrEmpty(AccountUtils.GetFacebookEmail()))
    {
      HNDebug.Log("EnableCurrentSSOScene");
      EnableCurrentSSOScene();
    }

  }

  /// <summary>
  /// Sets needSSORecordScene so that, if the server then asks for sign-up, the sign-up record is
  /// shown.
  /// </summary>
  public void LoginSSOSucceed()
  {
    needSSORecordScene = true;
    HNDebug.Log("[AccountManageScene LoginSSOSucceed] " + situation);
    if (situation == AccountUtils.SITUATION.PRE_PLAY || situation == AccountUtils.SITUATION.POST_PLAY || situation == AccountUtils.SITUATION.DEVELOPING_ANONYMOUS_SESSION || situation == AccountUtils.SITUATION.LOGIN_SCENE)
    {
      SendSSOSignInMessage();
      HNDebug.Log("[AccountManageScene LoginSSOSucceed] SendSSOSignInMessage ");
    }
    else
    {
      HNDebug.Log("[AccountManageScene LoginSSOSucceed] Error!! " + situation);
    }
  }

  /// <summary>
  /// For Facebook accounts a pending linked message is created, to be sent later through
  /// SendPendingFBLinkedMessage. SSORecordSceneShowing is set before the record opens and stays set
  /// until shortly after SSOSignUPRecordDone.
  /// </summary>
  public void LinkSSOSucceed(bool isFacebookAccount)
  {
    HNDebug.Log("[AccountManageScene] LinkSSOSucceed. Is facebook account: " + isFacebookAccount);
    // As after a sign-up, the record opens over this scene alone, so that it closes before the next level loads.
    CleanSSOScene();
    needSSORecordScene = true;
    EnableLoadingAvatar(false);
    if (isFacebookAccount)
    {
      SignInModule.Instance().CreatePendingMessage();
    }
    SSORecordSceneShowing = true;
    SSOSignUpRecordScene.Open(this);
  }

  /// <summary>
  /// Sends sign-in with the stored session id straight through the message handler, without the
  /// empty check or input block that SendSSOSignInMessage adds.
  /// </summary>
  public void LinkFBToNormalSucceed()
  {
    HNDebug.Log("[AccountManageScene] LinkFBToNormalSucceed");
    SignInModule.Instance().CreatePendingMessage();
    string sessionID = PlayerPrefs.GetString(PlayerPrefsCache.ACCOUNT_SESSION_ID, string.Empty);
    HNDebug.Log("situation = " + situation);
    HNDebug.Log("UserContext.instance.accountSessionId = " + UserContext.instance.accountSessionId);
    HNMessageHandler.instance.SendSSOSignInMessage(sessionID);
  }

  /// <summary>
  /// With an email, re-enables the email login page if it is on top, else opens it; without an
  /// email nothing happens.
  /// </summary>
  public void VerifyFacebookEmail()
  {
    string email = AccountUtils.GetFacebookEmail();
    if (String.IsNullOrEmpty(email))
    {
      return;
    }

    if (HNSceneManager.instance.currentScene.GetType() == typeof(SSOEmailLoginScene))
    {
      EnableCurrentSSOScene();
    }
    else
    {
      SSOEmailLoginScene.Open(this);
    }
  }

  /// <summary>
  /// Blocks input and asks the server to move from the stored session to the new one;
  /// OnReplaceSSOAccountResponseMessage handles the answer.
  /// </summary>
  public void ReplaceSSOAccount()
  {
    Block();
    ReplaceSSOAccountMessage message = new ReplaceSSOAccountMessage();
    message.Old_session_id = PlayerPrefs.GetString("ACCOUNT_SESSION_ID");
    message.New_session_id = PlayerPrefs.GetString("NEW_ACCOUNT_SESSION_ID");
    SocketsManager.instance.Send(message);
  }

  /// <summary>
  /// In the pre-play and post-play situations and in the anonymous, login and save situations, an
  /// existing anonymous session goes straight to level loading and otherwise one is created first.
  /// The app-switch situation always loads, and other situations do nothing.
  /// </summary>
  public void LoginSSOLater()
  {
    HNDebug.Log("[AccountManageScene] LoginSSOLater" + situation);
    if (situation == AccountUtils.SITUATION.PRE_PLAY || situation == AccountUtils.SITUATION.POST_PLAY)
    {
      // We don't want to make weird switchs like 'create anonymous' to fb session in the client.
      if (AccountUtils.HaveAnonymousSession())
      {
        StartLoadNextLevel();
      }
      else
      {
        CreateAnonymousSession();
      }
    }
    else if (situation == AccountUtils.SITUATION.DEVELOPING_APP_SWITCH_PLAYER)
    {
      HNDebug.Log("StartLoadNextLevel");
      StartLoadNextLevel();
    }
    else if (situation == AccountUtils.SITUATION.DEVELOPING_ANONYMOUS_SESSION || situation == AccountUtils.SITUATION.LOGIN_SCENE || situation == AccountUtils.SITUATION.MYDETAIL_SAVE_CHARACTER)
    {
      if (AccountUtils.HaveAnonymousSession())
      {
        StartLoadNextLevel();
      }
      else
      {
        CreateAnonymousSession();
      }
    }
  }

  /// <summary>
  /// Clears Facebook data, then reports the failure. With show set and no info, a status 306 with
  /// the not-linked text is built. If an SSO page can be re-enabled the alert shows at once;
  /// otherwise a delayed alert is queued and this scene is reopened with the current situation.
  /// With show false no alert appears.
  /// </summary>
  public void FacebookLoginSSOFailed(StatusInfo info, bool show = true)
  {
    HNDebug.Log("[AccountManageScene] FacebookLoginSSOFailed" + situation);
    AccountUtils.ClearFacebookData();

    if (show && info == null)
    {
      HNDebug.Log("info null");
      info = new StatusInfo
      {
        status_code = 306,
        message = HNStrings.Get("FACEBOOK_NOT_LINKED")
      };
    }

    HNScene scene = HNSceneManager.instance.currentScene;
    HNDebug.Log("currentScene = " +scene.GetType());
    if (!EnableCurrentSSOScene())
    {
      if (show)
      {
        HNDebug.Log("ShowErrorDelayAlert");
        AlertUtility.ShowErrorDelayAlert(info);
      }
      
      Open(situation);
    }
    else
    {
      HNDebug.Log("ShowErrorImmediateAlert");
      if (show == true)
      {
        AlertUtility.ShowErrorImmediateAlert(info);
      }

    }
  }

  /// <summary>
  /// Called when the record scene finishes. The current and previous scenes are read before
  /// popping, so prev tells whether this scene lies under the record, and only then is the loading
  /// avatar shown and rebuilt. handlerAfterSSORecord then picks the next step.
  /// </summary>
  public void SSOSignUPRecordDone()
  {
    HNDebug.Log("[AccountManageScene ] SSOSignUPRecordDone");
    needSSORecordScene = false;
    HNScene recordScene = HNSceneManager.instance.currentScene;
    HNScene prev = HNSceneManager.instance.prevScene;
    ThreadSchedulerHook.instance.Resume();
    // The extra 0.1 seconds beyond the transition time keep SSORecordSceneShowing set until the
    // pop animation has ended.
    Invoke("handlerAfterSSORecordDelay", HNSceneManager.TRANSITION_TIME + 0.1f);
    if (recordScene.GetType() == typeof(SSOSignUpRecordScene))
    {
      HNSceneManager.instance.PopScene(recordScene);
      if (prev is AccountManageScene)
      {
        EnableLoadingAvatar(true);
        ReloadAvatar(false, false);
      }
    }
    handlerAfterSSORecord();
  }

  /// <summary>
  /// With a normal session the alert is delayed, Facebook data cleared and the normal session
  /// signed in again. Otherwise the Facebook login is marked finished, which makes
  /// HandleAnonySession and HandleNormalSession return early, and the wrapper handles the link.
  /// </summary>
  public void HandleFaceBookAlreadyLinked(StatusInfo info)
  {
    HNDebug.Log("[AccountManageScene ] HandleFaceBookAlreadyLinked " +AccountUtils.GetSSOSessionStatus());
    if (AccountUtils.HaveNormalSession())
    {
      AlertUtility.ShowErrorDelayAlert(info);
      AccountUtils.ClearFacebookData();

      SendSSOSignInMessage();
      HNDebug.Log("1 [AccountManageScene] AccountUtils.HaveNormalSession() HandleFaceBookAlreadyLinked");
    }
    else
    {
      HNFacebookConnectorBase.didFinishFacebookLogin = true;
      HNFacebookConnectorWrapper.HandleFaceBookAlreadyLinked();
      HNDebug.Log("2 [AccountManageScene] !AccountUtils.HaveNormalSession() HandleFaceBookAlreadyLinked");
    }
  }

  public void HandleLinkFBToNormalSession()
  {
    HNDebug.Log("[AccoutManageScene] HandleLinkFBToNormalSession");
    HNFacebookConnectorWrapper.HandleLinkFBToNormalSession();
  }

  /// <summary>
  /// Handles a failed sign-in by result code. Most branches unblock and alert; PASSWORD_FAILED
  /// switches to PLAYLOGOUT and shows the login selection, and ACCOUNT_SIGN_UP becomes a sign-up
  /// request, flushing a pending Facebook link first.
  /// </summary>
  public void OnSignInFaild(SSOSignInResponseMessage msg)
  {
    switch(msg.Result_code)
    {
      case SIGN_IN_CODE.APP_FORCE_UPGRADE:
        AlertDialogModule.Alert (new TDialog () {
          Title = HNStrings.Get (HNString.ALERT_NEED_UPGRADE_TITLE),
          Desc = msg.Desc,
          No_slug = "upgrade",
          No_btn = HNStrings.Get (HNString.ALERT_NEED_UPGRADE_BUTTON),
          No_action = msg.Url,
          Show_now = true
        });

        break;
      case SIGN_IN_CODE.PLAYER_BANNED:
        Unblock();
        AlertDialogModule.Alert(HNStrings.Get(HNString.APP_BANNED_TITLE), msg.Desc, 
                                HNStrings.Get(HNString.OK), null, null);
        AccountUtils.ResetAccount(true);
        break;
      case SIGN_IN_CODE.PASSWORD_FAILED:
        Unblock();
        situation = AccountUtils.SITUATION.PLAYLOGOUT;
        ShowSSOLoginSelectScene();
        break;
      case SIGN_IN_CODE.ACCOUNT_SIGN_UP:

        if (SignInModule.Instance().pendingFBLinkedMessage != null)
        {
          HNDebug.Log("=====OnSSOSignInResponseMessage=== SIGN_IN_CODE.ACCOUNT_SIGN_UP Send pendingFBLinkedMessage");
          SignInModule.Instance().SendPendingFBLinkedMessage();
        }
        EnableLoadingAvatar(false);
        SendSSOSignUpMessage();
        break;
      // The hashtable passed to the alert becomes the context of RetryOnServerError: overload
      // retries sign-in, while at-capacity also sets needsReconnect so the retry reconnects the
      // socket instead.
      case SIGN_IN_CODE.SERVER_OVERLOAD:
        Unblock();
        AlertDialogModule.Alert(HNStrings.Get(HNString.FAIL_CONNECT_TITLE), msg.Desc, null,
                                HNStrings.Get(HNString.RETRY), RetryOnServerError,
                                new Hashtable() { {"isSignInError", true} });
        break;
      case SIGN_IN_CODE.SERVER_AT_CAPACITY:
        Unblock();
        AlertDialogModule.Alert(HNStrings.Get(HNString.FAIL_CONNECT_TITLE), msg.Desc, null,
                                HNStrings.Get(HNString.RETRY), RetryOnServerError,
                                new Hashtable() { {"isSignInError", true}, {"needsReconnect", true} });
        break;
      default:
        Unblock();
        AlertDialogModule.Alert(HNStrings.Get(HNString.ALERT_ERROR_TITLE), msg.Desc, 
                                HNStrings.Get(HNString.OK), null, null);
        HNDebug.Log("Can not resolve SignInResponseMessage.Result_code: " + msg.Result_code);
        break;
    }
  }

  /// <summary>
  /// Prepares for the saloon after sign-in: clears SSO pages and player state, shows and saves the
  /// avatar, and rebuilds it only if none exists. With the gender-picking key present the login
  /// selection opens while situation is DEVELOPING_APP_SWITCH_PLAYER, which picks the welcome-back
  /// page; in both cases situation ends as DO_LOGIN_IN, which CouldLoadSaloon accepts.
  /// </summary>
  public void OnSignInSuccessful(SSOSignInResponseMessage msg)
  {
    IncreaseProgressBar(LoadingProgressBar.STEPS.GET_MY_INFO);

    CleanSSOScene();
    ResetPlayerState();
    EnableLoadingAvatar(true);
    AppController.SaveCurrentAvatarToPlayerPrefs();
    ReloadAvatar(false, true);
    if (PlayerPrefs.HasKey(PlayerPrefsCache.SSO_LOGIN_AFTER_GENDER_PICKING))
    {
      situation = AccountUtils.SITUATION.DEVELOPING_APP_SWITCH_PLAYER;
      ShowSSOLoginSelectScene();
    }
    situation = AccountUtils.SITUATION.DO_LOGIN_IN;
  }

  /// <summary>
  /// Handles the sign-up reply and returns true in every case. On success the player context is
  /// built, third-party controllers present in the scene are started with the player id, delayed
  /// messages are flushed, product data is initialised, and the flow leads to POST_REPLACE_ACCOUNT.
  /// NO_INVENTORY_DATA retries with sign-in.
  /// </summary>
  public bool OnSSOSignUpResponseMessage(SSOSignUpResponseMessage msg)
  {
    HNDebug.Log("=====OnSSOSignUpResponseMessage=======" + msg.Result_code);
    SignInModule.Instance().RegisterPushTokenToGameServer();

    switch(msg.Result_code)
    {
      case SIGN_UP_CODE.SUCCESS:
        {
          IncreaseProgressBar(LoadingProgressBar.STEPS.GET_MY_INFO);

          CleanSSOScene();
          AppController.instance.isLoggedOut = false;
          UserContext context = new UserContext(new HNPlayer(msg.Get_my_info_resp.Player));
          context.winCount = 0;
          context.loseCount = 0;

          if(HNFlurryController.instance){
            HNFlurryController.instance.addUserCookieUserId(((TPlayer)UserContext.instance.me).Id.ToString());
          }
          if(HNSponsorPayController.instance){
            HNSponsorPayController.instance.startSponsorPay(((TPlayer)UserContext.instance.me).Id.ToString());
          }
          if(HNAdColonyController.instance){
            HNAdColonyController.instance.InitAdColony(((TPlayer)UserContext.instance.me).Id.ToString());
          }
          if(HNUltraController.instance) {
            HNUltraController.instance.InitUltra(UserContext.instance.me);
            HNUltraController.instance.RequestProviderOrder(UserContext.instance.me);
          }

          // if we are not in anonymous session mode, we send Tapjoy completed registration message
          if (AccountUtils.GetSSOSessionStatus() != AccountUtils.SSO_SESSION_STATUS.ANONY && HNTapjoyController.instance)
            HNTapjoyController.instance.CompleteRegistration();

          // Setting this step makes the tutorial logging at the end of this method fire for a
          // successful sign-up; failures are logged only when the step already had this value.
          TutorialUtils.CurrentFixedStep = Convert.ToInt32(TutorialUtils.TUTORIAL_FIXED_STEPS.PRESS_START);

          HNMessageHandler.instance.OnGetMyInfoResponseMessage(msg.Get_my_info_resp);
          SocketsManager.instance.SendAllDelayedMessages();

          // Sync local item config version with new player's local config cache.
          ItemConfigManager.RefreshVersion(ItemConfigManager.cachedServerVersion);
          AppController.instance.wProductHelper.InitProductsData();
 
          // The record path sets a situation that handlerAfterSSORecord turns into
          // POST_REPLACE_ACCOUNT after the record closes, so the saloon does not load while the
          // record shows.
          if (needSSORecordScene)
          {
            situation = AccountUtils.SITUATION.POST_REPLACE_ACCOUNT_REPLACE_ACCOUNT_FIRST_SSO_RECORD;
            EnableLoadingAvatar(false);
            SSOSignUpRecordScene.Open(this);
            SSORecordSceneShowing = true;
          }
          else
          {
            EnableLoadingAvatar(true);
            ReloadAvatar(false, false);
            situation = AccountUtils.SITUATION.POST_REPLACE_ACCOUNT;
          }
        }
        break;
      case SIGN_UP_CODE.NO_INVENTORY_DATA:
        SendSSOSignInMessage();
        break;
      case SIGN_UP_CODE.PLAYER_BANNED:
        Unblock();
        AccountUtils.ResetAccount(true);
        AlertDialogModule.Alert(HNStrings.Get(HNString.ALERT_ERROR_TITLE), msg.Desc, 
                                HNStrings.Get(HNString.OK), null, null);
        break;
      case SIGN_UP_CODE.SERVER_OVERLOAD:
        Unblock();
        AlertDialogModule.Alert(HNStrings.Get(HNString.FAIL_CONNECT_TITLE), msg.Desc, null,
                                HNStrings.Get(HNString.RETRY), RetryOnServerError, 
                                new Hashtable() { {"isSignInError", false} });
        break;
      default:
        Unblock();
        AlertDialogModule.Alert(HNStrings.Get(HNString.ALERT_ERROR_TITLE), msg.Desc, 
                                HNStrings.Get(HNString.OK), null, null);
        HNDebug.Log("Can not resolve SSOSignUpResponseMessage.Result_code: " + msg.Result_code);
        break;
    }

    if (TutorialUtils.CurrentFixedStep == Convert.ToInt32(TutorialUtils.TUTORIAL_FIXED_STEPS.PRESS_START))
	  {
      LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE._5_LOGIN_INFO, msg.Result_code == SIGN_UP_CODE.SUCCESS? LogSystem.TUTORIAL_ACTION._14_LOGIN_SUCCEED: LogSystem.TUTORIAL_ACTION._15_LOGIN_FAILED, LogSystem.TUTORIAL_CLICK_TYPE._1_DOWN);
      LogSystem.LogOpenClientStage(LogSystem.OPEN_CLIENT_STAGE._0_UI, LogSystem.OPEN_CLIENT_SUB_STAGE._12_START);
	  }
    return true;
  }

  /// <summary>
  /// On success the record scene opens with a situation that makes handlerAfterSSORecord commit the
  /// new session id and reconnect. When the server asks for it, the player is asked to confirm the
  /// replacement; any other code reverts the pending login data and reopens this scene.
  /// </summary>
  public bool OnReplaceSSOAccountResponseMessage(ReplaceSSOAccountResponseMessage msg)
  {
    HNDebug.Log("==========OnReplaceSSOAccountResponseMessage==========" + msg.Result_code);
    if (msg.Result_code == REPLACE_SSOACCOUNT_CODE.SUCCESS)
    {
      IncreaseProgressBar(LoadingProgressBar.STEPS.GET_MY_INFO);
      CleanSSOScene();
      // The sign-in with the new session follows the reconnect (HandleNormalSession).
      situation = AccountUtils.SITUATION.DEVELOPING_REPLACE_SESSION_ID_RECONNECT_TO_NETWORK;
      needSSORecordScene = true;
      SSORecordSceneShowing = true;
      EnableLoadingAvatar(false);
      SSOSignUpRecordScene.Open(this);
    }
    else if (msg.Result_code == REPLACE_SSOACCOUNT_CODE.ASK_REPLACE_SESSION_ID_INFO)
    {
      Unblock();
      ShowAskReplaceSSOAccountAlert();
    }
    else
    {
      Unblock();
      AlertDialogModule.Alert(HNStrings.Get(HNString.ALERT_ERROR_TITLE), msg.Desc, 
                              HNStrings.Get(HNString.OK), null, null);
      UpdateSSOLoginData(true, true);
      Open(situation);
    }
    return true;
  }

  /// <summary>
  /// Only the full update or the two pre-saloon labels count; others are ignored. Returns at once
  /// if this component has been destroyed, since Unity makes destroyed objects compare equal to
  /// null. Completion marks the update done, which frees CouldLoadSaloon, and preloads the default
  /// avatar elements.
  /// </summary>
  public void RequestedUpdateWasDone(string resName, bool success)
  {
    HNDebug.Log("[AccountManageScene] RequestedUpdateWasDone: " + resName);
    if (this == null)
    {
      return;
    }
    if (resName != "all" &&
        resName != HNResourceDelegate.LABEL_BEFORE_SALOON &&
        resName != HNResourceDelegate.LABEL_BEFORE_SALOON_TUTORIAL)
    {
      return;
    }

    resourceUpdateDone = true;
    PreloadAssetsBeforeSaloon();
    IncreaseProgressBar(LoadingProgressBar.STEPS.UPDATE_CONTENT);

    if (TutorialUtils.CurrentFixedStep == Convert.ToInt32(TutorialUtils.TUTORIAL_FIXED_STEPS.PRESS_START))
	  {
		  LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE._10_UPDATE_CONTENT_FINISH, LogSystem.TUTORIAL_ACTION._17_UPDATE_CONTENT_SUCCEED, LogSystem.TUTORIAL_CLICK_TYPE._1_DOWN);
	  }
  }

  /// <summary>
  /// Lets SwitchToComicOrSaloonScene run again after a comic finishes.
  /// </summary>
  public void OnComicDidFinished(string lastPageName)
  {
    switchingScene = false;
  }

  /// <summary>
  /// Status code 1 is the only accepted success; any other status unblocks and shows its message.
  /// On success the new session is stored as anonymous and saved before SendSSOSignUpMessage reads
  /// it back from PlayerPrefs.
  /// </summary>
  public void OnAnonymousSessionsCompleted(UserInfoResponse response)
  {
    if (response.Status.status_code != 1)
    {
      Unblock();
      ShowErrorAlert(response.Status);
      return;
    }
    PlayerPrefs.SetString(PlayerPrefsCache.ACCOUNT_SESSION_ID, response.Context.session_id);
    PlayerPrefs.SetInt(PlayerPrefsCache.ACCOUNT_SESSION_IS_ANON, 1);
    PlayerPrefs.Save();
    if (UserContext.instance!=null)
      UserContext.instance.accountSessionIsAnonymous = true;

    SendSSOSignUpMessage();
  }

  private void ShowErrorAlert(StatusInfo status)
  {
    AlertDialogModule.Alert(HNStrings.Get(HNString.ALERT_ERROR_TITLE), status.message, null,
                            HNStrings.Get(HNString.OK), ErrorAlertCallback);
    
  }

  /// <summary>
  /// Re-enables the login selection so the player can choose again.
  /// </summary>
  public void ErrorAlertCallback(string buttonIdentifier, string inputText, object context)
  {
    if(ssoLoginSelectScene)
      ssoLoginSelectScene.Enable = true;
  }

  private void ShowAskReplaceSSOAccountAlert()
  {
    AlertDialogModule.Alert(HNStrings.Get("WARNING"), HNStrings.Get(HNString.REPLACE_DATE_ASK), 
                            HNStrings.Get(HNString.NO), HNStrings.Get(HNString.YES), ReplaceSSOAccountCallback);
  }

  /// <summary>
  /// The clicked button is compared with the localized YES text. YES promotes the new session id,
  /// keeping Facebook data, and reconnects in the replacement sign-in situation; any other choice
  /// restores the anonymous flag, reverts the pending login data and reopens this scene.
  /// </summary>
  private void ReplaceSSOAccountCallback(string identifier, string inputText, object context)
  {
    HNFacebookConnectorBase.didFinishFacebookLogin = false;
    if (identifier == HNStrings.Get(HNString.YES))
    {
      UpdateSSOLoginData(false,false);
      situation = AccountUtils.SITUATION.DEVELOPING_REPLACE_SESSION_ID_SSO_SIGNIN;
      AppController.instance.ReconnectToServer();
    }
    else
    {
      HNDebug.Log("[AccountManageScene] ReplaceSSOAccountCallback cancel");
      PlayerPrefs.SetInt(PlayerPrefsCache.ACCOUNT_SESSION_IS_ANON, 1); //save it back. Otherwise will affect relogin logic
      PlayerPrefs.Save();
      UpdateSSOLoginData(true, true);
      Open(situation);
    }
  }

  /// <summary>
  /// Reads the flags from the alert context set in OnSignInFaild and OnSSOSignUpResponseMessage: a
  /// sign-in error either reconnects or resends sign-in, and a sign-up error resends sign-up.
  /// needsReconnect is optional and counts as false when absent.
  /// </summary>
  private void RetryOnServerError(string identifier, string inputText, object context)
  {
    Hashtable hash = context as Hashtable;

    bool isSignInError = (bool) hash["isSignInError"];
    if(isSignInError) 
    {
      bool needsReconnect = hash.ContainsKey("needsReconnect") && (bool)hash["needsReconnect"];
      if(needsReconnect)
      {
        SocketsManager.instance.ReconnectToServer ();
      }
      else
      {
        SendSSOSignInMessage();    
      }
    }
    else
    {
      SendSSOSignUpMessage();
    }
  }

  /// <summary>
  /// Started on every frame, and most runs end at once. It proceeds only with no comic open, the
  /// saloon loadable and no earlier run in progress, then advances the progress bar, waits for its
  /// remaining time, lights all bullets, waits one more frame and requests the next level.
  /// </summary>
  IEnumerator SwitchToComicOrSaloonScene()
  {
    if(ComicScene.instance != null)
      yield break;

    if (!CouldLoadSaloon())
	  {
	    yield break;
 	  }

    if (switchingScene)
    {
      yield break;
    }

    switchingScene = true;

    IncreaseProgressBar(LoadingProgressBar.STEPS.PLAYER_SETTINGS);

    yield return new WaitForSeconds(TimeLeftToEndProgressBar());

    (viewController as SplashPageController).EnableAllBullets(true);

    yield return 0;

    StartLoadNextLevel();
  }

  /// <summary>
  /// Always unblocks first. Returns true and re-enables the top scene only when it is the email
  /// login or login selection page; otherwise false, including when there is no current scene.
  /// </summary>
  private bool EnableCurrentSSOScene()
  {
    Unblock();

    HNScene scene = HNSceneManager.instance.currentScene;
    if (scene == null)
    {
      return false;
    }

    if (scene.GetType() == typeof(SSOEmailLoginScene) || scene.GetType() == typeof(SSOLoginSelectScene))
    {
      (scene as HNNGUIScene).Enable = true;
      return true;
    }
    return false;
  }

  /// <summary>
  /// Does nothing unless an SSO page is on top. Pops every tracked login selection scene, empties
  /// the shared list, and when the top page was the email login pops that too, then unblocks.
  /// </summary>
  private void CleanSSOScene()
  {
    HNScene scene = HNSceneManager.instance.currentScene;
    if (scene.GetType() != typeof(SSOEmailLoginScene) && scene.GetType() != typeof(SSOLoginSelectScene))
    {
      return;
    }

    foreach(SSOLoginSelectScene sceneToRemove in SSOLoginSelectScene.ssoLoginSelectScenes)
    {
      HNSceneManager.instance.PopScene(sceneToRemove);
    }
    SSOLoginSelectScene.ssoLoginSelectScenes.Clear();
    if (scene.GetType() != typeof(SSOLoginSelectScene))
    {
      HNSceneManager.instance.PopScene(scene);
    }
    Unblock();
  }

  private bool IsTopScene()
  {
    HNScene scene = HNSceneManager.instance.currentScene;
    return (scene.GetType() == typeof(AccountManageScene));
  }

  /// <summary>
  /// A null registration is ignored, and an element already in the list is not added twice.
  /// </summary>
  private void RegisterAvatarElement(string elementName)
  {
    AvatarElement element = AvatarAssetManager.Instance.RegisterElement(elementName);
    if (element == null)
    {
      return;
    }

    if (!preloadAvatarElements.Contains(element))
    {
      preloadAvatarElements.Add(element);
    }
  }

  /// <summary>
  /// Registers the default boy, girl and wildcat dressing so those elements can load before the
  /// saloon; non-string values in the dressing tables are skipped by OfType.
  /// </summary>
  private void PreloadAssetsBeforeSaloon()
  {
    List<string> registerElements = new List<string>();
    // Register elements for empty avatar
    Hashtable defaultBoys  = GameUtils.GetDefaultDressing(false);
    Hashtable defaultGirls = GameUtils.GetDefaultDressing(true);
    Hashtable defaultWildcats = GameUtils.GetWildcatDressing();
    registerElements.AddRange(defaultBoys.Values.OfType<string>().ToList());
    registerElements.AddRange(defaultGirls.Values.OfType<string>().ToList());
    registerElements.AddRange(defaultWildcats.Values.OfType<string>().ToList());

    for (int i = 0; i < registerElements.Count; i++)
    {
      RegisterAvatarElement(registerElements[i]);
    }
  }

  /// <summary>
  /// Runs once, when the resource manager is enabled and ready: it marks the update as started and
  /// at once reports the full update as done through RequestedUpdateWasDone.
  /// </summary>
  private void UpdateBeforeSaloonResource()
  {
    if (!resourceUpdateStarted && Settings.isResourceManagerEnabled && ResourceManager.readyToDownload)
    {
      resourceUpdateStarted = true;
      RequestedUpdateWasDone("all", true);

    }
  }

  /// <summary>
  /// Loading waits while a content update runs or a scene transition is animating, and is allowed
  /// only in the DO_LOGIN_IN and POST_REPLACE_ACCOUNT situations.
  /// </summary>
  private bool CouldLoadSaloon()
  {
    if (resourceUpdateStarted && !resourceUpdateDone)
    {
      return false;
    }

    // check if scene is in transation
    if (HNSceneManager.instance.animatedScene != null)
    {
      return false;
    }

    if (situation == AccountUtils.SITUATION.DO_LOGIN_IN)
    {
      return true;
    }
    if (situation == AccountUtils.SITUATION.POST_REPLACE_ACCOUNT)
    {
      return true;
    }

    return false;

  }

  /// <summary>
  /// Picks nextLevelName and sets loadNextLevelAsync, which Update consumes. A pending notification
  /// decides first: a saloon or missing target opens the saloon with the notification's page and
  /// data, a store target passes its item link on, and other targets are used as extracted. Without
  /// a notification a casino last level leads to the casino lobby, otherwise to the saloon.
  /// </summary>
  private void StartLoadNextLevel()
  {
    HNDebug.Log("[AccountManageScene] StartLoadNextLevel");
    // Clearing the key here means a later OnSignInSuccessful will not reopen the login selection.
    if (PlayerPrefs.HasKey(PlayerPrefsCache.SSO_LOGIN_AFTER_GENDER_PICKING))
    {
      PlayerPrefs.DeleteKey(PlayerPrefsCache.SSO_LOGIN_AFTER_GENDER_PICKING);
    }
    
    Hashtable notification = HNToolsController.NotificationData;  //check if APNS hints us to go to StoreScene
    if (notification != null) {
      string optionalDefaultPageName = null;
      APNS_TYPE notificationType;
      NotificationHandler.ExtractNavigationParameters(notification, out notificationType, out nextLevelName, out optionalDefaultPageName);
      LogSystem.LogClickedNotification(notificationType);
      if (nextLevelName == GameUtils.SALOON_LEVEL_NAME || nextLevelName == null) {  // May be old version, APNS only works with versions that have the GM feature. 
        nextLevelName = GameUtils.SALOON_LEVEL_NAME;
        SaloonScene.defaultOpenGUIPageName = optionalDefaultPageName;
        SaloonScene.defaultOpenGUIPageData = notification;
      }
      else if (nextLevelName == GameUtils.STORE_LEVEL_NAME) {
        StoreScene.storeItemLink = optionalDefaultPageName;
      }
    }
    else if (CASScenes.IsCasinoLevel(AppController.instance.lastLevel))
    {
      nextLevelName = GameUtils.CASLOBBY_LEVEL_NAME;
    }
    else
    {
      nextLevelName = GameUtils.SALOON_LEVEL_NAME;
    }
    loadNextLevelAsync = true;
  }

  /// <summary>
  /// Shows or hides the loading character and its camera together.
  /// </summary>
  private void EnableLoadingAvatar(bool enable)
  {
    LoadingCharacter.SetActive(enable);
    LoadingCharacterCameral.enabled = enable;
   }

  /// <summary>
  /// Opens the login selection: choose-your-adventure for pre-play and post-play, welcome-back
  /// otherwise. At app start with skipSSOPageAtStart set, LoginSSOLater runs instead and no page
  /// opens. isAtAppStart is cleared either way, so the skip applies only once.
  /// </summary>
  private void ShowSSOLoginSelectScene()
  {
    AccountUtils.SSO_SCENE ssoSceneToShow = AccountUtils.SSO_SCENE.WELCOME_BACK;

    if (situation == AccountUtils.SITUATION.PRE_PLAY || situation == AccountUtils.SITUATION.POST_PLAY)
    {
      ssoSceneToShow = AccountUtils.SSO_SCENE.CHOOSE_YOUR_ADVENTURE;
    }

    if (isAtAppStart && AppController.instance != null && AppController.instance.GetBoolConfig("skipSSOPageAtStart")) {
      LoginSSOLater();
      if(UserContext.instance!=null)UserContext.instance.saveCharacterInfo = null;  //Editor may have set saveCharacterInfo when loading WildcatScene, this property is used to follow previously saved character. See WTrophyDetailPopup.ReloadAvatarAndRecreateCharacter()
    } else {
      ssoLoginSelectScene = SSOLoginSelectScene.Open(ssoSceneToShow, false, this);
    }
    isAtAppStart = false;
  }

  /// <summary>
  /// Blocks input and requests an anonymous session; OnAnonymousSessionsCompleted continues with
  /// sign-up.
  /// </summary>
  private void CreateAnonymousSession()
  {
    HNDebug.Log("[AccountManageScene] CreateAnonymousSession");
    Block();

    if (TutorialUtils.CurrentFixedStep==Convert.ToInt32(TutorialUtils.TUTORIAL_FIXED_STEPS.PRESS_START) || TutorialUtils.CurrentFixedStep == Convert.ToInt32(TutorialUtils.TUTORIAL_FIXED_STEPS.CONTINUE_TUTORIAL))
    {
      LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE._1_GET_SESSION, LogSystem.TUTORIAL_ACTION._2_NO_SSO_ACCOUNT, LogSystem.TUTORIAL_CLICK_TYPE._7_NONE);//Anonymous session only enters start but not quick start
    }

    HappyUserServiceController.instance.AnonymousSession(OnAnonymousSessionsCompleted);
  }

  /// <summary>
  /// With revert false the pending login is committed: sign out, copy NEW_ACCOUNT_SESSION_ID into
  /// ACCOUNT_SESSION_ID and mark the session non-anonymous. The pending id is deleted in both
  /// cases, after the copy. With revert true the stored normal email and Facebook data are dropped
  /// instead.
  /// </summary>
  private void UpdateSSOLoginData(bool revert, bool clearFBData = true)
  {
    HNDebug.Log("[UpdateSSOLoginData] revert:" + revert + " clearFBData:  " + clearFBData);
    if(! revert)
    {
      AccountUtils.SignOut(clearFBData);

      PlayerPrefs.SetString("ACCOUNT_SESSION_ID", PlayerPrefs.GetString("NEW_ACCOUNT_SESSION_ID"));
      if (PlayerPrefs.HasKey("SSO_LOGIN_AFTER_GENDER_PICKING"))
      {
        PlayerPrefs.DeleteKey("SSO_LOGIN_AFTER_GENDER_PICKING");
      }
      if(UserContext.instance !=null)
        UserContext.instance.accountSessionIsAnonymous = false;

    }
    PlayerPrefs.DeleteKey("NEW_ACCOUNT_SESSION_ID");
    if (revert)
    {
      PlayerPrefs.DeleteKey("NORMAL_EMAIL");
      AccountUtils.ClearFacebookData();
    }
    PlayerPrefs.Save();
  }

  /// <summary>
  /// Without a stored session id nothing is sent and input is not blocked; otherwise input is
  /// blocked before the request goes out.
  /// </summary>
  private void SendSSOSignInMessage()
  {
    HNDebug.Log("[AccountManageScene] SendSSOSignInMessage");
    string sessionID = PlayerPrefs.GetString(PlayerPrefsCache.ACCOUNT_SESSION_ID, string.Empty);
    if (string.IsNullOrEmpty(sessionID))
    {
      HNDebug.Log("error");
      return;    
    }
    Block();

    if (TutorialUtils.CurrentFixedStep==Convert.ToInt32(TutorialUtils.TUTORIAL_FIXED_STEPS.PRESS_START)) {
      LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE._6_READY_TO_LOGIN, LogSystem.TUTORIAL_ACTION._13_FIRST_LOGIN, LogSystem.TUTORIAL_CLICK_TYPE._1_DOWN);
    }

    HNMessageHandler.instance.SendSSOSignInMessage(sessionID);
  }

  /// <summary>
  /// Uses the same session check as sign-in and sends sign-up with an empty second argument.
  /// </summary>
  private void SendSSOSignUpMessage()
  {
    string sessionID = PlayerPrefs.GetString(PlayerPrefsCache.ACCOUNT_SESSION_ID, string.Empty);
    if (string.IsNullOrEmpty(sessionID)) 
    {
      HNDebug.Log("error");
      return;  
    }
    Block();
    
    if (TutorialUtils.CurrentFixedStep==Convert.ToInt32(TutorialUtils.TUTORIAL_FIXED_STEPS.PRESS_START)) {
      LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE._5_LOGIN_INFO, LogSystem.TUTORIAL_ACTION._13_FIRST_LOGIN, LogSystem.TUTORIAL_CLICK_TYPE._1_DOWN);
    }

    HNMessageHandler.instance.SendSSOSignUpMessage(sessionID, string.Empty);
  }

  /// <summary>
  /// Lights the bullets for the step; when GET_MY_INFO arrives while a content update runs, the
  /// text switches to the updating message.
  /// </summary>
  private void IncreaseProgressBar(LoadingProgressBar.STEPS step)
  {
    (viewController as SplashPageController).EnableBulletsForStep(step);
    if (resourceUpdateStarted && !resourceUpdateDone && step == LoadingProgressBar.STEPS.GET_MY_INFO)
    {
      (viewController as SplashPageController).SetUpdatingContentText();
    }
  }

  /// <summary>
  /// Self-rescheduling poll that updates the bullets from the pre-saloon finished ratio and calls
  /// itself again after 2 seconds while the update runs; OnDestroy cancels it.
  /// </summary>
  private void CheckUpdatingProgress()
  {
    float ratio = ResourceManager.GetFinishedResourcesRatio(HNResourceDelegate.LABEL_BEFORE_SALOON);
    (viewController as SplashPageController).EnableBulletsForStep(LoadingProgressBar.STEPS.UPDATING_CONTENT, ratio);

    if (resourceUpdateStarted && !resourceUpdateDone)
    {
      Invoke("CheckUpdatingProgress",2.0f);
    }
  }

  private float TimeLeftToEndProgressBar()
  {
    return (viewController as SplashPageController).TimeLeft();
  }

  /// <summary>
  /// Skips blocking while this scene itself is on top.
  /// </summary>
  public override void Block()
  {
    if(IsTopScene())
      return;
    base.Block();
  }

  private static void OnGUILoaded(AssetBundle ab)
  {
    HNSceneManager.instance.LoadLevel("AccountManageScene");
  }

  /// <summary>
  /// Stores the situation in the static field, then loads the SSO GUI bundle; its callback loads
  /// the AccountManageScene level, whose Start reads that situation.
  /// </summary>
  public static void Open(AccountUtils.SITUATION situation)
  {
    AccountManageScene.situation = situation;
    WWWResourceManager.Instance().LoadNGUIResources("SSOGui", OnGUILoaded);
  }
}
