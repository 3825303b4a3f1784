/*
 * Shows a page of commodities with one highlighted row, a buy button and, for valuable goods, a
 * counter-offer button. While enabled it listens through Messenger for query results, favourite
 * operations and buy results. It also raises its panel's sorting order above the trading window. A
 * query result replaces the list and selects the first row. A successful purchase sends the query
 * again. Counter-offer closes the trading window and opens a reply interaction addressed to the
 * seller.
 */
using UnityEngine;
using Mall;

public class UIExchangeBuyCommonList : UIExchangeCommodityView
{
    public UISprite mPriceSortArrow;
    public UIButton mBuyBtn;
    public UIButton mCounterOfferBtn;
    public GameObject mCurSelObj;

    /// <summary>
    /// Null when no row is selected. ClearSelData resets it together with the marker and both
    /// buttons.
    /// </summary>
    private UIExchangeItemBase mCurSelItem;

    private void OnEnable()
    {
        // Each listener added here is removed in OnDisable with the same handler, so repeated
        // enable and disable cycles do not stack handlers.
        Messenger<eCommodityStatus>.AddListener("Key_ExchangeQuerySelfFavorite", RefreshItemList);
        Messenger<eCommodityStatus>.AddListener("Key_ExchangeQueryCommodities", RefreshItemList);
        Messenger<eCommodityStatus>.AddListener("Key_ExchangeQueryCommodity", RefreshItem);
        Messenger<int>.AddListener("Key_ExchangeFavoriteOperation", OnFavoriteOperation);
        Messenger<bool, int>.AddListener("Key_ExchangeBuyCommodity", OnBuyBack);
        UIPanel panel = mPropGrid.GetComponentInParent<UIPanel>();
        if (panel)
        {
            UIBase info = UIManager.Instance.GetUIByName("UITrading");
            if (info)
            {
                // Two above the trading window's start order, so this grid draws over that window.
                panel.sortingOrder = info.GetInfo().mUIDetailInfo.mStartOrder + 2;
            }
        }
    }

    private void OnDisable()
    {
        Messenger<eCommodityStatus>.RemoveListener("Key_ExchangeQuerySelfFavorite", RefreshItemList);
        Messenger<eCommodityStatus>.RemoveListener("Key_ExchangeQueryCommodities", RefreshItemList);
        Messenger<eCommodityStatus>.RemoveListener("Key_ExchangeQueryCommodity", RefreshItem);
        Messenger<int>.RemoveListener("Key_ExchangeFavoriteOperation", OnFavoriteOperation);
        Messenger<bool, int>.RemoveListener("Key_ExchangeBuyCommodity", OnBuyBack);
    }

    public override void Open(params object[] data)
    {
        // The selection is cleared before base.Open, so the buttons of an old row are hidden while
        // the new list is loading.
        ClearSelData();

        // A y scale of 1 shows the arrow as-is for UpperPrice, and -1 flips it for LowerPrice.
        mPriceSortArrow.transform.localScale = new Vector3(1, mCurPriceSort == ExchangeManager.SortOption.UpperPrice ? 1 : -1, 1);
        base.Open(data);

        // The sort control is hidden for the Attention list and shown for every other type.
        if (mCurType == eExchangeBuyType.Attention)
        {
            mPriceSortArrow.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            mPriceSortArrow.transform.parent.gameObject.SetActive(true);
        }
    }

    public void SetPriceSort()
    {
        // Rate-limited by OperateCD under its own key. When it refuses, the player gets a tip and
        // the sort order stays unchanged.
        if (OperateCD.Operate("exchangebuycommonlist", 2000))
        {
            if (mCurPriceSort == ExchangeManager.SortOption.UpperPrice)
            {
                mCurPriceSort = ExchangeManager.SortOption.LowerPrice;
            }
            else
            {
                mCurPriceSort = ExchangeManager.SortOption.UpperPrice;
            }
            mPriceSortArrow.transform.localScale = new Vector3(1, mCurPriceSort == ExchangeManager.SortOption.UpperPrice ? 1 : -1, 1);
            ProSend(true);
        }
        else
        {
            UIManager.Instance.PushScreenTip("您操作過於頻繁，請稍後再試");
        }
    }

    protected override void RefreshItemList(eCommodityStatus status)
    {
        // Results tagged with another status are ignored.
        if (status == mCurStatus)
        {
            ExchangeQueryCommoditiesData queryData = Singleton<ExchangeMgr>.Instance.CurQueryCommoditiesData;
            // The list is replaced only when IsThisTimeQuery accepts the data. The scroll view
            // resets in either case.
            if (IsThisTimeQuery(queryData))
            {
                ClearSelData();
                SetCommodities(queryData.mCommodities);
                SetPageInfo(queryData.mCurPage, queryData.mCurMaxPage);
                if (mCurCommodities.Count > 0)
                {
                    // The first grid child is treated as the first commodity's row and becomes the
                    // selection.
                    SelectItem(mPropGrid.transform.GetChild(0).GetComponent<UIExchangeItemBase>());
                }
            }
            if (mItemScrollView != null)
            {
                mItemScrollView.ResetPosition();
            }
        }
    }

    private void RefreshItem(eCommodityStatus status)
    {
        if (status == mCurStatus)
        {
            ExchangeQueryCommoditiesData queryData = Singleton<ExchangeMgr>.Instance.CurQueryCommoditiesData;
            ClearSelData();
            SetCommodities(queryData.mCommodities);
            SetPageInfo(queryData.mCurPage, queryData.mCurMaxPage);
        }
    }

    private void ClearSelData()
    {
        mCurSelObj.SetActive(false);
        mCurSelItem = null;
        mBuyBtn.gameObject.SetActive(false);
        mCounterOfferBtn.gameObject.SetActive(false);
    }

    private void OnBuyBack(bool succ, int id)
    {
        if (succ)
        {
            ProSend(false);
        }
    }

    public void OnItemClick(UIExchangeItemBase item)
    {
        // When ShowTips returns true, the click is handled there and the selection stays
        // unchanged.
        if (!ShowTips(item))
        {
            SelectItem(item);
        }
    }

    private void SelectItem(UIExchangeItemBase item)
    {
        mCurSelObj.transform.localPosition = item.transform.localPosition;
        mCurSelObj.SetActive(true);
        mCurSelItem = item;
        // The counter-offer button appears only when the manager counts the commodity as valuable.
        if (Singleton<ExchangeMgr>.Instance.IsValuableCommodity(mCurSelItem.CurItem))
        {
            mCounterOfferBtn.gameObject.SetActive(true);
        }
        else
        {
            mCounterOfferBtn.gameObject.SetActive(false);
        }
        mBuyBtn.gameObject.SetActive(true);
    }

    public void BuyBtnClick(UIExchangeItemBase item)
    {
        Messenger<CommodityItem>.Broadcast("Key_ExchangeCallBuyTips", item.CurItem);
    }

    public void CounterOfferBtnClick()
    {
        // Needs a selected row with a seller name. The name is compared with the player's own name
        // to block counter-offers to oneself.
        if (mCurSelItem && mCurSelItem.CurItem != null && !string.IsNullOrEmpty(mCurSelItem.CurItem.Seller))
        {
            if (mCurSelItem.CurItem.Seller.Equals(Player.me.GetNpc().name))
            {
                UIManager.Instance.PushScreenTip("不能與自己還價！");
                return;
            }

            // The trading window closes first. The contact data comes from the seller fields of
            // the commodity, with online set to 1.
            UIManager.Instance.CloseUI("UITrading", true);
            RelationContactData data = new RelationContactData();
            data.abLevel = mCurSelItem.CurItem.SellerAbLvl;
            data.faction = mCurSelItem.CurItem.SellerFaction;
            data.level = mCurSelItem.CurItem.SellerLevel;
            data.name = mCurSelItem.CurItem.Seller;
            data.online = 1;
            InteractBtnManager.Instance.DoBtnEvent(eInteractBtnType.ReplyBtn, data);
        }
    }
}
