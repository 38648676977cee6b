/*
 * Shows the creation cost, limits the length of the gang name and hands back the typed name and
 * tag trimmed. LoadData takes the price and name limit from a Hashtable. A price of zero hides the
 * cost widgets and moves the create label to the centre position.
 */
using System;
using UnityEngine;

using System.Collections;

public class CreateGangSceneViewController : HNViewController {

	public UIInput gangNameInput;
	public UIInput gangTagInput;
	
	public UILabel wampumLabel;
	public UISprite splitButtonSprite;
	public UISprite wampumIconSprite;
	public UILabel createGangLabel;

    /// <summary>
    /// This field has no initializer, so it keeps the default 0 and a free gang puts the label at x
    /// = 0.
    /// </summary>
    private readonly int CreateGangLabelXForCenter;
    private readonly int CreateGangLabelXForLeft = -90;
	
	public string gangName {
		get {return gangNameInput.text.Trim();}
	}

	public string gangTag {
		get {return gangTagInput.text.Trim();}
	}


    public override void LoadData(Hashtable data)
    {
        // Convert.ToInt32 returns 0 for the null of a missing key, and the layout treats that
        // price as free.
        int price = Convert.ToInt32(data["price"]);
        UpdatePriceLabel(price);
        int maxNameLength = Convert.ToInt32(data["maxNameLength"]);
        gangNameInput.maxChars = maxNameLength;
    } 
    
    private void UpdatePriceLabel(int price)
	{
		if (price == 0)
		{
			wampumLabel.enabled = false;
			splitButtonSprite.enabled = false;
			wampumIconSprite.enabled = false;

			Vector3 createGangLabel_LocalPosition = createGangLabel.transform.localPosition;
			createGangLabel_LocalPosition.x = CreateGangLabelXForCenter;
			createGangLabel.transform.localPosition = createGangLabel_LocalPosition;
		}
		else
		{
			wampumLabel.enabled = true;
			splitButtonSprite.enabled = true;
			wampumIconSprite.enabled = true;

			// For a price of 50 the label reads "50" and the create label moves to x = -90.
			wampumLabel.text = price.ToString();

			Vector3 createGangLabel_LocalPosition = createGangLabel.transform.localPosition;
			createGangLabel_LocalPosition.x = CreateGangLabelXForLeft;
			createGangLabel.transform.localPosition = createGangLabel_LocalPosition;
		}
	}
}
