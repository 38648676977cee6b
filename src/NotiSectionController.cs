/*
 * Builds one titled section of the notification settings list. It creates one row per supported
 * notification type, sizes a background to those rows and places a grid below the title. Init sets
 * each row's on state from the off list. It returns the section height, which
 * NotiSettingsViewController uses to place the next section beneath it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotiSectionController : MonoBehaviour {
    private static readonly string ITEM_PREFAB_PATH = "Item";
    /// <summary>
    /// Height of one row, which sets the background's y scale: 3 rows give 264.
    /// </summary>
    private static readonly int ITEM_HEIGHT = 88;
    private static readonly int BG_TO_TITLE_OFFSET = 12;
    /// <summary>
    /// Offsets below the title for the background (12) and the grid (32).
    /// </summary>
    private static readonly int GRID_TO_TITLE_OFFSET = 32;

    public UILabel titleLabel;
    public Transform backgroundTrans;
    public UIGrid grid;
    public Transform gridTrans;

    public float Init(TAPNsList apnsList, List<APNS_TYPE> offTypes) {
        HNLocalizationUtils.SetUILabelText(titleLabel, apnsList.Title);
        // The measured title height shifts the background and grid down and counts toward the
        // returned height.
        float titleHeight = GameUtils.GetTextSize(this.titleLabel).y;

        UnityEngine.Object prefab = WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", ITEM_PREFAB_PATH);

        int deltaCount = 0;
        NotiItemController lastItem = null;
        for (int i = 0; i < apnsList.Apns.Count; i++) {
            // Types that IsFeature11APN rejects get no row and add nothing to the height.
            if (!IsFeature11APN(apnsList.Apns[i])) continue;

            deltaCount++;

            GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;

            UIPanel panel = go.GetComponent<UIPanel>();
            if (panel) {
                // The clone's UIPanel is removed; Unity destroys it at the end of the frame.
                UnityEngine.Object.Destroy(panel);
            }

            go.transform.parent = this.gridTrans;
            go.transform.localPosition = new Vector3(0, 0, -5);
            go.transform.localScale = Vector3.one;
            // Named by index in the full list, so skipped entries leave gaps such as Item0
            // followed by Item2.
            go.name = "Item" + i;

            NotiItemController ctrl = go.GetComponent<NotiItemController>();
            ctrl.Init(apnsList.Apns[i], this.IsOn(apnsList.Apns[i], offTypes));

            lastItem = ctrl;
        }
        // Only the last row loses its separator line; a section with no kept rows skips this.
        if (lastItem) {
            lastItem.RemoveLine();
        }

        // Lays out the freshly parented rows in the grid.
        this.grid.Reposition();

        float itemsHeight = deltaCount * ITEM_HEIGHT;

        this.backgroundTrans.localScale = new Vector3(this.backgroundTrans.localScale.x, itemsHeight, this.backgroundTrans.localScale.z);
        this.backgroundTrans.localPosition = Vector3.down * (titleHeight + BG_TO_TITLE_OFFSET);

        this.gridTrans.localPosition = Vector3.down * (titleHeight + GRID_TO_TITLE_OFFSET);

        // With 3 rows and a title 30 high this returns 264 + 30 + 12 = 306; the 32 grid offset is
        // not included.
        return itemsHeight + titleHeight + BG_TO_TITLE_OFFSET;
    }

    /// <summary>
    /// A type counts as on unless it appears in the off list.
    /// </summary>
    private bool IsOn(TAPN apn, List<APNS_TYPE> offTypes) {
        return !offTypes.Contains(apn.Type);
    }

    /// <summary>
    /// Lists the types that get a settings row; FRIEND_REQUEST and every unlisted type return
    /// false.
    /// </summary>
    private static bool IsFeature11APN(TAPN tapn) {
        switch (tapn.Type) {
            case APNS_TYPE.REMATCH_TOURNAMENT_NEW_MATCH_READY:
            case APNS_TYPE.PLAY_CARDS_PLAYED_BY_FRIEND:
            case APNS_TYPE.PLAY_ABOUT_TO_BEAT_MY_HIGH_SCORE:
            case APNS_TYPE.PLAY_HIGH_SCORE_HAS_BEEN_BEATEN:
            case APNS_TYPE.GETTING_STARTED_FACEBOOK_REWARD_CLAIM_REMINDER:
            case APNS_TYPE.GETTING_STARTED_FACEBOOK_PROFILE_RENEWL:
            case APNS_TYPE.MONDAY_EVENING_SUNDAY_SITNGO_IS_STARTING:
            case APNS_TYPE.MONDAY_EVENING_SUNDAY_SITNGO_HAS_ENDED:
            case APNS_TYPE.MONDAY_EVENING_SUNDAY_SITNGO_RANK_WAS_CHANGED:
            case APNS_TYPE.MONDAY_EVENING_SUNDAY_SITNGO_RANK_DROPPED_OUT_OF_TOP_X:
            case APNS_TYPE.MONDAY_EVENING_SUNDAY_SITNGO_NEW_MATCH_READY:
            case APNS_TYPE.FRIEND_INVITATION:
            case APNS_TYPE.PLAY_FRIEND_ASK_FOR_PLAY:
                return true;
            case APNS_TYPE.FRIEND_REQUEST:
                return false;
            default:
                return false;
        }
    }
}
