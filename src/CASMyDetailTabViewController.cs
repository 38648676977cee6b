/*
 * Fills the player-detail labels with the name, wampum and chip counts read from CASUserContext.
 * It also exposes the background height and the chips-button visibility to the panel wrapper.
 */
using UnityEngine;
using System.Collections;

public class CASMyDetailTabViewController : HNViewController
{
	public UILabel playerNameLabel;
	public UILabel	totalChipsAmountLabel;
	public UILabel	wampumAmountLabel;
	public UITexture bgSprite;
	public CustomUIButton getMoreChipsButton;

	/// <summary>
	/// Values come from CASUserContext rather than the data argument. When UserContext.instance is
	/// null, the labels keep their previous text and only an error is logged.
	/// </summary>
	public override void LoadData (Hashtable data)
	{
		if (UserContext.instance != null)
		{
			HNLocalizationUtils.SetUILabelText (playerNameLabel, CASUserContext.name);

			// Wampum
			int wampum = CASUserContext.wampum;
			string wampumValue = CASNumberUtil.FormatNumber (wampum, CASNumberFormat.Normal);
			HNLocalizationUtils.SetUILabelText (wampumAmountLabel, wampumValue);

			// Chips
			long chips = CASUserContext.chips;
			string chipsValue = CASNumberUtil.FormatNumber (chips, CASNumberFormat.Normal);
			HNLocalizationUtils.SetUILabelText (totalChipsAmountLabel, chipsValue);
		}
		else
		{
			CASDebug.LogError ("No Casino User Information!");
		}
	}

	public int GetBGHeight() {
		// Truncates the texture's y scale, so 123.7 becomes 123.
		return (int)(bgSprite.transform.localScale.y);
	}

	public void ShowGetMoreChipsButton(bool show)
	{
		getMoreChipsButton.gameObject.SetActive(show);
	}
}
