using Xunit;

namespace Game.Tests
{
    // Jobs 19 and 20 in the world against the game server stand-in: the role's pet is summoned and
    // recalled; summoning it twice is refused. From the pet window, potency points are added to the pet
    // and raise its named damage on the detail page; confirming with none chosen is refused. From the
    // wing window, the wing is fed a Small Potion
    // through the client's script WAndGW for its table's exp (a level when the exp reaches the level's).
    // From the meridian window a book is raised a level for its items. The change of
    // job completes its three stages for money, then changes the job. The god equipment's stone opens the
    // god equipment window from its tips, on the level its task value gives; one level up for three
    // stones (the first brings its mask, shown in UIFastEquip), then the next, short of them and bought
    // with gold the role lacks, is refused.
    public class PetsWingsJobTests
    {
        [Fact]
        public void SummonPet()
        {
            BootedClient.InWorld("pets", "Tamer");
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetPetItemData(1) != null));
            PetItem pet = Player.me.mPets.GetPetItemData(1);
            Assert.Equal("白狐", pet.petName);
            Player.me.mPets.Summon(1);
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetSummonedPet() != null));
            Player.me.mPets.Summon(1);
            Assert.True(BootedClient.RunUntil(() => UIScreenTipsShows(StringsMgr.GetString("Error_Summoned"))));
            Player.me.mPets.Recall(1);
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetSummonedPet() == null));
        }

        [Fact]
        public void AddPetPotency()
        {
            BootedClient.InWorld("pets", "Tamer");
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetPetItemData(1) != null));
            BootedClient.Do("click functions/UIPets");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIPets")));
            Assert.NotNull(BootedClient.Find("leftItem/scroll/grid/petItem_1"));
            // The detail page names each attribute; damage comes from the npc's level data (script Npc)
            // and the strength potency.
            BootedClient.Do("click mainPage/btns/detailBtn");
            Assert.Equal("傷害", BootedClient.Find("mainPage/detail/table/attr_0/title").GetComponent<UILabel>().text);
            int damage = int.Parse(BootedClient.Find("mainPage/detail/table/attr_0/value").GetComponent<UILabel>().text);
            Assert.True(damage > 0);
            BootedClient.Do("click mainPage/btns/descBtn");
            BootedClient.Do("click petAddPoint");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIPetAddPoint")));
            BootedClient.Do("click UIPetAddPoint/right/btnConfirm");
            Assert.True(BootedClient.RunUntil(() => UIScreenTipsShows("請先選擇加點數")));
            int before = Player.me.mPets.GetPetItemData(1).potencyList[0];
            BootedClient.Do("type UIPetAddPoint/right/points/point_0/slider 1");
            BootedClient.Do("click UIPetAddPoint/right/btnConfirm");
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetPetItemData(1).potencyList[0] > before));
            BootedClient.Do("click UIPetAddPoint/closeBtn");
            BootedClient.Do("click mainPage/btns/detailBtn");
            // The pet window takes the pet anew as the stand-in answers the add's GetPet.
            Assert.True(BootedClient.RunUntil(() => int.Parse(BootedClient.Find("mainPage/detail/table/attr_0/value").GetComponent<UILabel>().text) > damage));
            BootedClient.Do("click UIPets/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIPets") && !BootedClient.IsOpen("UIPetAddPoint")));
        }

        [Fact]
        public void RaiseWing()
        {
            BootedClient.InWorld("wings", "Winged");
            BootedClient.HavePotions(1);
            bool? raised = null;
            Callback<bool, int, int> result = (ok, level, exp) => raised = ok;
            Messenger<bool, int, int>.AddListener("Key_WingUpgradeResult", result);
            try
            {
                // A use costs the wing table's Count of its GDPL (a Small Potion) and adds its AddExp;
                // the next level's Exp raises the wing a level.
                int level = WingManager.Instance.GetLevel(), exp = WingManager.Instance.GetExp();
                int potions = ItemManager.instance.GetItemNumInBag(ItemIndex.CreateNew(17, 1, 1, 1));
                WingSystemSettingData cost = WingSystemSetting.Instance.GetWingData(level);
                int newExp = exp + cost.AddExp, newLevel = newExp >= cost.Exp ? level + 1 : level;
                newExp -= newLevel > level ? cost.Exp : 0;
                BootedClient.Do("click functions/UIWingSystem");
                Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWingSystem")));
                Assert.Equal(string.Format("[FFFFFF]{0}/{1}[-]", potions, cost.Count), BootedClient.Find("UIWingSystem/page/cost/count").GetComponent<UILabel>().text);
                BootedClient.Do("click UIWingSystem/page/upgrade/ButtonUpgrade");
                Assert.True(BootedClient.RunUntil(() => raised == true && WingManager.Instance.GetExp() == newExp));
                Assert.Equal(newLevel, WingManager.Instance.GetLevel());
                Assert.Equal(newExp + "/" + WingSystemSetting.Instance.GetWingData(newLevel).Exp, BootedClient.Find("UIWingSystem/page/exp/value").GetComponent<UILabel>().text);
                Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(ItemIndex.CreateNew(17, 1, 1, 1)) == potions - cost.Count));
            }
            finally
            {
                BootedClient.Do("click UIWingSystem/closeBtn");
                Messenger<bool, int, int>.RemoveListener("Key_WingUpgradeResult", result);
            }
        }

        [Fact]
        public void RaiseMeridianBook()
        {
            BootedClient.InWorld("meridians", "Sage");
            BootedClient.HavePotions(Singleton<SeriesMeridianMgr>.Instance.GetBookLevel(1, 1) + 1);
            BootedClient.Do("click functions/UISeriesMeridian");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UISeriesMeridian")));
            BootedClient.Do("click UISeriesMeridian/base/tabs/type_1_FUNC_MERIDIAN_BOOK_LEARN");
            int level = Singleton<SeriesMeridianMgr>.Instance.GetBookLevel(1, 1);
            BootedClient.Do("click UISeriesMeridian/bookPage/grid/learnBook_1");
            Assert.True(BootedClient.RunUntil(() => Singleton<SeriesMeridianMgr>.Instance.GetBookLevel(1, 1) == level + 1));
            Assert.Equal((level + 1).ToString(), BootedClient.Find("bookPage/grid/learnBook_1/level").GetComponent<UILabel>().text);
            BootedClient.Do("click UISeriesMeridian/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UISeriesMeridian")));
        }

        [Fact]
        public void ChangeJob()
        {
            BootedClient.InWorld("jobs", "Changer");
            BootedClient.Do("click functions/UIChangeJob");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIChangeJob")));
            for (int stage = 2; stage <= 4; stage++)
            {
                BootedClient.Do("click UIChangeJob/content/oneKeyBtn");
                int done = stage;
                Assert.True(BootedClient.RunUntil(() => Player.me.GetTaskValue(3501, done) == 1));
            }
            Assert.True(Singleton<ChangeJobMgr>.Instance.IsAllStageFinish);
            BootedClient.Do("click UIChangeJob/content/goToTask");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIChangeJob/succ") != null));
            Assert.Equal(1, Singleton<ChangeJobMgr>.Instance.CurChangeJobLevel);
            BootedClient.Do("click UIChangeJob/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIChangeJob")));
        }

        [Fact]
        public void RaiseGodEquipment()
        {
            BootedClient.InWorld("godequip", "Masked");
            int level = Singleton<GodEquipmentManager>.Instance.GetGodEquipmentLvl();
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMyRole") && BootedClient.Find("bagCells") != null));
            BootedClient.Do("click bag_" + ItemManager.instance.GetItemByIndex(ItemIndex.CreateNew(17, 35, 1, 1)).id);
            BootedClient.Do("click useBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIGodEquipmentSystem")));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIGodEquipmentSystem/page/stage").GetComponent<UILabel>().text == Singleton<GodEquipmentManager>.Instance.GetGodEquipmentData(level - 1).Stage + "階"));
            BootedClient.Do("click UIGodEquipmentSystem/page/upgrade/ButtonUpgrade");
            Assert.True(BootedClient.RunUntil(() => Singleton<GodEquipmentManager>.Instance.GetGodEquipmentLvl() == level + 1));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIGodEquipmentSystem/page/name").GetComponent<UILabel>().text == "玄甲"));
            // The first level brings the mask 青面 (godrobot's Wardrobe), worn and shown in UIFastEquip.
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIFastEquip") && Player.me.mWardrobe.GetWardrobe((byte)KE_WardrobeType.emWARDROBE_MASK).mCurEquipItem?.id == 501));
            BootedClient.Do("click UIFastEquip/OKButton");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIFastEquip")));
            // Two stones are left, short of the next level's three: bought with the gold coins the role lacks.
            BootedClient.Do("click UIGodEquipmentSystem/page/upgrade/CheckBox");
            BootedClient.Do("click UIGodEquipmentSystem/page/upgrade/ButtonUpgrade");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("MsgBox/box/content")?.GetComponent<UILabel>().text.Contains("貨幣不足請儲值") == true));
            BootedClient.Do("click cancelBtn");
            Assert.Equal(level + 1, Singleton<GodEquipmentManager>.Instance.GetGodEquipmentLvl());
            BootedClient.Do("click UIGodEquipmentSystem/closeBtn");
            BootedClient.Do("click UIMyRole/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIGodEquipmentSystem") && !BootedClient.IsOpen("UIMyRole")));
        }

        static bool UIScreenTipsShows(string text)
        {
            return System.Array.Exists(BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>(), l => l.text == text);
        }
    }
}
