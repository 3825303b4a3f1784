/*
 * Shows the home world-boss panel. Init registers for the server's boss-state reply and requests
 * it; the reply builds one tab per level section, and ShowTip marks sections that have a reachable
 * live boss and toggles one on. Toggling a tab (OnToggleChange) records the section in
 * mCurSelLevelSec, fills the boss grid and clicks its first entry, which calls ShowRightById.
 * Init(info, state) draws the cost line, the boss state and the button state. FixedUpdate runs a
 * countdown for the selected section, and enterWar chooses between free entry, a currency exchange
 * prompt or a confirmation dialog. WorldBossHomeGlbItem reuses all of this with its own function
 * type, message key and server calls, and has no entry cost checks.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldBossHomeItem  : WorldBossItemBase
{
    public GameObject m_teamBtn;
    public GameObject m_goBtn;
    public GameObject ruleTips;
    public UIGrid mBossGrid;
    public UIScrollView mBossScrollView;
    public SmallBossItem mBossItem;
    public UIMainGeneralItem mDayCount;
    public UIMainGeneralItem costItem;
    public UIMainGeneralItem[] mEnterLimit;

    /// <summary>
    /// Section numbers from WorldBossSetting in tab order; tab i in leftGrid corresponds to
    /// mSectionList[i], which ShowTip and OnTabItemCallBack rely on.
    /// </summary>
    protected List<int> mSectionList;
    /// <summary>
    /// Bosses of the currently toggled section; index i matches the i-th SmallBossItem built in
    /// OnToggleChange.
    /// </summary>
    protected List<WorldBossItemInfo> mBossList;

    /// <summary>
    /// Section picked by the active tab, and also the key within TASKGROUP for that section's
    /// timer; it stays 0 until OnToggleChange runs, and FixedUpdate does nothing while it is 0 or
    /// below.
    /// </summary>
    protected int mCurSelLevelSec = 0;
    /// <summary>
    /// Task group read per section by FixedUpdate and enterWar, and with key 12 by
    /// WorldBossHomeGlbItem for its remaining-count text.
    /// </summary>
    protected int TASKGROUP = 3122;
    public UILabel vipnotice;

    /// <summary>
    /// The function type selects which sections and bosses WorldBossSetting returns, and it also
    /// enables the countdown in FixedUpdate.
    /// </summary>
    public override eFunctionType GetFunctionType()
    {
        return eFunctionType.eFunctionType_HomeWorldBossInfo;
    }

    /// <summary>
    /// Registers S2cGetBossStateInfo for the reply, then asks the server for the home boss states;
    /// the tabs and boss lists are built from that reply.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        Messenger<List<BossStateInfo>>.AddListener("Key_GetHomeWorldBossStateInfo", S2cGetBossStateInfo);
        Networking.RemoteProcedureCall.CallServerScript("WorldBossCmd", "GetHomeBossState");
    }

    protected override void UnInit()
    {
        base.UnInit();
        Messenger<List<BossStateInfo>>.RemoveListener("Key_GetHomeWorldBossStateInfo", S2cGetBossStateInfo);
    }

    void FixedUpdate()
    {
        // The Glb subclass overrides GetFunctionType and writes a remaining-count text into
        // mDayCount, so this guard keeps the countdown from overwriting it.
        if (GetFunctionType() != eFunctionType.eFunctionType_HomeWorldBossInfo)
            return;

        if (mCurSelLevelSec <= 0)
            return;

        // Remaining time is the stored task value for the section minus the current game time. For
        // example, a stored 1000 with a current time of 940 gives 60, which is formatted by
        // UIHelper.ChangeTime; a result of 0 or less hides the label.
        int nRevival = Player.me.GetTaskValue(TASKGROUP, mCurSelLevelSec) - (int)GameUtils.GetTime();
        if (nRevival <= 0)
        {
            if (mDayCount.mExtObj.activeSelf)
                mDayCount.mExtObj.SetActive(false);
            return;
        }

        if (!mDayCount.mExtObj.activeSelf)
            mDayCount.mExtObj.SetActive(true);
        mDayCount.mDes.text = UIHelper.ChangeTime(nRevival);
    }

    /// <summary>
    /// Server reply handler: stores the states for GetStateInfoById, rebuilds one tab per section
    /// through OnTabItemCallBack, then lets ShowTip pick the tab to switch on.
    /// </summary>
    protected void S2cGetBossStateInfo(List<BossStateInfo> info)
    {
        mBossStateInfo = info;
        mSectionList = Singleton<WorldBossSetting>.Instance.GetBossLevelSectionList(GetFunctionType());

        UIHelper.InitItem<UIMainGeneralItem>(leftGrid.transform, leftBtnItem, mSectionList.Count, OnTabItemCallBack);
        leftGrid.Reposition();
        ShowTip();
    }

    private void OnTabItemCallBack(UIMainGeneralItem item, int index)
    {
        int section = mSectionList[index];
        // OnToggleChange parses the name 'TabItem_<section>' back, so the section number must stay
        // after the first underscore.
        item.gameObject.name = "TabItem_" + section;
        item.mDes.text = string.Format("第{0}層", section);
        // Every tab starts off; ShowTip then turns one of them on.
        item.mExtObj.GetComponent<UIToggle>().Set(false);
    }

    public override void OnClickEvent(GameObject obj)
    {
        // Object names are split on '_': the first part picks the action, and for 'BossItem_<id>'
        // the second part is the boss id, parsed with int.Parse.
        string[] name = obj.name.Split('_');
        switch (name[0])
        {
            case "BossItem":
                {
                    if (curSelectItem != null)
                        curSelectItem.mExtSpr.gameObject.SetActive(false);
                    UIMainGeneralItem item = obj.GetComponent<UIMainGeneralItem>();
                    curSelectItem = item;
                    curSelectItem.mExtSpr.gameObject.SetActive(true);
                    int id = int.Parse(name[1]);
                    ShowRightById(id);
                    break;
                }
            case "enterWar":
                {
                    WorldBossHomeItemInfo bossinfo = mInfo as WorldBossHomeItemInfo;
                    // Entry skips the cost when the VIP level reaches freeCostVipLevel or the
                    // section timer is still running (the same difference FixedUpdate uses). In
                    // that case it closes the panel, asks the server for entry and stores the
                    // target as ',mapId,x,y' in HomeWorldBossUI.posLink.
                    int nRevival = Player.me.GetTaskValue(TASKGROUP, mCurSelLevelSec) - (int)GameUtils.GetTime();
                    if (Player.me.curVipLevel >= bossinfo.freeCostVipLevel || nRevival > 0)
                    {
                        UIManager.Instance.CloseUI("UIWorldBoss");
                        Networking.RemoteProcedureCall.CallServerScript("WorldBossCmd", "ApplyInHomeBoss", bossinfo.index);
                        HomeWorldBossUI.posLink = string.Format(",{0},{1},{2}", bossinfo.mapId, bossinfo.Pos.x, bossinfo.Pos.y);
                        break;
                    }

                    // Otherwise the cost is checked. The direct exchange opens only when the bag
                    // holds no cost item at all and the currency is below cost, and it asks for
                    // the shortfall: cost 50 with 20 owned asks for 30. Every other case,
                    // including a partial item stack, opens the UIHomeWBTips confirmation with the
                    // boss index.
                    int itemNum = ItemManager.instance.GetItemNumInBag(bossinfo.costItem.itemIndex);
                    if (itemNum < bossinfo.costItem.materialNum)
                    {
                        int ecNum = Player.me.GetMyECNum(bossinfo.costType);
                        if (itemNum <= 0 && ecNum < bossinfo.cost)
                        {
                            UIManager.Instance.ShowDirectExchange(bossinfo.costType, bossinfo.cost - ecNum);
                            break;
                        }
                    }
                    UIManager.Instance.OpenUI("UIHomeWBTips", new UIHomeWBTipsData()
                    {
                        showType = UIHomeWBTipsData.ShowType.emMsgBoxTips,
                        val = bossinfo.index
                    });
                    break;
                }
            case "fastMakeTeam":
                {
                    DoMakeTeam();
                    break;
                }
            case "goshop":
                { 
                    UIManager.Instance.OpenUI("UIIBShop", new UIIBshopData(eFunctionType.IBShop_Boss, ""));
                    break;
                }
        }

    }
    /// <summary>
    /// Closes the boss panel and opens the team UI preset to the first team target of type 16, or 0
    /// when the setting returns null. A player outside a team gets UITeamData(targetId), a captain
    /// gets UITeamData(true, targetId), and a plain member gets the team UI without data.
    /// </summary>
    protected void DoMakeTeam()
    {
        UIManager.Instance.CloseUI("UIWorldBoss");

        int targetType = 16;
        int targetId = 0;
        List<TeamTargetInfo> teamTargetList = Singleton<TeamSetting>.Instance.GetTeamTargetInfos(targetType);
        if (teamTargetList != null)
        {
            targetId = teamTargetList[0].mTargetId;
        }

        if (false == TeamMgr.Instance.IsInTheTeam())
        {
            UIManager.Instance.OpenUI("UITeam", new UITeamData(targetId));
        }
        else if (TeamMgr.Instance.IsCaptain())
        {
            UIManager.Instance.OpenUI("UITeam", new UITeamData(true, targetId));
        }
        else
        {
            UIManager.Instance.OpenUI("UITeam");
        }
    }
    public override void Init(WorldBossItemInfo info, BossStateInfo state)
    {
        base.Init(info, state);
        WorldBossHomeItemInfo bossinfo = info as WorldBossHomeItemInfo;
        // The enter-limit labels show the boss level and the first value of RefreshTimeList in
        // seconds, so RefreshTimeList must hold at least one value.
        mEnterLimit[0].mDes.text = bossinfo.bossLevel.ToString() + "級";
        mEnterLimit[1].mDes.text = bossinfo.RefreshTimeList[0].ToString() + "秒";
        Item commonItem = ItemSetting.CreateItem(bossinfo.costItem.itemIndex);
        if (commonItem != null)
        {
            costItem.mExtObj.SetActive(true);
            UIPropItem item = costItem.mExtObj.GetComponent<UIPropItem>();
            item.Init(commonItem);
            item.FastSetClickDefault();
            int num = ItemManager.instance.GetItemNumInBag(bossinfo.costItem.itemIndex);
            // With enough cost items, the count uses the [5B5574] colour tag and the bag total is
            // shown. vipnotice is blanked once the VIP level reaches freeCostVipLevel; otherwise
            // it names that level as the free threshold.
            if (num >= bossinfo.costItem.materialNum)
            {
                item.mNumLabel.text = string.Format("[5B5574]{0}[-]", bossinfo.costItem.materialNum);
                costItem.mDes.text = string.Format("[5B5574]剩餘數量：[015E00]{0}[-][-]", num);

                if (Player.me.curVipLevel >= bossinfo.freeCostVipLevel)
                {
                    vipnotice.text = string.Format("");
                }
                else
                {
                    vipnotice.text = string.Format("VIP{0}免費", bossinfo.freeCostVipLevel );
                }
            }
            else
            {
                // When items are short, the required count gets the [AC0909] tag and the
                // description offers the VIP level or the currency price. The price is wrapped in
                // [AC0909] when the player's currency is below cost, and the VIP part is too when
                // the VIP level is below freeCostVipLevel.
                item.mNumLabel.text = string.Format("[AC0909]{0}[-]", bossinfo.costItem.materialNum);

                if (Player.me.curVipLevel >= bossinfo.freeCostVipLevel)
                {
                    vipnotice.text = string.Format("");

                    if (Player.me.GetMyECNum(bossinfo.costType) < bossinfo.cost)
                    {
                        costItem.mDes.text = string.Format("[5B5574] VIP{0} 或{1}[AC0909]{2}[-] 或[-]",
                            bossinfo.freeCostVipLevel, UIHelper.ParseCurrency2LabelName((int)bossinfo.costType), bossinfo.cost);
                    }
                    else
                    {
                        costItem.mDes.text = string.Format("[5B5574] VIP{0} 或{1}{2} 或[-]",
                            bossinfo.freeCostVipLevel, UIHelper.ParseCurrency2LabelName((int)bossinfo.costType), bossinfo.cost);
                    }
                }else
                {
                    vipnotice.text = string.Format("VIP{0}免費", bossinfo.freeCostVipLevel);

                    if (Player.me.GetMyECNum(bossinfo.costType) < bossinfo.cost)
                    {
                        costItem.mDes.text = string.Format("[5B5574][AC0909] VIP{0} [-]或{1}[AC0909]{2}[-] 或[-]",
                            bossinfo.freeCostVipLevel, UIHelper.ParseCurrency2LabelName((int)bossinfo.costType), bossinfo.cost);
                    }
                    else
                    {
                        costItem.mDes.text = string.Format("[5B5574][AC0909] VIP{0} [-]或{1}{2} 或[-]",
                            bossinfo.freeCostVipLevel, UIHelper.ParseCurrency2LabelName((int)bossinfo.costType), bossinfo.cost);
                    }
                }
            }
        }

        // bOpen is true when the boss is not alive: the selected item's icon turns grey and its
        // extra label is shown, with the '未刷新' text set only when nRevTime is 0. A live boss gets
        // a white icon and a hidden label.
        bool bOpen = !state.bLive;
        if (bOpen)
        {
            curSelectItem.mIcon.color = Color.grey;
            curSelectItem.mExtLabel.gameObject.SetActive(true);
            if (state.nRevTime == 0)
            {
                curSelectItem.mExtLabel.text = "未刷新";
            }
        }
        else
        {
            curSelectItem.mExtLabel.gameObject.SetActive(false);
            curSelectItem.mIcon.color = Color.white;
        }

        m_teamBtn.SetActive(true);
        m_goBtn.GetComponent<Collider>().enabled = true;
        m_goBtn.transform.Find("Sprite").GetComponent<UISprite>().color = Color.white;

        InitBtnState(info, state);
    }

    /// <summary>
    /// A section counts as open when any of its bosses is alive and the player's level lies in
    /// [bossLevel, bossLevel + 199]; bossLevel 100 admits levels 100 to 299. Open sections show
    /// their icon and the last open one is toggled on. When none is open, index stays 0 and the
    /// first tab is chosen.
    /// </summary>
    protected override void ShowTip()
    {
        List<Transform> transList = leftGrid.GetChildList();
        int index = 0;
        for (int i = 0; i < transList.Count; i++)
        {
            int sec = mSectionList[i];
            List<WorldBossItemInfo> infoList = Singleton<WorldBossSetting>.Instance.GetBossList(sec, GetFunctionType());

            bool bOpen = false;
            for (int j = 0; j < infoList.Count; j++)
            {
                BossStateInfo state = GetStateInfoById(infoList[j].index);
                if (state.bLive && Player.me.GetLevel() >= infoList[j].bossLevel && Player.me.GetLevel() <= infoList[j].bossLevel + 199)
                {
                    bOpen = true;
                    break;
                }
            }
            if (bOpen)
            {
                transList[i].GetComponent<UIMainGeneralItem>().mIcon.gameObject.SetActive(true);
                index = i;
            }
            else
            {
                transList[i].GetComponent<UIMainGeneralItem>().mIcon.gameObject.SetActive(false);
            }
        }

        transList[index].GetComponent<UIMainGeneralItem>().mExtObj.GetComponent<UIToggle>().Set(true);
        ShowBossTip();
    }


    /// <summary>
    /// Hides every boss marker, then shows it again for bosses that are alive and inside the same
    /// level window as ShowTip. Child names must be '&lt;prefix&gt;_&lt;id&gt;' so that the id can
    /// be parsed.
    /// </summary>
    protected void ShowBossTip()
    {
        List<Transform> transList = mBossGrid.GetChildList();
        for (int i = 0; i < transList.Count; i++)
        {
            UIMainGeneralItem item = transList[i].GetComponent<UIMainGeneralItem>();
            item.mExtObj.SetActive(false);

            string[] name = transList[i].name.Split('_');
            int id = int.Parse(name[1]);
            WorldBossItemInfo info = Singleton<WorldBossSetting>.Instance.GetBossItemById(id, GetFunctionType());
            BossStateInfo state = GetStateInfoById(id);
            if (state.bLive && Player.me.GetLevel() >= info.bossLevel && Player.me.GetLevel() <= info.bossLevel + 199)
            {
                item.mExtObj.SetActive(state.bLive);
            }
        }
    }

    /// <summary>
    /// Only the player's level decides the button: inside [bossLevel, bossLevel + 199] the extra
    /// object is shown, otherwise it is hidden. state is not consulted, and mDes is hidden in both
    /// cases.
    /// </summary>
    private void InitBtnState(WorldBossItemInfo info, BossStateInfo state)
    {
        int level = Player.me.GetLevel();
        if (level >= info.bossLevel && level <= info.bossLevel + 199)
        {
            btnInfo.mDes.gameObject.SetActive(false);
            btnInfo.mExtObj.SetActive(true);
        }
        else
        {
            btnInfo.mDes.gameObject.SetActive(false);
            btnInfo.mExtObj.SetActive(false);
        }
    }

    /// <summary>
    /// Reacts only to the toggle that became active, and only while this component is enabled. The
    /// parent name 'TabItem_&lt;section&gt;' gives the section, whose boss list rebuilds the grid;
    /// the scroll view is then reset to its start.
    /// </summary>
    public void OnToggleChange()
    {
        if (!enabled || UIToggle.current == null)
            return;
        if (UIToggle.current.value)
        {
            Transform parent = UIToggle.current.transform.parent;
            string[] name = parent.name.Split('_');
            mCurSelLevelSec = System.Convert.ToInt32(name[1]);
            mBossList = Singleton<WorldBossSetting>.Instance.GetBossList(mCurSelLevelSec, GetFunctionType());

            UIHelper.InitItem<SmallBossItem>(mBossGrid.transform, mBossItem, mBossList.Count, OnBossItemCallBack);
            mBossGrid.Reposition();
            mBossScrollView.ResetPosition();
            ShowBossTip();
        }
    }

    public void ShowTips()
    {
        ruleTips.SetActive(true);
    }

    public void CloseTips()
    {
        ruleTips.SetActive(false);
    }

    /// <summary>
    /// Per-boss callback: the revive time passed on is nRevTime minus the current time. The first
    /// item is clicked from code so that a boss is selected as soon as a section opens, and
    /// OnClickEvent needs its GameObject name in the form 'BossItem_&lt;id&gt;'.
    /// </summary>
    private void OnBossItemCallBack(SmallBossItem item, int index)
    {
        WorldBossItemInfo info = mBossList[index];
        BossStateInfo state = GetStateInfoById(info.index);
        item.InitBossState(info, state);
        item.InitReviveTime(state.nRevTime - (int)GameUtils.GetTime());
        if (index == 0)
        {
            OnClickEvent(item.gameObject);
        }
    }

}

/// <summary>
/// Global variant: its own function type makes WorldBossSetting return a different set of sections
/// and bosses, and keeps FixedUpdate idle.
/// </summary>
public class WorldBossHomeGlbItem : WorldBossHomeItem
{
    public override eFunctionType GetFunctionType()
    {
        return eFunctionType.eFunctionType_HomeWorldBossGlbInfo;
    }

    /// <summary>
    /// Registers the Glb reply key and asks for the Glb states. It shows the remaining entries as 5
    /// minus the task value at key 12, so 2 used gives '3次'.
    /// </summary>
    protected override void Init()
    {
        Messenger<List<BossStateInfo>>.AddListener("Key_GetHomeWorldBossGlbStateInfo", S2cGetBossStateInfo);
        Networking.RemoteProcedureCall.CallServerScript("WorldBossCmd", "GetHomeBossStateGlb");
        if (!mDayCount.mExtObj.activeSelf)
            mDayCount.mExtObj.SetActive(true);
        mDayCount.mDes.text = string.Format("{0}次", 5 - Player.me.GetTaskValue(TASKGROUP, 12));
    }

    protected override void UnInit()
    {
        // ResetModle runs before the Glb listener registered in Init is removed.
        ResetModle();
        Messenger<List<BossStateInfo>>.RemoveListener("Key_GetHomeWorldBossGlbStateInfo", S2cGetBossStateInfo);
    }

    public override void OnClickEvent(GameObject obj)
    {
        string[] name = obj.name.Split('_');
        switch (name[0])
        {
            case "BossItem":
                {
                    if (curSelectItem != null)
                        curSelectItem.mExtSpr.gameObject.SetActive(false);
                    UIMainGeneralItem item = obj.GetComponent<UIMainGeneralItem>();
                    curSelectItem = item;
                    curSelectItem.mExtSpr.gameObject.SetActive(true);
                    int id = int.Parse(name[1]);
                    ShowRightById(id);
                    break;
                }
            case "enterWar":
                {
                    // Entry here has no VIP, timer or cost checks: it closes the panel, sends
                    // ApplyInHomeBossGlb with the boss index and stores the ',mapId,x,y' link.
                    WorldBossHomeItemInfo bossinfo = mInfo as WorldBossHomeItemInfo;
                    UIManager.Instance.CloseUI("UIWorldBoss");
                    Networking.RemoteProcedureCall.CallServerScript("WorldBossCmd", "ApplyInHomeBossGlb", bossinfo.index);
                    HomeWorldBossUI.posLink = string.Format(",{0},{1},{2}", bossinfo.mapId, bossinfo.Pos.x, bossinfo.Pos.y);
                    break;
                }
            case "fastMakeTeam":
                {
                    DoMakeTeam();
                    break;
                }
            case "goshop":
                {
                    UIManager.Instance.OpenUI("UIIBShop", new UIIBshopData(eFunctionType.IBShop_Boss, ""));
                    break;
                }
        }

    }
}
