/*
 * Shows one gang's hideout: a paged row of member avatars, a door with the gang's details and its
 * join and settings buttons, and a navigation bar. Open stores either a gang id or a gang-info
 * response in static fields and loads the "SaloonGui" resources; the level is loaded once they
 * arrive. Awake registers a HideoutContext and the scene as socket message handlers and starts a
 * repeating gang-info poll. Update watches the context's lastUpdatedVersion and redraws avatars,
 * door and nav bar when it changes, or warns that the gang is invalid. Taps are raycast onto
 * avatars, door buttons or page buttons, and OnDestroy removes the handlers and timers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using System.Linq;

public class HideoutScene : HN3DMoveableScene {

    [SerializeField] private HideoutCharacterManager charactersRoot;
    /// <summary>
    /// Seconds between gang-info polls when the server setting is zero or less; Awake also uses it
    /// as the first delay after applying a cached response.
    /// </summary>
    private static int DefaultGetGangInfoInterval = 15;
    /// <summary>
    /// Seconds between refreshes of my own player brief when the server setting is zero or less.
    /// </summary>
    private static int DefaultGetMyInfoInterval = 5;
    private MyDetailTab myDetailTab;
    private NavigationBar navBar;

    [SerializeField] private HideoutDoor door;

    [SerializeField] private CustomUIButton previousPageButton;
    [SerializeField] private CustomUIButton nextPageButton;
    /// <summary>
    /// 1-based index of the avatar page on screen; moved only by the next and previous handlers.
    /// </summary>
    private int currentDisplayPage = 1;
    private int avatarCountPerPage = 20;

    private HideoutContext context;
    /// <summary>
    /// Context version last drawn by Update; any difference from context.lastUpdatedVersion means
    /// new data to render.
    /// </summary>
    private int lastUpdatedVersion;

    public static HideoutScene instance { get; private set; }
    /// <summary>
    /// Gang shown by this scene: set by Open(long), or in Awake from the cached response;
    /// IsMyHideout and the gang-info poll both read it.
    /// </summary>
    public static long gangId { get; protected set; }
    /// <summary>
    /// Response handed to Open(GangInfoResponseMessage); Awake applies it and clears it, so it is
    /// used only once.
    /// </summary>
    public static GangInfoResponseMessage cachedGangInfoMsg { get; protected set; }

    /// <summary>
    /// Setting Enable also sets it on the detail tab and the nav bar, each only if it exists.
    /// </summary>
    public override bool Enable {
        get { return base.Enable; }
        set {
            base.Enable = value;
            if (myDetailTab)
                myDetailTab.Enable = value;
            if (navBar)
                navBar.Enable = value;
        }
    }
    
    public override void Awake() {
        instance = this;
        // Input stays off until Update has drawn valid gang data or SceneDidAppear finds the data
        // ready.
        Enable = false;

        context = new HideoutContext();
        context.onGangMemberStatusChangedEvent += OnGangMemberStatusChanged;
        // Snapshot of the context version, so Update only reacts to data that arrives after this
        // point.
        lastUpdatedVersion = context.lastUpdatedVersion;

        SocketsManager.instance.RegisterMessageHandler(context);
        SocketsManager.instance.RegisterMessageHandler(this);
        
        // A cached response is applied at once, so the first poll waits the default interval;
        // without one, polling starts with no delay.
        if (cachedGangInfoMsg != null) {
            gangId = cachedGangInfoMsg.Gang_data.Id;
            context.OnGangInfoResponseMessage(cachedGangInfoMsg);
            cachedGangInfoMsg = null;
            StartRefreshGangInfo(DefaultGetGangInfoInterval);
        } else {
            StartRefreshGangInfo();
        }
        
        mainCamera = Camera.main;
        cameraTransform = mainCamera.transform;
        cameraLastPosition = cameraTransform.position;
        Vector3 tempCameraPos = mainCamera.transform.position;
        // Camera x moves to 2 and keeps its y and z.
        mainCamera.transform.position = new Vector3(2, tempCameraPos.y, tempCameraPos.z);

        // Door stays hidden until Update has valid gang data to put on it.
        door.SetVisible(false);

        // Page buttons start hidden; SetPaginationButtons shows them once the member count is
        // known.
        previousPageButton.gameObject.SetActive(false);
        nextPageButton.gameObject.SetActive(false);
        
        base.Awake();
        // Covers the screen with the loading mask for half a second.
        StartCoroutine(ShowLoadingMask());
    }

    private IEnumerator ShowLoadingMask() {
        LoadingMask.Instance.Show();
        yield return new WaitForSeconds(0.5f);
        LoadingMask.Instance.Hide();
    }

    public override void Start() {
        base.Start();

        // Paired with UnmarkBusy in OnDestroy.
        HNPlayerStateManager.MarkBusy();

        if (!myDetailTab) {
            // Created only once and kept disabled; the Enable setter turns it on with the scene.
            myDetailTab = MyDetailTab.Open(false, new string[]{"SaloonGui"});
            myDetailTab.Enable = false;
        }

        if (!navBar) {
            navBar = NavigationBar.Open(IsMyHideout() ? NavBarType.MyGang : NavBarType.OthersGang, new string[]{"SaloonGui"});
            navBar.Enable = false;
            navBar.UpdateGangRank(gangId);
        }

        StartRefreshMyInfo();
    }    

	public override void Update () {
        base.Update();

        // Nothing is drawn until the context has data and this scene is the current one.
        if (!context.dataIsReady)
            return;
    
        if (!IsCurrentScene())
            return;

        if (context.lastUpdatedVersion != lastUpdatedVersion) {
            lastUpdatedVersion = context.lastUpdatedVersion;
            // A version change that leaves no gang data means the gang is invalid; the alert's
            // callback sends the player back to SaloonScene.
            if (context.gangData == null) {
                string title = HNStrings.Get("InvalidGangNotificationTitle");
                string msg = HNStrings.Get("InvalidGangNotificationMsg");
                AlertDialogModule.Alert(title, msg, HNStrings.Get("OK"), null, InvalidGangPopupCallback, this);
            } else {
                UpdateAvatars(false);
                door.UpdateContent(context.gangData);
                door.SetVisible(true);
                if(navBar != null) {
                    // Only at version 1, the first data drawn, is a gang that isn't a real
                    // player's gang given the NPC nav bar.
                    if(lastUpdatedVersion == 1 && !context.isRealPlayerGang)
                        navBar.InitWithType(NavBarType.NPCGang);
                    navBar.UpdateGangTotalReward(context.GetGangTotalReward());
                }
                Enable = true;
            }
        }
    }

    /// <summary>
    /// Compares the pressed button with the localized OK text, and leaves only if this scene is
    /// still current.
    /// </summary>
    private void InvalidGangPopupCallback(string buttonIdentifier, string inputText, object context) {
        if (buttonIdentifier == HNStrings.Get("OK") && IsCurrentScene()) {
            HNSceneManager.instance.LoadLevel("SaloonScene");
        }
    }

    /// <summary>
    /// Asks the server for my own brief, then schedules itself again with Invoke, so the refresh
    /// repeats until cancelled; any pending call is cancelled first so calls don't stack. With a
    /// setting of 0 the next request comes 5 seconds later.
    /// </summary>
    private void StartRefreshMyInfo() {
        if (IsInvoking("StartRefreshMyInfo"))
            CancelInvoke("StartRefreshMyInfo");

        var msg = new GetPlayersBriefMessage { Player_ids = new List<long> { UserContext.instance.me.Id } };
        SocketsManager.instance.Send(msg);
        
        float interval = AppController.instance.gangServerSettings.My_info_refresh_interval;
        // A setting of zero or less falls back to the default.
        if (interval <= 0)
            interval = DefaultGetMyInfoInterval;
        Invoke("StartRefreshMyInfo", interval);
    }

    /// <summary>
    /// Replaces any running poll with one that calls TryUpdateGangInfo after delay and then every
    /// interval seconds. Calling it again restarts the schedule, which is how membership changes
    /// force an immediate poll.
    /// </summary>
    private void StartRefreshGangInfo(float delay = 0) {
        CancelInvoke("TryUpdateGangInfo");
        int interval = AppController.instance.gangServerSettings.Gang_info_refresh_interval;
        if (interval <= 0)
            interval = DefaultGetGangInfoInterval;
        InvokeRepeating("TryUpdateGangInfo", delay, interval);
    }

    /// <summary>
    /// Only the entry whose id is mine is copied into UserContext.instance.me, and then only if me
    /// is not null.
    /// </summary>
    public void OnGetPlayersBriefResponseMessage(GetPlayersBriefResponseMessage msg) {
        if (msg.Players == null || msg.Players.Count == 0)
            return;

        for (int i = 0; i < msg.Players.Count; i++) {
            TPlayerBrief cur = msg.Players[i];
            if (cur.Id == UserContext.instance.me.Id) {
                HNPlayer me = UserContext.instance.me;
                if (me != null) {
                    ThriftUtils.LoadThriftDataToObject(ThriftUtils.ThriftData(cur), me);
                    if (cur.Gang_info == null)
                        me.Gang_info = null;
                    UserContext.instance.needsUpdate = true;
                }
            }
        }
    }

    /// <summary>
    /// Draws the current page from the context and updates the page buttons. With camera movement,
    /// the camera's x is tweened to POSITION_BASE over 0.3 seconds and iTween calls SetHideoutWidth
    /// by name with the avatar count when the tween ends; otherwise the width is set at once.
    /// </summary>
    private void UpdateAvatars(bool moveCameraToFirstCharacter) {
        ReadOnlyCollection<TGangPlayerBrief> thriftPlayers = context.GetPlayersForPage(currentDisplayPage, avatarCountPerPage);
        charactersRoot.UpdateCharacters(thriftPlayers);
        SetPaginationButtons(thriftPlayers.Count);
        if (moveCameraToFirstCharacter) {
            Vector3 newPos = mainCamera.transform.position;
            newPos.x = HideoutCharacterManager.POSITION_BASE;
            var Hash = iTween.Hash("position",
                                   newPos,
                                   "time",
                                   .3f,
                                   "easetype",
                                   "easeInOutSine",
                                   "oncomplete",
                                   "SetHideoutWidth",
                                   "oncompletetarget",
                                   this.gameObject,
                                   "oncompleteparams",
                                   thriftPlayers.Count);
            iTween.MoveTo(mainCamera.gameObject, Hash);
        } else
            SetHideoutWidth(thriftPlayers.Count);
    }

    /// <summary>
    /// Returns null only when there is no context; otherwise copies five fields of the current gang
    /// data into a new brief.
    /// </summary>
    public TGangBrief GetGangBriefInfo() {
        if (context == null) 
            return null;
        return new TGangBrief {
            Id = context.gangData.Id,
            Name = context.gangData.Name,
            Tag = context.gangData.Tag,
            Motto = context.gangData.Motto,
            Gang_type = context.gangData.Gang_type,
        };
    }

    /// <summary>
    /// If the shown gang is now mine, restarts polling and sets the MyGang nav bar; otherwise sets
    /// OthersGang. Either way UserContext is flagged for an update.
    /// </summary>
    private void OnMyGangMembershipChanged() {
        if (IsMyHideout()) {
            StartRefreshGangInfo();
            if (navBar)
                navBar.InitWithType(NavBarType.MyGang);
        } else if (navBar)
            navBar.InitWithType(NavBarType.OthersGang);
        UserContext.instance.needsUpdate = true;
    }

    /// <summary>
    /// Raised by the context. Changes about me are handled in any hideout; changes about other
    /// players only when this is my own gang's hideout.
    /// </summary>
    private void OnGangMemberStatusChanged(GangPlayerStatusChangedMessage msg) {
        if (msg.Player_id == UserContext.instance.me.Id) {
            if (msg.Status_change == GANG_PLAYER_STATUS_CHANGE_CODE.APPROVEANDLEAVE) { // I been kicked out
                context.RemoveGangMember(UserContext.instance.me.Id);
                StartRefreshGangInfo();
                OnMyGangMembershipChanged();
            } else if (msg.Status_change == GANG_PLAYER_STATUS_CHANGE_CODE.JOIN) { // I been approved to this gang
                StartRefreshGangInfo();
                OnMyGangMembershipChanged();
            }
        } else if (IsMyHideout()) { // someone left or joined my gang, broadcasted to everyone
            // A join triggers a poll to fetch the new member, while leaves and role changes are
            // applied to the local data directly.
            if (msg.Status_change == GANG_PLAYER_STATUS_CHANGE_CODE.JOIN) {
                StartRefreshGangInfo();
            } else if (msg.Status_change == GANG_PLAYER_STATUS_CHANGE_CODE.LEAVE || msg.Status_change == GANG_PLAYER_STATUS_CHANGE_CODE.APPROVEANDLEAVE) {
                context.RemoveGangMember(msg.Player_id);
            } else if (msg.Status_change == GANG_PLAYER_STATUS_CHANGE_CODE.DEMOTE || msg.Status_change == GANG_PLAYER_STATUS_CHANGE_CODE.PROMOTE) {
                context.UpdatePlayerGangMembership(msg.Player_id, msg.Player_gang_info.Gang_role);
            } else {
                // Any other status code is logged and ignored.
                HNDebug.LogError("No Handler for gang player status change code: " + msg.Status_change);
            }
        }
    }

    /// <summary>
    /// Called by InvokeRepeating; the context requests the gang info for the static gangId.
    /// </summary>
    private void TryUpdateGangInfo() {
        if (context != null) {
            context.UpdateGangInfo(gangId);
        }
    }

    public bool IsMyHideout() {
        return UserContext.instance.me.IsInAGang && UserContext.instance.me.Gang_info.Id == gangId;
    }

    /// <summary>
    /// Previous shows on any page after the first; next shows while pages remain and is placed past
    /// the last avatar at x = -(count × SaloonCharacterManager.POSITION_INTERVAL). With an interval
    /// of 1.5 and 20 avatars it sits at x = -30.
    /// </summary>
    private void SetPaginationButtons(int displayedAvatarCount) {
        if (charactersRoot) {
            int maxPages = context.GetMaxPage(avatarCountPerPage);
            if (this.currentDisplayPage > 1) {
                this.previousPageButton.gameObject.SetActive(true);
            } else {
                this.previousPageButton.gameObject.SetActive(false);
            }

            if (maxPages > currentDisplayPage) {
                this.nextPageButton.gameObject.SetActive(true);
                float nextPosX = displayedAvatarCount * SaloonCharacterManager.POSITION_INTERVAL;
                Vector3 nextButtonPos = nextPageButton.transform.position;
                nextButtonPos.x = -nextPosX;
                nextPageButton.transform.position = nextButtonPos;
            } else {
                nextPageButton.gameObject.SetActive(false);
            }
        }
    }

    public void OnGangSetting() {
        GangSettingsScene.Open();
    }

    public void OnJoinThisGang() {
        // Input stays off until OnGangApplyResponseMessage re-enables it.
        Enable = false;
        GangApplyMessage msg = new GangApplyMessage();
        msg.Gang_id = context.gangData.Id;
        SocketsManager.instance.Send(msg);
    }

    /// <summary>
    /// On a new page the camera tweens back to the first avatar; on the last page it just redraws
    /// without moving.
    /// </summary>
    public void OnNextPageMembers() {
        int maxPages = context.GetMaxPage(avatarCountPerPage);
        if (this.currentDisplayPage < maxPages) {
            this.currentDisplayPage++;
            UpdateAvatars(true);
        } else {
            UpdateAvatars(false);
        }
    }

    /// <summary>
    /// Goes back one page and redraws without moving the camera; on page 1 nothing happens.
    /// </summary>
    public void OnPreviousPageMembers() {
        int maxPages = context.GetMaxPage(avatarCountPerPage);
        if (this.currentDisplayPage > 1) {
            this.currentDisplayPage--;
            UpdateAvatars(false);
        }
    }

    /// <summary>
    /// Runs once the "SaloonGui" resources are loaded; the new scene's Awake reads the static
    /// fields set by Open.
    /// </summary>
    private static void OnHideoutGUILoaded(AssetBundle ab) {
        HNSceneManager.instance.LoadLevel("HideoutScene");
    }

    public static void Open(long gangId) {
        HideoutScene.gangId = gangId;
        WWWResourceManager.Instance().LoadNGUIResourcesWithRef("SaloonGui",
                                                               OnHideoutGUILoaded);
    }

    /// <summary>
    /// Leaves gangId as it is; Awake takes the id from this message.
    /// </summary>
    public static void Open(GangInfoResponseMessage msg) {
        cachedGangInfoMsg = msg;
        WWWResourceManager.Instance().LoadNGUIResourcesWithRef("SaloonGui",
                                                               OnHideoutGUILoaded);
    }

    /// <summary>
    /// The leftmost camera bound is -(count × POSITION_INTERVAL) + 4, capped at 0. With an interval
    /// of 1, 10 avatars give -6, while 3 avatars give 1, so the bound is 0.
    /// </summary>
    void SetHideoutWidth(int displayedAvatarCount) {
        if (charactersRoot) {
            float hideoutWidth = - displayedAvatarCount * HideoutCharacterManager.POSITION_INTERVAL + 4;
            clampXMin = (hideoutWidth < 0) ? hideoutWidth : 0;
        }
    }

    public override void SceneDidAppear() {
        base.SceneDidAppear();
        RegisterFingerGestures();
        
        charactersRoot.DidAppear();
        if (context != null)
            Enable = context.dataIsReady;

        if (navBar)
            navBar.DidAppear();
        if (myDetailTab)
            myDetailTab.RefreshAppearance();
    }

    public override void SceneWillDisappear() {
        base.SceneWillDisappear();
        UnregisterFingerGestures();
        // Only the scene is unregistered here; the context stays registered until OnDestroy.
        SocketsManager.instance.UnregisterMessageHandler(this);
        charactersRoot.WillDisappear();
        if (navBar)
            navBar.WillDisappear();
    }

    public override void SetActiveState(bool active) {
        // Resumes avatar animations when the avatars are shown again.
        charactersRoot.gameObject.SetActive(active);
        if (active) {
            foreach (HideoutCharacter pc in charactersRoot.GetAllCharacters()) {
                pc.ResumeAnimation();
            }
        }
    }
    
    protected void OnDestroy() {
        // Stops the poll first, then removes both handlers and the event subscription before
        // resetting the shared context.
        CancelInvoke("TryUpdateGangInfo");
        HNPlayerStateManager.UnmarkBusy();
        
        SocketsManager.instance.UnregisterMessageHandler(context);
        SocketsManager.instance.UnregisterMessageHandler(this);
        context.onGangMemberStatusChangedEvent -= this.OnGangMemberStatusChanged;
        context.Reset();
        UnregisterFingerGestures();
        SceneClosed();

        instance = null;
        WWWResourceManager.Instance().UnloadUI("SaloonGui");
    }

    /// <summary>
    /// The HideoutCharacter is on the hit collider's parent. My own avatar opens my detail scene;
    /// another player is opened from the context cache, or requested with GetPlayerMessage, whose
    /// answer is cached and opened in OnGetPlayerResponseMessage.
    /// </summary>
    private void HandleCharacterHit(RaycastHit hit) {
        HideoutCharacter character = hit.transform.parent.gameObject.GetComponent<HideoutCharacter>();
        long playerId = character.id;
        if (UserContext.instance.me.Id == playerId) {
            GoToMyDetailScene();
        } else {
            Enable = false;
            HNPlayer cachedPlayerInfo = context.GetCachedHNPlayerInfo(playerId);
            if (cachedPlayerInfo == null) {
                GetPlayerMessage msg = new GetPlayerMessage();
                msg.Player_id = playerId;
                SocketsManager.instance.Send(msg);
            } else {
                OpenPlayerDetailScene(cachedPlayerInfo);
            }
        }
    }

    /// <summary>
    /// Re-enables input turned off by OnJoinThisGang. An auto-join makes me a member at once;
    /// otherwise the door shows that the request was sent and headhunter messages start refreshing.
    /// A failure shows the server's dialog.
    /// </summary>
    public bool OnGangApplyResponseMessage(GangApplyResponseMessage msg) {
        Enable = true;
        if (msg.Result_code == GANG_APPLY_CODE.SUCCESS) {
            if (msg.Auto_joined) {
                UserContext.instance.BecomeGangMember(msg.Player_gang_info);
                StartRefreshGangInfo();
                door.HideAllButtons();
                OnMyGangMembershipChanged();
            } else {
                door.ShowJoinRequestSentObject();
                AppController.instance.StartRefreshHeadhunterMessages();
            }
        } else {
            AlertDialogModule.Alert(msg.Dialog);
        }
        
        return true;
    }

    public void OnGetPlayerResponseMessage(GetPlayerResponseMessage msg) {
        HNPlayer pInfo = new HNPlayer(msg.Player);
        context.CacheHNPlayerInfo(pInfo);
        OpenPlayerDetailScene(pInfo);
    }

    /// <summary>
    /// A player with an avatar on the current page gets the animated transition; otherwise the
    /// opponent scene opens without one.
    /// </summary>
    private void OpenPlayerDetailScene(HNPlayer playerInfo) {
        HideoutCharacter found = charactersRoot.GetCharacter(playerInfo.Id);
        if (found) {
            GoToPlayerDetailScene(false, playerInfo, found, charactersRoot.transform);
        } else {
            OpponentDetailScene.Open(playerInfo);
        }
    }
    
    private static float GetCameraXOffsetForPlayerDetail(bool isFemale) {
        return GameUtils.GetAvatarLocalPositionToAvatarCamera(isFemale).x;
    }

    /// <summary>
    /// Detaches the avatar from its parent and tweens the camera over 0.3 seconds to the avatar's x
    /// plus a gender-specific offset. The opened detail scene receives the avatar and its old root.
    /// </summary>
    public virtual void GoToPlayerDetailScene(bool isMyDetail, 
                                              HNPlayer playerInfo, 
                                              PlayerCharacter character, 
                                              Transform rootTransform) {
        Enable = false;
        UnregisterFingerGestures();

        character.transform.parent = null;
        character.OnOpenDetail();

        Vector3 charTempPos = character.TransformRef.position;
        Vector3 cameraTempPos = mainCamera.transform.position;
        Vector3 newPos = new Vector3(charTempPos.x + GetCameraXOffsetForPlayerDetail(playerInfo.Is_female), 
                                     cameraTempPos.y,
                                     cameraTempPos.z);
        var cameraHash = iTween.Hash("position",
                                     newPos,
                                     "time",
                                     .3f,
                                     "easetype",
                                     "easeInOutSine");
        iTween.MoveTo(mainCamera.gameObject, cameraHash);
        
        PlayerDetailScene scene = null;
        if (isMyDetail)
            scene = MyDetailScene.Open();
        else
            scene = OpponentDetailScene.Open(playerInfo);
        scene.character = character;
        scene.fromSaloonOrHideout = true;
        scene.rootTransform = rootTransform;
    }

    public virtual void GoToOpponentDetailScene(HNPlayer oppInfo, 
                                                PlayerCharacter oppChar, 
                                                Transform rootTransform) {
        GoToPlayerDetailScene(false, oppInfo, oppChar, rootTransform);
    }

    public void GoToOpponentDetailScene(HNPlayer oppInfo, 
                                        PlayerCharacter oppChar) {
        Enable = false;
        GoToOpponentDetailScene(oppInfo, oppChar, charactersRoot.transform);
        // Set after the transition has started, so the avatar row is not rebuilt while the detail
        // scene uses the avatar.
        charactersRoot.shouldUpdateCharacters = false;
    }

    /// <summary>
    /// Works only in my own gang's hideout, and does nothing if my avatar is not on the current
    /// page.
    /// </summary>
    public void GoToMyDetailScene() {
        if (!IsMyHideout())
            return;
        Enable = false;
        HideoutCharacter me = charactersRoot.GetMyCharacter();
        if (me != null) {
            GoToPlayerDetailScene(true, UserContext.instance.me, me, charactersRoot.transform);
        }
    }

    protected override void OnTap(int fingerIndex, Vector2 pos, int tapCount) {
        base.OnTap(fingerIndex, pos, tapCount);
        // Only the first finger's taps count.
        if (fingerIndex > 0)
            return;

        // Don't execute if touch is locked
        if (fingerDownToStopSliding)
            return;

        // If the camera is still running, don't execute button.
        if (fingerDownTime == 0)
            return;
        
        Ray ray = mainCamera.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));
        RaycastHit hit;

        // Avatar tags are checked first, then the door's join and settings buttons, then the page
        // buttons; a hit on anything else is ignored.
        if (Physics.Raycast(ray, out hit)) {
            if (hit.transform.tag == "Avatar" || hit.transform.tag == "MultiSceneAvatar") {
                HandleCharacterHit(hit);
            } else if (hit.transform ==  door.joinGangButton.transform) {
                OnJoinThisGang();
            } else if (hit.transform == door.settingsButton.transform) {
                OnGangSetting();
            } else if (hit.transform == nextPageButton.transform) {
                OnNextPageMembers();
            } else if (hit.transform == previousPageButton.transform) {
                OnPreviousPageMembers();
            }
        }
    }
}
