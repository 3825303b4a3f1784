/*
 * Runs the meridian window, which hosts a book-learning tab (SeriesBook) and a series-learning tab
 * (SeriesLearn) under BaseWindow. OpenWindow picks the starting tab from UISeriesMeridianData, or
 * series learning when none is given. It then fills the meridian item list, selects an item and
 * subscribes to three Messenger refresh messages, which CloseWindow unsubscribes. Selecting a
 * meridian moves the SelObj marker, updates the totals and refreshes whichever tab is open. Learn
 * clicks become SeriesMeridianCmd server calls built from that selection.
 */
using UnityEngine;

public class UISeriesMeridian : UIBase
{
    public UIBaseWindow BaseWindow;
    public UIMeridianItem[] MeridianItems;
    public UILabel TotalLevelLabel;
    public UILabel TotalBattlePoint;
    public GameObject SelObj;

    public UISeriesBook SeriesBook;
    public UISeriesLearn SeriesLearn;

    /// <summary>
    /// This is null until the first RefreshMeridianInfo, which then selects MeridianItems[0].
    /// Refresh and the learn calls do nothing while it is null.
    /// </summary>
    private UIMeridianItem mCurSelMeridianItem;

    // Use this for initialization
	public override void OpenWindow(UIFont font,UIInfo info)
    {
        base.OpenWindow(font,info);

        this.TotalBattlePoint.bitmapFont = UIManager.Instance.mFightFont;

        // Tab switches in BaseWindow call Refresh with the function type of the new tab.
        BaseWindow.RefreshEvent = Refresh;

        // A missing or differently typed UI data makes the as-cast yield null, which falls back to
        // the series-learning tab.
        UISeriesMeridianData uiData = info.mUIData as UISeriesMeridianData;
        if (uiData != null)
            BaseWindow.Init(uiData.WitchOpen, false);
        else
            BaseWindow.Init(eFunctionType.FUNC_MERIDIAN_SERIES_LEARN, false);

        RefreshMeridianInfo();

        RefreshTips();

        // Book and series updates both trigger a full meridian refresh, while tip updates only
        // reset the tab badges. The matching removals are in CloseWindow.
        Messenger.AddListener("Key_MeridianRefreshBook", RefreshMeridianInfo);

        Messenger.AddListener("Key_MeridianRefreshSeries", RefreshMeridianInfo);

        Messenger.AddListener("Key_MeridianRefreshTips", RefreshTips);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        Messenger.RemoveListener("Key_MeridianRefreshBook", RefreshMeridianInfo);

        Messenger.RemoveListener("Key_MeridianRefreshSeries", RefreshMeridianInfo);

        Messenger.RemoveListener("Key_MeridianRefreshTips", RefreshTips);
    }

    void RefreshTips()
    {
        // Sets the red-dot state on both tabs: book tips on the book tab and learnable series on
        // the series tab.
        BaseWindow.SetFuncTipsState(eFunctionType.FUNC_MERIDIAN_BOOK_LEARN, Singleton<SeriesMeridianMgr>.Instance.BookHasTips());
        BaseWindow.SetFuncTipsState(eFunctionType.FUNC_MERIDIAN_SERIES_LEARN, Singleton<SeriesMeridianMgr>.Instance.SeriesCanLearn());
    }

    public override void OnClickEvent(GameObject obj)
    {
        string[] strVal = obj.name.Split('_');

        switch(strVal[0])
        {
            case "meridianItem":
                {
                    SelectMeriadianItem(obj.GetComponent<UIMeridianItem>());
                }
                break;

            case "learnBook":
                {
                    // strVal[1] is the book id passed on to the UpgradeBook call.
                    int index = int.Parse(strVal[1]);
                    UISeriesBookItem bookItem = obj.GetComponent<UISeriesBookItem>();
                    // Nothing happens when the book has no next level. When the cost items are
                    // short, the cost item's tooltip appears and the break leaves the switch
                    // without sending a request.
                    if (bookItem.NextBookLvlData != null)
                    {
                        if (!ItemManager.HasEnoughNum(bookItem.NextBookLvlData.CostItem))
                        {
                            UIManager.Instance.ShowTips(
                                Item.CreateItem(bookItem.NextBookLvlData.CostItem.itemIndex));
                            break;
                        }
                        LearnBook(index);
                    }
                }
                break;

            case "learnSeriesBtn":
                {
                    // The zone id and the nullable material index come straight from the series
                    // tab's current selection.
                    LearnSeries(SeriesLearn.CurSelZoneId, SeriesLearn.CurSelItemIndex);                    
                }
                break;
        }
    }

    void Refresh(eFunctionType func)
    {
        // Before any meridian is selected, a tab switch changes nothing here.
        if(mCurSelMeridianItem)
        {
            System.Collections.Generic.List<SeriesMeridianMgr.MeridianData> meridianData = Singleton<SeriesMeridianMgr>.Instance.
                                GetMeridianSettingData();

            // MeridianItems needs at least as many entries as the setting data. Each item's badge
            // follows the tab being opened: book tips for the book tab, learnable series
            // otherwise.
            for (int i = 0; i < meridianData.Count; ++i)
            {
                MeridianItems[i].
                    SetItem(
                    meridianData[i],
                    func == eFunctionType.FUNC_MERIDIAN_BOOK_LEARN ? 
                                    Singleton<SeriesMeridianMgr>.Instance.BookHasTips(meridianData[i].ZoneId) : 
                            Singleton<SeriesMeridianMgr>.Instance.SeriesCanLearn(meridianData[i].ZoneId));
            }

            if(func == eFunctionType.FUNC_MERIDIAN_BOOK_LEARN)
            {
                SeriesBook.Refresh(mCurSelMeridianItem.CurMeridianData, true);
            }
            else if(func == eFunctionType.FUNC_MERIDIAN_SERIES_LEARN)
            {
                SeriesLearn.Refresh(mCurSelMeridianItem.CurMeridianData);
            }
        }
    }

    void SelectMeriadianItem(UIMeridianItem item)
    {
        // True only on the very first selection. It is passed to SeriesBook.Refresh as its animate
        // flag.
        bool bAnimate = (mCurSelMeridianItem == null);

        mCurSelMeridianItem = item;

        // Reparents the marker under the chosen item and zeroes its local position so it sits on
        // that item.
        SelObj.transform.parent = mCurSelMeridianItem.transform;
        SelObj.transform.localPosition = Vector3.zero;

        this.TotalLevelLabel.text =
            Singleton<SeriesMeridianMgr>.Instance.GetMeridianSeriesTotalLvl(mCurSelMeridianItem.CurMeridianData.ZoneId).ToString();

        this.TotalBattlePoint.text = 
            string.Format("戰鬥力\n{0}",
                Singleton<SeriesMeridianMgr>.Instance.GetMeridianTotalBattlePoint(mCurSelMeridianItem.CurMeridianData.ZoneId));

        // Only the open tab is refreshed. The other tab is brought up to date when Refresh runs on
        // switching.
        if (BaseWindow.curOpen == eFunctionType.FUNC_MERIDIAN_BOOK_LEARN)
        {
            SeriesBook.Refresh(mCurSelMeridianItem.CurMeridianData, bAnimate);
        }
        else if (BaseWindow.curOpen == eFunctionType.FUNC_MERIDIAN_SERIES_LEARN)
        {
            SeriesLearn.Refresh(mCurSelMeridianItem.CurMeridianData);
        }
    }

    void RefreshMeridianInfo()
    {
        System.Collections.Generic.List<SeriesMeridianMgr.MeridianData> meridianData =
            Singleton<SeriesMeridianMgr>.Instance.GetMeridianSettingData();

        for (int i = 0; i < meridianData.Count; ++i)
        {
            MeridianItems[i].
                SetItem(
                meridianData[i],
                BaseWindow.curOpen == eFunctionType.FUNC_MERIDIAN_BOOK_LEARN ? 
                     Singleton<SeriesMeridianMgr>.Instance.BookHasTips(meridianData[i].ZoneId) :
                     Singleton<SeriesMeridianMgr>.Instance.SeriesCanLearn(meridianData[i].ZoneId ));
        }

        // The current selection is reused so that the totals and the open tab reload with fresh
        // data after a server update.
        if (!mCurSelMeridianItem)
        {
            SelectMeriadianItem(MeridianItems[0]);
        }
        else
        {
            SelectMeriadianItem(mCurSelMeridianItem);
        }
    }


    #region Opt Event
    void LearnBook(int bookId)
    {
        if(mCurSelMeridianItem)
        {
            // Arguments are the command name, the selected meridian's zone id and the book id.
            Networking.RemoteProcedureCall.CallServerScript("SeriesMeridianCmd",
                new object[] { "UpgradeBook", mCurSelMeridianItem.CurMeridianData.ZoneId, bookId });
        }
    }

    void LearnSeries(int seriesZoneId, ItemIndex? materialItemIndex)
    {
        // Nothing is sent without both a selected meridian and a selected material.
        if(mCurSelMeridianItem && materialItemIndex != null)
        {
            // The material must exist in the main bag, because the request carries that bag item's
            // id. When it is absent, a tooltip for the item template is shown instead.
            Item item = ItemManager.instance.GetItemByIndex(materialItemIndex.Value, ITEM_ROOM.MAINBAG);

            if(item != null)
            {
                Networking.RemoteProcedureCall.CallServerScript("SeriesMeridianCmd",
                new object[] { "Comprehend", mCurSelMeridianItem.CurMeridianData.ZoneId, seriesZoneId,item.id });
            }
            else
            {
                UIManager.Instance.ShowTips(
                    Item.CreateItem(materialItemIndex.Value));
            }
           
        }
    }
    #endregion

}
