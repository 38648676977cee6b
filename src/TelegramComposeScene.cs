/*
 * Pushed scene for writing a telegram to one opponent. OpenScene loads the compose prefab, from
 * SaloonGui and otherwise DuelGui, stores the opponent and pushes the scene; SceneDidAppear then
 * registers it for socket messages and focuses the input. A send click reaches HandleSendEvent
 * through TELEGRAM_COMPOSE_SEND, which disables the scene and sends a ChatMessage.
 * OnChatResponseMessage then either shows a server dialog and re-enables the scene, or stores the
 * sent chat locally and leaves for the list scene. The player is marked busy from Start until
 * OnDestroy.
 */
using UnityEngine;
using Uri = System.Uri;

public class TelegramComposeScene : HNNGUIScene {
    private static readonly string TELEGRAM_COMPOSE_PREFAB_PATH = "ComposePrefab";

    /// <summary>
    /// Kept as int; OpenScene narrows the long id it receives.
    /// </summary>
    private int opponentId;
    private string opponentName;
    /// <summary>
    /// Holds the unescaped text of the last send so OnChatResponseMessage can store it as the chat
    /// content.
    /// </summary>
    private string escapedMessage;

    /// <summary>
    /// Set by GoToTelegramListScene when the list scene opens on top; SceneDidDisappear then pops
    /// this scene.
    /// </summary>
    private bool removeAfterDisappear = false;

    public AudioClip sendTelegramSound;

    public override void Start() {
        HNPlayerStateManager.MarkBusy();
    }

    /// <summary>
    /// While enabled, a pending remote notification deselects the input and runs the back flow,
    /// which may open a confirmation dialog.
    /// </summary>
    public override void Update() {
        if (!Enable) {
            return;
        }
        if (!AppController.instance.hasPendingMessage) {
            return;
        }
        System.Collections.IDictionary remokeNotification = AppController.instance.remoteNotification;
        if (remokeNotification == null) {
            return;
        }

        TelegramComposeViewController viewController = this.viewController as TelegramComposeViewController;
        viewController.input.selected = false;
        HandleBackEvent();
    }

    private void OnDestroy() {
        HNPlayerStateManager.UnmarkBusy();
    }

    /// <summary>
    /// The draft is cleared only when the opponent id changes, so reopening the scene for the same
    /// opponent keeps the text.
    /// </summary>
    public void Refresh(int opponentId, string opponentName) {
        bool refreshInputString = this.opponentId != opponentId;
        this.opponentId = opponentId;
        this.opponentName = opponentName;

        TelegramComposeViewController composeViewController = this.viewController as TelegramComposeViewController;
        composeViewController.SetReceiverName(opponentName);
        if (refreshInputString) {
            composeViewController.ResetComposingString();
        }
    }

    public override void SceneDidAppear() {
        SocketsManager.instance.RegisterMessageHandler(this);
        TelegramComposeViewController composeViewController = this.viewController as TelegramComposeViewController;
        composeViewController.SetReceiverName(opponentName);

        // When the previous scene is a ComicScene, that scene is popped so this scene does not
        // return to it.
        if (HNSceneManager.instance.prevScene != null && HNSceneManager.instance.prevScene.GetType() == typeof(ComicScene)) {
            HNSceneManager.instance.PopScene(HNSceneManager.instance.prevScene);
        }

        UICamera.selectedObject = composeViewController.input.gameObject;

        base.SceneDidAppear();
    }

    public override void SceneDidDisappear() {
        base.SceneDidDisappear();

        // Acts only after a send opened the list scene; it pops itself once it is the previous
        // scene and the list is current.
        if (!removeAfterDisappear) {
            return;
        }
        if (HNSceneManager.instance.prevScene == this &&
            HNSceneManager.instance.currentScene.GetType() == typeof(TelegramListScene)) {
            HNSceneManager.instance.PopScene(this);
        }
    }

    // message event handler
    public override void AddEventListener() {
        Messenger.MarkAsPermanent(MessengerEventType.TELEGRAM_COMPOSE_SEND);
        Messenger.MarkAsPermanent(MessengerEventType.TELEGRAM_COMPOSE_BACK);

        Messenger.AddListener<string>(MessengerEventType.TELEGRAM_COMPOSE_SEND, HandleSendEvent);
        Messenger.AddListener(MessengerEventType.TELEGRAM_COMPOSE_BACK, HandleBackEvent);
    }

    public override void RemoveEventListener() {
        Messenger.RemoveListener<string>(MessengerEventType.TELEGRAM_COMPOSE_SEND, HandleSendEvent);
        Messenger.RemoveListener(MessengerEventType.TELEGRAM_COMPOSE_BACK, HandleBackEvent);
    }

    /// <summary>
    /// Disabling the scene stops Update from reacting to notifications while the server reply is
    /// pending. Uri.UnescapeDataString turns "HI%20THERE" into "HI THERE"; the sent text is
    /// upper-cased, while the stored copy keeps its case.
    /// </summary>
    public void HandleSendEvent(string message) {
        HNDebug.Log("TelegramComposeScene.HandleSendEvent : " + message);
        Enable = false;

        escapedMessage = Uri.UnescapeDataString(message);
        ChatMessage chatMessage = new ChatMessage();
        chatMessage.Opponent_id = opponentId;
        chatMessage.Desc = escapedMessage.ToUpper();
        SocketsManager.instance.Send(chatMessage);
        AudioController.PlaySoundClip(sendTelegramSound, AppController.instance.gameObject, true);
    }

    public void HandleBackEvent() {
        HNDebug.Log("TelegramComposeScene.HandleBackEvent");
        Enable = false;

        TelegramComposeViewController composeViewController = this.viewController as TelegramComposeViewController;
        // Text that would be lost triggers a Cancel/Delete dialog answered by OnCancelConfirmed;
        // otherwise the scene pops at once.
        if (!composeViewController.CouldCancelWithoutConfirmation()) {
            AlertDialogModule.Alert(null, HNStrings.Get(HNString.DeleteMessageConfirm), HNStrings.Get(HNString.Cancel), HNStrings.Get(HNString.Delete), OnCancelConfirmed, null);
        } else {
            HNSceneManager.instance.PopScene(this);
        }
    }

    #region UI Event Handle
    public void OnBack() {
        HandleBackEvent();
    }

    public void OnCancelConfirmed(string identifier, string inputText, object context) {
        // The identifier is compared with the localized Cancel string: Cancel re-enables the
        // scene, any other answer pops it.
        if (identifier == HNStrings.Get(HNString.Cancel)) {
            Enable = true;
        } else {
            HNSceneManager.instance.PopScene(this);
        }
    }
    #endregion
    #region Handle Server Response

    public bool OnChatResponseMessage(ChatResponseMessage msg) {
        // A dialog in the reply means the send failed; it is shown and the scene re-enabled so the
        // user can try again.
        if (msg.Dialog != null) {
            AlertDialogModule.Alert(msg.Dialog);
            Enable = true;
            return true;
        }

        // Builds the local copy of the sent message with a generated id, marked as sent by me and
        // already read.
        TChat chat = new TChat();
        chat.Chat_id = UserContext.instance.GenerateChatId();
        chat.Opponent_id = opponentId;
        chat.Timestamp = msg.Timestamp;
        chat.Opponent_name = opponentName;
        chat.Content = escapedMessage;
        chat.Is_send_from_me = true;
        chat.Is_read = true;

        UserContext.instance.AddChatMessage(chat);
        if (AppController.instance.currentLevel == "DuelScene" || AppController.instance.currentLevel == "ChallengeScene") {
            // pop scene for duel case
            HNSceneManager.instance.PopScene(this);
            return true;
        }

        GoToTelegramListScene();

        return true;
    }

    /// <summary>
    /// Reply to the ListChatMessage sent by GoToTelegramListScene; the chat list is applied before
    /// the list scene opens.
    /// </summary>
    public bool OnListChatResponseMessage(ListChatResponseMessage msg) {
        HNMessageHandler.instance.HandleListChatResponseMessage(msg);

        TelegramListScene.OpenScene(HNSceneManager.SCENE_TRANSITION.SLIDE_RIGHT, true);

        return true;
    }

    private void GoToTelegramListScene() {
        HNScene prevScene = HNSceneManager.instance.GetPrevScene();

        // When the list scene is underneath, it is flagged for the new message and this scene
        // pops; otherwise the list is opened on top, after first fetching the chat list if a
        // message is pending.
        if (prevScene.GetType() == typeof(TelegramListScene)) {
            TelegramListScene telegramScene = prevScene as TelegramListScene;
            telegramScene.hasNewSendFromMe = true;
            HNSceneManager.instance.PopScene(this);
        } else {
            removeAfterDisappear = true;

            if (AppController.instance.hasPendingMessage) {
                SocketsManager.instance.Send(new ListChatMessage());
            } else {
                TelegramListScene.OpenScene(HNSceneManager.SCENE_TRANSITION.SLIDE_RIGHT, true);
            }
        }
    }
    #endregion
    #region open scene

    public static void OpenScene(HNSceneManager.SCENE_TRANSITION transition, long opponentId, string opponentName) {
        Object prefab = WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", TELEGRAM_COMPOSE_PREFAB_PATH);
        if (prefab == null) {
            prefab = WWWResourceManager.Instance().GetNGUIPrefab("DuelGui", TELEGRAM_COMPOSE_PREFAB_PATH);
        }
        if (prefab != null) {
            GameObject go = Instantiate(prefab) as GameObject;
            go.name = "TelegramComposeScene";
            TelegramComposeScene composeScene = go.GetComponent<TelegramComposeScene>();
            composeScene.opponentId = (int)opponentId;
            composeScene.opponentName = opponentName;
            HNSceneManager.instance.PushScene(composeScene, transition);
        }
    }

    #endregion
}
