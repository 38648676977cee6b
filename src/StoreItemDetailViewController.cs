/*
 * Fills and lays out the store item detail panel. PopulateBasicInfo writes the title and
 * descriptions and reveals the optional labels that have text, then Reposition arranges the table
 * and shifts labels by read direction. A coroutine counts down the safe-box money expiry in
 * timerLabel. ResetContents hides the optional labels again and restores the placeholder height
 * saved by SetTopPlaceHolderHeight. RectFor3DItemDisplay turns the placeholder and timer sizes
 * into a viewport-style rectangle of values from 0 to 1.
 */
using UnityEngine;
using System.Collections;

public class StoreItemDetailViewController : MonoBehaviour
{
	private const float R_L_TEXT_MID_INDENT = 140.0f;
	private const float TEXT_LEFT_INDENT = 302.0f;
	private const float TEXT_MID_INDENT = 152.0f;

	public NGUIUtilScalableUIRoot uiRoot;
	public UITable rootTable;
	public UILabel timerLabel;
	public UILabel topPlaceHolder;
	public UILabel nameLabel;
	public UILabel effectDescLabel;
	public UILabel descLabel;
	public UILabel descRightLabel;
	public UILabel descRightPlaceHolder;
	public UILabel desc2Label;
	public UILabel saleLabel;
	public UILabel saleLinkLabel;
	public UILabel levelLabel;

	/// <summary>
	/// -1 means no height was saved yet, so ResetContents leaves the placeholder scale alone.
	/// </summary>
	private float topPlaceHolderOriginalScaleY = -1f;



	public void Show() {
		// SetActive(true) also turns the timer on, so the timer is hidden right after; only the
		// countdown coroutine shows it again.
		SetActive(true);
		timerLabel.gameObject.SetActive(false);
	}

	public void Hide() {
		SetActive(false);
	}

	private void SetActive(bool active) {
		gameObject.SetActive(active);
		timerLabel.gameObject.SetActive(active);
		levelLabel.enabled = active;
	}

	public void UpdateLevelLabelText(string text) {
		HNLocalizationUtils.SetUILabelText(levelLabel, text);
	}

	public void StartUpdatingTimer() {
		StopUpdatingTimer();

		// The coroutine is started by name so that StopCoroutine("UpdateTimer") can stop it, and
		// any earlier run is stopped first to avoid two timers writing the label.
		StartCoroutine("UpdateTimer");
	}
	
	public void StopUpdatingTimer() {
		StopCoroutine("UpdateTimer");
	}

	private IEnumerator UpdateTimer() {
		// The expiry time is read once, so a later change to it needs StartUpdatingTimer to be
		// called again.
		double safeStatusTime = ((TPlayer)UserContext.instance.me).Money_in_safe_expire_time;
		NGUITools.SetActive(timerLabel.gameObject, true);

		while (true) {
			double safeStatusTimeLeft = SafeBoxController.CalculateTimeSpanToNow(safeStatusTime);
			if (safeStatusTimeLeft <= 0) {
				NGUITools.SetActive(timerLabel.gameObject, false);
				yield break;
			}

			// Example: 90061 s left gives 1 day with the singular suffix; 3725 s left gives 1 h 2
			// min 5 s in the shorter format.
			if (safeStatusTimeLeft >= 86400) {
				int daysLeft = (int)safeStatusTimeLeft / 86400;
				string daySuffix = (daysLeft > 1) ? HNStrings.Get(HNString.DAY_PLURAL) : HNStrings.Get(HNString.DAY_SINGULAR);
				string timerText = string.Format(HNStrings.Get(HNString.BOOST_REMAIN_TIME_DAY_FORMAT), daysLeft, daySuffix);

				HNLocalizationUtils.SetUILabelText(timerLabel, timerText);
			}
			else {
				string timerTextFormat = HNStrings.Get(HNString.BOOST_REMAIN_TIME_FORMAT);
				int hoursLeft = (int)(safeStatusTimeLeft / 3600);
				int minsLeft = (int)((safeStatusTimeLeft % 3600) / 60);
				int secsLeft = (int)(safeStatusTimeLeft % 60);
				
				string timerText = string.Format(timerTextFormat, hoursLeft, minsLeft, secsLeft);
				
				HNLocalizationUtils.SetUILabelText(timerLabel, timerText);
			}

			// Refreshes five times a second, so the seconds field never lags by more than 0.2 s.
			yield return new WaitForSeconds(0.2f);
		}
	}

	public void PopulateBasicInfo(StoreItemInfo itemInfo) {
		HNLocalizationUtils.SetUILabelText(nameLabel, string.IsNullOrEmpty(itemInfo.title) ? string.Empty : itemInfo.title);
		
		// Optional labels are only activated here; ResetContents must hide them before the panel
		// is reused for another item.
		if (!string.IsNullOrEmpty(itemInfo.effectDesc)) {
			NGUITools.SetActive(effectDescLabel.gameObject, true);
			HNLocalizationUtils.SetUILabelText(effectDescLabel, itemInfo.effectDesc);
		}
		
		HNLocalizationUtils.SetUILabelText(descLabel, string.IsNullOrEmpty(itemInfo.desc) ? string.Empty : itemInfo.desc);
		
		if (!string.IsNullOrEmpty(itemInfo.descRight)) {
			NGUITools.SetActive(descRightLabel.gameObject, true);
			NGUITools.SetActive(descRightPlaceHolder.gameObject, true);
			HNLocalizationUtils.SetUILabelText(descRightLabel, itemInfo.descRight);
		}

		// desc2 takes priority, and gunClass fills the same label only when desc2 is empty.
		if (!string.IsNullOrEmpty(itemInfo.desc2)) {
			NGUITools.SetActive(desc2Label.gameObject, true);
			HNLocalizationUtils.SetUILabelText(desc2Label, itemInfo.desc2);
		}
		else if (!string.IsNullOrEmpty(itemInfo.gunClass)) {
			NGUITools.SetActive(desc2Label.gameObject, true);
			HNLocalizationUtils.SetUILabelText(desc2Label, itemInfo.gunClass);
		}
	}

	public void Reposition() {
		rootTable.Reposition();

		// The offsets are added to the current x positions, so each call moves the labels further
		// by the same amount.
		if (LanguageStrategyManager.instance.GetReadDirection(HNLocalizationUtils.GetCurrentLanguage()) == EReadDirection.Left) {
			TransformUtils.IncrementLocalPositionX(nameLabel.transform, -TEXT_LEFT_INDENT);
			TransformUtils.IncrementLocalPositionX(effectDescLabel.transform, -TEXT_LEFT_INDENT);
			TransformUtils.IncrementLocalPositionX(descLabel.transform, -TEXT_LEFT_INDENT);
			TransformUtils.IncrementLocalPositionX(descRightLabel.transform, -TEXT_LEFT_INDENT);
			TransformUtils.IncrementLocalPositionX(desc2Label.transform, -TEXT_MID_INDENT);
			TransformUtils.IncrementLocalPositionX(saleLabel.transform, -TEXT_MID_INDENT);
			TransformUtils.IncrementLocalPositionX(saleLinkLabel.transform, -TEXT_MID_INDENT);
		}
		else {
			TransformUtils.IncrementLocalPositionX(desc2Label.transform, -R_L_TEXT_MID_INDENT);
			TransformUtils.IncrementLocalPositionX(saleLabel.transform, -R_L_TEXT_MID_INDENT);
			TransformUtils.IncrementLocalPositionX(saleLinkLabel.transform, -R_L_TEXT_MID_INDENT);
		}
	}

	public void ResetContents() {
		StopUpdatingTimer();
		
		NGUITools.SetActive(timerLabel.gameObject, false);
		NGUITools.SetActive(effectDescLabel.gameObject, false);
		NGUITools.SetActive(descRightLabel.gameObject, false);
		NGUITools.SetActive(descRightPlaceHolder.gameObject, false);
		NGUITools.SetActive(desc2Label.gameObject, false);

		// Restores the height only if SetTopPlaceHolderHeight has saved one.
		if (topPlaceHolderOriginalScaleY > 0) {
			TransformUtils.SetLocalScaleY(topPlaceHolder.transform, topPlaceHolderOriginalScaleY);
		}
	}

	public void SetTopPlaceHolderHeight(float height) {
		Vector3 currentTopPlaceHolderScale = topPlaceHolder.transform.localScale;
		// The scale is saved on every call, so a second call before ResetContents saves the height
		// set by the first call, not the original one.
		topPlaceHolderOriginalScaleY = currentTopPlaceHolderScale.y;

		currentTopPlaceHolderScale.y = height;
		topPlaceHolder.transform.localScale = currentTopPlaceHolderScale;
	}

	public Rect RectFor3DItemDisplay() {
		// Scaling factor : X & Y axis each
		float itemImageCoordTop = topPlaceHolder.transform.localScale.x / uiRoot.manualWidth;
		float itemImageCoordHeight = topPlaceHolder.transform.localScale.y / uiRoot.manualHeight;

		// Y-coordinate that is closer to the explanation window from itself.
		float itemImageCoordBottom = rootTable.transform.localPosition.y - timerLabel.transform.localPosition.y + timerLabel.transform.localScale.y;
		float normalizedItemImageCoordBottom = itemImageCoordBottom / uiRoot.manualHeight;

		return new Rect((1f - itemImageCoordTop), (1f - itemImageCoordHeight), itemImageCoordTop, (itemImageCoordHeight - normalizedItemImageCoordBottom));
	}
}
