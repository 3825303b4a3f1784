/*
 * Empty-list panel that reads the buy type from data[0] and shows one message for the Attention
 * list and a general "no such commodity for sale" message for every other type.
 */
using UnityEngine;
using Mall;

public class UIExchangeNoItem : UIExchangeSubBase
{
    public UILabel mTips;

    public override void Open(params object[] data)
    {
        base.Open(data);

        eExchangeBuyType type = (eExchangeBuyType)data[0];

        switch (type)
        {
            case eExchangeBuyType.Attention:
                mTips.text = "你暫時沒有關注任何物品";
                break;
            default:
                mTips.text = "暫無該類型商品出售";
                break;
        }
    }
}
