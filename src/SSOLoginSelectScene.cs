/*
 * Offers Facebook login, email login, switching to the login variant, or continuing without an
 * account. Open chooses one of three prefab variants, pushes the scene and adds it to a static
 * list. Continuing may first show a save-character dialog, whose static callback sets a static
 * flag. The first instance whose Update sees that flag calls backToSaloon and clears it. Outcomes
 * reach the IAccountEventHandler given to Open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SSOLoginSelectScene : HNNGUIScene
{
    /// <summary>
    /// When true, LoadData hides the login-later button.
    /// </summary>
    public bool force;

    private IAccountEventHandler handler;

	/// <summary>
	/// Open adds to this list, and OnSaveCharacter removes from it before the scene is popped.
	/// </summary>
	static public List<SSOLoginSelectScene> ssoLoginSelectScenes = new List<SSOLoginSelectScene> ();

    /// <summary>
    /// A static copy of the dialog's yes label, because the static button callback compares titles
    /// and has no instance to read.
    /// </summary>
    private static string confirmButtonTitle;

    public override void Start()
    {
        this.UpdateView();

        LogSystem.LogOpenClientStage(LogSystem.OPEN_CLIENT_STAGE.SCENE, LogSystem.OPEN_CLIENT_SUB_STAGE.SSOLOGIN);
    }

    /// <summary>
    /// Set by the static dialog callback, which cannot reach an instance; Update turns it into a
    /// call to backToSaloon.
    /// </summary>
    static bool isBackToSaloon = false;

    public override void Update()
    {
        if (isBackToSaloon)
        {
            backToSaloon();
            isBackToSaloon = false;
        }
    }

    private void UpdateView()
    {
        Hashtable data = new Hashtable { { "forceLogin", force } };
        this.viewController.LoadData(data);
    }

    public void OnLoginFacebook()
    {
        this.Block();
        HNFacebookConnectorWrapper.StartLogin();

        if(TutorialUtils.CurrentFixedStep == 1)
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.EMAIL_PASSWORD_CONFIRM_FB, LogSystem.TUTORIAL_ACTION.CLICK,  
                LogSystem.TUTORIAL_CLICK_TYPE.CONFIRM_FACEBOOK, true);
        }


    }

    public void OnLoginEmail()
    {
        this.Enable = false;

        if(TutorialUtils.CurrentFixedStep == 1)
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.EMAIL_PASSWORD_CONFIRM_FB, LogSystem.TUTORIAL_ACTION.CLICK,
                LogSystem.TUTORIAL_CLICK_TYPE.CONFIRM_EMAIL, true);
        }

        SSOEmailLoginScene.Open(this.handler);
    }

    public void OnExistAccount()
    {
        // Pushes a new login variant on top of this one, never forced, with the same handler.
        Open(AccountUtils.SSO_SCENE.LOGIN, false, handler);
    }


    public void OnSaveCharacter()
    {
		//do it first. to avoid Ondestroy called and remove later
		ssoLoginSelectScenes.Remove (this);
        HNSceneManager.instance.PopScene(this);
    }

    public void OnLoginLater()
    {

        // Shown only when the save-character info carries a dialog; otherwise the scene goes
        // straight back.
        if (UserContext.instance != null && UserContext.instance.saveCharacterInfo != null && UserContext.instance.saveCharacterInfo.Dialog != null)
        {
            TDialog dialog = UserContext.instance.saveCharacterInfo.Dialog;
            AlertDialogData data = new AlertDialogData(null, OnAlertDialogButtonClicked);
            data.title = dialog.Title;
            data.message = dialog.Desc;
            data.confirmButtonTitle = dialog.Yes_btn;
            confirmButtonTitle = dialog.Yes_btn;
            data.cancelButtonTitle = dialog.No_btn;

            AlertDialogModule.Alert(data);
            return;
        }

        backToSaloon();
    }

    public void backToSaloon()
    {
        this.Enable = false;

        if(TutorialUtils.CurrentFixedStep == 1)
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.EMAIL_PASSWORD_CONFIRM_FB,  LogSystem.TUTORIAL_ACTION.CLICK,
                 LogSystem.TUTORIAL_CLICK_TYPE.BACK_SALOON, true);
        }

        if (this.handler != null)
        {
            this.handler.LoginSSOLater();
        }
    }

    /// <summary>
    /// Any button other than the yes title, matched by text, schedules the return and drops
    /// saveCharacterInfo; yes does nothing here.
    /// </summary>
    public static void OnAlertDialogButtonClicked(string buttonIdentifier, string inputText, object context)
    {
        if (buttonIdentifier != confirmButtonTitle)
        {
            isBackToSaloon = true;
            UserContext.instance.saveCharacterInfo = null;
        }
    }

    /// <summary>
    /// Unknown values keep the bare "SSOLoginSelectScene" name; for example, WELCOME loads
    /// "SSOLoginSelectSceneWelcome". The Facebook finished flag is reset after the push.
    /// </summary>
    public static SSOLoginSelectScene Open(AccountUtils.SSO_SCENE _ssoScene, bool force, IAccountEventHandler handler)
    {
        string prefabName = "SSOLoginSelectScene";
        switch (_ssoScene)
        {
            case AccountUtils.SSO_SCENE.WELCOME:
                prefabName += "Welcome";
                break;
            case AccountUtils.SSO_SCENE.LOGIN:
                prefabName += "Login";
                break;
            case AccountUtils.SSO_SCENE.SAVECHARACTER:
                prefabName += "SaveCharacter";
                break;
            default:
                break;
        }

        GameObject gameObject = (GameObject)GameObject.Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SSOGui", prefabName));
        SSOLoginSelectScene ssoLoginSelectScene = gameObject.GetComponent<SSOLoginSelectScene>();
        ssoLoginSelectScene.force = force;
        ssoLoginSelectScene.handler = handler;

        HNSceneManager.instance.PushScene(ssoLoginSelectScene, HNSceneManager.SCENE_TRANSITION.SCENE_NGUI_FROM_HORIZONTAL);


		ssoLoginSelectScenes.Add (ssoLoginSelectScene);
        HNFacebookConnectorBase.didFinishFacebookLogin = false;
        return ssoLoginSelectScene;
    }
}
