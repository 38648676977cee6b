/*
 * Lays out one row per friend below a hidden template row inside a clipping panel, then sets the
 * panel's clip area once. LoadData clones the template for each Hashtable and fills its UserName,
 * FacebookName and LevelReward labels. It stacks the rows downward by their measured height plus a
 * fixed gap. On the first Update, InitScrollRange sizes the clip region from the title's position
 * and scale and from the UI root's manual height.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FBToShitlistSceneViewController : HNViewController
{
    public UILabel nameLabel;
    public Transform FBToShitlistItemExample;
    public UIPanel clippingPanel;
    public NGUIUtilScalableUIRoot scalableUIRoot;
    public Transform titleDescription;
    public UIPanel mainPanel;
    public bool scrollRangeInited = false;

    private const float SPACE_BETWEEN_TEXT_AND_TIME = 3.0f;
    private const float SPACE_BETWEEN_FRIEND_ITEMS = 3.0f;

    private List<Transform> FBToShitlistItems = new List<Transform>();

    public void Start ()
    {
        NGUITools.SetActive(FBToShitlistItemExample.gameObject, false);
    }

    public void Update()
    {
        if (!scrollRangeInited)
        {
            InitScrollRange();
        }
    }

    public override void LoadData(System.Collections.Hashtable data)
    {
        ArrayList friendItems = data["FBToShitlistFriends"] as ArrayList;
        float currentItemOffset = 0f;
        Vector3 itemPosition = FBToShitlistItemExample.localPosition;
        
        foreach ( Hashtable friendItem in friendItems ) {
            GameObject old = NGUITools.AddChild(clippingPanel.gameObject, FBToShitlistItemExample.gameObject);
            // Removing the clone's own UIPanel leaves its widgets under the clipping panel.
            UnityEngine.Object.Destroy(old.GetComponent<UIPanel>());
            old.name = "FBToShitlistItem";
            FBToShitlistItems.Add(old.transform);
            NGUITools.SetActive(old, true);
            
            float actualItemHeight = UpdateItemLayoutAndCollider(old.transform, friendItem["UserName"].ToString(), friendItem["FacebookName"].ToString(), friendItem["LevelReward"].ToString());
            // The offset grows before the row is placed, so even the first row sits below the
            // template. With rows 20 high, they land 23 and then 46 units under it.
            currentItemOffset += actualItemHeight + SPACE_BETWEEN_FRIEND_ITEMS;
            
            old.transform.localPosition = (itemPosition - new Vector3(0, currentItemOffset, 0));
        }
        AddUIEventListeners();
    }
    
    private float UpdateItemLayoutAndCollider(Transform item, string UserName, string FacebookName, string LevelReward)
    {
        Transform UserNameTransform = item.Find("UserName");
        UILabel UserNameLabel = UserNameTransform.GetComponent<UILabel>();
        HNLocalizationUtils.SetUILabelText(UserNameLabel, UserName);

        Transform FacebookNameTransform = item.Find("FacebookName");
        UILabel FacebookNameLabel = FacebookNameTransform.GetComponent<UILabel>();
        HNLocalizationUtils.SetUILabelText(FacebookNameLabel, FacebookName);

        Transform LevelRewardTransform = item.Find("LevelReward");
        UILabel LevelRewardLabel = LevelRewardTransform.GetComponent<UILabel>();
        HNLocalizationUtils.SetUILabelText(LevelRewardLabel, LevelReward);

        // Row height is taken as three times the text height of the user name label.
        return GameUtils.GetTextSize(UserNameLabel).y * 3.0f;
    }

    private void InitScrollRange()
    {
        // Setting the flag first means Update runs this only once. Setting the public flag back to
        // false recomputes the range.
        scrollRangeInited = true;
        float topRange = titleDescription.localPosition.y - titleDescription.localScale.y * 8.0f;
        // For example, title y 300, scale y 20 and manual height 640 give a top of 140 and a
        // height of 380. The clip is then centred at y -50 and spans 140 down to -240.
        float containerHeight = scalableUIRoot.manualHeight - titleDescription.localScale.y * 13.0f;
        clippingPanel.clipRange = new Vector4(
            clippingPanel.clipRange.x,
            topRange - containerHeight / 2.0f,
            clippingPanel.clipRange.z,
            containerHeight
            );
    }
}
