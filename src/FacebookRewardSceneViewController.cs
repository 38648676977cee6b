/*
 * Sizes a scrolling panel's clip area to the screen below a top bar, then fills it with one reward
 * container per level, stacked top to bottom. Start sets the clip range once from the root's
 * manual size and the top bar's scale. UpdateContent takes a level-to-reward map, sorts the levels
 * in ascending order and creates a container for each one. Every container is parented into the
 * drag panel and placed below the description label. Each container reports its own height, and
 * that height sets where the next container starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookRewardSceneViewController : HNViewController 
{
    [SerializeField] private NGUIUtilScalableUIRoot uiRoot;
    [SerializeField] private UISprite topBarSprite;
    [SerializeField] private FacebookRewardContainer rewardContainerPrefab;
    [SerializeField] private UIDraggablePanel contentPanel;
    [SerializeField] private UILabel descLabel;

    /// <summary>
    /// Vertical space left between one container's bottom and the next container's top, in the
    /// content panel's local units.
    /// </summary>
    readonly int gapBetweenContainers = 50;

    void Start() {
        UpdateContentPanelSize();
    }

    /// <summary>
    /// The clip rectangle spans the full root width and runs from under the top bar to 30 units
    /// above the bottom. For example, with manualHeight 960 and a top bar scaled 100 tall, the
    /// height is 830 and the center Y is -(415 + 100) = -515.
    /// </summary>
    void UpdateContentPanelSize()
    {
        // Without a UIPanel there is nothing to clip, so the method logs the error and leaves the
        // panel as it is.
        UIPanel panel = contentPanel.GetComponent<UIPanel>();
        if (panel == null) {
            HNDebug.LogError("No UIPanel found from contentPanel!", contentPanel.gameObject);
            return;
        }

        const int bottomPadding = 30;
        float panelWidth = uiRoot.manualWidth;
        // The top bar's localScale.y is used as its height in pixels.
        float panelHeight = uiRoot.manualHeight - bottomPadding - topBarSprite.transform.localScale.y;
        float panelCenterX = (uiRoot.manualWidth / 2);
        float panelCenterY = -(panelHeight / 2f + topBarSprite.transform.localScale.y);
        panel.clipRange = new Vector4(panelCenterX, panelCenterY, panelWidth, panelHeight);
    }

    /// <summary>
    /// Only levels present as keys get a container; a null or empty map logs an error and creates
    /// nothing.
    /// </summary>
    public void UpdateContent(Dictionary<int, FBInviteRewardInfo> levelToRewardInfo)
    {
        if (levelToRewardInfo == null || levelToRewardInfo.Count == 0) {
            HNDebug.LogError("No Facebook Reward information to display!");
            return;
        }
        
        // The dictionary's key order is not guaranteed, so the keys are copied and sorted to lay
        // out the lowest level first.
        List<int> sortedLevels = new List<int>(levelToRewardInfo.Keys);
        sortedLevels.Sort();
        
        // The label's rendered height is its relative size times its scale. The first container
        // starts at the label's bottom edge: a label at y -200 with relative height 2 and scale 30
        // puts the first container at -260.
        float descTotalHeight = descLabel.relativeSize.y * descLabel.transform.localScale.y;
        float startYPosition = descLabel.transform.localPosition.y - descTotalHeight;
        float yPosition = startYPosition;
        
        for (int i = 0; i < sortedLevels.Count; ++i) {
            int level = sortedLevels[i];
            FBInviteRewardInfo rewardInfo = levelToRewardInfo[level];

            FacebookRewardContainer container = 
                    Instantiate(rewardContainerPrefab) as FacebookRewardContainer;

            UIPanel panelScript = container.GetComponent<UIPanel>();
            if (panelScript) {
                Destroy(panelScript); // remove from clipping
            }
            container.gameObject.SetActive(true);
            container.gameObject.name = "FacebookRewardContainer Level: " + level;
            
            // Assigning transform.parent keeps the world transform, so the local scale is reset
            // afterwards to undo any scaling inherited from the panel.
            container.transform.parent = contentPanel.transform;
            container.transform.localScale = Vector3.one;
            
             // make calling DragScrollView work 
            UIDragPanelContents panelContents = container.gameObject.AddComponent<UIDragPanelContents>();
            // Drags on this container scroll contentPanel itself.
            panelContents.draggablePanel = contentPanel;
            
            // The container lays itself out for the given width and returns its height. This
            // height is needed before the next container's position can be computed.
            float containerHeight = container.UpdateContent(level, rewardInfo, uiRoot.manualWidth);
            
            Vector3 localPos = Vector3.zero;
            localPos.y = yPosition;
            container.transform.localPosition = localPos;
            // Each step moves down by height plus gap: a 120-tall container at -260 puts the next
            // one at -260 - (120 + 50) = -430.
            yPosition -= (containerHeight + gapBetweenContainers);
            
            
        }
        
    }
}
