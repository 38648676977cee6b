/*
 * Toggles the reload prompt sprites. Awake starts with everything hidden. The prompt's three
 * sprites are always switched together, while the how-to-reload instruction is switched on its
 * own.
 */
using UnityEngine;

public class ReloadPromptController : HNViewController
{

    public UISprite leftMsg;
    public UISprite rightMsg;
    public UISprite animObj; 
    public UISprite howToReloadMsg;
    
    public override void Awake()
    {
        HidePrompt();
        HideInstruction();
    }

    public void HideInstruction() {

        howToReloadMsg.enabled = false;
        
    }
    
    public void ShowInstruction() {
        
        howToReloadMsg.enabled = true;
    }

    public void ShowPrompt() {

		// The sprite animation is reset before the sprites are enabled, so each showing starts the
		// animation afresh.
		animObj.GetComponent<UISpriteAnimation> ().Reset ();
        
        leftMsg.enabled = true;
        rightMsg.enabled = true;
        animObj.enabled = true;
    }
    
    public void HidePrompt() {
        leftMsg.enabled = false;
        rightMsg.enabled = false;
        animObj.enabled = false;
    }

    

}
