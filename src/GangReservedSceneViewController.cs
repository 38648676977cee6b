/*
 * Writes the gang name and tag labels and a preview that pairs the player name with the tag, all
 * through the localization helper.
 */
using UnityEngine;

public class GangReservedSceneViewController : HNViewController
{
  public UILabel gangNameLabel;
  public UILabel gangTagLabel;
  public UILabel tagPreviewLabel;
  public UILabel namePreviewLabel;
  
  public void UpdateNameAndTag(string playerName, string gangName, string gangTag)
  {
    HNLocalizationUtils.SetUILabelText(gangNameLabel, gangName);
    HNLocalizationUtils.SetUILabelText(gangTagLabel, gangTag);
    UpdatePreview(playerName, gangTag);
  }

  void UpdatePreview(string playerName, string gangTag)
  {
    HNLocalizationUtils.SetUILabelText(namePreviewLabel, playerName);
    HNLocalizationUtils.SetUILabelText(tagPreviewLabel, gangTag);

    // The tag preview's lineWidth is set to its measured printed width, so the label is as wide as
    // its text.
    Vector3 printedSize = CASGameUtil.GetLabelPrintedSize(tagPreviewLabel);
    tagPreviewLabel.lineWidth = (int)printedSize.x;
  }
}
