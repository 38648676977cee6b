/*
 * Runs the gang reservation form. LoadData reads a price and a name length limit from a hashtable,
 * and the tag input drives a preview label. Start caches the starting scales of the separator and
 * the tag preview label. UpdatePreview collapses them for an empty tag and later restores them
 * from that cache. Update polls the tag input every frame to spot when it loses focus.
 */
using UnityEngine;
using System;
using System.Collections;

public class ReserveGangSceneViewController : HNViewController
{
  public UIInput gangNameInput;
  public UIInput gangTagInput;
  public UILabel wampumLabel;
  public UISprite splitButtonSprite;
  public UISprite wampumIconSprite;
  public UILabel reserveGangLabel;
  public UILabel tagPreviewLabel;
  public UITexture separator;
  public UILabel namePreviewLabel;

  /// <summary>
  /// Reserve label positions: shifted left when a wampum cost is shown, centered when reserving is
  /// free.
  /// </summary>
  private static readonly Vector3 ReserveGangLabelXLeftPosition = new Vector3(-90, 0, 0);
  private static readonly Vector3 ReserveGangLabelXCenterPosition = new Vector3(0, 0, 0);
  private Vector3 separatorScale;
  private Vector3 tagPreviewLabelScale;
  private bool tagInputSelected = false;

  public string gangName
  {
    // Trimmed, so a name of only spaces counts as empty.
    get { return gangNameInput.text.Trim(); }
  }

  public string gangTag
  {
    get { return gangTagInput.text.Trim(); }
  }

  void Start()
  {
    if (UserContext.instance.me != null)
    {
      HNLocalizationUtils.SetUILabelText(namePreviewLabel, UserContext.instance.me.Name);
    }
    // The scales are captured before the first UpdatePreview. If the tag started empty, that call
    // would shrink them, and the cache would then hold the shrunken values for good.
    separatorScale = separator.transform.localScale;
    tagPreviewLabelScale = tagPreviewLabel.transform.localScale;

    UpdatePreview();
  }

  public void LoadData(Hashtable data)
  {
    // A missing key reads as null and converts to 0, so a missing price falls into the free
    // layout.
    int price = Convert.ToInt32(data["price"]);
    UpdatePriceLabel(price);

    int maxNameLength = Convert.ToInt32(data["maxNameLength"]);
    gangNameInput.maxChars = maxNameLength;
  }

  void UpdatePriceLabel(int price)
  {
    // A zero price hides the wampum cost and centers the button label.
    if (price == 0)
    {
      wampumLabel.enabled = false;
      splitButtonSprite.enabled = false;
      wampumIconSprite.enabled = false;
      reserveGangLabel.transform.localPosition = ReserveGangLabelXCenterPosition;
    }
    else
    {
      wampumLabel.enabled = true;
      splitButtonSprite.enabled = true;
      wampumIconSprite.enabled = true;
      wampumLabel.text = price.ToString();
      reserveGangLabel.transform.localPosition = ReserveGangLabelXLeftPosition;
    }
  }

  void Update()
  {
    // The preview updates only when the tag input loses focus, not on every keystroke.
    if (tagInputSelected && !gangTagInput.selected)
    {
      UpdatePreview();
    }
    // Remembers this frame's focus, so the next frame can detect a change from selected to not
    // selected.
    tagInputSelected = gangTagInput.selected;
  }

  void UpdatePreview()
  {
    String text = gangTagInput.text.Trim();
    // Writes the trimmed text back so the input matches the preview.
    gangTagInput.text = text;
    HNLocalizationUtils.SetUILabelText(tagPreviewLabel, text);
    // The width limit is cleared before measuring, then fixed to the measured printed width, so
    // the label box fits the tag text.
    tagPreviewLabel.lineWidth = 0;
    Vector3 printedSize = CASGameUtil.GetLabelPrintedSize(tagPreviewLabel);
    tagPreviewLabel.lineWidth = (int)printedSize.x;
    if (text == string.Empty)
    {
      separator.transform.localScale = Vector3.zero;
      // Keep the label roughly the same the whole time
      Vector3 scale = new Vector3(0.1f, tagPreviewLabelScale.y, tagPreviewLabelScale.z);
      tagPreviewLabel.transform.localScale = scale;
    }
    else
    {
      separator.transform.localScale = separatorScale;
      tagPreviewLabel.transform.localScale = tagPreviewLabelScale;
    }
  }
}
