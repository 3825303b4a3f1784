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
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UITrading"), 5));
        }

        // Commodity 1001 (the Small Potion, 20 in money): one bought from the buy page.
        [Fact]
        public void ChamberBuyCostsItsPriceAndFillsTheBag()
        {
            BootedClient.InWorld();
            BootedClient.Do("click UITrading");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITrading") && BootedClient.Find("market/buy/goods/grid/page0/1001") != null, 10));
            Assert.True(BootedClient.RunUntil(() => ITrading.UITradingMarketData.Instance.GetCommodityData(1001) != null, 5));
            int money = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);
            int potions = ItemManager.instance.GetItemNumInBag(Potion);

            BootedClient.Do("click 1001");
            BootedClient.Do("click buyBtn");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(Potion) == potions + 1, 5));
            Assert.True(BootedClient.RunUntil(() => Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI) == money - 20, 5));
            Assert.Equal("20", BootedClient.Find("market/buy/goods/grid/page0/1001/price").GetComponent<UILabel>().text);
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
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITrading"), 10));
            BootedClient.Do("click type_2_Chamber_Auction");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("auction/detail/all/onetimebtn") != null, 10));
            AuctionGoodData lot = AuctionManager.Instance.GetGoodList(0, 1)[0];
            int money = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);
            int potions = ItemManager.instance.GetItemNumInBag(GreatPotion);

            AuctionManager.Instance.CompetePrice(lot.szGuid, 10);
            BootedClient.RunUntil(() => false, 0.5);
            Assert.Equal(0, lot.byFlag);
            Assert.Equal(money, Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI));

            BootedClient.Do("click onetimebtn");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(GreatPotion) == potions + 1, 5));
            Assert.True(BootedClient.RunUntil(() => Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI) == money - 200, 5));
            Assert.Null(AuctionManager.Instance.GetItem(lot.szGuid));
            CloseTrading();
        }
    }
}
