/*
 * Shows the current competition's rank, score and remaining time on a bar button. RefreshContent
 * writes all three from UserContext's current competition info. While the object is enabled, only
 * the remaining time is rewritten, every 60 seconds, starting one second after enabling.
 */
using UnityEngine;

public class CompetitionLadderBarButton : MonoBehaviour
{
	[SerializeField]private UILabel scoreLabel;
	[SerializeField]private UILabel rankLabel;
	[SerializeField]private UILabel timeLabel;
	
	/// <summary>
	/// Stops the repeating call from being scheduled twice, and skips cancelling when nothing is
	/// scheduled.
	/// </summary>
	private bool isTimeUpdating;
	
	public void OnEnable()
	{
		if (!isTimeUpdating)
		{
			isTimeUpdating = true;
			InvokeRepeating("UpdateTimeInfo", 1, 60);
		}
	}
	
	public void OnDisable()
	{
		if (isTimeUpdating)
		{
			CancelInvoke("UpdateTimeInfo");
			isTimeUpdating = false;
		}
	}
	
	public void RefreshContent()
	{
		if (UserContext.instance.currentCompetitionInfo != null)
		{
			UpdateRankInfo();
			UpdateTimeInfo();
		}
		else
		{
			HNDebug.LogError("No current competition info!");
		}
	}
	
	private void UpdateRankInfo()
	{	
		string rankString = string.Format(HNStrings.Get("RankFormat"), UserContext.instance.currentCompetitionInfo.Rank);
		HNLocalizationUtils.SetUILabelText(rankLabel, rankString);
		string scoreString = Misc.GetCompetitionScoreString(UserContext.instance.currentCompetitionInfo.Score);
		HNLocalizationUtils.SetUILabelText(scoreLabel, scoreString);
	}
	
	private void UpdateTimeInfo()
	{
		string time = Misc.GetRemainingHourAndMin(UserContext.instance.currentCompetitionInfo.End_time, true);
		HNLocalizationUtils.SetUILabelText(timeLabel, time);
	}
}
