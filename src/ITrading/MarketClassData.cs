namespace ITrading
{
    /// <summary>
    /// A main or sub category of the market, with its display name.
    /// </summary>
    public class MarketClassData
    {
        public int nClass;
        public string szName;
    }
}
