using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Equipment development, as a player does it against the game server stand-in: the worn
    // weapon's tip (UIMyRole's equipment cell) opens UIEquipDevelop on the tab its button names; the
    // star tab stars the weapon up with ore and bound money, the gem tab sets a gem in a slot, and
    // the weapon's tip shows both.
    public class EquipDevelopJobTests
    {
        static readonly ItemIndex Ore = ItemIndex.CreateNew(22, 1, 1, 1);

        // The stand-in (it runs in this process) gives or takes the role's items, as its other
        // requests do.
        internal static object Game()
        {
            Type program = Assembly.Load("GameServer").GetType("Program");
            object world = program.GetField("sServers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return world.GetType().GetMethod("FindOnline").Invoke(world, new object[] { Player.me.GetNpc().name });
        }

        static void Server(string method, params object[] args)
        {
            object game = Game();
            game.GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length + 1).Invoke(game, args.Concat(new object[] { (byte)0 }).ToArray());
        }

        // The ids of the role's items of that name on the stand-in (the client may still hold an
        // earlier role's).
        internal static System.Collections.Generic.List<uint> ItemIds(string name)
        {
            var ids = new System.Collections.Generic.List<uint>();
            object role = Game().GetType().GetProperty("Role").GetValue(Game());
            foreach (object item in (System.Collections.IEnumerable)role.GetType().GetField("Items").GetValue(role))
            {
                object kind = item.GetType().GetField("Kind").GetValue(item);
                if ((string)kind.GetType().GetField("Name").GetValue(kind) == name)
                    ids.Add((uint)item.GetType().GetField("Id").GetValue(item));
            }
            return ids;
        }

        // The sword worn (equipped from its bag tip if it isn't), its tip opened from the equipment
        // cell, and the develop button pressed: the window opens on that button's tab.
        internal static Item OpenDevelop(string button, string panel)
        {
            BootedClient.InWorld();
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMyRole") && BootedClient.Find("bagCells") != null));
            uint id = ItemIds("Iron Sword")[0];
            if (PlayerItem.GetItemPos(id).room != ITEM_ROOM.EQUIP)
            {
                BootedClient.Do("click bag_" + id);
                BootedClient.RunUntil(() => BootedClient.Find("equipBtn") != null);
                BootedClient.Do("click equipBtn");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("equipment_" + id) != null));
            }
            BootedClient.Do("click equipment_" + id);
            BootedClient.RunUntil(() => BootedClient.Find("moreBtn") != null);
            BootedClient.Do("click moreBtn");
            BootedClient.Do("click " + button);
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIEquipDevelop") && BootedClient.Find("UIEquipDevelop/" + panel) != null));
            return ItemManager.instance.GetItemByID(id);
        }

        // The develop window closed, the weapon's tip opened again from its equipment cell.
        static GameObject WeaponTip(uint id)
        {
            BootedClient.Do("click UIEquipDevelop/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIEquipDevelop")));
            BootedClient.Do("click equipment_" + id);
            BootedClient.RunUntil(() => BootedClient.Find("selectEquipTips") != null);
            return BootedClient.Find("selectEquipTips");
        }

        static void Close()
        {
            BootedClient.Do("click closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIMyRole")));
        }

        // With less ore than the next star needs (shown in red), the client sends nothing; given the ore,
        // the stand-in raises the star, takes the ore, the star awards count the sword, and the tip
        // lights the new star.
        [Fact]
        public void WeaponIsStarredUp()
        {
            BootedClient.InWorld();
            foreach (uint ore in ItemIds("Iron Ore"))
            {
                Server("TakeItem", ore, (int)ItemManager.instance.GetItemByID(ore).count);
                Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemByID(ore) == null));
            }
            Item sword = OpenDevelop("equipUpStarBtn", "upstar");
            int star = sword.enhance + 1;
            Assert.Equal("[ff0000]0[-]/" + star, BootedClient.Find("UIEquipDevelop/upstar/materials/prop_0/num").GetComponent<UILabel>().text);
            BootedClient.Do("click upstarBtn");
            Assert.False(BootedClient.RunUntil(() => ItemManager.instance.GetItemByID(sword.id).enhance == star, 1));

            Server("GiveItem", (byte)22, (ushort)1, (ushort)1, (byte)1, star);
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(Ore) == star));
            BootedClient.Do("click upstarBtn");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemByID(sword.id).enhance == star));
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(Ore) == 0));
            // Short of ore again, the ore's search tip offers the quick buy: the stand-in prices the
            // ore's wares (the 銀幣 shop's 5 first, shown against the role's 銀幣) and sells one for them.
            BootedClient.Do("click upstarBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("KJShop,UIIBShop") != null));
            int silver = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI);
            BootedClient.Do("click KJShop,UIIBShop");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("quickBuy/cost")?.GetComponent<UILabel>().text.Contains("]5[") == true));
            Assert.Contains("]" + silver + "[", BootedClient.Find("quickBuy/have").GetComponent<UILabel>().text);
            BootedClient.Do("click quickBuy/btn_ok");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(Ore) == 1 && Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI) == silver - 5));
            // The star awards (exenchant_enhance.txt) count the worn pieces of each star.
            BootedClient.Do("click upstarAwardBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIAwardMagicTips") && BootedClient.Find("UIAwardMagicTips/award/view/grid").GetComponentsInChildren<UILabel>().Any(l => l.text.Contains("全身1/8件裝備達到1階1星：護甲 +20"))));
            BootedClient.Do("click UIAwardMagicTips/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIAwardMagicTips")));
            // The star effects: the role's model shown, an effect chosen names the stars it takes.
            BootedClient.Do("click upstarEffectBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIAwardMagicTips/effect/grid/effect_1") != null));
            Assert.NotNull(BootedClient.Find("UIAwardMagicTips/effect/model").GetComponent<UITexture>().mainTexture);
            BootedClient.Do("click effect_1");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIAwardMagicTips/effect/awardBg/award")?.GetComponent<UILabel>().text.EndsWith("/8件裝備達到1階5星") == true));
            BootedClient.Do("click UIAwardMagicTips/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIAwardMagicTips")));

            GameObject tip = WeaponTip(sword.id);
            Assert.Equal("icon_star1", tip.transform.Find("stars/star_" + (star - 1)).GetComponent<UISprite>().spriteName);
            Close();
        }

        // A second Iron Sword worn in the starred one's place: the client asks to inherit (125 mode 11)
        // as the equip switch's check says, and the sword taken off hands its star on; worn again, it
        // takes the star back.
        [Fact]
        public void WornSwordInheritsTheStar()
        {
            Item sword = OpenDevelop("equipUpStarBtn", "upstar");
            if (sword.enhance == 0)
            {
                Server("GiveItem", (byte)22, (ushort)1, (ushort)1, (byte)1, 1);
                Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(Ore) >= 1));
                BootedClient.Do("click upstarBtn");
                Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemByID(sword.id).enhance == 1));
            }
            int star = ItemManager.instance.GetItemByID(sword.id).enhance;
            BootedClient.Do("click UIEquipDevelop/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIEquipDevelop")));
            Server("GiveItem", (byte)1, (ushort)1, (ushort)1, (byte)1, 1);
            uint second = 0;
            Assert.True(BootedClient.RunUntil(() => (second = ItemIds("Iron Sword").LastOrDefault(i => i != sword.id)) != 0 && ItemManager.instance.GetItemByID(second) != null));
            Wear(second);
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemByID(second).enhance == star && ItemManager.instance.GetItemByID(sword.id).enhance == 0));
            Wear(sword.id);
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemByID(sword.id).enhance == star && ItemManager.instance.GetItemByID(second).enhance == 0));
            Server("TakeItem", second, 1);
            Close();
        }

        // The gem tab's synthesis, fast panel: with one gem taken off the three it counts, the client
        // refuses (a screen tip, no question); with three, the message box's OK sends DirectCompose 24
        // and the stand-in makes a level-2 Red Gem of three level-1 ones; then another gem is chosen.
        [Fact]
        public void GemsAreComposedIntoAHigherGem()
        {
            ItemIndex red1 = ItemIndex.CreateNew(26, 1, 1, 1), red2 = ItemIndex.CreateNew(26, 1, 1, 2);
            BootedClient.InWorld();
            Server("GiveItem", (byte)26, (ushort)1, (ushort)1, (byte)1, 3);
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(red1) >= 3));
            OpenDevelop("equipStuddedBtn", "slot");
            int have1 = ItemManager.instance.GetItemNumInBag(red1), have2 = ItemManager.instance.GetItemNumInBag(red2);
            BootedClient.Do("click synthesisBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("synthesis/tabs/fast") != null));
            BootedClient.Do("click synthesis/tabs/fast");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("fastPanel/left/grid/gem0/decrease") != null));
            BootedClient.Do("click fastPanel/left/grid/gem0/decrease");
            Assert.Equal("2/3", BootedClient.Find("fastPanel/total").GetComponent<UILabel>().text);
            BootedClient.Do("click synthesis/okBtn");
            BootedClient.Frames(15);
            Assert.Null(BootedClient.Find("MsgBox/box/okBtn"));
            BootedClient.Do("click fastPanel/left/grid/gem0/add");
            BootedClient.Do("click synthesis/okBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("MsgBox/box/okBtn") != null));
            BootedClient.Do("click MsgBox/box/okBtn");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(red2) == have2 + 1 && ItemManager.instance.GetItemNumInBag(red1) == have1 - 3));
            // The gem choice: the pop-up lists the gems shown (gemShowData.txt), and the one chosen
            // (the level-1 Red Gem, one of itself) becomes the fast panel's target.
            BootedClient.Do("click fastPanel/chooseGem");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("synthesis/chooseTip/grid/0") != null));
            BootedClient.Do("click synthesis/chooseTip/grid/0");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("synthesis/chooseTip") == null && BootedClient.Find("fastPanel/total").GetComponent<UILabel>().text.EndsWith("/1")));
            BootedClient.Do("click synthesis/close");
            BootedClient.Do("click UIEquipDevelop/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIEquipDevelop")));
            Close();
        }

        // The normal synthesis panel opened with no gem in the bag says so; a gem given then (as a
        // drop or a mail gives one) becomes its current gem. The bag's gems are given back after.
        [Fact]
        public void GemGivenToAnEmptySynthesisIsTaken()
        {
            BootedClient.InWorld();
            var taken = new System.Collections.Generic.List<Tuple<uint, int, int>>();
            foreach (string name in new[] { "Red Gem", "Red Gem (level 2)" })
                foreach (uint id in ItemIds(name))
                    if (PlayerItem.GetItemPos(id).room == ITEM_ROOM.MAINBAG)
                        taken.Add(Tuple.Create(id, (int)ItemManager.instance.GetItemByID(id).count, ItemManager.instance.GetItemByID(id).index.nLevel));
            foreach (var gem in taken)
                Server("TakeItem", gem.Item1, gem.Item2);
            Assert.True(BootedClient.RunUntil(() => taken.All(g => ItemManager.instance.GetItemByID(g.Item1) == null)));
            OpenDevelop("equipStuddedBtn", "slot");
            BootedClient.Do("click synthesisBtn");
            UILabel noGem = null;
            Assert.True(BootedClient.RunUntil(() => (noGem = BootedClient.Find("synthesis/noGem")?.GetComponent<UILabel>()) != null && noGem.text == "沒有可合成的寶石"));
            Server("GiveItem", (byte)26, (ushort)1, (ushort)1, (byte)1, 1);
            Assert.True(BootedClient.RunUntil(() => noGem.text == ""));
            foreach (var gem in taken)
                Server("GiveItem", (byte)26, (ushort)1, (ushort)1, (byte)gem.Item3, gem.Item2);
            BootedClient.Do("click synthesis/close");
            BootedClient.Do("click UIEquipDevelop/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIEquipDevelop")));
            Close();
        }

        static void Wear(uint id)
        {
            BootedClient.Do("click bag_" + id);
            BootedClient.RunUntil(() => BootedClient.Find("equipBtn") != null);
            BootedClient.Do("click equipBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("equipment_" + id) != null));
        }

        // A gem from the bag goes into the first empty slot of the weapon: the slot and the tip show it.
        [Fact]
        public void GemIsSetInASlot()
        {
            Item sword = OpenDevelop("equipStuddedBtn", "slot");
            int slot = Array.FindIndex(sword.gemData, g => g.mGem == null);
            Item gem = ItemManager.instance.GetItemByID(ItemIds("Red Gem")[0]);
            BootedClient.Do("click gem_" + gem.id);
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemByID(sword.id).gemData[slot].mGem != null));
            Assert.Equal("1級", BootedClient.Find("UIEquipDevelop/slot/slots/slot_" + slot + "/level/lvl").GetComponent<UILabel>().text);

            GameObject tip = WeaponTip(sword.id);
            Assert.Contains("Red Gem", tip.transform.Find("view/content/stones/grid/stone_" + slot + "/des").GetComponent<UILabel>().text);
            Close();
        }

        // The refine tab: a Steel Blade picked as the material, its level-2 armour attribute chosen;
        // with no bound money for the cost (shown in red) the client sends nothing; with it, the
        // stand-in moves the attribute onto the worn sword, takes the money, and the tip lists it.
        [Fact]
        public void RefineMovesAnAttributeOntoTheWornSword()
        {
            BootedClient.InWorld();
            Server("GiveItem", (byte)1, (ushort)1, (ushort)2, (byte)1, 1);
            uint blade = 0;
            Assert.True(BootedClient.RunUntil(() => (blade = ItemIds("Steel Blade").Max()) != 0 && ItemManager.instance.GetItemByID(blade) != null));
            Item sword = OpenDevelop("equipRefinementBtn", "refine");
            BootedClient.Do("click materialItem");
            BootedClient.Do("click inheritItem_" + blade);
            BootedClient.Do("click materialAttItem_0");
            Assert.Equal("[00a0ff]Steel Blade[-]", BootedClient.Find("UIEquipDevelop/refine/material/name").GetComponent<UILabel>().text);
            Func<bool> moved = () => ItemManager.instance.GetItemByID(blade).randMaAtt.Length == 1
                && ItemManager.instance.GetItemByID(sword.id).randMaAtt.Any(a => a.sMagicAttrib.attribType == MAGIC_ATTRIB.magic_armordefense_v && a.nLvl == 2);
            UILabel cost = BootedClient.Find("UIEquipDevelop/refine/money").GetComponent<UILabel>();
            int money = Player.me.mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_BINDMONEY);
            BindMoney(-money);
            Assert.True(BootedClient.RunUntil(() => cost.text == "[ff0000]<bs>x100[-]"));
            BootedClient.Do("click refineBtn");
            Assert.False(BootedClient.RunUntil(moved, 1));

            BindMoney(money);
            Assert.True(BootedClient.RunUntil(() => cost.text == "<bs>x100"));
            BootedClient.Do("click refineBtn");
            Assert.True(BootedClient.RunUntil(moved));
            Assert.True(BootedClient.RunUntil(() => Player.me.mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_BINDMONEY) == money - 100));

            GameObject tip = WeaponTip(sword.id);
            Assert.Contains("護甲 +15（2階）", tip.transform.Find("view/content/rand/text").GetComponent<UILabel>().text);
            Close();
            Server("TakeItem", blade, 1);
        }

        // A new Iron Sword's bag tip: 分解 (under More) asks in the item prompt what it gives back
        // (its star's Iron Ore); cancelled, the sword stays; confirmed, the stand-in breaks it up
        // as the batch window's break-up does, into one Iron Ore.
        [Fact]
        public void WeaponIsBrokenUpFromItsTip()
        {
            BootedClient.InWorld();
            Server("GiveItem", (byte)1, (ushort)1, (ushort)1, (byte)1, 1);
            uint sword = 0;
            Assert.True(BootedClient.RunUntil(() => (sword = ItemIds("Iron Sword").Max()) != 0 && ItemManager.instance.GetItemByID(sword) != null));
            int ore = ItemManager.instance.GetItemNumInBag(Ore);
            BootedClient.Do("click UIMyRole");
            for (int i = 0; i < 2; ++i)
            {
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("bag_" + sword) != null));
                BootedClient.Do("click bag_" + sword);
                BootedClient.RunUntil(() => BootedClient.Find("moreBtn") != null);
                BootedClient.Do("click moreBtn");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("recycleBtn") != null));
                BootedClient.Do("click recycleBtn");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("ItemTipBox/box/grid/item/name") != null));
                Assert.Equal("[9b5c25]Iron Ore[-]", BootedClient.Find("ItemTipBox/box/grid/item/name").GetComponent<UILabel>().text);
                BootedClient.Do(i == 0 ? "click ItemTipBox/box/cancelBtn" : "click ItemTipBox/box/okBtn");
            }
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemByID(sword) == null));
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(Ore) == ore + 1));
            Close();
        }

        // A Repair Kit used with no equipment worn opens nothing (the client's screen tip); with the
        // sword worn and worn down by two hits, it opens the durability tab, and its repair button has
        // the stand-in restore the durability for 10 bound money.
        [Fact]
        public void RepairKitRestoresTheWornSwordsDurability()
        {
            BootedClient.InWorld();
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMyRole") && BootedClient.Find("bagCells") != null));
            uint sword = ItemIds("Iron Sword")[0], kit = ItemIds("Repair Kit")[0];
            if (PlayerItem.GetItemPos(sword).room == ITEM_ROOM.EQUIP)
            {
                BootedClient.Do("click equipment_" + sword);
                BootedClient.RunUntil(() => BootedClient.Find("unEquipBtn") != null);
                BootedClient.Do("click unEquipBtn");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("bag_" + sword) != null));
            }
            BootedClient.Do("click bag_" + kit);
            BootedClient.RunUntil(() => BootedClient.Find("useBtn") != null);
            BootedClient.Do("click useBtn");
            Assert.False(BootedClient.RunUntil(() => BootedClient.IsOpen("UIEquipDevelop"), 1));

            Wear(sword);
            object game = Game();
            MethodInfo wear = game.GetType().GetMethod("WearWeapon", BindingFlags.NonPublic | BindingFlags.Instance);
            wear.Invoke(game, null);
            wear.Invoke(game, null);
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemByID(sword).curDur == 98));
            int money = Player.me.mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_BINDMONEY);
            BootedClient.Do("click bag_" + kit);
            BootedClient.RunUntil(() => BootedClient.Find("useBtn") != null);
            BootedClient.Do("click useBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIEquipDevelop") && BootedClient.Find("UIEquipDevelop/durability/dur") != null));
            UILabel dur = BootedClient.Find("UIEquipDevelop/durability/dur").GetComponent<UILabel>();
            Assert.Equal("98/100", dur.text);
            BootedClient.Do("click repairBtn");
            Assert.True(BootedClient.RunUntil(() => dur.text == "100/100"));
            Assert.True(BootedClient.RunUntil(() => Player.me.mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_BINDMONEY) == money - 10));
            BootedClient.Do("click UIEquipDevelop/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIEquipDevelop")));
            Close();
        }

        // The stand-in's bound money (Currency.BindMoney) changed by delta.
        static void BindMoney(int delta)
        {
            object game = Game();
            Type currency = Assembly.Load("GameServer").GetType("Currency");
            game.GetType().GetMethod("ChangeMoney", new[] { typeof(int), currency }).Invoke(game, new object[] { delta, Enum.ToObject(currency, 3) });
        }
    }
}
