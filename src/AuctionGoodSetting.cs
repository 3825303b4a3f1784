/// <summary>
/// One good of the auction table: the item put up (index and count), its name, how long a lot
/// runs, its base and buy-now prices and the currency (an eCurrencyType) they are in.
/// </summary>
public class AuctionGoodSetting
{
    public int goodId;
    public int kind;
    public string goodName;
    public int genre;
    public int detailType;
    public int particular;
    public int level;
    public int count;
    /// <summary>
    /// Seconds a lot is open for bids.
    /// </summary>
    public int duration;
    public int basePrice;
    public int oneTimePrice;
    public int currentType;
}
