/*
 * Activity window shell. On open it drops the Treasure tab when the main UI reports that
 * sub-activity as closed, opens the tab named by the passed data, and keeps the Treasure tab's tip
 * marker in sync. It does this through a message listener that is added on open and removed on
 * close.
 */
using UnityEngine;

public class UIActivity : UIBase 
{
    public UIBaseWindow mBaseWindow;
    public UIActivityInfo mActInfo;
    public UIActivityWeek mActWeek;
    
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        bool IsOpen = UIManager.Instance.mUIMain.activeSubAct(6, 1);
        if (!IsOpen)
        {
            for (int i = 0; i < mBaseWindow.mTypeInfos.Count;i++ )
            {
                if(mBaseWindow.mTypeInfos[i].mType == eFunctionType.Treasure)
                {
                    // The removal runs before mBaseWindow.Init is called, and the break limits it
                    // to the first Treasure entry.
                    mBaseWindow.mTypeInfos.RemoveAt(i);
                    break;
                }
            }
        }
        UIActivityData data = info.mUIData as UIActivityData;
        if (data != null)
        {
            mBaseWindow.Init(data.mWhichOpen);
        }
        RefreshTips();
        Messenger.AddListener("Key_RefreshActTreasureTips", RefreshTips);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger.RemoveListener("Key_RefreshActTreasureTips", RefreshTips);
    }

    void RefreshTips()
    {
        mBaseWindow.SetFuncTipsState(eFunctionType.Treasure, ActivityMgr.Instance.ActTreasureHasTips);
    }
}

public class UIActivityData : UIData
{
    /// <summary>
    /// tabId >  0 open pagetip.
    /// </summary>
    public int PageId;
    public eFunctionType mWhichOpen;
    /// <summary>
    /// The default page -1 makes UIActivityInfo adopt the first tab it builds.
    /// </summary>
    public UIActivityData():this(-1)
    {
    }

    public UIActivityData(int pageId)
    {
        this.PageId = pageId;
        mWhichOpen = eFunctionType.NewSeivenlLogin;
    }
    /// <summary>
    /// This overload leaves PageId at 0 instead of -1.
    /// </summary>
    public UIActivityData(eFunctionType open)
    {
        mWhichOpen =open;
    }
}
