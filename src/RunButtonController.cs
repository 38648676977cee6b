/*
 * Switches the attached UIButton on or off, and does nothing if none is assigned.
 */
using UnityEngine;

public class RunButtonController : HNViewController
{
	public UIButton btn;
	
	public void EnableBtn(bool enabled)
	{
		if(btn){
			btn.isEnabled = enabled;
		}
	}
}
