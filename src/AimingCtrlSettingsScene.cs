/*
 * Shows and edits the aiming preferences. Open pushes the SaloonGui prefab with a fade. Start
 * passes the current UserContext values to the view controller as checkbox states. SceneDidAppear
 * then routes checkbox changes back to the OnActivate handlers here. Flip settings use inverted
 * values, where a checked box means 0, and the aiming section is filled only when the device
 * reports a gyroscope.
 */
using UnityEngine;
using System.Collections;

public class AimingCtrlSettingsScene : HNNGUIScene {

	static readonly string PREFAB_PATH = "AimingCtrlSettings";
	
	public static void Open()
	{
		var prefab = WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", PREFAB_PATH);
		var sceneObj = MonoBehaviour.Instantiate(prefab) as GameObject;

		// 获取自动脚本
		var script = sceneObj.GetComponent<AimingCtrlSettingsScene>();

		HNSceneManager.instance.PushScene(script, HNSceneManager.SCENE_TRANSITION.FADE);
	}
	
	public override void Start ()
	{
		Hashtable data = new Hashtable();
		// A stored value of 0 shows as checked, and the handlers below map back with the same
		// rule.
		data.Add("flipHorizontal", UserContext.instance.flipHorizontalControlSetting == 0);
		data.Add("flipVeritcal", UserContext.instance.flipVerticalControlSetting == 0);
		
		// 判断是否支持陀螺仪
		if (SystemInfo.supportsGyroscope) 
		{ 
			// Leaving this key out is what makes the view controller hide the aiming section.
			data.Add("aimingMethod", UserContext.instance.aimingMethodSetting == 0);
		}
		
		viewController.LoadData(data);
	}
	
	public void OnBack()
	{
		this.Enable = false;
		HNSceneManager.instance.PopScene(this);
	}
	
	public override void SceneDidAppear ()
	{
		base.SceneDidAppear ();
		AimingCtrlViewController vc = viewController as AimingCtrlViewController;
		vc.AddCheckboxesEventReceivers(this.gameObject);
	}
	
	// CHECKBOX
	
	public void OnActivateGyro( bool active )
	{
		if (active) 
		{
			UserContext.instance.aimingMethodSetting = 1;
		}
		else
		{
			UserContext.instance.aimingMethodSetting = 0;
		}
		
		// Only the aiming method is written to PlayerPrefs here; the flip values go through
		// UserContext setters.
		PlayerPrefs.SetInt("AIMING_METHOD", UserContext.instance.aimingMethodSetting);
		PlayerPrefs.Save();
    }
	
	public void OnActivateFlipHorzontail( bool active )
	{	
		int flipHorizontalSettingValue = active? 0 : 1;
		
		UserContext.instance.SetFlipHorizontalControl(flipHorizontalSettingValue);
	}
	
	public void OnActivateFlipVertical( bool active )
	{
		int flipVerticalSettingValue = active? 0 : 1;
		
		UserContext.instance.SetFlipVerticalControl(flipVerticalSettingValue);
	}
}
