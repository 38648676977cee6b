/*
 * Drives the 3D gender-selection step of sign-up and the name request that follows. Awake
 * publishes the static instance, subscribes to taps and socket messages, and adopts the scene's
 * two character objects. Tapping an avatar selects it and shows the keyboard; the first selection
 * also starts the background, HUD and camera transition. SendSSOChangeNameMessage sends the name
 * with the selected gender. On a rejection the player may retry. On success, player info and
 * tutorial progress are updated and the next scene loads after the character's confirm animation.
 * OnDestroy undoes all of this.
 */
using UnityEngine;


public class SignUp3DScene : HN3DScene
{
    /// <summary>
    /// Set in Awake and read by SignUp2DScene to send the name request.
    /// </summary>
    public static SignUp3DScene instance;

    public SignUp2DScene guiHud;
    public Camera renderCamera;
    public SignUpBGController backgroundController;

    private SignUpCharacter maleCharacter;
    private SignUpCharacter femaleCharacter;
    private SignUpCharacter selectedCharacter;

    /// <summary>
    /// Set after a successful name change so later taps on avatars are ignored while the scene
    /// winds down.
    /// </summary>
    private bool confirming = false;
    /// <summary>
    /// Cleared after the first selection, so the transition runs only once however often the player
    /// switches characters.
    /// </summary>
    private bool firstSelect = true;

    public override void Awake()
    {
        base.Awake();

        instance = this;

        FingerGestures.Instance.enabled = true;

        // Prepare input;
        FingerGestures.OnTap += OnTap;

        // Register to Sockets Manager in order to receive messages from server.
        SocketsManager.instance.RegisterMessageHandler(this);

        // Create Characters.
        GameObject maleCharGO = GameObject.Find("Male Character");
        // Both characters are found by name and reparented under this scene at its origin, turned
        // 180 degrees about y.
        maleCharGO.transform.parent = this.transform;
        maleCharGO.transform.localPosition = Vector3.zero;
        maleCharGO.transform.localEulerAngles = Vector3.up * 180f;
        this.maleCharacter = maleCharGO.GetComponent<SignUpCharacter>();

        GameObject femaleCharGo = GameObject.Find("Female Character");
        femaleCharGo.transform.parent = this.transform;
        femaleCharGo.transform.localPosition = Vector3.zero;
        femaleCharGo.transform.localEulerAngles = Vector3.up * 180f;
        this.femaleCharacter = femaleCharGo.GetComponent<SignUpCharacter>();

    }

    public override void Start()
    {
        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SIGN_UP,
           LogSystem.TUTORIAL_SUBSTAGE.SELECT_GENDER);

        SaloonAudioController.instance.PlayStreetNoise();

        SaloonScene.needPlayGuitarSound = true;
    }

    public void OnDestroy()
    {
        // Release input;
        FingerGestures.OnTap -= OnTap;

        // Unregister from Sockets Manager.
        SocketsManager.instance.UnregisterMessageHandler(this);

        // The characters were reparented here in Awake and are destroyed explicitly along with the
        // scene.
        Destroy(this.maleCharacter.gameObject);
        Destroy(this.femaleCharacter.gameObject);
    }

    public void OnTap(int fingerIndex, Vector2 pos, int tapCount)
    {
        HNDebug.Log("[SignUp3DScene OnTap]");

        if (confirming) return;

        // Only taps whose ray hits a collider tagged "AvatarCollider" go further.
        Ray ray = renderCamera.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            HNDebug.Log("hit is not null");
            if (hit.transform.tag != "AvatarCollider")
                return;

            HNDebug.Log("hit.transform.tag == GameUtils.AVATAR_COLLIDER_TAG");

            // The AvatarAnimController above the hit collider names the avatar; "male" picks the
            // male character and any other name the female.
            string avatarType = NGUITools.FindInParents<AvatarAnimController>(hit.transform.gameObject).ObjectRef.name;

            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SIGN_UP,
            LogSystem.TUTORIAL_SUBSTAGE.SELECT_GENDER,
            LogSystem.TUTORIAL_ACTION.PRESS_BUTTON,
            avatarType == "male" ? LogSystem.TUTORIAL_CLICK_TYPE.CLICK_SELECT_GENDER_BOY : LogSystem.TUTORIAL_CLICK_TYPE.CLICK_SELECT_GENDER_GIRL);

            HNDebug.Log("avatarType = " + avatarType);

            SignUpCharacter targetCharacter = (avatarType == "male") ? maleCharacter : femaleCharacter;
            SignUpCharacter otherCharacter = (avatarType == "male") ? femaleCharacter : maleCharacter;

            float timeToMove = targetCharacter.OnSelect();

            HNDebug.Log("timeToMove = " + timeToMove);

            // A zero or negative time from OnSelect means no selection happened, so nothing else
            // changes.
            if (timeToMove > 0)
            {
                otherCharacter.OnSelectOther(timeToMove);

                // Record selected Character.
                selectedCharacter = targetCharacter;

                // Show Keyboard.
                guiHud.ForceKeyboardToShow();

                if (firstSelect)
                {
                    StartTransition();
                }
                
            }
        }
    }

    private void StartTransition()
    {
        if (this.selectedCharacter == null)
            return;

        // The transition lasts as long as the selected character's current animation.
        float duration = this.selectedCharacter.GetCurrentPlayingLength();

        backgroundController.StartTransition(true, duration);
        guiHud.SwitchParts(true, duration);
        renderCamera.animation.Play();

        firstSelect = false;
    }

    public void SendSSOChangeNameMessage(string newName)
    {
        // Build message parameters.
        SSOChangeNameMessage message = new SSOChangeNameMessage();

        message.Username = newName;
        // Gender comes from selectedCharacter, so a character must be chosen before this is
        // called; the same gender is saved locally right after sending.
        message.Is_female = selectedCharacter.isFemale;

        SocketsManager.instance.Send(message);

        AppController.SaveCurrentGenderToPlayerPrefs(selectedCharacter.isFemale);
    }

    /// <summary>
    /// Responded when user change name success or failed.
    /// </summary>
    /// <param name="msg"></param>
    public bool OnSSOChangeNameResponseMessage(SSOChangeNameResponseMessage msg)
    {
        HNDebug.Log("=====OnSSOChangeNameResponseMessage=======" + msg.Result_code.ToString());

        bool needReconfirm = false;

        // Only SUCCESS proceeds. USERNAME_OCCUPIED_BUT_GENDER_DIFF additionally logs a tutorial
        // failure; like every other code, it then needs a new name.
        switch (msg.Result_code)
        {
            case CHANGE_USERNAME_CODE.SUCCESS:
                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SIGN_UP,
                    LogSystem.TUTORIAL_SUBSTAGE.CREATE_FAKE_PLAYER_NAME,
                    LogSystem.TUTORIAL_ACTION.CREATE_NEW_PLAYER_NAME_SUCCESS);

                HandleChangeNameSuccess(msg);
                break;

            case CHANGE_USERNAME_CODE.USERNAME_OCCUPIED_BUT_GENDER_DIFF:
                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SIGN_UP,
                    LogSystem.TUTORIAL_SUBSTAGE.CREATE_FAKE_PLAYER_NAME,
                    LogSystem.TUTORIAL_ACTION.CREATE_NEW_PLAYER_NAME_FAIL);

                needReconfirm = true;
                break;


            default:
                needReconfirm = true;
                break;
        }

        // On failure the server's description is shown and guiHud.confirming is cleared so another
        // name can be sent; on success that flag stays set.
        if (needReconfirm)
        {
            AlertDialogModule.Alert(HNStrings.Get(HNString.WARNING), msg.Desc, HNStrings.Get(HNString.OK));

            // Enable multiply sending.
            guiHud.confirming = false;
        }

        // Returns true for every result code.
        return true;
    }

    private void HandleChangeNameSuccess(SSOChangeNameResponseMessage msg)
    {
        // Update UserContext.
        UserContext tempUC = new UserContext(new HNPlayer(msg.Get_my_info_resp.Player));
        HNDebug.Log("Am I Female? " + UserContext.instance.me.Is_female);
        tempUC.winCount = 0;
        tempUC.loseCount = 0;

        // Player data comes from the get-my-info response embedded in this message, handled as if
        // it had arrived on its own.
        HNMessageHandler.instance.OnGetMyInfoResponseMessage(msg.Get_my_info_resp);

        // Without server sync and above level 2, the tutorial jumps to step 15. Otherwise, if skip
        // was confirmed, it steps on from 14, raises the level to 2, tells the server, and lands
        // on step 15.
        if (Settings.needSyncTUTProgressWithServer == false && UserContext.instance.me.Level > 2)
        {
            TutorialUtils.CurrentFixedStep = 15;
            PlayerPrefs.Save();
        }
        else if (AppController.instance.confirmSkipTutorialFlag == true)
        {
            // If tap 'SKip Tutorial' after tap 'Sign Up' directly.
            TutorialUtils.CurrentFixedStep = 14;
            TutorialUtils.GoToNextFixedStep();

            UserContext.instance.levelUpTo = 2;
            // Send gift to the player, might be possible for 1) jump from first tutorial house game,  2) skip tutorial
            UpToLevel2Message changeTutMsg = new UpToLevel2Message();
            SocketsManager.instance.Send(changeTutMsg);

            TutorialUtils.CurrentFixedStep = 15;
            PlayerPrefs.Save();

            AppController.instance.confirmSkipTutorialFlag = false;
        } 

        if (HNTapjoyController.instance)
        {
            HNTapjoyController.instance.ReachToLevel2();
        }

        if (HNMATController.instance)
        {
            HNMATController.instance.ReachLevel2();
        }

        // Runs after either branch, advancing one more fixed step.
        TutorialUtils.GoToNextFixedStep();

        float timeToTransition = this.selectedCharacter.OnConfirm();
        // SwitchScene runs once the confirm animation time returned by the character has passed.
        Invoke("SwitchScene", timeToTransition);

        // Prevent taping twice, while hide avatar.
        confirming = true;
    }

    private void SwitchScene()
    {
        AccountUtils.SSO_SESSION_STATUS ssoStatus = AccountUtils.GetSSOSessionStatus();
        // A valid or registration-incomplete SSO session goes to PreSaloonScene. Any other status
        // opens account management and records in PlayerPrefs that login follows gender picking.
        if (ssoStatus == AccountUtils.SSO_SESSION_STATUS.SESSION_VALID || ssoStatus == AccountUtils.SSO_SESSION_STATUS.REGISTRATION_INCOMPLETE)
        {
            HNSceneManager.instance.LoadLevel("PreSaloonScene");
        }
        else
        {
            AccountManageScene.Open(AccountUtils.SITUATION.FIRST_SINGUP_CHOOSE_GENDER);
            PlayerPrefs.SetInt("SSO_LOGIN_AFTER_GENDER_PICKING", 1);
        }
    }
}
