/*
 * Lays out a player chat message with four labels, all pivoted top-left: name, an info line with
 * level and role, content, and the inherited time stamp. Setting the name shifts the info label to
 * just right of it. Setting the content moves the time stamp just below it. Height spans from the
 * top of the name label down to timeStampBottom, so it reflects the layout that UpdateContent last
 * applied.
 */
#region

using System.Collections;
using UnityEngine;

#endregion

public class GangChatUserMsgViewController : GangChatMsgViewController
{
    private static readonly float HORIZONTAL_TEXT_INTERVAL = 5;
    private static readonly float VERTICAL_TEXT_INTERVAL = 7;
    public UILabel nameLabel;
    public UILabel infoLabel;
    public UILabel contentLabel;
    public UISprite separator;

    public float Height
    {
        get
        {
            return nameLabel.transform.localPosition.y - timeStampBottom;
        }
    }

    public void Awake()
    {
        nameLabel.pivot = UIWidget.Pivot.TopLeft;
        infoLabel.pivot = UIWidget.Pivot.TopLeft;
        contentLabel.pivot = UIWidget.Pivot.TopLeft;

        // init pivot
        timeStampLabel.pivot = UIWidget.Pivot.TopLeft;
    }

    public void UpdatePlayerName(string content)
    {
        HNLocalizationUtils.SetUILabelText(nameLabel, content);
        UpdateInfoLabelPos();
    }

    public void UpdateGangInfo(string content)
    {
        // Expects a JSON object with both "level" and "role" keys; anything else is logged and
        // leaves the info label unchanged.
        var res = MiniJSON.JsonDecode(content) as Hashtable;
        if ((res == null) || (!res.ContainsKey("level")) || (!res.ContainsKey("role")))
        {
            HNDebug.LogError(string.Format("unexpected gang role json string : {0}", content));
            return;
        }

        // set role
        var role = "MEMBER";
        // An unknown role id is logged but still shown, using the fallback text "MEMBER", which
        // skips the HNStrings.Get lookup.
        var roleId = System.Convert.ToInt32(res["role"]);
        if (GangChatManager.VALUES_TO_ROLE.ContainsKey(roleId))
        {
            role = GangChatManager.VALUES_TO_ROLE[roleId];
            role = HNStrings.Get(role);
        }
        else
        {
            HNDebug.LogError(string.Format("unexpected role id : {0}", roleId));
        }

        // set info label
        HNLocalizationUtils.SetUILabelText(infoLabel, string.Format("L{0} {1}", res["level"], role));
    }

    public void UpdateContent(string content)
    {
        HNLocalizationUtils.SetUILabelText(contentLabel, content);
        UpdateTimeStampLabelPos();
    }

    private void UpdateInfoLabelPos()
    {
        var textSize = nameLabel.relativeSize.x*nameLabel.transform.localScale.x;
        // Example: a name at x=10 with width 80 at scale 1 puts the info label at x=95 (10 + 80 +
        // 5).
        var xPos = nameLabel.transform.localPosition.x + textSize + HORIZONTAL_TEXT_INTERVAL;
        infoLabel.transform.localPosition = new Vector3(xPos, infoLabel.transform.localPosition.y,
            infoLabel.transform.localPosition.z);
    }

    private void UpdateTimeStampLabelPos()
    {
        var textSize = GameUtils.GetTextSize(contentLabel).y;
        var yPos = contentLabel.transform.localPosition.y - textSize - VERTICAL_TEXT_INTERVAL;
        timeStampLabel.transform.localPosition = new Vector3(timeStampLabel.transform.localPosition.x, yPos,
            timeStampLabel.transform.localPosition.z);
    }
}
