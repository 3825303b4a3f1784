/*
 * Shows the goods for the selected zone and kind. A filter click stores the indices and asks
 * AuctionManager for the list, passing 50. The Key_AuctionGoodList message later names the zone
 * and kind whose list is ready. RefreshUI grows the row pool to the list size, fills and activates
 * each row, and opens the first good in the detail panel, or shows the empty label when nothing
 * came back. Bid and buyout results update or hide the matching row by guid.
 */
using System.Collections.Generic;
using UnityEngine;

public class AuctionGoodList : MonoBehaviour
{
    private List<AuctionGoodItem> itemList_ = new List<AuctionGoodItem>();

    public AuctionGoodItem templateItem;

    public UILabel noGoodLabel;

    public UITable layout;

    public UISprite highLight;

    public UIScrollView scrollView;

    private int zoneIndex_;
    private int kindIndex_;

    public void OnFilterClicked(AuctionFilterButton button)
    {
        zoneIndex_ = button.ZoneIndex;
        kindIndex_ = button.KindIndex;

        Debug.Log(string.Format("require {0},{1} good list", zoneIndex_, kindIndex_));

        AuctionManager.Instance.RequireGoodList(zoneIndex_, kindIndex_, 50);
    }

    public void SetActive(bool isActive)
    {
        base.gameObject.SetActive(isActive);

        if (noGoodLabel == null)
        {
            Debug.LogError("no good label is null");
            return;
        }

        noGoodLabel.gameObject.SetActive(!isActive);
    }

    //收到物品列表包的回复
    private void OnGoodList(int zoneType, int kindType)
    {
        // Uses the zone and kind carried by the message, not the stored indices. Any broadcaster,
        // such as the expired-good path in AuctionDetail, can trigger a reload this way.
        List<AuctionGoodData> list = AuctionManager.Instance.GetGoodList(zoneType, kindType);

        RefreshUI(list);
    }

    private void RefreshUI(List<AuctionGoodData> data)
    {
        //生成所需要数量的ITEM
        UIHelper.GenerateItem<AuctionGoodItem>(itemList_, templateItem, data.Count);

        for (int i = 0; i < data.Count; ++i)
        {
            // Rows are activated before filling, since a row's own Update hides it once its good
            // has expired.
            itemList_[i].gameObject.SetActive(true);
            itemList_[i].RefreshUI(data[i]);
        }

        // The first row is highlighted here and opened in the detail panel through the broadcast,
        // so the list and the detail stay in step.
        if (data.Count > 0)
        {
            Messenger<string>.Broadcast("Key_AuctionDetailOpenFirstGood", data[0].szGuid);
            itemList_[0].OnSelected();
            SetActive(true);
        }
        else
        {
            Messenger<string>.Broadcast("Key_AuctionDetailOpenFirstGood", null);
            //没有要显示的物品
            SetActive(false);
            // The highlight is hidden because no row is left to carry it.
            highLight.gameObject.SetActive(false);
        }

        layout.Reposition();
        scrollView.ResetPosition();
    }

    private void OnCompetePriceResult(string guid)
    {
        for (int i = 0; i < itemList_.Count; ++i)
        {
            // Only the first row with a matching guid is refreshed.
            if (itemList_[i].guid == guid)
            {
                AuctionGoodData data = AuctionManager.Instance.GetItem(guid);
                itemList_[i].RefreshUI(data);
                return;
            }
        }
    }

    private void OnOneTimePriceResult(string guid)
    {
        for (int i = 0; i < itemList_.Count; ++i)
        {
            if (itemList_[i].guid == guid)
            {
                // The row is hidden rather than removed. The table is repositioned, but the scroll
                // position is left as it is.
                itemList_[i].gameObject.SetActive(false);
                layout.Reposition();
                return;
            }
        }
    }

    private void Awake()
    {
        // Listening from Awake to OnDestroy lets list replies arrive even while this GameObject is
        // inactive.
        RegMsg();
    }

    private void OnDestroy()
    {
        UnRegMsg();
    }

    private void RegMsg()
    {
        Messenger<int, int>.AddListener("Key_AuctionGoodList", OnGoodList);
        Messenger<string>.AddListener("Key_AuctionCompeteResult", OnCompetePriceResult);
        Messenger<string>.AddListener("key_AuctionOneTimeResult", OnOneTimePriceResult);
    }

    private void UnRegMsg()
    {
        Messenger<int, int>.RemoveListener("Key_AuctionGoodList", OnGoodList);
        Messenger<string>.RemoveListener("Key_AuctionCompeteResult", OnCompetePriceResult);
        Messenger<string>.RemoveListener("key_AuctionOneTimeResult", OnOneTimePriceResult);
    }
}
