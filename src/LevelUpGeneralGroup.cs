/*
 * Fills one titled grid of unlocked store items or costumes on the level-up screen and returns its
 * height, so the caller can stack the next group below it.
 */
using UnityEngine;
using System.Collections;

public class LevelUpGeneralGroup : MonoBehaviour
{
	public Transform titleTrans;
	public Transform gridTrans;
	
	public UILabel titleScript;
	public UIGrid gridScript;
	
	public float LoadData (Hashtable data, string typeKey)
	{
		string zoneName = string.Empty;
		// Only "unlocked_items" is titled and named as items; any other key is shown as costumes.
		if (typeKey == "unlocked_items") {
			HNLocalizationUtils.SetUILabelText(titleScript, HNStrings.Get (HNString.TEXT_SCM_BASIC_PROP));
			zoneName = "StoreDuelItem";
		} 
		else {
			HNLocalizationUtils.SetUILabelText(titleScript, HNStrings.Get (HNString.TEXT_SCM_BASIC_COSTUME));
			zoneName = "StoreDress";
		}
		
		Object prefab = WWWResourceManager.Instance().GetNGUIPrefab("LevelUpGui", "GeneralPrefab");

		foreach (string key in data.Keys) {
			GameObject buttonObj = Instantiate (prefab) as GameObject;
			buttonObj.name = string.Format ("Button - {0} - {1}", zoneName, key);
			
			UIPanel panel = buttonObj.GetComponent<UIPanel> ();
			// The prefab's own UIPanel is removed so the button is drawn by a panel above it.
			if (panel) {
				Destroy (panel);
			}
			Transform buttonTrans = buttonObj.transform;
			buttonTrans.parent = gridTrans;
			buttonTrans.localPosition = Vector3.zero;
			buttonTrans.localScale = Vector3.one;
			
			buttonObj.GetComponent<ImageLoader> ().Slug = key;
			
			HNLocalizationUtils.SetUILabelText(buttonObj.GetComponentInChildren<UILabel> (),GetStoreItemName (key, data[key] as string));
		}
		gridScript.Reposition ();
		
		// Rows are the ceiling of count over maxPerLine: 7 entries at 4 per line give 7/4 = 1 plus
		// one for the remainder 3, so 2 rows.
		int lineNum = data.Count  / gridScript.maxPerLine;
		lineNum = data.Count % gridScript.maxPerLine == 0 ? lineNum : lineNum + 1;
		float height = lineNum * gridScript.cellHeight;
		
		return height + titleTrans.localScale.y;
	}
	private static string GetStoreItemName (string slug,string page)
	{
		return  UserContext.storeInfo.GetItemTitleBySlug (slug);
	}
}
