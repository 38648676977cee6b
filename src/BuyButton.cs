/*
 * Restyles one shop button for buying, upgrading or mastering an item. SetPrice writes the
 * formatted price, picks the currency icon, and sets the background sprite, the label outline and
 * the game object name by Type. SetActive shows or hides the whole button, and SetEnable turns its
 * input on or off.
 */
using UnityEngine;

using HacknSlash.GameData;

/// <summary>
/// Lets Unity serialize the object as a field of a component, so the public widget references can
/// be assigned there.
/// </summary>
[System.Serializable]
public class BuyButton
{
    public CustomUIButton rootButton;
    public UISprite bgSprite;
    public UISprite iconSprite;
    public UILabel priceLabel;
    public UILabel consumeTypeLabel;

    private Vector3 iconSize = new Vector3(32, 32, 1);

    private string silverSpriteName = "new-silver-icon";
    private string wampumSpriteName = "new-wampum-icon";
    private string buySpriteName = "green_buy_button";
    private string upgradeSpriteName = "upgrade_button";
    private string masterSpriteName = "master_button";

    private Color outlineColor = new Color(0, 0, 0, 1);

    private string buyButtonGameObjectName = "015-BuyBtn";
    private string upgradeButtonGameObjectName = "015-UpgradeBtn";
    private string masteryButtonGameObjectName = "015-MasterBtn";

    public bool isActive
    {
        get { return rootButton.gameObject.activeSelf; }
    }

    public void SetActive(bool isActive)
    {
        rootButton.gameObject.SetActive(isActive);
    }

    public void SetEnable(bool isEnabled)
    {
        rootButton.isEnabled = isEnabled;
        rootButton.UpdateColor(isEnabled, true);
    }

    public enum Type { Buy, Upgrade, Master, Bounty };
    /// <summary>
    /// The price uses the "#,###" format, so 1234 shows as "1,234" and 0 shows as an empty label.
    /// </summary>
    public void SetPrice(int price, bool isWampum, Type type)
    {
        // Price
        HNLocalizationUtils.SetUILabelText(priceLabel, price.ToString("#,###"));

        // Currency icon
        iconSprite.spriteName = isWampum ? wampumSpriteName : silverSpriteName;
        // The scale is set again on every call, so the icon is always 32 by 32.
        iconSprite.transform.localScale = iconSize;
        // Bounty hides the currency icon but otherwise falls through to the Buy styling below.
        iconSprite.gameObject.SetActive(type != Type.Bounty);

        // Set button type
        string consumeTypeString = string.Empty;

        // Buy and Bounty get no label effect, while Upgrade and Master get an outline.
        if(type == Type.Buy || type == Type.Bounty)
        {
            consumeTypeString = HNStrings.Get("BUY");
            bgSprite.spriteName = buySpriteName;

            consumeTypeLabel.effectStyle = UILabel.Effect.None;
            priceLabel.effectStyle = UILabel.Effect.None;
            rootButton.gameObject.name = buyButtonGameObjectName;
        }
        else if(type == Type.Upgrade)
        {
            consumeTypeString = HNStrings.Get("Upgrade");
            bgSprite.spriteName = upgradeSpriteName;
            consumeTypeLabel.effectStyle = UILabel.Effect.Outline;
            priceLabel.effectStyle = UILabel.Effect.Outline;
            rootButton.gameObject.name = upgradeButtonGameObjectName;
        }
        else if(type == Type.Master)
        {
            consumeTypeString = HNStrings.Get("MASTER");
            bgSprite.spriteName = masterSpriteName;
            consumeTypeLabel.effectStyle = UILabel.Effect.Outline;
            priceLabel.effectStyle = UILabel.Effect.Outline;
            rootButton.gameObject.name = masteryButtonGameObjectName;
        }

        HNLocalizationUtils.SetUILabelText(consumeTypeLabel, consumeTypeString);
        
        // Outline
        consumeTypeLabel.effectColor = outlineColor;
        // The color is set for every type, but it only shows when the effect style is Outline.
        priceLabel.effectColor = outlineColor;
    }
}
