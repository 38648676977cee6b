/*
 * A base list row for a player. LoadData fills in the name, the level and reward text, and an
 * online or offline icon, and keeps the owning list controller. UpdateActiveness uses that
 * controller's EnableRange to switch the row on only while its local Y lies inside the range.
 */
using System.Collections;
using UnityEngine;

public class ShitlistItemBaseViewController : HNViewController
{
    public ShitlistNameLabel nameLabel;
    public UILabel levelAndRewardLabel;
    public UIDragPanelContents dragPanelContentsScript;
    public UISprite statusIcon;

    private ShitlistViewController listController;

    private ShitlistCharacterController character;

    /// <summary>
    /// Starts false, so the first UpdateActiveness inside the range turns the row on.
    /// </summary>
    private bool childrenActive;

    private static readonly string ITEM_NAME_FORMAT = "{0}-ShitlistItem";

    private int playerNameLabelMaxWidth = 350;

    /// <summary>
    /// Returns early with only a log when "oppInfo" is missing or not a TPlayerInfo; name, text,
    /// icon and list controller then stay unchanged.
    /// </summary>
    override public void LoadData(Hashtable data)
    {
        string distanceText = string.Empty;
        // Add info of specific player into grid
        if(data["oppInfo"] == null)
        {
            HNDebug.Log("Error: oppInfo data is null");
            return;
        }
        TPlayerInfo playerInfo = data["oppInfo"] as TPlayerInfo;
        if (playerInfo == null)
        {
            HNDebug.Log("Error: oppInfo data is null as TPlayerInfo");
            return;
        }

        // Set item id
        this.gameObject.name = string.Format(ITEM_NAME_FORMAT, playerInfo.Id);

        // Set player name
        nameLabel.UpdatePlayerName(playerInfo);
        
        nameLabel.SetMaxTotalWidth(playerNameLabelMaxWidth);

        // Set distance, level and bounty
        if ((TPlayerInfo)data["oppInfo"] != null && ((TPlayerInfo)data["oppInfo"]).Distance > 0)
        {
            distanceText = ((TPlayerInfo)data["oppInfo"]).Distance.ToString();
            HNLocalizationUtils.SetUILabelText(levelAndRewardLabel,
                string.Format(HNStrings.Get("REWARD_LONGER_FORMAT_WITH_DISTANCE"), distanceText,
                    playerInfo.Level, playerInfo.Bounty));
        }
        else
        {
            HNLocalizationUtils.SetUILabelText(levelAndRewardLabel, 
                string.Format(HNStrings.Get(HNString.kRewardFormat), playerInfo.Level, playerInfo.Bounty));
        }

        // Set status button state
        PLAYER_STATE state = (PLAYER_STATE)((int)data["state"]);
        if (state == PLAYER_STATE.OFFLINE)
        {
            // Grey
            statusIcon.spriteName = "status-icon-gray";
        }
        else
        {
            // Green
            statusIcon.spriteName = "status-icon-green";
        }

        listController = data["listController"] as ShitlistViewController;
    }

    /// <summary>
    /// Awake runs when an active instance is created, so the name label is initialized before a
    /// caller can load data into it.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        nameLabel.Init();
    }

    void Start()
    {
        CacheReferences();
    }

    /// <summary>
    /// EnableRange.x is the upper Y bound and EnableRange.y the lower one. With range (100, -800),
    /// a row at y 150 is hidden and one at -300 is shown.
    /// </summary>
    private void UpdateActiveness()
    {
        if(listController == null)
        {
            return;
        }

        if (childrenActive)
        {
            if (transformRef.localPosition.y > listController.EnableRange.x   // UP DOWN
                || transformRef.localPosition.y < listController.EnableRange.y) // DOWN UP
            {
                objectRef.SetActive(false);

                childrenActive = false;
            }
        }
        // This is a separate check rather than an else, so a row switched off just above is
        // re-tested at once; it only comes back on when it is inside the range.
        if (!childrenActive)
        {
            if (transformRef.localPosition.y <= listController.EnableRange.x &&
                 transformRef.localPosition.y >= listController.EnableRange.y)
            {
                base.ObjectRef.SetActive(true);

                childrenActive = true;
            }
        }
    }
}
