/*
 * Shows or hides this button's game object together with all its children.
 */
using UnityEngine;

public class OpenSelectorButton : MonoBehaviour
{
	public bool weaponOrItem;
    
	public void Show()
	{
		Misc.SetActiveRecursively(this.gameObject, true);
	}
	
	public void Hide()
	{
		Misc.SetActiveRecursively(this.gameObject, false);			
	}
}
