/*
 * Shows the in-app wampum store. On start it disables input, marks the player busy and passes the
 * title flag and current balance to PurchaseSceneViewController. It then builds a product list,
 * either from a built-in table in the editor or from wProductHelper once PRODUCTS_EVENT arrives.
 * Product-helper events and UI clicks are both routed by reflection to public methods matching a
 * name, so those method names act as the contract. After loading, each product's savings is
 * computed against the first product, the list goes to the view controller and input is
 * re-enabled. Purchase results write the new wampum total locally, and platform subclasses
 * override the readiness, filtering and price hooks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class PurchaseScene : HNNGUIScene
{
    /// <summary>
    /// Holds the GameObject of the single live instance; Open destroys the previous one before
    /// creating another.
    /// </summary>
    public static GameObject go = null;
    
    /// <summary>
    /// Set by Open before the scene is pushed, so it is already in place when Start runs initData;
    /// when true, the view controller switches the title text.
    /// </summary>
    public bool initWithOutOfWampum = false;
    
    /// <summary>
    /// Each entry has the keys index, wid, wampumNum and dollarNum, and every entry after the first
    /// also gets extraFree once CalculateSavingRate runs.
    /// </summary>
    protected List<Hashtable> products = new List<Hashtable>();
    
    /// <summary>
    /// Guards GetWampumProductsSucceeded, which can be reached both directly from initData and
    /// through the products event, so the buttons are built at most once.
    /// </summary>
    protected bool addedWampumButtons = false;
    
    #region Fake Products
    
    // for test only
    private static ArrayList fakeProducts;
    /// <summary>
    /// Evaluated once per run; because it is static, the listener added in initData and the one
    /// removed in OnDestroy always follow the same branch.
    /// </summary>
    private static bool useFakeProducts = Application.isEditor;
    
    private static void PopulateFakeProducts()
    {
        // The table is built at most once and shared by every instance.
        if (fakeProducts != null)
            return;

        fakeProducts = new ArrayList()
        {
            new Hashtable{{"index", 1}, {"wid", "0"}, {"wampumNum", 50}, {"dollarNum", "$30.00f"}},
            new Hashtable{{"index", 2}, {"wid", "1"}, {"wampumNum", 100}, {"dollarNum", "$68.00f"}},
            new Hashtable{{"index", 3}, {"wid", "2"}, {"wampumNum", 600}, {"dollarNum", "$128.00f"}},
            new Hashtable{{"index", 4}, {"wid", "3"}, {"wampumNum", 1300}, {"dollarNum", "$198.00f"}},
            new Hashtable{{"index", 5}, {"wid", "4"}, {"wampumNum", 2500}, {"dollarNum", "$328.00f"}},
            new Hashtable{{"index", 6}, {"wid", "5"}, {"wampumNum", 5000}, {"dollarNum", "$648.00f"}},
            new Hashtable{{"index", 7}, {"wid", "6"}, {"wampumNum", 12500}, {"dollarNum", "$1148.00f"}},
        };
    }
    #endregion
    
    #region App controller callbacks
    /// <summary>
    /// Input stays disabled until the product list loads or fails to load; the busy mark is undone
    /// in OnDestroy.
    /// </summary>
    public override void Start()
    {
        Enable = false;

        HNPlayerStateManager.MarkBusy();
        
        initData();
    }

    public void initData()
    {
        if (UserContext.isFirstTimeOutOfWampum)
        {
            LogSystem.LogTutorialStage(
                LogSystem.TUTORIAL_STAGE.TUTORIAL_COMMON_STAGE,
                LogSystem.TUTORIAL_SUBSTAGE.TUTORIAL_COMMON_SUBSTAGE_TEN_FREE_WAMUM_SHOW,
                LogSystem.TUTORIAL_ACTION.TUTORIAL_COMMON_ACTION_SHOW_EVENT,
                LogSystem.TUTORIAL_CLICK_TYPE.TUTORIAL_CLICK_TYPE_PURCHASE_SHOW);
        }

        // The view controller reads outOfWampum through Convert.ToBoolean and myWampum through
        // ToString.
        Hashtable param = new Hashtable();
        param["outOfWampum"] = initWithOutOfWampum;
        param["myWampum"] = Misc.NumberToMoneyFormat(((TPlayer)UserContext.instance.me).Wampum);

        viewController.LoadData(param);
        
        if (useFakeProducts)
        {
            PopulateFakeProducts();
        }
        else
        {
            // The listener is added before InitProductsData is requested below, so a reply to that
            // request has a handler to reach.
            Messenger.AddListener<string, string>(MessengerEventType.PRODUCTS_EVENT, HandleProductsEvent);
        }
        
        // get the products now or wait until we tell GoogleIAB to initialize
        if (useFakeProducts || ProductsDataIsReady())
        {
            // in the case of Google IAB, this will only be called after an initialization attempt, 
            // to bypass the IAB initialization delay when using the store
            GetWampumProductsSucceeded(null);
        }
        else
        {
            // The helper answers later through PRODUCTS_EVENT, whose method name decides which
            // handler runs.
            AppController.instance.wProductHelper.InitProductsData();
        }
        
        // Requires the attached view controller to be a PurchaseSceneViewController with backBtn
        // assigned.
        backButton = (viewController as PurchaseSceneViewController).backBtn.transform;
    }

    public void OnDestroy()
    {
        if(!useFakeProducts)
        {
            // Mirrors the subscription made in initData.
            Messenger.RemoveListener<string, string>(MessengerEventType.PRODUCTS_EVENT, HandleProductsEvent);
        }
        
        HNPlayerStateManager.UnmarkBusy();
        
        // Releases the atlas materials and textures used by this screen.
        GameUtils.ForceUnloadResource(typeof(Material), new string[] {"PurchaseAtlas"});
        GameUtils.ForceUnloadResource(typeof(Texture), new string[] {"PurchaseAtlas", "Wampum-top-bg"});
    }


    // sub classes can override with platform-specific behaviour
    protected virtual bool ProductsDataIsReady()
    {
        // The base version reports ready, so initData builds the list at once without waiting for
        // the event.
        return true;
    }
    
    // sub classes can override with platform-specific behaviour
    protected virtual bool IsValidProduct(string wid)
    {
        // The base version keeps every store product.
        return true;
    }
    
    protected virtual string GetPriceInStore(string wid)
    {
        // CalculateSavingRate parses whatever string is returned here as the product's price.
        return string.Empty;
    }
    
    #endregion
    
    #region web services' callbacks
    
    /// <summary>
    /// Handles the products event.
    /// </summary>
    /// <param name="methodName">Method name.</param>
    /// <param name="param">Parameter.</param>
    public void HandleProductsEvent(string methodName, string param)
    {
        HNDebug.Log("======HandleProductsEvent====" + methodName);
        
        // Looks up a public method on the runtime type, so subclass handlers can also answer;
        // unknown names are ignored. The string param is passed as the single argument, which fits
        // the object-typed handlers below.
        MethodInfo method = GetType().GetMethod(methodName);
        if (method != null)
        {
            method.Invoke(this, new object[] { param });
        }
    }

    /// <summary>
    /// Gets the wampum products failed.
    /// </summary>
    /// <param name='errDesc'>
    /// Error desc.
    /// </param>
    public void GetWampumProductsFailed(object errDesc)
    {
        HNDebug.Log("===GetWampumProductsFailed===");
        
        // restore the button
        Enable = true;
        
        // errDesc must be non-null, since ToString is called on it.
        AlertDialogModule.Alert(string.Empty, errDesc.ToString(), HNStrings.Get(HNString.COMMON_OK));
    }

    /// <summary>
    /// Gets the wampum products succeeded.
    /// </summary>
    /// <param name='dummy'>
    /// Dummy.
    /// </param>
    public void GetWampumProductsSucceeded(object dummy)
    {
        HNDebug.Log("===GetWampumProductsSucceeded===");

        if (addedWampumButtons)
        {
            return;
        }
        
        // Set before building, so any later call returns early.
        addedWampumButtons = true;
        
        int i = 0;

        // The fake entries are added as the same Hashtable objects held in the static table, so
        // extraFree written by CalculateSavingRate is stored in that shared table as well.
        if (useFakeProducts)
        {
            foreach (Hashtable product in fakeProducts)
            {
                products.Add(product);
            }
        }
        else
        {
        //do this to filter out what we don't want from the products list
        foreach (TWampum wampum in AppController.instance.wProductHelper.WProductsList)
        {

            // Skipped products don't use up an index, so indexes run 1 to n over the kept products
            // only.
            if (!IsValidProduct(wampum.Wid)) continue;

                Hashtable product = new Hashtable();
                product["index"] = ++i;    // increment index here..
                product["wid"] = wampum.Wid;
                product["wampumNum"] = wampum.Quantity;  // use the quantity from the store
                product["dollarNum"] = GetPriceInStore(wampum.Wid);

                products.Add(product);
            }
        }

        // Must run before LoadProductsData so each button's data already holds extraFree.
        CalculateSavingRate();
        
        // ok, now load it. 
        (viewController as PurchaseSceneViewController).LoadProductsData(products);
        
        Enable = true;
    }
    
    /// <summary>
    /// Compares each product's price with the first product's price per wampum. rate is dollars per
    /// wampum of the first product, itemRate is how many wampum the item's price would buy at that
    /// rate, and extraFree is the fraction gained. For example, 100 wampum for 10.00 gives a rate
    /// of 0.1; an item of 1000 wampum for 80.00 gives itemRate 800 and extraFree 1000 / 800 - 1 =
    /// 0.25. The first product never gets extraFree.
    /// </summary>
    private void CalculateSavingRate()
    {
        // leave it alone if we don't have any data
        if (products == null || products.Count == 0)
            return;
        
        // An exception from the casts or the price parsing sends every later product to zero
        // savings and logs all the price strings instead.
        try
        {
            // re calculate the saving rate
            int    baseWampum = (int)products[0]["wampumNum"];
            float  basePrice = Misc.PriceStringToNumber(products[0]["dollarNum"].ToString());
            float  rate = basePrice / baseWampum;    // base price in dollars/wampum
            
            for (int i = 1; i < products.Count; i++)
            {
                float  itemRate = Misc.PriceStringToNumber(products[i]["dollarNum"].ToString()) / rate;
                int    wampum = (int)products[i]["wampumNum"];
                products[i]["extraFree"] = wampum / itemRate - 1.0f;
            }
        } catch {
            // if something goes wrong.. we are going to assume that the main problem is that we're missing the dollar sign 
            // and just not print the savings
            string priceInfo = products[0]["dollarNum"].ToString();
            
            for (int i = 1; i < products.Count; i++)
            {
                // Set to zero even for items computed before the exception, so no product shows a
                // partial saving.
                products[i]["extraFree"] = 0f;
                object Dollars = products[i]["dollarNum"] ;
                if (null != Dollars)
                {
                    priceInfo += ( Dollars.ToString() + "; " );
                }
            };
            
            // The first price is followed directly by the second with no separator; each later
            // price is followed by "; ".
            LogSystem.LogParseProductPriceInfo(false, priceInfo);
        }
    }
    
    /// <summary>
    /// Reached by name through HandleProductsEvent; wampum is the new total, converted with
    /// Convert.ToInt32 and stored in place of the old value rather than added to it.
    /// </summary>
    public virtual void PurchaseSucceeded(object wampum)
    {
        Enable = true;
        
        // update it locally
        UpdateWampum(wampum);
    }
    
    public void PurchaseFailed(object errDesc)
    {
        Enable = true;
        // A null or empty message only re-enables input and shows no dialog.
        if (!string.IsNullOrEmpty((string)errDesc))
            AlertDialogModule.Alert(HNStrings.Get("INAPP_PURCHASE_ERROR_TITLE"), errDesc.ToString(), HNStrings.Get(HNString.COMMON_CLOSE));
    }

    /// <summary>
    /// Re-enables input while the purchase is reported as pending.
    /// </summary>
    public virtual void PurchaseWaiting(object dummy)
    {
        Enable = true;
    }
    
    // update myself wampum
    protected void UpdateWampum(object wampum)
    {
        ((TPlayer)UserContext.instance.me).Wampum = Convert.ToInt32(wampum);
        (viewController as PurchaseSceneViewController).UpdateMyWampum(Misc.NumberToMoneyFormat(((TPlayer)UserContext.instance.me).Wampum));
                                     
        UserContext.instance.needsUpdate = true;
        
        // Reports the player's level and new wampum total as one purchase event string.
        Kochava.FireEvent("purchase", ((TPlayer)UserContext.instance.me).Level + " > " + ((TPlayer)UserContext.instance.me).Wampum);
    }
    
    #endregion
    
    #region control event handler
    // sender should have a tag with the the event name(method name) + "-" + parameter..
    public override void HandleUIEventWithObject(string eventName, GameObject sender)
    {
        // For example, "Product-3" gives the parameter "3" and the event "Product", which calls
        // OnProduct("3"). A name with no dash, such as "Back", is used whole for both parts. With
        // more than one dash, only the first and last pieces are used.
        string parameter = eventName.Split('-').Last();
        eventName = eventName.Split('-').First();

        // Only public methods named "On" + event name are found, and each is invoked with one
        // argument, or with none when the handler takes no parameters, such as OnBack.
        MethodInfo method = GetType().GetMethod("On" + eventName);
        object[] args = new object[] {parameter};
        
        if (method != null)
        {
            method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
        }
    }
    
    /// <summary>
    /// The base version only logs the tutorial buy click while the first out-of-wampum flag is set.
    /// </summary>
    public virtual void OnProduct(object wid)
    {
        if (UserContext.isFirstTimeOutOfWampum)
        {    
            LogSystem.LogTutorialStage(
                LogSystem.TUTORIAL_STAGE.TUTORIAL_COMMON_STAGE,
                LogSystem.TUTORIAL_SUBSTAGE.TUTORIAL_COMMON_SUBSTAGE_TEN_FREE_WAMUM_SHOW,
                LogSystem.TUTORIAL_ACTION.TUTORIAL_COMMON_ACTION_SHOW_EVENT,
                LogSystem.TUTORIAL_CLICK_TYPE.TUTORIAL_CLICK_TYPE_PURCHASE_BUY);
        }
    }
    
    /// <summary>
    /// Closes the scene. Clearing isFirstTimeOutOfWampum here means the tutorial show, buy and
    /// cancel events are logged only until the first close.
    /// </summary>
    public virtual void OnWait(object dummy)
    {
        Enable = false;
        
        HNSceneManager.instance.PopScene(this);
        
        if (UserContext.isFirstTimeOutOfWampum)
        {    
            UserContext.isFirstTimeOutOfWampum = false;
            
            LogSystem.LogTutorialStage(
                LogSystem.TUTORIAL_STAGE.TUTORIAL_COMMON_STAGE,
                LogSystem.TUTORIAL_SUBSTAGE.TUTORIAL_COMMON_SUBSTAGE_TEN_FREE_WAMUM_SHOW,
                LogSystem.TUTORIAL_ACTION.TUTORIAL_COMMON_ACTION_SHOW_EVENT,
                LogSystem.TUTORIAL_CLICK_TYPE.TUTORIAL_CLICK_TYPE_PURCHASE_CANCEL);
        }
    }
    
    public virtual void OnBack()
    {
        // Takes no parameter, so HandleUIEventWithObject invokes it with null arguments.
        OnWait(null);
    }
    
    public void OnSocial(object dummy)
    {
        InviteMenuPage.Open();
    }
    
    public virtual void OnGetFree(object dummy)
    {
        // Opens the offer wall keyed by the player's id as a string.
        HNTapjoyController.instance.ShowOffers(((TPlayer)UserContext.instance.me).Id.ToString());
    }
    
    #endregion
    
    #region static methods
    
    public static void Open(bool initWithOutOfWampum)
    {
        // Keeps at most one store instance alive.
        if (go != null)
            GameObject.Destroy(go);
        
        PurchaseScene scene = null;
        go = UnityEngine.Object.Instantiate(Resources.Load("NGUI/PurchaseScene")) as GameObject;
        // Only the Google IAB subclass is ever attached; when that setting is off, no scene
        // component is added and Open returns before pushing anything.
        if (Settings.enableGoogleIAB)
            scene = go.AddComponent<GoogleIABScene>();
        if (scene == null)
            return;
        
        // Set before PushScene so Start sees it.
        scene.initWithOutOfWampum = initWithOutOfWampum;

        HNSceneManager.instance.PushScene(scene, HNSceneManager.SCENE_TRANSITION.FADE);
    }
    
    #endregion
}
