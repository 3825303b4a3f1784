namespace Mall
{
    /// <summary>
    /// Where a commodity of the exchange stands (ExchangeClient.Commodity.Status): expired, in
    /// its publicity time, on sale, or under review.
    /// </summary>
    public enum eCommodityStatus
    {
        Invalid = 0,
        Public = 1,
        Valid = 2,
        Review = 3,
    }
}
