using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The bag job, as a player does it against the game server stand-in: the main screen's bag
    // button opens UIMyRole on the bag, a tap on an item opens its tip, and the tip's buttons use,
    // equip, sell or deposit it; the server's item syncs change the bag.
    public class BagJobTests
    {
        // The items a new role is given (genre, detail, particular, level of the item tables).
        static readonly ItemIndex Potion = ItemIndex.CreateNew(17, 1, 1, 1);
        static readonly ItemIndex Sword = ItemIndex.CreateNew(1, 1, 1, 1);
        static readonly ItemIndex Blade = ItemIndex.CreateNew(1, 1, 2, 1);
        static readonly ItemIndex Ore = ItemIndex.CreateNew(22, 1, 1, 1);
        static readonly ItemIndex GreatPotion = ItemIndex.CreateNew(17, 1, 2, 1);

        static Item OpenBagAndTap(ItemIndex index)
        {
            BootedClient.InWorld();
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMyRole") && BootedClient.Find("bagCells") != null));
            Item item = ItemManager.instance.GetItemByIndex(index);
            Assert.NotNull(item);
            BootedClient.Do("click bag_" + item.id);
            BootedClient.RunUntil(() => BootedClient.IsOpen("UITips"));
            return item;
        }

        static void CloseBag()
        {
            BootedClient.Do("click closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIMyRole")));
        }

        // Use on the potion's tip: the stand-in takes one, and the bag cell's count goes down. Its
        // cooldown (cdtype.txt, 3 seconds) keeps Use off on the tip until it is over, then a second
        // one is used.
        [Fact]
        public void PotionIsUsed()
        {
            Item potion = OpenBagAndTap(Potion);
            int before = potion.count;
            Assert.Equal("使 用", BootedClient.Find("propTips/useBtn/label").GetComponent<UILabel>().text);
            BootedClient.Do("click useBtn");

            Assert.True(BootedClient.RunUntil(() => potion.count == before - 1));
            var used = System.Diagnostics.Stopwatch.StartNew();
            Assert.Equal((before - 1).ToString(), BootedClient.Find("bag_" + potion.id + "/num").GetComponent<UILabel>().text);
            BootedClient.Do("click bag_" + potion.id);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("propTips/view/content/validity").GetComponent<UILabel>().text.Contains("冷卻時間剩餘")));
            Assert.False(BootedClient.Find("propTips/useBtn").GetComponent<UIButton>().isEnabled);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("propTips/useBtn").GetComponent<UIButton>().isEnabled));
            Assert.Equal("", BootedClient.Find("propTips/view/content/validity").GetComponent<UILabel>().text);
            // the stand-in counts its 3 seconds on the clock, and the test's frames run faster
            BootedClient.RunUntil(() => used.Elapsed.TotalSeconds > 3);
            BootedClient.Do("click useBtn");
            Assert.True(BootedClient.RunUntil(() => potion.count == before - 2));
            CloseBag();
        }

        // A weapon above the role's level is refused by the client with its tip and stays in the
        // bag; the sword goes to the equipment's weapon cell and leaves its bag cell.
        [Fact]
        public void WeaponIsEquipped()
        {
            Item blade = OpenBagAndTap(Blade);
            BootedClient.Do("click equipBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == "等級不足50級，無法裝備。")));
            Assert.Equal(ITEM_ROOM.MAINBAG, PlayerItem.GetItemPos(blade.id).room);
            CloseBag();

            Item sword = OpenBagAndTap(Sword);
            BootedClient.Do("click equipBtn");

            Assert.True(BootedClient.RunUntil(() => PlayerItem.GetItemPos(sword.id).room == ITEM_ROOM.EQUIP));
            Assert.Equal(sword.id, PlayerItem.GetRoom(ITEM_ROOM.EQUIP).GetCell((int)KE_EQUIP_POSITION.equippos_weapon, 0));
            Assert.Null(BootedClient.Find("bag_" + sword.id));
            CloseBag();
        }

        // Sell on the ore's tip, all of the stack, confirmed: the stack goes and the bound money
        // grows by its price.
        [Fact]
        public void MaterialIsSold()
        {
            Item ore = OpenBagAndTap(Ore);
            int money = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI);
            int worth = ore.count * ore.info.nPrice;
            BootedClient.Do("click sellBtn");
            Assert.True(BootedClient.Find("sellTips").activeSelf);
            BootedClient.Do("click allBtn");
            BootedClient.Do("click sellBtn");
            BootedClient.Do("click okBtn");

            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemByID(ore.id) == null));
            Assert.True(BootedClient.RunUntil(() => Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI) == money + worth));
            Assert.Null(BootedClient.Find("bag_" + ore.id));
            CloseBag();
        }

        // On the depot tab an item's tip deposits it (into the depot's first free cell) and the
        // depot cell's tip takes it out again; sorting the bag ends with the server's end of the
        // switches, and the bag is drawn again. The bag tab is chosen again before closing.
        [Fact]
        public void ItemIsDepositedAndTakenOut()
        {
            BootedClient.InWorld();
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMyRole")));
            BootedClient.Do("click type_1_MyRoleBag");
            Item item = OpenBagAndTap(GreatPotion);
            BootedClient.Do("click depositBtn");
            Assert.True(BootedClient.RunUntil(() => PlayerItem.GetItemPos(item.id).room == ITEM_ROOM.REPOSITORY));
            Assert.NotNull(BootedClient.Find("depot_" + item.id));

            BootedClient.Do("click depot_" + item.id);
            BootedClient.Do("click extractionBtn");
            Assert.True(BootedClient.RunUntil(() => PlayerItem.GetItemPos(item.id).room == ITEM_ROOM.MAINBAG));
            Assert.Null(BootedClient.Find("depot_" + item.id));

            BootedClient.Do("click sortBtn");
            ItemPos pos = PlayerItem.GetItemPos(item.id);
            BootedClient.RunUntil(() => BootedClient.Find("bagCells/grid").transform.GetChild((pos = PlayerItem.GetItemPos(item.id)).y * 5 + pos.x).name == "bag_" + item.id);
            Assert.Equal("bag_" + item.id, BootedClient.Find("bagCells/grid").transform.GetChild(pos.y * 5 + pos.x).name);
            UIBaseWindow window = ((UIMyRole)UIManager.Instance.GetUIByName("UIMyRole")).mBaseWindow;
            BootedClient.Do("click " + window.mTypeBtns[0].name);
            Assert.Equal(eFunctionType.Bag, window.curOpen);
            CloseBag();
        }
    }
}
