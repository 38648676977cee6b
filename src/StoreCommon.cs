using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State shared by the store screens: the dressing being tried on (category to slug, plus
/// "weapon"), compared on leave with the dressing the player had when the store opened.
/// </summary>
public class StoreCommon
{
	public static Hashtable selectedDressing = new Hashtable();
	private static Hashtable initialDressing = new Hashtable();

	public static void InitSelectedDressing()
	{
		selectedDressing = new Hashtable();
		initialDressing = new Hashtable();

		string avatarType;
		string weaponSlug;
		Hashtable dressing;
		if (GameUtils.RetrieveAvatarInfo(UserContext.instance.me.Dressing, out avatarType, out weaponSlug, out dressing))
		{
			initialDressing = new Hashtable(dressing);
			initialDressing["weapon"] = weaponSlug;
		}
	}

	public static bool HasSelectedDressingChanged()
	{
		if (selectedDressing.Count != initialDressing.Count)
		{
			return true;
		}
		foreach (DictionaryEntry entry in selectedDressing)
		{
			if (!initialDressing.ContainsKey(entry.Key) || !Equals(initialDressing[entry.Key], entry.Value))
			{
				return true;
			}
		}
		return false;
	}

	public static void ClearTransformDict(Dictionary<string, Transform> transformDict)
	{
		foreach (Transform icon in transformDict.Values)
		{
			if (icon != null)
			{
				Object.Destroy(icon.gameObject);
			}
		}
		transformDict.Clear();
	}
}
