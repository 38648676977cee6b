/*
 * Shows the competition ladder: on appearance it requests the ladder once, blocks view input, and
 * shows an alert if no ladder arrives within a configured timeout. While shown, competition date
 * info is refreshed every 30 seconds from UserContext. Tapping another player's row opens that
 * player's detail scene, either straight from UserContext or after a GetPlayer round trip.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using TalnefenUtils;

public class LadderCompetitionScene : HNNGUIScene
{
    /// <summary>
    /// Assigned by Open before the scene is pushed; Start reads its Name, so the scene has to be
    /// created through Open.
    /// </summary>
    private HNPlayer playerInfo;
    
    /// <summary>
    /// Stays null until a response with a non-null ladder arrives, and serves as the "loaded" flag
    /// for SceneDidAppear and the timeout.
    /// </summary>
    private List<TLadderInfo> ladder;

    private LadderCompetitionSceneViewController vc 
    {
        get {
            return viewController as LadderCompetitionSceneViewController;
        }
    }

    public override void Start() 
    {
        HNPlayerStateManager.MarkBusy();
        vc.UpdatePlayerName(playerInfo.Name);
    }

    private void OnDestroy() 
    {
        HNPlayerStateManager.UnmarkBusy();
    }

    //-------------------------------------------------------------
    // UI Callbacks

    public void OnMenu()
    {
        LadderHomePageScene.Open(UserContext.instance.me, HNSceneManager.SCENE_TRANSITION.SLIDE_HORIZONTAL);
    }

    public void OnBack()
    {
        HNSceneManager.instance.PopScene(this);
    }
    
    public void OnCompetitionHelp()
    {
        CompetitionHelpDialog.Open();
    }

    //-------------------------------------------------------------
    // UI Life Cycle

    public override void SceneWillAppear()
    {
        base.SceneWillAppear();
        SocketsManager.instance.RegisterMessageHandler(this);
        
        // Cancelling first keeps repeated appearances from stacking timers; the first update runs
        // at once and then every 30 seconds.
        CancelInvoke("UpdateCompetitionInfo");
        InvokeRepeating("UpdateCompetitionInfo", 0, 30.0f);
    }

    public override void SceneDidAppear()
    {
        base.SceneDidAppear();
        
        if (ladder == null) {
            SendCompetitionInfoRequestMessage();
            // Input stays off until a valid ladder response sets ShouldResponse back to true.
            viewController.ShouldResponse = false;
        }
    }
    
    private void UpdateCompetitionInfo()
    {
        if (UserContext.instance.currentCompetitionInfo != null) {
            vc.UpdateCompetitionDateInfo(UserContext.instance.currentCompetitionInfo, UserContext.instance.previousCompetitionInfo);
        }
    }

    private void SendCompetitionInfoRequestMessage()
    {
        GetCompetitionLadderMessage msg = new GetCompetitionLadderMessage();
        SocketsManager.instance.Send(msg);
        
        // Started by name so the response handler can stop it with StopCoroutine("SetTimeout").
        StartCoroutine("SetTimeout");
    }
    
    private IEnumerator SetTimeout()
    {
        // The wait is the serverResponseTimeoutSec config value, 15 seconds when it is not set.
        int timeout = AppController.instance.GetIntConfig("serverResponseTimeoutSec", 15);
    
        yield return new WaitForSeconds(timeout);
        
        if (ladder == null) {
            ShowAlertPopup();
        }
    }

    private void ShowAlertPopup()
    {
        AlertDialogModule.Alert (null, HNStrings.Get("CompetitionTimeoutMsg"), null, HNStrings.Get("OK"), FailedToGetDataCallback, null);
    }

    private void FailedToGetDataCallback(string buttonIdentifier, string inputText, object context)
    {
        // The scene is popped only when it is still current and its view state is not INVISIBLE;
        // otherwise the alert just closes.
        if (this.IsCurrentScene() && viewState != ViewState.INVISIBLE) {
            HNSceneManager.instance.PopScene(this);
        }
    }

    //-------------------------------------------------------------
    // UI Event Callbacks

    public override void HandleUIEventWithObject(string eventName, GameObject sender)
    {
        var playerItem = sender.GetComponent<LadderItem>();
        
        // Senders without a LadderItem and the player's own row are ignored.
        if (playerItem != null && UserContext.instance.me.Id != playerItem.Id) {
            GoToPlayerDetailScene(playerItem.Id);
        }
    }

    private void GoToPlayerDetailScene(long playerId)
    {
        HNPlayer player = UserContext.instance.GetPlayer(playerId);
        
        if (player != null) {
            OpponentDetailScene.Open(player, HNSceneManager.SCENE_TRANSITION.SLIDE_HORIZONTAL, false);
        } else {
            GetPlayerMessage msg = new GetPlayerMessage();
            msg.Player_id = playerId;
            SocketsManager.instance.Send(msg);
            // The scene stays disabled until OnGetPlayerResponseMessage opens the detail scene.
            Enable = false;
        }
    }

    //-------------------------------------------------------------
    // Message Handling

    public bool OnGetPlayerResponseMessage(GetPlayerResponseMessage msg)
    {
        OpponentDetailScene openedScene = OpponentDetailScene.Open(new HNPlayer(msg.Player), HNSceneManager.SCENE_TRANSITION.SLIDE_HORIZONTAL, false);
        openedScene.shitlisted = msg.Is_in_shitlist;

        return true;
    }

    public void OnGetCompetitionLadderResponseMessage(GetCompetitionLadderResponseMessage msg)
    {
        if (msg.Ladder == null) {
            // We got a message from server that we cannot handle, return... 
            StopCoroutine("SetTimeout");
            ShowAlertPopup();
            
            return;
        }
        
        // UserContext is updated before the view controller reads currentCompetitionInfo from it,
        // so the dates come from this response.
        UserContext.instance.UpdateCurrentCompetitionInfo(msg.Current_comp_info);
        vc.UpdateCompetitionDateInfo(UserContext.instance.currentCompetitionInfo, UserContext.instance.previousCompetitionInfo);
        
        ladder = msg.Ladder;

        vc.UpdateLadderInfo(msg.Ladder, msg.Rewards);

        viewController.ShouldResponse = true;
    }
    
    public static LadderCompetitionScene Open(HNPlayer playerInfo, HNSceneManager.SCENE_TRANSITION transition) 
    {
        GameObject sceneObject = UnityEngine.Object.Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", "LadderCompetitionScene")) as GameObject;
        LadderCompetitionScene scene = sceneObject.GetComponent<LadderCompetitionScene>();
        // Set before PushScene so the player is in place when Start uses it.
        scene.playerInfo = playerInfo;
        
        HNSceneManager.instance.PushScene(scene, transition);
        return scene;
    }
}
