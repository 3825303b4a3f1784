/*
 * Main tower window with a cumulative-reward panel (ShowRightTop), a next-floor panel with sweep
 * button (ShowRightBottom) and a preview list of unreached cumulative rewards (ShowViewPage).
 * OpenWindow caches two progress values from TaskGroupId, creates the hidden item template the
 * reward grids clone, subscribes to task-value changes, then draws all three; a change in either
 * tower group re-reads the values and redraws only the top and bottom panels. Clicks are
 * dispatched by GameObject name, and the panels rename buttons to carry the reward id or sweep
 * tier that OnClickEvent parses.
 */
using System;
using UnityEngine;

public class UILockMonsterTower : UIBase {

    public UILabel rightTopDesc;
    public UILabel mTime;
    public UIGrid mTopRewardGrid;
    public GameObject noneObj;
    public UIMainGeneralItem mGetBtn;

    public UIMainGeneralItem mSweepBtn;


    public UILabel floorDesc;
    public UILabel historyDesc;
    public UILabel battlePointLab;
    public UILabel expLab;
    public UIGrid mBottomGrid;

    public GameObject viewPage;
    public UIGrid viewGrid;
    public BattleLvRewardItem mTempItem;

    private int nCurMaxLevel;
    private int nMaxLevel;

    private UIPropItem mTemp;             //扫荡奖励预览

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        // nCurMaxLevel is task 2 and nMaxLevel task 1 of TaskGroupId; the floor shown is
        // nCurMaxLevel + 1 and nMaxLevel is shown as the historic best.
        nCurMaxLevel = Player.me.GetTaskValue(LockMonsterTowerMgr.TaskGroupId, 2);
        nMaxLevel = Player.me.GetTaskValue(LockMonsterTowerMgr.TaskGroupId, 1);

        // Must exist before ShowRightTop and ShowRightBottom, which clone it.
        mTemp = UIPropItemMgr.Instance.GetPropItem(this, mTopRewardGrid.transform, Vector3.zero, "temp");
        mTemp.gameObject.SetActive(false);

        Messenger<int, int>.AddListener("Key_TaskValueChange", this.OnTaskValueChange);
        
        ShowRightBottom();
        ShowRightTop();
        ShowViewPage();
    }

    private void OnTaskValueChange(int nGroupId, int nTaskId)
    {
        if (nGroupId != LockMonsterTowerMgr.TaskGroupId2 && nGroupId != LockMonsterTowerMgr.TaskGroupId)
        {
            return;
        }
        nCurMaxLevel = Player.me.GetTaskValue(LockMonsterTowerMgr.TaskGroupId, 2);
        nMaxLevel = Player.me.GetTaskValue(LockMonsterTowerMgr.TaskGroupId, 1);
        ShowRightTop();
        ShowRightBottom();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);

        // The name prefix before '_' picks the action; for GetReward and sweepBtn the part after
        // it must be an integer, or int.Parse throws.
        string[] ss = obj.name.Split('_');
        switch (ss[0])
        {
            case "closeView":
                viewPage.SetActive(false);
                break;
            case "beginFight":
                Close();
                LockMonsterTowerMgr.Challenge();
                break;
            case "GetReward":
                int id = int.Parse(ss[1]);
                LockMonsterTowerMgr.GetReward(id);
                break;
            case "sweepBtn":
                int nType = int.Parse(ss[1]);
                var define = Singleton<LockMonsterTowerSetting>.Instance.mMonsterDefine;
                // Tier 1 (VIP below nPassNeedVip) sends no sweep and opens the top-up prompt. Tier
                // 2 pays: with a cost of 50 and 30 held, the exchange dialog asks for the missing
                // 20, otherwise the sweep is sent. Tier 3 sweeps without checking currency.
                if (nType == 1)
                {
                    UIManager.Instance.ShowEcNumNotEnough(eCurrencyType.EC_TYPE_XIANYU, "VIP等級不足,是否前往儲值介面");
                }
                else if (nType == 2)
                {
                    int money = Player.me.GetMyECNum(define.nCostMoneyType);
                    if (money < define.nCostMoneyNum)
                    {
                        UIManager.Instance.ShowDirectExchange((eCurrencyType)define.nCostMoneyType, define.nCostMoneyNum - money);
                    }
                    else
                    {
                        LockMonsterTowerMgr.DoSweep();
                    }
                }
                else if (nType == 3)
                {
                    LockMonsterTowerMgr.DoSweep();
                }
                break;
            case "gorank":
                UIManager.Instance.OpenUI("UIRank", new UIRankData((int)RankMgr.RankType.LockMonsterTower), "");
                break;
            default:
                break;

        }
    }
    
    /// <summary>
    /// 镇魔塔累计击杀
    /// </summary>
    private void ShowRightTop()
    {
        // Picks the same entry as the small reward panel: the first reached reward still at 0 or
        // less, else the next one not marked 1.
        var monsterLevel = Singleton<LockMonsterTowerSetting>.Instance.GetDailyInfo(nMaxLevel);
        if (monsterLevel == null)
        {
            mTopRewardGrid.transform.parent.gameObject.SetActive(false);
            noneObj.SetActive(true);
            return;
        }
        noneObj.SetActive(false);
        mTopRewardGrid.transform.parent.gameObject.SetActive(true);

        //领取奖励
        for (int i = 0; i < monsterLevel.rewardList.Count; i++)
        {
            var obj = mTopRewardGrid.AddChildFromTemplate(mTemp.gameObject, i.ToString());

            var prop = obj.GetComponent<UIPropItem>();
            prop.Init(monsterLevel.rewardList[i]);
            prop.FastSetClickDefault();
        }
        mTopRewardGrid.Reposition();

        //状态
        if (monsterLevel.needMission > nMaxLevel)
        {
            rightTopDesc.text = string.Format("成功守衛第{0}波可領取獎勵", monsterLevel.needMission);
            mGetBtn.GetComponent<UIButton>().isEnabled = false;
            mGetBtn.mDes.text = "領取";
            mGetBtn.mExtSpr.gameObject.SetActive(false);
        }
        else
        {
            rightTopDesc.text = string.Format("恭喜達成成功守衛第{0}波獎勵要求", monsterLevel.needMission);
            int value = Player.me.GetTaskValue(LockMonsterTowerMgr.TaskGroupId2, monsterLevel.nId);
            if (value == 0)
            {
                mGetBtn.GetComponent<UIButton>().isEnabled = true;
                mGetBtn.mDes.text = "領取";
                mGetBtn.name = "GetReward_" + monsterLevel.nId;
                mGetBtn.mExtSpr.gameObject.SetActive(true);
            }
            else if (value == 1)
            {
                mGetBtn.GetComponent<UIButton>().isEnabled = false;
                mGetBtn.mDes.text = "已領取";
                mGetBtn.mExtSpr.gameObject.SetActive(false);
            }          
        }
    }
    /// <summary>
    ///  右下角
    /// </summary>
    private void ShowRightBottom()
    {
        // Shows the floor after the current one; past the last configured floor it returns early
        // and the labels keep their earlier text.
        var missionInfo = Singleton<LockMonsterTowerSetting>.Instance.GetMissionInfo(nCurMaxLevel + 1);
        if (missionInfo == null)
        {
            return;
        }

        //层数
        floorDesc.text = string.Format("第{0}波", missionInfo.nId);
        historyDesc.text = string.Format("歷史最高波數：{0}", nMaxLevel);

        //战力
        if (Player.me.curBattlePoint >= missionInfo.nFightPower)
        {
            battlePointLab.text = string.Format("[00FF00]{0}[-]", missionInfo.nFightPower);
        }
        else
        {
            battlePointLab.text = string.Format("[ff0000]{0}[-]", missionInfo.nFightPower);
        }
        //预览奖励
        mBottomGrid.ShowChildren(false);
        for (int i = 0; i < missionInfo.rewardList.Count; i++)
        {
            var obj = mBottomGrid.AddChildFromTemplate(mTemp.gameObject, i.ToString());

            var prop = obj.GetComponent<UIPropItem>();
            prop.Init(missionInfo.rewardList[i]);
            prop.FastSetClickDefault();
        }
        mBottomGrid.Reposition();


        //按钮
        int nVipLv = Player.me.vipLevel;
        var define = Singleton<LockMonsterTowerSetting>.Instance.mMonsterDefine;
        int nPassNeedVip = define.nPassNeedVip;
        int nFreeNeedVip = define.nFreeNeedVip;
        // Sweep tier from VIP level. Example with nPassNeedVip 3 and nFreeNeedVip 6: VIP 2 gives
        // sweepBtn_1, VIP 4 gives sweepBtn_2 with the cost label, VIP 6 or more gives sweepBtn_3.
        // If nFreeNeedVip is not above nPassNeedVip, tier 2 never occurs.
        if (nVipLv < nPassNeedVip)
        {
            mSweepBtn.mExtObj.SetActive(false);
            mSweepBtn.mExtLabel.text = string.Format("VIP{0}可用", nPassNeedVip);
            mSweepBtn.gameObject.name = "sweepBtn_1";
        }
        else if (nVipLv >= nPassNeedVip && nVipLv < nFreeNeedVip)
        {
            mSweepBtn.mExtObj.SetActive(true);
            mSweepBtn.mExtLabel.text = string.Format("VIP{0}免費", nFreeNeedVip);
            mSweepBtn.gameObject.name = "sweepBtn_2";
            mSweepBtn.mExtObj.GetComponent<UILabel>().text = UIHelper.ParseCurrency2LabelName(define.nCostMoneyType) + define.nCostMoneyNum.ToString();
        }
        else
        {
            mSweepBtn.mExtObj.SetActive(false);
            mSweepBtn.mExtLabel.text = "";
            mSweepBtn.gameObject.name = "sweepBtn_3";
        }
        // The highlight sprite shows when sweeping is unlocked and nCurMaxLevel is still below
        // nMaxLevel.
        if (nVipLv >= nPassNeedVip && nCurMaxLevel < nMaxLevel)
        {
            mSweepBtn.mExtSpr.gameObject.SetActive(true);
        }
        else
        {
            mSweepBtn.mExtSpr.gameObject.SetActive(false);
        }
    }

    void ShowViewPage()
    {
        viewPage.SetActive(true);

        var infos = Singleton<LockMonsterTowerSetting>.Instance.GetAllDailyInfo();
        foreach (var kv in infos)
        {
            // Lists only rewards whose floor is above the best reached, one row each, named by
            // award id.
            if (kv.Value.needMission > nMaxLevel)
            {
                var obj = viewGrid.AddChildFromTemplate(mTempItem.gameObject, kv.Key.ToString());
                var rewardRow = obj.GetComponent<BattleLvRewardItem>();
                rewardRow.namLab.text = string.Format("第{0}波",kv.Value.needMission);
                // Fills at most as many slots as the row has; the next loop hides the leftover
                // slots and does nothing when rewards outnumber slots.
                for (int i = 0; i < kv.Value.rewardList.Count && i < rewardRow.rewardItems.Length; i++)
                {
                    rewardRow.rewardItems[i].Init(kv.Value.rewardList[i]);
                    rewardRow.rewardItems[i].FastSetClickDefault();
                    rewardRow.rewardItems[i].gameObject.SetActive(true);
                }

                for (int i = kv.Value.rewardList.Count; i < rewardRow.rewardItems.Length; i++)
                {
                    rewardRow.rewardItems[i].gameObject.SetActive(false);
                }
            }
        }
        viewGrid.Reposition();
        // Resets the scroll view after repositioning so the list starts from its first row.
        viewGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

}
