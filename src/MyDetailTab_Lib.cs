/*
 * Serializable groups of HUD widgets for the player detail tab: a progress bar, currency labels,
 * an energy readout with a live countdown, and reward and rank info. Each group holds
 * inspector-assigned labels and writes formatted values into them. Their RefreshAppearance methods
 * mark labels as changed. Energy and ProgressBar keep a little state between calls; the others
 * only push values.
 */
using System;
using UnityEngine;

[Serializable]
public class ProgressBar
{	
	public UIFilledSprite progressSprite;
	public UILabel gradeLabel;
	public UILabel progressLabel;
	public UILabel maxEffectLabel;
	
	/// <summary>
	/// Kept between calls, so the one-argument SetProgress reuses the last maxValue.
	/// </summary>
	private int currentValue;
	private int maxValue;

	public void SetFullWithoutValues(int grade)
	{
		HNLocalizationUtils.SetUILabelText(gradeLabel, grade.ToString());
		HNLocalizationUtils.SetUILabelText(progressLabel, string.Empty);
		progressSprite.fillAmount = 1f;
	}
	
	public void SetProgress(int currentValue)
	{
		this.currentValue = currentValue;
		
		UpdateProgress ();
	}
	
	public void SetProgress(int currentValue, int maxValue)
	{
		this.maxValue = maxValue;
		
		SetProgress (currentValue);
	}
	
	public void SetProgress(int currentValue, int maxValue, int grade)
	{
		SetProgress (currentValue, maxValue);
		
		HNLocalizationUtils.SetUILabelText(gradeLabel, grade.ToString());
	}
	
	private void UpdateProgress()
	{
		// A zero or negative maximum shows a full bar with no text, which also keeps the division
		// below from running on zero.
		if (this.maxValue <= 0)
		{
			progressSprite.fillAmount = 1f;
			HNLocalizationUtils.SetUILabelText(progressLabel, string.Empty);
			return;
		}
		
		string maxEffectString = HNStrings.Get ("BOUNTY_FORMAT");
		// Values above the maximum are capped, so 150 of 100 shows as 100 of 100 with a full bar.
		// A negative current value gives an empty bar through Clamp01.
		currentValue = Mathf.Min (currentValue, maxValue);
		string valueString = string.Format (maxEffectString, Misc.NumberToMoneyFormat (currentValue), Misc.NumberToMoneyFormat (maxValue));
		HNLocalizationUtils.SetUILabelText(progressLabel, valueString);
		progressSprite.fillAmount = Mathf.Clamp01 ((float)currentValue / maxValue);
	}
	
	public void RefreshAppearance()
	{
		gradeLabel.MarkAsChangedLite();
		progressLabel.MarkAsChangedLite();
	}
}

[Serializable]
public class PlayerCurrency
{
	public UILabel silverLabel;
	public UILabel chipsLabel;
	public UILabel wampumLabel;

	/// <summary>
	/// Line width that AdjustLabelWidthLonger gives all three labels.
	/// </summary>
	int longerLabelWidth = 200;
	
	public void SetSilverNumber(int silver)
	{
		HNLocalizationUtils.SetUILabelText(silverLabel, Misc.NumberToMoneyFormat (silver));
	}
	
	public void SetWampumNumber(int wampum)
	{
		HNLocalizationUtils.SetUILabelText(wampumLabel, Misc.NumberToMoneyFormat (wampum));
	}
	
	public void SetCasinoChipsNumber(long chips)
	{
		HNLocalizationUtils.SetUILabelText(chipsLabel, Misc.NumberToMoneyFormat(chips));
	}
	
	public void SetCurrencyValues(int silver, int wampum, long chips)
	{
		SetSilverNumber(silver);
		SetWampumNumber(wampum);
		SetCasinoChipsNumber(chips);
	}

	public void AdjustLabelWidthLonger()
	{
		silverLabel.lineWidth = longerLabelWidth;
		chipsLabel.lineWidth = longerLabelWidth;
		wampumLabel.lineWidth = longerLabelWidth;
	}
	
	public void RefreshAppearance()
	{
		silverLabel.MarkAsChangedLite();
		chipsLabel.MarkAsChangedLite();
		wampumLabel.MarkAsChangedLite();
	}
}

[Serializable]
public class Energy
{
	public GameObject rootObject;
	public UILabel energyCountLabel;
	public UILabel maxEnergyLabel;
	public UILabel countdownLabel;
	
	/// <summary>
	/// Reference time that UpdateEnergyCountDown combines with Energy_count_down through
	/// Misc.TimeIntervalBetween.
	/// </summary>
	public DateTime countDownUpdateTimeStamp = DateTime.MinValue;
	
	public void DestroySelf()
	{
		UnityEngine.Object.Destroy (rootObject);
	}
	
	public void SetEnergyCount(int currentValue, int maxValue)
	{
		// Once DestroySelf has taken effect, the root compares equal to null, so this method and
		// the ones below do nothing.
		if (rootObject == null) {
			return;
		}

		HNLocalizationUtils.SetUILabelText(energyCountLabel, currentValue.ToString());

		string maxEnergyString = string.Format (HNStrings.Get ("MAX_ENERGY_FORMAT"), maxValue);
		HNLocalizationUtils.SetUILabelText(maxEnergyLabel, maxEnergyString);
	}
	
	public void RefreshAppearance()
	{
		if (rootObject == null) {
			return;
		}

		energyCountLabel.MarkAsChangedLite();
		countdownLabel.MarkAsChangedLite();
	}
	
	public void UpdateEnergyCountDown()
	{
		if (rootObject == null) {
			return;
		}
		
		string previousCountdownString = countdownLabel.text;
		
		// Full energy, or no UserContext, clears the countdown. Here and below, the label is
		// written only when its text would change.
		if (UserContext.instance == null || UserContext.instance.me.Energy >= UserContext.instance.me.Max_energy)
		{
			if (previousCountdownString != string.Empty)
			{
				HNLocalizationUtils.SetUILabelText(countdownLabel, string.Empty);
			}
			return;
		}
		
		double totalTimeLeft = UserContext.instance.me.Energy_count_down + Misc.TimeIntervalBetween (DateTime.Now, countDownUpdateTimeStamp);
		// A total outside the int range leaves the label as it was, rather than letting
		// Convert.ToInt32 throw.
		if (totalTimeLeft > int.MaxValue || totalTimeLeft < int.MinValue)
		{
			return;
		}
		
		// Convert.ToInt32 rounds to the nearest whole number, with halves going to even, so 89.5
		// seconds becomes 90.
		int remainingSeconds = Convert.ToInt32(totalTimeLeft);
		
		if (remainingSeconds <= 0)
		{
			if (previousCountdownString != string.Empty)
			{
				HNLocalizationUtils.SetUILabelText(countdownLabel, string.Empty);
			}
			return;
		}
		
		// For example, 125 seconds gives 2 and 5 and shows as 02:05. 6000 seconds shows as 100:00,
		// because minutes are not capped at two digits.
		int minutes = remainingSeconds / 60;
		remainingSeconds = remainingSeconds % 60;
		
		string currentCountdownString = string.Format ("{0:00}:{1:00}", minutes, remainingSeconds);
		
		if (previousCountdownString != currentCountdownString)
		{
			HNLocalizationUtils.SetUILabelText(countdownLabel, currentCountdownString);
		}
	}
}

[Serializable]
public class RewardRankInfo
{
	public GameObject rootObject;
	public UILabel rewardLabel;	
	
	public UILabel missionRankTitleLabel;
	public UISprite missionRankSprite;
	
	public void Refresh()
	{
		HNLocalizationUtils.SetUILabelText(rewardLabel, UserContext.instance.me.Bounty.ToString("#,###"));		

		// Without mission rank info, the rank title and its sprite are hidden rather than emptied.
		if (UserContext.instance.me.Mission_rank_info != null)
		{
			missionRankTitleLabel.enabled = true;
			missionRankSprite.enabled = true;
			string missionRankInfoNew = HNStrings.Get("PLAYER_RANK_INFO_FORMAT_NEW");
			string infoString = string.Format(missionRankInfoNew, 
			                                  UserContext.instance.me.Mission_rank_info.Rank_level, 
			                                  UserContext.instance.me.Mission_rank_info.Rank_title);
			HNLocalizationUtils.SetUILabelText(missionRankTitleLabel, infoString);
		}
		else
		{
			missionRankTitleLabel.enabled = false;
			missionRankSprite.enabled = false;
		}
	}
}
