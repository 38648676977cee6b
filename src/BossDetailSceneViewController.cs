/*
 * Binds the boss screen's name label and challenge button, and routes collider clicks to
 * OnClickWithObject and presses to OnPressEvent.
 */
using UnityEngine;
using System.Collections;

public class BossDetailSceneViewController : HNViewController {

    public UILabel nameLabel = null;
    public CustomUIButton challengeButton = null;

    public override void LoadData(Hashtable data) {
        // The "name" key is required; a missing key yields null and ToString then throws.
        HNLocalizationUtils.SetUILabelText(this.nameLabel, data["name"].ToString());
    }

    public void EnableChallenge(bool enabled) {
        this.challengeButton.isEnabled = enabled;
        if (enabled) {
            // The colour is refreshed only when enabling.
            this.challengeButton.UpdateColor(true, true);
        }
    }

    protected override void AddUIEventListenerForCollider(BoxCollider collider) {
        UIEventListener.Get(collider.gameObject).onClick = OnClickWithObject;
        UIEventListener.Get(collider.gameObject).onPress = OnPressEvent;
    }
}
