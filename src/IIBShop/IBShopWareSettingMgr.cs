using System.Collections.Generic;

namespace IIBShop
{
    /// <summary>
    /// The mall's layout from the MallStructure table: its zones (tabs of UIIBShop) in table order,
    /// and in each zone its ware pages with their names. Row 1 is the header; columns ZoneType,
    /// WareType and Name.
    /// </summary>
    public class IBShopWareSettingMgr : Singleton<IBShopWareSettingMgr>
    {
        private List<byte> mZoneTypes = new List<byte>();
        private Dictionary<byte, IBShopZoneWareSettingDatas> mZones = new Dictionary<byte, IBShopZoneWareSettingDatas>();

        public void LoadBaseData(byte[] data)
        {
            mZoneTypes.Clear();
            mZones.Clear();
            TabFileEx tabFile = new TabFileEx(data);
            for (int i = 2; i <= tabFile.GetHeight(); i++)
            {
                byte zoneType = (byte)tabFile.GetInteger(i, "ZoneType");
                IBShopZoneWareSettingDatas zone;
                if (!mZones.TryGetValue(zoneType, out zone))
                {
                    zone = new IBShopZoneWareSettingDatas();
                    zone.ZoneType = zoneType;
                    mZones.Add(zoneType, zone);
                    mZoneTypes.Add(zoneType);
                }
                IBShopWarePageData page = new IBShopWarePageData();
                page.WareType = (byte)tabFile.GetInteger(i, "WareType");
                page.Name = tabFile.GetString(i, "Name");
                zone.AddPage(page);
            }
        }

        public List<byte> GetZoneTypeList()
        {
            return mZoneTypes;
        }

        public IBShopZoneWareSettingDatas GetWareDataByZoneType(byte zoneType)
        {
            IBShopZoneWareSettingDatas zone;
            mZones.TryGetValue(zoneType, out zone);
            return zone;
        }
    }
}
