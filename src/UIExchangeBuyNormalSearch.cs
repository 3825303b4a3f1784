/*
 * A name search panel. Typing at least two characters filters the manager's full commodity data
 * list by name prefix on the client and shows the matches in a drop-down. Picking a match, or
 * calling DirectSearch, passes the data to OnBeginSearch, adds it to the search history and closes
 * the panel. The history list is rebuilt on open and whenever the manager broadcasts a history
 * update.
 */
using UnityEngine;
using System.Collections.Generic;
using Mall;

public class UIExchangeBuyNormalSearch : UIExchangeSubBase
{
    public UIExchangeSubBase mNoObj;
    public UIInput mInput;

    public GameObject mSearchObj;
    public UIScrollView mSearchView;
    public UISprite mSearchBg;
    public UIExchangeNormalSearchItem mSearchItem;
    public UIGrid mSearchGrid;

    public UIGrid mSearchHistoryGrid;
    public UIExchangeNormalSearchItem mSearchHistoryItem;
    public GameObject mNoHistoryItem;
    /// <summary>
    /// Reused between searches and cleared at the start of each one.
    /// </summary>
    private List<ExchangeCommodityData> mCurSearchResult = new List<ExchangeCommodityData>();

    public System.Action<ExchangeCommodityData> OnBeginSearch;

    private void OnEnable()
    {
        Messenger.AddListener("Key_ExchangeUpdateSearchHistoryList", RefreshHistory);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("Key_ExchangeUpdateSearchHistoryList", RefreshHistory);
    }

    public override void Open(params object[] data)
    {
        base.Open(data);
        mInput.value = "";
        RefreshHistory();
    }

    private void RefreshHistory()
    {
        UIHelper.InitItem<UIExchangeNormalSearchItem>(mSearchHistoryGrid.transform, mSearchHistoryItem, Singleton<ExchangeMgr>.Instance.HistorySearchList.Count, HistoryItemCallback);
        mSearchHistoryGrid.Reposition();
        mNoHistoryItem.SetActive(Singleton<ExchangeMgr>.Instance.HistorySearchList.Count == 0);
    }

    private void HistoryItemCallback(UIExchangeNormalSearchItem item, int index)
    {
        int count = Singleton<ExchangeMgr>.Instance.HistorySearchList.Count;
        // Shows history newest first. With 3 entries, row 0 shows entry 2 and row 2 shows entry 0.
        item.Init(Singleton<ExchangeMgr>.Instance.HistorySearchList[count - index - 1]);
    }

    public void SearchInClient()
    {
        // With fewer than two characters nothing happens, and earlier results stay as they are.
        if (mInput.value.Length >= 2)
        {
            mCurSearchResult.Clear();
            List<ExchangeCommodityData> all = Singleton<ExchangeMgr>.Instance.AllExchangeCommodityData;
            for (int i = 0; i < all.Count;i++)
            {
                if (all[i].Name.StartsWith(mInput.value))
                {
                    mCurSearchResult.Add(all[i]);
                }
            }
            DisplayClientSearch();
        }
    }

    private void DisplayClientSearch()
    {
        if (mCurSearchResult.Count > 0)
        {
            mSearchObj.SetActive(true);
            UIHelper.InitItem<UIExchangeNormalSearchItem>(mSearchGrid.transform, mSearchItem, mCurSearchResult.Count, SearchItemCallBack);
            mSearchGrid.Reposition();
            // Integer rows of cellHeight: (count + 1) / 2, capped at 7 because counts above 14 use
            // 14. For example, 5 results give 3 × cellHeight + 10.
            mSearchBg.height = (int)mSearchGrid.cellHeight * ((mCurSearchResult.Count > 14 ? 14 : mCurSearchResult.Count + 1) / 2) + 10;
            mSearchView.ResetPosition();
        }
        else
        {
            // With no match, this panel closes and the empty panel opens with the Search type.
            Close();
            mNoObj.Open(eExchangeBuyType.Search);
        }
    }

    private void SearchItemCallBack(UIExchangeNormalSearchItem item, int index)
    {
        item.Init(mCurSearchResult[index]);
    }

    public void OnSearchItemClick(UIExchangeNormalSearchItem item)
    {
        if (OnBeginSearch != null)
        {
            // The callback runs before the history is updated and the panel closes.
            OnBeginSearch(item.CurData);
        }
        Singleton<ExchangeMgr>.Instance.AddSearchHistory(item.CurData);
        CloseSearchObj();
        Close();
    }

    public void DirectSearch(ExchangeCommodityData data)
    {
        if (OnBeginSearch != null)
        {
            OnBeginSearch(data);
        }
        Singleton<ExchangeMgr>.Instance.AddSearchHistory(data);
        CloseSearchObj();
        Close();
    }

    public void CloseSearchObj()
    {
        mSearchObj.SetActive(false);
    }
}
