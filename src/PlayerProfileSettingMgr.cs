/*
 * Builds profile-title lookup tables from tab-separated data. Each data row becomes a TitleData
 * indexed by its Id, and is also appended to the TitlePageData for its PageIndex. A page is
 * created the first time its index appears. The getters then serve single titles, single pages, or
 * a fresh list of all pages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class PlayerProfileSettingMgr : Singleton<PlayerProfileSettingMgr>
{
    /// <summary>
    /// Load adds to the existing dictionaries without clearing them, so loading the same data twice
    /// throws on the first repeated Id.
    /// </summary>
    public void Load(byte[] data)
    {
        TabFileEx tabData = new TabFileEx(data);
        // Rows are read from index 2 through GetHeight() inclusive.
        for (int i = 2; i <= tabData.GetHeight(); ++i)
        {
            int curId = tabData.GetInteger(i, "Id");
            if (_mTitleDataList.ContainsKey(curId))
            {
                // A duplicate Id aborts loading; rows read before it stay in both dictionaries.
                throw new ArgumentException("Id");
            }
            TitlePageData pageData = null;
            TitleData tData = new TitleData() { Id = curId };
            tData.Content = tabData.GetString(i, "Name");
            int pageId = tabData.GetInteger(i, "PageIndex");
            // The first row that uses a page index fixes that page's PageName; PageName values on
            // later rows for the same page are ignored.
            if (!_mPageDataList.ContainsKey(pageId))
            {
                pageData = new TitlePageData();
                pageData.Id = pageId;
                pageData.PageName = tabData.GetString(i, "PageName");
                _mPageDataList[pageId] = pageData;
            }
            else
            {
                pageData = _mPageDataList[pageId];
            }
            // Titles keep file order within their page, which is the order the page items are
            // later built in.
            pageData.ItemIdDatas.Add(tData);
            _mTitleDataList[curId] = tData;
        }
    }


    private Dictionary<int, TitlePageData> _mPageDataList = new Dictionary<int, TitlePageData>();
    private Dictionary<int, TitleData> _mTitleDataList = new Dictionary<int, TitleData>();
    public class TitlePageData
    {
        public int Id;
        public string PageName;
        public List<TitleData> ItemIdDatas = new List<TitleData>();
    }

    public class TitleData
    {
        public int Id;
        public string Content;
    }

    public TitleData GetTitleDataById(int id)
    {
        if (_mTitleDataList.ContainsKey(id))
            return _mTitleDataList[id];

        return null;
    }

    public TitlePageData GetPageData(int pageId)
    {
        if (_mPageDataList.ContainsKey(pageId))
        {
            return _mPageDataList[pageId];
        }
        return null;
    }

    /// <summary>
    /// Returns a new list on each call, so callers may change it without touching the stored pages;
    /// order follows dictionary enumeration.
    /// </summary>
    public List<TitlePageData> GetAllPages()
    {
        List<TitlePageData> list = new List<TitlePageData>();
        foreach (var p in _mPageDataList.Values)
        {
            list.Add(p);
        }
        return list;
    }
}
