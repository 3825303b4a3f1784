/*
 * Drives the family window. On open it subscribes to family messages and tip-state changes, and
 * indexes the single pages by GameObject name. It then reads the opening tab and optional child
 * page from UIFamilyData and hands tab gating and refresh to mBaseWindow through IsOpen and
 * RefreshEvent. A refresh of the Family tab shows the member view or the join-request view,
 * depending on whether the player has a family. Red-dot objects are seeded from UIMainTips on open
 * and then kept current by its callbacks, and UnRegMsg undoes each subscription made in RegMsg
 * when the window closes.
 */
using FendeDex;
using System.Collections.Generic;
using UnityEngine;

public class UIFamily : UIBase
{

    public UIBaseWindow mBaseWindow;
    public UISprite mWindowTitle;
    public GameObject nonTongObj;
    public GameObject mainTongObj;

    /// <summary>
    /// Tab passed to mBaseWindow.Init on open; it is replaced by UIFamilyData.select when open data
    /// is given.
    /// </summary>
    private eFunctionType selctType = eFunctionType.Family;

    public FendeDex.UIFamilyListPage mRequestPage;

    public GameObject[] mApplicationNotices;

    //捐赠提示
    public GameObject[] mDonateNotices;

    //家族主界面通用提示
    public GameObject[] mMainNotices;

    //各个页面特有按钮
    public GameObject mLeftBtnObj;

    public GameObject[] mSinglePages;

    /// <summary>
    /// 军团技能的提示。可升级，可购买，可领取，都属于。
    /// </summary>
    public GameObject[] mMilitarySkillNotices;

    public GameObject[] mBuildCanUpgradeNotices;
  
    public GameObject[] mBankBounsNotices;

    /// <summary>
    /// Maps page GameObject names to pages so that a child-tab string or a broadcast page name can
    /// activate one; it is filled in OpenWindow, where a repeated name would make Dictionary.Add
    /// throw.
    /// </summary>
    Dictionary<string, GameObject> _mSinglePagesDict = new Dictionary<string, GameObject>();

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        // Listeners are added first, so the FamilyMsg_OpenSinglePage broadcast further down
        // already reaches OpenSinglePage.
        RegMsg();

        for(int i = 0; i < mSinglePages.Length; i++)
        {
            if(mSinglePages[i] != null)
                _mSinglePagesDict.Add(mSinglePages[i].name, mSinglePages[i]);
        }

        
        base.OpenWindow(font, info);

        if (info.mUIData != null)
        {
            UIFamilyData tData = info.mUIData as UIFamilyData;

            selctType = tData.select;

            // Runs after RegMsg and the dictionary fill, so the broadcast finds OpenSinglePage
            // subscribed and the page name indexed; an unknown name opens nothing.
            if (!string.IsNullOrEmpty(tData.mChildTab))
            {
                Messenger<string>.Broadcast("FamilyMsg_OpenSinglePage",tData.mChildTab);
            }
            
        }
       
        // IsOpen decides whether a tab may be entered and RefreshEvent redraws the Family tab;
        // both are wired before Init is called.
        mBaseWindow.CheckEvent = IsOpen;
        mBaseWindow.RefreshEvent = RefreshEvent;
        mBaseWindow.Init(selctType, false);

        // 红点
        ApplycationNoticeChange(UIFamilyApplicationPage.dataCnt);

        // The listeners only report later changes, so the current tip states are read once here to
        // seed the red dots.
        OnNotifyMilitaryNotice(UIMainTips.Instance.GetTipState(UIMainTips.MainTipType.FamilyMilitarySkill));
        OnNotifyDonateNotice(UIMainTips.Instance.GetTipState(UIMainTips.MainTipType.FamilyDonateCount));
        OnNotifyBuildUpgrade(UIMainTips.Instance.GetTipState(UIMainTips.MainTipType.FamilyBuildUpgrade));
        OnNotifyGetBankBouns(UIMainTips.Instance.GetTipState(UIMainTips.MainTipType.FamilyGetBankBouns));
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        UnRegMsg();
    }

    void OpenRequestPage()
    {
        SetFamilyPageObjState(false);
        FamilyManager.Instance.ShowFamilyList(0);
        
    }

    /// <summary>
    /// Called after a server exchange finishes; it re-requests page 0 of the family list only while
    /// the Family tab is the open one.
    /// </summary>
    void RequestFamilyList()
    {
        if (mBaseWindow.curOpen == eFunctionType.Family)
        {
            FamilyManager.Instance.ShowFamilyList(0);
        }
        
    }

    void OpenMainPage()
    {
        SetFamilyPageObjState(true);
    }

    /// <summary>
    /// The member view and the no-family view are mutually exclusive: true shows mLeftBtnObj and
    /// mainTongObj and hides nonTongObj, and false does the reverse.
    /// </summary>
    void SetFamilyPageObjState(bool state)
    {
        mLeftBtnObj.SetActive(state);
        nonTongObj.SetActive(!state);
        mainTongObj.SetActive(state);
    }

    void RegMsg()
    {
        Messenger.AddListener("FamilyMsg_NewFamily", OpenMainPage);
        Messenger.AddListener("FamilyMsg_FamilyDataChange", OnFamilyDataChange);
        Messenger<int, int, List<FamilyListData>>.AddListener("FamilyMsg_ShowFamilyList", mRequestPage.UpdatePage);
        Messenger.AddListener("FamilyMsg_QuitFamily", OnQuitFamily);
        Messenger<int>.AddListener("FamilyMsg_NotifyApplication", ApplycationNoticeChange);

        Messenger<string>.AddListener("FamilyMsg_OpenSinglePage", OpenSinglePage);

        UIMainTips.Instance.AddMsg(UIMainTips.MainTipType.FamilyMilitarySkill, OnNotifyMilitaryNotice);
        UIMainTips.Instance.AddMsg(UIMainTips.MainTipType.FamilyDonateCount, OnNotifyDonateNotice);
        UIMainTips.Instance.AddMsg(UIMainTips.MainTipType.FamilyBuildUpgrade, OnNotifyBuildUpgrade);
        UIMainTips.Instance.AddMsg(UIMainTips.MainTipType.FamilyGetBankBouns, OnNotifyGetBankBouns);

        Messenger.AddListener("Key_ExchangeServerOver", RequestFamilyList);
    }

    void UnRegMsg()
    {
        Messenger.RemoveListener("FamilyMsg_NewFamily", OpenMainPage);
        Messenger<int, int, List<FamilyListData>>.RemoveListener("FamilyMsg_ShowFamilyList", mRequestPage.UpdatePage);
        Messenger.RemoveListener("FamilyMsg_QuitFamily", OnQuitFamily);
        
        Messenger.RemoveListener("FamilyMsg_FamilyDataChange", OnFamilyDataChange);
        Messenger<int>.RemoveListener("FamilyMsg_NotifyApplication", ApplycationNoticeChange);

        Messenger<string>.RemoveListener("FamilyMsg_OpenSinglePage", OpenSinglePage);

        UIMainTips.Instance.RemoveMsg(UIMainTips.MainTipType.FamilyMilitarySkill, OnNotifyMilitaryNotice);
        UIMainTips.Instance.RemoveMsg(UIMainTips.MainTipType.FamilyDonateCount, OnNotifyDonateNotice);
        UIMainTips.Instance.RemoveMsg(UIMainTips.MainTipType.FamilyBuildUpgrade, OnNotifyBuildUpgrade);
        UIMainTips.Instance.RemoveMsg(UIMainTips.MainTipType.FamilyGetBankBouns, OnNotifyGetBankBouns);

        Messenger.RemoveListener("Key_ExchangeServerOver", RequestFamilyList);
    }

    /// <summary>
    /// Application red dots show only when there are pending applications and the player belongs to
    /// a family; for example, dataCnt 3 with no family keeps them hidden.
    /// </summary>
    void ApplycationNoticeChange(int dataCnt)
    {
        bool tState = dataCnt > 0 && FamilyHelper.HaveFamily();
        for (int i = 0; i < mApplicationNotices.Length; i++)
        {
            mApplicationNotices[i].SetActive(tState);
        }
    }

    /// <summary>
    /// Losing the family is handled like a quit; otherwise the player's family info is requested
    /// again.
    /// </summary>
    void OnFamilyDataChange()
    {
        if (!FamilyHelper.HaveFamily())
        {
            OnQuitFamily();
            return;
        }
        FamilyManager.Instance.ShowSelfFamilyInfo();
    }

    void OnQuitFamily()
    {
        mBaseWindow.Init(eFunctionType.Family, true);
    }

    /// <summary>
    /// Called by mBaseWindow for tab refreshes. Only the Family tab is handled here: it chooses the
    /// member view when the player has a family and the request view otherwise.
    /// </summary>
    void RefreshEvent(eFunctionType e)
    {
        if (e == eFunctionType.Family)
        {
            if (FamilyHelper.HaveFamily())
            {
                OpenMainPage();
            }
            else
            {
                OpenRequestPage();
            }
        }
    }

    /// <summary>
    /// Gates tab selection by enum order, where tabs after Family are family sub-tabs.
    /// FamilyDefence is always refused with a screen tip. FamilyLordBattle opens only while the
    /// Openfamilybattle time-frame state is above 0, and membership is not checked for it. Any
    /// other later tab needs a family, Family itself always opens, and earlier values never do.
    /// </summary>
    bool IsOpen(eFunctionType e)
    {
        if (e > eFunctionType.Family)
        {
            if (e == eFunctionType.FamilyDefence)
            {
                UIManager.Instance.PushScreenTip("暫未開放，敬請期待！");
                return false;
            }

            if (e ==eFunctionType.FamilyLordBattle)
            {
                if (TimeFrameProxy.GetState("Openfamilybattle") <= 0)
                {
                    UIScreenTips.Instance.AddScreenMsg("具體開放時間請查看活動周曆");
                    return false;

                }
                else
                 return true;
            }

            return FamilyHelper.HaveFamily();

        }

        if (e == eFunctionType.Family)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Activates the page whose GameObject name matches arg; unknown names are ignored, and no
    /// other page is deactivated here.
    /// </summary>
    void OpenSinglePage(string arg)
    {
        if (_mSinglePagesDict.ContainsKey(arg))
        {
            _mSinglePagesDict[arg].SetActive(true);
        }
    }

    void OnNotifyMilitaryNotice(bool state)
    {
        for (int i = 0; i < mMilitarySkillNotices.Length; i++)
        {
            if(mMilitarySkillNotices[i] != null)
                mMilitarySkillNotices[i].SetActive(state);
        }
        OnNotifyMainNotice();
    }
    void OnNotifyGetBankBouns(bool rState)
    {
        for (int i = 0; i < mBankBounsNotices.Length; i++)
        {
            if (mBankBounsNotices[i] != null)
                mBankBounsNotices[i].SetActive(rState);
        }
    }

    void OnNotifyBuildUpgrade(bool state)
    {
        for (int i = 0; i < mBuildCanUpgradeNotices.Length; i++)
        {
            mBuildCanUpgradeNotices[i].SetActive(state);
        }
    }

    /// <summary>
    /// The shared main red dot is the OR of the donate and military tips, read from UIMainTips
    /// rather than passed in, so both handlers call this after updating their own objects. Bank
    /// bonus and building upgrade states do not feed it.
    /// </summary>
    void OnNotifyMainNotice()
    {
        bool state = UIMainTips.Instance.GetTipState(UIMainTips.MainTipType.FamilyDonateCount) ||
                     UIMainTips.Instance.GetTipState(UIMainTips.MainTipType.FamilyMilitarySkill);
        for(int i = 0; i < mMainNotices.Length; i++)
        {
            if(mMainNotices[i] != null)
            mMainNotices[i].SetActive(state);
        }
    }

    void OnNotifyDonateNotice(bool state)
    {
        for (int i = 0; i < mDonateNotices.Length; i++)
        {
            if(mDonateNotices[i] != null)
                mDonateNotices[i].SetActive(state);
        }
        OnNotifyMainNotice();
    }
}

/// <summary>
/// Open arguments for UIFamily: select is the starting tab, and mChildTab, when not empty, names a
/// single page to activate on open.
/// </summary>
public class UIFamilyData : UIData
{
    public eFunctionType select = eFunctionType.Family;

    public string mChildTab = "";

    public UIFamilyData(eFunctionType mType,string rChildTab = "")
    {
        select = mType;
        mChildTab = rChildTab;
    }
}
