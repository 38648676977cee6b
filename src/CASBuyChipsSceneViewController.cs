/*
 * Lays out the buy-chips screen for CASBuyChipsScene. It builds one button per cached chip pack in
 * a clipped, stacked list, shows a delayed server-wait indicator and per-button wait icons, and
 * centres the player's chips and wampum readouts. Input stays off from Start until UpdateClipRect
 * sizes the clip area, which the scene calls once its details tab exists.
 */
using UnityEngine;
using System.Collections;

public partial class CASBuyChipsSceneViewController : HNViewController {

    #region public tweakables
    public Transform chipsButtonStartLocation;
    /// <summary>
    /// Taken from the shared prefab in Start; LoadChipPacks clones it for each pack, so it must be
    /// set before that coroutine runs.
    /// </summary>
    private CASBuyChipsButton buyChipsButtonPrefab;
    public GameObject backButton;
    public UIPanel clippingPanel;
    public UISprite myChipsIconSprite;
    public UILabel myChipsLabel;
    public UISprite myWampumIconSprite;
    public UILabel myWampumLabel;
    public GameObject waitingOnServerIndicator;
    #endregion

    #region private constant
    private static readonly float gapBetweenIconAndLabel = 10.0f;
    private static readonly int topMargin = 100;
    private static readonly int bottomMargin = 0;
    #endregion

    #region private consts
    private const string WaitIconName = "Wait";
    #endregion

    #region private vars
    /// <summary>
    /// The label widths set in the editor, captured in Start. UpdateMyInfo restores them before
    /// each measurement and uses them as caps.
    /// </summary>
    private float wampumLabelMaxWidth;
    private float chipsLabelMaxWidth;
    #endregion

    #region public methods
    void Start() {
        GameObject chipsButtonWidget = WWWResourceManager.Instance().GetNGUIPrefab("CasinoGui", "CASBuyChipsButton") as GameObject; 
        buyChipsButtonPrefab = chipsButtonWidget.GetComponent<CASBuyChipsButton>();
        StartCoroutine(LoadChipPacks());
        
        this.chipsLabelMaxWidth = myChipsLabel.lineWidth;
        this.wampumLabelMaxWidth = myWampumLabel.lineWidth;
        
        // Input is ignored until UpdateClipRect has sized the list.
        base.ShouldResponse = false;
    }

    /// <summary>
    /// The list gets the root's height minus the top margin and the details tab at the bottom, and
    /// the clip range is centred on that area. Example: a root 640 high with a 140-high tab leaves
    /// 640 - 100 - 0 - 140 = 400, centred at y = -100 - 200 = -300.
    /// </summary>
    public void UpdateClipRect(int bottomHeight) {
        NGUIUtilScalableUIRoot root = gameObject.GetComponentInChildren<NGUIUtilScalableUIRoot>();
        int totalAvailableHeight = root.manualHeight;
        int availableHeight = totalAvailableHeight - topMargin - bottomMargin - bottomHeight;
        int availableWidth = root.manualWidth;
        int offsetX = 0;
        int offsetY = -topMargin - availableHeight / 2;

        clippingPanel.clipRange = new Vector4(offsetX, offsetY, availableWidth, availableHeight);
        base.ShouldResponse = true;
    }

    #endregion

    #region private methods
    IEnumerator LoadChipPacks() {
        if (CASUserContext.chipPacks.Count > 0) {
            for (int i = 0; i < CASUserContext.chipPacks.Count; i++) {
                BJChipPackInfo pack = (BJChipPackInfo)CASUserContext.chipPacks[i];
                GameObject buyChipsButton = (GameObject)NGUITools.AddChild(clippingPanel.gameObject, buyChipsButtonPrefab.gameObject);
                // A touch on the pack is the scene's BuyChips event, with the pack's button.
                buyChipsButton.name = "BuyChips";
                UIEventListener.Get(buyChipsButton).onClick = OnClickWithObject;
                CASBuyChipsButton buttonScript = buyChipsButton.GetComponent<CASBuyChipsButton>();
                NGUITools.AdjustDepth(buttonScript.gameObject, 50);
                
                buttonScript.UpdateInfo(CASSettings.AbbreviatedLargeFormattedString(pack.Wampum),
                    (CASSettings.FormattedString(pack.Chips)),
                    CASBuyChipsSceneViewController.ChipsTypeData.GetTypeOfChip(pack.Chips).ToString());
                buttonScript.chipPackInfo = pack;
                
                buyChipsButton.transform.localScale = Vector3.one;
                buyChipsButton.transform.localPosition = Vector3.zero;
                buttonScript.gameObject.SetActive(true);

                // The collider is fitted after UpdateInfo has set the texts and icon, so it covers
                // the final content.
                NGUITools.UpdateWidgetCollider(buyChipsButton, true);

                // AddChild can leave the clone with its own UIPanel. Removing that panel leaves
                // the button under the clipping panel.
                RemoveNGUIsAutomaticUIPanel(buyChipsButton.gameObject);

                Vector3 pos = buttonScript.transform.localPosition;
                // Packs stack downward one button height apart. Example: with a start y of 150 and
                // a button height of 100, the third pack (i = 2) lands at y = -50.
                pos.y = chipsButtonStartLocation.transform.localPosition.y - CASDisplayChips.buttonHeight * i;
                pos.z = chipsButtonStartLocation.transform.localPosition.z;
                buttonScript.transform.localPosition = pos;
            }
        }
        
        // Everything runs in the first step. The coroutine form only lets the scene start it by
        // name.
        yield break;
    }
    
    private void RemoveNGUIsAutomaticUIPanel(GameObject widget) {
        Component component = widget.GetComponent<UIPanel>();
        if (component != null) {
            Destroy(component);
        }
    }

    private string ToShortNumberString(long amount) {
        return CASNumberUtil.FormatNumber(amount, CASNumberFormat.MaxThreeDigits);
    }

    public void ShowWaitingOnServer(bool show) {
        if (show) {
            // The indicator appears only if the wait outlasts the configured delay. Hiding stops
            // that pending coroutine, so a quick reply never flashes the indicator.
            StartCoroutine("ShowWaitingOnServerDelayedCo", CASSettings.ShowWaitingIndicatorDelaySecs);
        }
        else {
            StopCoroutine("ShowWaitingOnServerDelayedCo");
            waitingOnServerIndicator.SetActive(false);
        }
    }

    private IEnumerator ShowWaitingOnServerDelayedCo(float delaySecs) {
        yield return new WaitForSeconds(delaySecs);
        waitingOnServerIndicator.SetActive(true);
    }

    public void ShowWaitIcon(GameObject o, bool show) {
        // Inactive children are included, so a hidden wait icon can be found and shown again.
        UISprite[] waitSprites = o.GetComponentsInChildren<UISprite>(true);
        foreach (UISprite sprite in waitSprites) {
            if (sprite.name == WaitIconName) {
                sprite.gameObject.SetActive(show);
            }
        }
    }

    public void UpdateMyInfo() {
        string chipsStr = CASNumberUtil.FormatNumber(CASUserContext.chips, CASNumberFormat.Normal);
        string wampumStr = CASNumberUtil.FormatNumber(CASUserContext.wampum, CASNumberFormat.Normal);

        // reset label widths
        myChipsLabel.lineWidth = (int)chipsLabelMaxWidth;
        myWampumLabel.lineWidth = (int)wampumLabelMaxWidth;
        
        // alway set number first, then alignment
        HNLocalizationUtils.SetUILabelText(myChipsLabel, chipsStr);
        HNLocalizationUtils.SetUILabelText(myWampumLabel, wampumStr);
        
        // Each label is then shrunk to its printed width, capped at the original, so its size
        // matches the text used for alignment.
        SetLabelMaxWidth(myChipsLabel, chipsLabelMaxWidth);
        SetLabelMaxWidth(myWampumLabel, wampumLabelMaxWidth);
        
        // Justify alignment to wider label
        float leftMargin;
        // The wider pair is centred and the other pair starts at the same left x, so both icons
        // line up in one column.
        if (CASGameUtil.GetLabelPrintedSize(myChipsLabel).x > CASGameUtil.GetLabelPrintedSize(myWampumLabel).x) {
            leftMargin = CenterIconAndLabel(myChipsIconSprite, gapBetweenIconAndLabel, myChipsLabel);
            LeftAlignIconAndLabel(myWampumIconSprite, gapBetweenIconAndLabel, myWampumLabel, leftMargin);
        }
        else {
            leftMargin = CenterIconAndLabel(myWampumIconSprite, gapBetweenIconAndLabel, myWampumLabel);
            LeftAlignIconAndLabel(myChipsIconSprite, gapBetweenIconAndLabel, myChipsLabel, leftMargin);
        }
    }

    private float CenterIconAndLabel(UISprite icon, float gap, UILabel label) {
        float labelWidth = CASGameUtil.GetLabelPrintedSize(label).x;
        float iconWidth = icon.transform.localScale.x;
        // Example: an icon 40 wide, a gap of 10 and a label of 150 give 200, so the icon starts at
        // -100 and the label at -50.
        float spaceWidth = iconWidth + gap + labelWidth;
        float startX = -spaceWidth / 2;
        
        Vector3 iconPos = icon.transform.localPosition;
        iconPos.x = startX;
        icon.transform.localPosition = iconPos;
        
        Vector3 labelPos = label.transform.localPosition;
        labelPos.x = iconPos.x + iconWidth + gap;
        label.transform.localPosition = labelPos;

        return startX;
    }
    
    private void LeftAlignIconAndLabel(UISprite icon, float gap, UILabel label, float xStart) {
        Vector3 iconPos = icon.transform.localPosition;
        iconPos.x = xStart;
        icon.transform.localPosition = iconPos;
        
        Vector3 labelPos = label.transform.localPosition;
        labelPos.x = iconPos.x + gap + icon.transform.localScale.x;
        label.transform.localPosition = labelPos;
    }

    private void SetLabelMaxWidth(UILabel l, float maxWidth) {
        float labelOrgWidth = CASGameUtil.GetLabelPrintedSize(l).x;
        if (labelOrgWidth > maxWidth) {
            labelOrgWidth = maxWidth;
        }
        l.lineWidth = (int)labelOrgWidth;
    }

    #endregion
}
