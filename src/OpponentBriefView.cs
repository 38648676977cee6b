/*
 * Lays out a fixed row of name/level/reward cards for the saloon, plus a wildcat card and boss
 * cards, and fills them from online player data. StartDelayed must run first. It clones the
 * BriefView child into maxBriefViewCount cards spaced SaloonCharacterManager.POSITION_INTERVAL
 * apart to the left, and caches each card's labels in the same order, so labels[key][k] belongs to
 * newSingleViewList[k]. UpdatePlayers writes player data into those cached labels and hides unused
 * cards, then flags a change that Update turns into a static NGUI panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class OpponentBriefView : MonoBehaviour
{
    public GameObject bossView = null;
    private GameObject wildcatView = null;
    private GameObject firstSingleView = null;
    public static int maxBriefViewCount = 18;
    public List <Transform> newSingleViewList = new List<Transform> ();
    /// <summary>
    /// Keyed by label class; each list holds one UILabel per card, in card order.
    /// </summary>
    private Dictionary <string, List<UILabel>> labels;

    private UIPanel panel;
    private bool changed;

    /// <summary>
    /// Local x for the reward number and reward text, chosen in UpdatePlayers by whether the level
    /// has one digit or more.
    /// </summary>
    private static readonly float REWARD_POSITION_LEVEL_DOUBLE_DIGIT = 123.3768f;
    private static readonly float REWARD_POSITION_LEVEL_SINGLE_DIGIT = 83.5355f;

    /// <summary>
    /// Start this instance.
    /// </summary>
    public void StartDelayed ()
    {
        PrepareContainers ();

        firstSingleView = transform.Find ("Panel/BriefView").gameObject;

        // Equals POSITION_INTERVAL + 5, so the first card moves left by 2 × POSITION_INTERVAL + 5
        // in total.
        float distanceToLeft = SaloonCharacterManager.POSITION_INTERVAL - 5 + 1 * 10;
        float originalPositionOfFrist = firstSingleView.transform.position.x;
        firstSingleView.transform.position -= new Vector3 (distanceToLeft + SaloonCharacterManager.POSITION_INTERVAL, 0, 0);

        CacheUILabelsForView (firstSingleView);

        //Instantiate wildcatview
        float distanceToRight = SaloonCharacterManager.POSITION_INTERVAL - 5 + 1 * 10;
        wildcatView = transform.Find ("Panel/WildcatBriefView").gameObject;
        // The wildcat card lands at the first card's original x + POSITION_INTERVAL − 5, on the
        // same y and z as the moved first card.
        wildcatView.transform.position = new Vector3 (originalPositionOfFrist - distanceToRight + 2 * SaloonCharacterManager.POSITION_INTERVAL, firstSingleView.transform.position.y, firstSingleView.transform.position.z);


        newSingleViewList.Clear ();
        newSingleViewList.Add (firstSingleView.transform);

        float nextPositionToPut = firstSingleView.transform.position.x - SaloonCharacterManager.POSITION_INTERVAL;

        // Creates cards 1 to maxBriefViewCount − 1, each one interval left of the last, copying
        // rotation and scale; with 18 this gives 18 cards in all.
        for (int i = 1; i < maxBriefViewCount; i ++) {
            GameObject newSingleView = Instantiate (firstSingleView) as GameObject;
            newSingleView.transform.parent = firstSingleView.transform.parent;
            newSingleView.transform.position = new Vector3 (nextPositionToPut, firstSingleView.transform.position.y, firstSingleView.transform.position.z);
            newSingleView.transform.rotation = firstSingleView.transform.rotation;
            newSingleView.transform.localScale = firstSingleView.transform.localScale;
            nextPositionToPut -= SaloonCharacterManager.POSITION_INTERVAL;

            CacheUILabelsForView (newSingleView);
            newSingleViewList.Add (newSingleView.transform);
        }

        // panel is assigned only here, so SetUIStatic needs StartDelayed to have run.
        GameObject panelObj = transform.Find ("Panel").gameObject;
        panel = panelObj.GetComponent <UIPanel> ();
    }

    /// <summary>
    /// Moves only the single cards, not the wildcat or boss cards. A positive count shifts them
    /// left by that many intervals, a negative one shifts them right.
    /// </summary>
    public void RefreshViewWithOffset (int intervalCount)
    {
        foreach (Transform singleView in newSingleViewList) {
            singleView.transform.position -= new Vector3 (SaloonCharacterManager.POSITION_INTERVAL * intervalCount, 0, 0);
        }
    }

    public void CreateViewsForBosses ()
    {
        //Instantiate bosses
        float bossWidthOffset = wildcatView.transform.position.x - 3 * SaloonCharacterManager.POSITION_INTERVAL;
        // This local bossView is the BossBriefView child found here, not the public field. Boss
        // cards start three intervals left of the wildcat card, and each later one goes one
        // interval further left.
        GameObject bossView = transform.Find ("Panel/BossBriefView").gameObject;
        List <MissionBossDesc> bossesDesc = UserContext.instance.missionManager.GetCurrentBossesDesc ();
        foreach (MissionBossDesc desc in bossesDesc) {
            GameObject newSingleView = Instantiate (bossView) as GameObject;
            // Clones are activated explicitly, so the template itself can stay inactive.
            newSingleView.SetActive (true);
            newSingleView.transform.parent = wildcatView.transform.parent;
            newSingleView.transform.position = new Vector3 (bossWidthOffset, wildcatView.transform.position.y, wildcatView.transform.position.z);
            newSingleView.transform.rotation = wildcatView.transform.rotation;
            newSingleView.transform.localScale = wildcatView.transform.localScale;
            UILabel nameLabel = newSingleView.transform.Find ("NameLabel").gameObject.GetComponent <UILabel> ();
            HNLocalizationUtils.SetUILabelText (nameLabel, desc.Name);

            bossWidthOffset -= SaloonCharacterManager.POSITION_INTERVAL;
        }
    }

    private void PrepareContainers ()
    {
        labels = new Dictionary <string, List<UILabel>> ();
        labels ["Name"] = new List <UILabel> ();
        labels ["Level"] = new List <UILabel> ();
        labels ["RewardNumber"] = new List <UILabel> ();
        labels ["RewardText"] = new List <UILabel> ();
    }

    private void CacheUILabelsForView (GameObject singleView)
    {
        Transform parent = singleView.transform;
        foreach (string labelClass in labels.Keys) {
            // Each card needs children named NameLabel, LevelLabel, RewardNumberLabel and
            // RewardTextLabel; if one is missing, Find returns null and this line throws.
            labels [labelClass].Add (parent.Find (labelClass + "Label").gameObject.GetComponent <UILabel> ());
        }
    }

    private void Update ()
    {
        // The panel is marked static once per change; changed is cleared every frame either way.
        if (changed) {
            SetUIStatic (true);
        }
        changed = false;
    }

    public void SetUIStatic (bool bstatic)
    {
        panel.widgetsAreStatic = bstatic;
    }

    /// <summary>
    /// Updates new players with descending brief view for saloon display.
    /// The brief view contained in normal GameObject of first posistion
    /// is denoted by the biggest serial number saloonIndex.
    /// </summary>
    public void UpdatePlayers (long [] idArrayInOrder)
    {
        int offline = 0;

        // Ids missing from onlinePlayers are skipped without using a card, so later ids close the
        // gap. For ids a, b, c, d with a and c offline, b fills card 0 and d fills card 1. The
        // loop stops once every card is filled or the ids run out.
        for (int i = 0; i - offline < maxBriefViewCount && i < idArrayInOrder.Length; i ++) {
            long id = idArrayInOrder [i];
            // Offline offsets. For example,
            // If id[0], id[1], and id[2] are offline,
            // id[3] is normal player,
            // then put id[3]'s info in index (3 - 3 = 0)

            int fieldIndex = i - offline;
            HNPlayer player;
            if (UserContext.instance.onlinePlayers.TryGetValue (id, out player)) {
                // Populate name, level, and reward
                HNLocalizationUtils.SetUILabelText (labels ["Name"] [fieldIndex], player.Name);
                HNLocalizationUtils.SetUILabelText (labels ["Level"] [fieldIndex], string.Format (HNStrings.Get (HNString.LEVEL), player.Level));
                // The custom format #,### shows 1234567 as 1,234,567, and a bounty of 0 as an
                // empty string.
                HNLocalizationUtils.SetUILabelText (labels ["RewardNumber"] [fieldIndex], player.Bounty.ToString ("#,###"));
                HNLocalizationUtils.SetUILabelText (labels ["RewardText"] [fieldIndex], HNStrings.Get (HNString.REWARD).ToUpper ());

                // Format position accordingly
                float position = player.Level < 10 ? REWARD_POSITION_LEVEL_SINGLE_DIGIT : REWARD_POSITION_LEVEL_DOUBLE_DIGIT;
                // Levels below 10 use the smaller x. Both reward labels get that x and keep their
                // own y and z.
                labels ["RewardNumber"] [fieldIndex].transform.localPosition = new Vector3 (position, labels ["RewardNumber"] [fieldIndex].transform.localPosition.y, labels ["RewardNumber"] [fieldIndex].transform.localPosition.z);
                labels ["RewardText"] [fieldIndex].transform.localPosition = new Vector3 (position, labels ["RewardText"] [fieldIndex].transform.localPosition.y, labels ["RewardText"] [fieldIndex].transform.localPosition.z);
            } else {
                ++ offline;
            }
        }

        // Cards from index idArrayInOrder.Length − offline onward are hidden through the 1-based
        // SetBriefviewVisible; for example, 4 ids with 2 offline hide cards 2 to 17. Nothing is
        // hidden when that start index is 18 or more, and this pass never shows a card.
        for (int i = idArrayInOrder.Length - offline; i < maxBriefViewCount; i ++) {
            foreach (string labelClass in labels.Keys) {
                SetBriefviewVisible (i + 1, false);
            }
        }
        // Lets the next Update mark the panel static after these label edits.
        changed = true;
    }

    /// <summary>
    /// Sets the briefview visible.
    /// On method for each view prevents direct access of newSingleViewList
    /// </summary>
    /// <param name="saloonindex">Saloonindex.</param>
    /// <param name="visible">If set to <c>true</c> visible.</param>
    public void SetBriefviewVisible (int saloonindex, bool visible)
    {
        // saloonindex is 1-based, and values outside 1..maxBriefViewCount are ignored. SetActive
        // is called only when the state actually changes.
        if (saloonindex > 0 && saloonindex <= maxBriefViewCount) {
            if (newSingleViewList [saloonindex - 1].gameObject.activeSelf != visible) {
                newSingleViewList [saloonindex - 1].gameObject.SetActive (visible);
            }
        }
    }

    public void SetWildCatBriefviewVisible (bool vis)
    {
        if (wildcatView.activeSelf != vis) {
            wildcatView.SetActive (vis);
        }
    }

    public void OnDestroy ()
    {
        firstSingleView = null;
        wildcatView = null;
    }
}
