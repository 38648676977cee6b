/*
 * Run-away button: disabled for one second after Awake, hidden throughout tutorial level 1, and
 * sends one EscapeMessage when executed. From the configured punishRunLevel, default 10, running
 * costs energy: the label changes, and the message is sent only after the energy-loss effect calls
 * back.
 */
using UnityEngine;

public class RunButtonScript : MonoBehaviour
{
	public UISprite backgroundSprit;
	private bool isPressed = false;
	private bool costEnergy = false;
	
	public void Awake()
	{
		CustomUIButton cccRunButton = this.GetComponent<CustomUIButton>();
		
			cccRunButton.isEnabled = false;
	
		// EnableRunButton re-enables the button one second later.
		Invoke("EnableRunButton", 1.0f);
	}
	
	private void EnableRunButton()
	{	
		CustomUIButton cccRunButton = this.GetComponent<CustomUIButton>();
		cccRunButton.isEnabled = true;
	}
	
	public void Start()
	{
        if (TutorialUtils.IsLevel1) {
			Hide();
            return;
		}
		
		// Example: with the default of 10, a level 10 player pays energy and a level 9 player
		// doesn't.
		costEnergy = UserContext.instance.me.Level >= AppController.instance.GetIntConfig("punishRunLevel", 10);
		if (costEnergy)
        {
			HNLocalizationUtils.SetUISpriteImage(backgroundSprit, HNStrings.Get(HNString.RUN_AWAY_LOST_ENERGY));
		}
		else
		{
			HNLocalizationUtils.SetUISpriteImage(backgroundSprit, HNStrings.Get(HNString.RUN_AWAY));
		}
	}
    
    public void Execute()
    {
        // Only the first execution counts.
        if (isPressed)
        {
            return;
        }
        
        isPressed = true;
        if (costEnergy)
        {
            // The effect calls OnLoseEnergyEffectDidFinish on this object when done.
            LoseEnergyEffectController.Show(this.gameObject, new Vector3(256, -508f, -20f), this.gameObject, "OnLoseEnergyEffectDidFinish");
        }
        else
        {
            SendEscapeMessage();
        }
    }
    
    public void OnLoseEnergyEffectDidFinish()
    {
        SendEscapeMessage();
    }
    
    private void SendEscapeMessage()
	{
		EscapeMessage msg = new EscapeMessage();
		SocketsManager.instance.Send(msg);					
	}
	
	public void Show()
	{
		//ensure it never appears in tutorial 1
		if (TutorialUtils.IsLevel1)
        {
			return;
		}
		Misc.SetActiveRecursively(this.gameObject, true);
	}
	
	public void Hide()
	{
		Misc.SetActiveRecursively(this.gameObject, false);
	}
}
