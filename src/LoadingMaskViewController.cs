/*
 * Supplies the loading screen's random tip. Awake hides the label and replaces any serialized keys
 * with GameTip1 to GameTip20, and ShowRandomTip picks one of them at random and sets its localized
 * text.
 */
using System;
using HNUnity;
using UnityEngine;

public class LoadingMaskViewController : HNViewController 
{
	[SerializeField]
	private UILabel tipLabel;

	[SerializeField]
	private string[] tipKeys;

	public override void Awake()
	{
		this.tipLabel.enabled = false;

        int count = 20;
        string[] keys = new string[count];
        for (int index = 0; index < count; index++)
        {
            keys[index]=string.Format("GameTip{0}", index + 1);
        }
        this.tipKeys = keys;   
	}

	public void ShowRandomTip()
	{
		this.tipLabel.enabled = true;
		HNLocalizationUtils.SetUILabelText(this.tipLabel, this.GetRandomGameTip());
	}
	
	public void HideRandomTip()
	{
		this.tipLabel.enabled = false;
	}

	private string GetRandomGameTip()
	{
		if (tipKeys == null || tipKeys.Length == 0)
		{
			return string.Empty;
		}
		// The integer Range excludes its upper bound, so the index is always valid for the array.
		int ranIndex = UnityEngine.Random.Range(0, tipKeys.Length);
		string key = tipKeys[ranIndex];
		if (string.IsNullOrEmpty(key))
		{
			HNDebug.LogWarning("[LoadingMaskViewController] Empty key at index: " + ranIndex, this.gameObject);
			return string.Empty;
		}

		string res = HNStrings.Get(key);

		// A lookup that returns the key itself counts as missing, so the label gets an empty
		// string instead of the raw key.
		if (res == key)
		{
			HNDebug.LogWarning("No localized string for key: " + key);
			return string.Empty;
		}
		return res;

	}


}
