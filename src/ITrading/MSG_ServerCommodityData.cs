namespace ITrading
{
    /// <summary>
    /// Sent when the client's copy of a commodity's price or daily limit changes
    /// (UITradingMarketData), for the views showing it.
    /// </summary>
    public struct MSG_ServerCommodityData
    {
        public MarketCommodityData Commodity;
    }
}
