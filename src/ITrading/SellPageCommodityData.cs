namespace ITrading
{
    /// <summary>
    /// A commodity the player can sell from the sell page: its id and the bag item that is sold.
    /// </summary>
    public class SellPageCommodityData
    {
        public int CommodityId;
        public Item ItemInBag;
    }
}
