using UnityEngine;

// two sprites and a main text
public struct ButtonInfo 
{
    public ButtonInfo(string mainTextKey_, string middleSpriteName_, string leftSpriteName_="")
    {
        this.mainTextKey = mainTextKey_;
        this.middleSpriteName = middleSpriteName_;
        this.leftSpriteName = leftSpriteName_;
    }
    
	public string mainTextKey;
	public string mainText
	{
		get 
		{
			// Looked up on each read, so the text follows the current string table.
			return HNStrings.Get(mainTextKey);
		}
	}
	
	public string middleSpriteName; // the sprite that covers the button
	public string leftSpriteName; // the sprite that's on the left side
}
