/*
 * A commodity view for one sub type. It refreshes on commodity query messages, and a click on a
 * row with a commodity closes the view, then hands the commodity to OnClickItem.
 */
using UnityEngine;
using Mall;
using System;

public class UIExchangeBuySubTypeList : UIExchangeCommodityView
{
    public Action<CommodityItem> OnClickItem;

    private void OnEnable()
    {
        Messenger<eCommodityStatus>.AddListener("Key_ExchangeQueryCommodities", RefreshItemList);
    }

    private void OnDisable()
    {
        Messenger<eCommodityStatus>.RemoveListener("Key_ExchangeQueryCommodities", RefreshItemList);
    }

    public void OnCommodityClick(UIExchangeItemBase item)
    {
        if (item && item.CurItem != null)
        {
            Close();
            if (OnClickItem != null)
            {
                OnClickItem(item.CurItem);
            }
        }
    }
}
