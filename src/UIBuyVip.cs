using UnityEngine;

/// <summary>
/// The window that the personal boss's entries open when they are used up or more are asked for
/// (WorldBossSingleItem.OpenBuyVip, with UIBuyVipData): the entries left and the VIP level that
/// raises them, the role's own VIP level and daily count, and the next tier's. BuyBtn goes to the
/// recharge (UIManager.OpenPayUI), any other button closes the window.
/// </summary>
public class UIBuyVip : UIBase
{
    public UILabel mCurrent;
    public BuyTimesInfo self;
    public BuyTimesInfo next;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        UIBuyVipData data = info.mUIData as UIBuyVipData;
        mCurrent.text = string.Format("今天還可進入{0}次，VIP{1}級可增加次數", data.current.count, data.current.vipLevel);
        self.Init(this, data.self, false);
        next.Init(this, data.next);
    }

    public override void OnClickEvent(GameObject obj)
    {
        if (obj.name == "BuyBtn")
        {
            UIManager.Instance.OpenPayUI("UIBuyVip");
            return;
        }
        Close();
    }
}
