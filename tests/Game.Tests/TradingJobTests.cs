using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The trading job, as a player does it against the game server stand-in: the main screen's
    // trading button opens UITrading on the chamber, whose prices come from the stand-in (mall
    // module 1), and a buy there costs the commodity's price and lands in the bag.
    public class TradingJobTests
    {
        static readonly ItemIndex Potion = ItemIndex.CreateNew(17, 1, 1, 1);
        static readonly ItemIndex GreatPotion = ItemIndex.CreateNew(17, 1, 2, 1);

        static void CloseTrading()
        {
            BootedClient.Do("click closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UITrading")));
        }

        // Commodity 1001 (the Small Potion, 20 in money): one bought from the buy page.
        [Fact]
        public void ChamberBuyCostsItsPriceAndFillsTheBag()
        {
            BootedClient.InWorld();
            BootedClient.Do("click UITrading");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITrading") && BootedClient.Find("market/buy/goods/grid/page0/1001") != null));
            Assert.True(BootedClient.RunUntil(() => ITrading.UITradingMarketData.Instance.GetCommodityData(1001) != null));
            int money = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);
            int potions = ItemManager.instance.GetItemNumInBag(Potion);

            BootedClient.Do("click 1001");
            BootedClient.Do("click buyBtn");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(Potion) == potions + 1));
            Assert.True(BootedClient.RunUntil(() => Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI) == money - 20));
            Assert.Equal("20", BootedClient.Find("market/buy/goods/grid/page0/1001/price").GetComponent<UILabel>().text);
            CloseTrading();
        }
    
        // A kind's tab chosen again before the tween that folds it has ended stays unfolded.
        [Fact]
        public void KindTabChosenAgainAtOnceStaysUnfolded()
        {
            BootedClient.InWorld();
            BootedClient.Do("click UITrading");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("market/buy/goods/grid/page0/1001") != null));
            BootedClient.Do("click major_2");
            BootedClient.Do("click major_1");
            BootedClient.Frames(60);
            Assert.NotNull(BootedClient.Find("major_1/sub"));
            CloseTrading();
        }

        // The auction tab lists the lots of its first kind (auction_good 1, a Great Potion, base
        // 50, buy-now 200); a bid under the lot's price is refused and changes nothing; the
        // buy-out pays 200 and gives the potion.
        [Fact]
        public void AuctionBuyOutPaysAndGivesTheItem()
        {
            BootedClient.InWorld();
            BootedClient.Do("click UITrading");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITrading")));
            BootedClient.Do("click type_2_Chamber_Auction");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("auction/detail/all/onetimebtn") != null));
            AuctionGoodData lot = AuctionManager.Instance.GetGoodList(0, 1)[0];
            int money = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);
            int potions = ItemManager.instance.GetItemNumInBag(GreatPotion);

            AuctionManager.Instance.CompetePrice(lot.szGuid, 10);
            BootedClient.RunUntil(() => false, 0.5);
            Assert.Equal(0, lot.byFlag);
            Assert.Equal(money, Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI));

            BootedClient.Do("click onetimebtn");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(GreatPotion) == potions + 1));
            Assert.True(BootedClient.RunUntil(() => Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI) == money - 200));
            Assert.Null(AuctionManager.Instance.GetItem(lot.szGuid));
            CloseTrading();
        }

        // Exchange (module 2): an item of the bag put on sale leaves the bag and fills a stall (its
        // unit price can't be pushed past the range); a revoke gives it back; put on sale again at one
        // above its reference price, a second role in its own process favourites it on its category's
        // tab and buys it from its favourites, and the seller is paid the price less the tenth of tax.
        [Fact]
        public void ExchangeSaleIsBoughtBySecondRoleAndRevokeGivesBack()
        {
            BootedClient.InWorld();
            using var buyer = new SecondPlayer("exchange");
            buyer.EnterWorld("exchange34", "Buyer34");
            BootedClient.Do("click UITrading");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITrading")));
            BootedClient.Do("click type_1_Exchange");
            BootedClient.Do("click page_sell");
            Item ore = null;
            Assert.True(BootedClient.RunUntil(() => (ore = ExchangeItem()) != null));
            ItemIndex kind = ore.index;
            int count = ItemManager.instance.GetItemNumInBag(kind), money = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);
            int price = 0;

            // The first time, a unit price pushed past the range stays at its top (twice the reference price).
            Publish(ore, () =>
            {
                int reference = int.Parse(BootedClient.Find("sellTips/content/item/price").GetComponent<UILabel>().text);
                for (int i = 0; i < 3 * reference; i++)
                    BootedClient.Do("click sellTips/content/unitPrice/addBtn");
                Assert.Equal((2 * reference).ToString(), BootedClient.Find("sellTips/content/unitPrice/num").GetComponent<UILabel>().text);
            });
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(kind) == count - 1));
            Assert.True(BootedClient.RunUntil(() => ExchangeMgr.Instance.CurStallData != null && ExchangeMgr.Instance.CurStallData.mCommodites.Count == 1));
            BootedClient.Do("click sellItem");
            BootedClient.Do("click unSellBtn");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(kind) == count));
            Assert.True(BootedClient.RunUntil(() => ExchangeMgr.Instance.CurStallData.mCommodites.Count == 0));

            Publish(ExchangeItem(), () => price = int.Parse(BootedClient.Find("sellTips/content/unitPrice/num").GetComponent<UILabel>().text));
            Assert.True(BootedClient.RunUntil(() => ExchangeMgr.Instance.CurStallData.mCommodites.Count == 1));
            int category = kind.nGenre == 22 ? 11 : 12;
            // The buyer favourites it (4) and buys it from its 關注 tab (type 1: the role's favourites, 7), where it is then no more.
            foreach (string line in new[] { "click functions/UITrading", "wait 10", "click type_1_Exchange", "wait 10", "click type_" + category, "wait 20",
                                             "click commonList/display/view/grid/lot_0/attention", "click type_1" })
                buyer.Do(line);
            Assert.True(buyer.Shows("UITrading/exchange/buy/commonList/display/view/grid/lot_0/attention", "取消關注"), buyer.Output);
            foreach (string line in new[] { "click buyBtn", "wait 10", "show UITrading/exchange/buyTips/content/cost", "click okBtn" })
                buyer.Do(line);
            Assert.True(BootedClient.RunUntil(() => Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI) == money + price - price / 10), buyer.Output);
            Assert.True(buyer.Shows("UITrading/exchange/buy/commonList/noItem", "你暫時沒有關注任何物品"), buyer.Output);
            Assert.Equal(count - 1, ItemManager.instance.GetItemNumInBag(kind));
            // The sell page's record (QuerySelfTransactions 10): the trade, its seller, buyer and tax.
            BootedClient.Do("click exchange/sell/recordBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("exchange/sell/record/scroll/text")?.GetComponent<UILabel>().text.Contains(Player.me.GetNpc().name + " -> Buyer34  交易稅:") == true));
            Assert.EndsWith((price / 10).ToString(), BootedClient.Find("exchange/sell/record/scroll/text").GetComponent<UILabel>().text);
            BootedClient.Do("click exchange/sell/record/closeBtn");
            CloseTrading();
        }

        // The buy page's search tab (type 0 of exchangecategorydes): a name's first letters list the
        // kinds traded; a kind chosen is queried (7) and kept in the history; a name no kind has
        // shows the empty page.
        [Fact]
        public void ExchangeSearchFindsAKindByName()
        {
            BootedClient.InWorld();
            BootedClient.Do("click UITrading");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITrading")));
            BootedClient.Do("click type_1_Exchange");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("exchange/buy/types/type_0") != null));
            BootedClient.Do("click type_0");
            BootedClient.Do("type normalSearch/input Ir");
            BootedClient.Do("click normalSearch/searchBtn");
            Assert.Equal("[9b5c25]Iron Ore[-]", BootedClient.Find("normalSearch/result/scroll/grid/item/name").GetComponent<UILabel>().text);
            BootedClient.Do("click normalSearch/result/scroll/grid/item");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("exchange/buy/commonList") != null && BootedClient.Find("exchange/buy/normalSearch") == null));
            Assert.Equal("Iron Ore", ExchangeMgr.Instance.HistorySearchList[ExchangeMgr.Instance.HistorySearchList.Count - 1].Name);
            BootedClient.Do("click type_0");
            BootedClient.Do("type normalSearch/input Zz");
            BootedClient.Do("click normalSearch/searchBtn");
            Assert.NotNull(BootedClient.Find("exchange/buy/none"));
            CloseTrading();
        }

        // The publicity page (UIExchangePublicity): a second role puts its pet (not in its battle queue) on
        // sale, where it is first in its publicity; the page's pet tab opens the special search, whose
        // series the pet has not finds nothing, and whose own series lists the pet with its time left.
        [Fact]
        public void ExchangePublicityListsASecondRolesPetBySpecialSearch()
        {
            BootedClient.InWorld();
            using var seller = new SecondPlayer("publicity");
            seller.EnterWorld("publicity69", "Publicist69");
            foreach (string line in new[] { "click functions/UITrading", "wait 10", "click type_1_Exchange", "click page_sell", "click petBtn",
                                             "click petItem_2", "click sellTips/content/unitPrice/addBtn", "click submitBtn" })
                seller.Do(line);
            Assert.True(seller.Shows("UITrading/exchange/sell/stalls/grid", "exchange_status_1"), seller.Output);
            BootedClient.Do("click UITrading");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITrading")));
            BootedClient.Do("click type_1_Exchange");
            BootedClient.Do("click page_publicity");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("publicity/specialSearch/conditions/condition_7") != null));
            Search("item_02");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("exchange/publicity/list/noItem") != null));
            BootedClient.Do("click type_2");
            BootedClient.Do("click condition_9/btn");
            BootedClient.Do("click selTips/view/grid/item_00");
            Search("item_01");
            Assert.True(BootedClient.RunUntil(() => ExchangeMgr.Instance.CurQueryCommoditiesData.mCommodities.Exists(c => c.Seller == "Publicist69"
                && c.CommodityStatus == Mall.eCommodityStatus.Public && c.PetItem.petName == "青蛇")));
            Assert.StartsWith("[00ff00]0:5", BootedClient.Find("exchange/publicity/list/display/view/grid/lot_0/reviewTime").GetComponent<UILabel>().text);
            CloseTrading();
        }

        // The special search's series (condition 7) chosen from its picker, and the search.
        static void Search(string series)
        {
            BootedClient.Do("click condition_7/btn");
            BootedClient.Do("click selTips/view/grid/" + series);
            BootedClient.Do("click specialSearch/searchBtn");
        }

        // A tradable item of the sell page's list (the Iron Ore or the Small Potion the role was given).
        static Item ExchangeItem()
        {
            Transform grid = BootedClient.Find("exchange/sell/bag/grid")?.transform;
            for (int i = 0; grid != null && i < grid.childCount; i++)
            {
                Item item = grid.GetChild(i).GetComponent<UIPropItem>().mItem;
                if (grid.GetChild(i).gameObject.activeSelf && item != null && !item.IsEquip)
                    return item;
            }
            return null;
        }

        static void Publish(Item item, System.Action priced)
        {
            BootedClient.Do("click propItem_" + item.id);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("sellTips/content/submitBtn") != null));
            BootedClient.Do("click sellTips/content/unitPrice/addBtn");
            priced?.Invoke();
            BootedClient.Do("click submitBtn");
        }
    }
}
