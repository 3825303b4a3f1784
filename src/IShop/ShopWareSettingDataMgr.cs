/*
 * Parses tab-file shop configuration into ware setting records, indexed by ware id and grouped by
 * zone type and ware type. Each ware is also registered with UITips lists according to its zone
 * and discount. LoadWareList has to run before LoadVipCount, because the VIP pass only writes onto
 * records it can already find by ware id. Lookups by item index (genre, detail type, particular,
 * level) scan the id dictionary and return the first match found. ShopWareServerDataMgr reads
 * these records to order the pages sent by the server.
 */
using System.Collections.Generic;

namespace IShop {
    public class ShopWareSettingDataMgr : Singleton<ShopWareSettingDataMgr> {

        /// <summary>
        /// Filled by AddWareSettingData in file row order. Its lists are only appended to, while
        /// the id dictionary overwrites by ware id.
        /// </summary>
        private Dictionary<byte, Dictionary<byte, List<ShopWareSettingData>>> _mZoneDataDict =
            new Dictionary<byte, Dictionary<byte, List<ShopWareSettingData>>>();

        private Dictionary<int, ShopWareSettingData> _mWareDataDict =
            new Dictionary<int, ShopWareSettingData>();

        public void LoadWareList(byte[] data) {
            TabFileEx tabFileEx = new TabFileEx(data);
            // Row 1 is skipped, and rows 2 through GetHeight inclusive are read.
            for (int i = 2; i <= tabFileEx.GetHeight(); i++) {
                ShopWareSettingData shopData = new ShopWareSettingData();
                ItemIndex gdpl = default(ItemIndex);
                shopData.WareId = tabFileEx.GetInteger(i, "WareId");
                shopData.ZoneType = (byte)tabFileEx.GetInteger(i, "ZoneType");
                shopData.WareType = (byte)tabFileEx.GetInteger(i, "WareType");
                shopData.WeightValue = tabFileEx.GetInteger(i, "commodityWeightValue");
                gdpl.nGenre = tabFileEx.GetInteger(i, "nGenre");
                gdpl.nDetailType = tabFileEx.GetInteger(i, "nDetailType");
                gdpl.nParticular = tabFileEx.GetInteger(i, "nParticular");
                gdpl.nLevel = tabFileEx.GetInteger(i, "nLevel");
                shopData.GDPL = gdpl;
                shopData.CurrencyType = (byte)tabFileEx.GetInteger(i, "nCurrencyType");
                shopData.OrgPrice = tabFileEx.GetInteger(i, "nOrgPrice");
                shopData.PersonalMaxCount = tabFileEx.GetInteger(i, "PersonalLimits", -1);
                shopData.PersonalRefreshType = tabFileEx.GetInteger(i, "PersonalLimitsRefreshType", -1);
                shopData.ServerMaxCount = tabFileEx.GetInteger(i, "ServerLimites", -1);
                shopData.ServerRefreshType = tabFileEx.GetInteger(i, "ServerLimitedRefreshType", -1);
                // A Recommend of 0 is replaced by int.MaxValue, so unrecommended wares sort after
                // all others when server pages are ordered.
                shopData.Recommend = tabFileEx.GetInteger(i, "nRecommend", 0);
                if (shopData.Recommend == 0) {//没有赋值的为最后面
                    shopData.Recommend = int.MaxValue;
                }
                shopData.BindType = tabFileEx.GetInteger(i, "nBindType", 0);
                shopData.ConditionType = (ShopWareSettingData.ConditionEnum)tabFileEx.GetInteger(i, "nConditionType", 0);
                shopData.ConditionParams = new int[3];
                // Reads columns nParam1 to nParam3; j + 1 maps loop index 0 to nParam1.
                for (int j = 0; j < 3; j++) {
                    shopData.ConditionParams[j] = tabFileEx.GetInteger(i, "nParam" + (j + 1).ToString(), -1);
                }
                // A later row with the same WareId replaces the earlier one here, but both stay in
                // the zone grouping.
                _mWareDataDict[shopData.WareId] = shopData;
                AddWareSettingData(shopData);
                string itemNameId = UITips.GDPLToStringID(gdpl.nGenre, gdpl.nDetailType, gdpl.nParticular, gdpl.nLevel);
                shopData.DisCountValue = tabFileEx.GetInteger(i, "szDiscount", -1);

                // Wares whose discount reads as zero or below are registered with
                // AddTrackKJShopDataData under their item string id, zone and ware id.
                if (shopData.DisCountValue <= 0.0f) {
                    UITips.AddTrackKJShopDataData(itemNameId, shopData.ZoneType, shopData.WareId);
                }
                //根据物品在商城哪个区域分别添加到tips的不同列表中
                if (shopData.ZoneType == 1 || shopData.ZoneType == 2 || shopData.ZoneType == 4 || shopData.ZoneType == 7) {
                    // Zone types 1, 2, 4 and 7 go to the BShop list, and every other zone goes to
                    // the JShop list.
                    UITips.AddDataItemBShop(itemNameId, true);//道具添加到物品追踪中
                }
                else {
                    UITips.AddDataItemJShop(itemNameId, true);
                }
            }
        }

        public void LoadVipCount(byte[] data) {
            TabFileEx tabFileEx = new TabFileEx(data);
            for (int i = 2; i <= tabFileEx.rows; i++) {
                int wareId = tabFileEx.GetInteger(i, "WareId");
                int value = 0;
                int max = 16;
                int j = 0;
                // Scans nVipLevel0 through nVipLevel16 and stops at the first non-zero column.
                // Example: if nVipLevel0 to nVipLevel2 are 0 and nVipLevel3 is 5, the ware gets
                // NeedVipLvl 3 and VipBuyCount 5.
                while (j <= max) {
                    value = tabFileEx.GetInteger(i, string.Format("nVipLevel{0}", j), 0);
                    if (value != 0) {
                        break;
                    }
                    j++;
                }
                // j reaches 17 only when all seventeen columns are zero, and then the record is
                // left untouched. Ware ids with no loaded record are skipped as well.
                if (j <= max) {
                    ShopWareSettingData wareData = GetWareDataById(wareId);
                    if (wareData != null) {
                        wareData.NeedVipLvl = (byte)j;
                        wareData.VipBuyCount = (byte)value;
                    }
                }
            }
        }

        public int GetFirstShopWareDataWareID(byte zoneType) {

            // Dictionary enumeration order is not guaranteed, so the result is the first match
            // found rather than the lowest id. 0 means no ware exists in that zone.
            foreach (var item in _mWareDataDict) {
                if (item.Value.ZoneType == zoneType) {
                    return item.Value.WareId;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns null when either the zone or the ware type is missing.
        /// </summary>
        public List<ShopWareSettingData> GetShopWareDataList(byte zoneType, byte wareType) {
            Dictionary<byte, List<ShopWareSettingData>> dict = _mZoneDataDict.GetValue(zoneType);
            if (dict != null) {
                return dict.GetValue(wareType);
            }
            return null;
        }

        public ShopWareSettingData GetWareDataById(int wareId) {
            return _mWareDataDict.GetValue(wareId);
        }

        public int GetWareId(int Genre, int DetailType, int Particular, int Level, byte ZoneType = 0) {
            foreach(var item in _mWareDataDict){
                // A ZoneType of 0 (the default) matches any zone, while a positive ZoneType must
                // also match. Returns -1 when nothing matches.
                if (ZoneType > 0)
                {
                    if (item.Value.ZoneType == ZoneType
                    && item.Value.GDPL.nDetailType == DetailType
                    && item.Value.GDPL.nGenre == Genre
                    && item.Value.GDPL.nLevel == Level
                    && item.Value.GDPL.nParticular == Particular)
                    {
                        return item.Value.WareId;
                    }
                }
                else
                {
                    if (item.Value.GDPL.nDetailType == DetailType
                    && item.Value.GDPL.nGenre == Genre
                    && item.Value.GDPL.nLevel == Level
                    && item.Value.GDPL.nParticular == Particular)
                    {
                        return item.Value.WareId;
                    }
                }
            }
            return -1;
        }

        public int GetJShopWareId(int Genre, int DetailType, int Particular, int Level)
        {
            foreach (var item in _mWareDataDict)
            {
                // Only zone types 3, 5, 7 and 8 are searched.
                if (item.Value.ZoneType == 3 || item.Value.ZoneType == 5 || item.Value.ZoneType == 7 || item.Value.ZoneType == 8)
                {
                    if (item.Value.GDPL.nDetailType == DetailType
                    && item.Value.GDPL.nGenre == Genre
                    && item.Value.GDPL.nLevel == Level
                    && item.Value.GDPL.nParticular == Particular)
                    {
                        return item.Value.WareId;
                    }
                }
            }
            return -1;
        }


        /// <summary>
        /// Creates the missing nested containers before appending the record.
        /// </summary>
        private void AddWareSettingData(ShopWareSettingData data) {
            if (!_mZoneDataDict.ContainsKey(data.ZoneType)) {
                _mZoneDataDict[data.ZoneType] = new Dictionary<byte, List<ShopWareSettingData>>();
            }
            if (!_mZoneDataDict[data.ZoneType].ContainsKey(data.WareType)) {
                _mZoneDataDict[data.ZoneType][data.WareType] = new List<ShopWareSettingData>();
            }
            _mZoneDataDict[data.ZoneType][data.WareType].Add(data);
        }
    }
}
