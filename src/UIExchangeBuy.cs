/*
 * Runs the buy tab of the trading window. It builds a column of type buttons from the exchange
 * manager's custom main-type list and tracks the selected button. For that button it leaves open
 * only one of its sub panels: normal search, special search, sub-type list, common commodity list
 * or the empty placeholder. A click goes from OnTypeClick through SetSel into OpenUI, which picks
 * the panel and passes it the button's type and id. Refresh points the equipment filter and the
 * search panels back at this class, so their results reopen the common list. On first open it also
 * uses a target id or search data taken from the window's UI data.
 */
using UnityEngine;
using System.Collections.Generic;
using Mall;

public class UIExchangeBuy : UIExchangeSelBase {
    public UIExchangeBuyTypeItemBase mTypeItem;
    public UIExchangeSubBase mNormalSearch;
    public UIExchangeSubBase mSpecialSearch;
    public UIExchangeSubBase mSubTypeListObj;
    public UIExchangeSubBase mCommonListObj;
    public UIExchangeSubBase mNoneObj;
    /// <summary>
    /// Filled in Init. CloseUIExcept walks this array, so a panel left out of it is never closed by
    /// tab switching.
    /// </summary>
    private UIExchangeSubBase[] mAllSubUI;
    /// <summary>
    /// Raw main-type values in button order. Values below 4 are used directly as eExchangeBuyType;
    /// larger values become Custom buttons that carry the value as their id.
    /// </summary>
    private List<int> mCustomType;

    private UIExchangeBuyTypeItemBase mCurSelItem;
    /// <summary>
    /// During Init, the built-in button whose type equals this value becomes the initial selection.
    /// </summary>
    private eExchangeBuyType mDefalutSelType = eExchangeBuyType.Equipment;
    /// <summary>
    /// Stays true until the first Refresh without a target id. That refresh simulates a click on
    /// the initial button instead of just reselecting it.
    /// </summary>
    private bool first = true;

    public UIExchangeBuyEquipShow equipShow;

    protected override void Init()
    {
        base.Init();
        mAllSubUI = new UIExchangeSubBase[] { mNormalSearch, mSpecialSearch, mSubTypeListObj, mCommonListObj, mNoneObj };
        mCustomType = new List<int>();
        mCustomType.AddRange(Singleton<ExchangeMgr>.Instance.GetBuyCustomMainTypeList());
        // Creates one button per entry of mCustomType and calls OnCallBack with each index to
        // configure it.
        UIHelper.InitItem<UIExchangeBuyTypeItemBase>(mMainTypeTabel.transform, mTypeItem, mCustomType.Count, new Callback<UIExchangeBuyTypeItemBase, int>(OnCallBack));
        mMainTypeTabel.Reposition();
    }

    private void OnCallBack(UIExchangeBuyTypeItemBase item, int index)
    {
        // For example, a value of 2 gives a button of type (eExchangeBuyType)2 with id 0. A value
        // of 7 gives a Custom button with id 7.
        int type = mCustomType[index];
        if (type < 4)
        {
            eExchangeBuyType custType = (eExchangeBuyType)type;
            bool sel = custType == mDefalutSelType;
            if (sel)
            {
                mCurSelItem = item;
            }
            item.Init(custType, 0, sel);
        }
        else
        {
            item.Init(eExchangeBuyType.Custom, mCustomType[index], false);
        }
    }

    public void OnTypeClick(GameObject obj)
    {
        UIExchangeBuyTypeItemBase item = obj.GetComponent<UIExchangeBuyTypeItemBase>();
        if (item != mCurSelItem)
        {
            if (item.CanSel)
            {
                SetSel(item);
            }
            else
            {
                // Each Select() either expands and returns the first child, or collapses and
                // returns null. A null result ends the loop and leaves the selection unchanged.
                item = item.Select();
                while(item && !item.CanSel)
                {
                    item = item.Select();
                }
                if (item && item.CanSel)
                {
                    SetSel(item);
                }
            }
        }
        else
        {
            if (!item.CanSel)
            {
                item.Select();
            }
            else
            {
                OpenUI();
            }
        }
    }

    private void SetSel(UIExchangeBuyTypeItemBase item)
    {
        if (item != mCurSelItem)
        {
            if (mCurSelItem)
            {
                mCurSelItem.Select(false, mCurSelItem.mTypeParent != item.mTypeParent);
            }
            mCurSelItem = item;
            if (mCurSelItem)
            {
                mCurSelItem.Select(true, false);
            }
        }
        OpenUI();
    }

    private void OpenUI()
    {
        if (mCurSelItem)
        {
            UIExchangeSubBase resultUI = null;
            object type = null;
            // Search opens the normal search panel. Attention, Pet, Equipment and Custom open the
            // common list. Any other type opens the placeholder with that type.
            switch (mCurSelItem.CurType)
            {
                case eExchangeBuyType.Search:
                    resultUI = mNormalSearch;
                    type = mCurSelItem.CurId;
                    break;
                case eExchangeBuyType.Attention:
                    resultUI = mCommonListObj;
                    type = mCurSelItem.CurId;
                    break;
                case eExchangeBuyType.Pet:
                    resultUI = mCommonListObj;
                    type = eSpecialSearchType.Pet;
                    break;
                case eExchangeBuyType.Equipment:
                    resultUI = mCommonListObj;
                    // Equipment sub buttons carry ids 1 and 2 (see UIExchangeBuyTypeItem.Init),
                    // and their ids are cast to eSpecialSearchType here.
                    type = (eSpecialSearchType)mCurSelItem.CurId;
                    break;
                case eExchangeBuyType.Custom:
                    resultUI = mCommonListObj;
                    type = mCurSelItem.CurId;
                    break;
            }
            if (resultUI)
            {
                CloseUIExcept(resultUI);
            }
            else
            {
                CloseUIExcept(mNoneObj);
                mNoneObj.Open(mCurSelItem.CurType);
            }
            if (resultUI)
            {
                resultUI.Open(mCurSelItem.CurType, type);
                // The equipment filter bar is visible only while an Equipment item is showing.
                equipShow.gameObject.SetActive(mCurSelItem.CurType == eExchangeBuyType.Equipment);
            }
        }
        else
        {
            // With nothing selected, the placeholder opens without arguments and the filter bar is
            // hidden and reset.
            CloseUIExcept(mNoneObj);
            mNoneObj.Open();
            equipShow.gameObject.SetActive(false);
            equipShow.Reset();
        }
    }

    private void OnSearch()
    {
        if (mCurSelItem)
        {
            mCommonListObj.Open(mCurSelItem.CurType, mCurSelItem.CurId);
        }
        else
        {
            CloseUIExcept(mNoneObj);
            mNoneObj.Open();
        }
    }

    private void OnSearchEx()
    {
        if (mCurSelItem)
        {
            mSubTypeListObj.Open(mCurSelItem.CurType, mCurSelItem.CurId);
        }
        else
        {
            CloseUIExcept(mNoneObj);
            mNoneObj.Open();
        }
    }

    private void OnSubItemClick(CommodityItem item)
    {
        if (mCurSelItem)
        {
            mCommonListObj.Open(mCurSelItem.CurType, mCurSelItem.CurId, Singleton<ExchangeMgr>.Instance.ToServerCommodityType(item));
        }
        else
        {
            CloseUIExcept(mNoneObj);
            mNoneObj.Open();
        }
    }

    private void OnSearchItem(ExchangeCommodityData data)
    {
        eExchangeBuyType buyType;
        int id;
        Singleton<ExchangeMgr>.Instance.GetCategoryInfo(data, out buyType, out id);
        mCommonListObj.Open(buyType, id, Singleton<ExchangeMgr>.Instance.ToServerCommodityType(data));
    }

    private void CloseUIExcept(UIExchangeSubBase ui)
    {
        if (mAllSubUI != null)
        {
            for (int i = 0; i < mAllSubUI.Length; i++)
            {
                if (mAllSubUI[i] != ui)
                {
                    mAllSubUI[i].Close();
                }
            }
        }
    }

    public override void Refresh()
    {
        ExchangeCommodityData srchData = null;
        // Only while mInit is still false: the window's UI data is read when Buy was the first
        // function opened and Data[0] is the Init state. Data[1] is then an int target or an
        // ExchangeCommodityData to search for.
        int target = 0;
        if (!mInit)
        {
            UITradingData data = UIManager.Instance.GetUIData("UITrading") as UITradingData;
            if (data != null && data.FirstOpenFunc == eFunctionType.Buy)
            {
                if ((eExchangeState)data.Data[0] == eExchangeState.Init)
                {
                    System.Type t = data.Data[1].GetType();
                    if (t == typeof(int))
                    {
                        target = (int)data.Data[1];
                    }
                    else if (t == typeof(ExchangeCommodityData))
                    {
                        srchData = data.Data[1] as ExchangeCommodityData;
                    }
                    mDefalutSelType = eExchangeBuyType.Equipment;
                }
            }
        }

        base.Refresh();
        // The callbacks are reassigned on every refresh. Close clears only equipShow.OnSearch.
        equipShow.OnSearch = OnSearch;
        (mSpecialSearch as UIExchangeSpecialSearch).OnBeginSearsh = OnSearch;
        (mSubTypeListObj as UIExchangeBuySubTypeList).OnClickItem = OnSubItemClick;
        (mNormalSearch as UIExchangeBuyNormalSearch).OnBeginSearch = OnSearchItem;
        // A positive target skips type selection and asks the common list to search for it
        // directly.
        if (target > 0)
        {
            (mCommonListObj as UIExchangeCommodityView).Search(target);
        }
        else
        {
            if (first)
            {
                UIExchangeBuyTypeItemBase item = mCurSelItem;
                // Clearing the selection first makes OnTypeClick treat the stored button as a new
                // item. It then selects that button, or descends into its sub types when it cannot
                // be selected.
                mCurSelItem = null;
                OnTypeClick(item.gameObject);
                first = false;
            }
            else
            {
                SetSel(mCurSelItem);
            }
            // This runs after the selection, so the direct search result opens after the default
            // view.
            if (srchData != null)
            {
                (mNormalSearch as UIExchangeBuyNormalSearch).DirectSearch(srchData);
            }
        }
    }

    public override void Close()
    {
        base.Close();
        CloseUIExcept(null);
        equipShow.Reset();
        equipShow.gameObject.SetActive(false);
        equipShow.OnSearch = null;
    }
}
