/*
 * Compose view with the text input, receiver label, send button collider and character counter.
 * Each frame Update turns the send collider on or off and refreshes the counter. Clicks on Send
 * and Back are broadcast for TelegramComposeScene to handle, and the scene asks
 * CouldCancelWithoutConfirmation before discarding a draft.
 */
using UnityEngine;

public class TelegramComposeViewController : HNViewController {
    /// <summary>
    /// In this class the limit only feeds the counter text.
    /// </summary>
    private static readonly int MAXIMUM_INPUT_CHARACTER_COUNT = 100;

    public UIInput input;
    public UIFont inputFontForAndroid;
    public UIFont inputFontForIOS;
    public UILabel receiverLabel;
    public BoxCollider sendButtonCollider;
    public UILabel charsCounterLabel;

    /// <summary>
    /// Set by OnInputSubmit and never cleared here.
    /// </summary>
    private bool hasChanged;

    private void Start() {
        UpdateInputFont();
    }

    /// <summary>
    /// Applies the Android font whenever it and the input label are assigned.
    /// </summary>
    private void UpdateInputFont() {
        if (inputFontForAndroid != null && input != null && input.label != null) {
            input.label.font = inputFontForAndroid;
        }
    }

    public void SetReceiverName(string receiverName) {
        HNLocalizationUtils.SetUILabelText(receiverLabel, receiverName);
    }

    /// <summary>
    /// The input is deselected and then selected again after the text is cleared.
    /// </summary>
    public void ResetComposingString() {
        input.text = string.Empty;
        input.selected = false;
        input.selected = true;
    }

    public bool CouldCancelWithoutConfirmation() {
        // In the macOS editor a draft can be dropped freely only while it equals the placeholder;
        // elsewhere confirmation is needed only after a submit and only when text remains.
        if (Application.platform == RuntimePlatform.OSXEditor) {
            return input.text == HNStrings.Get(HNString.TelegramPlaceholder);
        } else if (hasChanged) {
            if (string.IsNullOrEmpty(input.text)) {
                return true;
            }
            return false;
        }

        return true;
    }

    // UI Event Handler
    protected override void AddUIEventListeners() {
        BoxCollider[] boxColliders = this.gameObject.GetComponentsInChildren<BoxCollider>();
        for (int index = 0; index < boxColliders.Length; index++) {
            // Colliders whose names contain "Input" are skipped so the text field keeps its own
            // click handling.
            if (boxColliders[index].gameObject.name.Contains("Input")) {
                continue;
            }
            UIEventListener.Get(boxColliders[index].gameObject).onClick = OnClickEvent;
        }
        shouldResponse = true;
    }

    public override void OnClickEvent(GameObject go) {
        if (!go.name.StartsWith("Button -")) {
            return;
        }

        string buttonType = go.name.Replace("Button - ", string.Empty);
        if (buttonType == "Send") {
            HNDebug.Log("TelegramComposeViewController.OnClickEvent >> Broadcast TelegramComposeSend");
            // Placeholder or empty text is never sent; other text is upper-cased before the
            // broadcast.
            if (input.text == HNStrings.Get(HNString.TelegramPlaceholder) || input.text.Length == 0) {
                return;
            }
            string escapedString = input.text.ToUpper();
            Messenger.Broadcast<string>(MessengerEventType.TELEGRAM_COMPOSE_SEND, escapedString);
        } else if (buttonType == "Back") {
            HNDebug.Log("TelegramComposeViewController.OnClickEvent >> Broadcast TelegramComposeBack");
            Messenger.Broadcast(MessengerEventType.TELEGRAM_COMPOSE_BACK);
        }
    }

    public void OnInputSubmit() {
        hasChanged = true;
    }

    public void Update() {
        if (input.text == HNStrings.Get(HNString.TelegramPlaceholder) || input.text.Length == 0) {
            // The enabled check means the counter is reset to the full 100 and the collider
            // disabled only once per empty spell, not on every frame.
            if (sendButtonCollider.enabled) {
                string charsCounterLabelText = string.Format(HNStrings.Get(HNString.CHAR_COUNTER), MAXIMUM_INPUT_CHARACTER_COUNT);
                HNLocalizationUtils.SetUILabelText(charsCounterLabel, charsCounterLabelText);
                sendButtonCollider.enabled = false;
            }

            return;
        } else {
            sendButtonCollider.enabled = true;
        }

        // For example, 30 characters show 70 left; text longer than 100 gives a negative count.
        int inputTotalCount = input.text.Length;
        int countLeft = MAXIMUM_INPUT_CHARACTER_COUNT - inputTotalCount;
        HNLocalizationUtils.SetUILabelText(charsCounterLabel, string.Format(HNStrings.Get(HNString.CHAR_COUNTER), countLeft));
    }
}
