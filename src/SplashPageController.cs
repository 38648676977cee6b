using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The sign-in splash page: the app version, a progress bar over the sign-in steps and a state
/// line.
/// </summary>
public class SplashPageController : HNViewController
{
	public UILabel versionLabel;
	public UILabel stateLabel;
	public LoadingProgressBar progressBar;

	public override void LoadData(Hashtable data)
	{
		HNLocalizationUtils.SetUILabelText(versionLabel, Convert.ToString(data["version"]));
	}

	public void EnableBulletsForStep(LoadingProgressBar.STEPS step, float ratio = 1f)
	{
		progressBar.ShowStep(step, ratio);
	}

	public void EnableAllBullets(bool enable)
	{
		progressBar.LightAll(enable);
	}

	public void SetUpdatingContentText()
	{
		HNLocalizationUtils.SetUILabelText(stateLabel, HNStrings.Get(HNString.UPDATING_MSG));
	}

	public float TimeLeft()
	{
		return progressBar.TimeLeft();
	}
}
