/*
 * Shows the player's rank on the mission list. The rank level and title are formatted into the
 * LabelCowhand child, which Awake looks up by name, and the ratio of current to maximum rank
 * points drives the progress slider.
 */
using System;
using System.Collections;
using UnityEngine;

public class SaloonMissionListBoardController : HNViewController
{
    public UILabel cowhand;
    protected UILabel number;
    [SerializeField]
    protected UISlider progressSlider;

    public override void Awake()
    {
        base.Awake();
        cowhand = transform.Find("LabelCowhand").GetComponent<UILabel>();
    }

    public override void LoadData(Hashtable data)
    {
        RefreshRankInfo(data);
    }

    public virtual void RefreshRankInfo(Hashtable data)
    {
        HNLocalizationUtils.SetUILabelText(cowhand, string.Format(HNStrings.Get("PLAYER_RANK_INFO_FORMAT_NEW"), Convert.ToString(data["ranklevel"]), Convert.ToString(data["ranktitle"])));
        RefreshRankStar(data);
    }

    protected virtual void RefreshRankStar(Hashtable data)
    {
        float current = Convert.ToSingle(data["currentrankpoints"]);
        float max = Convert.ToSingle(data["maxrankpoints"]);
        // A maximum below 0.5 in magnitude leaves the slider untouched, which avoids a division by
        // zero. With 30 of 120 points the slider is set to 0.25.
        if(Mathf.Abs(max) < 0.5f)
            return;
       
        progressSlider.sliderValue = current / max;
    }
}
