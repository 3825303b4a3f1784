/*
 * Shared base for exchange sub-panels, plus the paged commodity list built on it.
 * UIExchangeSubBase shows and hides a panel together with its waiting indicator.
 * UIExchangeCommodityView turns Open(type, sub id, optional commodity type) into a query through
 * the ExchangeMgr singleton and shows the waiting indicator. RefreshItemList accepts the result
 * only when its status and query keys match the current request, then SetCommodities fills the
 * grid and SetPageInfo updates the pager. Page buttons change mCurPage and query again. Favorite
 * results either redraw one cell or rework the favorite list and its paging.
 */
using UnityEngine;
using Mall;
using System.Collections.Generic;

public class UIExchangeSubBase:MonoBehaviour
{
    public GameObject mWaitObj;
    /// <summary>
    /// The base ignores data and only activates the object when it is inactive.
    /// </summary>
    public virtual void Open(params object[] data)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public virtual void Close()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }

        // Also hides the waiting indicator, so a closed panel never leaves it showing.
        CloseWait();
    }

    public virtual void CloseWait()
    {
        if (mWaitObj != null && mWaitObj.activeSelf)
        {
            mWaitObj.SetActive(false);
        }
    }
    // 设置按钮属性
    protected void SetBtnEnable(UIButton btn, bool isEnable)
    {
        // Setting duration to zero makes the enabled-state color switch at once, and 0.2 is then
        // restored for later transitions.
        btn.duration = 0f;
        btn.isEnabled = isEnable;
        btn.duration = 0.2f;
    }

    public bool ShowTips(UIExchangeItemBase item)
    {
        // Moves the last touch point into the quality background's local space and treats the
        // widget as centered on its pivot. For a width of 80, a touch counts when local x is
        // within ±40 (integer half-size). Returns true only when tips were opened.
        Vector3 localpos = item.mProp.mQltBg.transform.worldToLocalMatrix.MultiplyPoint3x4(UICamera.lastWorldPosition);
        if (Mathf.Abs(localpos.x) <= item.mProp.mQltBg.width / 2 && Mathf.Abs(localpos.y) <= item.mProp.mQltBg.height / 2)
        {
            if (item.CurItem.CommodityType == eCommodityType.PropItem)
            {
                UIManager.Instance.ShowTips(item.CurItem.PropItem);
            }
            else
            {
                UIManager.Instance.OpenUI("UIPetTips", new UIPetTipsData(item.CurItem.PetItem));
            }
            return true;
        }
        return false;
    }
}

public class UIExchangeCommodityView : UIExchangeSubBase
{
    public UIExchangeSubBase mNoObj;
    public GameObject mDisplayObj;

    public eCommodityStatus mCurStatus;
    public ExchangeManager.SortOption mCurPriceSort;

    // 设置物品信息
    public UIGrid mPropGrid;
    public UIExchangeItemBase mPropItem;

    // 设置翻页信息
    public UIButton mPrePageBtn;
    public UIButton mNextPageBtn;
    public UILabel mPageLabel;
    public UIScrollView mItemScrollView;

    protected eExchangeBuyType mCurType;
    protected int mCurId;
    protected ulong mCurCommodityType;
    protected List<CommodityItem> mCurCommodities;
    protected int mCurPage = 1;
    protected int mCurMaxPage = 1;

    /// <summary>
    /// data[0] is the buy type. A missing or null data[1] shows the empty panel and sends no query.
    /// </summary>
    public override void Open(params object[] data)
    {
        base.Open(data);

        mCurType = (eExchangeBuyType)data[0];

        if (data.Length < 2 || data[1] == null)
        {
            mNoObj.Open(mCurType, 0);
            mDisplayObj.SetActive(false);
            CloseWait();
            return;
        }

        if (mWaitObj != null)
        {
            mWaitObj.SetActive(true);
        }

        // Each new Open restarts at page 1.
        mCurPage = 1;
        mCurMaxPage = 1;
        mNoObj.Close();
        mDisplayObj.SetActive(false);

        // These are unboxing casts, so data[1] must be a boxed int and data[2] a boxed ulong.
        // Another numeric type throws an InvalidCastException.
        mCurId = (int)data[1];
        if (data.Length > 2)
        {
            mCurCommodityType = (ulong)data[2];
        }
        else
        {
            mCurCommodityType = 0;
        }

        ProSend();
    }

    public virtual void Search(int commodityId)
    {
        // Calls the base Open with no data, so only activation happens, then queries one commodity
        // id under the Search type.
        base.Open();

        mCurType = eExchangeBuyType.Search;

        if (mWaitObj != null)
        {
            mWaitObj.SetActive(true);
        }
        mNoObj.Close();
        mDisplayObj.SetActive(false);

        Singleton<ExchangeMgr>.Instance.C2SQueryCommodity(commodityId);
    }

    /// <summary>
    /// An empty list shows the no-item panel. Otherwise UIHelper.InitItem is asked for list.Count
    /// entries, and OnSetCommodityBack fills each one by index.
    /// </summary>
    protected void SetCommodities(List<CommodityItem> list)
    {
        CloseWait();

        // Kept because OnSetCommodityBack indexes into this list.
        mCurCommodities = list;

        if (list.Count == 0)
        {
            mNoObj.Open(mCurType);
            mDisplayObj.SetActive(false);
        }
        else
        {
            mDisplayObj.SetActive(true);
            mNoObj.Close();

            UIHelper.InitItem(mPropGrid.transform, mPropItem, list.Count, OnSetCommodityBack);
            mPropGrid.Reposition();
        }
    }

    /// <summary>
    /// Maps the view's sub id through GetBuySubTypeId before comparing it. The page number is not
    /// compared, so any page of a matching query is accepted.
    /// </summary>
    protected bool IsThisTimeQuery(ExchangeQueryCommoditiesData data)
    {
        if (mCurType == data.mMainType
            && Singleton<ExchangeMgr>.Instance.GetBuySubTypeId(mCurType, mCurId) == data.mSubId
            && mCurStatus == data.mCommodityStatus
            && mCurCommodityType == data.mCommodityType)
        {
            return true;
        }

        return false;
    }

    protected virtual void OnSetCommodityBack(UIExchangeItemBase item,int index)
    {
        item.SetItem(mCurCommodities[index]);
    }

    public void FavoriteOperation(UIExchangeItemBase item)
    {
        if (item != null && item.CurItem != null)
        {
            Singleton<ExchangeMgr>.Instance.C2SFavoriteCommodityOperation(item.CurItem);
        }
    }

    /// <summary>
    /// In the favorite list, unfavoriting removes the entry from the cached query data. On the last
    /// page, an emptied page 1 reopens the view with the type only, which shows the empty panel. An
    /// emptied later page steps back one page and queries at once: for example 3/3 with one item
    /// moves to page 2. A last page that still has items is redrawn, and any other page is queried
    /// again so later items move up. In other lists, only that cell is redrawn with its new
    /// favorite state.
    /// </summary>
    protected void OnFavoriteOperation(int id)
    {
        UIExchangeItemBase item = GetOperateItem(id);
        if (item != null && item.CurItem != null)
        {
            if (mCurType == eExchangeBuyType.Favorite)
            {
                ExchangeQueryCommoditiesData myData = Singleton<ExchangeMgr>.Instance.CurQueryCommoditiesData;
                myData.mCommodities.Remove(item.CurItem);

                if (myData.mCurPage == myData.mCurMaxPage)
                {
                    if (myData.mCommodities.Count == 0)
                    {
                        if (myData.mCurPage == 1)
                        {
                            Open(mCurType);
                        }
                        else
                        {
                            SetPageInfo(mCurPage - 1, mCurMaxPage);
                            ProSend(true);
                        }
                    }
                    else
                    {
                        RefreshItemList(mCurStatus);
                    }
                }
                else
                {
                    ProSend(true);
                }
            }
            else
            {
                item.SetItem(item.CurItem);
            }
        }
    }

    /// <summary>
    /// Results for another status are ignored. Within the matching status, the scroll view is reset
    /// even when the query keys did not match.
    /// </summary>
    protected virtual void RefreshItemList(eCommodityStatus status)
    {
        if (status == mCurStatus)
        {
            ExchangeQueryCommoditiesData data = Singleton<ExchangeMgr>.Instance.CurQueryCommoditiesData;

            if (IsThisTimeQuery(data))
            {
                SetCommodities(data.mCommodities);
                SetPageInfo(data.mCurPage, data.mCurMaxPage);
            }
            if (mItemScrollView != null)
            {
                mItemScrollView.ResetPosition();
            }
        }
    }

    /// <summary>
    /// Searches the grid's children for an active cell whose commodity has this id. Inactive cells
    /// are skipped, and null is returned when none match.
    /// </summary>
    protected UIExchangeItemBase GetOperateItem(int id)
    {
        int count = mPropGrid.transform.childCount;

        for (int i = 0; i < count; ++i)
        {
            UIExchangeItemBase commodityItem = mPropGrid.transform.GetChild(i).GetComponent<UIExchangeItemBase>();
            if (commodityItem != null && commodityItem.gameObject.activeSelf && commodityItem.CurItem != null
                && commodityItem.CurItem.CommodityId == id)
            {
                return commodityItem;
            }
        }

        return null;
    }

    /// <summary>
    /// Clamps the page to at least 1 and the maximum to at least the page. Examples: (0,0) becomes
    /// 1/1 with both buttons disabled; (2,5) enables both; (5,3) becomes 5/5, which disables next
    /// and enables previous.
    /// </summary>
    protected void SetPageInfo(int curPage, int maxPage)
    {
        curPage = curPage > 0 ? curPage : 1;
        maxPage = maxPage >= curPage ? maxPage : curPage;

        mCurPage = curPage;
        mCurMaxPage = maxPage;

        if (curPage == 1)
        {
            SetBtnEnable(mPrePageBtn, false);
            if (curPage < maxPage)
            {
                SetBtnEnable(mNextPageBtn, true);
            }
        }

        if (curPage == maxPage)
        {
            SetBtnEnable(mNextPageBtn, false);
            if (curPage > 1)
            {
                SetBtnEnable(mPrePageBtn, true);
            }
        }

        if (curPage > 1 && curPage < maxPage)
        {
            SetBtnEnable(mPrePageBtn, true);
            SetBtnEnable(mNextPageBtn, true);
        }

        // Writes the page label as "page/max" inside an NGUI color tag.
        mPageLabel.text = string.Format("[572508]{0}/{1}[-]", curPage, maxPage);
    }

    /// <summary>
    /// Stays within the page range from the last SetPageInfo and queries the new page without the
    /// immediate flag.
    /// </summary>
    public void PrePage()
    {
        if (mCurPage > 1)
        {
            --mCurPage;

            ProSend();
        }
    }

    public void NextPage()
    {
        if (mCurPage < mCurMaxPage)
        {
            ++mCurPage;

            ProSend();
        }
    }

    public override void Close()
    {
        base.Close();

        mNoObj.Close();
        // Drops the list so stale entries are not indexed after closing.
        mCurCommodities = null;
    }

    /// <summary>
    /// The immediate flag reaches only the favorite query. Pet and item queries always pass false.
    /// </summary>
    protected virtual void ProSend(bool imme=false)
    {
        if (mCurType == eExchangeBuyType.Favorite)
        {
            Singleton<ExchangeMgr>.Instance.C2SQuerySelfFavoriteCommodities(mCurPage, mCurStatus,imme);
        }
        else
        {
            if (mCurType == eExchangeBuyType.Pet)
            {
                // An unset commodity type takes the default pet-name condition, which the query
                // sends and IsThisTimeQuery compares.
                ulong commodityType = mCurCommodityType;
                if (mCurCommodityType == 0)
                {
                    commodityType = mCurCommodityType = (ulong)Singleton<ExchangeMgr>.Instance.GetDefaultConditionValue(eSpecialSearchType.Pet,eSpecialSearchConditionType.PetName);
                }
                Singleton<ExchangeMgr>.Instance.C2SQueryPetCommodities(mCurType, mCurId, mCurStatus, (int)mCurPriceSort, mCurPage, commodityType,false);
            }
            else
            {
                Singleton<ExchangeMgr>.Instance.C2SQueryItemCommodities(mCurType, mCurId, mCurStatus, (int)mCurPriceSort, mCurPage, mCurCommodityType,false);
            }
        }
    }
}
