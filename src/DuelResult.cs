/*
 * Runs the duel result scene. It reads the cached duel result from DuelContext and updates the
 * player's context: bounty, mission progress, win and lose counts, and the level-up target. It
 * then shows winner and loser avatars with head cameras over the page. Open waits for level and
 * duel GUI loading, then instantiates a prefab for the result type and pushes it. Start calls
 * InitData; Update builds the page data and characters on the first frame and clears the previous
 * scene on the second. Buttons send shitlist, steal-money, telegram and level-2 requests,
 * GoToNextScene picks the following scene, and OnDestroy commits rank and competition info before
 * resetting DuelContext.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class DuelResult : HNNGUIScene {
    /// <summary>
    /// Update's three-step state: the page and characters are built in the loading step, the
    /// previous scene is cleared in the loaded step, and nothing more happens once it reaches end.
    /// </summary>
    private const int STATUS_DATA_LOADING = 0;
    private const int STATUS_DATA_LOADED = 1;
    private const int STATUS_END = 2;

    /// <summary>
    /// Head portrait width as a fraction of viewport width. GetHeadCameraRect derives the viewport
    /// height from it and the camera aspect so the portrait comes out square on screen.
    /// </summary>
    private const float HEAD_PORTRAIT_WIDTH = 0.27f;

    public static DuelResult instance = null;

    /// <summary>
    /// Rewards stored by OnUpToLevel2ResponseMessage. They stay zero unless that response arrives;
    /// GoToNextScene adds them to money and wampum and copies them into the LevelUpMessage it
    /// builds.
    /// </summary>
    private int upToLevel2SilverReward = 0;
    private int upToLevel2WampumReward = 0;
    private short upToLevel2HpReward = 0;

    private bool canStealMoney = true;
    private int status = STATUS_DATA_LOADING;

    /// <summary>
    /// Result type from GetResultType: "draw", "win", "lost" or null. It is set in InitData and
    /// read by page building, character creation and win/lose counting.
    /// </summary>
    private string type;
    /// <summary>
    /// Whether the opponent is in the local shitlist id set. It decides whether
    /// SendMessageToChangeShitlist adds or removes, and afterwards it changes only on a successful
    /// response.
    /// </summary>
    private bool isInShitlist;

    private DuelResultCharacter winnerCharacter;
    private DuelResultCharacter loserCharacter;

    /// <summary>
    /// Name of a pending tutorial comic ("shitlist", "steal" or "telegraph"). When it matches the
    /// tapped button, the comic opens instead of the action, which resumes through
    /// OnFeaturesComicDidFinished. Each of those buttons clears it.
    /// </summary>
    private string comicPageToShowInDuelResult = null;
    private string lastComicPageToShowBeforeSaloon = null;
    /// <summary>
    /// Set in SceneDidAppear; Update waits for it before preparing the head cameras.
    /// </summary>
    private bool sceneIsReady = false;
    public AudioClip chickenSound;
    public AudioClip guitarSound;

    /// <summary>
    /// Set by ResumePendingLogic after the shitlist comic closes. The change request is then sent
    /// on the next SceneDidAppear, which clears the flag.
    /// </summary>
    private bool shouldSendMessageToChangeShitlist = false;
    /// <summary>
    /// Set by RefreshPage when the old and new competition info differ; SceneDidAppear then plays
    /// the change animation.
    /// </summary>
    private bool shouldAnimateCompetitionInfo = false;
    
    public override void Awake() {
        instance = this;
        // Static handle and auto-delete flag are both set before the base Awake runs.
        bDisableAutoDeleted = true;
        
        base.Awake();
    }

    public override void Start() {
        ChallengeAudioController.instance.Stop();
        
        // Paired with UnmarkBusy in OnDestroy, as are the two handler registrations below with
        // their unregistrations.
        HNPlayerStateManager.MarkBusy();
        
        CacheReferences();
        SocketsManager.instance.RegisterMessageHandler(this);
        AppController.instance.RegisterIOSMessageHandler(this);
        
        // InitData must run before the button choice below, because it sets UserContext.levelUpTo,
        // which NeedToGoToLevelUpScene reads.
        InitData();

        if (NeedToGoToLevelUpScene() || TutorialUtils.IsWildcat) {
            (viewController as DuelResultViewController).ShowLevelUpButton();
        } else {
            (viewController as DuelResultViewController).HideLevelUpButton();
        }
    }

    public override void Update() {
        // First frame: RefreshPage loads the view data and returns the hashtable whose
        // showChickenBG entry CreateCharacters needs, so it is called first. Second frame: earlier
        // transition objects are ended and the divide line is repositioned.
        switch (status) {
            case STATUS_DATA_LOADING:
                CreateCharacters(RefreshPage());
                status = STATUS_DATA_LOADED;
                break;
            case STATUS_DATA_LOADED:
                CleanPreviousScene();
                (viewController as DuelResultViewController).RepositionDivideLine();
                status = STATUS_END;
                break;
            default:
            break;
        }
        
        if (sceneIsReady)
        {
            //Preparing cameras
            if (winnerCharacter && !winnerCharacter.CameraPrepared)
            {
                // Retried every frame until the character reports its camera prepared. My own
                // character uses my background's rect and the opponent uses the opponent
                // background. Camera depth is one above the NGUI scene camera, so the portrait
                // renders after the page.
                winnerCharacter.PrepareToShow(GetHeadCameraRect(winnerCharacter.id == UserContext.instance.me.Id), Convert.ToInt32(HNSceneManager.instance.GetNGUISceneCamera().depth) + 1);
            }

            if (loserCharacter && !loserCharacter.CameraPrepared)
            {
                loserCharacter.PrepareToShow(GetHeadCameraRect(loserCharacter.id == UserContext.instance.me.Id), Convert.ToInt32(HNSceneManager.instance.GetNGUISceneCamera().depth) + 1);
            }
        }
        
        base.Update();
    }

    /// <summary>
    /// Tears down in order: characters first, then handlers and the busy mark. Rank and competition
    /// info are then copied from the cached result. Only after that does CleanUp call
    /// DuelContext.Reset, after which the cached result is no longer read here.
    /// </summary>
    public void OnDestroy() {
        
        if (winnerCharacter){
            winnerCharacter.Destroy();
        }
        
        if (loserCharacter) {
            loserCharacter.Destroy();
        }

        SocketsManager.instance.UnregisterMessageHandler(this);
        AppController.instance.UnregisterIOSMessageHandler(this);
        HNPlayerStateManager.UnmarkBusy();

        UpdateUserRankInfo();
        if (DuelContext.instance != null && DuelContext.instance.cachedDuelResultMessage != null) {
            UserContext.instance.UpdateCurrentCompetitionInfo(DuelContext.instance.cachedDuelResultMessage.Competition_info);
        }
        CleanUp();
        
    }

    private void UpdateUserRankInfo() {
        if (DuelContext.instance == null || DuelContext.instance.cachedDuelResultMessage == null) {
            return;
        }
        // Only the local player's entry is used: the winner's rank info when my id is the
        // winner's, otherwise the loser's.
        var winner = DuelContext.instance.cachedDuelResultMessage.Winner;
        var loser = DuelContext.instance.cachedDuelResultMessage.Loser;
        UserContext.instance.me.Mission_rank_info = winner.Id == UserContext.instance.me.Id ?
                                                            winner.Mission_rank_info :
                                                            loser.Mission_rank_info;
    }

    private void CleanUp() {
        // Clears the reward-animation flag that SceneDidAppear reads, then resets the duel
        // context.
        UserContext.instance.needToPlayRewardAnim = false;
        DuelContext.Reset();
    }

    /// <summary>
    /// Moves mission data from a duel result or a steal-money reply into the mission manager.
    /// needAskForNewMissions is cleared first and set again only when a mission reward or a rank-up
    /// reward is present. Level info, reward and rank-up are stored as pending items. Null parts
    /// are skipped, so a null progress with a rank-up still records the rank-up.
    /// </summary>
    private void UpdateMissionManager(MissionProgressMessageList missionProgress, MissionRankUpRewardMessage missionRankUp,
        MissionManager.UpdateMissionOption option = MissionManager.UpdateMissionOption.WithInsertion) {

        // apply new mission to manager for display in mission scene
        MissionScene.needAskForNewMissions = false;
        if (missionProgress != null) {
            if (missionProgress.Mission_list != null) {
                UserContext.instance.missionManager.UpdateMissionInfo(missionProgress.Mission_list, option);
            }
            if (missionProgress.Level_info != null) {
                UserContext.instance.missionManager.pendingMissionLevelUpInfo = new PendingMissionLevelUpInfo(missionProgress.Level_info);
            }
            if (missionProgress.Mission_reward != null) {
                UserContext.instance.missionManager.pendingMissionRewardInfo = new PendingMissionRewardInfo(missionProgress.Mission_reward);
                MissionScene.needAskForNewMissions = true;
            }
        }

        if (missionRankUp != null) {
            UserContext.instance.missionManager.pendingMissionRankUpInfo = new PendingMissionRankUpInfo(missionRankUp);
            MissionScene.needAskForNewMissions = true;
        }
    }

    public void InitData()
    {
        DuelResult2Message duelResult = (DuelResult2Message)DuelContext.instance.cachedDuelResultMessage;
        
        // With no cached result it logs an error and returns early, leaving type null and all
        // counts unchanged.
        if (duelResult == null) {
            HNDebug.LogError("Can not receive DuelResult2Message");
            return;
        }

        // Update persona's bounty after the play
        if (duelResult.Winner != null && duelResult.Winner.Id == UserContext.instance.me.Id) {
            UserContext.instance.me.Bounty = duelResult.Winner.Bounty;
        } else if (duelResult.Loser != null && duelResult.Loser.Id == UserContext.instance.me.Id) {
            UserContext.instance.me.Bounty = duelResult.Loser.Bounty;
        }
        
        // SendSignal is used here; the steal-money reply picks its option from hasOldMissionData
        // instead.
        UpdateMissionManager(duelResult.Mission_progress, duelResult.Mission_rankup_reward, MissionManager.UpdateMissionOption.SendSignal);

        DuelContext duelcontext = DuelContext.instance;
        UserContext.instance.dialogToShowInSaloon = duelResult.Dialog;

        type = GetResultType(DuelContext.instance.cachedDuelResultMessage);

        if (TutorialUtils.CurrentFixedStep == Convert.ToInt32(TutorialUtils.TUTORIAL_FIXED_STEPS.FIXED_LOSE3) && type == "win") {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.DUEL, LogSystem.TUTORIAL_SUBSTAGE.LOSE3_PLAY_WIN);
        }

        // Draws change nothing here. A win whose level exceeds my level before the duel sets
        // levelUpTo and keeps the result for the level-up scene; for example, level 4 before and 5
        // in the result gives levelUpTo 5.
        if (duelResult.Result == DUEL_RESULT_CODE.DRAW_SAME_CARD || duelResult.Result == DUEL_RESULT_CODE.DRAW_GUN_BROKE) {   //draw result
        } else if (duelcontext.me.Id == duelResult.Winner.Id) {
            if (duelResult.Winner.Level > duelcontext.me.Level) {
                UserContext.instance.levelUpTo = duelResult.Winner.Level;
                UserContext.instance.cachedDuelResultMessage = duelcontext.cachedDuelResultMessage;
            }
        } else if (duelcontext.me.Id == duelResult.Loser.Id) {
            canStealMoney = false;
        }

        // && binds tighter than ||, so this reads as: a win, or any non-draw that is neither
        // TIMEOUT nor DRAW_NO_CARD_FORFEIT. A NORMAL_KILL loss sets afterOnePlay, a timeout loss
        // does not, and a timeout win does. NeedToGoToDailySurprise reads the flag.
        if (type == "win" || type != "draw" && duelResult.Result != DUEL_RESULT_CODE.TIMEOUT && duelResult.Result != DUEL_RESULT_CODE.DRAW_NO_CARD_FORFEIT) {
            UserContext.instance.afterOnePlay = true;
        }

        PlaySoundIfNeeded(duelResult);
        UpdateWinLoseCountAndPrepareToShowComic(duelResult);
        
        canStealMoney &= duelcontext.opponent.Level > 1;
        // Read once from the local id set; RefreshPage shows it when Update runs after Start.
        isInShitlist = UserContext.instance.shitlistIdSet.Contains(duelcontext.opponent.Id);
        
        if (duelResult.Result == DUEL_RESULT_CODE.NORMAL_KILL) {
            if (duelcontext.me.Id != duelResult.Loser.Id) {
                HNVibrator.Vibrate();
            }
        } else if (duelResult.Result == DUEL_RESULT_CODE.DRAW_GUN_BROKE || duelResult.Result == DUEL_RESULT_CODE.DRAW_SAME_CARD || duelResult.Result == DUEL_RESULT_CODE.TIMEOUT) {
            if (AppController.instance.currentLevel == "HolsterScene" || AppController.instance.currentLevel == "DuelScene") {
                HNVibrator.Vibrate();
            }
        }
    }

    private void PlaySoundIfNeeded(DuelResult2Message msg)
    {
        // Chicken sound for timeouts and no-card forfeits, guitar for every other result, and no
        // sound for a broken-gun draw.
        if (msg.Result == DUEL_RESULT_CODE.TIMEOUT || msg.Result == DUEL_RESULT_CODE.DRAW_NO_CARD_FORFEIT)
        {
            AudioController.PlaySoundClip(chickenSound, this.gameObject, true);
        }
        else if(msg.Result != DUEL_RESULT_CODE.DRAW_GUN_BROKE)
        {
            AudioController.PlaySoundClip(guitarSound, this.gameObject, true);
        }
    }

    private void UpdateWinLoseCountAndPrepareToShowComic(DuelResult2Message msg)
    {
        // Counts change only when ShouldCountWinOrLose passes. The draw type matches neither
        // branch, so draws are never counted.
        if (!ShouldCountWinOrLose(msg))
        {
            return;
        }
        
        if (type == "win")
        {
            ProcessWinMessage(msg);
        }

        if (type == "lost")
        {
            ProcessLoseMessage(msg);
        }
        
        HNDebug.Log("[DuelResult UpdateWinLoseCountAndPrepareToShowComic] winCount is " + UserContext.instance.winCount + ", loseCount is " + UserContext.instance.loseCount);
    }

    private void ProcessWinMessage(DuelResult2Message msg)
    {
        UserContext.instance.winCount ++;
    }

    private void ProcessLoseMessage(DuelResult2Message msg)
    {
        UserContext.instance.loseCount++;
    }

    private static bool ShouldCountWinOrLose(DuelResult2Message msg)
    {
        // True only when the result is neither TIMEOUT nor a same-card draw, the opponent's id is
        // below 1000000000, and the fixed tutorial steps are finished. For example, a NORMAL_KILL
        // win over id 42 after the tutorial counts; the same win over id 1000000001, or during the
        // tutorial, does not.
        return msg.Result != DUEL_RESULT_CODE.TIMEOUT
                && msg.Result != DUEL_RESULT_CODE.DRAW_SAME_CARD
                && (GetResultType(msg) == "win" && msg.Loser.Id < 1000000000L
                    || GetResultType(msg) == "lost" && msg.Winner.Id < 1000000000L)
                && TutorialUtils.FixedStepsFinished;
    }

    /// <summary>
    /// Needs type from InitData and the page data from RefreshPage. Draws use the two draw
    /// expression clips; every other result uses the win and lose clips. Each side falls back to a
    /// gendered avatar type, the rusty-revolver slug and default dressing when its dressing bytes
    /// cannot be decoded.
    /// </summary>
    private void CreateCharacters(Hashtable data) {
        DuelResult2Message duelResult = (DuelResult2Message)DuelContext.instance.cachedDuelResultMessage;
        string winnerAnimName = null;
        string loserAnimName = null;
        
        if (type == "draw") {
                winnerAnimName = "Result_DrawExpressionVersion1";
                loserAnimName = "Result_DrawExpressionVersion2";
        } else if (duelResult.Result == DUEL_RESULT_CODE.DRAW_NO_CARD_FORFEIT) {
                winnerAnimName = "Result_WinExpression";
                loserAnimName = "Result_LoseExpression";
        } else {
                winnerAnimName = "Result_WinExpression";
                loserAnimName = "Result_LoseExpression";
        }
        
        long winnerId = duelResult.Winner.Id;
        string winnerAvatarType = null;
        string winnerGunSlug = null;
        Hashtable winnerDressing = null;
        byte[] dressing = duelResult.Winner.Dressing;
        
        if (!GameUtils.RetrieveAvatarInfo(dressing, out winnerAvatarType, out winnerGunSlug, out winnerDressing)) {
            HNDebug.Log("DuelResult.CreateCharacters >> RetrieveAvatarInfo for winner failed, use default info instead. Pls check.");
            winnerAvatarType = duelResult.Winner.Is_female ? "female" : "male";
            winnerGunSlug = "rusty-revolver";
            winnerDressing = GameUtils.GetDefaultDressing(duelResult.Winner.Is_female);
        }
        
        long loserId = duelResult.Loser.Id;
        string loserAvatarType = null;
        string loserGunSlug = null;
        Hashtable loserDressing = null;
        dressing = duelResult.Loser.Dressing;
        
        if (!GameUtils.RetrieveAvatarInfo(dressing, out loserAvatarType, out loserGunSlug, out loserDressing)) {
            HNDebug.Log("DuelResult.CreateCharacters >> RetrieveAvatarInfo for loser failed, use default info instead. Pls check.");
            loserAvatarType =  duelResult.Loser.Is_female ? "female" : "male";
            loserGunSlug = "rusty-revolver";
            loserDressing = GameUtils.GetDefaultDressing(duelResult.Loser.Is_female);
        }

        // Correct dressing
        CheckAndCorrectDressing(duelResult.Winner.Is_female, winnerDressing);
        // Each dressing table is filtered by gender before its character is built, so mismatched
        // items never reach the avatar.
        winnerCharacter = CreateDuelResultCharacter(true, winnerId, winnerAvatarType, winnerDressing, winnerAnimName, false);
        
        // Correct dressing
        CheckAndCorrectDressing(duelResult.Loser.Is_female, loserDressing);
        // Only the loser gets the chicken background flag. For a draw the page data has no
        // showChickenBG key, and Convert.ToBoolean of a null object gives false.
        loserCharacter = CreateDuelResultCharacter(false, loserId, loserAvatarType, loserDressing, loserAnimName, Convert.ToBoolean(data["showChickenBG"]));
    }

    /// <summary>
    /// Removes, in place, every category whose item name does not start with "female" for a female
    /// avatar or "male" for a male one, and logs what it removed. Because "female" does not start
    /// with "male", a female item on a male avatar is removed. Keys are collected first and removed
    /// afterwards, since removing from a Hashtable while enumerating its Keys throws.
    /// </summary>
    private void CheckAndCorrectDressing(bool isFemale, Hashtable dressing) {
        // "female category" for male avatar
        // "male category" for female avatar
        List<string> wrongDressingList = new List<string>();
        foreach (object category in dressing.Keys) {
            if (!(dressing[category] as string).StartsWith(isFemale ? "female" : "male")) {
                wrongDressingList.Add(category as string);
            }
        }

        if (wrongDressingList.Count > 0) {
            StringBuilder sb = new StringBuilder();
            sb.Append("Wrong dressing added to ");
            sb.Append(isFemale ? "female avatar." : "male avatar.");
            sb.Append("\n");
            for (int i = 0; i < wrongDressingList.Count; i++) {
                sb.Append(wrongDressingList[i]);
                sb.Append(" : ");
                sb.Append(dressing[wrongDressingList[i]]);
                // A newline goes between entries only, never after the last one.
                if (i < wrongDressingList.Count - 1) {
                    sb.Append("\n");
                }
                dressing.Remove(wrongDressingList[i]);
            }
            HNDebug.Log(sb.ToString());
        }
    }

    /// <summary>
    /// Create player and guygal
    /// </summary>
    private DuelResultCharacter CreateDuelResultCharacter(bool isWinner, long characterId, string avatarType, Hashtable dressing,
                                                                                        string exprAnimClipName, bool showChickenBg) {
        //Clean default ignored categories
        for (int i = 0; i < GameUtils.DEFAULT_IGNORED_CATEGORIES.Count; i++) {
            // Default ignored categories are removed from the caller's table, which is modified in
            // place.
            string category = GameUtils.DEFAULT_IGNORED_CATEGORIES[i];
            if (dressing.ContainsKey(category)) {
                dressing.Remove(category);
            }
        }

        GameObject characterGameObject = new GameObject(isWinner ?  "Winner" : "Loser");
        DuelResultCharacter characterController = characterGameObject.AddComponent<DuelResultCharacter>();

        bool isMe = UserContext.instance.me.Id == characterId;

        if(!isWinner) {
            HNDebug.Log("DuelResult.CreateDuelResultCharacter >> Create loser character.");
        }

        // NGUITools.SetLayer applies this layer to the avatar object and all its children.
        int avatarLayer = LayerMask.NameToLayer("OverlayNGUI2d");

        AvatarComponents avatar = AvatarAssetManager.Instance.CreateAvatar(
            avatarType,
            null,
            dressing,
            Vector3.down,
            Color.gray,
            new string[]{"Result"}
            );
        NGUITools.SetLayer(avatar.AvatarObject, avatarLayer);

        // Camera setup is not done here; it happens later in Update through PrepareToShow once the
        // scene is ready.
        characterController.Init(characterId, avatar, exprAnimClipName, type, showChickenBg,isMe);

        return characterController;
    }

    private Rect GetHeadCameraRect(bool isMe)
    {
        // Returns a viewport rect centred on my background or the opponent's. With aspect 1.78,
        // height is 0.27 × 1.78 ≈ 0.48. A background at viewport (0.3, 0.6) gives x 0.165, y 0.36,
        // width 0.27, height 0.48. On a 1920×1080 screen that is about 518 × 518 pixels, a square.
        DuelResultViewController viewController = this.viewController as DuelResultViewController;
         Transform bgTrans = isMe ? viewController.myBg : viewController.opponentBg;
        Vector3 pos = HNSceneManager.instance.GetNGUISceneCamera().WorldToViewportPoint(bgTrans.position);
        float width = HNSceneManager.instance.GetNGUISceneCamera().aspect * HEAD_PORTRAIT_WIDTH;
        
        return new Rect(pos.x - (HEAD_PORTRAIT_WIDTH / 2), pos.y - width/2, HEAD_PORTRAIT_WIDTH, width);
    }

    public override void SceneWillDisappear() {
        // Camera scripts are switched off while the scene is hidden and back on in SceneDidAppear.
        base.SceneWillDisappear();
        
        if (winnerCharacter) {
            winnerCharacter.EnableOrDisableCameraScript(false);
        }
        
        if (loserCharacter) {
            loserCharacter.EnableOrDisableCameraScript(false);
        }
    }

    //hook called after this.ViewController.Load() returns.
    //so do the work that requires this.ViewController here.
    public override void SceneDidAppear() {
        base.SceneDidAppear();
        LoadingMask.Instance.Hide();

        // During the wildcat tutorial the detail tab loses its get-wampum button.
        if (TutorialUtils.IsWildcat && this.mMyDetailTab != null) {
            (this.mMyDetailTab as MyDetailTab).RemoveGetWampumButton();
        }
        
        Messenger.Broadcast(MessengerEventType.DUEL_RESULT_DID_APPEAR);

        // From here on, Update starts preparing the head cameras.
        sceneIsReady = true;
        SaloonAudioController.instance.PlayStreetNoise();
        SaloonScene.needPlayGuitarSound = true;
                
        (viewController as DuelResultViewController).ShowTutorialMaskByComicName(comicPageToShowInDuelResult);

        if (winnerCharacter) {
            winnerCharacter.EnableOrDisableCameraScript(true);
        }
        
        if (loserCharacter) {
            loserCharacter.EnableOrDisableCameraScript(true);
        }

        // A shitlist change left pending by the comic is sent now, and the flag is cleared so it
        // goes out once.
        if (shouldSendMessageToChangeShitlist) {
            shouldSendMessageToChangeShitlist = false;
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SHITLIST, LogSystem.TUTORIAL_SUBSTAGE.WIN1_ADD_SHITLIST, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.SHITLIST_BUTTON, false);
            SendMessageToChangeShitlist();
        }

        if (mMyDetailTab != null) {
            Vector3 pos = mMyDetailTab.transform.localPosition;
            // Moves the detail tab to z -1, in front of the page along z.
            pos.z = -1;
            mMyDetailTab.transform.localPosition = pos;
        }

        // The old info is still in UserContext here, because RefreshPage left it unchanged when
        // animation was due; OnDestroy stores the new info later.
        if (shouldAnimateCompetitionInfo && DuelContext.instance.cachedDuelResultMessage != null) {
            DuelResult2Message resultMsg = DuelContext.instance.cachedDuelResultMessage;
            GetCompetitionInfoResponseMessage oldCompetitionInfo = UserContext.instance.currentCompetitionInfo;
            GetCompetitionInfoResponseMessage newCompetitionInfo = resultMsg.Competition_info;
            (viewController as DuelResultViewController).AnimateCompetitionInfo(oldCompetitionInfo, newCompetitionInfo);
        }

        // Both paths reach UpdateUserContext: the coroutine calls it once the tab is initialised,
        // and the else branch calls it directly.
        if (UserContext.instance.needToPlayRewardAnim) {
            StartCoroutine(DoCollectRewardAnimation(null));

            //fix MP display
            MyDetailTab tab = mMyDetailTab as MyDetailTab;
            tab.UpdateMyDetailTab();

        } else {
            UpdateUserContext();
        }
    }

    public bool OnShitlistAddPlayerResponseMessage(ShitlistAddPlayerResponseMessage msg) {
        // Input is re-enabled and the button state refreshed whatever the response code;
        // isInShitlist changes only on success.
        Enable = true;

        if (msg.Code == GENERIC_CODE.OPERATION_RESULT_SUCCESS) {
            isInShitlist = true;
        }

        (viewController as DuelResultViewController).SetShitlistStatus(isInShitlist);
        return false;
    }

    public bool OnShitlistRemovePlayerResponseMessage(ShitlistRemovePlayerResponseMessage msg) {
        Enable = true;

        if (msg.Code == GENERIC_CODE.OPERATION_RESULT_SUCCESS) {
            isInShitlist = false;
        }

        (viewController as DuelResultViewController).SetShitlistStatus(isInShitlist);
        return false;
    }

    public bool OnStealMoneyResponseMessage(StealMoneyResponseMessage msg) {
        Enable = true;
        HNMessageHandler.instance.OnStealMoneyResponseMessage(msg);
        if (msg.Is_cost_energy) {
            (viewController as DuelResultViewController).ShowLoseEnergyEffect();
        }
        // Saves needAskForNewMissions before UpdateMissionManager clears it, then ORs it back, so
        // a request already pending from the duel result is kept. The option is WithInsertion when
        // the manager has old mission data, otherwise SendSignal.
        bool askForNewMissions = MissionScene.needAskForNewMissions;
        UpdateMissionManager(
            msg.Mission_progress,
            msg.Mission_rankup_reward,
            UserContext.instance.missionManager.hasOldMissionData ? MissionManager.UpdateMissionOption.WithInsertion : MissionManager.UpdateMissionOption.SendSignal);
        MissionScene.needAskForNewMissions |= askForNewMissions;
        return true;
    }

    private Hashtable RefreshPage() {
        // Builds the table the view loads: opponent name, shitlist state, gang tag (null without
        // gang info), locked buttons, result-specific entries, boss flag, level, bounty, weapon
        // grade and badge. After loading it, it sets up competition info. The table is returned
        // for CreateCharacters.
        Hashtable data = new Hashtable();
        
        data.Add("oppName", DuelContext.instance.opponent.Name);

        data.Add("isInShitList", (isInShitlist ? "true" : "false"));
        data.Add("oppGangTag", null);
        if(DuelContext.instance.opponent.Gang_info != null) {
            data["oppGangTag"] = DuelContext.instance.opponent.Gang_info.Tag;
        }
        // Entries are the button object names that OnLock checks through the parent name. Telegram
        // is also locked when the opponent is not a real player.
        ArrayList lockedBtns = new ArrayList();

        if (!TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.SHITLIST)) {
            lockedBtns.Add("Shitlist");
        }
        if (!TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.STEAL_GOLD)) {
            lockedBtns.Add("StealGoldBtn");
        }
        if (!TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.SEND_TELEGRAM) || !DuelContext.instance.opponent.IsRealPlayer) {
            lockedBtns.Add("SendTelegramBtn");
        }
        data["lockedBtns"] = lockedBtns;

        if (type == "draw") {                                           // DRAW SITUATION
            AddDrawPageParams(data);
        } else if (type == "win") {                                     // WIN SITUATION
            AddWinPageParams(data);
        } else {                                                        // LOSE SITUATION
            AddLosePageParams(data);
        }

        if (UserContext.instance.missionManager.IsBoss(DuelContext.instance.opponent.Id)) {
            data["boss"] = true;
        }

        HNPlayer opponent = DuelContext.instance.opponent;
        data["opponentLevel"] = opponent.Level.ToString();
        data["opponentBounty"] = opponent.Bounty.ToString();
        if (DuelContext.instance.opponentData != null) {
            TPlayerItem weapon = DuelContext.instance.opponentData.Duel_weapon_item;
            // The weapon grade is added only when opponent data and a duel weapon exist; otherwise
            // the key is absent.
            if (weapon != null) {
                TWeaponLevel weaponLevelConfig = ItemConfigManager.GetWeaponLevelConfig(weapon.Slug, weapon.Level);
                data["opponentWeaponGrade"] = weaponLevelConfig.Grade;
            }
        }
        data["opponentBadge"] = opponent.Badge_info;

        viewController.LoadData(data);

        if (DuelContext.instance.cachedDuelResultMessage != null) {
            DuelResult2Message resultMsg = DuelContext.instance.cachedDuelResultMessage;
            GetCompetitionInfoResponseMessage newCompetitionInfo = resultMsg.Competition_info;
            // Shown only when the result asks for it and the group id is above 0. Animation is
            // chosen only when old info exists and group, rank or score changed. Old rank 12 and
            // new rank 9 shows the old info now and animates in SceneDidAppear; identical info is
            // stored at once and shown unchanged.
            if (resultMsg.Show_competition_info && newCompetitionInfo != null && newCompetitionInfo.Group_id > 0) {
                GetCompetitionInfoResponseMessage oldCompetitionInfo = UserContext.instance.currentCompetitionInfo;

                bool shouldAnimate = oldCompetitionInfo != null &&
                                    (oldCompetitionInfo.Group_id != newCompetitionInfo.Group_id ||
                                    oldCompetitionInfo.Rank != newCompetitionInfo.Rank ||
                                    oldCompetitionInfo.Score != newCompetitionInfo.Score);

                if (shouldAnimate) {
                    shouldAnimateCompetitionInfo = true;
                    (viewController as DuelResultViewController).RefreshCompetitionInfo(oldCompetitionInfo);
                } else {
                    UserContext.instance.UpdateCurrentCompetitionInfo(newCompetitionInfo);
                    (viewController as DuelResultViewController).RefreshCompetitionInfo(newCompetitionInfo);
                }
            } else {
                (viewController as DuelResultViewController).RefreshCompetitionInfo(null);
            }
        }

        return data;
    }

    private void AddDrawPageParams(Hashtable data)
    {
        data.Add("result", "draw");
        DuelResult2Message msg = DuelContext.instance.cachedDuelResultMessage;
        // Null descriptions become empty strings, so the view always gets both keys.
        string reason = msg.Desc1 != null ? msg.Desc1 : string.Empty;
        string drawReasonDetail = msg.Desc2 != null ? msg.Desc2 : string.Empty;
        data.Add("reason", reason);
        data.Add("drawReasonDetail", drawReasonDetail);
    }

    private void AddWinPageParams(Hashtable data)
    {
        data.Add("result", "win");
        DuelResult2Message msg = DuelContext.instance.cachedDuelResultMessage;
        bool showChickenBG = msg.Result == DUEL_RESULT_CODE.TIMEOUT || msg.Result == DUEL_RESULT_CODE.DRAW_NO_CARD_FORFEIT;
        data.Add("showChickenBG", showChickenBG);
       
        // TIMEOUT wins get hasReward false and no weapon, item, bounty, silver or mastery-point
        // entries.
        bool hasReward = msg.Result != DUEL_RESULT_CODE.TIMEOUT;
        data.Add("hasReward", hasReward);

        if (msg.Result != DUEL_RESULT_CODE.TIMEOUT) {
            // runFromChallenge is consumed here: it is reset once the weapon name is left empty.
            if (DuelContext.instance.runFromChallenge || DuelContext.instance.opponentData == null) {
                data.Add("weapon", string.Empty);
                DuelContext.instance.runFromChallenge = false;
            }else {
                string weaponStr = WeaponUtils.GetWeaponDisplayNameBySlug(DuelContext.instance.opponentData.Duel_weapon_item.Slug);
                data.Add("weapon", weaponStr);
            }
            data.Add("secondaryItem", DuelContext.instance.opponentSecondaryItem == null ? string.Empty : ItemUtilsNew.GetDuelItemNameBySlug(DuelContext.instance.opponentSecondaryItem.Slug));
            data.Add("bounty", msg.Winner_collected_bounty.ToString());
            data.Add("silver", msg.Winner_collected_money.ToString());
            data.Add("mpReward", DuelContext.instance.collectedMasteryPoint);
        }

        // Newlines in Desc are removed before display.
        data.Add("reason", msg.Desc.Replace("\n", string.Empty));
    }

    private void AddLosePageParams(Hashtable data)
    {
        // Unlike the win page, weapon and secondary item are always added, and only the
        // mastery-point entry depends on hasReward.
        data.Add("result", "lost");
        DuelResult2Message msg = DuelContext.instance.cachedDuelResultMessage;
        bool showChickenBG = msg.Result == DUEL_RESULT_CODE.TIMEOUT || msg.Result == DUEL_RESULT_CODE.DRAW_NO_CARD_FORFEIT;
        data.Add("showChickenBG", showChickenBG);

        String weaponStr = string.Empty;
        if (DuelContext.instance.runFromChallenge || DuelContext.instance.opponentData == null)
        {
            // runFromChallenge is consumed here as on the win page; the weapon name stays empty.
            DuelContext.instance.runFromChallenge = false;            
        }
        else
        {
            weaponStr = WeaponUtils.GetWeaponDisplayNameBySlug(DuelContext.instance.opponentData.Duel_weapon_item.Slug); 
        }

        bool hasReward = msg.Result != DUEL_RESULT_CODE.TIMEOUT;
        data.Add("hasReward", hasReward);

        if (hasReward) {
            data.Add("mpReward", DuelContext.instance.collectedMasteryPoint);
        }

        data.Add("weapon", weaponStr);
        data.Add("secondaryItem", DuelContext.instance.opponentSecondaryItem == null ? string.Empty : ItemUtilsNew.GetDuelItemNameBySlug(DuelContext.instance.opponentSecondaryItem.Slug));
        data.Add("reason", msg.Desc.Replace("\n", string.Empty));
        
       
    }
    
    public void OnResultComicDidFinished(string lastPageName)
    {
        // Both comic callbacks receive the last page name; only the features callback uses it to
        // resume the tapped action.
        GoToNextScene();
    }
    
    public void OnFeaturesComicDidFinished(string lastPageName)
    {
        ResumePendingLogic(lastPageName);
    }

    public void OnReturnBtn(GameObject go) {
        // Input is disabled, the duel's results are applied through UpdateUserContext, and then
        // the next scene opens.
        Enable = false;
        UpdateUserContext();        
        GoToNextScene();
    }

    public void OnCollectRewardBtn(GameObject go) {
        Enable = false;

        // During the wildcat tutorial the button requests level 2 from the server and navigation
        // waits for OnUpToLevel2ResponseMessage; otherwise it goes straight to the next scene.
        if (TutorialUtils.IsWildcat)
        {
            TutorialUtils.GoToNextFixedStep();
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.DUEL, LogSystem.TUTORIAL_SUBSTAGE.LOSE3_PLAY_WIN, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.LEVEL_UP_LEVEL2_BUTTON);
            // levelUpTo 2 makes NeedToGoToLevelUpScene true when the response later calls
            // GoToNextScene.
            UserContext.instance.levelUpTo = 2;
            UpToLevel2Message upToLevel2Message = new UpToLevel2Message();
            SocketsManager.instance.Send(upToLevel2Message);
        }
        else
        {
            GoToNextScene();
        }
    }

    public void OnLevelUpBtn(GameObject go) {
        OnCollectRewardBtn(go);
    }

    public void OnCollectRewardFightBtn(GameObject go)
    {
        HNSceneManager.instance.LoadLevel("WildcatScene");
    }

    public bool OnUpToLevel2ResponseMessage(UpToLevel2ResponseMessage msg)
    {
        //for rookie level up display
        UserContext.instance.cachedDuelResultMessage = new DuelResult2Message();
        // The cached result is replaced by a new one whose NewLevel is null, so GoToNextScene
        // builds a LevelUpMessage from the stored level-2 rewards.
        UserContext.instance.cachedDuelResultMessage.Reward_wampum = msg.Reward_wampum;
        // Adds the rewards to the current totals. For a winner, GoToNextScene then overwrites
        // money and wampum with the result's totals plus these rewards, so they are counted once.
        UserContext.instance.me.Wampum = UserContext.instance.me.Wampum + msg.Reward_wampum;
        UserContext.instance.me.Money = UserContext.instance.me.Money + msg.Reward_silver;

        upToLevel2SilverReward = msg.Reward_silver;
        upToLevel2WampumReward = msg.Reward_wampum;
        upToLevel2HpReward = msg.Hp_increase;

        GoToNextScene();
        return true;
    }

    private void UpdateUserContext() {
        if (DuelContext.instance != null) {
            DuelContext.instance.UpdateUserContext(); 
        }
    }

    private IEnumerator DoCollectRewardAnimation(RewardAnimController.OnAnimFinished onAnimFinished) {

        // Waits one end-of-frame at a time until the detail tab is initialised. It then applies
        // the duel's results, flags the user context for update, and gives the tab the start
        // positions of the silver, XP and mastery icons. With no detail tab it logs an error and
        // stops. SceneDidAppear passes a null finish callback.
        MyDetailTab tab = mMyDetailTab as MyDetailTab;

        if (tab == null) {
            HNDebug.LogError("[DuelResult] No MyDetailTab for the collect reward animation!");
            yield break;
        }

        while (!tab.IsInited) {
            yield return new WaitForEndOfFrame();
        }

        UpdateUserContext();
        UserContext.instance.needsUpdate = true;

        //compute the start position for icons first
        //The event of clicking result scene's button will almost at the same time
        //that options (panel open and close) click event raised. So should get correct info
        //here for position.
        RewardsContainer rewardsContainer = (viewController  as DuelResultViewController).rewardsContainer;
        tab.UpdateCollectRewardAnimStartPosition(rewardsContainer.silverIconPosition, rewardsContainer.xpIconPosition, rewardsContainer.mpIconPosition);


        tab.collectAnimCallback = onAnimFinished;
    }

    public void OnShitlist(GameObject go) {
        TutorialMask.Instance.Hide();
        
        // With the shitlist comic pending, the comic opens and the change waits for
        // ResumePendingLogic and the next SceneDidAppear; otherwise the add or remove request goes
        // out now. The pending name is cleared either way.
        if (comicPageToShowInDuelResult == "shitlist") {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SHITLIST, LogSystem.TUTORIAL_SUBSTAGE.POP_COMIC, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.FEATURE_BUTTON, false);
            
            ComicScene.OpenScene(PAGE_TYPE.FEATURES, true, OnFeaturesComicDidFinished);
            comicPageToShowInDuelResult = null;
        }else {
            SendMessageToChangeShitlist();
        }

        comicPageToShowInDuelResult = null;
    }

    public void OnStealGoldBtn(GameObject go) {
        // Input stays disabled until the steal-money reply re-enables it, including when the comic
        // opens first and the request is sent on resume.
        Enable = false;
        TutorialMask.Instance.Hide();

        if (comicPageToShowInDuelResult == "steal") {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.STEAL_GOLD, LogSystem.TUTORIAL_SUBSTAGE.POP_COMIC, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.FEATURE_BUTTON, false);
            
            ComicScene.OpenScene(PAGE_TYPE.ACTION, true, OnFeaturesComicDidFinished);
            comicPageToShowInDuelResult = null;
        } else {
            SendMessageToStealMoney(false);
        }

        comicPageToShowInDuelResult = null;
    }

    public void OnSendTelegramBtn(GameObject go) {
        TutorialMask.Instance.Hide();

        // On the comic path input stays enabled; only the direct path disables it before opening
        // the compose scene.
        if (comicPageToShowInDuelResult == "telegraph") {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TELEGRAM, LogSystem.TUTORIAL_SUBSTAGE.POP_COMIC, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.FEATURE_BUTTON, false);
            ComicScene.OpenScene(PAGE_TYPE.TELEGRAM, false, OnFeaturesComicDidFinished);
            comicPageToShowInDuelResult = null;
        } else {
            Enable = false;
            TrySendingTelegram();
        }

        comicPageToShowInDuelResult = null;
    }

    public void OnCompetitionInfo(GameObject go) {
        CompetitionHelpDialog.Open();
    }

    /// <summary>
    /// lock
    /// </summary>
    /// <param name="go"></param>
    public void OnLock(GameObject go) {
        // Locked-feature prompts are suppressed during FIXED_NEW_INVITED_GUY_STEP6; the parent
        // object name selects which feature to prompt.
        if (TutorialUtils.currentFixedStep != (int)TutorialUtils.TUTORIAL_FIXED_STEPS.FIXED_NEW_INVITED_GUY_STEP6) {
            if (go.transform.parent.name == "StealGoldBtn") {
                TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.STEAL_GOLD);
            } else if (go.transform.parent.name == "Shitlist") {
                TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.SHITLIST);
            } else if (go.transform.parent.name == "SendTelegramBtn") {
                TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.SEND_TELEGRAM);
            }
        }
    }

    public void GoToNextScene() {
        if (UserContext.instance.me.Id == DuelContext.instance.cachedDuelResultMessage.Winner.Id) {  //synchornize data  
            // Money and wampum are copied from the result, plus any level-2 reward, only when this player won.
            UserContext.instance.me.Money = DuelContext.instance.cachedDuelResultMessage.Winner.Money + upToLevel2SilverReward;
            UserContext.instance.me.Wampum = DuelContext.instance.cachedDuelResultMessage.Winner.Wampum + upToLevel2WampumReward;
        }       

        // Priority order: level-up scene, then daily surprise, then mission scene, then saloon.
        if (NeedToGoToLevelUpScene()) {                 //level up scene
            // With levelUpTo set but no cached result in UserContext, the saloon opens instead of
            // the level-up scene.
            if (UserContext.instance.cachedDuelResultMessage != null)
            {
                // A null NewLevel, as in the message made by OnUpToLevel2ResponseMessage, is
                // filled from levelUpTo, the cached slugs and the stored level-2 rewards.
                if (UserContext.instance.cachedDuelResultMessage.NewLevel == null)//for rookie level up profit
                {
                    LevelUpMessage levelUpMessage = new LevelUpMessage();
                    levelUpMessage.Level = (short)UserContext.instance.levelUpTo;
                    levelUpMessage.Equip_slugs = UserContext.instance.cachedDuelResultMessage.Equip_slugs;
                    levelUpMessage.Wear_slugs = UserContext.instance.cachedDuelResultMessage.Wear_slugs;
                    levelUpMessage.Hp_increase = upToLevel2HpReward;
                    levelUpMessage.Wampum_increase = upToLevel2WampumReward;
                    levelUpMessage.Money_increase = upToLevel2SilverReward;
                    UserContext.instance.cachedDuelResultMessage.NewLevel = levelUpMessage;
                }

                LevelUpScene.Open(UserContext.instance.cachedDuelResultMessage.NewLevel, LevelUpScene.YeeHawExit.OpenNewScene);
            }
            else
            {
                SaloonScene.Open();
            }
        } else if (NeedToGoToDailySurprise()) {         //go to surprise
            DailySurpriseScene.Open(DailySurpriseScene.OpenScenario.DuelResult);
        } else if (NeedToGoToMissionScene()) {          // go to mission scene
            MissionScene.Open();
        } else {                                        //go to saloon
            SaloonScene.Open();
        }
    }

    private bool NeedToGoToDailySurprise() {
        // True when the duel counted as a play (see InitData) and a daily surprise item is
        // waiting.
        if (UserContext.instance.afterOnePlay && UserContext.instance.dailySurpriseItem != null) {
            return true;
        }
        return false;
    }

    private bool NeedToGoToLevelUpScene() {
        if (UserContext.instance == null) {
            return false;
        }
        // A value above 0 means a level-up is pending: InitData sets it on a win that raised the
        // level, and the wildcat collect button sets it to 2.
        return UserContext.instance.levelUpTo > 0;
    }

    private bool NeedToGoToMissionScene() {
        if (UserContext.instance == null || DuelContext.instance == null) {
            return false;
        }
        // hasOldMissionData decides; the context checks only guard against a missing instance.
        return UserContext.instance.missionManager.hasOldMissionData;
    }

    private void ResumePendingLogic(string comicName) {
        // Resumes the action whose comic just closed. Shitlist is deferred to SceneDidAppear
        // through the flag; telegram and steal run at once, with the steal marked as tutorial.
        if (comicName == "shitlist") {
            if (!shouldSendMessageToChangeShitlist)
            {
                shouldSendMessageToChangeShitlist = true;
            }
        } else if (comicName == "telegraph") {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TELEGRAM, LogSystem.TUTORIAL_SUBSTAGE.GO_FEATURE, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.SEND_TELEGRAPH_BUTTON, false);
            TrySendingTelegram();
        } else if (comicName == "steal") {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.STEAL_GOLD, LogSystem.TUTORIAL_SUBSTAGE.GO_FEATURE, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.STEAL_GOLD_BUTTON, false);
            SendMessageToStealMoney(true);
        }
    }

    private void SendMessageToChangeShitlist() {
        Enable = false;
        DuelContext d = DuelContext.instance;

        // Sends add when the opponent is not in the shitlist and remove when it is; input stays
        // disabled until the matching response handler runs.
        if (!isInShitlist) {
            ShitlistAddPlayerMessage msg = new ShitlistAddPlayerMessage();
            msg.Player_id = d.opponent.Id;
            SocketsManager.instance.Send(msg);
        } else {
            ShitlistRemovePlayerMessage msg = new ShitlistRemovePlayerMessage();
            msg.Player_id = d.opponent.Id;
            SocketsManager.instance.Send(msg);
        }
    }

    private void SendMessageToStealMoney(bool isTutorial) {
        StealMoneyMessage msg = new StealMoneyMessage();
        msg.Opponent_id = DuelContext.instance.opponent.Id;
        // Always sent with winner status and the result-scene scenario; the tutorial flag comes
        // from the caller.
        msg.Status = PLAYER_STATUS.WINNER;
        msg.Tutorial = isTutorial;
        msg.Scenario = STEAL_MONEY_SCENARIO.SCENARIO_RESULT;
        Enable = false;
        SocketsManager.instance.Send(msg);
    }

    private void TrySendingTelegram() {
        HNPlayer opponent = DuelContext.instance.opponent;
        // Opens the compose scene addressed to the current opponent's id and name.
        TelegramComposeScene.OpenScene(HNSceneManager.SCENE_TRANSITION.WOOSH, opponent.Id, opponent.Name);
        return;
    }

    private void CleanPreviousScene() {
        // Ends every Transition-tagged object whose HNBaseBehaviour is not a DuelScene, then
        // unloads assets no longer referenced. Runs once, on Update's second frame.
        GameObject[] trasObjs = GameObject.FindGameObjectsWithTag("Transition");
        foreach (GameObject t in trasObjs) {
            HNBaseBehaviour dt = t.GetComponent<HNBaseBehaviour>();
            if (dt && !(dt is DuelScene)) {
                dt.End();
            }
        }
        Resources.UnloadUnusedAssets();
    }

    private static string GetResultType(DuelResult2Message msg) {
        DuelContext d = DuelContext.instance;
        // Only same-card and broken-gun draws count as draw; TIMEOUT and DRAW_NO_CARD_FORFEIT
        // become win or lost by id. Returns null and logs an error when my id matches neither
        // side.
        if (msg.Result == DUEL_RESULT_CODE.DRAW_SAME_CARD || msg.Result == DUEL_RESULT_CODE.DRAW_GUN_BROKE) {
            return "draw";
        }

        if (d.me.Id == msg.Winner.Id) {
            return "win";
        }

        if (d.me.Id == msg.Loser.Id) {
            return "lost";
        }

        HNDebug.LogError("Invalid Duel Result");
        return null;
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Open DuelResult scene
    /// Should be called by DuelScene or DuelGui, when DuelScene has been loaded
    /// </summary>
    public static void Open() {
        // Returns at once: WaitForOpenDuelResult and DoOpen are handed to AppController's
        // CheckCoroutineAndExecCallback, run as a coroutine on AppController.
        AppController.instance.StartCoroutine(AppController.instance.CheckCoroutineAndExecCallback(WaitForOpenDuelResult, DoOpen));
    }

    public static IEnumerator WaitForOpenDuelResult() {
        //wait for level loading complete
        while (HNSceneManager.instance.levelBeingLoaded != null) {
            yield return new WaitForSeconds(0.2f);
        }

        //wait for gui load complete
        while (!DuelScene.IsDuelGuiLoaded()) {
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Do open
    /// </summary>
    private static void DoOpen() {
        // The prefab name is DuelResult plus the title-cased result type plus _Prefab, so each
        // result type has its own prefab under DuelGui.
        string type = Misc.ToTitleCase(GetResultType(DuelContext.instance.cachedDuelResultMessage)) + "_Prefab";
        string prefab = "DuelResult" + type;

        UnityEngine.GameObject go = UnityEngine.Object.Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("DuelGui", prefab)) as UnityEngine.GameObject;
        DuelResult dr = go.GetComponent<DuelResult>();
        // The scene is flagged to need a detail tab before it is pushed with the WOOSH transition.
        dr.needMyDetailTab = true;

        HNSceneManager.instance.PushScene(dr, HNSceneManager.SCENE_TRANSITION.WOOSH);
    }

}
