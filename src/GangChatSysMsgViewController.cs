/*
 * Lays out a system chat message: the content text is anchored top-left and the inherited
 * time-stamp label is placed below it. updateContent sets the text and then repositions the time
 * stamp. Height measures from the top of the content down to timeStampBottom.
 */
#region

using UnityEngine;

#endregion

public class GangChatSysMsgViewController : GangChatMsgViewController
{
    private static readonly float VERTICAL_TEXT_INTERVAL = 16;
    public UILabel contentLabel;
    public UISprite separator;

    public float Height
    {
        get
        {
            return contentLabel.transform.localPosition.y - timeStampBottom;
        }
    }

    public void Awake()
    {
        contentLabel.pivot = UIWidget.Pivot.TopLeft;

        // init pivot
        timeStampLabel.pivot = UIWidget.Pivot.TopLeft;
    }

    public void updateContent(string content)
    {
        HNLocalizationUtils.SetUILabelText(contentLabel, content);
        UpdateTimeStampLabelPos();
    }

    private void UpdateTimeStampLabelPos()
    {
        var textSize = contentLabel.relativeSize.y*contentLabel.transform.localScale.y;
        // Example: content at y=0 with a scaled height of 40 puts the time stamp at y=-56 (0 - 40
        // - 16).
        var yPos = contentLabel.transform.localPosition.y - textSize - VERTICAL_TEXT_INTERVAL;
        timeStampLabel.transform.localPosition = new Vector3(timeStampLabel.transform.localPosition.x, yPos,
            timeStampLabel.transform.localPosition.z);
    }
}
