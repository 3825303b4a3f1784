/*
 * Fills a self-sent system packet row: after the base setup it shows the message text and the
 * total amount beside the currency icon.
 */
using UnityEngine;

public class UIRedPacketSelfSystemItem : UIRedPacketItemBase {


    public UISprite mMoneySpr;
    public UILabel mMoneyLabel;

    public override void SetItem(RedPacketMgr.RedPacketData redPacketData)
    {
        base.SetItem(redPacketData);
        mContentLabel.text = redPacketData.redPacketContent;
        mMoneySpr.spriteName = UIHelper.GetEC_IconName(redPacketData.currency);
        // Resizes the sprite to the new icon's native size.
        mMoneySpr.MakePixelPerfect();
        mMoneyLabel.text = redPacketData.totalMoney.ToString();
    }
}
