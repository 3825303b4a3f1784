namespace ITrading
{
    /// <summary>
    /// Sent when the server changes the price of a market commodity.
    /// </summary>
    public struct MSG_CommodityPriceChange
    {
        public int CommodityId;
        public int NewPrice;
    }
}
