/*
 * Draws and gates personal world-boss entry. WorldBossLimit holds a VIP table of daily entry
 * maximums and fills the limit, cost and 'current/max' labels. WorldBossSingleItem builds every
 * boss state locally as alive and asks WorldBossLimit for counts and the cost item. It gates the
 * enter button on remaining count, VIP level and cost before asking the server. Running out of
 * entries, or clicking add count, opens the VIP purchase view built from the same table.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldBossLimit : MonoBehaviour
{
    public UIMainGeneralItem dailyCount;
    public UIMainGeneralItem costItem;
    public UIMainGeneralItem enterLimit; 

    /// <summary>
    /// VIP等级提示
    /// </summary>
    public UISprite notice;

    /// <summary>
    /// VIP thresholds in ascending order; GetMaxCount stops at the first unmet entry, so the order
    /// matters.
    /// </summary>
    private List<VipMaxCount> mVipMaxCountList = new List<VipMaxCount>();

    public struct VipMaxCount
    {
        public int nMinVipLevel;
        public int nCount;
    }

    /// <summary>
    /// VIP 8 raises the daily maximum to 3 and VIP 10 raises it to 4; below VIP 8 the setting's
    /// PERSONALBOSS_MAXCOUNT applies.
    /// </summary>
    WorldBossLimit()
    {
        mVipMaxCountList.Add(new VipMaxCount() { nMinVipLevel = 8, nCount = 3 });
        mVipMaxCountList.Add(new VipMaxCount() { nMinVipLevel = 10, nCount = 4 });
    }

    public void Init(WorldBossSingleItemInfo info)
    {
        // A VIP requirement is shown only when freeCostVipLevel is above 0. It gets the [AC0909]
        // tag and the notice sprite appears when the player is below it; without a requirement the
        // notice sprite is left as it was.
        if (info.freeCostVipLevel > 0)
        {
            if (Player.me.curVipLevel >= info.freeCostVipLevel)
            {
                enterLimit.mDes.text = string.Format("[5B5574]{0}級 且[-] [5B5574]VIP{1}[-]", info.bossLevel, info.freeCostVipLevel);
                notice.gameObject.SetActive(false);
            }
            else
            {
                enterLimit.mDes.text = string.Format("[5B5574]{0}級 且[-] [AC0909]VIP{1}[-]", info.bossLevel, info.freeCostVipLevel);
                notice.gameObject.SetActive(true);
            }
        }
        else
        {
            enterLimit.mDes.text = string.Format("[5B5574]{0}級[-]", info.bossLevel);
        }    

        ItemIndex itemId = GetCostItem();
        Item commonItem = ItemSetting.CreateItem(itemId);
        if (commonItem != null)
        {
            costItem.mExtObj.SetActive(true);
            UIPropItem item = costItem.mExtObj.GetComponent<UIPropItem>();
            item.Init(commonItem);
            item.FastSetClickDefault();
            int num = ItemManager.instance.GetItemNumInBag(itemId);
            // One cost item is needed per entry. With none in the bag the currency price is
            // offered instead, tagged [AC0909] when the player holds less than cost.
            if (num > 0)
            {
                item.mNumLabel.text = string.Format("[5B5574]1[-]");
                costItem.mDes.text = string.Format("[5B5574]剩餘數量：[015E00]{0}[-][-]", num);
            }
            else
            {
                item.mNumLabel.text = string.Format("[AC0909]1[-]");
                if (Player.me.GetMyECNum(info.costType) < info.cost)
                {
                    costItem.mDes.text = string.Format("[5B5574]或{0}[AC0909]{1}[-][-]", UIHelper.ParseCurrency2LabelName((int)info.costType), info.cost);
                }
                else
                {
                    costItem.mDes.text = string.Format("[5B5574]或{0}{1}[-]", UIHelper.ParseCurrency2LabelName((int)info.costType), info.cost);
                }
            }
        }
        // Max 3 with one entry used shows '2/3'.
        dailyCount.mDes.text = string.Format("{0}/{1}", GetCurCount(), GetMaxCount());
    }


    public ItemIndex GetCostItem()
    {
        return new ItemIndex()
        {
            nGenre = 18,
            nDetailType = 232,
            nParticular = 1,
            nLevel = 1
        };
    }

    /// <summary>
    /// Picks the first table entry the player has not reached, or the last entry once all are
    /// reached. VIP 9 gets (10, 4), VIP 5 gets (8, 3) and VIP 12 gets (10, 4). Returns true in
    /// every case.
    /// </summary>
    public bool GetNextVipMaxCount(out VipMaxCount count)
    {
        count = mVipMaxCountList[mVipMaxCountList.Count - 1];

        foreach (var item in mVipMaxCountList)
        {
            if (Player.me.curVipLevel < item.nMinVipLevel)
            {
                count = item;
                break;
            }
        }
        return true;
    }

    /// <summary>
    /// Scans the whole list and keeps the count of the last reached entry. With the ascending table
    /// this matches GetMaxCount: VIP 9 gives 3, and VIP 7 gives the setting default.
    /// </summary>
    public int GetCurMaxCount()
    {
        int ret = Singleton<WorldBossSetting>.Instance.PERSONALBOSS_MAXCOUNT;
        foreach (var item in mVipMaxCountList)
        {
            if (Player.me.curVipLevel >= item.nMinVipLevel)
            {
                ret = item.nCount;
            }
        }
        return ret;
    }

    /// <summary>
    /// Walks the table while thresholds are met. For VIP 9, entry 8 sets 3 and entry 10 stops the
    /// loop, so the result is 3.
    /// </summary>
    public int GetMaxCount()
    {
        int count = Singleton<WorldBossSetting>.Instance.PERSONALBOSS_MAXCOUNT;
        foreach (var item in mVipMaxCountList)
        {
            if (Player.me.curVipLevel < item.nMinVipLevel)
            {
                break;
            }
            count = item.nCount;
        }
        return count;
    }

    /// <summary>
    /// Remaining entries are the maximum minus the count stored under the setting's personal-boss
    /// task group and key, so 3 − 1 = 2.
    /// </summary>
    public int GetCurCount()
    {
        int max = GetMaxCount();
        int cur = max - Player.me.GetTaskValue(Singleton<WorldBossSetting>.Instance.PERSONALBOSS_GROUPID, Singleton<WorldBossSetting>.Instance.PERSONALBOSS_ENTER);
        return cur;
    }

}

public class WorldBossSingleItem : WorldBossItemBase
{
    public WorldBossLimit limit;

    void Awake()
    {
        // The message box that enterWar opens for a low VIP level uses this key, so its answer
        // reaches OnGoRecharge.
        UIManager.Instance.AddMessageBoxListener("WorldBossSingleItemGoRecharge", OnGoRecharge);
    }

    private void OnGoRecharge(bool up)
    {
        // Only a true answer leaves the boss panel for recharge.
        if (up)
        {
            UIManager.Instance.CloseUI("UIWorldBoss");
            UIManager.Instance.OpenUI("UIRecharge");
        }
    }

    public override eFunctionType GetFunctionType()
    {
        return eFunctionType.SingleWorldBoss;
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
        switch (obj.name)
        {
            case "enterWar":
                {
                    // Checks run in order. No entries left opens the VIP purchase view, a VIP
                    // level below freeCostVipLevel asks the player to recharge, and no cost item
                    // with too little currency opens the exchange for the shortfall. Only after
                    // all three does the panel close and ApplyIn go out with the boss index.
                    if (limit.GetCurCount() == 0)
                    {
                        OpenBuyVip();
                        break;
                    }


                    WorldBossSingleItemInfo bossinfo = mInfo as WorldBossSingleItemInfo;
                    if (Player.me.curVipLevel < bossinfo.freeCostVipLevel)
                    {
                        UIManager.Instance.ShowMessageBox("你的VIP等級不足。", "WorldBossSingleItemGoRecharge", eBtnType.Both, "儲值", "取消", "提 示", null);
                        break;
                    }

                    int itemNum = ItemManager.instance.GetItemNumInBag(limit.GetCostItem());
                    int ecNum = Player.me.GetMyECNum(bossinfo.costType);
                    if (itemNum <= 0 && ecNum < bossinfo.cost)
                    {
                        UIManager.Instance.ShowDirectExchange(bossinfo.costType, bossinfo.cost - ecNum);
                        break;
                    }

                    UIManager.Instance.CloseUI("UIWorldBoss");
                    Networking.RemoteProcedureCall.CallServerScript("SingleWorldBossCmd", "ApplyIn", bossinfo.index);
                    break;
                }
            case "addCount":
                {
                    OpenBuyVip();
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
    /// No server state is requested. Every boss from the setting gets a state marked alive, with
    /// its index stored in nCount, and an existing list is cleared and reused; then the selection
    /// and tips are redrawn.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        if (mBossStateInfo == null)
        {
            mBossStateInfo = new List<BossStateInfo>();
        }
        else
        {
            mBossStateInfo.Clear();
        }

        foreach (var item in Singleton<WorldBossSetting>.Instance.GetBossList(GetFunctionType()))
        {
            BossStateInfo state = new BossStateInfo();
            state.nCount = item.index;
            state.bLive = true;
            mBossStateInfo.Add(state);
        }

        Init(curSelectItem);
        ShowTip();
    }

    /// <summary>
    /// Each left-grid child named '&lt;prefix&gt;_&lt;id&gt;' has its marker hidden. The marker is
    /// shown again only when that boss is alive, inside [bossLevel, bossLevel + 199], and entries
    /// remain.
    /// </summary>
    protected override void ShowTip()
    {
        List<Transform> transList = leftGrid.GetChildList();
        for (int i = 0; i < transList.Count; i++)
        {
            UIMainGeneralItem item = transList[i].GetComponent<UIMainGeneralItem>();
            item.mExtObj.SetActive(false);

            string[] name = transList[i].name.Split('_');
            int id = int.Parse(name[1]);
            List<WorldBossItemInfo> infoList = Singleton<WorldBossSetting>.Instance.GetBossList(GetFunctionType());
            for (int j = 0; j < infoList.Count; j++)
            {
                BossStateInfo state = GetStateInfoById(infoList[j].index);
                if (infoList[j].index == id && state.bLive && Player.me.GetLevel() >= infoList[j].bossLevel
                    && Player.me.GetLevel() <= infoList[j].bossLevel + 199)
                {
                    item.mExtObj.SetActive(state.bLive && limit.GetCurCount() > 0);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Builds three rows for UIBuyVip. current uses the remaining count with the next threshold;
    /// self uses the player's current maximum and VIP level; next uses the next entry's count with
    /// the higher of the player's VIP level and that threshold. VIP 12 therefore gets next (4, 12).
    /// </summary>
    void OpenBuyVip()
    {
        WorldBossLimit.VipMaxCount count;
        if (limit.GetNextVipMaxCount(out count))
        {
            UIBuyVipData data = new UIBuyVipData();
            data.current = new BuyVipData();
            data.current.count = limit.GetCurCount();
            data.current.vipLevel = count.nMinVipLevel;
            data.self = new BuyVipData();
            data.self.count = limit.GetCurMaxCount();
            data.self.vipLevel = Player.me.curVipLevel;
            data.next = new BuyVipData();
            data.next.count = count.nCount;
            data.next.vipLevel = Player.me.curVipLevel > count.nMinVipLevel ? Player.me.curVipLevel : count.nMinVipLevel;
            UIManager.Instance.OpenUI("UIBuyVip", data);
        }
    }

    public override void Init(WorldBossItemInfo info, BossStateInfo state)
    {
        base.Init(info, state);
        // The cast needs a WorldBossSingleItemInfo; any other info type throws
        // InvalidCastException.
        limit.Init((WorldBossSingleItemInfo)info);
        InitBtnState(info, state);
    }

    private void InitBtnState(WorldBossItemInfo info, BossStateInfo state)
    {
        // Dead bosses hide the button; live ones show it only inside the level window, so
        // bossLevel 100 admits levels 100 to 299.
        if (!state.bLive)
        {
            btnInfo.mDes.gameObject.SetActive(false);
            btnInfo.mExtObj.SetActive(false);
            return;
        }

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
}
