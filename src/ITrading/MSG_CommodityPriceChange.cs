namespace ITrading
{
    /// <summary>
    /// Sent when the market refused a buy (type 1) or sell (type 2) of count stacks because the
    /// commodity's price had changed from the one the player saw.
    /// </summary>
    public struct MSG_CommodityPriceChange
    {
        public int CommodityId;
        public int OldPrice;
        public int NewPrice;
        public int type;
        public int Count;
    }
}
