/*
 * Fills the record screen's labels from localized format strings: the current account address, the
 * player's name only when it is non-empty, and the Hn_id. The data argument is never read.
 */
using UnityEngine;
using System.Collections;

public class SSOSignUpRecordSceneViewController : HNViewController
{
    public UILabel AccountLabel;
    public UILabel HNIDLabel;
    public UILabel UserNameLabel;
    public CustomUIButton ContinueButton;

    public override void LoadData(Hashtable data)
    {
        HNLocalizationUtils.SetUILabelText(this.AccountLabel, string.Format(HNStrings.Get("SSO_RECORD_ACCOUNT"), AccountUtils.GetCurrentAddress()));
        if (!string.IsNullOrEmpty(UserContext.instance.me.Name))
        {
            HNLocalizationUtils.SetUILabelText(this.UserNameLabel, string.Format(HNStrings.Get("SSO_RECORD_NAME"), UserContext.instance.me.Name));
        }
        HNLocalizationUtils.SetUILabelText(this.HNIDLabel, string.Format(HNStrings.Get("SSO_RECORD_HNID"), UserContext.instance.me.Hn_id));
    }

}
