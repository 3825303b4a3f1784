namespace ITrading
{
    /// <summary>
    /// Sent when the player has sold stacks of a commodity to the market.
    /// </summary>
    public struct MSG_SellCommoditySucceed
    {
        public int CommodityId;
        public int CommodityStack;
    }
}
