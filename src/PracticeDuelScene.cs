/*
 * Runs the practice duel, which also serves as the fixed-step tutorial. Start waits for the duel
 * GUI to load, creates the player, three cardboard targets and the GUI, begins the duel, and then
 * applies the current tutorial step. TutorialUtils.CurrentFixedStep decides which targets are
 * alive, which GUI pieces show and where the bullet manager sits. Each kill goes through
 * OpponentDead, to tutorial handling until the fixed steps finish and to normal handling
 * afterwards. Normal handling shows a "more or finish" dialog once no target is left standing. The
 * static cardboards list is shared by all of these and is cleared when the scene is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PracticeDuelScene : DuelScene
{
    /// <summary>
    /// Bullet count forced at the RELOAD_1 step, and again after steps 4 to 6 are cleared.
    /// </summary>
    const int RELOAD_1_BULLET_NUMBER = 2;

    /// <summary>
    /// Static, so it outlives the scene object until OnDestroy clears it. Index order is fixed by
    /// CreateOpponents, and the tutorial switch relies on indices 0, 1 and 2.
    /// </summary>
    static List<CardboardOpponentController> cardboards = new List<CardboardOpponentController>();

    /// <summary>
    /// Starts at 0, so the first random pick in steps 7 and 8 never lands on index 0.
    /// </summary>
    protected int lastRandomIndex;
    protected Transform bulletManagerTransform;

    public override IEnumerator Start()
    {
        WWWResourceManager.Instance().LoadNGUIResources("DuelGui", OnGUILoaded);

        // Polls once per frame until the GUI load callback has set the flag; nothing below touches
        // GUI objects before then.
        while (!isDuelGuiLoaded) {
            yield return 0;
        }

        SaloonAudioController.instance.Stop();
        CacheReferences();

        CreatePlayer();
        CreateOpponents();
        CreateGUI();

        // Paired with UnmarkBusy in OnDestroy and in OnAlert's leave path.
        HNPlayerStateManager.MarkBusy();
        yield return 0; //in NGUI, a frame to update that "turn on" a object inside a script is not enough.
        yield return 0; //so, we need to wait for another additional frame to "update" co-routine.

        // Begin is called only if the scene is still in its Constructed phase.
        if (phase == HNBaseBehaviour.BehaviourPhase.Constructed) {
            HNDebug.Log("[PracticeDuelScene Start] invoke Begin()");
            Begin();
        }

        yield return 0;
        // Read one frame after Begin. UpdateForTutorial and SetGuiForTutorial dereference this
        // field, so both must run after this line.
        bulletManagerTransform = player.weapon.bulletManager.transform;

        if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.TUTORIAL_FIXED_STEPS.RELOAD_1) { // reload one bullet
            player.weapon.ForceSetBulletNumber(RELOAD_1_BULLET_NUMBER);
        }
        // Everyone is revived first, then UpdateTutorialStatus may kill some targets again for the
        // current step.
        ReviveAll();

        UpdateForTutorial();
        UpdateTutorialStatus();
    }

    public override void OnLevelWillUnload()
    {
        // Handlers are unregistered and the scene disabled before the weapon and item are ended,
        // so no input reaches them while they shut down.
        UnregisterHandlers();
        Enable = false;
        if (player) {
            if (player.weapon) {
                player.weapon.End();
            }
            if (player.item) {
                player.item.End();
            }
        }
        SocketsManager.instance.UnregisterMessageHandler(this);
        //make sure this block can be released
        if (HNSceneManager.instance.currentScene == this) {
            // Releases a block left by OnAlert's Block call when the player leaves practice.
            HNSceneManager.instance.currentScene.Unblock(false);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        SaloonScene.needPlayGuitarSound = true;
        cardboards.Clear();
        HNPlayerStateManager.UnmarkBusy();

        //if destroyed already, don't call
        if (DuelContext.instance != null &&
            DuelContext.instance.duelType == DuelContext.DuelType.PRACTICE) {
            DuelContext.Reset();
        }
    }

    protected void CreateOpponents()
    {
        // All three targets come from the same prefab and differ only in position. The first one
        // also becomes the inherited opponent field.
        GameObject d1 = (GameObject)Instantiate(Resources.Load("Duel/CardboardOpponent", typeof(GameObject)));
        opponent = d1.GetComponent<CardboardOpponentController>();
        d1.transform.localPosition = new Vector3(-2, 5, 8);

        GameObject d2 = (GameObject)Instantiate(Resources.Load("Duel/CardboardOpponent", typeof(GameObject)));
        d2.transform.localPosition = new Vector3(6, 5, 4);
        CardboardOpponentController opponent2 = d2.GetComponent<CardboardOpponentController>();

        GameObject d3 = (GameObject)Instantiate(Resources.Load("Duel/CardboardOpponent", typeof(GameObject)));
        CardboardOpponentController opponent3 = d3.GetComponent<CardboardOpponentController>();
        d3.transform.localPosition = new Vector3(13, 5, 19);

        // opponent is typed as the base controller, hence the cast. The order added here defines
        // indices 0, 1 and 2.
        cardboards.Add((CardboardOpponentController)opponent);
        cardboards.Add(opponent2);
        cardboards.Add(opponent3);
    }

    protected void UpdateForTutorial()
    {
        // Once practice is done, the bullet manager is left where the weapon placed it.
        if (TutorialUtils.IsAfterPractice) {
            return;
        }
        // Before practice finishes, the bullet manager drops to local y -99. Before RELOAD_1 it is
        // also shifted one world unit left, which SetGuiForTutorial later undoes.
        bulletManagerTransform.localPosition = new Vector3(bulletManagerTransform.localPosition.x, -99, bulletManagerTransform.localPosition.z);
        if (TutorialUtils.CurrentFixedStep < (int)TutorialUtils.TUTORIAL_FIXED_STEPS.RELOAD_1) {
            bulletManagerTransform.position = new Vector3(bulletManagerTransform.position.x - 1, bulletManagerTransform.position.y, bulletManagerTransform.position.z);
        }
    }

    /// <summary>
    /// Re-applies the head text, the target set and the GUI for the current step. It is called
    /// again whenever a kill advances or repeats a step.
    /// </summary>
    protected void UpdateTutorialStatus()
    {
        if (TutorialUtils.IsAfterPractice) {
            return;
        }

        if (gui != null && gui.tutorialHead != null) {
            gui.tutorialHead.DisplayedText = TutorialUtils.TutorialHeadMessage;
        }

        SetOpponentsForTutorial();
        SetGuiForTutorial();
    }

    /// <summary>
    /// Step 3 leaves only index 1 alive, and step 4 leaves indices 0 and 2 alive. Steps 7 and 8
    /// leave one random target alive, and every other step revives all.
    /// </summary>
    protected void SetOpponentsForTutorial()
    {
        switch (TutorialUtils.CurrentFixedStep) {
        case 3:
            KillAll();
            cardboards[1].isDead = false;
            break;
        case 4:
            KillAll();
            cardboards[0].isDead = cardboards[2].isDead = false;
            break;
        case 7:
        case 8:
            KillAll();
            // With three cardboards the range bounds are 0 and 2. The loop redraws until the pick
            // differs from the previous one, so the same target never appears twice in a row.
            int randomIndex = NGUITools.RandomRange(0, cardboards.Count - 1);
            while (randomIndex == lastRandomIndex) {
                randomIndex = NGUITools.RandomRange(0, cardboards.Count - 1);
            }
            CardboardOpponentController o = cardboards[randomIndex];
            lastRandomIndex = randomIndex;
            o.isDead = false;

            break;
        default:
            ReviveAll();
            break;
        }
    }

    /// <summary>
    /// Step 3 shows the aiming prompt and disables settings. Steps 5 and 6 hide the prompt and
    /// enable settings, with step 5 adding a pulsing scale animation. Step 9 and every other step
    /// disable settings.
    /// </summary>
    protected void SetGuiForTutorial()
    {
        switch (TutorialUtils.CurrentFixedStep) {
        case 3:
            if (gui.aimingPrompt) {
                gui.aimingPrompt.gameObject.SetActive(true);
            }
            gui.practiceSettings.Disable();
            break;
        case 5:
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.Practice, LogSystem.TUTORIAL_SUBSTAGE.RELOAD_1_Bullet, LogSystem.TUTORIAL_ACTION.Show);

            if (gui.aimingPrompt) {
                gui.aimingPrompt.gameObject.SetActive(false);
            }
            gui.practiceSettings.EnableSettings();
            gui.practiceSettings.EnableScaleAnimation(3f, 0.95f, 1.05f, 0.3f);
            break;
        case 6:
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.Practice, LogSystem.TUTORIAL_SUBSTAGE.RELOAD_1_Bullet, LogSystem.TUTORIAL_ACTION.Show);

            if (gui.aimingPrompt) {
                gui.aimingPrompt.gameObject.SetActive(false);
            }
            gui.practiceSettings.EnableSettings();
            break;
        case 9:
            gui.practiceSettings.Disable();
            break;
        default:
            if (gui.aimingPrompt) {
                gui.aimingPrompt.gameObject.SetActive(false);
            }
            gui.practiceSettings.Disable();
            break;
        }


        // From the step after AIM_2 onward the crosshair is reset to its default color on each
        // update.
        if (TutorialUtils.CurrentFixedStep > (int)TutorialUtils.TUTORIAL_FIXED_STEPS.AIM_2) {
            player.weapon.crosshair.ChangeToDefaultColor();
        }

        if( TutorialUtils.CurrentFixedStep >= (int)TutorialUtils.TUTORIAL_FIXED_STEPS.RELOAD_1 ) {
            // Moves the bullet manager one world unit right, but only while its local x is below
            // -100 and the step has reached RELOAD_1.
            if(bulletManagerTransform.localPosition.x < -100) {
                Vector3 newPos = new Vector3( bulletManagerTransform.position.x + 1, bulletManagerTransform.position.y, bulletManagerTransform.position.z );
                bulletManagerTransform.position = newPos;
            }
        }
    }

    /// <summary>
    /// A hit counts only if the struck collider's direct parent is a cardboard's transform.
    /// Anything else returns null.
    /// </summary>
    public override OpponentController GetOpponentForHit(RaycastHit hit)
    {
        foreach (CardboardOpponentController o in cardboards) {
            if (o.transform == hit.transform.parent) {
                return o;
            }
        }
        return null;
    }

    public override void SendEscapeMessage()
    {
        HNSceneManager.instance.LoadLevel("PreSaloonScene");
    }

    public void OpponentDead(CardboardOpponentController o)
    {
        // Dispatches the kill to tutorial or normal handling depending on whether the fixed steps
        // are finished.
        if (TutorialUtils.FixedStepsFinished) {
            HandleNormalOpponentDead(o);
        }
        else {
            HandleTutorialOpponentDead(o);
        }
    }

    protected bool HasOpponentAlive
    {
        get
        {
            // Returns true as soon as one target is standing. An empty list yields false.
            foreach (CardboardOpponentController o in cardboards) {
                if (!o.isDead) {
                    return true;
                }
            }
            return false;
        }
    }

    protected void HandleNormalOpponentDead(CardboardOpponentController o)
    {
        // The dialog appears only after the last standing target falls.
        if (HasOpponentAlive) {
            return;
        }

        ShowAlert();
    }

    protected void OnAlert(string buttonId, string inputText, object context)
    {
        // The id is compared against the localized cancel title set in ShowAlert. Any other button
        // is treated as stop practicing.
        if (buttonId == HNStrings.Get(HNString.ONE_MORE_ROUND)) {
            // The one-more-round click is logged only up to and including the SIGN_UP step.
            if (TutorialUtils.CurrentFixedStep <= (int)TutorialUtils.TUTORIAL_FIXED_STEPS.SIGN_UP) {
                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.Practice, LogSystem.TUTORIAL_SUBSTAGE.DIALOG_ONE_MORE_ROUND, LogSystem.TUTORIAL_ACTION.ButtonClick, LogSystem.TUTORIAL_CLICK_TYPE.ONE_MORE_ROUND);
            }
            ReviveAll();
        }
        else {
            // At SIGN_UP, leaving opens sign-up. Otherwise the scene is blocked, the busy mark
            // cleared and PreSaloonScene loaded asynchronously.
            if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.TUTORIAL_FIXED_STEPS.SIGN_UP) {
                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.Practice, LogSystem.TUTORIAL_SUBSTAGE.DIALOG_ONE_MORE_ROUND, LogSystem.TUTORIAL_ACTION.ButtonClick, LogSystem.TUTORIAL_CLICK_TYPE.STOP_PRACTICING);
                OptimizationSteps();
                AppController.instance.PrepareSignUp();
            }
            else {
                OptimizationSteps();
                HNSceneManager.instance.currentScene.Block();
                HNPlayerStateManager.UnmarkBusy();
                StartCoroutine(PreLoadSaloon());
            }
        }
    }

    /// <summary>
    /// Runs before both exit paths of the dialog.
    /// </summary>
    void OptimizationSteps()
    {
        ActiveUnuseObjects(true);
        ActiveNGUISceneCamera(true);
        UndoLowEndDeviceOptimize();
    }

    public override void OnApplicationEnterBackground(bool paused)
    {
        base.OnApplicationEnterBackground(paused);

        // Matches the slug set in ShowAlert, so only this scene's dialog is popped when the app
        // goes to the background.
        if (AlertDialogModule.CurrentDialog != null &&
           AlertDialogModule.CurrentDialog.slug == "PRACTICEMOREORFINISH") {
            AlertDialogModule.CurrentDialog.PopOff();
            HNDebug.Log("Remove Practice Dialog");
        }
    }

    protected IEnumerator PreLoadSaloon()
    {
        yield return HNSceneManager.instance.LoadLevelAsync("PreSaloonScene");
    }

    protected void ResetCrossHairColor()
    {
        if (player != null) {
            player.weapon.crosshair.ChangeToDefaultColor();
        }
    }

    /// <summary>
    /// Step 3 advances as soon as the single target falls. Steps 4 to 6 advance only after all
    /// targets fall, then pause and resume the player and reset the bullets to 2. Step 7 re-rolls a
    /// target without advancing. Step 8 advances and shows the dialog. Step 9 clears the head text
    /// and falls back to normal handling.
    /// </summary>
    protected void HandleTutorialOpponentDead(CardboardOpponentController o)
    {
        HNDebug.Log("[PracticeDuelScene HandleTutorialOpponentDead] tutorial step: " + TutorialUtils.CurrentFixedStep);

        switch (TutorialUtils.CurrentFixedStep) {
        case 3:
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.Practice, LogSystem.TUTORIAL_SUBSTAGE.FIRST_AIMING_PRACTICE, LogSystem.TUTORIAL_ACTION.KilledECola);
            TutorialUtils.GoToNextFixedStep();
            UpdateTutorialStatus();
            ResetCrossHairColor();

            break;
        case 4:
        case 5:
        case 6:

            if (HasOpponentAlive) {
                return;
            }
            // Of steps 4 to 6, only the one equal to AIM_2 logs this kill.
            if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.TUTORIAL_FIXED_STEPS.AIM_2) {
                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.Practice, LogSystem.TUTORIAL_SUBSTAGE.FIRST_AIMING_TARGET_PRACTICE, LogSystem.TUTORIAL_ACTION.KilledECola);
            }
            TutorialUtils.GoToNextFixedStep();
            player.Pause();
            player.Resume();
            UpdateTutorialStatus();
            player.weapon.ForceSetBulletNumber(RELOAD_1_BULLET_NUMBER);
            break;
        case 7: // Kill one single opponent
            // The step is not advanced here, so this only picks another random target via
            // SetOpponentsForTutorial.
            UpdateTutorialStatus();
            break;
        case 8:
            TutorialUtils.GoToNextFixedStep();
            gui.tutorialHead.DisplayedText = TutorialUtils.TutorialHeadMessage;
            ShowAlert();
            break;
        case 9:
            gui.tutorialHead.DisplayedText = string.Empty;
            HandleNormalOpponentDead(o);
            break;
        default:
            break;
        }
    }

    protected void ShowAlert()
    {
        // OnAlert receives the result. The confirm button means stop, and the cancel button means
        // one more round.
        var data = new AlertDialogData(null, OnAlert);
        data.slug = "PRACTICEMOREORFINISH";
        data.confirmButtonTitle = HNStrings.Get(HNString.STOP_PRACTICING);
        data.cancelButtonTitle = HNStrings.Get(HNString.ONE_MORE_ROUND);
        data.buttonLayout = TDIALOG_STYLE.TDIALOG_LARGE_BUTTONS;

        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.Practice, LogSystem.TUTORIAL_SUBSTAGE.DIALOG_ONE_MORE_ROUND);
        AlertDialogModule.Alert(data);
    }

    protected void ReviveAll()
    {
        foreach (CardboardOpponentController o in cardboards) {
            o.isDead = false;
        }
    }

    protected void KillAll()
    {
        foreach (CardboardOpponentController o in cardboards) {
            o.isDead = true;
        }
    }


    #region User Interface Override

    public override void OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        // Only the first finger counts, and only while the scene is running.
        if (fingerIndex != 0 || !Running) {
            return;
        }
        if (player.isDebugPanelShowing) {
            return;
        }
        if (gui.SettingsButtonAt(fingerPos)) {
            return;
        }

        player.OnFingerDown(fingerPos);
    }

    public override void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        if (fingerIndex != 0 || !Running) {
            return;
        }
        if (player.isDebugPanelShowing) {
            return;
        }
        // Releases over the run button or the settings button are not passed to the player as
        // shots.
        if (gui.RunButtonIsAt(fingerPos)) {
            return;
        }
        if (gui.SettingsButtonAt(fingerPos)) {
            return;
        }
        player.OnFingerUp(fingerPos);
    }

    public override void OnDrag(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        // Unlike the finger handlers, drag is forwarded even when the scene is not running.
        if (fingerIndex != 0) {
            return;
        }
        player.OnDrag(delta);
    }
    #endregion
}
