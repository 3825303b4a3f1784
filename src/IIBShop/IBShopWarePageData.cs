namespace IIBShop
{
    /// <summary>
    /// One ware page (tab) of a mall zone, as the MallStructure table names it.
    /// </summary>
    public class IBShopWarePageData
    {
        public byte WareType;
        public string Name;
    }
}
