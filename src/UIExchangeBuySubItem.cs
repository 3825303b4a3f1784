/*
 * A commodity row for the sub-type list that adds an on-sale count.
 */
using UnityEngine;
using Mall;

public class UIExchangeBuySubItem : UIExchangeItemBase
{
    public UILabel mCountLabel;

    public override void SetItem(CommodityItem item, params object[] p)
    {
        base.SetItem(item, p);

        int count = 1;
        // Prop items show their stack count; every other commodity type shows 1.
        if (item.CommodityType == eCommodityType.PropItem)
        {
            count = item.PropItem.count;
        }
        mCountLabel.text = string.Format("[572508]{0}：[-][ac0909]{1}[-]", "在售", count);
    }
}
