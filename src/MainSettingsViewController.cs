/*
 * Shows the main settings values as checkbox and label states, sizes the list's clip area to the
 * screen, and names the scene handlers that checkbox changes reach.
 */
using UnityEngine;
using System.Collections;

public class MainSettingsViewController : HNViewController {
	

	const float TOP_PADDING = 100;
	
	public UICheckbox vibrationCheckbox;
	public UICheckbox soundEffectsCheckbox;
	public UICheckbox ambientSoundCheckbox;
	public UILabel accountIdentifierLabel;
	public UICheckbox englishCheckbox;
	public UICheckbox arabicCheckbox;
	
	[SerializeField]
	UIPanel clipPanel;
	[SerializeField]
	UIWidget topView;
	[SerializeField]
	UIWidget bottomView;
	[SerializeField]
	NGUIUtilScalableUIRoot root;
	[SerializeField]
	UIDraggablePanel draggable;
	/// <summary>
	/// Worked example with manualWidth 640 on a 640x1136 screen: height = 640*1136/640 - 100 = 1036
	/// and centerY = -(100+518) = -618, while the clip's x and width are kept.
	/// </summary>
	private void UpdateClipPanel()
	{
		// 算出列表实际的高度
        float height = root.manualWidth * Screen.height / Screen.width - TOP_PADDING;
		float centerY = -(TOP_PADDING + height / 2);
		
		clipPanel.clipRange = new Vector4(
			clipPanel.clipRange.x, centerY, clipPanel.clipRange.z, height
		);
		
		// 不足以滚动的话禁用它的滚动功能
		if ((topView.cachedTransform.parent.localPosition.y 
		    + topView.cachedTransform.localPosition.y) 
		    - (bottomView.cachedTransform.parent.localPosition.y 
		       + bottomView.cachedTransform.localPosition.y 
		       - bottomView.cachedTransform.localScale.y) <= height) 
		{
			HNDebug.Log("[MainSettingsViewController UpdateClipPanel] Disable UIDraggablePanel");
			draggable.enabled = false;
		}
	}
	
	public override void LoadData (Hashtable data)
	{
    	soundEffectsCheckbox.isChecked = (bool)data["soundEffectsSetting"];
    	ambientSoundCheckbox.isChecked = (bool)data["ambientSoundsSetting"];
		
		// The vibration checkbox is optional; without it, the vibrationEnabled key is not read.
		if (vibrationCheckbox != null) 
		{
			vibrationCheckbox.isChecked = (bool)data["vibrationEnabled"];
		}
		
		HNLocalizationUtils.SetUILabelText(accountIdentifierLabel, data["accountIdentifier"] as string);
		UpdateLanguage(data["currentLanguage"].ToString());
		
		UpdateClipPanel();
	}
	
	public void UpdateLanguage(string lang)
	{
		// Any name other than English or Arabic leaves both boxes as they are.
		if (lang == "English") 
		{
			englishCheckbox.isChecked = true;
			arabicCheckbox.isChecked = false;
		}
		else if (lang == "Arabic")
		{
			englishCheckbox.isChecked = false;
			arabicCheckbox.isChecked = true;
		}
	}
	
	public void AddCheckboxesEventReceivers(GameObject eventReceiver)
	{
		soundEffectsCheckbox.eventReceiver = eventReceiver;
		ambientSoundCheckbox.eventReceiver = eventReceiver;
		
		soundEffectsCheckbox.functionName = "OnActivateSoundEffect";
		ambientSoundCheckbox.functionName = "OnActivateAmbientSound";
		
		// The vibration handler is wired only when that checkbox exists.
		if (vibrationCheckbox != null) 
		{
			vibrationCheckbox.eventReceiver = eventReceiver;
			vibrationCheckbox.functionName = "OnActivateVibrate";
		}
		
		englishCheckbox.eventReceiver = eventReceiver;
		arabicCheckbox.eventReceiver = eventReceiver;
		
		englishCheckbox.functionName = "OnSelectEnglish";
		arabicCheckbox.functionName = "OnSelectArabic";
	}
}
