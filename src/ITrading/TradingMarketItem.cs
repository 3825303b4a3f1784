/*
 * Builds an in-memory catalogue of market commodities from a tab-separated table and answers
 * lookups against it. LoadItems reads each data row into a TradingMarketItem and files it three
 * ways: in a major-to-minor-to-list index, in an id dictionary, and in per-major
 * TradingMarketItemClass records that hold category names. It also registers each item with
 * UITips. All of this state lives in static dictionaries that nothing here clears, so every lookup
 * returns null until LoadItems has run. MarketPageResponese and MarketCommodityData hold one page
 * of commodity data, with a daily limit and a price for each commodity.
 */
using System.Collections.Generic;
using UnityEngine;
using ITrading;

namespace ITrading
{
    public class MarketPageResponese
    {
        public int Major;
        public int Minor;
        public int PageIndex;
        public int CommoditiesCount;
        public MarketCommodityData[] commodities;

        /// <summary>
        /// Checks the index against CommoditiesCount rather than the array length, and returns null
        /// at or past that count.
        /// </summary>
        public MarketCommodityData GetCommodities(int index)
        {
            if (index >= CommoditiesCount)
                return null;
            return commodities[index];
        }
    }

    public class MarketCommodityData
    {
        public int CommodityId;
        public int DailyLimit;
        public int Price;
    }

    public class TradingMarketItem
    {
        public int id;  //  市集物品ID
        public ItemIndex itemIndex;//  物品类型
        public int major;// 大分类
        public int minor;//小分类
        public byte currencyType;    //  市集交易物品货币类型
        public int basePrice;   //  基础价
        public int stackNum;    //  堆叠数目
    }

    public class TradingMarketItemClass
    {
        /// <summary>
        /// Number and name of the major category, filled from the first table row seen with that
        /// major.
        /// </summary>
        public MarketClassData major = new MarketClassData();
        public Dictionary<int, MarketClassData> minors = new Dictionary<int, MarketClassData>();
        /// <summary>
        /// Minor category numbers in the order their first row appeared; minors maps the same
        /// numbers to their names.
        /// </summary>
        public List<int> minorIndexs = new List<int>();
    }

    public static class TradingMarket
    {
        /// <summary>
        /// Data rows start at row 3 of the table, and the earlier rows are skipped as header.
        /// </summary>
        const int kParseHeader = 3;
        /// <summary>
        /// Number of items on each page in GetItemsByPage.
        /// </summary>
        const int kPageCount = 4;

        //分类的商品
        static Dictionary<int, Dictionary<int, List<TradingMarketItem>>> _majorMinorItems = new Dictionary<int, Dictionary<int, List<TradingMarketItem>>>();
        //ID对应的商品
        static Dictionary<int, TradingMarketItem> _marketItems = new Dictionary<int, TradingMarketItem>();
        public static Dictionary<int, TradingMarketItemClass> itemClasses = new Dictionary<int, TradingMarketItemClass>();

        //  加载市集物品列表
        public static void LoadItems(byte[] data)
        {
            var tabFile = new TabFileEx(data);
            // The loop runs up to and including the GetHeight() row.
            for (int i = kParseHeader; i <= tabFile.GetHeight(); ++i)
            {
                var item = new TradingMarketItem();
                item.id = tabFile.GetInteger(i, "nCommodityId");
                item.major = tabFile.GetInteger(i, "nMajor");
                item.minor = tabFile.GetInteger(i, "nMinor");
                var index = new ItemIndex
                {
                    nGenre = tabFile.GetInteger(i, "nGenre"),
                    nDetailType = tabFile.GetInteger(i, "nDetailType"),
                    nParticular = tabFile.GetInteger(i, "nParticular"),
                    nLevel = tabFile.GetInteger(i, "nLevel")
                };
                item.itemIndex = index;
                item.currencyType = (byte)tabFile.GetInteger(i, "nCurrencyType");
                item.basePrice = tabFile.GetInteger(i, "nInitialPrice");  //  读取初始价格
                item.stackNum = tabFile.GetInteger(i, "nStack");  //  读取堆叠数目
                // Creates the nested dictionary and the list the first time a major or minor is
                // seen, then appends, so each list keeps the rows in table order.
                if (!_majorMinorItems.ContainsKey(item.major))
                    _majorMinorItems[item.major] = new Dictionary<int, List<TradingMarketItem>>();
                if (!_majorMinorItems[item.major].ContainsKey(item.minor))
                    _majorMinorItems[item.major][item.minor] = new List<TradingMarketItem>();
                _majorMinorItems[item.major][item.minor].Add(item);
                TradingMarketItemClass itemClass = null;
                itemClasses.TryGetValue(item.major, out itemClass);
                if (itemClass == null)
                {
                    itemClass = new TradingMarketItemClass();
                    itemClasses[item.major] = itemClass;
                    itemClass.major.nClass = item.major;
                    itemClass.major.szName = tabFile.GetString(i, "szMajorName");
                }
                // A minor of 0 or below gets no minor class entry, though the item is still listed
                // under that minor in _majorMinorItems.
                if (item.minor > 0 && !itemClass.minors.ContainsKey(item.minor))
                {
                    MarketClassData cData = new MarketClassData();
                    cData.nClass = item.minor;
                    cData.szName = tabFile.GetString(i, "szMinorName");
                    itemClass.minors[cData.nClass] = cData;
                    itemClass.minorIndexs.Add(cData.nClass);
                }

                // A repeated commodity id replaces the earlier entry here, while both rows stay in
                // the category lists.
                _marketItems[item.id] = item;
                // Registers the item with UITips under its genre/detail/particular/level string
                // id.
                var id = UITips.GDPLToStringID(index.nGenre, index.nDetailType, index.nParticular, index.nLevel);
                UITips.AddTrackKJShopDataData(id, 8, item.id);
            }
            // Runs once, after all rows have been registered.
            UITips.LoadMarketItems();
        }

        //  获取市集物品列表
        public static List<TradingMarketItem> GetItems(int major, int minor)
        {
            if (_majorMinorItems.ContainsKey(major))
            {
                var majorItems = _majorMinorItems[major];
                if (majorItems.ContainsKey(minor))
                {
                    // Returns the stored list itself, so any change a caller makes alters the
                    // catalogue.
                    return majorItems[minor];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns up to kPageCount items for a zero-based page. With 10 items, page 2 gives start
        /// 8, maxPage 3 and count 2, so it returns items 8 and 9. Page 3 fails the maxPage &gt;
        /// pageIndex check and returns null. With exactly 8 items, page 2 passes that check and
        /// yields an empty list.
        /// </summary>
        public static List<TradingMarketItem> GetItemsByPage(int major, int minor, int pageIndex)
        {
            var items = GetItems(major, minor);
            if (items != null)
            {
                var start = pageIndex * kPageCount;
                var maxPage = items.Count / kPageCount + 1;
                if (maxPage > pageIndex)
                {
                    var count = items.Count - pageIndex * kPageCount;
                    if (count < 0)
                        return null;
                    count = count > kPageCount ? kPageCount : count;
                    return items.GetRange(start, count);
                }
            }
            return null;
        }

        public static TradingMarketItem GetItem(int marketItemId)
        {
            if (_marketItems.ContainsKey(marketItemId))
            {
                return _marketItems[marketItemId];
            }
            return null;
        }

        /// <summary>
        /// Scans every item in turn and returns the first match in dictionary order, or null if
        /// none matches.
        /// </summary>
        public static TradingMarketItem FindItem(int Genre, int DetailType, int Particular, int Level)
        {
            foreach (var kv in _marketItems)
                if (kv.Value.itemIndex.nDetailType == DetailType &&
                    kv.Value.itemIndex.nGenre == Genre &&
                    kv.Value.itemIndex.nLevel == Level &&
                    kv.Value.itemIndex.nParticular == Particular)
                    return kv.Value;
            return null;
        }

        /// <summary>
        /// Same scan as FindItem but without the level, so an item of any level with this genre,
        /// detail type and particular can match.
        /// </summary>
        public static TradingMarketItem FindItemByGDP(int rGenre, int rDetailType, int rParticluar)
        {
            foreach (var kv in _marketItems)
                if (kv.Value.itemIndex.nDetailType == rDetailType &&
                    kv.Value.itemIndex.nGenre == rGenre &&
                    kv.Value.itemIndex.nParticular == rParticluar)
                    return kv.Value;
            return null;
        }

        public static List<TradingMarketItem> GetMarketItemList()
        {
            // Builds a fresh list, so callers can change it without touching the id dictionary.
            var list = new List<TradingMarketItem>();
            foreach (var kv in _marketItems)
            {
                list.Add(kv.Value);
            }
            return list;
        }
    }
}
