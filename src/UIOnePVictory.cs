/*
 * Shows the win or lose panel after a battle of one of three kinds and drives what happens next.
 * UIOnePVictoryData turns the Lua result table into a result code, stage id, battle type and
 * reward lists; OpenWindow stores these and picks InitVictory or InitLose. The player leaves or
 * continues through the btn_ buttons, or, above a level threshold, a countdown started from mTime
 * does the same in FixedUpdate: continue after a win, leave otherwise. Other buttons close the
 * panel and open another screen.
 */
using Relations;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIOnePVictory : UIBase
{
    public GameObject mUIVictory;
    public GameObject mUILose;
    public UILabel mBossName;
    public UILabel mExp;
    public UISprite mMoneySp;
    public UILabel mMoney;
    public UILabel mTimeText;
    public UIGrid mRewardGrid;
    public float mTime = 10f;
    /// <summary>
    /// Seconds left on the auto-close countdown; reset from mTime on every open and set to 0 in
    /// CloseWindow.
    /// </summary>
    private float mCloseTime = 10;
    /// <summary>
    /// Stage id from the result; both the reward lookup and the continue call use m_nid + 1.
    /// </summary>
    private int m_nid = 0;

    //战斗类型
    private eBattleResultType eBattleType;

    //战斗结果
    private int battleResult;
    
    void OnEnable()
    {
    }

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        mCloseTime = mTime;

        UIOnePVictoryData dataInfo = info.mUIData as UIOnePVictoryData;


        m_nid = dataInfo.nid;
        eBattleType = dataInfo.mType;
        battleResult = dataInfo.nResult;
        // Only 0 counts as a loss here, while FixedUpdate continues only when the result is above
        // 0.
        if (dataInfo.nResult == 0)
        {
            InitLose(dataInfo);
        }
        else
        {
            InitVictory(dataInfo);
        }

        // Paired with HideAllUI(false) in CloseWindow.
        UIManager.Instance.HideAllUI(true);
    }

    public override void CloseWindow()
    {
        mCloseTime = 0;
        base.CloseWindow();
        UIManager.Instance.HideAllUI(false);
        UIManager.mTips.CloseTips();
    }

    public override void OnClickEvent(GameObject go)
    {
        // Names are split on '_': the first part picks the action and, for playeritem and btn, the
        // second part is the argument, so those names must contain an underscore or names[1]
        // throws.
        string[] names = go.name.Split('_');
        switch (names[0])
        {
            case "closeBtn":
                Close();
                break;
            case "playeritem":
                RelationsManager.Instance.RequestAddFriend(names[1]);
                break;
            case "equipBtn":
                Close();
                UIManager.Instance.OpenUI("UIEquipDevelop", new UIEquipDevelopData(eFunctionType.EFunctionType_LianHua, KE_EQUIP_POSITION.equip_weapon), "");
                break;
            case "friendBtn":
                Close();
                UIRelations.ShowPage(UIRelationsData.RelationState.Friends_RecentContacts);
                break;
            case "xiulianBtn":
                Close();
                UIManager.Instance.OpenUI("UISkill", null);
                break;
            case "petBtn":
                Close();
                // With no pets the pet screen opens on the lottery function, otherwise on
                // training.
                Dictionary<int, PetItem> dicPets = Player.me.mPets.GetDicAllPetData();
                if (dicPets.Count == 0)
                {
                    UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.EFunctionType_PetLottery));
                }
                else
                {
                    UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.EFunctionType_PetTrain));
                }
                break;
            case "btn":
                {
                    // likai and jixv run the same leave and continue actions as the countdown in
                    // FixedUpdate; for any other battle type the panel only closes.
                    if (names[1] == "likai")
                    {

                        switch (eBattleType)
                        {
                            case eBattleResultType.eJiangHuShiLian:
                                Screening.instance.LeaveDaily();
                                UIManager.Instance.OpenUI("UIScreening");
                                break;
                            case eBattleResultType.eEndlessTower:
                                EndlessTowerMgr.Exit();
                                break;
                            case eBattleResultType.eLockMonsterTower:
                                LockMonsterTowerMgr.Exit();
                                break;
                        }
                    }
                    else if (names[1] == "jixv")
                    {
                        switch (eBattleType)
                        {
                            case eBattleResultType.eJiangHuShiLian:
                                Screening.instance.AccrssDaily(m_nid + 1, true);
                                break;
                            case eBattleResultType.eEndlessTower:
                                EndlessTowerMgr.ContinueChallenge();
                                break;
                            case eBattleResultType.eLockMonsterTower:
                                LockMonsterTowerMgr.Challenge();
                                break;
                        }
                    }
                    UIManager.Instance.CloseUI("UIOnePVictory");
                }
                break;
        }
    }

    void InitLose(UIOnePVictoryData uiData)
    {
        mUIVictory.SetActive(false);
        mUILose.SetActive(true);
    }

    void InitVictory(UIOnePVictoryData uiData)
    {
        mUIVictory.SetActive(true);
        mUILose.SetActive(false);

        if (uiData.mType == eBattleResultType.eJiangHuShiLian)
        {
            // Looked up with nid + 1; if no stage data is found, the labels and rewards keep what
            // they showed before.
            ScreeningData scrData = ScreeningDataMgr.Get(Screening.instance.GetScreening(), uiData.nid + 1);
            if (scrData == null)
            {
                return;
            }
            mTimeText.text = string.Empty;
            mBossName.text = string.Format("[ffffff]恭喜您挑戰[69ff55]{0}[-]成功[-]", scrData.BossName);
            // szAward holds ';'-separated entries of type,amount; only two-field entries count and
            // only the experience and gold types fill labels, e.g. an experience entry with amount
            // 500 shows "+500". Convert.ToInt32 throws on a non-numeric type.
            foreach (string award in scrData.szAward.Split(';'))
            {
                string[] fields = award.Split(',');
                if (fields.Length == 2)
                {
                    int currencyType = Convert.ToInt32(fields[0]);
                    if (currencyType == (int)eCurrencyType.EC_TYPE_Exp)
                    {
                        mExp.text = string.Format("+{0}", fields[1]);
                    }
                    else if (currencyType == (int)eCurrencyType.EC_TYPE_JINBI)
                    {
                        mMoney.text = string.Format("+{0}", fields[1]);
                    }
                }
            }

            mMoneySp.spriteName = UIHelper.GetMoneySpriteName(4);
            InitItemRewards(uiData.lstItemRewards);
        }
        else if (uiData.mType == eBattleResultType.eEndlessTower)
        {
            EndlessTowerSetting.EndlessMissionInfo info = EndlessTowerSetting.Instance.GetMissionInfo(uiData.nid);
            if (info != null)
            {
                mTimeText.text = string.Empty;

                var bossInfo = NpcSetting.LoadNpcTemplateData(info.nBossId);

                mBossName.text = string.Format("[ffffff]恭喜您挑戰[69ff55]{0}[-]成功[-]", bossInfo.szName);
                mExp.text = string.Format("+{0}", info.nExp);
                // No money is shown for the endless tower, so the label is cleared and the icon's
                // atlas removed.
                mMoney.text = "";
                mMoneySp.atlas = null;

                // Prop items are named by index and filled from the mission's own reward list, not
                // from the Lua reward data.
                for (int i = 0; i < info.rewardList.Count; i++)
                {
                    UIPropItem _prop = UIPropItemMgr.Instance.GetPropItem(this, mRewardGrid.transform, Vector3.zero, i.ToString(), UIPropItemMgr.UIKey.NGUI);
                    _prop.Init(info.rewardList[i], (uint)ItemDisplay.Social_Pack, 0);
                    _prop.FastSetClickDefault(null);
                }
            }
        }
    }

    /// <summary>
    /// Resizes the grid's children to the reward count, fills them from each reward's parameters
    /// and hides any surplus.
    /// </summary>
    private void InitItemRewards(List<RewardData> lstRewards)
    {
        NGUITools.DestroyChildren(mRewardGrid.transform);
        // Creates one prop item per reward beyond the current child count, e.g. 0 children and 3
        // rewards: i runs 0, 1, 2 and three items are made.
        int i = mRewardGrid.transform.childCount;
        while (i++ < lstRewards.Count)
        {
            UIPropItem _prop = UIPropItemMgr.Instance.GetPropItem(this, mRewardGrid.transform, Vector3.zero, "prop", UIPropItemMgr.UIKey.NGUI);
            _prop.gameObject.SetActive(true);
        }

        for (i = 0; i < mRewardGrid.transform.childCount; i++)
        {
            UIPropItem _prop = mRewardGrid.transform.GetChild(i).GetComponent<UIPropItem>();
            _prop.FastSetClickDefault(null);
        }

        i = lstRewards.Count;
        for (int n = 0; n < i; n++)
        {
            UIPropItem _prop = mRewardGrid.transform.GetChild(n).GetComponent<UIPropItem>();

            ItemIndex _itemIndex = new ItemIndex();
            // lstParams holds genre, detail type, particular, level and count in that order, as
            // AnalyzeToData2 builds it from the award entries after the type.
            _itemIndex.nGenre = lstRewards[n].lstParams[0];
            _itemIndex.nDetailType = lstRewards[n].lstParams[1];
            _itemIndex.nParticular = lstRewards[n].lstParams[2];
            _itemIndex.nLevel = lstRewards[n].lstParams[3];
            Item _item = ItemSetting.CreateItem(_itemIndex);
            // When no item is created for the index, that prop item keeps its previous display.
            if (_item != null)
            {
                _item.count = (ushort)lstRewards[n].lstParams[4];
                _prop.Init(_item, 0, (uint)ItemDisplay.Social_Pack);
            }
        }

        // Children past the reward count are hidden before the grid repositions.
        for (int j = i; j < mRewardGrid.transform.childCount; j++)
        {
            mRewardGrid.transform.GetChild(j).gameObject.SetActive(false);
        }

        mRewardGrid.Reposition();
    }

    void FixedUpdate()
    {
        // At or below the JHSLCoolDown level the countdown never runs, so the panel waits for a
        // button.
        if (Player.me.GetLevel() <= ConstDefineMgr.Instance.JHSLCoolDown)
        {
            return;
        }

        if (mCloseTime > 0)
        {
            mTimeText.text = string.Format("繼續挑戰[69ff55]{0}[-]", (int)mCloseTime);
            // The label shows whole seconds left, e.g. 9.4 shows 9, before the frame time is
            // subtracted.
            mCloseTime -= Time.deltaTime;
        }
        else
        {
            if (mCloseTime <= 0)
            {
                Close();
                // After closing, a positive result continues the same battle type and anything
                // else leaves it, as the jixv and likai buttons do.
                if (battleResult > 0)
                {
                    switch (eBattleType)
                    {
                        case eBattleResultType.eJiangHuShiLian:
                            Screening.instance.AccrssDaily(m_nid + 1, true);
                            break;
                        case eBattleResultType.eEndlessTower:
                            EndlessTowerMgr.ContinueChallenge();
                            break;
                        case eBattleResultType.eLockMonsterTower:
                            LockMonsterTowerMgr.Challenge();
                            break;
                    }
                }
                else
                {
                    switch (eBattleType)
                    {
                        case eBattleResultType.eJiangHuShiLian:
                            Screening.instance.LeaveDaily();
                            UIManager.Instance.OpenUI("UIScreening");
                            break;
                        case eBattleResultType.eEndlessTower:
                            EndlessTowerMgr.Exit();
                            break;
                        case eBattleResultType.eLockMonsterTower:
                            LockMonsterTowerMgr.Exit();
                            break;
                    }
                }
            }
        }
    }
}

/// <summary>
/// Lua numbers arrive as doubles, so each field is cast through double before int.
/// </summary>
public class UIOnePVictoryData : UIData
{
    public int nResult;
    public int nid;
    public eBattleResultType mType;
    public List<RewardData> lstResRewards = new List<RewardData>();
    public List<RewardData> lstItemRewards = new List<RewardData>();
    public override void AnalyzeToData2(LuaInterface.LuaTable param2)
    {
        nResult = (int)(double)param2["nResult"];
        nid = (int)(double)param2["nid"];
        int nType = (int)(double)param2["nType"];
        mType = (eBattleResultType)nType;
        var tbAwards = (LuaInterface.LuaTable)param2["tbAwards"];

        if (tbAwards == null)
        {
            return;
        }
        // tbAwards is 1-based, hence i + 1; in each award element 1 is the reward type and
        // elements 2 to Count become lstParams, e.g. a six-element award gives five params.
        for (int i = 0; i < tbAwards.Count; i++)
        {
            RewardData tmpData = new RewardData();
            tmpData.lstParams = new List<int>();
            var tbAward = (LuaInterface.LuaTable)tbAwards[i + 1];

            tmpData.type = (eRewardType)(int)(double)tbAward[1];
            for (int j = 1; j < tbAward.Count; j++)
            {
                tmpData.lstParams.Add((int)(double)tbAward[j + 1]);
            }
            // Item rewards feed InitItemRewards; every other type goes to lstResRewards.
            if (tmpData.type == eRewardType.REWARD_Type_Item)
                lstItemRewards.Add(tmpData);
            else
                lstResRewards.Add(tmpData);
        }

    }
}
