namespace ITrading
{
    /// <summary>
    /// Sent when the player has bought stacks of a market commodity.
    /// </summary>
    public struct MSG_BuyCommoditySucceed
    {
        public int CommodityId;
        public int CommodityStack;
    }
}
