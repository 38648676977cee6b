/*
 * Resizes the opponent name button's background and collider to fit the name label, plus the gang
 * tag when shown, after each refresh or width change made through the base class.
 */
using UnityEngine;

[System.Serializable]
public class TelegramPlayerNameButton : BasePlayerNameInfo {
    public BoxCollider opponentButtonCollider;
    public Transform opponentButton;
    public Transform opponentButtonBg;

    private static readonly int OPPONENT_BUTTON_BG_OUTER_PADDING = 20;

    public override void Refresh(string playerName) {
        base.Refresh(playerName);
        UpdateBgAndCollider();
    }

    public override void Refresh(string playerName, string gangTag) {
        base.Refresh(playerName, gangTag);
        UpdateBgAndCollider();
    }

    public override void SetMaxTotalWidth(float maxWidth) {
        base.SetMaxTotalWidth(maxWidth);
        UpdateBgAndCollider();
    }

    private void UpdateBgAndCollider() {
        float totalWidth = 0.0f;
        // When labelStateChanged is set, the width includes the gang tag and the inner gap;
        // otherwise only the name counts. A 100-wide name gives 120, a collider centered at x 60,
        // 46 high, at z -2.
        if (labelStateChanged) {
            totalWidth = GetLabelWidth(playerNameLabel) + GetLabelWidth(gangtagLabel) + INNER_STRING_INTERVAL + OPPONENT_BUTTON_BG_OUTER_PADDING;
        } else {
            totalWidth = GetLabelWidth(playerNameLabel) + OPPONENT_BUTTON_BG_OUTER_PADDING;
        }

        opponentButtonBg.localScale = new Vector3(totalWidth, opponentButtonBg.localScale.y, opponentButtonBg.localScale.z);

        opponentButtonCollider.center = new Vector3(totalWidth / 2, 0.0f, -2.0f);
        opponentButtonCollider.size = new Vector3(totalWidth, 46.0f, 0.0f);
    }
}
