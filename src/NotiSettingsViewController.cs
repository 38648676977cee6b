/*
 * Lays out the notification settings sections inside a clipped panel. Awake sizes the clip area to
 * the screen below a 90-unit title bar. LoadData instantiates one section per list entry and
 * stacks the sections downward using each section's returned height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotiSettingsViewController : HNViewController {
    private static readonly string SECTION_PREFAB_PATH = "Section";
    private static readonly int SECTION_VERTICAL_PADDING = 25;
    private static readonly int TITLE_PART_HEIGHT = 90;

    public Transform sectionRootTrans;
    public UIPanel clippingPanel;

    public override void Awake() {
        base.Awake();

        // Height in a 640-wide layout. Screen values are ints, so this uses integer division:
        // 750x1334 gives 640 * 1334 / 750 = 1138.
        float screenHeight = 640 * Screen.height / Screen.width;
        float clippingPanelHeight = screenHeight - TITLE_PART_HEIGHT;

        // For height 1138 the panel is 1048 tall and centred at -(524 + 90) = -614.
        float clippingPanelCenterPosition = -(clippingPanelHeight / 2 + TITLE_PART_HEIGHT);

        // Centre x 320 and width 640 cover the full layout width.
        this.clippingPanel.clipRange = new Vector4(320, clippingPanelCenterPosition, 640, clippingPanelHeight);
    }

    public override void LoadData(Hashtable data) {
        base.LoadData(data);

        List<TAPNsList> apnsInfo = data["apnsInfo"] as List<TAPNsList>;
        List<APNS_TYPE> offApns = data["offApns"] as List<APNS_TYPE>;

        UnityEngine.Object prefab = WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", SECTION_PREFAB_PATH);

        // The first section starts 115 below the root. Each next one sits below the previous by
        // its height plus 25, so a 306-high section moves yPos from -115 to -446.
        float yPos = -115;
        for (int i = 0; i < apnsInfo.Count; i++) {
            GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;

            UIPanel panel = go.GetComponent<UIPanel>();
            if (panel) {
                UnityEngine.Object.Destroy(panel);
            }

            go.transform.parent = this.sectionRootTrans;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(20, yPos, 0);

            NotiSectionController ctrl = go.GetComponent<NotiSectionController>();
            yPos -= ctrl.Init(apnsInfo[i], offApns) + SECTION_VERTICAL_PADDING;
        }
    }
}
