/*
 * Lays out the ladder home page. Awake stacks the individual ladder buttons 105 units apart,
 * starting at the worldwide button's Y, and skips the national and gang-roster buttons when config
 * turns them off. UpdateCompetitionsInfo chooses among three layouts for the competition block and
 * moves the normal ladder group to fit. DisableButton greys out the button for one ladder range,
 * and the two Update methods set label text.
 */
using System;
using UnityEngine;


public class LadderHomePageViewController : HNViewController
{
	public GameObject competitionLadderRoot;
	public GameObject competitionUnlock;
	public UILabel competitionUnlockHint;
	public UILabel competitionCurrentTime;
	public UILabel competitionCurrentWinsLossesNum;
	public UILabel competitionCurrentRank;
	public GameObject competitionPreviousCompose;
	public UILabel competitionPreviousTime;
	public UILabel competitionPreviousWinsLossesNum;
	public UILabel competitionPreviousRank;
	public CustomUIButton winsLossesButton;
	
	public GameObject normalLadderRoot;
	public CustomUIButton gangLadderButton;
	public CustomUIButton worldwideLadderButton;
	public CustomUIButton nationalLadderButton;
	public CustomUIButton nearbyLadderButton;
	public CustomUIButton shitlistLadderButton;
	public CustomUIButton gangRosterButton;
	public UILabel playerNameLabel;
	public UILabel nationalLadderLabel;

	private CustomUIButton[] individualLadderButtonsOrder;	// For layout.
	private readonly float gapBetweenButtons = 105;

	public override void Awake ()
	{
		// Set default configured ladders visiable.
		individualLadderButtonsOrder = new CustomUIButton[] { 
			 worldwideLadderButton, 
			 nationalLadderButton, 
			 nearbyLadderButton, 
			 shitlistLadderButton, 
			 gangRosterButton 
		};
		// Start Y is read before any button is moved, so the worldwide button keeps its designed
		// position.
		float buttonYPosition = this.worldwideLadderButton.transform.localPosition.y;			// Start Y

		// Configure ladder.
		foreach(CustomUIButton button in individualLadderButtonsOrder)
		{
            // A hidden button does not consume a slot. With the national ladder hidden and a start
            // Y of 0: worldwide 0, nearby -105, shitlist -210, roster -315.
            if (button == this.nationalLadderButton && !AppController.instance.GetBoolConfig("showNationalLadder"))
            {
                this.nationalLadderButton.gameObject.SetActive(false);
            }
            else if (button == this.gangRosterButton && !AppController.instance.GetBoolConfig("showGangRosterLadder"))
            {
                this.gangRosterButton.gameObject.SetActive(false);
            }
            else
            {
				// Activate and fit right position.
				button.gameObject.SetActive(true);
                Vector3 buttonPosition = button.transform.localPosition;
                buttonPosition.y = buttonYPosition;
                button.transform.localPosition = buttonPosition;
				
				// Move to next started Y position.
                buttonYPosition -= this.gapBetweenButtons;
            }
		}

		// The base Awake runs only after the buttons are positioned.
		base.Awake ();
	}
	
	// For special cases where button to ladder can be configured.
	public void DisableButton(LADDER_RANGE range)
	{
		CustomUIButton button = null;

		// Ranges without a mapped button leave button null, so the call does nothing.
		switch(range)
		{
		case LADDER_RANGE.GANG:
			button = this.gangLadderButton;
			break;
		case LADDER_RANGE.WORLD:
			button = this.worldwideLadderButton;
			break;
		case LADDER_RANGE.COUNTRY:
			button = this.nationalLadderButton;
			break;
		case LADDER_RANGE.FRIEND:
			button = this.nearbyLadderButton;
			break;
		case LADDER_RANGE.SHAME:
			button = this.shitlistLadderButton;
			break;
		case LADDER_RANGE.MIXED:
			button = this.gangRosterButton;
			break;
		default:
			break;
		}

		if(button)
		{
			// The button stays visible but cannot be pressed.
			button.isEnabled = false;
		}
	}
	
	public void UpdateCompetitionsInfo(GetCompetitionInfoResponseMessage curInfo, GetCompetitionInfoResponseMessage prevInfo, bool IsMyLadder)
	{
		// Caution: Some times this method can be called before UI finish created.
		if ((competitionLadderRoot == null) ||
			(competitionCurrentTime == null) ||
			(competitionCurrentWinsLossesNum == null) ||
			(competitionCurrentRank == null) ||
			(competitionPreviousCompose == null) ||
			(competitionPreviousTime == null) ||
			(competitionPreviousWinsLossesNum == null) ||
			(competitionPreviousRank == null) )
		{
			return;
		}
		
		// Display normal ladder and competition ladder for myself only, normal ladder for others
		competitionUnlock.SetActive( false );
		// There are three layouts. The full competition block appears for the viewer's own ladder
		// with current info whose Group_id is not -1. The block is hidden for another player's
		// ladder. The unlock hint appears for one's own ladder otherwise.
		if ((curInfo != null) && (IsMyLadder == true) && (curInfo.Group_id != -1))
		{
			competitionLadderRoot.SetActive( true );
			winsLossesButton.gameObject.SetActive(true);
			
			// Update position of normal ladder
			Vector3 normalLadderPosition = normalLadderRoot.transform.localPosition;
			// Normal ladder Y is -372 when both current and previous competitions show, -268 with
			// only the current one or the unlock hint, and -116 when the competition block is
			// hidden.
			normalLadderPosition.y = -372f;
			normalLadderRoot.transform.localPosition = normalLadderPosition;
			
			string timeToInsert = Misc.GetRemainingHourAndMin(curInfo.End_time, true);
			HNLocalizationUtils.SetUILabelText( competitionCurrentTime, timeToInsert );
			
			string score = Misc.GetCompetitionScoreString(curInfo.Score);
			HNLocalizationUtils.SetUILabelText( competitionCurrentWinsLossesNum, score );
			
			string rank = string.Format(HNStrings.Get("RankFormat"), curInfo.Rank);
			HNLocalizationUtils.SetUILabelText( competitionCurrentRank, rank );

			// The previous competition needs a positive Group_id, a stricter test than the current
			// one's "not -1".
			if ((prevInfo != null) && (prevInfo.Group_id > 0))
			{
				competitionPreviousCompose.SetActive( true );
				// The epoch start time is converted to local time, and only its month and day are
				// displayed.
				System.DateTime prevStartTime = Misc.EpochToUniversalTime( prevInfo.Start_time ).ToLocalTime();
				string dateToInsert = Misc.GetPreviousDateString(prevStartTime.Month, prevStartTime.Day);
				HNLocalizationUtils.SetUILabelText( competitionPreviousTime, dateToInsert );
				
				score = Misc.GetCompetitionScoreString(prevInfo.Score);
				HNLocalizationUtils.SetUILabelText( competitionPreviousWinsLossesNum, score );
				
				rank = string.Format(HNStrings.Get("RankFormat"), prevInfo.Rank);
				HNLocalizationUtils.SetUILabelText( competitionPreviousRank, rank );
            }
			else
			{
				competitionPreviousCompose.SetActive( false );
				
				// Correct position of normal ladder for no previous competition
				normalLadderPosition = normalLadderRoot.transform.localPosition;
				normalLadderPosition.y = -268f;
				normalLadderRoot.transform.localPosition = normalLadderPosition;
			}
		}
		else if ( IsMyLadder == false )
		{
			competitionLadderRoot.SetActive( false );
			
			// Correct position of normal ladder to the top location.
			Vector3 normalLadderPosition = normalLadderRoot.transform.localPosition;
			normalLadderPosition.y = -116f;
			normalLadderRoot.transform.localPosition = normalLadderPosition;
		}
		else	// For level less than min level at competition json.
		{
			winsLossesButton.gameObject.SetActive(false);
			competitionPreviousCompose.SetActive( false );
			competitionUnlock.SetActive( true );
			
			// Correct position of normal ladder to the top location.
			Vector3 normalLadderPosition = normalLadderRoot.transform.localPosition;
			normalLadderPosition.y = -268f;
			normalLadderRoot.transform.localPosition = normalLadderPosition;
			
			// Update level hint.
			int minLevel = AppController.instance.GetIntConfig("competitionMinLevel", 0);
			string hint = string.Format(HNStrings.Get("CompetitionUnlockHint"), minLevel);
			HNLocalizationUtils.SetUILabelText(competitionUnlockHint, hint);
		}

	}

	public void UpdatePlayerName(string playerName)
	{
		HNLocalizationUtils.SetUILabelText(this.playerNameLabel, playerName);
	}
	
	public void UpdateCountryName(string text)
	{
		HNLocalizationUtils.SetUILabelText(this.nationalLadderLabel, text);
	}
}
