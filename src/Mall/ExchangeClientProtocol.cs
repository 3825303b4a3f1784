namespace Mall
{
    /// <summary>
    /// Message ids of the exchange module (module 2 of the mall protocol). A request and its reply
    /// share the id.
    /// </summary>
    public enum ExchangeClientProtocol
    {
        PublishCommodity = 1,
        RevokeCommodity = 2,
        BuyCommodity = 3,
        AddFavoriteCommodity = 4,
        RemoveFavoriteCommodity = 5,
        QueryCommodity = 6,
        QueryCommodities = 7,
        QuerySelfCommodities = 8,
        QuerySelfFavoriteCommodities = 9,
        QuerySelfTransactions = 10,
        QueryPublishCommodityInfo = 11,
        OpenOneBox = 12,
    }
}
