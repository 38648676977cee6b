/*
 * Runs the screen where the player trades wampum for chip packs. It asks the server for the pack
 * list when none is cached and opens a details tab beneath the list. A purchase moves through a
 * small state machine: OnBuyChips records the pending pack and button, the confirm dialog sends
 * the buy message and disables input, and the success or error response clears that state. While a
 * pack is pending, leaving the scene, opening the wampum store and starting another purchase are
 * all refused.
 */
using UnityEngine;

public class CASBuyChipsScene : HNNGUIScene {
    /// <summary>
    /// Non-null from the choice of a pack until its purchase ends. These two fields are set and
    /// cleared together and gate Leave, OnGetMoreWampum and OnBuyChips.
    /// </summary>
    private GameObject attemptedPurchaseButton = null;
    private BJChipPackInfo attemptedPurchase = null;
    private CASMyDetailTab myDetailsTab;
    /// <summary>
    /// True only between the pack request in Start and the server's reply; it decides whether the
    /// reply builds pack buttons.
    /// </summary>
    private bool waitingForPacks;

    private string confirmBuyChipsText { get { return HNStrings.Get("YES"); } }
    private string cancelBuyChipsText { get { return HNStrings.Get("NO"); } }

    /// <summary>
    /// Enabling or disabling the scene does the same to the details tab, so input is blocked on
    /// both while a purchase is on the server.
    /// </summary>
    public override bool Enable {
        get { return base.Enable; }
        set {
            base.Enable = value;
            if (myDetailsTab != null) {
                myDetailsTab.Enable = value;
            }
        }
    }

    public static CASBuyChipsScene Open() {
        Object buyChipsScenePrefab = WWWResourceManager.Instance().GetNGUIPrefab("CasinoGui", "CASBuyChipsScene");
        GameObject sceneObj = (GameObject)Instantiate(buyChipsScenePrefab);
        CASBuyChipsScene scene = sceneObj.GetComponent<CASBuyChipsScene>();
        HNSceneManager.instance.PushScene(scene, HNSceneManager.SCENE_TRANSITION.BACKWARD);
        return scene;
    }

    public override void Start() {
        attemptedPurchase = null;
        attemptedPurchaseButton = null;
        // An empty or absent cached list triggers a server request. A cached list is already
        // turned into buttons by the view controller's own Start.
        if (CASUserContext.chipPacks == null || CASUserContext.chipPacks.Count == 0) {
            (viewController as CASBuyChipsSceneViewController).ShowWaitingOnServer(true);
            waitingForPacks = true;
            SocketsManager.instance.Send(new BJListChipPacksMessage());
        } else {
            (viewController as CASBuyChipsSceneViewController).ShowWaitingOnServer(false);
        }
    }

    void OnDestroy() {
        if (myDetailsTab != null) {
            Destroy(myDetailsTab.gameObject);
        }
    }

    public override void SceneWillAppear() {
        base.SceneWillAppear();
        (viewController as CASBuyChipsSceneViewController).UpdateMyInfo();
    }

    public override void SceneDidAppear() {
        base.SceneDidAppear();
        // The tab is created once, on the first appearance, and only refreshed after that. Its
        // height decides how much clip area is left for the pack list.
        if (myDetailsTab == null) {
            myDetailsTab = CASMyDetailTab.Open();
            myDetailsTab.ShowGetMoreChipsButton(false);
            myDetailsTab.Enable = true;
            myDetailsTab.OnGetMoreWampum = OnGetMoreWampum;
            Vector3 myDetailsTabNewPosition = myDetailsTab.transform.localPosition;
            myDetailsTabNewPosition.x = transform.localPosition.x;
            myDetailsTabNewPosition.y = transform.localPosition.y;
            myDetailsTab.transform.localPosition = myDetailsTabNewPosition;
            (viewController as CASBuyChipsSceneViewController).UpdateClipRect(myDetailsTab.GetViewHeight());
        }

        myDetailsTab.Refresh();
    }

    public void OnBJListChipPacksResponseMessage(BJListChipPacksResponseMessage msg) {
        CASUserContext.chipPacks = msg.Packs;
        (viewController as CASBuyChipsSceneViewController).ShowWaitingOnServer(false);
        // The packs this screen asked for get their buttons now; known ones got them when it started.
        if (waitingForPacks) {
            waitingForPacks = false;
            viewController.StartCoroutine("LoadChipPacks");
        }
    }

    public void OnBJBuyChipsSuccessResponseMessage(BJBuyChipsSuccessResponseMessage msg) {
        // Turns input back on after ConfirmBuyChipsCallback disabled it, and takes the server's
        // totals as the new balances.
        Enable = true;
        CASUserContext.chips = msg.NewChipsAmount;
        CASUserContext.wampum = msg.NewWampumAmount;
        myDetailsTab.Refresh();
        (viewController as CASBuyChipsSceneViewController).UpdateMyInfo();

        AlertDialogModule.Alert(HNStrings.Get("SUCCESS"), string.Format(HNStrings.Get("CASINO_BUY_CHIPS_SUCCESS_DIALOG_TEXT"), msg.NewChipsAmount),
            HNStrings.Get("OK"),
            string.Empty,
            delegate(string button, string text, object o) {
                (viewController as CASBuyChipsSceneViewController).ShowWaitIcon(attemptedPurchaseButton, false);
                // The pending purchase is cleared before Leave runs in the same callback, so Leave
                // does not refuse to pop the scene.
                attemptedPurchase = null;
                attemptedPurchaseButton = null;
                Leave();
            },
            this);
    }

    public void OnBJErrorMessage(BJErrorMessage msg) {
        // Errors are handled only while this scene is the current one; otherwise the message is
        // ignored.
        if (HNSceneManager.instance.currentScene != null && (HNSceneManager.instance.currentScene).GetType() == typeof(CASBuyChipsScene)) {
            Enable = true;
            if (msg.Error == BJError.BJ_PURCHASE_NOT_ENOUGH_CURRENCY && attemptedPurchase != null) {
                // Example: a 500-wampum pack with 320 in hand reports 180 lacking.
                int wampumLacked = attemptedPurchase.Wampum - CASUserContext.wampum;
                AlertForLackOfWampum(wampumLacked);
            }
            else {
                AlertDialogModule.Alert(HNStrings.Get("CASINO_BUY_ERROR_DIALOG_TITLE"), string.Format(HNStrings.Get("CASINO_BUY_ERROR_DIALOG_TEXT"), msg.Error),
                    HNStrings.Get("OK"), string.Empty,
                    delegate(string button, string text, object o) {
                        if (attemptedPurchaseButton != null) {
                            (viewController as CASBuyChipsSceneViewController).ShowWaitIcon(attemptedPurchaseButton, false);
                        }
                        attemptedPurchase = null;
                        attemptedPurchaseButton = null;
                    },
                    this);
            }
        }
    }

    public void OnBuyChips(GameObject buttonObj) {
        // Taps are ignored while another pack is awaiting confirmation or on the server.
        if (attemptedPurchase != null) {
            return;
        }

        CASBuyChipsButton scriptB = buttonObj.GetComponent<CASBuyChipsButton>();
        int wampumNeeded = scriptB.chipPackInfo.Wampum;
        // The balance is checked locally first, so an unaffordable pack goes straight to the
        // buy-wampum prompt with no server round trip.
        if (wampumNeeded > CASUserContext.wampum) {
            int wampumLacked = wampumNeeded - CASUserContext.wampum;
            AlertForLackOfWampum(wampumLacked);
        }
        else {
            attemptedPurchase = scriptB.chipPackInfo;
            attemptedPurchaseButton = buttonObj;
            string dialogText = string.Format(HNStrings.Get("CASINO_BUY_CHIPS_CONFIRM_TEXT"), attemptedPurchase.Chips, attemptedPurchase.Wampum);
            // Cancel is passed before confirm. The callback tells the two apart by comparing the
            // pressed label with confirmBuyChipsText.
            AlertDialogModule.Alert(string.Empty, dialogText,
                cancelBuyChipsText, confirmBuyChipsText,
                ConfirmBuyChipsCallback,
                this);
        }
    }

    private void ConfirmBuyChipsCallback(string buttonIdentifier, string inputText, System.Object context) {
        // The message carries only the pending pack's chip count. Any other button, including
        // cancel, drops the pending pack and button.
        if (buttonIdentifier == confirmBuyChipsText && attemptedPurchase != null && attemptedPurchaseButton != null) {
            Enable = false;
            (viewController as CASBuyChipsSceneViewController).ShowWaitIcon(attemptedPurchaseButton, true);
            BJBuyChipsMessage msg = new BJBuyChipsMessage();
            msg.Chips = attemptedPurchase.Chips;
            SocketsManager.instance.Send(msg);
        }
        else {
            attemptedPurchase = null;
            attemptedPurchaseButton = null;
        }
    }

    public void OnGetMoreWampum() {
        if (attemptedPurchase == null) {
            // Tells the store whether the player has no wampum at all.
            PurchaseScene.Open(CASUserContext.wampum == 0);
        }
    }

    public void OnBack() {
        Leave();
    }

    public void OnLeave(GameObject unused) {
        Leave();
    }

    private void Leave() {
        // Popping is refused while a purchase is pending, so the leave and back buttons do nothing
        // mid-transaction.
        if (attemptedPurchase == null) {
            HNSceneManager.instance.PopScene(this);
        }
    }

    private void AlertForLackOfWampum(int wampumLacked) {
        string cancelStr = HNStrings.Get("CANCEL");
        AlertDialogModule.Alert(HNStrings.Get("CASINO_NEED_WAMPUM_DIALOG_TITLE"), string.Format(HNStrings.Get("CASINO_NEED_WAMPUM_DIALOG_TEXT"), wampumLacked),
            HNStrings.Get("CASINO_BUY_MORE_WAMPUM"), cancelStr,
            delegate(string button, string text, object o) {
                // Any button except cancel opens the wampum store, which itself does nothing while
                // a purchase is pending.
                if (button != cancelStr) {
                    OnGetMoreWampum();
                }
            },
            this);
    }
}
