/*
 * Builds the daily surprise list. initUI hides the previous-day row unless the streak is above 1
 * and the last reward was collected; otherwise it labels that row with the previous day.
 * initItemList adds five rows 113 units apart, filled from dailySurpriseItem. When the first row
 * is a lucky draw, its animation plays two seconds after Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailySurpriseViewController : HNViewController
{
    public UIButton collectRewardButton;
    public UILabel list1DayNo;
    public GameObject list1Item;
    public GameObject itemGroupPrefab;
    public GameObject itemGroup;

    private DailySurpriseItemController luckyDrawItemController;

    private int itemHeight = 113;
    private int baseYPos = -714;
    private int itemNo = 5;

    public void Start()
    {
        initUI();
        initItemList(itemNo);

        if (luckyDrawItemController != null)
        {
            Invoke("PlayLuckDrawAnim", 2);
        }
    }

    private void initUI()
    {
        if (UserContext.instance.dailySurpriseDays <= 1 || !UserContext.instance.lastCollected)
        {
            NGUITools.SetActive(list1Item, false);
        }
        else
        {
            // The previous day's number is dailySurpriseDays - 1.
            HNLocalizationUtils.SetUILabelText(list1DayNo, (UserContext.instance.dailySurpriseDays - 1).ToString());
        }
    }

    private void initItemList(int itemNum)
    {
        int startNum = UserContext.instance.dailySurpriseDays;
        for (int i = 0; i < itemNum; i++)
        {
            GameObject instance = NGUITools.AddChild(itemGroup.gameObject, itemGroupPrefab);
            // Each row is offset from the prefab position by -714 + i * 113. Row 2 gets -488.
            instance.transform.localPosition = new Vector3(instance.transform.localPosition.x, instance.transform.localPosition.y + baseYPos + i * itemHeight, instance.transform.localPosition.z);
            DailySurpriseItemController controller = instance.GetComponent<DailySurpriseItemController>();

            HNLocalizationUtils.SetUILabelText(controller.dayNo, (startNum + i).ToString());
            // The key joins the two numbers as text, not their sum: day 3, row 1 reads "31", not
            // "4". A missing key throws, and each entry must hold at least two pairs.
            List<KeyValuePair<string, int>> item = UserContext.instance.dailySurpriseItem[startNum.ToString() + i.ToString()];
            // Three layouts. Wampum first shows a lucky draw, with an image and animation set up
            // only on row 0. daily_chips shows two images plus a count taken from the first pair's
            // value. Anything else shows two images without a count.
            if (item[0].Key == "wampum")
            {
                NGUITools.SetActive(controller.award.gameObject, false);
                NGUITools.SetActive(controller.lucyDraw.gameObject, true);

                if (i == 0)
                {
                    luckyDrawItemController = controller;
                    controller.InitImages(item[1].Key);
                }
            }
            else if (item[0].Key == "daily_chips")
            {
                NGUITools.SetActive(controller.lucyDraw.gameObject, false);

                controller.SetItemSlug(item[0].Key, item[1].Key);
                HNLocalizationUtils.SetUILabelText(controller.item1NumLabel, item[0].Value.ToString());
            }
            else
            {
                NGUITools.SetActive(controller.lucyDraw.gameObject, false);
                NGUITools.SetActive(controller.item1NumLabel.gameObject, false);

                controller.SetItemSlug(item[0].Key, item[1].Key);
            }

            // Odd rows hide oddBg, so backgrounds alternate down the list.
            if ((i % 2) == 1)
            {
                NGUITools.SetActive(controller.oddBg.gameObject, false);
            }
        }
    }

    private void PlayLuckDrawAnim()
    {
        luckyDrawItemController.ShowAnim();
    }
}
