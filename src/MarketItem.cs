/// <summary>
/// A gem on sale in the trading market, as the quick gem synthesis lists it: the item, its market
/// commodity id and, once the price list has come, its price and daily limit.
/// </summary>
public class MarketItem
{
    public Item mItem;
    public int mCommdityID;
    public ITrading.MarketCommodityData mCommdityData;
}
