using Xunit;

namespace Game.Tests
{
    // The god ride in the world against the game server stand-in: the Mount Stone's tips open the
    // god ride window (UIGodRideSystem, its class UIGodeRideSystem) on its level page, at the level of
    // its task value; one level up through the client's script WAndGW for three stones (the first brings
    // its mount skin, shown in UIFastEquip), then the next, short of them, is refused by the page, which
    // shows the stone's tips. Its equipment tab feeds the saddle slot a Saddle for a level. The god
    // weapon window's wardrobe tab (UIWingExBase) opens the weapon soul window from its soul button,
    // where a Weapon Soul is used to raise the soul a level.
    public class GodRideJobTests
    {
        [Fact]
        public void RaiseGodRide()
        {
            BootedClient.InWorld("godride", "Rider");
            int level = Singleton<GodRideManager>.Instance.GetGodRideLvl();
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMyRole") && BootedClient.Find("bagCells") != null));
            BootedClient.Do("click bag_" + ItemManager.instance.GetItemByIndex(ItemIndex.CreateNew(17, 36, 1, 1)).id);
            BootedClient.Do("click useBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIGodRideSystem")));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIGodRideSystem/page/stage").GetComponent<UILabel>().text == Singleton<GodRideManager>.Instance.GetGodRideData(level - 1).Stage + "階"));
            BootedClient.Do("click UIGodRideSystem/page/upgrade/ButtonUpgrade");
            Assert.True(BootedClient.RunUntil(() => Singleton<GodRideManager>.Instance.GetGodRideLvl() == level + 1));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIGodRideSystem/page/name").GetComponent<UILabel>().text == "踏雲"));
            // The first level brings the mount skin 白馬 (godride's Wardrobe), activated and shown in UIFastEquip.
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIFastEquip") && Player.me.mWardrobe.GetWardrobe((byte)KE_WardrobeType.emWARDROBE_HORSE).GetItem(201) != null));
            BootedClient.Do("click UIFastEquip/CancelButton");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIFastEquip")));
            Assert.Equal("[FF0000]2/3[-]", BootedClient.Find("UIGodRideSystem/page/cost/count").GetComponent<UILabel>().text);
            BootedClient.Do("click UIGodRideSystem/page/upgrade/ButtonUpgrade");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UITips/propTips/view/content/detail")?.GetComponent<UILabel>().text.Contains("Feeds the god ride.") == true));
            BootedClient.Frames(30);
            Assert.Equal(level + 1, Singleton<GodRideManager>.Instance.GetGodRideLvl());
            BootedClient.Do("click UITips/itemInfoTips");
            BootedClient.Do("click UIGodRideSystem/closeBtn");
            BootedClient.Do("click UIMyRole/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIGodRideSystem") && !BootedClient.IsOpen("UIMyRole")));
        }

        [Fact]
        public void FeedRideEquipment()
        {
            BootedClient.InWorld("godride", "Rider");
            UIManager.Instance.OpenUI("UIGodRideSystem", new UIGodRideSystemData(eFunctionType.WingGodEquipGod));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIGodRideSystem/equipPage/equip/gotoRecycleBtn") != null));
            int level = Singleton<GodRideManager>.Instance.GetRideEquipLvl(KE_EQUIP_POSITION.EQUIP_RIDE_CUSHION);
            // The saddle slot is fed the new role's Saddle, chosen by its quality (Green) on the recycle panel.
            BootedClient.Do("click UIGodRideSystem/equipPage/equip/gotoRecycleBtn");
            Assert.NotNull(BootedClient.Find("UIGodRideSystem/equipPage/materials/grid").GetComponentInChildren<UIGodRideMaterialItem>());
            BootedClient.Do("click UIGodRideSystem/equipPage/recycle/doRecycleBtn");
            Assert.True(BootedClient.RunUntil(() => Singleton<GodRideManager>.Instance.GetRideEquipLvl(KE_EQUIP_POSITION.EQUIP_RIDE_CUSHION) == level + 1));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIGodRideSystem/equipPage/exp/level").GetComponent<UILabel>().text == (level + 1) + "級"));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIGodRideSystem/equipPage/materials/grid").GetComponentInChildren<UIGodRideMaterialItem>() == null));
            // Without a piece left the feed sends nothing.
            BootedClient.Do("click UIGodRideSystem/equipPage/recycle/doRecycleBtn");
            BootedClient.Frames(30);
            Assert.Equal(level + 1, Singleton<GodRideManager>.Instance.GetRideEquipLvl(KE_EQUIP_POSITION.EQUIP_RIDE_CUSHION));
            BootedClient.Do("click UIGodRideSystem/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIGodRideSystem")));
        }

        [Fact]
        public void FeedWeaponSoul()
        {
            BootedClient.InWorld("souls", "Souled");
            int level = Player.me.GetTaskValue(GhostSoulManager.GhostSoulTaskGroup, 1);
            BootedClient.Do("click functions/UIGodWeaponSystem");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIGodWeaponSystem")));
            BootedClient.Do("click UIGodWeaponSystem/base/tabs/type_1_" + eFunctionType.Weapon);
            BootedClient.Do("click UIGodWeaponSystem/basePage/BtnBinLing");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWeaponAndWingSoul") && BootedClient.Find("UIWeaponAndWingSoul/grid/1/CanUSeBtn") != null));
            BootedClient.Do("click UIWeaponAndWingSoul/grid/1/CanUSeBtn");
            Assert.True(BootedClient.RunUntil(() => Player.me.GetTaskValue(GhostSoulManager.GhostSoulTaskGroup, 1) == level + 1));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWeaponAndWingSoul/grid/1/level").GetComponent<UILabel>().text == (level + 1) + "/5"));
            BootedClient.Do("click UIWeaponAndWingSoul/closeBtn");
            BootedClient.Do("click UIGodWeaponSystem/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIWeaponAndWingSoul") && !BootedClient.IsOpen("UIGodWeaponSystem")));
        }
    }
}
