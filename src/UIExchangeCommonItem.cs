/*
 * A price row that also shows the favourite count and sets the follow-toggle text from IsFavorite.
 */
using UnityEngine;
using Mall;

public class UIExchangeCommonItem : UIExchangePriceItem
{
    public UIButton mAttentionBtn;
    public UILabel mAttentionLabel;
    public UILabel mAttenionText;

    public override void SetItem(CommodityItem item, params object[] p)
    {
        base.SetItem(item, p);
        mAttentionLabel.text = string.Format("[ac0909]{0}[-]", CurItem.FavoriteCount);
        mAttenionText.text = CurItem.IsFavorite ? "取消關注" : "添加關注";
    }
}
