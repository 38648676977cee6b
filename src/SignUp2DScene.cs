/*
 * GUI layer of sign-up. It takes the typed player name and forwards it to SignUp3DScene, which
 * adds the chosen gender. It also relays keyboard and panel-switch requests to
 * SignUp2DViewController. The confirming flag blocks repeated submissions until SignUp3DScene
 * clears it after a rejected name.
 */
using UnityEngine;

public class SignUp2DScene : HNNGUIiHud
{
    [HideInInspector]
    public bool confirming = false;

    public void OnConfirm(string nameString)
    {
        // Repeat presses are ignored while a name request is outstanding; SignUp3DScene resets
        // this flag only when the server rejects the name.
        if (confirming)
            return;

        confirming = true;
        HNDebug.Log("SignUp2DScene.OnConfirm >> name : " + nameString);

        if (string.IsNullOrEmpty(nameString))
        {
            AlertDialogModule.Alert(string.Empty, HNStrings.Get(HNString.INPUT_PLAYER_NAME), HNStrings.Get(HNString.OK));
            confirming = false;
            return;
        }

        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SIGN_UP,
            LogSystem.TUTORIAL_SUBSTAGE.CREATE_FAKE_PLAYER_NAME,
            LogSystem.TUTORIAL_ACTION.PRESS_BUTTON,
            LogSystem.TUTORIAL_CLICK_TYPE.CREATE_FAKE_PLAYER_BUTTON);

        SignUp3DScene.instance.SendSSOChangeNameMessage(nameString);

    }
    public void ForceKeyboardToShow()
    {
        HNDebug.Log("[SignUp2DScene ForceKeyboardToShow]");

        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SIGN_UP,
        LogSystem.TUTORIAL_SUBSTAGE.CREATE_FAKE_PLAYER_NAME,
        LogSystem.TUTORIAL_ACTION.PRESS_BUTTON,
        LogSystem.TUTORIAL_CLICK_TYPE.INPUT_NAME);

        ((this.viewController as SignUp2DViewController)).ForceKeyboardToShow();
    }

    /// <summary>
    /// Starts the view controller's two-stage slide, moving the hint part out and the input part in
    /// over duration.
    /// </summary>
    public void SwitchParts(bool direction, float duration)
    {
        ((this.viewController as SignUp2DViewController)).SwitchParts(true, duration);
    }
}
