/*
 * Wraps a reload prompt view. Open destroys any instance held in the static go and then
 * instantiates a fresh prefab from the DuelGui resources. The Show methods do nothing unless the
 * behaviour is running, while the Hide methods always pass through. Stop hides both the prompt and
 * the instruction before the base stop.
 */
using UnityEngine;

public class ReloadPrompt : HNBaseBehaviour {

    public static GameObject go;
    public ReloadPromptController viewController;


    public void Awake()
    {
        // The cast assumes the HNViewController on this object is a ReloadPromptController.
        viewController = (ReloadPromptController)gameObject.GetComponent<HNViewController>();
    }

    

    public override void Stop() {
        HidePrompt();
        HideInstruction();
        base.Stop();
    }

    public void HideInstruction()
    {
        viewController.HideInstruction();
    }

    public void ShowInstruction()
    {
        if( !Running ) {
            return;
        }
        viewController.ShowInstruction();
    }

    public void ShowPrompt()
    {
        if( !Running ) {
            return;
        }
        viewController.ShowPrompt();
    }

    public void HidePrompt()
    {
        viewController.HidePrompt();
    }

    public bool isShowingPrompt
    {
        // Reports leftMsg's state, which ShowPrompt and HidePrompt toggle together with the other
        // prompt sprites.
        get { return viewController.leftMsg.enabled; }
    }

    public static ReloadPrompt Open()
    {
        if (go != null) {
            Destroy(go);
        }
        // The static go is replaced here, so at most one prompt opened this way exists at a time.
        go = Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("DuelGui", "ReloadPrompt")) as GameObject;
        return go.GetComponent<ReloadPrompt>();
    }
}
