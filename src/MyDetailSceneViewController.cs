/*
 * Renders the own-player detail screen from the Hashtable that MyDetailScene builds and from a
 * PlayerAttributesData record. PlayerAttributes is a serializable group of labels that formats
 * weapon, HP, speed, win count and win rate. LoadData fills the profile labels, shows the trophy
 * lock below level 20 and builds the gang footer from UserContext. It also shows at most one of
 * the save-character and connect-Facebook buttons. Click and press listeners are attached only to
 * buttons that are shown.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class PlayerAttributes
{
	public UILabel hpLabel;
	public UILabel speedLabel;
	public UILabel winCountLabel;
	public UILabel winRateLabel;
	public UILabel weaponNameLabel;
	public UILabel weaponGradeLabel;
	public UISprite weaponGradeBGSprite;

	/// <summary>
	/// Every label and the sprite must be assigned in the inspector, because each one is written
	/// without a null check.
	/// </summary>
	public void UpdateContent(PlayerAttributesData data)
	{
		HNLocalizationUtils.SetUILabelText(weaponNameLabel, data.weaponName);
		HNLocalizationUtils.SetUILabelText(weaponGradeLabel, data.weaponGrade.ToString());
		// The background sprite name is derived from the weapon grade, so grade text and colour
		// stay in step.
		var gradesName = WeaponMasteryInfo.GetWeaponGradeSpriteName(data.weaponGrade);
		this.weaponGradeBGSprite.spriteName = gradesName;

        HNLocalizationUtils.SetUILabelText(hpLabel, string.Format(HNStrings.Get("HpFormat"), data.life));

        // Speed float to int
        int speedVal = Mathf.RoundToInt(data.speed*100.0f);
        // Example: a speed of 1.25 becomes 125 before it is formatted into SpeedFormat.
        HNLocalizationUtils.SetUILabelText(speedLabel, string.Format(HNStrings.Get("SpeedFormat"), speedVal));

		// Win count int to string
        HNLocalizationUtils.SetUILabelText(winCountLabel, string.Format(HNStrings.Get("WinCountFormat"), data.winCount));


		// Win Rate float to string
		int winRateVal = Mathf.RoundToInt(data.winRate*100.0f);
        // Example: a win rate of 0.567 becomes 56.7, rounds to 57 and is shown as a whole
        // percentage number.
        HNLocalizationUtils.SetUILabelText(winRateLabel, string.Format(HNStrings.Get("WinRateFormat"), winRateVal));
	}
}





public class MyDetailSceneViewController : HNViewController {

    public UILabel nameLabel = null;
    public UILabel levelRewardLabel = null;
    public UILabel goldLabel = null;
    public UILabel wampumLabel = null;
    public UILabel trophyLabel = null;
	public UILabel rankInfoLabel = null;
    public CustomUIButton saveCharacterButton = null;
    public CustomUIButton connectFacebookButton = null;

    // lock trophy part
    public UnityEngine.GameObject LockIcon;


    public UnityEngine.GameObject noGangFooterBar = null;
    public UILabel hideoutHintLabel = null;
    public CustomUIButton createAGangButton = null;
    public CustomUIButton joinAGangButton = null;

    public UnityEngine.GameObject inGangFooterBar = null;
    public UILabel gangRoleLabel = null;
    public UILabel gangNameLabel = null;
    public CustomUIButton goToHideoutButton = null;

    /// <summary>
    /// Optional; UpdatePlayerAttributes skips the update when it is not assigned.
    /// </summary>
    public PlayerAttributes playerAttr = null;

    public override void LoadData(Hashtable data) {
        HNLocalizationUtils.SetUILabelText(this.nameLabel, data["name"].ToString());
        HNLocalizationUtils.SetUILabelText(this.levelRewardLabel,
                string.Format(HNStrings.Get(HNString.OPTION_DETAIL_LEVEL_AND_BOUNTY), (int)data["level"], (int)data["reward"]));
        HNLocalizationUtils.SetUILabelText(this.goldLabel, Misc.NumberToMoneyFormat((int)data["gold"]));
        HNLocalizationUtils.SetUILabelText(this.wampumLabel, Misc.NumberToMoneyFormat((int)data["wampum"]));
        // Example: level 19 shows the unlock hint with 20 and the lock icon; level 20 or above
        // shows the formatted trophy points and hides the icon.
        if ((int)data["level"]<20)
        {
            HNLocalizationUtils.SetUILabelText(this.trophyLabel, string.Format(HNStrings.Get("TROPHYUNLOCK"),20));
            LockIcon.SetActive(true);
        }
        else
        {
            HNLocalizationUtils.SetUILabelText(this.trophyLabel, string.Format (HNStrings.Get("TROPHYFORMAT"),Misc.NumberToMoneyFormat((int)data["trophyPoints"])));
            LockIcon.SetActive(false);
        }


		// Convert calls accept rank values of any convertible type, unlike the strict (int)
		// unboxing above.
		HNLocalizationUtils.SetUILabelText(
			this.rankInfoLabel,
			string.Format(HNStrings.Get("PLAYER_RANK_INFO_FORMAT"), System.Convert.ToString(data["ranktitle"]), System.Convert.ToInt32(data["ranklevel"]))
		);
		
        // The footer reads gang state from UserContext, not from the Hashtable.
        this.InitFooterBar();


		
        bool showSaveCharacter = (bool)data["showSaveCharacter"];
        bool showConnectFacebook = (bool)data["showConnectFacebook"];
        // Save-character wins when both flags are true. The listener is reattached on every
        // LoadData, but it replaces the old one because the delegate is assigned with =.
        if (showSaveCharacter) {
            this.saveCharacterButton.gameObject.SetActive(true);
            AddUIEventListenerForCollider(this.saveCharacterButton.GetComponent<BoxCollider>());
            this.connectFacebookButton.gameObject.SetActive(false);
        } else if (showConnectFacebook) {
            this.connectFacebookButton.gameObject.SetActive(true);
            AddUIEventListenerForCollider(this.connectFacebookButton.GetComponent<BoxCollider>());
            this.saveCharacterButton.gameObject.SetActive(false);
        } else {
            this.connectFacebookButton.gameObject.SetActive(false);
            this.saveCharacterButton.gameObject.SetActive(false);
        }
    }

    public void UpdatePlayerAttributes(PlayerAttributesData attributeData)
    {
		if(this.playerAttr != null)
		{
			this.playerAttr.UpdateContent(attributeData);
		}
    }

    #region FooterBar
    private void InitFooterBar() {
        if (UserContext.instance.me.IsInAGang) {
            string gangName = UserContext.instance.me.Gang_info.Name;
            NGUITools.SetActive(this.noGangFooterBar, false);
            NGUITools.SetActive(this.inGangFooterBar, true);
            AddUIEventListenerForCollider(this.goToHideoutButton.GetComponent<BoxCollider>());

            HNLocalizationUtils.SetUILabelText(this.gangNameLabel, gangName);
            string gangRoleDesc = string.Empty;
            // Any role not listed leaves the role label empty.
            switch (UserContext.instance.me.Gang_info.Gang_role) {
                case GANG_ROLE.LEADER: {
                        gangRoleDesc = HNStrings.Get("LeaderOf"); 
                    }
                    break;
                case GANG_ROLE.VETERAN: {
                        gangRoleDesc = HNStrings.Get("VeteranOf");
                    }
                    break;
                case GANG_ROLE.MEMBER: {
                        gangRoleDesc = HNStrings.Get("MemberOf");
                    }
                    break;
                default:
                    break;
            }
            HNLocalizationUtils.SetUILabelText(this.gangRoleLabel, gangRoleDesc);
            
        } else {
            // Without a gang, only the create and join buttons get listeners.
            NGUITools.SetActive(this.noGangFooterBar, true);
            NGUITools.SetActive(this.inGangFooterBar, false);
            AddUIEventListenerForCollider(this.createAGangButton.GetComponent<BoxCollider>());
            AddUIEventListenerForCollider(this.joinAGangButton.GetComponent<BoxCollider>());
        }
    }
    #endregion


    protected override void AddUIEventListenerForCollider(BoxCollider collider) {
        // Clicks go to OnClickWithObjectCor here, unlike the boss screen's OnClickWithObject.
        UIEventListener.Get(collider.gameObject).onClick = OnClickWithObjectCor;
        UIEventListener.Get(collider.gameObject).onPress = OnPressEvent;
    }
}
