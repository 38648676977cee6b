/*
 * Fills the gang info panel from a TGang: creation date, name and motto. It also chooses which of
 * the settings button, join button and request-sent marker is active for the local player.
 * ShowJoinRequestSentObject and HideAllButtons switch the same three objects directly, without
 * consulting gang data.
 */
using System.Globalization;
using UnityEngine;

/**
 * again, door is a mis-leaning name, misc content was put here instead
 */
public class HideoutDoor : MonoBehaviour
{
    #region non-public members
    private int startYear = 1866;
    private int realStartYear = 2014;
    #endregion

    #region public members
    public CustomUIButton settingsButton;
    public CustomUIButton joinGangButton;
    public GameObject joinRequestSentObject;
    public UILabel creationInfoLabel;
    public UILabel nameLabel;
    public UILabel mottoLabel;
    #endregion

    public void SetVisible(bool visible)
    {
        this.gameObject.SetActive(visible);
    }

    public void UpdateContent(TGang gangData)
    {
        // update label
        var sysTime = new System.DateTime(1970, 1, 1);
        // Create_time is read as seconds since the Unix epoch and converted to local time before
        // the year shift.
        sysTime = sysTime.AddSeconds(gangData.Create_time).ToLocalTime();
        // Shifts the displayed year by startYear - realStartYear, which is minus 148, so a gang
        // created in 2015 shows as 1867.
        sysTime = sysTime.AddYears(startYear - realStartYear);
        // A fixed en-US culture keeps the short date in month/day/year order whatever the device
        // locale.
        var info = new CultureInfo("en-US");
        HNLocalizationUtils.SetUILabelText(creationInfoLabel, sysTime.ToString("d", info));
        HNLocalizationUtils.SetUILabelText(nameLabel, gangData.Name);
        HNLocalizationUtils.SetUILabelText(mottoLabel, gangData.Motto);

        // update button
        if (UserContext.instance.me.IsInAGang && UserContext.instance.me.Gang_info.Id == gangData.Id)
        {
            this.joinGangButton.gameObject.SetActive(false);
            this.joinRequestSentObject.SetActive(false);
            this.settingsButton.gameObject.SetActive(true);
        }
        else {
            this.settingsButton.gameObject.SetActive(false);
            // A player already in another gang, or viewing an invite-only gang, sees neither the
            // join button nor the marker. A pending application shows the marker instead of the
            // button.
            if (UserContext.instance.me.IsInAGang ||
                gangData.Gang_type == GANG_TYPE.INVITE_ONLY)
            {
                this.joinGangButton.gameObject.SetActive(false);
                this.joinRequestSentObject.SetActive(false);
            }
            else if (UserContext.instance.DidIApplyToJoinGang(gangData.Id))
            {
                this.joinGangButton.gameObject.SetActive(false);
                this.joinRequestSentObject.SetActive(true);
            }
            else {
                this.joinRequestSentObject.SetActive(false);
                this.joinGangButton.gameObject.SetActive(true);
            }
        }
    }

    public void ShowJoinRequestSentObject()
    {
        this.joinGangButton.gameObject.SetActive(false);
        this.settingsButton.gameObject.SetActive(false);
        this.joinRequestSentObject.SetActive(true);
    }

    public void HideAllButtons()
    {
        this.joinGangButton.gameObject.SetActive(false);
        this.settingsButton.gameObject.SetActive(false);
        this.joinRequestSentObject.SetActive(false);
    }
}
