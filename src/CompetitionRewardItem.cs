/*
 * Builds one line of text for a reward row from a rank range and an optional reward, writes it to
 * the label and also uses it as the GameObject's name; height reports the root collider's Y size.
 */
using System.Collections.Generic;

using UnityEngine;

public class CompetitionRewardItem : MonoBehaviour
{
    public UILabel rewardInfoLabel;
    public BoxCollider rootCollider;

    public float height {
        get {
            return rootCollider.size.y;
        }
    }

    /// <summary>
    /// Equal bounds give a single rank, a higher maxRank a range, and a lower maxRank the
    /// open-ended form; for example minRank 50, maxRank 0 uses RankGreaterThanFormat with 50.
    /// </summary>
    public void UpdateContent(int minRank, int maxRank, TCompetitionReward reward)
    {
        string rank = minRank.ToString();
        
        if (minRank == maxRank) {
            rank = string.Format(HNStrings.Get("RankFormat"), maxRank);
        } else if (maxRank > minRank) {
            rank = string.Format(HNStrings.Get("RankRangeFormat"), minRank, maxRank);
        } else {
            rank = string.Format(HNStrings.Get("RankGreaterThanFormat"), minRank);
        }
        
        string rankInfo = rank;
        List<string> rewardStringList = new List<string>();
        
        // Only positive amounts are listed, each with thousands separators from "#,###". A
        // non-null reward with all amounts at zero leaves the text as the bare rank, without the
        // NoReward suffix.
        if (reward != null) {
            if (reward.Wampum > 0) {
                rewardStringList.Add(reward.Wampum.ToString("#,###") + " " + HNStrings.Get("Wampum"));
            }
            
            if (reward.Money > 0) {
                rewardStringList.Add(reward.Money.ToString("#,###") + " " + HNStrings.Get("SILVER1"));
            }
            
            if (reward.Xp > 0) {
                rewardStringList.Add(reward.Xp.ToString("#,###") + " " + HNStrings.Get("XP"));
            }
            
            if (reward.Tp > 0) {
                rewardStringList.Add(reward.Tp.ToString("#,###") + " " + HNStrings.Get("PTS_TYPE"));
            }
        } else {
            rankInfo = rank + " " +  HNStrings.Get("NoReward");
        }
        
        // When at least one amount was listed, the combined format replaces the rank-only text.
        if (rewardStringList.Count > 0) {
            string format = HNStrings.Get("CompetitionRewardFormat");
            string rewardString = string.Join(", ", rewardStringList.ToArray());
            rankInfo = string.Format(format, rank, rewardString);
        }

        HNLocalizationUtils.SetUILabelText(rewardInfoLabel, rankInfo);
        gameObject.name = rankInfo;
    }
}
