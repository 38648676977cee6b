/*
 * Builds the list of newly unlocked features for the level-up screen and returns its height.
 * LoadData adds one grid row for each LOCKED_BUTTONS key in the table. It uses that key's value as
 * the row text and the table's funcs_to_localize list to choose the icon, then scales the
 * background to the row count. SetFuncIconSprite takes the icon name either from a localized
 * string or from a fixed func- pattern.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelUpFuncGroup : MonoBehaviour
{
    public Transform backgroundTrans;
    public Transform titleTrans;
    public Transform gridTrans;
    public UIGrid gridScript;
    public UILabel titleScript;

    public float LoadData(Hashtable data)
    {
        HNLocalizationUtils.SetUILabelText(titleScript, HNStrings.Get(HNString.UNLOCK_FEATURES));
        UnityEngine.Object funcPrefab = WWWResourceManager.Instance().GetNGUIPrefab("LevelUpGui", "FuncPrefab");
        Transform t = null;
        int count = 0;
        foreach (object key in data.Keys)
        {
            // Only enum keys become rows; string entries such as funcs_to_localize are skipped
            // here.
            if (key is TutorialUtils.LOCKED_BUTTONS)
            {
                GameObject go = (GameObject) UnityEngine.Object.Instantiate(funcPrefab);
                go.name = "Func - " + count++;
                UIPanel panel = go.GetComponent<UIPanel>();
                // The prefab's own UIPanel is removed before the row is placed under the grid.
                if (panel)
                {
                    UnityEngine.Object.Destroy(panel);
                }

                t = go.transform;
                t.parent = gridTrans;
                t.localPosition = Vector3.zero;
                t.localScale = Vector3.one;
                HNLocalizationUtils.SetUILabelText(go.GetComponentInChildren<UILabel>(), data[key].ToString());
                Transform iconTrans = t.FindChild("SlicedSprite - Icon");
                SetFuncIconSprite(iconTrans.GetComponent<UISlicedSprite>(), (TutorialUtils.LOCKED_BUTTONS) ((int) key), data["funcs_to_localize"] as List<TutorialUtils.LOCKED_BUTTONS>);
            }
        }

        // t holds the last row created, so only that row loses its separator; which row is last
        // follows Hashtable enumeration order.
        UnityEngine.Object.Destroy(t.Find("Separator").gameObject);
        gridScript.Reposition();
        // Example: 3 rows with a cellHeight of 40 give 3*40+20 = 140 for the background; the
        // title's Y scale is then added to the returned total.
        float gridHeight = count*gridScript.cellHeight + 20f;
        backgroundTrans.localScale = new Vector3(backgroundTrans.localScale.x, gridHeight, 1f);
        float totalHeight = gridHeight + titleTrans.localScale.y;
        return totalHeight;
    }

    private void SetFuncIconSprite(UISprite sprite, TutorialUtils.LOCKED_BUTTONS slug,
        List<TutorialUtils.LOCKED_BUTTONS> funcsToLocalize)
    {
        string imageName;
        if (funcsToLocalize.Contains(slug))
        {
            // A slug named X needs an HNString member called FuncX_image; Enum.Parse throws if no
            // such member exists.
            HNString key = (HNString) Enum.Parse(typeof (HNString), string.Format("Func{0}_image", slug));
            sprite.gameObject.AddComponent<HNLocalize>();
            imageName = HNStrings.Get(key);
        }
        else
        {
            // Icons that are not localized use the enum name directly, for example func-X.
            imageName = string.Format("func-{0}", slug);
        }

        HNLocalizationUtils.SetUISpriteImage(sprite, imageName);
    }
}
