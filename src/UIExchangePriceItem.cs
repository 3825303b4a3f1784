/*
 * Commodity cell that, after the base drawing, adds the currency icon and the price number.
 */
using UnityEngine;
using Mall;

public class UIExchangePriceItem:UIExchangeItemBase
{
    public UISprite mMoneySpr;
    public UILabel mPriceLabel;

    public override void SetItem(CommodityItem item, params object[] p)
    {
        base.SetItem(item,p);

        mMoneySpr.spriteName = UIHelper.GetEC_IconName(CurItem.eCurrencyType);
        mPriceLabel.text = CurItem.Currency.ToString();
    }
}
