/*
 * Fills the opponent detail page's widgets from a hashtable and switches its footer between a
 * gang-mate bar and an opponent bar. LoadData sets the name, level, gold, rank and trophy texts
 * and the shitlist and block checkboxes, and it locks each control whose lock flag is set. The two
 * RefreshFooterBar methods each hide the other bar and choose the short or long gang brief view
 * from the viewer's and the opponent's gang roles. They also attach a click handler to any buttons
 * the bar returns. The remaining public methods update single widgets after the player acts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Name this class same as ViewControllerName in GUIPage.
public class OpponentDetailSceneViewController : HNViewController
{
    public PlayerAttributes playerAttr;

    public UILabel playerNameLabel;
    public UILabel levelRewardLabel;
    public UILabel goldLabel;
    public UILabel rankInfoLabel;
    public UILabel trophyLabel;
    public GameObject LockIcon;

    public UICheckbox shitlistCheckbox;
    public UICheckbox blockCheckbox;
    public CustomUIButton challengeButton;
    public CustomUIButton stealGoldButton;
    public CustomUIButton sendTelegramButton;
    public CustomUIButton viewRankingButton;
    public CustomUIButton viewShitistButton;
    public GangBriefView shortGangBriefView;
    public GangBriefView longGangBriefView;
    public GangMateBar gangMateBar;
    public OpponentBar opponentBar;

    public override void LoadData(Hashtable data)
    {
        // data must hold every key read here with the exact boxed type cast below, or the cast
        // throws. The rank fields are the exception, since they go through Convert.
        HNLocalizationUtils.SetUILabelText(playerNameLabel, data["playerName"].ToString());
        HNLocalizationUtils.SetUILabelText(levelRewardLabel, string.Format(HNStrings.Get(HNString.LEVEL_REWARD_FORMAT),
            (int)data["level"], (int)data["reward"]));
        // gold is unboxed as an int and then widened to long for the money formatter.
        HNLocalizationUtils.SetUILabelText(goldLabel, Misc.NumberToMoneyFormat((long)((int)data["gold"])));
        HNLocalizationUtils.SetUILabelText(rankInfoLabel, string.Format(HNStrings.Get("PLAYER_RANK_INFO_FORMAT"),
            System.Convert.ToString(data["ranktitle"]), System.Convert.ToInt32(data["ranklevel"])));

        shitlistCheckbox.isChecked = (bool)data["shitlisted"];
        blockCheckbox.isChecked = (bool)data["blocked"];

        // Trophies show only from level 20. Below that, the label shows the unlock level (20) and
        // the lock icon is shown.
        if ((int)data["level"] < 20)
        {
            HNLocalizationUtils.SetUILabelText(trophyLabel, string.Format(HNStrings.Get("TROPHYUNLOCK"), 20));
            LockIcon.SetActive(true);
        }
        else {
            HNLocalizationUtils.SetUILabelText(trophyLabel, string.Format(HNStrings.Get("TROPHYFORMAT"),
                                                                               Misc.NumberToMoneyFormat((long)((int)data["trophyPoints"]))));
            LockIcon.SetActive(false);
        }

        // Locks are only ever applied here. A false flag skips LockButton, so a control locked
        // earlier is not unlocked by this method.
        if ((bool)data["blockOppLocked"])
        {
            LockButton(blockCheckbox);
        }
        if ((bool)data["shitlistLocked"])
        {
            LockButton(shitlistCheckbox);
        }
        if ((bool)data["stealLocked"])
        {
            LockButton(stealGoldButton);
        }
        if ((bool)data["telegramLocked"])
        {
            LockButton(sendTelegramButton);
        }
        if ((bool)data["viewOppRankLocked"])
        {
            LockButton(viewRankingButton);
        }
        if ((bool)data["viewOppShitlistLocked"])
        {
            LockButton(viewShitistButton);
        }
        if ((bool)data["telegramLocked"])
        {
            LockButton(sendTelegramButton);
        }
    }

    public void UpdatePlayerAttributes(PlayerAttributesData attributeData)
    {
        // Does nothing when no PlayerAttributes component is assigned.
        if (playerAttr != null)
        {
            playerAttr.UpdateContent(attributeData);
        }
    }

    ///<summary>
    /// Refresh the footbar for gang mate.
    ///</summary>
    public void RefreshFooterBarForGangMate(TPlayerGangBrief gangInfo)
    {
        // This path uses the gang-mate bar, so the opponent bar is hidden.
        opponentBar.SetActive(false);

        // The role text comes from the opponent's role, and the co-leader/co-leader branch below
        // overrides it.
        string gangRole = GetGangRoleText(gangInfo.Gang_role);

        GANG_ROLE myGangRole = UserContext.instance.me.Gang_info.Gang_role;
        GANG_ROLE oppGangRole = gangInfo.Gang_role;
        GangBriefView targetView = null;


        // Viewer role against opponent role: a leader or co-leader viewing a member gets the short
        // view and a promote button. A leader viewing a co-leader gets the short view and a demote
        // button. A member viewer gets the long view with all buttons disabled. A co-leader
        // viewing a co-leader gets the long view. Any other pair, such as a co-leader viewing the
        // leader, leaves targetView null, so no brief view is toggled or filled.
        if ((myGangRole == GANG_ROLE.LEADER || myGangRole == GANG_ROLE.CO_LEADER) && oppGangRole == GANG_ROLE.MEMBER)
        {
            longGangBriefView.SetActive(false);
            shortGangBriefView.SetActive(true);
            targetView = shortGangBriefView;

            // The bar returns its button objects so this controller can attach its own click
            // handler to them.
            List<GameObject> buttonCollider = gangMateBar.ShowPromoteButton();
            AddUIEventListeners(buttonCollider);
        }
        else if (myGangRole == GANG_ROLE.LEADER && oppGangRole == GANG_ROLE.CO_LEADER)
        {
            longGangBriefView.SetActive(false);
            shortGangBriefView.SetActive(true);
            targetView = shortGangBriefView;

            List<GameObject> buttonCollider = gangMateBar.ShowDemoteButton();
            AddUIEventListeners(buttonCollider);
        }
        else if (myGangRole == GANG_ROLE.MEMBER)
        {
			gangMateBar.DisableAllButtons();

            shortGangBriefView.SetActive(false);
            longGangBriefView.SetActive(true);
            targetView = longGangBriefView;
        }
        else if (myGangRole == GANG_ROLE.CO_LEADER && oppGangRole == GANG_ROLE.CO_LEADER)
        {
			gangMateBar.DisableAllButtons();

            shortGangBriefView.SetActive(false);
            longGangBriefView.SetActive(true);
            targetView = longGangBriefView;

            // Only you are a co-leader, member info of others co-leaders is MemberOf instead of VeteranOf
            gangRole = HNStrings.Get("MemberOf");            
        }

        if (targetView != null)
        {
            targetView.UpdateTexts(gangRole, gangInfo.Name);
            // The brief view's collider uses OnClickWithObject, while the bar buttons use
            // OnClickWithObjectCor.
            UIEventListener.Get(targetView.buttonCollider.gameObject).onClick = OnClickWithObject;

        }
    }

    ///<summary>
    /// Refresh the footbar for non-gang mate.
    ///</summary>
    public void RefreshFooterBarForOpponent(TPlayerGangBrief gangInfo, long playerId)
    {
        // This path uses the opponent bar, so the gang-mate bar is hidden.
        gangMateBar.SetActive(false);
        GangBriefView targetView = null;

        bool isInAGang = UserContext.instance.me.IsInAGang;

        // A null gangInfo means the opponent is not in a gang.
        bool isOppInGang = (gangInfo != null);

        // If both players are in gangs, the long view is shown with no bar actions. If only the
        // opponent is in a gang, the short view is shown with a join, application-sent or closed
        // state. If the opponent is in no gang, no brief view is shown, and an invite option
        // appears only for a viewer who is in a gang with a role other than member.
        if (isInAGang && isOppInGang)
        {
            shortGangBriefView.SetActive(false);
            longGangBriefView.SetActive(true);

            opponentBar.HideAllViews();

            targetView = longGangBriefView;
        }
        else if (!isInAGang && isOppInGang)
        {        
            longGangBriefView.SetActive(false);
            shortGangBriefView.SetActive(true);
            targetView = shortGangBriefView;

            // Only invitation-only and solicit-required gangs offer the join flow. Every other
            // gang type shows the closed status.
            if (gangInfo.Gang_type == GANG_TYPE.INVITATION_ONLY || gangInfo.Gang_type == GANG_TYPE.SOLICIT_REQUIRED)
            {
                // If the viewer has already applied, the sent marker is shown instead of a second
                // join button.
                bool didApply = UserContext.instance.DidIApplyToJoinGang(gangInfo.Id);
                if (didApply)
                {
                    opponentBar.ShowApplicationSentObject();
                }
                else
                {
                    List<GameObject> buttonCollider = opponentBar.ShowJoinGangButton();
                    AddUIEventListeners(buttonCollider);
                }
            }
            else
            {
                opponentBar.ShowGangClosedStatus();
            }
        }
        else if (!isOppInGang)
        {
            longGangBriefView.SetActive(false);
            shortGangBriefView.SetActive(false);

            // Members cannot invite, so only a viewer with another role sees the invite option or
            // its sent marker.
            if (isInAGang && UserContext.instance.me.Gang_info.Gang_role != GANG_ROLE.MEMBER)
            {
                bool didInvite = UserContext.instance.IsPlayerInvitedToMyGang(playerId);
                if (didInvite)
                {
                    opponentBar.ShowInvitationSentObject();
                }
                else
                {
                    List<GameObject> buttonCollider = opponentBar.ShowSendInvitationButton();
                    AddUIEventListeners(buttonCollider);
                }
            }
            else
            {
                opponentBar.HideAllViews();
            }
        }

        // targetView is set only in the branch where gangInfo is non-null, so gangInfo has a value
        // when it is read below.
        if (targetView != null)
        {
            string gangRole = GetGangRoleText(gangInfo.Gang_role);

            targetView.UpdateTexts(gangRole, gangInfo.Name);
            UIEventListener.Get(targetView.buttonCollider.gameObject).onClick = OnClickWithObject;

        }
    }

    public void ShowInvitationSentObject()
    {
        opponentBar.ShowInvitationSentObject();
    }

    public void ShowApplicationSentObject()
    {
        opponentBar.ShowApplicationSentObject();
    }

    public void SetShitlistStatus(bool status)
    {
        shitlistCheckbox.isChecked = status;
    }

    public void SetBlockStatus(bool status)
    {
        blockCheckbox.isChecked = status;
    }

    public void EnableChallenge(bool enabled)
    {
        if (enabled)
        {
            challengeButton.UpdateColor(true, true);            
        }
        else
        {
            // Disabling does not change the button's enabled state. It only overwrites every entry
            // of defaultColor.buffer with disabledColor.
            for (int i = 0, imax = challengeButton.defaultColor.buffer.Length; i < imax; i++)
            {
                challengeButton.defaultColor.buffer[i] = challengeButton.disabledColor;
            }
        }
    }

    public void ShowLoseEnergyEffect()
    {
        // Does nothing when the steal button is not assigned.
        if (stealGoldButton == null)
        {
            return;
        }

        LoseEnergyEffectController.Show(stealGoldButton.gameObject, new Vector3(270, -432, -20));
    }

    public void UpdateSilverLabel(int money)
    {
        // Rewrites the label that LoadData fills from the gold value.
        HNLocalizationUtils.SetUILabelText(goldLabel, Misc.NumberToMoneyFormat(money));
    }

    protected override void AddUIEventListenerForCollider(BoxCollider collider)
    {
        // Colliders registered through the base class get both a click handler and a press
        // handler.
        UIEventListener.Get(collider.gameObject).onClick = OnClickWithObjectCor;
        UIEventListener.Get(collider.gameObject).onPress = OnPressEvent;
    }

    private string GetGangRoleText(GANG_ROLE role)
    {
        // Any role other than member, co-leader or leader falls back to the MemberOf text.
        if (role == GANG_ROLE.MEMBER)
        {
            return HNStrings.Get("MemberOf");
        }
        else if (role == GANG_ROLE.CO_LEADER)
        {
            return HNStrings.Get("VeteranOf");
        }
        else if (role == GANG_ROLE.LEADER)
        {
            return HNStrings.Get("LeaderOf");
        }

        return HNStrings.Get("MemberOf");
    }

    private void AddUIEventListeners(List<GameObject> buttons)
    {
        // A null list is ignored.
        if (buttons == null)
        {
            return;
        }

        for (int i = 0; i < buttons.Count; i++)
        {
            UIEventListener.Get(buttons[i]).onClick = OnClickWithObjectCor;
        }
    }
}
