/*
 * Builds the competition ladder screen. It fills the player name label and the labels for the
 * current and previous competitions. It then stacks ladder rows vertically, inserting a reward
 * header before each run of rows that falls into a new reward rank range. Rows and headers are
 * clones of two template objects, parented beside them and placed downward from the bottom of the
 * top bars. The templates are destroyed once the pass ends. The clipping panel is then sized to
 * the space between the top bars and the help bar. If the content is taller than that space, the
 * list is scrolled to the player's own row; otherwise dragging is turned off.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LadderCompetitionSceneViewController : HNViewController
{
    public UILabel                  playerNameLabel;
    public UILabel                  currentRemainingTimeLabel;
    public UILabel                  currentScoreLabel;

    public GameObject               previousCompetition;
    public UILabel                  previousScoreLabel;
    public UILabel                  previousRankLabel;
    public UILabel                  previousNameLabel;
    public UILabel                  groupNameLabel;
    public UILabel                  groupIdLabel;
    public UIPanel                  clippingPanel;
    public UIDraggablePanel         draggablePanel;
    public LadderItem               ladderItemTemplate;
    public CompetitionRewardItem    rewardItemTemplate;
    public UISprite                 navBarBGSprite;
    public UITexture                competitionInfoBGSprite;
    public UISprite                 groupInfoBGSprite;
    public UISprite                 helpBGSprite;
    
    
    public void UpdatePlayerName(string name)
    {
        HNLocalizationUtils.SetUILabelText(playerNameLabel, name);
    }
    
    /// <summary>
    /// A null previous competition hides its section. For the current competition, the group label
    /// format depends on the level bounds. For example, Min 5 and Max 5 use the single-level format
    /// with 5, and Min 5 and Max 8 use the range format. Min above Max logs an error and leaves the
    /// bare league name.
    /// </summary>
    public void UpdateCompetitionDateInfo(GetCompetitionInfoResponseMessage current, GetCompetitionInfoResponseMessage previous)
    {
        if (previous == null)
        {
            previousCompetition.SetActive(false);
        }
        else
        {
            previousCompetition.SetActive(true);
            DateTime prevCompetitionStart = Misc.EpochToUniversalTime(previous.Start_time).ToLocalTime();
            string dateText = Misc.GetPreviousDateString(prevCompetitionStart.Month, prevCompetitionStart.Day);
            HNLocalizationUtils.SetUILabelText(previousNameLabel, dateText);
            
            string rankText = string.Format(HNStrings.Get("PositionFormat"), previous.Rank);
            HNLocalizationUtils.SetUILabelText(previousRankLabel, rankText);

            string scoreText = Misc.GetCompetitionScoreString(previous.Score);
            HNLocalizationUtils.SetUILabelText(previousScoreLabel, scoreText);
        }

        if (current != null)
        {
            string groupName = current.League;
            if (current.Min_level == current.Max_level)
            {
                string text = HNStrings.Get("CompetitionGroupNameFormat");
                groupName = string.Format(text, current.League, current.Min_level);
            }
            else if (current.Min_level < current.Max_level)
            {
                string text = HNStrings.Get("CompetitionGroupNameLevelRangeFormat");
                groupName = string.Format(text, current.League, current.Min_level, current.Max_level);
            }
            else
            {
                HNDebug.LogError("Min level is bigger than max level!! Min: " + current.Min_level + " max: " + current.Max_level);
            }
            HNLocalizationUtils.SetUILabelText(groupNameLabel, groupName);
            HNLocalizationUtils.SetUILabelText(groupIdLabel, string.Format(HNStrings.Get("GroupIdFormat"), current.Group_id));

            string currentScore = Misc.GetCompetitionScoreString(current.Score);
            HNLocalizationUtils.SetUILabelText(currentScoreLabel, currentScore);

            string timeText = Misc.GetRemainingHourAndMin(current.End_time, true);
            HNLocalizationUtils.SetUILabelText(currentRemainingTimeLabel, timeText);
        }
        else
        {
            HNDebug.LogError("No competition info in competition ladder scene!");
        }
    }

    /// <summary>
    /// Returns early, building nothing and keeping the templates, when there are no rewards.
    /// Example with reward keys {1,3,10} and ranks 1,2,3,4: rank 1 adds a header for 1–1, rank 2
    /// adds one for 2–3, rank 3 stays in 2–3, and rank 4 adds one for 4–10.
    /// </summary>
    public void UpdateLadderInfo(List<TLadderInfo> ladder, Dictionary<int, TCompetitionReward> rewards)
    {
        if (rewards == null || rewards.Count == 0)
            return;

        // Sorted ascending so GetBelongingRewardRank can take the first key at or above a rank.
        List<int> rewardRanks = new List<int>(rewards.Keys);
        rewardRanks.Sort();

        float panelHeight = 0;
        float itemCenterX = UserContext.screenWidth / 2;
        // Y decreases as items go down, so the cursor starts below the combined top bar height.
        float itemTopPosition = - GetTopOffset(); // Start positioning the items at this place
        List<RewardRankRange> ranksCounted = new List<RewardRankRange>(); // The rank ranges which reward info is added to the scene already.
        Transform selfItemTransform = null;
        bool isEven = true;

        for (int i = 0; i < ladder.Count; ++i)
        {
            TLadderInfo info = ladder[i];

            bool highlight = UserContext.instance.me.Id == info.Id;

            // Only the most recently added range is checked, so headers group correctly when
            // ladder rows arrive in ascending rank order.
            if (ranksCounted.Count == 0 || !IsInRange(info.Rank, ranksCounted[ranksCounted.Count - 1]))
            {
                RewardRankRange rewardRankRange = GetBelongingRewardRank(info.Rank, rewardRanks);
                ranksCounted.Add(rewardRankRange);

                // For ranks past the highest key the range max is 0, so no reward is found unless
                // 0 is itself a key, and null is passed.
                TCompetitionReward reward = rewards.ContainsKey(rewardRankRange.max) ? rewards[rewardRankRange.max] : null;

                CompetitionRewardItem item = UnityEngine.Object.Instantiate(rewardItemTemplate) as CompetitionRewardItem;
                item.transform.parent = rewardItemTemplate.transform.parent;
                item.transform.localScale = Vector3.one;
                item.UpdateContent(rewardRankRange.min, rewardRankRange.max, reward);

                // Each item is centred at its midpoint, and the cursor then moves to its bottom
                // edge. For example, cursor -100 with height 40 gives centre -120 and cursor -140.
                itemTopPosition -= item.height / 2;
                item.transform.localPosition = new Vector3(itemCenterX, itemTopPosition, 0);
                itemTopPosition -= item.height / 2;

                panelHeight += item.height;
            }

            LadderItem ladderItem = UnityEngine.Object.Instantiate(ladderItemTemplate) as LadderItem;
            panelHeight += ladderItem.itemHeight;

            // Any UIPanel carried by the clone is removed immediately, before the row is parented
            // and filled.
            UIPanel panelComponent = ladderItem.GetComponent<UIPanel>();
            if (panelComponent)
                UnityEngine.Object.DestroyImmediate(panelComponent);

            ladderItem.transform.parent = ladderItemTemplate.transform.parent;
            ladderItem.transform.localScale = Vector3.one;
            ladderItem.Highlight = highlight;
            ladderItem.IsEven = isEven;
            // Parity alternates over ladder rows only; inserting reward headers does not flip it.
            isEven = !isEven;
            ladderItem.Id = info.Id;

            // The "#,###" format turns 0 into an empty string, hence the explicit "0". 1234567
            // becomes "1,234,567", using the current culture's separator.
            string moneyString = info.Value == 0 ? "0" : info.Value.ToString("#,###");
            string playerName = string.Empty;
            string tag = null;
            GameUtils.ExtractPlayerNameAndGangTag(info.Name, out playerName, out tag);
            ladderItem.UpdateContent(info.Rank, moneyString, playerName, tag, info.Badge_info);

            itemTopPosition -= ladderItem.itemHeight / 2;

            ladderItem.transform.localPosition = new Vector3(itemCenterX, itemTopPosition, 0);
            if (highlight)
            {
                selfItemTransform = ladderItem.transform;
            }

            itemTopPosition -= ladderItem.itemHeight / 2;

            UIEventListener.Get(ladderItem.gameObject).onClick = OnClickWithObject;
        }
        // The templates are removed after cloning, so they do not appear in the list.
        UnityEngine.Object.Destroy(rewardItemTemplate.gameObject);
        UnityEngine.Object.Destroy(ladderItemTemplate.gameObject);

        ResetClippingPanelSize();

        // clipRange.w is the visible height set just above. Scrolling only happens when the
        // player's own row was found.
        if (panelHeight > clippingPanel.clipRange.w)
        {
            if (selfItemTransform != null)
            {
                StartCoroutine(RepositionPanel(selfItemTransform));
            }
        }
        else
        {
            draggablePanel.enabled = false;
        }
    }

    /// <summary>
    /// Waits for two end-of-frame points so the new items and the clip range have gone through
    /// frame updates before centring.
    /// </summary>
    IEnumerator RepositionPanel(Transform centeredItem)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        Misc.CenterScrollableAreaToItem(draggablePanel, centeredItem);
    }

    /// <summary>
    /// Returns the range whose max is the first sorted key at or above the rank, and whose min is
    /// the previous key plus one (or the first key itself). With keys {1,3,10}, rank 2 gives 2–3
    /// and rank 0 gives 1–1. Rank 15 gives min 10 and max 0, the open-ended case. The list must be
    /// non-empty, which the caller's early return ensures.
    /// </summary>
    private RewardRankRange GetBelongingRewardRank(int rank, List<int> rewardRanks)
    {
        RewardRankRange range = new RewardRankRange(0, 0);
        for (int i = 0; i < rewardRanks.Count; ++i)
        {
            if (rank <= rewardRanks[i])
            {
                range.max = rewardRanks[i];
                range.min = i == 0 ? rewardRanks[0] : rewardRanks[i - 1] + 1;

                return range;
            }
        }

        range.min = rewardRanks[rewardRanks.Count - 1];
        return range;
    }

    /// <summary>
    /// A max of 0 marks an open range with no upper bound.
    /// </summary>
    private bool IsInRange(int rank, RewardRankRange range)
    {
        if (range.max == 0)
        {
            return rank >= range.min;
        }
        else
        {
            return rank >= range.min && rank <= range.max;
        }
    }

    /// <summary>
    /// Clip rect values are a centre plus a size. Screen height 960, top 200 and bottom 60 give
    /// height 700 and centre y -550.
    /// </summary>
    private void ResetClippingPanelSize()
    {
        float top = GetTopOffset();
        float bottom = GetBottomOffset();
        float width = UserContext.screenWidth;
        float height = UserContext.screenHeight - top - bottom;
        float centerX = width / 2f;
        float centerY = -(top + height / 2f);
        clippingPanel.clipRange = new Vector4(centerX, centerY, width, height);
    }

    /// <summary>
    /// The help bar is optional. Its height is taken from the sprite's y scale.
    /// </summary>
    private float GetBottomOffset()
    {
        return helpBGSprite != null ? helpBGSprite.transform.localScale.y : 0f;
    }

    /// <summary>
    /// The three bar heights are their sprites' y scales, and all three sprites must be assigned.
    /// </summary>
    private float GetTopOffset()
    {
        return navBarBGSprite.transform.localScale.y + competitionInfoBGSprite.transform.localScale.y +
            groupInfoBGSprite.transform.localScale.y;
    }

    /// <summary>
    /// Inclusive rank bounds; a max of 0 means no upper bound.
    /// </summary>
    private struct RewardRankRange
    {
        public int min;
        public int max;

        public RewardRankRange(int min, int max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
