/*
 * Builds one result panel from a Lua parameter table. Init first calls the base Init, which stores
 * the host window that the close button later uses. It then sets a rank icon from the reward level
 * and plays a scale tween on it. Next it turns the reward list into RewardData, keeps only item
 * rewards, and passes them to InitAward to fill the reward grid. When the host closes, OnCancel
 * sends an "ApplyLeave" request to the server script "CoupleFightCmd".
 */
using UnityEngine;
using System.Collections.Generic;

public class CoupleFightSettlementItem : SettlementBase
{
    public UIMainGeneralItem info;
    public UIGrid awardGrid;
    public override SettlementType GetSettlementType()
    {
        return SettlementType.emType_CoupleFightItem;
    }


    public override void Init(UIBase uiBase, LuaInterface.LuaTable param)
    {
        base.Init(uiBase, param);
        // Lua numbers arrive as doubles, so they are cast to double first and then to int. The
        // sprite name is the level appended to a prefix: level 3 gives "js_pj03".
        int rewardLevel = (int)(double)param["nRewardLevel"];
        info.mIcon.spriteName = string.Format("js_pj0{0}", rewardLevel);
        info.mIcon.MakePixelPerfect();
        // The icon starts at five times its size and shrinks back to normal scale.
        UIHelper.PlayScale(info.mIcon.GetComponent<TweenScale>(), 0.5f, 5 * Vector3.one, Vector3.one, 0.3f);

        //奖励
        List<RewardData> lstReward = new List<RewardData>();
        LuaInterface.LuaTable tbRewards = (LuaInterface.LuaTable)param["tbRewards"];
        // Lua tables are 1-based, hence i + 1. In each entry, element 1 is the reward type and the
        // remaining elements become lstParams in order. A six-element entry therefore yields five
        // params.
        for (int i = 0; i < tbRewards.Count; ++i)
        {
            RewardData data = new RewardData();
            data.lstParams = new List<int>();
            LuaInterface.LuaTable tbReward = (LuaInterface.LuaTable)tbRewards[i + 1];
            data.type = (eRewardType)(int)(double)tbReward[1];
            for (int j = 1; j < tbReward.Count; ++j)
            {
                data.lstParams.Add((int)(double)tbReward[j + 1]);
            }
            //显示物品类型的奖励
            if (data.type == eRewardType.REWARD_Type_Item)
            {
                // InitAward reads lstParams[0] through [4], so every item reward kept here needs
                // at least five numbers after its type.
                lstReward.Add(data);
            }
        }
        InitAward(lstReward);
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
        string[] strs = obj.name.Split('_');
        // Buttons are matched on the part of the name before the first underscore; only CloseBtn
        // is handled.
        switch (strs[0])
        {
            case "CloseBtn":
                mUiBase.Close();
                break;
        }
    }

    public override void OnCancel()
    {
        base.OnCancel();
        // Runs when the host window closes and tells the server the player is leaving.
        Networking.RemoteProcedureCall.CallServerScript("CoupleFightCmd", new object[] { "ApplyLeave" });
    }

    //显示奖励
    private void InitAward(List<RewardData> lstRewards)
    {
        //需要增加的prop数量
        int slotCount = awardGrid.transform.childCount;
        // The counter is post-incremented, so one prop is requested per missing slot. With 2
        // existing children and 4 rewards, the test passes at 2 and 3 and stops at 4, which
        // requests two props. Each prop is parented under the grid transform.
        while (slotCount++ < lstRewards.Count)
        {
            UIPropItem propItem = UIPropItemMgr.Instance.GetPropItem(mUiBase, awardGrid.transform, Vector3.zero, "prop");
            propItem.gameObject.SetActive(true);
        }
        //清理道具框
        for (int i = 0; i < awardGrid.transform.childCount; ++i)
        {
            Transform tran = awardGrid.transform.GetChild(i);
            UIPropItem propItem = tran.GetComponent<UIPropItem>();
            // Every slot is reset, including those that are hidden further down.
            propItem.FastSetClickDefault(null);
        }

        //设置数量
        int count = lstRewards.Count;
        for (int i = 0; i < count; ++i)
        {
            Transform tran = awardGrid.transform.GetChild(i);
            UIPropItem tagPropItem = tran.GetComponent<UIPropItem>();

            //道具对象
            ItemIndex index = new ItemIndex
            {
                nGenre = lstRewards[i].lstParams[0],     //消耗品
                nDetailType = lstRewards[i].lstParams[1], //道具
                nParticular = lstRewards[i].lstParams[2],   //code
                nLevel = lstRewards[i].lstParams[3],
            };
            // If CreateItem returns null, that slot keeps its cleared state but stays active.
            Item tmpItem = ItemSetting.CreateItem(index);

            //刷新和数量
            if (tmpItem != null)
            {
                // The cast to ushort wraps values above 65535 (70000 becomes 4464).
                tmpItem.count = (ushort)lstRewards[i].lstParams[4];
                if (i == 0)
                {
                    // Only the first slot is initialised with top-most priority.
                    tagPropItem.Init(tmpItem, UIPropItem.UIPropClickDo.UIPropClickDo_Show, (uint)UIPropItemPriority.UIPriority_TopMost);
                }
                else
                {
                    tagPropItem.Init(tmpItem, UIPropItem.UIPropClickDo.UIPropClickDo_Show);
                }

            }
        }

        //隐藏多余的 item
        for (int i = count; i < awardGrid.transform.childCount; i++)
        {
            // Slots beyond the reward count are deactivated rather than destroyed, so later opens
            // can reuse them.
            awardGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Tells the UIGrid to lay out its active children again after the changes above.
        awardGrid.repositionNow = true;
    }
}
