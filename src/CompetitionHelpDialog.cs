/*
 * Shows the competition help dialog. Open loads the prefab from Resources and creates it only
 * once, keeping it in the static instance so a second Open returns the same dialog. Start fills
 * the three labels from the current competition info, or from fixed defaults when there is none.
 * The OK button calls Close, which destroys the dialog and clears the instance.
 */
using UnityEngine;

public class CompetitionHelpDialog : MonoBehaviour {

    public CustomUIButton okButton;
    public UILabel winPointLabel;
    public UILabel losePointLabel;
    public UILabel rulesLabel;
    
    private static CompetitionHelpDialog instance;

    static readonly string prefabPath = "NGUI/AlertDialog/CompetitionDialogPrefab";

    void Awake()
    {
        UIEventListener.Get(okButton.gameObject).onClick = OnOKButtonClicked;
    }

    void Start()
    {
        UpdateContent();
    }

    private void UpdateContent()
    {
        // Default texts used when no competition info is set.
        string winPointStr = "+2";
        string losePointStr = "-1";
        int durationInHours = 20;
        int maxParticipants = 100;
        if (UserContext.instance.currentCompetitionInfo != null)
        {
            int winPoint = UserContext.instance.currentCompetitionInfo.Win_points;
            // The format "+#;-#;0" turns 2 into "+2", -1 into "-1" and 0 into "0".
            winPointStr = winPoint.ToString("+#;-#;0");

            int losePoint = UserContext.instance.currentCompetitionInfo.Lose_points;
            losePointStr = losePoint.ToString("+#;-#;0");

            // The span is treated as seconds and rounded up to whole hours. 72000 gives 20, and
            // 72001 gives 21.
            int duration = (int) (UserContext.instance.currentCompetitionInfo.End_time - UserContext.instance.currentCompetitionInfo.Start_time);
            durationInHours = duration / 3600 + ((duration % 3600 > 0) ? 1 : 0);
            maxParticipants = UserContext.instance.currentCompetitionInfo.Group_size;
        }

        string winPointDescription = string.Format(HNStrings.Get("WinPointFormat"), winPointStr);
        HNLocalizationUtils.SetUILabelText(winPointLabel, winPointDescription);
        string losePointDescription = string.Format(HNStrings.Get("LosePointFormat"), losePointStr);
        HNLocalizationUtils.SetUILabelText(losePointLabel, losePointDescription);
        // The rules text receives the group size minus one, so a group of 100 passes 99.
        string competitionRules = string.Format(HNStrings.Get("CompetitionRulesFormat"), durationInHours, maxParticipants - 1);
        HNLocalizationUtils.SetUILabelText(rulesLabel, competitionRules);
    }

    public void OnOKButtonClicked(GameObject go) {
        Close();
    }
    
    public static CompetitionHelpDialog Open() {
        if (instance != null) {
            return instance;
        }

        GameObject prefab = Resources.Load(prefabPath, typeof(GameObject)) as GameObject;
        if (prefab == null)
        {
            HNDebug.LogError("No prefab found for path: " + prefabPath);
            // Returns null when the prefab is missing, so callers have to check the result.
            return null;
        }
        GameObject go = Instantiate(prefab) as GameObject;
        instance = go.GetComponent<CompetitionHelpDialog>();
        return instance;
    }

    public static void Close() {
        if (instance == null) {
            return;
        }
        Destroy(instance.gameObject);
        // Cleared so the next Open builds a new dialog.
        instance = null;
    }
}
