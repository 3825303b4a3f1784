using System.Linq;
using Xunit;

namespace Game.Tests
{
    // The shop, money exchange and recharge jobs, as a player does them against the stand-in: the
    // main screen's shop button opens UIIBShop on its wares, its buy button buys the chosen ware; the
    // shop's add buttons open the money exchange; the recharge window lists the web side's products
    // and a payment ends unpaid.
    public class ShopJobTests
    {
        static readonly ItemIndex Potion = ItemIndex.CreateNew(17, 1, 1, 1);

        static int Money { get { return Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI); } }

        static bool TipShown(string text)
        {
            return BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == text);
        }

        static void OpenShop()
        {
            BootedClient.InWorld();
            BootedClient.Do("click functions/UIIBShop");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIIBShop") && BootedClient.Find("UIIBShop/wares/grid/page0/ware_0/price") != null));
        }

        static void CloseShop()
        {
            BootedClient.Do("click UIIBShop/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIIBShop")));
        }

        // The Small Potion (20 金幣) is bought: the money goes down by its price and a potion is added
        // to the bag. Two buys sent before the money's sync, each of more than half the money: the
        // client lets both go, the stand-in sells the first and refuses the second with the code's tip.
        [Fact]
        public void WareIsBoughtAndTooLittleMoneyRefused()
        {
            OpenShop();
            int money = Money, potions = ItemManager.instance.GetItemNumInBag(Potion);
            Assert.True(money >= 60);
            BootedClient.Do("click ware_0");
            Assert.Equal("20", BootedClient.Find("UIIBShop/buy/cost").GetComponent<UILabel>().text);
            BootedClient.Do("click buyBtn");
            Assert.True(BootedClient.RunUntil(() => Money == money - 20 && ItemManager.instance.GetItemNumInBag(Potion) == potions + 1));

            money -= 20;
            int count = money / 40 + 1;
            for (int i = 1; i < count; i++)
                BootedClient.Do("click buy/count/plus");
            Assert.Equal(count.ToString(), BootedClient.Find("buy/count/value").GetComponent<UILabel>().text);
            BootedClient.Do("click buyBtn");
            BootedClient.Do("click buyBtn");
            Assert.True(BootedClient.RunUntil(() => TipShown("貨幣不足，購買失敗。")));
            Assert.Equal(money - 20 * count, Money);
            CloseShop();
        }

        // The shop's 銀幣 add button opens the exchange from 金幣 (1 for 10): exchanging nothing is
        // refused by the client; 1 金幣 exchanged changes both balances.
        [Fact]
        public void MoneyIsExchanged()
        {
            OpenShop();
            BootedClient.Do("click addBindMoney");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMoneyExchange")));
            int money = Money, bound = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI);
            Assert.True(money >= 1);
            BootedClient.Do("click ExchangeBtn");
            Assert.True(BootedClient.RunUntil(() => TipShown("請輸入兌換數量")));

            BootedClient.Do("click OpenKeyBoard");
            BootedClient.Do("click key_1");
            BootedClient.Do("click sureBtn");
            Assert.Equal("10", BootedClient.Find("UIMoneyExchange/get/num").GetComponent<UILabel>().text);
            BootedClient.Do("click ExchangeBtn");
            Assert.True(BootedClient.RunUntil(() => Money == money - 1 && Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI) == bound + 10));
            BootedClient.Do("click CancelBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIMoneyExchange")));
            CloseShop();
        }

        // The recharge window lists the products once the web side has sent them (the first opening
        // asks for them and says the list is empty); paying one goes to the payment module, which
        // answers unpaid: the client says so and no 元寶 come.
        [Fact]
        public void RechargeEndsUnpaid()
        {
            BootedClient.InWorld();
            int gold = Player.me.goldMoney;
            BootedClient.Do("click functions/UIRecharge");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIRecharge")));
            if (BootedClient.Find("DoPay_com.allemex.gold60") == null)
            {
                Assert.True(BootedClient.RunUntil(() => TipShown("商品列表為空，請重新打開")));
                BootedClient.RunUntil(() => IAPManager.Instance.ProducList.Count > 0);
                BootedClient.Do("click UIRecharge/closeBtn");
                Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIRecharge")));
                BootedClient.Do("click functions/UIRecharge");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("DoPay_com.allemex.gold60") != null));
            }
            Assert.Equal("NTD30", BootedClient.Find("UIRecharge/products/0/rmb").GetComponent<UILabel>().text);
            BootedClient.Do("click DoPay_com.allemex.gold60");
            Assert.True(BootedClient.RunUntil(() => TipShown("儲值未完成。")));
            Assert.Equal(gold, Player.me.goldMoney);
            BootedClient.Do("click UIRecharge/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIRecharge")));
        }
    

        // The point shop, UITrading's MyRolePointShop tab: zone 5's wares come from the stand-in;
        // the Small Potion (15 銀幣) bought costs its price in 銀幣 and lands in the bag.
        [Fact]
        public void PointShopWareIsBought()
        {
            BootedClient.InWorld();
            BootedClient.Do("click functions/UITrading");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITrading")));
            BootedClient.Do("click type_3_MyRolePointShop");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("pointshop/wares/grid/page0/ware_1/price") != null));
            int bound = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI), potions = ItemManager.instance.GetItemNumInBag(Potion);
            BootedClient.Do("click pointshop/wares/grid/page0/ware_1");
            Assert.Equal("15", BootedClient.Find("pointshop/buy/cost").GetComponent<UILabel>().text);
            BootedClient.Do("click pointshop/buy/buyBtn");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(Potion) == potions + 1));
            Assert.True(BootedClient.RunUntil(() => Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI) == bound - 15));
            BootedClient.Do("click UITrading/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UITrading")));
        }
    

        // VIP: UIVip shows the role's level and exp (0, 0/60); its VIP 1 pack is refused below that
        // level (VIP exp grows only with paid recharges, and the payment answers unpaid).
        [Fact]
        public void VipPackIsRefusedBelowItsLevel()
        {
            BootedClient.InWorld();
            BootedClient.Do("click functions/UIVip");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIVip") && BootedClient.Find("UIVip/reward/GetReward_1") != null));
            Assert.Equal(0, Player.me.vipLevel);
            Assert.Equal("0/60", BootedClient.Find("UIVip/top/progress/label").GetComponent<UILabel>().text);
            BootedClient.Do("click GetReward_1");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("MsgBox/box/content")?.GetComponent<UILabel>().text.Contains("VIP等級不足") == true));
            BootedClient.Do("click MsgBox/box/cancelBtn");
            BootedClient.Do("click UIVip/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIVip")));

            // UIBuyVip from the personal boss's addCount: the next tier (VIP 8, 3 a day); its BuyBtn goes to the recharge, which comes back to it when closed.
            BootedClient.Do("click functions/UIWorldBoss");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWorldBoss")));
            BootedClient.Do("click type_2_" + eFunctionType.SingleWorldBoss);
            BootedClient.Do("click UIWorldBoss/single/addCount");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIBuyVip")));
            Assert.Equal("VIP8級", BootedClient.Find("UIBuyVip/next/vip/label").GetComponent<UILabel>().text);
            Assert.Equal("每天可購買3次", BootedClient.Find("UIBuyVip/next/count/label").GetComponent<UILabel>().text);
            BootedClient.Do("click UIBuyVip/BuyBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIRecharge") && !BootedClient.IsOpen("UIBuyVip")));
            BootedClient.Do("click UIRecharge/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIRecharge") && BootedClient.IsOpen("UIBuyVip")));
            BootedClient.Do("click UIBuyVip/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIBuyVip")));
            BootedClient.Do("click UIWorldBoss/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIWorldBoss")));
        }

        // The recharge weals in UIWeal: the daily recharge's free tier is claimed, its 60
        // tier is refused by the client (no recharge is paid) and opens UIRecharge; the mount fund
        // is bought in 銀幣 and its first day's profit claimed, the second day's left 未達成.
        [Fact]
        public void RechargeWealTiersAreClaimed()
        {
            BootedClient.InWorld();
            BootedClient.GoToActivity(4);
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWeal")));
            for (int i = 0; i < 10 && BootedClient.Find("UIWeal/weal/name").GetComponent<UILabel>().text != "每日儲值"; i++)
                BootedClient.Do("click UIWeal/nextBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("dayRecharge/scroll/grid/Item_0/btn/label")?.GetComponent<UILabel>().text == "領取"));
            int potions = ItemManager.instance.GetItemNumInBag(Potion);
            BootedClient.Do("click dayRecharge/scroll/grid/Item_0/btn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("Item_0/btn/taken") != null));
            Assert.Equal(potions + 2, ItemManager.instance.GetItemNumInBag(Potion));
            BootedClient.Do("click dayRecharge/scroll/grid/Item_1/btn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIRecharge")));
            BootedClient.Do("click UIRecharge/closeBtn");
            BootedClient.Do("click UIWeal/nextBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("investFund/scroll/grid/item_1/GetReward_2") != null));
            int bound = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI);
            BootedClient.Do("click investFund/buyBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("investFund/buyBtn/label").GetComponent<UILabel>().text == "已投資"));
            Assert.True(BootedClient.RunUntil(() => Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI) == bound - 100));
            BootedClient.Do("click GetReward_1");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("GetReward_1/label").GetComponent<UILabel>().text == "已領取"));
            Assert.Equal("未達成", BootedClient.Find("GetReward_2/label").GetComponent<UILabel>().text);
            BootedClient.Do("click UIWeal/closeBtn");
            BootedClient.Do("click UIActivity/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIWeal") && !BootedClient.IsOpen("UIActivity") && !BootedClient.IsOpen("UIRecharge")));
        }
    }
}
