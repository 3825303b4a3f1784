/*
 * Shows the cumulative-recharge reward panel: the reward list, the progress and one button that
 * either claims the reward or opens the recharge screen. RefreshUI reads all of its state from
 * GrandceremonySettings and runs again when the reward task value changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWulinRecharge : UIWulinActBase
{
    public UIGrid       ItemGrid;
    public UILabel      CurRechargeLabel;
    public UIButton     RechargeBtn;
    public UILabel      RecahrgeBtnLabel;
    private List<CommonMaterialData> mRewards;
    private float mClickCoolingTime;

    protected override void Awake()
    {
        base.Awake();
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
    }

    void OnTaskValueChange(int groupId, int taskId)
    {
        if (groupId == GrandceremonySettings.WulinGroupId && Singleton<GrandceremonySettings>.Instance.WulinRechargeRewardTaskId == taskId)
        {
            RefreshUI();
        }
    }

    public void BtnClick()
    {
        // The claim is sent only when the recharged amount has reached the requirement; otherwise
        // the window closes and the recharge screen opens.
        if (Singleton<GrandceremonySettings>.Instance.WulinRechargeRechargeNum >= Singleton<GrandceremonySettings>.Instance.WulinRechargeNeedRecharge)
        {
            // At most one claim request per second of real time, so repeated taps within that
            // second send nothing.
            if (Time.realtimeSinceStartup - mClickCoolingTime > 1f)
            {
                mClickCoolingTime = Time.realtimeSinceStartup;
                // 4 is the grand ceremony's rank weal type (UIGrandceremonyRank.WEAL_TYPE_RANK).
                Networking.RemoteProcedureCall.CallServerScript("WealCmd", "ApplyReward", UIHelper.GetWealId(4, CurTypeData.ClientIndex)); 
            }
        }
        else
        {
            BaseUI.Close();
            UIManager.Instance.OpenUI("UIRecharge");
        }
    }

    protected override void RefreshUI()
    {
        RefreshRewards();
        RechargeBtn.duration = 0;
        // The button is disabled once the reward has been taken, and the label then says so.
        RechargeBtn.isEnabled = !Singleton<GrandceremonySettings>.Instance.HasGotWulinRechargeReward;
        RechargeBtn.duration = 0.2f;
        if (RechargeBtn.isEnabled)
        {
            if (Singleton<GrandceremonySettings>.Instance.CanGetWulinRechargeReward)
            {
                RecahrgeBtnLabel.text = "领取奖励";
            }
            else
            {
                RecahrgeBtnLabel.text = "前往充值";
            }
        }
        else
        {
            RecahrgeBtnLabel.text = "已领取";
        }
        CurRechargeLabel.text = string.Format("已累计充值<g>{0}/{1}", Singleton<GrandceremonySettings>.Instance.WulinRechargeRechargeNum, Singleton<GrandceremonySettings>.Instance.WulinRechargeNeedRecharge);
    }

    private void RefreshRewards()
    {
        mRewards = Singleton<GrandceremonySettings>.Instance.RequestWulinRechargeRewards();
        var childCount = ItemGrid.transform.childCount;
        // Pooled prop items are added until the grid has at least one child per reward before
        // InitItem fills them.
        while (childCount++ < mRewards.Count)
        {
            UIPropItemMgr.Instance.GetPropItem(BaseUI, ItemGrid.transform);
        }
        UIHelper.InitItem<UIPropItem>(ItemGrid.transform, null, mRewards.Count, OnItemInItCallBack);
        ItemGrid.Reposition();
    }

    void OnItemInItCallBack(UIPropItem item, int index)
    {
        // Each item shows the reward at the same index as its grid position.
        item.Init(mRewards[index], 2u, 0, false);
        item.FastSetClickDefault();
    }
}
