/*
 * Turns the settings Hashtable into checkbox states and names the scene methods that checkbox
 * changes are sent to.
 */
using UnityEngine;
using System.Collections;

public class AimingCtrlViewController : HNViewController 
{
	public UICheckbox flipHorCheckbox;
    public UICheckbox flipVertCheckbox;
	public GameObject aimingMethodSection;
    public UICheckbox accelerometerCheckbox;
    public UICheckbox gyroCheckbox;
	
	public override void LoadData (Hashtable data)
	{
    	// Each key must be present and hold a bool, or the cast throws.
    	flipHorCheckbox.isChecked = (bool)data["flipHorizontal"];
		flipVertCheckbox.isChecked = (bool)data["flipVeritcal"];
		
		if(data.ContainsKey("aimingMethod"))
		{
			// The two aiming boxes show opposite states: a stored 0 checks accelerometer and
			// unchecks gyro.
			accelerometerCheckbox.isChecked = (bool)data["aimingMethod"];
			gyroCheckbox.isChecked = !((bool)data["aimingMethod"]);
		}
		else
		{
			NGUITools.SetActive(aimingMethodSection, false);
		}
	}
	
	public void AddCheckboxesEventReceivers(GameObject eventReceiver)
	{
		flipHorCheckbox.eventReceiver = eventReceiver;
		flipVertCheckbox.eventReceiver = eventReceiver;
		gyroCheckbox.eventReceiver= eventReceiver;
		
		// These strings must match the public handler names on the receiver, since the handlers
		// are looked up by name.
		flipHorCheckbox.functionName = "OnActivateFlipHorzontail";
		flipVertCheckbox.functionName = "OnActivateFlipVertical";
		gyroCheckbox.functionName = "OnActivateGyro";
	}
}
