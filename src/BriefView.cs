/*
 * Fills one player's label card with gang, name, level and reward, and shifts the reward and its
 * caption along x by the level's digit count. A card flagged as the local player's reads the
 * current user in Start and every Update and refreshes itself. Other cards change only through
 * calls to UpdateTexts.
 */
using System;
using UnityEngine;

public class BriefView : MonoBehaviour
{
	public UILabel gangNameLabel;
	public UILabel playerNameLabel;
	public UILabel levelLabel;
	public UILabel rewardLabel;
	public UILabel rewardTextLabel;
	
	[SerializeField] protected bool isMyBriefView;
	
	private static readonly float REWARD_POSITION_FOR_DOUBLE_DIGIT_LEVEL = 123.3768f;
	private static readonly float REWARD_POSITION_FOR_SINGLE_DIGIT_LEVEL = 83.5355f;
	
	void Start ()
	{
		HNLocalizationUtils.SetUILabelText (rewardTextLabel, HNStrings.Get (HNString.REWARD).ToUpper ());
		
		if (isMyBriefView)
		{
			UpdateTextsForMe();
		}
	}
	
	void Update ()
	{
		if (isMyBriefView)
		{
			UpdateTextsForMe();
		}
	}
	
	void UpdateTextsForMe ()
	{
		// When UserContext does not exist yet, the card stays unchanged this frame. The gang name
		// is blanked inside the hideout scene.
		HNPlayer player = UserContext.instance == null ? null : UserContext.instance.me;

		if (player != null)
		{
			bool isInHideoutScene = AppController.instance.currentLevel == "HideoutScene";
			string gangName = (player.IsInAGang && !isInHideoutScene) ? player.Gang_info.Name : string.Empty;
			
			UpdateTexts (gangName, player.Name, player.Level, player.Bounty);
		}
	}
	
	public void UpdateTexts (string gangName, string playerName, int level, int reward)
	{
		HNLocalizationUtils.SetUILabelText (gangNameLabel, gangName);
		HNLocalizationUtils.SetUILabelText (playerNameLabel, playerName);
		
		string levelString = string.Format (HNStrings.Get (HNString.LEVEL_FORMAT), level);
		HNLocalizationUtils.SetUILabelText (levelLabel, levelString);
		
		// The "#,###" format gives an empty string for zero, so a zero bounty shows no digits.
		// Under a comma-grouping culture, 12345 shows as 12,345.
		HNLocalizationUtils.SetUILabelText (rewardLabel, reward.ToString ("#,###"));
		// Levels below 10 use the single-digit x position. Any level of 10 or more, three digits
		// included, uses the double-digit one.
		float xPosition = level < 10 ? REWARD_POSITION_FOR_SINGLE_DIGIT_LEVEL : REWARD_POSITION_FOR_DOUBLE_DIGIT_LEVEL;
		rewardLabel.transform.localPosition = new Vector3(xPosition, rewardLabel.transform.localPosition.y, rewardLabel.transform.localPosition.z);
		rewardTextLabel.transform.localPosition = new Vector3 (xPosition, rewardTextLabel.transform.localPosition.y, rewardTextLabel.transform.localPosition.z);
	}
}
