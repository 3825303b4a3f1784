using Xunit;

namespace Game.Tests
{
    // Pets and wings in the world against the game server stand-in: the role's pet is summoned and
    // recalled; summoning it twice is refused. From the pet window, potency points are added to the pet
    // and raise its named damage on the detail page; confirming with none chosen is refused. On the pet
    // equipment tab the pet's weapon rises a level for its stone (the next, short of stones, is refused by
    // the client), and a flag is put on, raised and taken off. From the
    // wing window, the wing is fed a Small Potion
    // through the client's script WAndGW for its table's exp (a level when the exp reaches the level's).
    // From the meridian window a book is raised a level for its items. The change of
    // job completes its three stages for money, then changes the job. The god equipment's stone opens the
    // god equipment window from its tips, on the level its task value gives; one level up for three
    // stones (the first brings its mask, shown in UIFastEquip), then the next, short of them and bought
    // with gold the role lacks, is refused.
    // The pet window's other pages are run as PetPages says.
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
            PetPages();
            BootedClient.Do("click UIPets/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIPets") && !BootedClient.IsOpen("UIPetAddPoint")));
        }

        // With strength at its 60% cap, the recommended points go to the other rows.
        [Fact]
        public void RecommendPointsPastACappedRow()
        {
            BootedClient.InWorld("petcap", "Capped");
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetPetItemData(1) != null));
            BootedClient.Do("click functions/UIPets");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIPets")));
            BootedClient.Do("click petAddPoint");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIPetAddPoint")));
            BootedClient.Do("type UIPetAddPoint/right/points/point_0/slider 1");
            BootedClient.Do("click UIPetAddPoint/right/btnConfirm");
            // The window shows the answer: strength 16 (10 and the 6 of its cap), 4 points left.
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("point_0/final").GetComponent<UILabel>().text == "16"));
            UILabel left = BootedClient.Find("UIPetAddPoint/right/left").GetComponent<UILabel>();
            Assert.Equal("4", left.text);
            BootedClient.Do("click UIPetAddPoint/right/btnDefault");
            Assert.Equal("0", left.text);
            BootedClient.Do("click UIPetAddPoint/closeBtn");
            BootedClient.Do("click UIPets/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIPets") && !BootedClient.IsOpen("UIPetAddPoint")));
        }

        // The pet window's other pages, from its tabs: a refresh spends a Refresh Stone for new aptitude
        // limits (the snake's, costing more than the bag holds, is refused); the snake put in the battle queue
        // and taken out, the second slot refused below VIP 1; an Aptitude Pill raises an aptitude; the
        // handbook shows a pet the role lacks; a skill is learned from its book and locked, a skill
        // without its book refused.
        static void PetPages()
        {
            ItemIndex ore = ItemIndex.CreateNew(17, 963, 4, 1), pill = ItemIndex.CreateNew(17, 963, 3, 1);
            int ores = ItemManager.instance.GetItemNumInBag(ore), pills = ItemManager.instance.GetItemNumInBag(pill);
            ChoosePet(1);
            BootedClient.Do("click type_1_Handbook");
            BootedClient.Do("click continueRefreshBtn");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(ore) == ores - 1));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("refreshPage/left/aptitudes/attr_1/next").GetComponent<UILabel>().text == Player.me.mPets.GetPetItemData(1).aptitudesULList[1].ToString()));
            ushort[] drawn = Player.me.mPets.GetPetItemData(1).aptitudesULList.ToArray();
            ChoosePet(2);
            BootedClient.Do("click continueRefreshBtn");
            Assert.True(BootedClient.RunUntil(() => UIScreenTipsShows("[00ff00]Refresh Stone[-]不足，前往相應介面獲得")));
            Assert.Equal(ores - 1, ItemManager.instance.GetItemNumInBag(ore));
            BootedClient.Do("click type_2_PetCamp");
            BootedClient.Do("click campSlot_0");
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetListBattleQueue()[0] == 2));
            BootedClient.Do("click campSlot_0");
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetListBattleQueue()[0] == -1));
            BootedClient.Do("click campSlot_1");
            Assert.True(BootedClient.RunUntil(() => UIScreenTipsShows("VIP1開放")));
            BootedClient.Do("click type_3_PetAptitudes");
            BootedClient.Do("click Select_2");
            // The row's toggle tells the page once it has started (a frame after the page shows).
            var chosen = typeof(UIPetAptitudePanel).GetField("selctIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.True(BootedClient.RunUntil(() => (int)chosen.GetValue(BootedClient.Find("aptitudePage").GetComponent<UIPetAptitudePanel>()) == 2));
            BootedClient.Do("click AddApitude");
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetPetItemData(2).aptitudesList[2] == 17 && ItemManager.instance.GetItemNumInBag(pill) == pills - 1));
            Assert.Equal("17/20", BootedClient.Find("aptitudePage/rows/Select_2/progress").GetComponent<UILabel>().text);
            BootedClient.Do("click type_0_MainInfo");
            BootedClient.Do("click NoActivePet_3");
            Assert.Equal("[00a0ff]金狐[-]", BootedClient.Find("handbookPage/name").GetComponent<UILabel>().text);
            ChoosePet(1);
            BootedClient.Do("click learnSkillBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("learnSkill/middle/name").GetComponent<UILabel>().text == "Claw"));
            BootedClient.Do("click learnBtn");
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetPetItemData(1).extraSkillsList.Contains(96301)));
            // The refresh's draw is the pet's limits: the server's sync of the pet after the learning keeps them.
            Assert.Equal(drawn, Player.me.mPets.GetPetItemData(1).aptitudesULList.ToArray());
            BootedClient.Do("click learnSkill/left/scroll/grid/skillItem_96302");
            BootedClient.Do("click learnBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("propTips/icon/name") != null && BootedClient.Find("propTips/icon/name").GetComponent<UILabel>().text == "[00ff00]Roar Book[-]"));
            BootedClient.Do("click rightSkillItem_96301_1");
            BootedClient.Do("click LockBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("learnSkill/right/lockNum").GetComponent<UILabel>().text == "1/2"));
            BootedClient.Do("click closeLearnSkill");
            BootedClient.Do("click type_2_PetCamp");
            BootedClient.Do("click campSlot_0");
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetListBattleQueue()[0] == 1));
        }

        // The window refuses a switch of pets within 0.6 seconds of the last (m_isClickPetItemBtn).
        static void ChoosePet(int id)
        {
            object window = UIManager.Instance.GetUIByName("UIPets");
            var switching = typeof(UIPets).GetField("m_isClickPetItemBtn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.True(BootedClient.RunUntil(() => !(bool)switching.GetValue(window)));
            BootedClient.Do("click petItem_" + id);
            Assert.Equal(id, UIPets.selectPetId);
        }

        [Fact]
        public void EquipPetWeaponAndFlag()
        {
            BootedClient.InWorld("petequip", "Bearer");
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetPetItemData(1) != null));
            PetItem pet = Player.me.mPets.GetPetItemData(1);
            ItemIndex stone = ItemIndex.CreateNew(17, 64, 3, 1), flag = ItemIndex.CreateNew(17, 64, 1, 1);
            int level = pet.PetWeaponLv, stones = ItemManager.instance.GetItemNumInBag(stone);
            BootedClient.Do("click functions/UIPets");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIPets")));
            UnityEngine.Transform tab = null;
            foreach (UnityEngine.Transform t in BootedClient.Find("UIPets/base/tabs").transform)
                tab = t.name.EndsWith("_PetEquip") ? t : tab;
            BootedClient.Do("click base/tabs/" + tab.name);
            // The weapon rises a level for the Petweapon row's stone (the task value of group 4453).
            BootedClient.Do("click equipPage/CenterItem");
            BootedClient.Do("click weaponPage/upgradeBtn");
            Assert.True(BootedClient.RunUntil(() => pet.PetWeaponLv == level + 1 && ItemManager.instance.GetItemNumInBag(stone) == stones - 1));
            // The next level costs more stones than the bag holds: the client shows the stone's tips and sends nothing.
            BootedClient.Do("click weaponPage/upgradeBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UITips/petFlagItemTip") != null && UIScreenTipsShows("[00ff00]Pet Weapon Stone[-]不足，前往相應介面獲得")));
            BootedClient.Do("click UITips/itemInfoTips");
            BootedClient.Do("click weaponPage/closeBtn");
            // A flag is put on from the bag, raised for one more of its item, and taken off (its raised item back in the bag).
            BootedClient.Do("click equipPage/flags/FlagItem_0");
            BootedClient.Do("click euipBtn_1_" + ItemManager.instance.GetItemByIndex(flag).id);
            Assert.True(BootedClient.RunUntil(() => pet.mFlagList[0] == 1));
            BootedClient.Do("click flagPage/bottom/btns/DoAdvance");
            Assert.True(BootedClient.RunUntil(() => pet.mFlagList[0] == 2));
            BootedClient.Do("click flagPage/bottom/btns/btnUnEquip");
            Assert.True(BootedClient.RunUntil(() => pet.mFlagList[0] == 0 && ItemManager.instance.GetItemNumInBag(ItemIndex.CreateNew(17, 64, 2, 1)) == 1));
            Assert.Equal(level + 1, pet.PetWeaponLv);
            BootedClient.Do("click UIPets/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIPets")));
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
