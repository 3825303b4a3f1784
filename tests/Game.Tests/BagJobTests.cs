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

        // The Iron Sword's tip (from its bag or its equipment cell) and its share panel, tapped again
        // while the level's tips and guide close the windows as they start.
        static void Share()
        {
            BootedClient.InWorld();
            Assert.True(BootedClient.RunUntil(() =>
            {
                if (BootedClient.Find("btn_eIBT_Publicity") != null)
                    return true;
                Item sword = ItemManager.instance.GetItemByIndex(Sword) ?? ItemManager.instance.GetItemByID(PlayerItem.GetRoom(ITEM_ROOM.EQUIP).GetCell((int)KE_EQUIP_POSITION.equippos_weapon, 0));
                if (BootedClient.Find("bagCells") == null)
                    BootedClient.Do("click UIMyRole");
                else if (BootedClient.Find("shareBtn") == null)
                    BootedClient.Do((PlayerItem.GetItemPos(sword.id).room == ITEM_ROOM.EQUIP ? "click equipment_" : "click bag_") + sword.id);
                else if (BootedClient.Find("selectEquipTips/share") == null)
                    BootedClient.Do("click shareBtn");
                return false;
            }));
            BootedClient.Do("click btn_eIBT_Publicity");
        }

        // The weapon tip's base attribute (with its stars' growth) and its gem slots, as shown.
        static string Shown()
        {
            return string.Join("|", BootedClient.Find("selectEquipTips/view/content").GetComponentsInChildren<UILabel>().Where(l => l.name == "des" || l.transform.parent.name == "base").Select(l => l.text));
        }

        static bool Tip(string text)
        {
            return BootedClient.RunUntil(() => BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == text));
        }

        // The sword's tip: its detail shows the base attribute's range; its share sends its link to
        // the world channel, refused below the channel's speaking level (49); at 49 the line shows
        // the link, and a tap on it opens the sword's tip.
        [Fact]
        public void EquipTipShowsItsDetailAndSharesItsLink()
        {
            Share();
            BootedClient.Do("click viewBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("selectEquipTips/detailInfo/range") != null));
            Assert.Equal("[d5feff]屬性範圍[-]\n10~12", BootedClient.Find("selectEquipTips/detailInfo/range").GetComponent<UILabel>().text);
            if (Player.me.GetLevel() < 49)
                Assert.True(Tip("49級才能在此頻道發言"));
            CloseBag();
            ChatJobTests.AtSpeakingLevel(() =>
            {
                Share();
                string owners = Shown();
                Assert.True(Tip("道具資訊已發送到世界頻道"));
                BootedClient.Do("click itemInfoTips");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("selectEquipTips") == null));
                CloseBag();
                BootedClient.Do("click channelBtn_0");
                UILabel line = null;
                Assert.True(BootedClient.RunUntil(() => (line = BootedClient.Find("chat/moveArea/chatPanel/offset").GetComponentsInChildren<UILabel>().FirstOrDefault(l => l.text.Contains("[Iron Sword]"))) != null));
                BootedClient.Frames(10);
                UICamera.lastWorldPosition = line.transform.position;
                BootedClient.Do("click dragObject");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("selectEquipTips") != null && UIManager.mTips.mSelectEquipTips.CurItem?.info.szName == "Iron Sword"));
                Assert.Equal(owners, Shown());
                BootedClient.Do("click itemInfoTips");
            });
        }

        // A card chip (class cardchip) opens the card tip: its card (cards.txt 1) and whether it is
        // activated; a soul egg (class ghostegg) the soul's tip: its soul's (ghostegg.txt 1) use limit.
        [Fact]
        public void CardChipAndSoulEggShowTheirTips()
        {
            OpenBagAndTap(ItemIndex.CreateNew(17, 66, 1, 1));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("cardTips/view/content/detail") != null));
            Assert.StartsWith("對應圖鑒：[ffffff]劍客[-]", BootedClient.Find("cardTips/view/content/detail").GetComponent<UILabel>().text);
            BootedClient.Do("click itemInfoTips");
            CloseBag();
            OpenBagAndTap(ItemIndex.CreateNew(17, 67, 1, 1));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("ghostEggTip/view/content/lvl") != null));
            Assert.Equal("使用上限：0/5", BootedClient.Find("ghostEggTip/view/content/lvl").GetComponent<UILabel>().text);
            BootedClient.Do("click itemInfoTips");
            CloseBag();
        }

        // Three Map Pieces (class treasuremappatch, groupitemdata.txt row 1) are combined on their
        // tip into a Treasure Map by the stand-in; with fewer the client sends nothing.
        [Fact]
        public void MapPiecesAreCombined()
        {
            ItemIndex piece = ItemIndex.CreateNew(17, 68, 1, 1), map = ItemIndex.CreateNew(17, 7, 1, 1);
            OpenBagAndTap(piece);
            int pieces = ItemManager.instance.GetItemNumInBag(piece), maps = ItemManager.instance.GetItemNumInBag(map);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("groupTips/groupItem") != null));
            BootedClient.Do("click groupTips/groupItem");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(piece) == pieces - 3 && ItemManager.instance.GetItemNumInBag(map) == maps + 1));
            CloseBag();
            if (pieces - 3 < 3)
            {
                OpenBagAndTap(piece);
                BootedClient.Do("click groupTips/groupItem");
                Assert.False(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(map) != maps + 1, 1));
                CloseBag();
            }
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
