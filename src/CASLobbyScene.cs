/*
 * Runs the casino lobby. On start it sends join and chip-pack requests and blocks input until the
 * join response, which sets chips and tutorial state and shows either the tutorial or the
 * quick-match button. Quick matching is a loop: each server reply while matching schedules the
 * next request after the server's wait time, until a table is assigned or matching stops. A table
 * assignment stores room, table and opponent in CASMainGameScene's static fields, then loads the
 * main game once the opponent avatar is ready. A detail tab is created on first appearance, and
 * its callbacks are set only while the scene is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CASLobbyScene : HNNGUIScene {
  private CASLobbySceneViewController _viewController;

  /// <summary>
  /// Clears the view controller's active button and passes the same value to the detail tab when
  /// there is one.
  /// </summary>
  public override bool Enable {
    get { return base.Enable; }
    set {
      viewController.activeButton = null;
      base.Enable = value;

      if (myDetailTab != null) {
        myDetailTab.Enable = value;
      }
    }
  }

  private BJGameType gameType = BJGameType.NORMAL;
  private bool isQuickMatching = false;
  // Indicate the times that quick matching has failed.
  private short quickMatchFailedTime = 0;
  private CASMyDetailTab myDetailTab = null;

  void OnEnable() {
    Messenger.AddListener(MessengerEventType.SKIP_CASINO_TUTORIAL_MESSAGE, SkipTutorial);
  }

  void OnDisable() {
    Messenger.RemoveListener(MessengerEventType.SKIP_CASINO_TUTORIAL_MESSAGE, SkipTutorial);
  }

  public override void Start() {
    // Paired with UnmarkBusy in OnDestroy.
    HNPlayerStateManager.MarkBusy();
    SaloonScene.needPlayGuitarSound = true;
    isQuickMatching = false;
    _viewController = viewController as CASLobbySceneViewController;

    SendJoinMessage();
    SendChipPacksRequestMessage();
    // Input stays blocked until OnBJJoinResponseMessage ends with Unblock, and the back button is
    // enabled even while blocked.
    Block();
  }

  public override void Block() {
    _viewController.ShouldResponse = false;
    _viewController.EnableBackButton();

    if (myDetailTab != null) {
      myDetailTab.viewController.ShouldResponse = false;
    }
  }

  public override void Unblock() {
    _viewController.ShouldResponse = true;

    if (myDetailTab != null) {
      myDetailTab.viewController.ShouldResponse = true;
    }
  }

  public override void SceneWillAppear() {
    base.SceneWillAppear();

    // The tab is built once and kept across appearances; later appearances only refresh it.
    if (myDetailTab == null) {
      myDetailTab = CASMyDetailTab.Open();
      myDetailTab.ShowGetMoreChipsButton(true);
      // The background fills what the detail tab, made here after Start, leaves.
      _viewController.UpdateBackgroundScale(myDetailTab.GetViewHeight());
    }

    myDetailTab.Refresh();
  }

  public override void SceneDidAppear() {
    base.SceneDidAppear();
    // The callbacks are set while the scene is visible and cleared on disappear or unload, so the
    // tab's buttons act on this lobby only while it is shown.
    RegisterMyDetailTabCallbacks();
  }

  public override void SceneWillDisappear() {
    base.SceneWillDisappear();
    UnRegisterMyDetailTabCallbacks();
  }

  public override void OnLevelWillUnload() {
    base.OnLevelWillUnload();
    UnRegisterMyDetailTabCallbacks();
  }

  void OnDestroy() {
    if (myDetailTab != null) {
      Object.Destroy(myDetailTab);
    }
    HNPlayerStateManager.UnmarkBusy();
  }

  private void RegisterMyDetailTabCallbacks() {
    if (myDetailTab != null) {
      myDetailTab.Enable = true;
      myDetailTab.OnGetMoreWampum = OnGetMoreWampum;
      myDetailTab.OnGetMoreChips = OnGetMoreChips;
    }
  }

  private void UnRegisterMyDetailTabCallbacks() {
    if (myDetailTab != null) {
      myDetailTab.Enable = false;
      myDetailTab.OnGetMoreWampum = null;
      myDetailTab.OnGetMoreChips = null;
    }
  }

  /// <summary>
  /// Dismissing the no-table dialog ends the quick-match state and resets the button label without
  /// sending a cancel message.
  /// </summary>
  private void ConfirmNoQuickMatchableTableButtonClicked(string buttonIdentifier, string inputText, object context) {
    isQuickMatching = false;
    _viewController.UpdateQuickMatchButtonLabel(isQuickMatching);
  }

  private void ConfirmBuyChipsButtonClicked(string buttonIdentifier, string inputText, object context) {
    if (buttonIdentifier == HNStrings.Get("NO")) {
      return;
    } else if (buttonIdentifier == HNStrings.Get("YES")) {
      OnGetMoreChips();
    }
  }

  /// <summary>
  /// Collecting the bonus unblocks input, highlights quick match and refreshes the tab, which now
  /// shows the full chip count.
  /// </summary>
  private void ConfirmBonusButtonClicked(string buttonIdentifier, string inputText, object context) {
    Unblock();
    _viewController.HighlightQuickMatchButton();

    if (myDetailTab != null) {
      myDetailTab.Refresh();
    }
  }

  private void SendJoinMessage() {
    var msg = new BJJoinMessage();
    msg.GameType = gameType;
    // The origin is chosen from the last loaded level, and any other level leaves FromWhere at its
    // default.
    if (AppController.instance.lastLevel == "SaloonScene") {
      msg.FromWhere = BJFromWhere.FIRST_TIME;
    } else if (AppController.instance.lastLevel == "AccountManageScene") {
      msg.FromWhere = BJFromWhere.FROM_ACCOUNT;
    } else if (AppController.instance.lastLevel == "CASFAQScene") {
      msg.FromWhere = BJFromWhere.FROM_RULE;
    } else if (AppController.instance.lastLevel == "CASMainGame") {
      msg.FromWhere = BJFromWhere.FROM_GAME;
    }

    SocketsManager.instance.Send(msg);
  }

  private void SendChipPacksRequestMessage() {
    var msg = new BJListChipPacksMessage();
    SocketsManager.instance.Send(msg);
  }

  private void SendQuickMatchMessage() {
    var msg = new BJQuickMatchMessage();
    msg.Match = true;
    // Each request carries the number of replies received so far in this quick-match session.
    msg.Failed_time = quickMatchFailedTime;
    SocketsManager.instance.Send(msg);
  }

  private void SendCancelQuickMatchMessage() {
    var msg = new BJQuickMatchMessage();
    msg.Match = false;
    SocketsManager.instance.Send(msg);
  }

  /// <summary>
  /// Replaces any earlier opponent avatar and waits frame by frame until the new one can animate.
  /// It then keeps the avatar alive across the level load and tags it before loading the main game.
  /// </summary>
  private IEnumerator LoadMainGameCo(string clothes) {
    if (CASMainGameScene.opponentObj != null) {
      CASMainGameScene.opponentObj.DestroyAvatar();
      Object.Destroy(CASMainGameScene.opponentObj);
      CASMainGameScene.opponentObj = null;
    }
    CASMainGameScene.opponentObj = CASPlayer.CreatePlayer(clothes, null, string.Empty);

    while(!CASMainGameScene.opponentObj.canPlayAnimation){
      yield return null;
    }

    DontDestroyOnLoad(CASMainGameScene.opponentObj.gameObject);
    CASMainGameScene.opponentObj.gameObject.tag = "MultiSceneAvatar";
    HNSceneManager.instance.LoadLevel("CASMainGame");
  }

  /// <summary>
  /// Stops any scheduled resend as well as telling the server, so no request goes out after
  /// cancelling.
  /// </summary>
  private void CancelQuickMatch() {
    isQuickMatching = false;
    CancelInvoke("SendQuickMatchMessage");
    SendCancelQuickMatchMessage();
    _viewController.UpdateQuickMatchButtonLabel(isQuickMatching);
  }

  private void SkipTutorial() {
    var tutorialSkip = new BJFinishTutorialLevelMessage();
    tutorialSkip.Level = BJTutorialLevel.GAME;
    SocketsManager.instance.Send(tutorialSkip);
    OnBack();
  }

  public void OnBJJoinResponseMessage(BJJoinResponseMessage msg) {
    CASUserContext.chips = msg.Chips;
    CASUserContext.tutorialLevel = msg.TutorialLevel;
    Messenger.Broadcast<int>(MessengerEventType.CURRENT_CASINO_TUTORIAL_LEVEL_MESSAGE,
        (int)CASUserContext.tutorialLevel);
    
    var settings = MiniJSON.JsonDecodeFromBinary(msg.ServerSettings) as Hashtable;

    if (settings.ContainsKey("updateDurationItemInterval")) {
      CASUserContext.updateDurationItemInterval =
          System.Convert.ToInt32(settings["updateDurationItemInterval"]);
    }

    if (CASUserContext.tutorialLevel != BJTutorialLevel.GAME) {
      _viewController.ShowTutorialButton();
      _viewController.HighlightTutorialButton();
      if (myDetailTab != null) {
        myDetailTab.Refresh();
      }
    } else {
      // The bonus path runs when the first-play key exists. The key is deleted and saved here, so
      // the path runs only once per key.
      if (PlayerPrefs.HasKey(CASSettings.PlayerFirstTimePlayKey)) {
        if (settings.ContainsKey("tutorialBonus")) {
          CASUserContext.tutorialBonus =
              System.Convert.ToInt32(settings["tutorialBonus"]);
        }

        PlayerPrefs.DeleteKey(CASSettings.PlayerFirstTimePlayKey);
        PlayerPrefs.Save();
        _viewController.ShowQuickMatchButton();

        if (CASUserContext.tutorialBonus > 0) {
          // This value appears in the dialog text when the server settings give no minimumBuyIn.
          int minimumBuyIn = 200;
          if (settings.ContainsKey("minimumBuyIn")) {
            minimumBuyIn = System.Convert.ToInt32(settings["minimumBuyIn"]);
          }

          // Chips are lowered by the bonus only for the tab refresh behind the dialog, then
          // restored. Example: 1200 chips with a 200 bonus show 1000, and collecting the bonus
          // refreshes the tab to 1200.
          long actualMoney = CASUserContext.chips;
          CASUserContext.chips = actualMoney - CASUserContext.tutorialBonus;
          string text = string.Format(HNStrings.Get("CASINO_BONUS_CHIPS_DIALOG_TEXT"),
                CASUserContext.tutorialBonus, minimumBuyIn);
          AlertDialogModule.Alert(null, text, HNStrings.Get("CASINO_COLLECT"),
                                  null, ConfirmBonusButtonClicked, this);
          if (myDetailTab != null) {
            myDetailTab.Refresh();
          }
          CASUserContext.chips = actualMoney;
        } else {
          CASDebug.LogError("No tutorial bonus information found!");
        }
      } else {
        _viewController.ShowQuickMatchButton();
        if (myDetailTab != null) {
          myDetailTab.Refresh();
        }
      }
    }

    Unblock();
  }

  public void OnBJListChipPacksResponseMessage(BJListChipPacksResponseMessage msg) {
    CASUserContext.chipPacks = msg.Packs;
  }

  /// <summary>
  /// Replies that arrive after cancelling are ignored. Each reply counts as a failed try, and a
  /// wait of 0 or more schedules the next request after that many seconds. A negative wait ends the
  /// loop while isQuickMatching stays true.
  /// </summary>
  public void OnBJQuickMatchResponseMessage(BJQuickMatchResponseMessage msg) {
    if (!isQuickMatching) {
      return;
    }

    ++quickMatchFailedTime;

    if (msg.Wait_time_seconds >= 0) {
      Invoke("SendQuickMatchMessage", msg.Wait_time_seconds);
    }
  }

  public void OnBJChallengeTableResponseMessage(BJChallengeTableResponseMessage msg) {
    AlertDialogModule.OnCancelButton();
    // Input is turned off and the match details are stored in CASMainGameScene's static fields
    // before the avatar coroutine starts.
    viewController.ShouldResponse = false;
    CASMainGameScene.gameType = gameType;
    CASMainGameScene.roomId = msg.RoomId;
    CASMainGameScene.tableInfo = msg.Table;
    CASMainGameScene.opponent = msg.Opponent;

    StartCoroutine(LoadMainGameCo(msg.Opponent.Clothes));
  }

  public void OnBJErrorMessage(BJErrorMessage msg) {
    CASDebug.LogError("Received error msg: " + msg);
    // The no-table dialog appears only while quick matching and only when this lobby is the
    // current scene.
    if (msg.Error == BJError.NO_QUICK_MATCHABLE_TABLE && isQuickMatching && HNSceneManager.instance.currentScene
    	&& HNSceneManager.instance.currentScene.GetType() == typeof(CASLobbyScene)) {
    	          string text = HNStrings.Get("CASINO_NO_QM_TABLES_DIALOG_TEXT");
            AlertDialogModule.Alert(string.Empty, text, null,
                                    HNStrings.Get("OK"),
                                    ConfirmNoQuickMatchableTableButtonClicked, 
                                    this);
    }
  }

  private void OnGetMoreWampum() {
    if (AlertDialogModule.Alerting) {
      return;
    }

    if (isQuickMatching) {
      CancelQuickMatch();
    }
    PurchaseScene.Open(CASUserContext.wampum == 0);
  }

  public void OnGetMoreChips() {
    if (AlertDialogModule.Alerting) {
      return;
    }

    if (isQuickMatching) {
      CancelQuickMatch();
    }

    CASBuyChipsScene.Open();


  }

  public void OnHelp() {
    if (AlertDialogModule.Alerting) {
      return;
    }
    
    if (isQuickMatching) {
      SendCancelQuickMatchMessage();
    }
    
    CASFAQScene.Open();
  }

  public void OnQuickMatch() {
    // A pending tutorial sends the player to the tutorial game instead of matching, and presses
    // made while already matching do nothing.
    if (CASBJPokerTutorialLevel.NeedShowTutorial()) {
      OnTutorial();
      return;
    }

    if (isQuickMatching) {
      return;
    }

    quickMatchFailedTime = 0;
    
    isQuickMatching = true;
    SendQuickMatchMessage();
    
    _viewController.UpdateQuickMatchButtonLabel(isQuickMatching);
  }

  private void OnTutorial() {
    // The tutorial game loads with NPC clothes for the opponent, and no room id is set here.
    viewController.ShouldResponse = false;
    CASMainGameScene.gameType = gameType;
    StartCoroutine(LoadMainGameCo(CASSettings.GetNPCClothes()));
  }

  public void OnSearching() {
    if (isQuickMatching) {
      CancelQuickMatch();
    }

    if (IsInvoking("SendQuickMatchMessage")) {
      CancelInvoke("SendQuickMatchMessage");
    }
  }

  /// <summary>
  /// Leaves the casino: it tells the server, loads the saloon level and unloads the CasinoGui
  /// bundle.
  /// </summary>
  public void OnBack() {
    BJLeaveMessage msg = new BJLeaveMessage();
    SocketsManager.instance.Send(msg);
    HNSceneManager.instance.LoadLevel("SaloonScene");
    WWWResourceManager.Instance().UnloadUI("CasinoGui");
  }

  void OnApplicationPause(bool paused) {
    // On resume with the socket disconnected, any open dialog is closed.
    if (!paused && !SocketsManager.instance.IsConnected()
          && AlertDialogModule.CurrentDialog != null) {
        AlertDialogModule.CurrentDialog.PopOff();
    }
  }

  private static void OnGUILoaded(AssetBundle ab) {
    var obj = Instantiate(WWWResourceManager.Instance().GetNGUIPrefab(
        "CasinoGui", "CASLobbyScene")) as GameObject;
    CASLobbyScene scene = obj.GetComponent<CASLobbyScene>();
    HNSceneManager.instance.PushScene(scene,HNSceneManager.SCENE_TRANSITION.LEFT_RIGHT);

  }

  /// <summary>
  /// Loads the CasinoGui bundle, after which OnGUILoaded instantiates the lobby prefab and pushes
  /// it with a left-right transition.
  /// </summary>
  public static void Open() {
    WWWResourceManager.Instance().LoadNGUIResources(
        "CasinoGui", OnGUILoaded);
  }
}
