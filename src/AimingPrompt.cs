/*
 * Keeps at most one aiming prompt alive at a time. Open destroys any earlier object held in the
 * static go, instantiates a fresh one from the DuelGui bundle and returns its AimingPrompt. Show,
 * Hide and IsVisible forward to the AimingPromptController on that same object.
 */
using UnityEngine;

public class AimingPrompt : HNBaseBehaviour
{
    public static GameObject go;

    public AimingPromptController viewController;

    public void Awake()
    {
        // The cast throws if the object's HNViewController is of another type.
        viewController = (AimingPromptController)gameObject.GetComponent<HNViewController>();
    }

    public override void Stop()
    {
        Hide();
        base.Stop();
    }

    public void Show()
    {
        // A Show call made while the behaviour is not running is dropped and is not replayed
        // later.
        if (!Running)
        {
            return;
        }

        viewController.ShowPrompt();
    }

    public void Hide()
    {
        viewController.HidePrompt();
    }

    public bool IsVisible()
    {
        return viewController.IsVisible();
    }

    public static AimingPrompt Open()
    {
        if (go != null)
        {
            Destroy(go);
        }

        go = Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("DuelGui", "AimingPrompt")) as GameObject;
        return go.GetComponent<AimingPrompt>();
    }
}
