/*
 * Fills the duel result screen from a Hashtable of result data. LoadData fills the opponent's gang
 * tag, badge, width-limited name, reason, shitlist state, level and bounty, weapon, item and
 * weapon grade. It then changes the bottom buttons and reward display for a win or a loss,
 * recentres the divide line, locks the buttons listed in "lockedBtns" and hides the social buttons
 * when a boss key is present. Competition score and rank changes are animated by chained
 * coroutines that blink a label before and after its new text is set. RewardsContainer lays out up
 * to three icon-label pairs across its background, or centres a single one.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class DuelResultViewController : HNViewController
{
	public GameObject competition;
	public UILabel competitionRemainTime;
	public UILabel winLossesNum;
	public UILabel winLossesRank;

	public BadgeInfoItem badgeItem;
	public UILabel nameLabel;
	public UILabel gangLabel;
	public UILabel levelRewardInfoLabel;
	public UILabel reasonLabel;
	public UILabel reasonDetailLabel;
	public UICheckbox shitlist;
	public UILabel weaponLabel;
	public UISprite weaponGradeSprite;
	public UILabel weaponGradeLabel;
	public UISprite weaponIcon;
	public UILabel duelItemLabel;
	public UISprite duelItemIcon;
	public UISprite chickenBG;

	public CustomUIButton stealGoldBtn;
	public CustomUIButton sendTelegramBtn;
	public CustomUIButton returnBtn;
	public CustomUIButton collectRewardFightBtn;
	public CustomUIButton collectRewardBtn;
	public CustomUIButton levelUpBtn;

	public Transform collectRewardStarBg;
	public Transform collectRewardMoneyBag;
	public Transform myBg;
	public Transform opponentBg;
	
	public Transform upRefTrans;
	public Transform downRefTrans;
	public Transform divideLine;
	
	public RewardsContainer rewardsContainer;

	/// <summary>
	/// Maximum printed width of the name label, narrowed when a badge is shown next to it.
	/// </summary>
	private readonly int nameLabelMaxWidth = 345;
	private readonly int nameLabelMaxWidthWithBadge = 280;
	
	/// <summary>
	/// Blink timings: each blink cycle is 0.04 s hidden plus 0.06 s shown. One FlashLabelCo with
	/// two blinks before, a 0.2 s pause and two blinks after takes about 0.6 s.
	/// </summary>
	private float delay = 0.5f;
    private float showingDuration = 0.06f;
    private float notShowingDuration = 0.04f;
    private int blinkTimeBefore = 2;
    private int blinkTimeAfter = 2;
    private float pauseDuration = 0.2f;

	public override void Awake()
	{
		base.Awake();
		
		// Sets the shared style for the name and gang tag labels when both are assigned.
		if (nameLabel != null && gangLabel != null)
			BasePlayerNameInfo.InitGangTagLabelStyle(nameLabel, gangLabel);
	}
	
	/// <summary>
	/// Shows the level-up button in place of the return and collect buttons, but only if the
	/// level-up button exists.
	/// </summary>
	public void ShowLevelUpButton()
	{
		if (levelUpBtn != null)
		{
			levelUpBtn.gameObject.SetActive(true);
			if (returnBtn != null)
				returnBtn.gameObject.SetActive(false);
			if (collectRewardFightBtn != null)
				collectRewardFightBtn.gameObject.SetActive(false);
			if (collectRewardBtn != null)
				collectRewardBtn.gameObject.SetActive(false);
		}
	}
	
	public void HideLevelUpButton()
	{
		if (levelUpBtn != null)
			levelUpBtn.gameObject.SetActive(false);
	}
	
	public void RepositionDivideLine()
	{
		var pos = divideLine.position;
		// Puts the line halfway between the two reference transforms; with up at y 1 and down at y
		// -0.5 it lands at y 0.25.
		pos.y = (upRefTrans.position.y + downRefTrans.position.y ) / 2;
		divideLine.position = pos;
	}
	
	public void ShowLoseEnergyEffect()
	{
		if(stealGoldBtn == null)
			return ;

		Vector3 pos = new Vector3(340,-435,-300);
		LoseEnergyEffectController.Show(stealGoldBtn.gameObject, pos, null, null);
	}
	
	public override void LoadData(System.Collections.Hashtable data)
	{
		if (gangLabel != null)
		{
			// A missing gang tag clears the label rather than leaving the text from the prefab.
			if (data["oppGangTag"] != null)
				HNLocalizationUtils.SetUILabelText(gangLabel, data["oppGangTag"].ToString());
			else
				HNLocalizationUtils.SetUILabelText(gangLabel, string.Empty);
		}
		
		TBadgeInfo badgeInfo = null;
		if (data.ContainsKey("opponentBadge"))
			badgeInfo = data["opponentBadge"] as TBadgeInfo;
		
		int nameLabelMaxWidthTemp = nameLabelMaxWidth;
		if (badgeItem != null)
		{
			if (badgeInfo != null)
				badgeItem.Show(badgeInfo.League, badgeInfo.Highest_rank, badgeInfo.Count);
			else
				badgeItem.Hide();
			
			badgeItem.gameObject.SetActive(badgeInfo != null);
			// With a badge visible, the name may be 280 wide instead of 345; without a badge item
			// assigned, the width stays 345.
			nameLabelMaxWidthTemp = badgeInfo != null ? nameLabelMaxWidthWithBadge : nameLabelMaxWidth;
		}
		
		if (nameLabel != null)
		{
			// A zero line width lets the label print at its natural width so it can be measured
			// before clamping.
			nameLabel.lineWidth = 0;
			HNLocalizationUtils.SetUILabelText(nameLabel, data["oppName"].ToString());

			// Printed width is the relative size times the x scale; for example 20 × 20 = 400
			// exceeds 345, so the label is clamped and marked to end with an apostrophe.
			var labelSize = nameLabel.relativeSize.x * nameLabel.transform.localScale.x;
			if (labelSize > nameLabelMaxWidthTemp)
			{
				nameLabel.lineWidth = nameLabelMaxWidthTemp;

				HNLocalize localize = nameLabel.GetComponent<HNLocalize>();
				if (localize)
				{
					localize.endWithApostrophe = true;
				}
			}
		}
		
		HNLocalizationUtils.SetUILabelText(reasonLabel, data["reason"].ToString());
		
		// relationship label
		SetShitlistStatus((string)data["isInShitList"] == "true");
		
		// level/reward
		if (levelRewardInfoLabel != null)
		{
			string levelRewardStr = string.Empty;
			// Both level and bounty are needed; if either is missing, the label is cleared.
			if (data["opponentLevel"] != null && data["opponentBounty"] != null)
			{
				var opponentLevel = data["opponentLevel"] as string;
				var opponentBounty = data["opponentBounty"] as string;
				
				levelRewardStr = string.Format(HNStrings.Get("REWARD_LONGER_FORMAT"), opponentLevel, opponentBounty);
			}
			HNLocalizationUtils.SetUILabelText(levelRewardInfoLabel, levelRewardStr);
		}
		
		if (reasonDetailLabel != null)
		{
			HNLocalizationUtils.SetUILabelText(reasonDetailLabel, data["drawReasonDetail"] != null ? data["drawReasonDetail"].ToString() : string.Empty);
		}		
		
		// item
		if (duelItemLabel != null)
		{
			HNLocalizationUtils.SetUILabelText(duelItemLabel, data["secondaryItem"] != null ? data["secondaryItem"].ToString() : string.Empty);
			
			// An empty item text removes the item icon, so duelItemIcon must be assigned whenever
			// duelItemLabel is.
			if (string.IsNullOrEmpty(duelItemLabel.text))
				Object.Destroy(duelItemIcon.gameObject);
		}
		
		// weapon
		if (weaponLabel != null)
		{
			HNLocalizationUtils.SetUILabelText(weaponLabel, data["weapon"] != null ? data["weapon"].ToString() : string.Empty);
			if (string.IsNullOrEmpty(weaponLabel.text))
				Object.Destroy(weaponIcon.gameObject);
		}
		
		// When the grade key is missing, the grade label and sprite are disabled instead of being
		// filled.
		if (data["opponentWeaponGrade"] != null)
		{
			if (weaponGradeLabel != null && weaponGradeSprite != null)
			{
				var opponentWeaponGrade = System.Convert.ToInt32(data["opponentWeaponGrade"]);
				weaponGradeSprite.spriteName = WeaponMasteryInfo.GetWeaponGradeSpriteName(opponentWeaponGrade);
				HNLocalizationUtils.SetUILabelText(weaponGradeLabel, opponentWeaponGrade.ToString());
			}
		}
		else
		{
			if (weaponGradeLabel)
				weaponGradeLabel.enabled = false;
			if (weaponGradeSprite)
				weaponGradeSprite.enabled = false;
		}
		
		// result dependent layouts initializations
		string result = data["result"].ToString();
		if (result == "win")
		{
			UpdateBottomButtonsForResultWin(data);
		}
		else if (result == "lost")
		{
			UpdateBottomButtonsForResultLose(data);
		}
		else if (result == "draw")
		{
			UpdateBottomButtonsForResultDraw(data);
		}
		
		RepositionDivideLine();
		
		// "lockedBtns" must be present because LockButtons calls Contains on it; the UI listeners
		// are also attached inside that call.
		LockButtons(data["lockedBtns"] as ArrayList);
		
		// Only the key's presence counts; its value is ignored.
		if (data.Contains("boss"))
		{
			HideUIComponentsForBoss();
		}
	}
	
	private void UpdateBottomButtonsForResultWin(System.Collections.Hashtable data)
	{
		// Convert.ToBoolean returns false for a missing key, so the chicken background is removed
		// unless the data says otherwise.
		var showBg = System.Convert.ToBoolean(data["showChickenBG"]);
		if (chickenBG != null && !showBg)
		{
			// no reward, destroy the chicken background
			Object.Destroy(chickenBG.gameObject);
		}
		var hasReward = System.Convert.ToBoolean(data["hasReward"]);
		if (hasReward)
		{
			// When there is a reward, the return button is removed. The reward amounts (bounty as
			// xp, mp, silver) are filled only while that button still exists.
			if (returnBtn)
			{ 
				Destroy(returnBtn.gameObject);
				rewardsContainer.SetAmount(data["bounty"].ToString(), data["mpReward"].ToString(), data["silver"].ToString());
			}
		}
		else
		{
			// The collectRewardBtn check guards both collect buttons, so both are destroyed
			// together.
			if (collectRewardBtn)
			{
				Object.Destroy(collectRewardFightBtn.gameObject);
				Object.Destroy(collectRewardBtn.gameObject);
			}
			
            if (collectRewardStarBg)
            {
                Object.Destroy(collectRewardStarBg.gameObject);
            }
            
            if (collectRewardMoneyBag)
            {
                Object.Destroy(collectRewardMoneyBag.gameObject);
            }
            
			if (rewardsContainer)
				rewardsContainer.Hide();
        }
	}
	private void UpdateBottomButtonsForResultLose(System.Collections.Hashtable data)
	{
		var showBg = System.Convert.ToBoolean(data["showChickenBG"]);
		if (chickenBG != null && !showBg)
		{
			// no reward, destroy the chicken background
			Object.Destroy(chickenBG.gameObject);
		}
		
		// This result will not get gold, so we hide gold container.
		var hasReward = System.Convert.ToBoolean(data["hasReward"]);
		if (hasReward)
		{
			// A loss with a reward shows only the mp amount, centred; the xp and silver pairs are
			// hidden.
			rewardsContainer.SetAmount(data["mpReward"].ToString());
			//Destroy returnBtn
			if (returnBtn)
			{
				Object.Destroy(returnBtn.gameObject);
			}
		}
		else
		{
			rewardsContainer.Hide();
			//Destroy  collectAllButton
			if (collectRewardBtn)
			{
				Object.Destroy(collectRewardBtn.gameObject);
			}
			if (collectRewardFightBtn)
			{
				Object.Destroy(collectRewardFightBtn.gameObject);
			}
		}
		
	}
	private void UpdateBottomButtonsForResultDraw(System.Collections.Hashtable data)
	{
		
	}
	/// <summary>
	/// shitlist must be assigned; LoadData calls this without a null check.
	/// </summary>
	public void SetShitlistStatus(bool inChecked)
	{
		shitlist.isChecked = inChecked;
	}

	private void LockButtons(ArrayList btnNames)
	{
		// Matches exact button names in the list; names not listed here are ignored.
		if (btnNames.Contains("StealGoldBtn"))
		{
			base.LockButton(stealGoldBtn);
		}
		if (btnNames.Contains("Shitlist"))
		{
			base.LockButton(shitlist);
		}
		if (btnNames.Contains("SendTelegramBtn"))
		{
			base.LockButton(sendTelegramBtn);
		}
		
		AddUIEventListeners();
	}
	
	public void ShowTutorialMaskByComicName(string comicName)
	{
		switch (comicName)
		{
		case "shitlist":
			// Each comic name highlights its button through the tutorial mask; unknown names show
			// no mask.
			TutorialMask.Instance.Show(shitlist ? shitlist.gameObject : null, HNSceneManager.instance.GetNGUISceneCamera(), true);
			break;
		case "steal":
			TutorialMask.Instance.Show(stealGoldBtn ? stealGoldBtn.gameObject : null, HNSceneManager.instance.GetNGUISceneCamera(), true);
			break;
		case "telegraph":
			TutorialMask.Instance.Show(sendTelegramBtn ? sendTelegramBtn.gameObject : null, HNSceneManager.instance.GetNGUISceneCamera(), true);
			break;
		default:
			break;
		}
	}
	
	protected override void AddUIEventListenerForCollider(BoxCollider collider)
	{
		// Every collider gets the same click and press handlers.
		UIEventListener.Get(collider.gameObject).onClick = OnClickWithObjectCor;
		UIEventListener.Get(collider.gameObject).onPress = OnPressEvent;
	}
	
	private void HideUIComponents(List<MonoBehaviour> uiComponents)
	{
		uiComponents.ForEach((ui) => {
			ui.gameObject.SetActive(false);
		});
	}
	
	/// <summary>
	/// Boss results hide the steal, telegram and shitlist controls, skipping any that are
	/// unassigned.
	/// </summary>
	private void HideUIComponentsForBoss()
	{
		List<MonoBehaviour> uiComponents = new List<MonoBehaviour>();
		
		if (stealGoldBtn != null)
		{
			uiComponents.Add(stealGoldBtn);
		}
		
		if (sendTelegramBtn != null)
		{
			uiComponents.Add(sendTelegramBtn);
		}
		
		if (shitlist != null)
		{
			uiComponents.Add(shitlist);
		}
		
		HideUIComponents(uiComponents);
	}
	
	public void AnimateCompetitionInfo(GetCompetitionInfoResponseMessage from, GetCompetitionInfoResponseMessage to)
	{
        // Needs both snapshots; otherwise nothing is shown or animated.
        if (from == null || to == null)
            return;
        
        StartCoroutine(StartFlashAnim(from, to));
	}
    
    IEnumerator StartFlashAnim(GetCompetitionInfoResponseMessage from, GetCompetitionInfoResponseMessage to)
    {
        // Shows the old values first, waits 0.5 s, then flashes score and then rank, but only
        // those that changed. It ends by writing the new values through RefreshCompetitionInfo.
        RefreshCompetitionInfo(from);
        
        yield return new WaitForSeconds(delay);
        
        bool isScoreChanged = from.Score != to.Score;
        bool isRankChanged = from.Rank != to.Rank;
        
        if (isScoreChanged)
        {
            
            string fromScore = GetScoreStr(from.Score);
            string toScore = GetScoreStr(to.Score);
            
            yield return StartCoroutine(FlashLabelCo(fromScore, toScore, winLossesNum));
            
            yield return new WaitForSeconds(delay);
        }
        
        if (isRankChanged)
        {
            string fromRank = GetRankStr(from.Rank);
            string toRank = GetRankStr(to.Rank);
            
            yield return StartCoroutine(FlashLabelCo(fromRank, toRank, winLossesRank));
        }

        RefreshCompetitionInfo(to);
    }
    
    IEnumerator FlashLabelCo(string fromStr, string toStr, UILabel label)
    {
        // old 
        HNLocalizationUtils.SetUILabelText(label, fromStr);
        yield return StartCoroutine(Blink(blinkTimeBefore, label.gameObject));
        
        // new
        label.gameObject.SetActive(true);
        yield return new WaitForSeconds(pauseDuration);
        HNLocalizationUtils.SetUILabelText(label, toStr);
        yield return StartCoroutine(Blink(blinkTimeAfter, label.gameObject));
    }
    
    IEnumerator Blink(int count, GameObject go)
    {
        // Each cycle hides and then shows the object, so it ends visible; a count of zero does
        // nothing.
        for (int i = 0; i < count; i++)
        {
            go.SetActive(false);
            yield return new WaitForSeconds(notShowingDuration);
            go.SetActive(true);
            yield return new WaitForSeconds(showingDuration);
        }
    }
	
	public void RefreshCompetitionInfo(GetCompetitionInfoResponseMessage info)
	{
		// All five references are required; if any is missing, the call changes nothing.
		if (reasonLabel != null
			&& competition != null
			&& competitionRemainTime != null
			&& winLossesNum != null
			&& winLossesRank != null)
		{
			if (info != null)
			{
				// not show keyword
				reasonLabel.enabled = false;
				competition.SetActive(true);
				
				// set label autasize mode
				competitionRemainTime.lineWidth = 300;
				competitionRemainTime.maxLineCount = 4;
				competitionRemainTime.pivot = UIWidget.Pivot.TopLeft;
				
				HNLocalizationUtils.SetUILabelText(winLossesRank, GetRankStr(info.Rank));
				HNLocalizationUtils.SetUILabelText(winLossesNum, GetScoreStr(info.Score));

				UILabel[] competitionInfoLabels = competition.GetComponentsInChildren<UILabel>();

				foreach(UILabel child in competitionInfoLabels)
				{
					// The title label is found by its GameObject name. Its localize component is
					// made non-static so the server title is not replaced by localized text.
					if(child.name == "Label - Competition")
					{
						HNLocalize local = child.gameObject.GetComponent<HNLocalize>();
						local.staticContent = false;
						HNLocalizationUtils.SetUILabelText(child, info.Bonus_title);
					}
				}

				HNLocalizationUtils.SetUILabelText(competitionRemainTime, info.Bonus_info);
			}
			else
			{
				// show keyword
				reasonLabel.enabled = true;
				competition.SetActive(false);
			}
		}
	}
	
	private string GetRankStr(int rank)
	{
		return string.Format(HNStrings.Get("RankFormat"), rank);
	}
	
	private string GetScoreStr(int score)
	{
		return Misc.GetCompetitionScoreString(score);
	}
}

[System.Serializable]
public class IconLabelPair
{
	public Transform rootTransform;
	public UISprite iconSprite;
	public UILabel valueLabel;
	public HNLocalize localize;

	private float gap = 6f;

	public void UpdateLabelValue(string value)
	{
		// Both pivots are set to Left, so MoveX positions the left edge of the pair.
		iconSprite.pivot = UIWidget.Pivot.Left;
		valueLabel.pivot = UIWidget.Pivot.Left;
		localize.changeFontAlongLanguage = false;
		HNLocalizationUtils.SetUILabelText(valueLabel, value);
	}
	
	public float GetWidth()
	{
        // Width is the icon's x scale, plus a 6 unit gap, plus the printed label width; for
        // example 30 + 6 + 50 = 86.
        return iconSprite.transform.localScale.x + gap + GameUtils.GetLabelPrintedSize(valueLabel).x;
	}

	public void Hide()
	{
		rootTransform.gameObject.SetActive(false);
	}

	public void MoveX(float x)
	{
		// Changes only x; y and z keep their current local values.
		var temp = rootTransform.localPosition;
		temp.x = x;
		rootTransform.localPosition = temp;
	}
} 
public class RewardsContainer : MonoBehaviour
{
	public UISprite bg;
	public IconLabelPair xpReward;
	public IconLabelPair mpReward;
	public IconLabelPair silverReward;

	private float margin = 36;

	public Vector3 xpIconPosition
	{
		get { return xpReward.iconSprite.transform.position; }
	}

	public Vector3 mpIconPosition
	{
		get { return mpReward.iconSprite.transform.position; }
	}

	public Vector3 silverIconPosition
	{
		get { return silverReward.iconSprite.transform.position; }
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void SetAmount(string mpValue)
	{
		xpReward.Hide();
		silverReward.Hide();
		mpReward.UpdateLabelValue(mpValue);
		PutIconLabelPairInCenter(mpReward);		 
	}

	public void SetAmount(string xpValue, string mpValue, string silverValue)
	{
        // A player with the XP booster sees " x 2" appended to the xp text.
        if (((TPlayer)UserContext.instance.me).Xp_booster)
        {
            xpValue += " x 2";
        }
        
        xpReward.UpdateLabelValue(xpValue);
		mpReward.UpdateLabelValue(mpValue);
		silverReward.UpdateLabelValue(silverValue);

		//Xp reward is from left side, silver reward is from right side
		//put xpReward to the left + margin;
		float width = bg.transform.localScale.x;

		// Positions are left edges. For example, with a background width of 600 and a margin of
		// 36, xp starts at -264, and a silver pair 80 wide starts at 300 - 80 - 36 = 184.
		float xpPos = -width / 2 + margin;
		xpReward.MoveX(xpPos);

		float silverWidth = silverReward.GetWidth();
		float silverPos = width / 2 - silverWidth - margin;
		silverReward.MoveX(silverPos);

		// The mp pair is centred in the space left between the other two. With an xp width of 90
		// that space runs from -174 to 184, its middle is 5, and an mp pair 60 wide starts at -25.
		float mpMinPos = -width / 2 + margin + xpReward.GetWidth();
		float mpMaxPos = width / 2 - margin - silverReward.GetWidth();
		float middlePosX = (mpMinPos + mpMaxPos) / 2;

		float mpPos = middlePosX - mpReward.GetWidth() / 2;
		mpReward.MoveX(mpPos);
		
	}

	private void PutIconLabelPairInCenter(IconLabelPair pairObj)
	{
		float width = pairObj.GetWidth();
		// Because the pivot is on the left, starting at minus half the width centres the pair on
		// the container's origin.
		float x = -width / 2;
		pairObj.MoveX(x);
	}
}
