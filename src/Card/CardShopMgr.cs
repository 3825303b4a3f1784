/*
 * Holds the card shop state parsed from a Lua table and reacts to purchase results. SetData clears
 * and rebuilds the item list, reads the refresh count, refresh cost and next refresh time, then
 * broadcasts Key_CardShopDataRefresh with -1. GoodSellPro finds one item by index and id and, on
 * success, broadcasts the same message with that item's list position. Positions sent by
 * GoodSellPro therefore refer to the list built by the latest SetData.
 */
using System;
using System.Collections.Generic;

using LuaInterface;

namespace Card
{
    public class CardShopMgr : Singleton<CardShopMgr>
    {
        private int m_isHasRefreshShop = 1;       //默认为1   0：刷新为空   1：存在或正在刷新
        public int IsHasRefreshShop
        {
            get { return m_isHasRefreshShop; }
            set { m_isHasRefreshShop = value; }
        }

        // 商店商品列表
        private List<CardShopItemData> mShopItemDatas = new List<CardShopItemData>();
        /// <summary>
        /// Returns the live list rather than a copy, so callers see every later change made by
        /// SetData and GoodSellPro.
        /// </summary>
        public List<CardShopItemData> ItemList
        {
            get { return mShopItemDatas; }
        }

        // 刷新消耗货币类型
        public eCurrencyType RefreshCurType
        {
            get;
            private set;
        }

        // 刷新货币数量
        public int RefreshCurNum
        {
            get;
            private set;
        }

        // 当天刷新次数
        public int RefreshCount
        {
            get;
            private set;
        }

        //下一次下次刷新时间
        public int NextRefreshTime
        {
            get;
            private set;
        }

        //购买了某个商品
        public void GoodSellPro(int goodIndex, int goodId, int state)
        {
            CardShopItemData shopItem = null;
            int index = -1;
            for (int i = 0; i < mShopItemDatas.Count; i++)
            {
                CardShopItemData wrapData = mShopItemDatas[i];
                if (wrapData.GoodIndex == goodIndex && wrapData.GoodId == goodId)
                {
                    shopItem = wrapData;
                    index = i;
                    break;
                }
            }
            if (shopItem != null)
            {
                if (state == 1)
                {
                    shopItem.IsSelled = true;
                    Messenger<int>.Broadcast("Key_CardShopDataRefresh", index);
                }
                else if (state == -1)
                {
                    UIManager.Instance.PushScreenTip(string.Format("{0}不足", GameUtils.GetECName((int)(shopItem.WayOneCurType))));
                }
                else if (state == -2)
                {
                    UIManager.Instance.PushScreenTip(string.Format("{0}不足", GameUtils.GetECName((int)(shopItem.WayTwoCurType))));
                }
            }
        }

        // 解析客户端数据
        public void SetData(LuaTable table)
        {
            mShopItemDatas.Clear();

            // 商品信息
            LuaTable goods = table["tbGoods"] as LuaTable;
            if (goods != null)
            {
                var enumerator = goods.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    LuaTable itemData = enumerator.Value as LuaTable;
                    if (itemData != null)
                    {
                        int start = 1;
                        CardShopItemData data = new CardShopItemData();
                        data.GoodIndex = Convert.ToInt32(itemData[start++]);
                        data.GoodId = Convert.ToInt32(itemData[start++]);

                        var item = itemData[start++] as LuaTable;
                        ItemIndex index = new ItemIndex();
                        index.nGenre = Convert.ToInt32(item[1]);
                        index.nDetailType = Convert.ToInt32(item[2]);
                        index.nParticular = Convert.ToInt32(item[3]);
                        index.nLevel = Convert.ToInt32(item[4]);
                        data.CurItem = Item.CreateItem(index);
                        if (data.CurItem != null)
                        {
                            // The cast through double requires this slot to hold a boxed double;
                            // the value is truncated to ushort.
                            data.CurItem.count = (ushort)((double)item[5]);
                        }
                        data.WayOneCurType = (eCurrencyType)Convert.ToInt32(itemData[start++]);
                        data.WayOneNum = Convert.ToInt32(itemData[start++]);
                        data.CardId = Convert.ToInt32(itemData[start++]);
                        // When CreateItem succeeded, the item's first extended parameter replaces
                        // the card id read from the table.
                        data.CardId = (data.CurItem != null) ? (data.CurItem.info.aryExtParam[0]) : (data.CardId);
                        data.IsRare = Convert.ToInt32(itemData[start++]) == 1;
                        // Only a state of exactly 2 counts as sold; any other value leaves the
                        // item available.
                        data.IsSelled = Convert.ToInt32(itemData[start++]) == 2;
                        mShopItemDatas.Add(data);
                    }
                }
            }

            // 刷新所需货币信息
            RefreshCount = Convert.ToInt32(table["nRt"]);
            LuaTable refreshCost = table["tbCn"] as LuaTable;
            if (refreshCost != null)
            {
                int currency = Convert.ToInt32(refreshCost[1]);
                int price = Convert.ToInt32(refreshCost[2]);
                RefreshCurType = (eCurrencyType)(currency >= 0 ? currency : -1);

                // A price of -2 becomes -1, and other negatives become 0: {3, -2} gives -1, while
                // {3, -5} gives 0.
                if (price == -2)
                {
                    RefreshCurNum = -1;
                }
                else
                {
                    RefreshCurNum = price >= 0 ? price : 0;
                }
            }
            else
            {
                RefreshCurType = eCurrencyType.EC_UnKnown;
                RefreshCurNum = 0;
            }

            // 下次什么时候人工刷新
            NextRefreshTime = 0;
            var next = table["tbNt"] as LuaTable;
            if (next != null)
            {
                int totalSecond = 24 * 60 * 60;     //一天有多长
                int mindValue = totalSecond;
                // Shifting by Utils.TimeZone hours makes secondsToday count from local midnight,
                // but NextRefreshTime is stored in unshifted server seconds.
                var now = (int)ServerTime.GetCurTime() + Utils.TimeZone * 3600;
                var secondsToday = now % totalSecond;       //当天已经过去多长时间
                // The loop stops at the first slot not yet passed, so slots must be in ascending
                // order; mindValue then only covers slots read before the break.
                for (int i = 1; i <= next.Count; ++i)
                {
                    var val = Convert.ToInt32(next[i]);

                    // Each entry is an HHMM clock value: 930 becomes 9*3600 + 30*60 = 34200
                    // seconds.
                    val = (val / 100 * 3600) + (val % 100 * 60);

                    if (mindValue > val)
                    {
                        mindValue = val;
                    }
                    // A slot equal to the current second still counts as ahead and gives a wait of
                    // zero.
                    if (secondsToday <= val)
                    {
                        NextRefreshTime = (int)ServerTime.GetCurTime() + (val - secondsToday);
                        break;
                    }
                }
                // Every slot today has passed, so the next refresh is the earliest slot tomorrow.
                // For example, at 79200 seconds (22:00) with an earliest slot of 32400 (09:00),
                // the wait is 32400 + 86400 - 79200 = 39600 seconds. A slot at exactly 00:00 has
                // the value 0 and is scheduled too; only an empty list leaves NextRefreshTime at 0.
                if (NextRefreshTime == 0 && mindValue < totalSecond)
                {
                    NextRefreshTime = mindValue + totalSecond - secondsToday + (int)ServerTime.GetCurTime();
                }
            }
            // -1 tells listeners that the whole list changed rather than a single position.
            Messenger<int>.Broadcast("Key_CardShopDataRefresh", -1);
        }
    }
}
