/*
 * Shows the reward panel after a material run. Init records the host window through the base
 * class, then fills two VIP text lines from VipManager. It sets the rank icon and its tween from
 * the reward level, and collects item-type rewards from the Lua table into RewardData. InitAward
 * then grows, fills and trims the reward grid to match. The close button closes the host window,
 * and OnCancel sends "ApplyLeave" to the server script "RequestMaterialCmd".
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialSettlementItem : SettlementBase {
    public UIMainGeneralItem info;
    public UIGrid awardGrid;
    public override SettlementType GetSettlementType()
    {
        return SettlementType.emType_MaterialItem;
    }

    public override void Init(UIBase uiBase, LuaInterface.LuaTable param)
    {
        base.Init(uiBase, param);
        int rewardLevel = (int)(double)param["nRewardLevel"];
        
        // Looks up the extra count for the player's current VIP level. The description line
        // appears only when this count is positive and is hidden otherwise.
        int vipNum = VipManager.Instance.GetVipBuyNum(14, Player.me.curVipLevel);
        if (vipNum > 0)
        {
            info.mDes.gameObject.SetActive(true);
            info.mDes.text = string.Format(StringsMgr.GetString("Material_CurVipReward"), Player.me.curVipLevel, vipNum); 
        }
        else {
            info.mDes.gameObject.SetActive(false);
        }

        int nextNum;
        int nextVipLevel = 0;
        // The call reports through its return value whether a next tier exists, and fills nextNum
        // and nextVipLevel through out parameters. The extension label is shown with those two
        // values only when it returns true.
        if (VipManager.Instance.GetNextVipBuyNum(14, vipNum, Player.me.curVipLevel, out nextNum, out nextVipLevel))
        {
            info.mExtLabel.gameObject.SetActive(true);
            info.mExtLabel.text = string.Format(StringsMgr.GetString("Material_NextVipReward"), nextNum, nextVipLevel); 
        }
        else {
            info.mExtLabel.gameObject.SetActive(false);
        }



        // The level is appended to the sprite prefix: level 2 gives "js_pj02". MakePixelPerfect
        // then resizes the widget to that sprite's native size.
        info.mIcon.spriteName = string.Format("js_pj0{0}", rewardLevel);
        info.mIcon.MakePixelPerfect();
        UIHelper.PlayScale(info.mIcon.GetComponent<TweenScale>(), 0.5f, 5 * Vector3.one, Vector3.one, 0.3f);

        //奖励
        List<RewardData> lstReward = new List<RewardData>();
        LuaInterface.LuaTable tbRewards = (LuaInterface.LuaTable)param["tbRewards"];
        // Lua tables are 1-based. For each entry, element 1 is cast to the reward type and
        // elements 2 onward become lstParams. A six-element entry gives five params.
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
                // Other reward types are dropped. Because InitAward indexes lstParams[0] to [4],
                // any item entry kept here must carry five numbers.
                lstReward.Add(data);
            }
        }
        InitAward(lstReward);
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
        string[] strs = obj.name.Split('_');
        // Button names are split on '_' and only the prefix is compared; CloseBtn closes the
        // window that base.Init stored.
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
        // Called by the host when it closes, to send the leave request for the material run.
        Networking.RemoteProcedureCall.CallServerScript("RequestMaterialCmd", new object[] { "ApplyLeave" });
    }

    //显示奖励
    private void InitAward(List<RewardData> lstRewards)
    {
        //需要增加的prop数量
        int propCount = awardGrid.transform.childCount;
        // The counter is post-incremented, so missing slots are added one per iteration. With 1
        // existing child and 3 rewards, it adds at 1 and 2 and stops at 3.
        while (propCount++ < lstRewards.Count)
        {
            UIPropItem propItem = UIPropItemMgr.Instance.GetPropItem(mUiBase, awardGrid.transform, Vector3.zero, "prop");
            propItem.gameObject.SetActive(true);
        }
        //清理道具框
        for (int i = 0; i < awardGrid.transform.childCount; ++i)
        {
            Transform tran = awardGrid.transform.GetChild(i);
            UIPropItem propItem = tran.GetComponent<UIPropItem>();
            // Clears every slot, including those about to be hidden.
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
            // A null item leaves its slot cleared but still active.
            Item tmpItem = ItemSetting.CreateItem(index);

            //刷新和数量
            if (tmpItem != null)
            {
                // The cast to ushort wraps amounts above 65535.
                tmpItem.count = (ushort)lstRewards[i].lstParams[4];
                if (i == 0)
                {
                    // The first reward slot gets top-most priority; the rest use the default.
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
            // Surplus slots are deactivated so that a later call can reuse them.
            awardGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Forces the grid to lay out its active children again.
        awardGrid.repositionNow = true;
    }
}
