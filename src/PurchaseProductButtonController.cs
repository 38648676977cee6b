/*
 * Fills one store product button from a hashtable. It names the object after the product wid,
 * picks an icon by index, and shows the price, the amount and, when present, a bonus percentage.
 */
using UnityEngine;
using System.Collections;

public class PurchaseProductButtonController : HNViewController
{
    const string GAME_OBJECT_PREFIX = "Product-";
    const string SPRITE_OBJECT_PREFIX = "wampum-";

    public UISlicedSprite icon;
    public UILabel wampumNum;
    public UILabel dollarNum;

    public UILabel savingText;

    public override void LoadData(Hashtable data)
    {
        gameObject.name = GAME_OBJECT_PREFIX + data["wid"].ToString();
        // Icon numbers are capped at 6, so an index of 9 uses wampum-6.
        icon.spriteName = SPRITE_OBJECT_PREFIX + Mathf.Min((int)data["index"], 6);
        HNDebug.Log(data["dollarNum"]);
        HNLocalizationUtils.SetUILabelText(dollarNum, string.Format(HNStrings.Get(HNString.PRODUCT_PRICE), data["dollarNum"].ToString()));
        HNLocalizationUtils.SetUILabelText(wampumNum, data["wampumNum"].ToString());

        // Without an extraFree entry, savingText is left untouched.
        if (!data.ContainsKey("extraFree"))
        {
            return;
        }

        // extraFree must be a boxed float, or the cast throws.
        var extraFreePercent = (float) data["extraFree"];
        // Rounds the fraction to a whole percent, so 0.125 becomes 13. A result of 0 or less
        // leaves savingText unchanged.
        var extraFreePercentDigit = (int)Mathf.Floor(extraFreePercent*100 + 0.5f);
        if (extraFreePercentDigit > 0)
        {
            HNLocalizationUtils.SetUILabelText(savingText, string.Format(HNStrings.Get(HNString.PRODUCT_SAVING_FORMAT), extraFreePercentDigit));            
        }        
    }
}
