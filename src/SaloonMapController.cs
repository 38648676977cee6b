using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles presses on saloon map icons and the lock state of three store buttons. Icons are
/// gathered by GameObject name in Start. HitIcon starts the icon's press coroutine and disables the
/// icon, remembering one icon and its colours so ResetIcon can re-enable it. A hit on a Lock child
/// instead prompts for the matching locked feature.
/// </summary>
public class SaloonMapController : HNViewController
{
    // Containers

    private Dictionary <string, SaloonMapIconController> icons = new Dictionary <string, SaloonMapIconController> ();

    public UIButton gunShop;
    public UIButton indianTrading;
    public UIButton expressionShop;

    private GameObject hitIcon;
    private BetterList <Color> hitIconColors;

    private void Start ()
    {
        AddIcons ();
    }

    private void AddIcons ()
    {
        // Includes every SaloonMapIconController below this object; two with the same name would
        // make Dictionary.Add throw.
        var iconControllers = gameObject.GetComponentsInChildren <SaloonMapIconController> ();
        foreach (var iconController in iconControllers) {
            icons.Add (iconController.gameObject.name, iconController);
        }
    }

    public void UpdateLocks (List <TutorialUtils.LOCKED_BUTTONS> lockedFeatures)
    {
        // A null list leaves all three buttons as they are; any feature missing from the list is
        // unlocked.
        if (lockedFeatures == null) {
            return;
        }
        if (lockedFeatures.Contains (TutorialUtils.LOCKED_BUTTONS.STORE_GUNS)) {
            LockButton (gunShop);
        } else {
            UnlockButton (gunShop);
        }
        if (lockedFeatures.Contains (TutorialUtils.LOCKED_BUTTONS.STORE_INDIAN)) {
            LockButton (indianTrading);
        } else {
            UnlockButton (indianTrading);
        }
        if (lockedFeatures.Contains (TutorialUtils.LOCKED_BUTTONS.STORE_EXPRESSION)) {
            LockButton (expressionShop);
        } else {
            UnlockButton (expressionShop);
        }
    }

    public bool HitIcon (Transform iconTransform)
    {
        if (icons.ContainsKey (iconTransform.name)) {
            SaloonMapIconController iconController = icons [iconTransform.name];
            // The coroutine runs on this controller rather than on the icon.
            StartCoroutine (iconController.Pressed ());
            // The returned colours are kept for ResetIcon; a later hit replaces both them and the
            // remembered icon.
            hitIconColors = HNSceneManager.DisableButton (iconController.gameObject);
            hitIcon = iconController.gameObject;
            return true;
        }

        // If the icon is hit but is locked, prompt it for upgrade
        if (iconTransform.name == "Lock" && iconTransform.parent != null) {
            switch (iconTransform.parent.name) {
                case "gun-shop":
                    TutorialUtils.PromptLockedFeature (TutorialUtils.LOCKED_BUTTONS.STORE_GUNS);
                    break;
                case "indian-trading-post":
                    TutorialUtils.PromptLockedFeature (TutorialUtils.LOCKED_BUTTONS.STORE_INDIAN);
                    break;
                case "expression":
                    TutorialUtils.PromptLockedFeature (TutorialUtils.LOCKED_BUTTONS.STORE_EXPRESSION);
                    break;
            }
        }

        // Locked or unknown hits return false, so SaloonMap sets its Enable to true.
        return false;
    }

    public void ResetIcon ()
    {
        if (hitIcon == null) {
            return;
        }
        HNSceneManager.EnableButton (hitIcon, hitIconColors);
        hitIcon = null;
    }
}
