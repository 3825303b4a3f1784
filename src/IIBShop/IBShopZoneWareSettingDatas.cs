/*
 * Keeps one zone's ware pages by ware type, together with the order in which each type was first
 * added.
 */
using System.Collections.Generic;

namespace IIBShop
{
    /// <summary>
    /// One zone of the mall and its ware pages in table order.
    /// </summary>
    public class IBShopZoneWareSettingDatas
    {
        public byte ZoneType;
        public List<byte> WareTypeList = new List<byte>();
        private Dictionary<byte, IBShopWarePageData> mPages = new Dictionary<byte, IBShopWarePageData>();

        public void AddPage(IBShopWarePageData page)
        {
            // Only a new type extends the order list. Re-adding a type replaces its page but keeps
            // its first position.
            if (!mPages.ContainsKey(page.WareType))
            {
                WareTypeList.Add(page.WareType);
            }
            mPages[page.WareType] = page;
        }

        public IBShopWarePageData GetWarePageDatas(byte wareType)
        {
            IBShopWarePageData page;
            // Null for a ware type that has no page.
            mPages.TryGetValue(wareType, out page);
            return page;
        }
    }
}
