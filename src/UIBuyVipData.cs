/// <summary>
/// What the "UIBuyVip" window is opened with: the count used now against the tier that allows it
/// (current), the player's own VIP level and cap (self), and the next tier's level and cap (next).
/// </summary>
public class UIBuyVipData : UIData
{
    public BuyVipData current;
    public BuyVipData self;
    public BuyVipData next;
}
