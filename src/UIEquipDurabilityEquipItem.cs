/*
 * Adds a durability line ("current/max") to the requirement label after the base setup, and
 * colours the current value differently once it is at or below 10% of the maximum.
 */
using Engine;
using ManyMgrs;

public class UIEquipDurabilityEquipItem : UIEquipDevelopItemBase
{
    public override void SetItem(Item item, params object[] p)
    {
        base.SetItem(item, p);
        string val;
        if ((float)item.curDur / item.maxDur <= 0.1f)
        {
            val = string.Format("[ff2020]{0}[-]", item.curDur);
        }
        else
        {
            val = string.Format("[1cff77]{0}[-]", item.curDur);
        }
        mReq.text = string.Format("{0}\n[0080FF]{1}：{2}/{3}[-]", mReq.text,"耐久度",val,item.maxDur);
    }
}
