/*
 * Shows the player's own id and limits the id input to the same length; AddFriendScene supplies
 * the data and calls ResetInputText after each attempt.
 */
using System.Collections;
using UnityEngine;

public class AddFriendViewController : HNViewController
{	 
	public UIInput input;
	public UILabel myHNIdLabel;
		
	public void ResetInputText()
	{
		input.text = string.Empty;
	}
	
	public override void LoadData (Hashtable data)
	{
		HNLocalizationUtils.SetUILabelText(this.myHNIdLabel, "VALDENIA " + data["myHnId"]);
		
		// Input is capped at the length of the player's own id as text, so an id of 482913 allows
		// six characters.
		int maxLength = data["myHnId"].ToString().Length;
		this.input.maxChars = maxLength;
	}
}
