/*
 * Keeps a cache of market prices and daily limits, keyed by commodity id, and keeps it current
 * from server messages. Page responses replace entries, price-list responses add missing entries
 * or update prices, and purchase and price-change messages modify entries in place. After each
 * update the commodity is broadcast as MSG_ServerCommodityData, and item views pick it up by id.
 * Init must run to subscribe the handlers, and Release removes them. Page requests are anchored on
 * the id of the last item of the previous page, taken from the local TradingMarket item list for
 * that major and minor category.
 */
using UnityEngine;
using System.Collections.Generic;
using Mall;

namespace ITrading
{
	public class UITradingMarketData : Singleton<UITradingMarketData>
    {
        /// <summary>
        /// Items per page. It drives the paging arithmetic here and is also the count sent with
        /// each page request.
        /// </summary>
        public const int PrePageCount = 4;
        public static int TrackItemId = 0;
        /// <summary>
        /// Entries are shared objects that the handlers mutate in place, so anyone holding an entry
        /// from GetCommodityData sees later price and limit changes.
        /// </summary>
        private Dictionary<int, MarketCommodityData> _mCommodityDatas = new Dictionary<int, MarketCommodityData>();
        public void Init()
	    {
            // Without this subscription no response reaches the cache and GetCommodityData keeps
            // returning null.
            RegMsg();
	    }

        public override void Release()
        {
            // Removes the same four handlers that RegMsg added, so a released instance stops
            // receiving messages.
            UnRegMsg();
            base.Release();
        }

        private void RegMsg()
        {
            GameMessage<ChamberClient.PricePageResponse>.msgHandlers += HandPriceResponse;
            GameMessage<MSG_BuyCommoditySucceed>.msgHandlers += OnBuyCommoditySucceed;
            GameMessage<MSG_CommodityPriceChange>.msgHandlers += OnCommodityPriceChange;
            GameMessage<ChamberClient.PriceListResponse>.msgHandlers += HandlePriceList;
        }

        /// <summary>
        /// An id not yet cached gets a new entry that takes its daily limit from the response. An
        /// id already cached keeps its current DailyLimit, and only its price is overwritten.
        /// </summary>
        private void HandlePriceList(ChamberClient.PriceListResponse param)
        {
            for (int i = 0; i < param.PriceListCount; i++)
            {
                ChamberClient.PriceListResponse.Types.PriceInfo info = param.GetPriceList(i);
                MarketCommodityData commodityData = GetCommodityData(info.CommodityId);
                if (commodityData == null)
                {
                    commodityData = new MarketCommodityData { CommodityId = info.CommodityId, DailyLimit = info.DailyLimit };
                    AddCommdityData(commodityData);
                }
                commodityData.Price = info.Price;

                GameMessage<MSG_ServerCommodityData>.Call(new MSG_ServerCommodityData { Commodity = commodityData });
            }
        }

        /// <summary>
        /// A purchase lowers the remaining daily limit by stacks bought times the item's stack
        /// size. For example, a limit of 10 with 2 stacks of 3 leaves 4. Limits of 0 or below are
        /// not touched, and UITMGoodsItem treats -1 as no limit.
        /// </summary>
        private void OnBuyCommoditySucceed(MSG_BuyCommoditySucceed param)
        {
            MarketCommodityData cData = GetCommodityData(param.CommodityId);
            if (cData != null)
            {
                if (cData.DailyLimit > 0)
                {
                    cData.DailyLimit -= (param.CommodityStack * TradingMarket.GetItem(param.CommodityId).stackNum);
                }
                GameMessage<MSG_ServerCommodityData>.Call(new MSG_ServerCommodityData { Commodity = cData });
            }
        }

        private void OnCommodityPriceChange(MSG_CommodityPriceChange param)
        {
            // A price change for an id that was never cached is dropped, because there is no entry
            // to update.
            if (_mCommodityDatas.ContainsKey(param.CommodityId))
            {
                _mCommodityDatas[param.CommodityId].Price = param.NewPrice;
                GameMessage<MSG_ServerCommodityData>.Call(new MSG_ServerCommodityData{ Commodity = _mCommodityDatas[param.CommodityId] });
            }
        }

        /// <summary>
        /// Each commodity in a page replaces any cached entry outright, daily limit included, and
        /// is then broadcast.
        /// </summary>
        private void HandPriceResponse(ChamberClient.PricePageResponse response)
        {
            for (int i = 0, len = response.CommoditiesCount; i < len; ++i)
            {
                MarketCommodityData commodity = ParseCommodities(response.GetCommodities(i));
                _mCommodityDatas[commodity.CommodityId] = commodity;

                GameMessage<MSG_ServerCommodityData>.Call(new MSG_ServerCommodityData { Commodity = commodity });
            }
        }

        private void UnRegMsg()
        {
            GameMessage<ChamberClient.PricePageResponse>.msgHandlers -= HandPriceResponse;
            GameMessage<MSG_BuyCommoditySucceed>.msgHandlers -= OnBuyCommoditySucceed;
            GameMessage<MSG_CommodityPriceChange>.msgHandlers -= OnCommodityPriceChange;
            GameMessage<ChamberClient.PriceListResponse>.msgHandlers -= HandlePriceList;
        }

        /// <summary>
        /// Responses come back through HandPriceResponse. With 9 items and pageIndex 2,
        /// maxPageIndex is 9/4+1 = 3, which is above 2, and GetPageLastId(…, 1) returns items[7].id
        /// as the anchor.
        /// </summary>
        public void RequestPageData(int major, int minor, int pageIndex)
        {
            List<ITrading.TradingMarketItem> items = TradingMarket.GetItems(major, minor);
            if (items != null)
            {
                int maxPageIndex = items.Count / PrePageCount + 1;
                if (maxPageIndex > pageIndex)
                {
                    // Page 0 asks for index -1, which yields 0 as the anchor. A result of -1 means
                    // the previous page is not full, so no request is sent.
                    int lastId = GetPageLastId(major, minor, pageIndex - 1);
                    if (lastId != -1)
                    {
                        ChamberManager.Instance.RequestPricePage(major, minor, pageIndex, lastId, PrePageCount);
                    }
                }
            }
            
        }

        public void RequestCommodityData(int commodityId)
        {
            // The result arrives through HandlePriceList, which fills or updates the cache.
            ChamberManager.Instance.RequestPriceList(commodityId);
        }

        public void RequestCommodityData(List<int> commodityIdList)
        {
            ChamberManager.Instance.RequestPriceList(commodityIdList);
        }

        /// <summary>
        /// Returns null for an id not in the cache, and callers must check for it.
        /// </summary>
        public MarketCommodityData GetCommodityData(int commodityId)
        {
            if (_mCommodityDatas.ContainsKey(commodityId))
            {
                return _mCommodityDatas[commodityId];
            }
            return null;
        }

        private void AddCommdityData(MarketCommodityData commodityData)
        {
            // Only inserts a new entry and never replaces one, so an existing cached object keeps
            // its identity.
            if (!_mCommodityDatas.ContainsKey(commodityData.CommodityId))
            {
                _mCommodityDatas[commodityData.CommodityId] = commodityData;
            }
        }

        /// <summary>
        /// Rounds up the division of the item count by the page size. For example, 9 items give 3
        /// pages, 8 give 2 and 0 give 0.
        /// </summary>
        public int GetMaxPageIndex(int major, int minor)
        {
            List<TradingMarketItem> items = TradingMarket.GetItems(major, minor);
            if (items.Count % PrePageCount != 0)
            {
                return items.Count / PrePageCount + 1;
            }
            return items.Count / PrePageCount;
        }

        /// <summary>
        /// Returns 0 for a negative index, the id of the page's last item when that page is
        /// completely filled, and -1 otherwise. With 9 items, page 1 ends at slot 7, so it returns
        /// items[7].id. Page 2 would need slot 11, so it returns -1.
        /// </summary>
        private int GetPageLastId(int major, int minor, int pageIndex)
        {
            if (pageIndex < 0)
            {
                return 0;
            }

            int maxPageIndex = GetMaxPageIndex(major, minor);
            if (maxPageIndex > pageIndex)
            {
                List<TradingMarketItem> items = TradingMarket.GetItems(major, minor);
                if ((pageIndex + 1) * PrePageCount > items.Count)
                {
                    return -1;
                }

                return items[(pageIndex + 1) * PrePageCount -1].id;
            }
            return -1;
        }

        /// <summary>
        /// Builds a page record and also writes every commodity into the cache, overwriting
        /// existing entries.
        /// </summary>
        private MarketPageResponese ParsePricePageResponse(ChamberClient.PricePageResponse pricePageResponse)
        {
            MarketPageResponese marketPageResponse = new MarketPageResponese();
            marketPageResponse.Major = pricePageResponse.Major;
            marketPageResponse.Minor = pricePageResponse.Minor;
            marketPageResponse.PageIndex = pricePageResponse.PageIndex;
            marketPageResponse.CommoditiesCount = pricePageResponse.CommoditiesCount;
            marketPageResponse.commodities = new MarketCommodityData[marketPageResponse.CommoditiesCount];
            for (int i = 0, len = pricePageResponse.CommoditiesCount; i < len; ++i)
            {
                MarketCommodityData commodity = ParseCommodities(pricePageResponse.GetCommodities(i));
                _mCommodityDatas[commodity.CommodityId] = commodity;
                marketPageResponse.commodities[i] = commodity;

            }
            return marketPageResponse;
        }

        /// <summary>
        /// Copies the three fields into a new, uncached object, so callers decide whether to store
        /// it.
        /// </summary>
        public static MarketCommodityData ParseCommodities(ChamberClient.PricePageResponse.Types.Commodity commodity)
        {
            return new MarketCommodityData{
                CommodityId = commodity.CommodityId,
                Price = commodity.Price,
                DailyLimit = commodity.DailyLimit
            };
        }
	}
}
