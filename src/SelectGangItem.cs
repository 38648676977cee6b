/*
 * Holds the gang id for one gang row so a tap can look the gang up, and shows the row's name,
 * reward and background.
 */
using UnityEngine;

public class SelectGangItem : MonoBehaviour {
	public long gangId { get; private set;}
	[SerializeField]
	UILabel gangNameLabel;
	[SerializeField]
	UILabel avgRewardLabel;
	[SerializeField]
	UISprite bgSprite;
	
	public void UpdateContent(long gangId, string gangName, int reward, string bgSpriteName)
	{
		this.gangId = gangId;
		HNLocalizationUtils.SetUILabelText(gangNameLabel, gangName);
		HNLocalizationUtils.SetUILabelText(avgRewardLabel, reward.ToString());
		bgSprite.spriteName = bgSpriteName;
	}
}
