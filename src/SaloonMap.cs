/*
 * HUD wrapper for the saloon map that forwards work to a SaloonMapController. Open instantiates
 * the NGUI/SaloonMap prefab under the saloon scene only once, keeping it in the static go, and
 * rebinds the controller on every call. UpdateMap restores any pressed icon and pushes the current
 * store locks.
 */
using UnityEngine;

public class SaloonMap : HNNGUIiHud
{
    public static GameObject go;

    private SaloonMapController saloonMapCtl;

    public void HitIcon (Transform iconTransform)
    {
        // Enable becomes false when the controller handled the icon, and true otherwise.
        Enable = ! saloonMapCtl.HitIcon (iconTransform);
    }

    public void UpdateMap ()
    {
        ResetIcon ();
        UpdateLockFeatures ();
    }

    private void ResetIcon ()
    {
        saloonMapCtl.ResetIcon ();
    }

    private void UpdateLockFeatures ()
    {
        // Each of the three store buttons is listed as locked when TutorialUtils says it cannot be
        // unlocked yet.
        var lockedFeatures = new System.Collections.Generic.List<TutorialUtils.LOCKED_BUTTONS> ();
        if (! TutorialUtils.ButtonCanBeUnlocked (TutorialUtils.LOCKED_BUTTONS.STORE_GUNS)) {
            lockedFeatures.Add (TutorialUtils.LOCKED_BUTTONS.STORE_GUNS);
        }
        if (! TutorialUtils.ButtonCanBeUnlocked (TutorialUtils.LOCKED_BUTTONS.STORE_INDIAN)) {
            lockedFeatures.Add (TutorialUtils.LOCKED_BUTTONS.STORE_INDIAN);
        }
        if (! TutorialUtils.ButtonCanBeUnlocked (TutorialUtils.LOCKED_BUTTONS.STORE_EXPRESSION)) {
            lockedFeatures.Add (TutorialUtils.LOCKED_BUTTONS.STORE_EXPRESSION);
        }
        saloonMapCtl.UpdateLocks (lockedFeatures);
    }

    // Static

    public static SaloonMap Open ()
    {
        if (go == null) {
            go = NGUITools.AddChild (SaloonScene.instance.gameObject, Resources.Load ("NGUI/SaloonMap") as GameObject);
        }
        var saloonMap = go.GetComponent <SaloonMap> ();
        saloonMap.saloonMapCtl = saloonMap.viewController as SaloonMapController;
        return saloonMap;
    }
}
