/*
 * Turns BlockMask's option Hashtable into widget state. Missing keys fall back to false or an
 * empty string, the wheel and the loading sprite are shown in opposition, and the text goes
 * through the localization helper.
 */
using System.Collections;
using HNUnity;
using UnityEngine;

public class BlockMaskViewController : HNViewController
{
	public BlockWheelRotation wheel;
	public UISprite loading;
	public UILabel text;

	public override void LoadData (Hashtable data)
	{
		const bool TRUE = true;
		
		if (data == null)
		{
			data = new Hashtable();
		}

		bool isLoading = data.ContainsKey("loading") && (bool)data["loading"] == TRUE;
		string textToShow = data.ContainsKey("textToShow") && data["textToShow"] != null ? (string)data["textToShow"] : string.Empty;
		bool needActivateOkayBtn = data.ContainsKey("activateOkayBtn") && (bool)data["activateOkayBtn"] == TRUE;
		
		this.wheel.gameObject.SetActive(!isLoading);
		this.loading.enabled = isLoading;

		HNLocalizationUtils.SetUILabelText(this.text, textToShow);

        HNDebug.Log("activateOkayBtn: " + needActivateOkayBtn);
	}
	
	public void Hide()
	{
		// Only the spin is stopped here; the wheel's active state is left unchanged.
		if (null != this.wheel && this.wheel.gameObject.activeSelf)
		{
			this.wheel.StopRotate();
		}
	}
}
