/*
 * Displays one chip pack as a tappable entry. UpdateInfo fills in the price, the chip count and
 * the icon. It then moves the static "for" label so it sits just left of the right-aligned price
 * text, whatever that text's width.
 */
using UnityEngine;

/// <summary>
/// Script for an individual chip pack info
/// </summary>
public class CASBuyChipsButton : HNBaseBehaviour {
    private const float gapBetweenLabel = 10f;

    public UISprite chipsIcon;
    public UILabel numberOfChipsLabel;
    public UILabel amountOfWampumLabel;
    public UILabel forLabel; //this is the static label that shows
    public BJChipPackInfo chipPackInfo { get; set; }

    public float GetColliderHeight() {
        return (collider as BoxCollider).size.y;
    }

    public void UpdateInfo(string wampumInfo, string chipsInfo, string spriteName) {
        amountOfWampumLabel.pivot = UIWidget.Pivot.Right;
        HNLocalizationUtils.SetUILabelText(amountOfWampumLabel, wampumInfo);
        HNLocalizationUtils.SetUILabelText(numberOfChipsLabel, chipsInfo);
        chipsIcon.spriteName = spriteName;

        // recalculate the offset for forLabel whenever amountOfWampumLabel changes its content

        forLabel.pivot = UIWidget.Pivot.Right;
        float wampumPrintedWidth = CASGameUtil.GetLabelPrintedSize(amountOfWampumLabel).x;
        // Both labels are pivoted right, so each label's x is its right edge. Example: a price at
        // x = 200 printing 60 wide starts at 140, so forLabel's right edge goes to 200 - 60 - 10 =
        // 130.
        float forLabelOffsetX = amountOfWampumLabel.transform.localPosition.x - wampumPrintedWidth - CASBuyChipsButton.gapBetweenLabel;

        Vector3 forLabelNewPosition = forLabel.transform.localPosition;
        forLabelNewPosition.x = forLabelOffsetX;
        forLabel.transform.localPosition = forLabelNewPosition;
    }
}
