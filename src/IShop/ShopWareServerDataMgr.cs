/*
 * Caches shop ware state pushed by the server and groups ware ids into pages by zone type and ware
 * type. The shared Instance subscribes OnGetWareItemsData to the ware-list sync message when it is
 * constructed. RequestWareItemsData asks the server for a page, and each reply updates per-ware
 * records in one dictionary and the page's id list in another. Incoming ids are ordered by
 * ShopWareSettingDataMgr's Recommend and WeightValue before being compared with the cached page. A
 * changed page is replaced and broadcast whole, an unchanged one broadcasts each id, and a general
 * completion message follows either way.
 */
using System;
using System.Collections.Generic;

using IShop;
using Networking;

namespace IShop
{
    public class ShopWareServerDataMgr
    {
        public static readonly ShopWareServerDataMgr Instance = new ShopWareServerDataMgr();

        public int TrackWareItemId = -1; //追踪指定物品购买用

        /// <summary>
        /// Per-ware server records keyed by ware id. Entries are created on first sight and then
        /// updated in place, and this class never removes them.
        /// </summary>
        private Dictionary<int, ShopWareServerData> _mWareDataDict =
            new Dictionary<int, ShopWareServerData>();

        /// <summary>
        /// Sorted ware id lists keyed first by zone type, then by ware type. A page appears here
        /// only after the server has answered for that zone/ware pair.
        /// </summary>
        private Dictionary<byte, Dictionary<byte, List<int>>> _mPageDataDict =
            new Dictionary<byte, Dictionary<byte, List<int>>>();

        public ShopWareServerDataMgr()
        {
            GameMessage<IBSHOP_S2C_SYNWARELIST>.msgHandlers += OnGetWareItemsData;
        }

        ~ShopWareServerDataMgr()
        {
            GameMessage<IBSHOP_S2C_SYNWARELIST>.msgHandlers -= OnGetWareItemsData;
        }

        public ShopWareServerData GetWareDataById(int wareId)
        {
            return _mWareDataDict.GetValue(wareId);
        }

        /// <summary>
        /// Returns the cached list object itself, or null when no reply for that zone/ware pair has
        /// arrived yet.
        /// </summary>
        public List<int> GetWareDataList(byte zoneType, byte wareType)
        {
            if (_mPageDataDict.ContainsKey(zoneType) && _mPageDataDict[zoneType].ContainsKey(wareType))
            {
                return _mPageDataDict[zoneType][wareType];
            }
            return null;
        }

        public void RequestWareItemsData(byte zoneType, byte wareType, int pageCnt = 128)
        {
            // Sends the zone and ware type, two zero arguments and the page count, which defaults
            // to 128.
            ProtocolFuns.ApplyWareList(zoneType, wareType, 0, 0, pageCnt);
        }

        public void BuyWareItem(int wareId, int wareCount, byte currencyType)
        {
            // Zero or negative counts throw before anything is sent to the server.
            if (wareCount <= 0)
            {
                throw new ArgumentException("Param Error");
            }
            ProtocolFuns.ApplyBuy(wareId, wareCount, currencyType);
        }

        private void OnGetWareItemsData(IBSHOP_S2C_SYNWARELIST syncWareList)
        {
            byte zoneType = syncWareList.byZoneType;
            byte wareType = syncWareList.byWareType;
            // Both nested containers are created empty before any entry is read. Edge case: a
            // first reply with byCount 0 leaves an empty cached list, which then compares equal to
            // the empty reply, so no page broadcast is sent.
            if (!_mPageDataDict.ContainsKey(zoneType))
            {
                _mPageDataDict[zoneType] = new Dictionary<byte, List<int>>();
            }
            if (!_mPageDataDict[zoneType].ContainsKey(wareType))
            {
                _mPageDataDict[zoneType][wareType] = new List<int>();
            }
            List<int> idList = new List<int>();
            // Only the first byCount entries of anWare are read.
            for (int i = 0; i < syncWareList.byCount; i++)
            {
                IB_WARE_PROTOCOL corWare = syncWareList.anWare[i];
                if (!_mWareDataDict.ContainsKey (corWare.nWareID))
                {
                    _mWareDataDict[corWare.nWareID] = new ShopWareServerData();
                }
                var wareData = _mWareDataDict[corWare.nWareID];
                // Existing records are overwritten field by field, so objects returned earlier by
                // GetWareDataById see the new values. WareId is not assigned here.
                wareData.ServerPrice = corWare.nCurPrice;
                wareData.PersonalLeftCount = corWare.wPersonalLeftCount;
                wareData.PersonalMaxCount = corWare.wPersonalMaxCount;
                wareData.ServerLeftCount = corWare.wLeftCount;
                wareData.TimeOfSellClosed = corWare.timeSaleClose;
                idList.Add(corWare.nWareID);
            }

            // Sorting must come before the comparison: the cached list was stored sorted, so an
            // unsorted reply with the same ids would look changed.
            SortWareId(idList);
            //获取的商店数据不是页刷新的数据
            if (CheckWareDataDropped(zoneType, wareType, idList))
            {
                // Example: with [3,7] cached, a sorted reply of [3,9] differs at index 1, so the
                // list is replaced and the whole page broadcast. A reply of [3,7] instead sends
                // one per-id message for 3 and one for 7.
                _mPageDataDict[zoneType][wareType] = idList;
                Messenger<byte, byte, List<int>>.Broadcast("IBShopMsg_GetWareItemData", zoneType, wareType, idList);
            }
            else
            {
                for (int i = 0; i < idList.Count; i++)
                {
                    Messenger<int>.Broadcast("IBShopMsg_OnServerWareData", idList[i]);
                }
            }


            // Sent after either branch, including for a reply with zero entries.
            Messenger.Broadcast("IBShopMsg_OnGetServerWareData");
        }

        private bool CheckWareDataDropped(byte zoneType, byte wareType, List<int> serverIdList)
        {
            // Returns true when no list is cached, the lengths differ, or any position holds a
            // different id. It returns false only for an identical sequence.
            List<int> idList = GetWareDataList(zoneType, wareType);
            if (idList != null && idList.Count == serverIdList.Count)
            {
                for (int i = 0; i < idList.Count; i++)
                {
                    if (idList[i] != serverIdList[i])
                    {
                        return true;
                    }
                }
                return false;
            }
            return true;
        }

        private void SortWareId(List<int> lis)
        {
            // Sorts ascending by Recommend, then WeightValue, then ware id. The settings loader
            // stores an unset Recommend as int.MaxValue, so those wares land last.
            lis.Sort((int x, int y) =>
            {
                ShopWareSettingData dataX = Singleton<ShopWareSettingDataMgr>.Instance.GetWareDataById(x);
                ShopWareSettingData dataY = Singleton<ShopWareSettingDataMgr>.Instance.GetWareDataById(y);
                if (dataX != null && dataY != null)
                {
                    int rValue = dataX.Recommend.CompareTo(dataY.Recommend);
                    if (rValue == 0)
                    {
                        rValue = dataX.WeightValue.CompareTo(dataY.WeightValue);
                        if (rValue == 0)
                        {
                            return x.CompareTo(y);
                        }
                    }
                    return rValue;
                }
                // An id with no settings record compares equal to every other id.
                return 0;
            });
        }
    }

    /// <summary>
    /// Plain record filled by OnGetWareItemsData from one protocol entry.
    /// </summary>
    public class ShopWareServerData
    {
        public int WareId;
        public int ServerPrice;
        public short PersonalLeftCount;
        public short PersonalMaxCount;
        public short ServerLeftCount;
        public long TimeOfSellClosed;
    }
}
