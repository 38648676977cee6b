/*
 * Drives the player's own detail screen: profile figures, account-linking buttons and gang
 * actions. Open binds the current user's info and pushes the scene. Each time the scene appears,
 * SceneDidAppear initializes the Facebook wrapper when the connect option applies. It then
 * rebuilds the view through UpdatePlayerInfo, which packs the figures and two visibility flags
 * into a Hashtable for the view controller. Most button handlers disable the scene and open
 * another one. The IAccountEventHandler callbacks finish the Facebook and SSO linking that
 * OnConnectFacebook starts by blocking the scene; most of them unblock it and refresh the data,
 * and some send a linked message to the server.
 */
using UnityEngine;
using System.Collections;

class MyDetailScene : PlayerDetailScene, IAccountEventHandler {

    protected override void Start() {
        base.Start();
    }

    protected override void UpdatePlayerInfo() {
        base.UpdatePlayerInfo();

        // Keys must match what MyDetailSceneViewController.LoadData reads. LoadData unboxes level,
        // reward, gold, wampum and trophyPoints with (int) casts, which throw unless the boxed
        // values are exactly int.
        Hashtable data = new Hashtable() {
            {"name", this.playerInfo.Name},
            {"level", this.playerInfo.Level},
            {"reward", this.playerInfo.Bounty},
            {"gold", this.playerInfo.Money},
            {"wampum", this.playerInfo.Wampum},
            {"ranktitle", this.playerInfo.RankTitle},
            {"ranklevel", this.playerInfo.RankLevel},
            {"trophyPoints", this.playerInfo.Trophy_points},
            {"showSaveCharacter", this.ShowSaveCharacter()},
            {"showConnectFacebook", this.ShowConnectFacebook()},
        };

        this.viewController.LoadData(data);
        (this.viewController as MyDetailSceneViewController).UpdatePlayerAttributes(GetPlayerAttributesData());

    }


    public override void SceneDidAppear()
    {
        base.SceneDidAppear();

        // Init receives this scene, which implements IAccountEventHandler, only when the connect
        // button will be shown.
        if(this.ShowConnectFacebook())
            HNFacebookConnectorWrapper.Init(this);

        // Runs on every appearance, so returning from a pushed scene shows current figures.
        UpdatePlayerInfo();
    }

    private bool ShowSaveCharacter() {
        // True only for an anonymous session with no Facebook access token; LoadData gives this
        // flag priority over the connect flag.
        if (AccountUtils.HaveAnonymousSession() && string.IsNullOrEmpty(HNFacebookConnectorWrapper.GetAccessToken())) {
            return true;
        }
        return false;
    }

    private bool ShowConnectFacebook() {
        // True only when the config flag is on, no Facebook token exists, the SSO session is
        // NORMAL and the account has no Facebook binding; an existing token always hides the
        // button.
        if (AppController.instance.GetBoolConfig("enableLinkFBToExistAccount")) {
            if (!string.IsNullOrEmpty(HNFacebookConnectorWrapper.GetAccessToken()))
            {
                return false;
            }
            else if (AccountUtils.GetSSOSessionStatus() == AccountUtils.SSO_SESSION_STATUS.NORMAL &&
                 !AccountUtils.IsAccountBoundWithFacebook()) {
                return true;
            }
        }

        return false;
    }

    public void OnSocial(GameObject go) {
        // The navigation handlers disable this scene before opening the next one.
        this.Enable = false;
        InviteMenuPage.Open();
    }

    public void OnHelp(GameObject go) {
        this.Enable = false;
        InstructionsScene.Open();
    }

    public void OnViewJournal(GameObject go) {
        this.Enable = false;
        JournalScene.Open();
    }

    public void OnChangeSettings(GameObject go) {
        this.Enable = false;
        MainSettingsScene.Open();
    }

    public void OnSaveCharacter(GameObject go)
    {
        this.Enable = false;
        AccountManageScene.Open (AccountUtils.SITUATION.MYDETAIL_SAVE_CHARACTER);
    }

    public void OnGetMoreWampum(GameObject go) {
        this.Enable = false;
        PurchaseScene.Open(false);
    }

    public void OnTrophy(GameObject go) {
        AlertDialogModule.Alert(
                HNStrings.Get("TROPHYDESC_TITLE"),
                HNStrings.Get("TROPHYDESC_MESSAGE"),
                HNStrings.Get("TROPHYDESC_OK"));
    }

    public void OnGoToHideout(GameObject go) {
        // Before gangs open, a player's gang is a reserved one, shown by the reservation screen.
        if (UserContext.instance.me.IsInAGang && !AppController.instance.GetBoolConfig("enableGang")) {
            GangReservedScene.Open();
            return;
        }
        // When gangs are enabled, coming back from a hideout returns to it instead of pushing a
        // second hideout; otherwise the player's own gang id opens one. A player in no gang gets
        // no action here.
        if (UserContext.instance.me.IsInAGang) {
            var prevScene = HNSceneManager.instance.GetPrevScene();
            // 如果上一個場景是幫派 且 隔壁幫這個 那麼就返回
            if( prevScene != null && prevScene.GetType() == typeof(HideoutScene))
            {
                OnBack(null);
            }
            else
            {
                long gangID = UserContext.instance.me.Gang_info.Id;
                HideoutScene.Open(gangID);
            }
        }
    }

    public void OnCreateAGang(GameObject go) {
        // Before gangs open, a gang's name and tag can be reserved.
        if (!AppController.instance.GetBoolConfig("enableGang")) {
            ReserveGangScene.Open();
            return;
        }
        TGangServerSetting settings = AppController.instance.gangServerSettings;
        int requiredLevel = settings.Create_gang_required_level;
        int playerLevel = UserContext.instance.me.Level;

        // Example: with a required level of 10 and a player level of 8, the alert shows 10 in its
        // text, and YES goes to JoinGangPopupCallback, which offers gang selection instead.
        if (playerLevel < requiredLevel) {
            string description = string.Format(HNStrings.Get("CreateGangLevelNotEnough"), requiredLevel);

            AlertDialogModule.Alert(
                    string.Empty,
                    description,
                    HNStrings.Get ("NO"), 
                    HNStrings.Get ("YES"),
                    JoinGangPopupCallback, this);
            } else {
            CreateGangScene.Open();
        }
    }

    private void JoinGangPopupCallback(string buttonIdentifier, string inputText, object context) {
        // The IsCurrentScene check ignores an answer that arrives after another scene has been
        // pushed; the button is matched by its localized label text.
        if (this.IsCurrentScene() && buttonIdentifier == HNStrings.Get("YES")) {
            SelectGangScene.Open();
        }
    }

    public void OnJoinAGang(GameObject go) {
        SelectGangScene.Open();
    }

    public void OnConnectFacebook(GameObject go)
    {
        // Blocks input until a linking callback or FinishedLaunchFacebook unblocks it.
        this.Block();
        HNFacebookConnectorWrapper.StartLogin();
        HNDebug.LogError("[MyDetailScene] OnConnectFacebook");
    }

    public static MyDetailScene Open(HNSceneManager.SCENE_TRANSITION transition = HNSceneManager.SCENE_TRANSITION.NONE) {
        GameObject prefab =
            (GameObject)GameObject.Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", "MyDetailScene"));
        MyDetailScene controller = prefab.GetComponent<MyDetailScene>();

        // Always shows the signed-in user's own info.
        controller.playerInfo = UserContext.instance.me;

        HNSceneManager.instance.PushScene(controller, transition);

        return controller;
    }

    #region IAccountEventHandler implementation
    public bool OnFBLinkedResponseMessage(FBLinkedResponseMessage msg)
    {
        // The global handler runs first, the view refreshes only on SUCCESS, and the message is
        // always reported as handled.
        HNMessageHandler.instance.OnFBLinkedResponseMessage(msg);
        if(msg.Result_code == FB_LINKED_RESULT_CODE.SUCCESS)
        {
            this.UpdatePlayerInfo();
        }
        return true;
    }

    public void FinishedLaunchFacebook()
    {
        HNDebug.Log ("[MyDetail Scene FinishedLaunchFacebook]");
        // Unblocks only when no Facebook email is stored; otherwise the scene stays blocked.
        if(string.IsNullOrEmpty(AccountUtils.GetFacebookEmail()))
        {
            this.Unblock();
        }
    }

    public void LoginSSOSucceed()
    {
        this.Unblock(true);
        this.UpdatePlayerInfo();
        ShowLinkSSOSucceedAlert();
        HNDebug.Log ("[MyDetailScene] LoginSSOSucceed");
    }

    public void LinkFBToNormalSucceed()
    {
        this.Unblock(true);
        this.UpdatePlayerInfo();
        ShowLinkSSOSucceedAlert();
        // Unlike LinkSSOSucceed, this always sends the FB-linked message.
        var msg = AccountUtils.CreateFBLinkedMessage();
        SocketsManager.instance.Send(msg);
        HNDebug.Log ("[MyDetailScene] LinkFBToNormalSucceed");
    }

    public void LinkSSOSucceed(bool isFacebookAccount)
    {
        this.Unblock(true);
        this.UpdatePlayerInfo();
        ShowLinkSSOSucceedAlert();
        if(isFacebookAccount)
        {
            var msg = AccountUtils.CreateFBLinkedMessage();
            SocketsManager.instance.Send(msg);
        }
        HNDebug.Log ("[MyDetailScene] LinkSSOSucceed. Is facebook account? " + isFacebookAccount);
    }

    public void VerifyFacebookEmail()
    {
        this.Unblock(true);
        this.UpdatePlayerInfo();
        HNDebug.Log ("[MyDetailScene] VerifyFacebookEmail");
    }

    public void ReplaceSSOAccount()
    {
        // Only logs, so the scene stays blocked.
        HNDebug.Log ("[MyDetailScene] ReplaceSSOAccount");
    }

    public void LoginSSOLater()
    {
        this.Unblock(true);

        HNDebug.Log ("[MyDetailScene] LoginSSOLater");
    }

    public void FacebookLoginSSOFailed(StatusInfo info, bool show = true)
    {
        // A null status is replaced with code 306 and the FACEBOOK_NOT_LINKED text, so the error
        // alert always has content.
        if(info==null)
        {
            info = new StatusInfo()
            {
                status_code = 306,
                message = HNStrings.Get("FACEBOOK_NOT_LINKED")
            };
        }
        AlertUtility.ShowErrorImmediateAlert(info);
        HNDebug.Log ("[MyDetailScene] FacebookLoginSSOFailed");
        this.Unblock(true);
        // Facebook data is cleared after the alert and unblock.
        AccountUtils.ClearFacebookData();
    }

    public void SSOSignUPRecordDone()
    {
        this.Unblock(true);
        this.UpdatePlayerInfo();
        HNDebug.Log ("[MyDetailScene] SSOSignUPRecordDone");
    }

    public void HandleFaceBookAlreadyLinked(StatusInfo status)
    {
        AlertUtility.ShowErrorImmediateAlert(status);
        // Logs out of Facebook and deletes the stored FB_EMAIL preference before unblocking.
        HNFacebookConnectorWrapper.StartLogout();
        PlayerPrefs.DeleteKey("FB_EMAIL");
        this.Unblock(true);
        HNDebug.Log ("[MyDetailScene] HandleFaceBookAlreadyLinked");
    }
    

    public void HandleLinkFBToNormalSession()
    {
        HNDebug.Log ("[MyDetailScene] HandleLinkFBToNormalSession)");
        // Only logs and delegates, leaving the scene blocked.
        HNFacebookConnectorWrapper.HandleLinkFBToNormalSession();
    }
    #endregion

    
    private void ShowLinkSSOSucceedAlert()
    {
        HNDebug.Log ("[MyDetailScene] ShowLinkSSOSucceedAlert");
        // Caption-only alert with a single OK button and no callback.
        AlertDialogModule.Alert(
            HNStrings.Get(HNString.CAPTION_STARTUP_CONNECTED_TO_FACEBOOK),
            null,
            null,
            HNStrings.Get(HNString.OPTION_OK),
            null,
            null);
    }
}
