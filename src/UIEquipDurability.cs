using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The durability page of UIEquipDevelop: the selected worn piece's durability and what repairing
/// it costs (red when the player lacks it); its repair button asks the server to repair it.
/// </summary>
public class UIEquipDurability : UIEquipDevelopEquipBase
{
    public UILabel mDurLabel;
    public UILabel mCostLabel;

    public override void RefreshEquip()
    {
        base.RefreshEquip();
        RefreshDetailRepairInfo();
    }

    public void RefreshDetailRepairInfo()
    {
        SetSelectItemVisible();
        Item item = mEquipDevelop.CurSelectItem ? ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId) : null;
        if (item == null)
        {
            mDurLabel.text = string.Empty;
            mCostLabel.text = string.Empty;
            return;
        }
        mDurLabel.text = string.Format("{0}/{1}", item.curDur, item.maxDur);
        string cost = string.Empty;
        List<CommonMaterialData> costs = ItemSetting.GetEquipRepairCost(item.index.nLevel, item);
        for (int i = 0; i < costs.Count; i++)
        {
            string one = costs[i].materialType == eRewardType.REWARD_Type_Item
                ? string.Format("{0}x{1}", ItemManager.GetNameOfRewardType(costs[i]), costs[i].materialNum)
                : string.Format("{0}{1}", UIHelper.GetMoneyLableSprite(costs[i].materialType), costs[i].materialNum);
            cost += ItemManager.HasEnoughNum(costs[i]) ? one : string.Format("[ff0000]{0}[-]", one);
        }
        mCostLabel.text = cost;
    }

    public void OnClickEvent(GameObject obj)
    {
        if (obj.name.Equals("repairBtn") && mEquipDevelop.CurSelectItem)
        {
            ProtocolFuns.ItemRepair(mEquipDevelop.CurSelectItem.ItemId, emKEREPAIRTYPE.emREPAIR_COMMON);
        }
    }

    /// <summary>
    /// A worn piece's durability changed: the page shows it again when it is the selected one.
    /// </summary>
    public void OnChangeDurability(uint id)
    {
        if (mEquipDevelop.CurSelectItem && mEquipDevelop.CurSelectItem.ItemId == id)
            RefreshDetailRepairInfo();
    }
}
