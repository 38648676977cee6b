using System.Collections.Generic;
using UnityEngine;

public class HighlightManager
{
	/// <summary>
	/// Outlines every renderer under obj except those under an excluded root, and returns their
	/// outline settings by renderer name; null when there is no object.
	/// </summary>
	public static Dictionary<string, HighlightUtils> HighlightObject(GameObject obj, List<Transform> excludedTransforms)
	{
		if (obj == null)
		{
			return null;
		}
		Dictionary<string, HighlightUtils> settings = new Dictionary<string, HighlightUtils>();
		foreach (Renderer part in obj.GetComponentsInChildren<Renderer>())
		{
			if (IsExcluded(part.transform, excludedTransforms))
			{
				continue;
			}
			HighlightUtils setting = part.GetComponent<HighlightUtils>();
			if (setting == null)
			{
				setting = part.gameObject.AddComponent<HighlightUtils>();
			}
			setting.ResetOutline();
			settings[part.name] = setting;
		}
		return settings;
	}

	public static void UnhighlightObject(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		foreach (HighlightUtils setting in obj.GetComponentsInChildren<HighlightUtils>(true))
		{
			setting.RevertOutline();
			Object.Destroy(setting);
		}
	}

	private static bool IsExcluded(Transform part, List<Transform> excludedTransforms)
	{
		if (excludedTransforms == null)
		{
			return false;
		}
		foreach (Transform root in excludedTransforms)
		{
			if (root != null && part.IsChildOf(root))
			{
				return true;
			}
		}
		return false;
	}
}
