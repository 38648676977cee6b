/*
 * Lays out the purchase screen for PurchaseScene. LoadData fills the title, the balance and an
 * optional promotion taken from remote config. LoadProductsData then stacks one instantiated
 * button per product below the promotion, followed by the optional free-wampum button and the back
 * button. After each load, every BoxCollider under clippingGo gets OnClickWithObject as its click
 * handler, so newly created buttons are included, and the clipping range is scaled to the scene
 * camera once that camera exists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PurchaseSceneViewController : HNViewController
{
    /// <summary>
    /// The camera's world size/2
    /// </summary>
    private static Vector4 DRAGGABLE_CLIPPING_RANGE = new Vector4(320, -520, 640, 890);
    
    /// <summary>
    /// Vertical distance between stacked buttons, in local units.
    /// </summary>
    private const float PRODUCT_BUTTON_SPACING = 151.0f;
    
    private static Vector3 FIRST_PRODUCT_BUTTON_POS = new Vector3(320, -475, 0);
    
    private const float MY_WAMPUM_X = 335;
    /// <summary>
    /// Used by UpdateMyWampum to shift the balance label's parent left by this amount per
    /// character.
    /// </summary>
    private const float MY_WAMPUM_X_OFFSET_FOR_EACH_LETTER = 15;
    
    public UILabel title;
    public UILabel wampumNum;
    
    public GameObject freeWampumBtn;
    public GameObject backBtn;
    
    public GameObject clippingGo;

    // labels that show the current promotion
    public UILabel promotionTitle;
    public UILabel promotionMessage;

    /// <summary>
    /// Buttons created by LoadProductsData, in product order.
    /// </summary>
    private List<PurchaseProductButtonController> productsList = new List<PurchaseProductButtonController>();

    /// <summary>
    /// Cleared after the first successful reset, so the range is set only once.
    /// </summary>
    private bool needResetClippingRange = true;

    public override void Awake()
    {
        // Hidden here in Awake, so LoadProductsData later sees the button as inactive and leaves
        // no slot for it.
        if (!AppController.instance.GetBoolConfig("enableTapjoyOffers"))
        {
            NGUITools.SetActive(freeWampumBtn, false);
        }
    }
    
    public void Update()
    {
        // Checks every frame until a camera tagged NGUISceneCamera exists, because
        // ResetClippingPanelRange needs it.
        if (needResetClippingRange && GameObject.FindGameObjectWithTag("NGUISceneCamera"))
        {
            ResetClippingPanelRange();
            needResetClippingRange = false;
        }
    }
    
    public override void LoadData(Hashtable data)
    {
        // pull the promotion from remote config instead of having it hard coded
        string promoTitle = null;
        string promoBody = null;

        // Any language other than English uses the Arabic keys.
        if (Localization.instance.currentLanguage == "English")
        {
            // get English strings and save into variables
            promoTitle = AppController.instance.GetStringConfig("PromoTitleEnglish");
            promoBody = AppController.instance.GetStringConfig("PromoMessageEnglish");    
        }
        else
        {
            // get Arabic strings and save into variables
            promoTitle = AppController.instance.GetStringConfig("PromoTitleArabic");
            promoBody = AppController.instance.GetStringConfig("PromoMessageArabic");
        }

        // The promotion is shown only when both title and body are set; otherwise the title label
        // is hidden.
        if (!string.IsNullOrEmpty(promoTitle) && !string.IsNullOrEmpty(promoBody))
        {
            promotionTitle.gameObject.SetActive(true);
            StartCoroutine(FlashPromo());
        
            //get rid of HN localize on promotion title
            HNLocalize local = promotionTitle.gameObject.GetComponent<HNLocalize>();
            if (local != null)
            {
                DestroyImmediate(local);
            }

            //get rid of the HN localize on promotion message
            local = promotionMessage.gameObject.GetComponent<HNLocalize>();
            if (local != null)
            {
                DestroyImmediate(local);
            }
        
            //get our stored strings and insert them into the labels here...
            HNLocalizationUtils.SetUILabelText(promotionTitle, promoTitle);
            HNLocalizationUtils.SetUILabelText(promotionMessage, promoBody);
        }
        else
        {
            promotionTitle.gameObject.SetActive(false);
        }
        
        // The title changes only when outOfWampum is true; otherwise the label keeps its existing
        // text.
        if (Convert.ToBoolean(data["outOfWampum"]))
            HNLocalizationUtils.SetUILabelText(title, HNStrings.Get(HNString.WHERES_YOUR_WAMPUM));
        
        UpdateMyWampum(data["myWampum"].ToString());

        // Wires the colliders present now; LoadProductsData calls it again for the buttons it
        // creates.
        ResetClickEventHandler();
    }

    /// <summary>
    /// PingPong over 0.25, multiplied by 4, sweeps 0 to 1 and back every half second, so the title
    /// colour cycles between black and blue; the loop runs until the coroutine stops with its
    /// object.
    /// </summary>
    IEnumerator FlashPromo()
    {
        while (true)
        {
            promotionTitle.color = Color.Lerp(Color.black, Color.blue, Mathf.PingPong(Time.time, .25f)*4);
            yield return null;
        }
    }

    public void LoadProductsData(List<Hashtable> productsData)
    {
        // first calculate the distance between the promotion message label and the bottom of the label
        float promoBottomLocation = -1f * NGUIMath.CalculateRelativeWidgetBounds(promotionMessage.transform).size.y * promotionMessage.transform.localScale.y;
        Debug.LogError(NGUIMath.CalculateRelativeWidgetBounds(promotionMessage.transform).size);
        
        // first load all the wampum buttons in
        for (int i = 0; i < productsData.Count; ++i)
        {
            Hashtable data = productsData[i];
                        
            GameObject go = NGUITools.AddChild(
                clippingGo,
                Resources.Load("NGUI/PurchaseProductButton") as GameObject);
            
            // Button i sits at y = -475 + promoBottomLocation - 151 * i; for example, with
            // promoBottomLocation at -60, the third button (i = 2) is at -837.
            go.transform.localPosition = FIRST_PRODUCT_BUTTON_POS + new Vector3(0, promoBottomLocation, 0);
            Vector3 pos = go.transform.localPosition;
            pos.y -= PRODUCT_BUTTON_SPACING * i;
            go.transform.localPosition = pos;
            
            PurchaseProductButtonController ppc = go.GetComponent<PurchaseProductButtonController>();
            ppc.LoadData(data);
            productsList.Add(ppc);
            
            // Each button's own UIPanel is removed so its widgets are drawn and clipped by the
            // panel on clippingGo.
            GameObject.Destroy(go.GetComponent<UIPanel>());
        }
        
        int extraButtonNum = 0;
        if (freeWampumBtn.activeSelf)
        {
            Vector3 pos = freeWampumBtn.transform.localPosition;
            // Takes the slot right after the last product; with 3 products, y = -475 +
            // promoBottomLocation - 453.
            pos.y = FIRST_PRODUCT_BUTTON_POS.y + promoBottomLocation - PRODUCT_BUTTON_SPACING * productsData.Count;
            freeWampumBtn.transform.localPosition = pos;
            ++extraButtonNum;
        }

        {
            Vector3 pos = backBtn.transform.localPosition;
            // extraButtonNum moves the back button one slot lower when the free-wampum button is
            // shown.
            pos.y = FIRST_PRODUCT_BUTTON_POS.y + promoBottomLocation - PRODUCT_BUTTON_SPACING * (productsData.Count + extraButtonNum);
            backBtn.transform.localPosition = pos;
        }
        
        // Resets the scroll position after the content changes.
        clippingGo.GetComponent<UIDraggablePanel>().ResetPosition();
        
        // Assigning with = replaces any earlier click handler on a collider rather than adding a
        // second one.
        ResetClickEventHandler();
    }
    
    private void ResetClippingPanelRange()
    {
        // For example, if Misc.Scale returns 0.5, scaledHeight is 2, and y and w become -1040 and
        // 1780.
        float scaledHeight = 1.0f / Misc.Scale(GameObject.FindGameObjectWithTag("NGUISceneCamera").camera);
        
        Vector4 clippingRange = DRAGGABLE_CLIPPING_RANGE;
        clippingRange.y *= scaledHeight;
        clippingRange.w *= scaledHeight;
        
        clippingGo.GetComponent<UIPanel>().clipRange = clippingRange;
    }
    
    private void ResetClickEventHandler()
    {
        BoxCollider[] bcs = clippingGo.GetComponentsInChildren<BoxCollider>();
        foreach(BoxCollider bc in bcs)
        {
            UIEventListener.Get(bc.gameObject).onClick =  this.OnClickWithObject;
        }       
    }

    public void UpdateMyWampum(string num)
    {
        HNLocalizationUtils.SetUILabelText(wampumNum, num);
        Vector3 pos = wampumNum.gameObject.transform.parent.localPosition;
        // For example, a five-character string puts the parent at x = 335 - 5 * 15 = 260.
        pos.x = MY_WAMPUM_X - num.Length * MY_WAMPUM_X_OFFSET_FOR_EACH_LETTER;
        wampumNum.gameObject.transform.parent.localPosition = pos;
    }
}
