using System;
using Xunit;

namespace Game.Tests
{
    // The kill's exp on the quick bar's every slot and the gem's tip, as a
    // player does them against the game server stand-in.
    public class KillAwardGemTipJobTests
    {
        // Sword Wave put in quick-bar slot 5 casts from the main screen's skill_5; the wolf it helps
        // kill gives the role its exp (20 a wolf, a level at 100·level²), which UIMyRole shows.
        [Fact]
        public void SlotFiveSkillHelpsKillAndTheKillGivesExp()
        {
            Npc wolf = CombatJobTests.Fight(5);
            Assert.True(BootedClient.RunUntil(() => Player.me.CheckCooldown(2)));
            long exp = Player.me.GetExp() + 20, need = 100L * Player.me.GetLevel() * Player.me.GetLevel();
            int level = Player.me.GetLevel() + (exp >= need ? 1 : 0);
            exp -= exp >= need ? need : 0;
            BootedClient.Do("click skill_5");
            Assert.True(BootedClient.RunUntil(() => wolf.currentLife == 20));
            BootedClient.Frames(30);
            BootedClient.Do("click skill_1");
            BootedClient.RunUntil(() => Player.me.GetExp() == exp && Player.me.GetLevel() == level);
            Assert.Equal((level, exp), (Player.me.GetLevel(), Player.me.GetExp()));
            CombatJobTests.LeaveFight();

            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMyRole") && BootedClient.Find("mMyExp") != null));
            Assert.Equal(exp + "/" + Player.me.GetNextLevelExp(), BootedClient.Find("mMyExp").GetComponent<UILabel>().text);
            BootedClient.Do("click closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIMyRole")));
        }

        // A gem set in the worn sword's slot: a tap on the slot opens the gem's tip with its name, and
        // its take-out button sends the gem back to the bag; the bag gem's tip opens afterwards, with
        // the part it is set in (gem.txt's arySlotEquipPos 1, the weapon).
        [Fact]
        public void GemTipShowsTheSlotsGemAndTakesItOut()
        {
            Item sword = EquipDevelopJobTests.OpenDevelop("equipStuddedBtn", "slot");
            int slot = Array.FindIndex(sword.gemData, g => g.mGem != null);
            if (slot < 0)
            {
                slot = Array.FindIndex(sword.gemData, g => g.mGem == null);
                BootedClient.Do("click gem_" + EquipDevelopJobTests.ItemIds("Red Gem")[0]);
                Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemByID(sword.id).gemData[slot].mGem != null));
            }
            ItemIndex gem = ItemManager.instance.GetItemByID(sword.id).gemData[slot].mGem.index;
            int inBag = ItemManager.instance.GetItemNumInBag(gem);
            BootedClient.Do("click slot_" + slot);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("gemTips/unEquipGemBtn") != null));
            Assert.Contains("Red Gem", BootedClient.Find("gemTips/icon/name").GetComponent<UILabel>().text);
            BootedClient.Do("click unEquipGemBtn");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemByID(sword.id).gemData[slot].mGem == null
                && ItemManager.instance.GetItemNumInBag(gem) == inBag + 1));

            BootedClient.Do("click UIEquipDevelop/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIEquipDevelop")));
            if (!BootedClient.IsOpen("UIMyRole"))
                BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMyRole") && BootedClient.Find("bagCells") != null));
            BootedClient.Do("click bag_" + ItemManager.instance.GetItemByIndex(gem).id);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("gemTips/view/content/onlyOne") != null));
            Assert.Equal("普通寶石，可重複鑲嵌", BootedClient.Find("gemTips/view/content/onlyOne").GetComponent<UILabel>().text);
            Assert.Equal("[f7d475]鑲嵌位置[-] 武器", BootedClient.Find("gemTips/view/content/slotPos").GetComponent<UILabel>().text);
            BootedClient.Do("click closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIMyRole")));
        }
    }
}
