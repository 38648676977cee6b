/*
 * Lays out a player name label with an optional gang tag label placed in front of it. Init must
 * run first: it pins the name label's pivot to the left, records its home position and styles the
 * tag. Refresh(name) hides the tag and puts the name back at home, while Refresh(name, tag) shows
 * the tag and shifts the name right by the tag's width plus a gap. labelStateChanged records which
 * of these two layouts was applied last. SetMaxTotalWidth can then narrow the name so that the tag
 * and the name fit together.
 */
using UnityEngine;

[System.Serializable]
public class BasePlayerNameInfo
{
    public UILabel playerNameLabel;
    public UILabel gangtagLabel;

	// player info relate
    private HNLocalize _playerNameLocalizer;

    /// <summary>
    /// Looked up lazily and cached, because the label may be unassigned when this serializable
    /// object is created.
    /// </summary>
    private HNLocalize playerNameLocalizer
    {
        get
        {
            if (_playerNameLocalizer == null && playerNameLabel != null)
            {
                _playerNameLocalizer = playerNameLabel.GetComponent<HNLocalize>();
            }

            return _playerNameLocalizer;
        }
    }

    /// <summary>
    /// True while the tag layout is applied, and false after a name-only Refresh.
    /// </summary>
    protected bool labelStateChanged = false;

    /// <summary>
    /// Home position of the name label, captured by Init; it is Vector3.zero if Init has not run.
    /// </summary>
    protected Vector3 playerNameLabelPos;

    /// <summary>
    /// Gap between the tag and the name, in the same units as the measured label widths.
    /// </summary>
    public static readonly float INNER_STRING_INTERVAL = 10f;

    public static readonly Color textColor = new Color32(252, 200, 000, 255);

    public static readonly Color effectColor = new Color32(107, 089, 000, 255);

    public static readonly Vector2 effectDistance = new Vector2(1.5f, 1.5f);

    public static void InitGangTagLabelStyle(UILabel playerNameLabel, UILabel gangTagLabel)
    {
        gangTagLabel.lineWidth = 0;
        // The tag is drawn at 80% of the name label's scale.
        gangTagLabel.transform.localScale = playerNameLabel.transform.localScale * 0.8f;
        gangTagLabel.effectStyle = UILabel.Effect.Outline;
        gangTagLabel.color = textColor;
        gangTagLabel.effectColor = effectColor;
        gangTagLabel.effectDistance = effectDistance;
    }

    public void Init()
    {
        playerNameLabel.pivot = UIWidget.Pivot.Left;
        playerNameLabelPos = playerNameLabel.transform.localPosition;

        InitGangTagLabelStyle(playerNameLabel, gangtagLabel);
    }

    public void ConfigTagLabelStyle(Color vTextColor, Color vEffectColor, Vector2 vEffectDistance)
    {
        gangtagLabel.color = vTextColor;
        gangtagLabel.effectColor = vEffectColor;
        gangtagLabel.effectDistance = vEffectDistance;
    }

    bool LabelSafeCheck()
    {
        // Both Refresh overloads do nothing while either label is unassigned.
        return null != playerNameLabel && null != gangtagLabel;
    }

    void ResetPlayerNameFormat()
    {
        if(playerNameLocalizer != null)
        {
            playerNameLocalizer.endWithApostrophe = false;
            playerNameLocalizer.maxDisplayLength = 0;
        }

        // A lineWidth of 0 undoes any width limit that SetMaxTotalWidth set earlier.
        playerNameLabel.lineWidth = 0;
    }

    public virtual void Refresh(string playerName)
    {
        if (!LabelSafeCheck())
        {
            return;
        }

        // initial need to reset
        if (!labelStateChanged && playerName == playerNameLabel.text)
        {
            return;
        }

        // The format is reset before the new text is set, so a clamp made for the previous name
        // does not carry over.
        ResetPlayerNameFormat();

        gangtagLabel.gameObject.SetActive(false);
        playerNameLabel.transform.localPosition = playerNameLabelPos;
        HNLocalizationUtils.SetUILabelText(playerNameLabel, playerName);

        labelStateChanged = false;
    }

    public virtual void Refresh(string playerName, string gangTag)
    {
        if (!LabelSafeCheck())
        {
            return;
        }
        
        if (labelStateChanged && playerName == playerNameLabel.text && gangTag == gangtagLabel.text)
        {
            return;
        }

        HNLocalizationUtils.SetUILabelText(gangtagLabel, gangTag);
        gangtagLabel.gameObject.SetActive(true);

        ResetPlayerNameFormat();

        // have to calc manualy, there's no method to asking UILabel relative width
        float gangtagUnitWidth = gangtagLabel.relativeSize.x * gangtagLabel.transform.localScale.x + INNER_STRING_INTERVAL;

        // For example, a tag with relativeSize.x of 5 at scale 12 gives 60 + 10 = 70, so the name
        // starts 70 right of its home x; y and z are kept.
        playerNameLabel.transform.localPosition = new Vector3(playerNameLabelPos.x + gangtagUnitWidth,
            playerNameLabel.transform.localPosition.y, playerNameLabel.transform.localPosition.z);
        HNLocalizationUtils.SetUILabelText(playerNameLabel, playerName);

        labelStateChanged = true;
    }
    
    public float GetLabelWidth(UILabel label)
    {
        // The width is the label's relative size scaled by its transform, the same measure Refresh
        // uses.
        return label.relativeSize.x * label.transform.localScale.x;
    }

    /// <summary>
    /// Call after Refresh, because it measures the labels' current text.
    /// </summary>
    public virtual void SetMaxTotalWidth(float maxWidth)
    {
        float gangtagUnitWidth = GetLabelWidth(gangtagLabel);
        float playerNameUnitWidth = GetLabelWidth(playerNameLabel);
        float totalWith = gangtagUnitWidth + INNER_STRING_INTERVAL + playerNameUnitWidth;

        if (totalWith <= maxWidth)
        {
            return;
        }

        // Whatever is left after the tag and the gap goes to the name; e.g. a max of 200 with a
        // tag width of 60 leaves 130 for the name.
        float playerNameWith = maxWidth - INNER_STRING_INTERVAL - gangtagUnitWidth;
        // The cast truncates, so 130.7 becomes 130; the apostrophe flag set below stays on until
        // the next Refresh resets it.
        playerNameLabel.lineWidth = (int)playerNameWith;

        if (playerNameLocalizer != null)
        {
            playerNameLocalizer.endWithApostrophe = true;
        }
    }
}
