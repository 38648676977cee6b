/*
 * Displays one row of a ranking list: the rank, a value string, the player name with an optional
 * gang tag, and an optional badge. UpdateContent fills in the labels and then works out how wide
 * the name may be from the screen width and the sizes of the other labels. IsEven swaps the row
 * background and points the rank and arrow anchors at it. Highlight recolors the labels and shows
 * the player background. Awake must run first, because it builds the label array that Highlight
 * uses.
 */
using System;
using UnityEngine;

public class LadderItem : MonoBehaviour
{
    /// <summary>
    /// Label color while Highlight is false; OWN_COLOR replaces it while Highlight is true.
    /// </summary>
    private static readonly Color DEFAULT_COLOR = new Color32(93, 69, 28, 255);
    private static readonly Color OWN_COLOR = new Color32(132, 64, 33, 255);

    public GameObject evenBackground;
    public GameObject oddBackground;
    public UISprite evenBackgroundSprite;
    public UISprite oddBackgroundSprite;
    public GameObject playerBackground;
    public BadgeInfoItem badgeInfoItem;
    public BasePlayerNameInfo nameLabel;
    public UILabel valueLabel;
    public UILabel rankLabel;
    public UIAnchor rankLabelAnchor;
    public UIAnchor arrowAnchor;
    public UIFilledSprite progressBar;

    /// <summary>
    /// Awake fills this with the name, value and rank labels; before that it is null and Highlight
    /// has no effect.
    /// </summary>
    private UILabel[] labels;

    public long Id
    {
        get;
        set;
    }

    public void Awake()
    {
        labels = new UILabel[] {nameLabel.playerNameLabel, valueLabel, rankLabel};
        // The row starts as an even row with no player background; IsEven and Highlight change
        // this later.
        NGUITools.SetActive(evenBackground, true);
        NGUITools.SetActive(oddBackground, false);
        NGUITools.SetActive(playerBackground, false);
        nameLabel.Init();
    }

    public float itemHeight
    {
        // Row height comes from the even background's Y scale, whether or not that background is
        // active.
        get { return evenBackgroundSprite.transform.localScale.y; }
    }

    private int Rank
    {
        set { HNLocalizationUtils.SetUILabelText(rankLabel, value.ToString()); }
    }

    private string LadderValue
    {
        set { HNLocalizationUtils.SetUILabelText(valueLabel, value); }
    }

    public bool IsEven
    {
        set
        {
            NGUITools.SetActive(evenBackground, value);
            NGUITools.SetActive(oddBackground, !value);
            // The anchors follow whichever background is shown, so the rank label and arrow line
            // up with the visible sprite.
            SetAnchorContainer(value ? evenBackgroundSprite : oddBackgroundSprite);
        }
    }

    private void SetAnchorContainer(UISprite activeBgSprite)
    {
        rankLabelAnchor.widgetContainer = activeBgSprite;
        arrowAnchor.widgetContainer = activeBgSprite;
    }

    public bool Highlight
    {
        set
        {
            if (labels != null)
            {
                foreach (UILabel label in labels)
                {
                    label.color = value ? OWN_COLOR : DEFAULT_COLOR;
                    label.MarkAsChanged();
                }

                NGUITools.SetActive(playerBackground, value);
            }
        }
    }

    private void UpdateNameLabel(string playerName, string gangTag)
    {
        // Only a null tag takes the one-argument Refresh; an empty tag string still goes to the
        // two-argument overload.
        if (gangTag != null)
        {
            nameLabel.Refresh(playerName, gangTag);
        }
        else
        {
            nameLabel.Refresh(playerName);
        }
    }

    private void UpdateBadgeInfo(TBadgeInfo badgeInfo)
    {
        if (badgeInfoItem != null)
        {
            // A null badge hides the badge item; with no badgeInfoItem assigned, badge display is
            // skipped entirely.
            if (badgeInfo == null)
            {
                badgeInfoItem.Hide();
            }
            else
            {
                badgeInfoItem.Show(badgeInfo.League, badgeInfo.Highest_rank, badgeInfo.Count);
            }
        }
    }

    public void UpdateContent(int rank, string ladderValue, string playerName, string gangTag, TBadgeInfo badgeInfo)
    {
        Rank = rank;
        LadderValue = ladderValue;
        UpdateNameLabel(playerName, gangTag);
        UpdateBadgeInfo(badgeInfo);
        // Layout runs last because it measures the value and rank labels after their new text has
        // been set.
        ArrangeLayout(badgeInfo != null);
    }

    private void ArrangeLayout(bool hasBadge)
    {
        const float leftPadding = 60f;
        const float nameLabelSuffixPadding = 24f;
        const float badgePadding = 24f;
        Vector2 valueLabelSize = GameUtils.GetLabelPrintedSize(valueLabel);
        float rankLabelWidth = GetLabelWidth(rankLabel);
        // Example: a screen width of 640, a rank width of 40 and a value width of 100 give
        // 640-60-24-24-40-100 = 392; with a badge, the badge item's width is subtracted as well.
        float maxWidth = UserContext.screenWidth - leftPadding - nameLabelSuffixPadding - badgePadding -
                         rankLabelWidth - valueLabelSize.x;
        if (hasBadge)
        {
            maxWidth -= badgeInfoItem.itemWidth;
        }

        nameLabel.SetMaxTotalWidth(maxWidth);
    }

    private float GetLabelWidth(UILabel label)
    {
        // Width in parent space: the label's relative size multiplied by its transform's X scale.
        return label.relativeSize.x*label.transform.localScale.x;
    }
}
