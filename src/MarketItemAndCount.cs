/// <summary>
/// How many of a market gem the quick gem synthesis means to buy.
/// </summary>
public class MarketItemAndCount
{
    public MarketItem mMarketItem;
    public float mNeedCount;

    public static MarketItemAndCount CreateMarketItemAndCount(MarketItem rMarketItem, float rNeedCount)
    {
        MarketItemAndCount result = new MarketItemAndCount();
        result.mMarketItem = rMarketItem;
        result.mNeedCount = rNeedCount;
        return result;
    }
}
