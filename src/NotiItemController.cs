/*
 * Shows one push-notification switch and broadcasts its changes as a NotificationSwitchEvent
 * carrying the notification type.
 */
using UnityEngine;

public class NotiItemController : MonoBehaviour {
	
	public UILabel descLabel;
	public UICheckbox checkbox;
	public GameObject separateLine;
	
	APNS_TYPE apnsType;
	bool checkboxInited;
	
	public void Init(TAPN apn, bool isOn)
	{
		HNLocalizationUtils.SetUILabelText(descLabel, apn.Title);
		checkbox.isChecked = isOn;
		apnsType = apn.Type;
	}
	
	public void RemoveLine()
	{
		Destroy(separateLine);
		separateLine = null;	
	}

	public void OnCheckboxActivate(bool active)
	{
		// The first activation call after creation is dropped without a broadcast.
		if (!checkboxInited) 
		{
			checkboxInited = true;
			return ;
		}
		
		Messenger.Broadcast<APNS_TYPE, bool>("NotificationSwitchEvent", apnsType, active);
	}
}
