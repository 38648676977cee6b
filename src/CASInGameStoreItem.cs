/*
 * Shows one in-game store entry and handles its selection. Assigning ItemSlug pulls merged item
 * info from the items manager, fills the labels and starts an icon download. Select and DeSelect
 * resize the background and collider and move the single static buy-button container under this
 * entry or back out. Because the container has one parent, at most one entry hosts the buttons at
 * a time. A ping-pong scale tween can highlight the price label.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This script is responible for general init and selection functionalities on an item on the in-game store.
/// </summary>
public class CASInGameStoreItem : MonoBehaviour
{
    public CASInGameStoreItemInfo itemInfo { get; private set; }

    public UILabel nameLabel;
    public UILabel priceLabel;
    public UILabel timeLabel;
    public UISprite backgroundSprite;
    public UITexture iconTexture;
    public Transform buttonsParent;
    public UIDragPanelContents dragPanelContents;

    public BoxCollider collider;

    /// <summary>
    /// Shared by every entry; Select logs an error and leaves the buttons alone while this is null.
    /// </summary>
    public static CASBuyItemButtonContainer ButtonsContainer;

    private string itemSlug;
    public string ItemSlug
    {
        get
        {
            return itemSlug;
        }
        set
        {
            // Reassigning the same slug does nothing, so labels and icon load once per distinct
            // slug.
            if (ItemSlug != value)
            {
                itemSlug = value;
                // GetItemInfo returns placeholder info for unknown slugs, so the labels still get
                // values.
                itemInfo = CASInGameStoreItemsManager.instance.GetItemInfo(value);
                HNLocalizationUtils.SetUILabelText(nameLabel, itemInfo.name);
                HNLocalizationUtils.SetUILabelText(timeLabel, SecondsToMinutesText(itemInfo.duration));
                HNLocalizationUtils.SetUILabelText(priceLabel, itemInfo.price.ToString());
                StartCoroutine(LoadTexture(itemInfo.iconName));
            }
        }
    }

    /// <summary>
    /// Background sizes for collapsed and expanded entries; the expanded one is 55 units taller.
    /// </summary>
    private static readonly Vector3 normalScale = new Vector3(284, 110, 0);
    private static readonly Vector3 expandedScale = new Vector3(284, 165, 0);

    void Start()
    {
        UpdateColliderSize(normalScale);
    }

    private bool selected;
    public bool Selected
    {
        get 
        {
            return selected;
        }
    }

    public void Select(bool withAnimation)
    {
        selected = true;
        backgroundSprite.transform.localScale = expandedScale;

        if (ButtonsContainer == null)
        {
            CASDebug.LogError("No buttons available for in-game store item!");
            return;
        }
            
        // Reparents the container and resets its local transform so the buttons sit at
        // buttonsParent's origin with unit scale.
        ButtonsContainer.transform.parent = buttonsParent;
        ButtonsContainer.transform.localPosition = Vector3.zero;
        ButtonsContainer.transform.localRotation = Quaternion.identity;
        ButtonsContainer.transform.localScale = Vector3.one;

        ButtonsContainer.container.SetActive(true);
        // This assignment refreshes both buttons against this entry's price.
        ButtonsContainer.currentSelectedItem = this;
        
        UpdateColliderSize(expandedScale);
    }

    public void DeSelect(bool withAnimation)
    {
        selected = false;
        backgroundSprite.transform.localScale = normalScale;
        CancelHighlightPriceLabel();

        // Only acts if the container still hangs under this entry, so deselecting an entry after
        // another entry took the buttons doesn't hide them.
        if (ButtonsContainer != null && ButtonsContainer.transform.parent == buttonsParent)
        {
            ButtonsContainer.transform.parent = transform.parent;
            ButtonsContainer.container.SetActive(false);
            ButtonsContainer.currentSelectedItem = null;
        }
        
        UpdateColliderSize(normalScale);
    }

    /// <summary>
    /// The collider is 20 units taller than the given size and centred at (x/2, -y/2), so it
    /// extends right and down from the origin. For example, normal 284x110 gives size (284, 130, 0)
    /// and centre (142, -55, 0).
    /// </summary>
    private void UpdateColliderSize(Vector3 scale)
    {
        Vector3 colliderSize = scale;
        colliderSize.y += 20;
        collider.size = colliderSize;
        
        Vector3 colliderCenter = new Vector3(scale.x / 2.0f, -scale.y / 2.0f, 0);
        collider.center = colliderCenter;
    }

    void OnDestroy()
    {
        // Unity destroys children with their parent, so the shared container is moved out first if
        // this entry holds it.
        if (ButtonsContainer != null && ButtonsContainer.transform.parent == buttonsParent)
        {
            ButtonsContainer.transform.parent = transform.parent;
            ButtonsContainer.container.SetActive(false);
        }
    }

    /// <summary>
    /// Truncates to whole minutes, so 90 gives "1" and 59 gives "0".
    /// </summary>
    private string SecondsToMinutesText(int secs)
    {
        return (secs / 60).ToString();
    }

    private IEnumerator LoadTexture(string iconName)
    {
        string filePath = FileLoader.LocalResourceUrl("Casino/StoreItems/", iconName);
        WWW www = new WWW(filePath);
        yield return www;
        if (www.error == null)
        {
            iconTexture.mainTexture = www.texture;
        }
        else
        {
            CASDebug.LogError("Failed to load item icon: " + iconName + ". Error: " + www.error);
        }
    }

    private TweenScale priceLabelScaleScript;
    public void HighlightPriceLabel()
    {
        Vector3 curScale = priceLabel.transform.localScale;
        // Scales the label up by 20% over 0.75 seconds and ping-pongs between the two scales until
        // cancelled.
        priceLabelScaleScript = TweenScale.Begin(priceLabel.gameObject, 0.75f, curScale * 1.2f);
        priceLabelScaleScript.style = UITweener.Style.PingPong;
        priceLabelScaleScript.delay = 0;
        priceLabelScaleScript.enabled = true;
    }

    public void CancelHighlightPriceLabel()
    {
        if (priceLabelScaleScript == null)
        {
            return;
        }
        
        priceLabelScaleScript.enabled = false;
        // Restores the tween's start scale so the label doesn't stay stuck mid-tween.
        priceLabel.transform.localScale = priceLabelScaleScript.from;
        priceLabelScaleScript = null;
    }

    public void SetDraggablePanel(UIDraggablePanel panel)
    {
        dragPanelContents.draggablePanel = panel;
    }

    private Vector3 iconTexturePosition;
}
