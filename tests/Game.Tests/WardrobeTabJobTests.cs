using Xunit;

namespace Game.Tests
{
    // The god ride wardrobe tab (UIWingExBase, eFunctionGodRide) in the world against the game
    // server stand-in: the joystick's opening shows the mount skins of wbhorse; 黑馬, below its level,
    // is refused by the stand-in; 白馬 is activated and worn (and taken off again). The wing window's
    // wardrobe tab (eFunctionWing, through UIWingSystemBase) wears the wing skin 青羽 the same way, and
    // the god equipment window's mask tab (eFunctionGodEquipment) the mask 青面, and the
    // god weapon window's (eFunctionWeapon) the weapon skin 青鋒劍, whose 7 days are renewed. The wing's
    // first level, whose model changes the look, offers its piece 青羽 (the window's fastEquip), worn.
    public class WardrobeTabJobTests
    {
        [Fact]
        public void WearMountSkin()
        {
            BootedClient.InWorld("ridewardrobe", "Groom");
            WearClothes();
            UIManager.Instance.OpenUI("UIGodRideSystem", new UIGodRideSystemData(eFunctionType.zuoqixitong));
            const string grid = "UIGodRideSystem/basePage/itemPage/scroll/grid/";
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find(grid + "btnItem_202") != null));
            WardrobeBase horses = Player.me.mWardrobe.GetWardrobe((byte)KE_WardrobeType.emWARDROBE_HORSE);
            BootedClient.Do("click " + grid + "btnItem_202");
            BootedClient.Do("click UIGodRideSystem/basePage/middle/DoAct");
            BootedClient.RunUntil(() => false, 1);
            Assert.Null(horses.GetItem(202));
            Assert.Equal("[AC0909]未啟動[-]", BootedClient.Find(grid + "btnItem_202/state").GetComponent<UILabel>().text);
            BootedClient.Do("click " + grid + "btnItem_201");
            Wear("UIGodRideSystem", horses, 201);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find(grid + "btnItem_201/state").GetComponent<UILabel>().text == "[007801]已啟動[-]"));
            BootedClient.Do("click UIGodRideSystem/basePage/middle/DoUnEqu");
            Assert.True(BootedClient.RunUntil(() => horses.mCurEquipItem == null));
            BootedClient.Do("click UIGodRideSystem/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIGodRideSystem")));
        }

        [Fact]
        public void WearWingSkin()
        {
            BootedClient.InWorld("ridewardrobe", "Groom");
            WearClothes();
            UIManager.Instance.OpenUI("UIWingSystem", new UIWingSystemBaseData(eFunctionType.Wing));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWingSystem/basePage/itemPage/scroll/grid/btnItem_401") != null));
            WardrobeBase wings = Player.me.mWardrobe.GetWardrobe((byte)KE_WardrobeType.emWARDROBE_BACK);
            Wear("UIWingSystem", wings, 401);
            BootedClient.Do("click UIWingSystem/basePage/middle/DoUnEqu");
            Assert.True(BootedClient.RunUntil(() => wings.mCurEquipItem == null));
            BootedClient.Do("click UIWingSystem/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIWingSystem")));
        }

        [Fact]
        public void WearMask()
        {
            BootedClient.InWorld("ridewardrobe", "Groom");
            WearClothes();
            // Without data the god equipment window opens on its mask tab.
            UIManager.Instance.OpenUI("UIGodEquipmentSystem");
            const string grid = "UIGodEquipmentSystem/basePage/itemPage/scroll/grid/";
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find(grid + "btnItem_502") != null));
            BootedClient.Do("click " + grid + "btnItem_501");
            Wear("UIGodEquipmentSystem", Player.me.mWardrobe.GetWardrobe((byte)KE_WardrobeType.emWARDROBE_MASK), 501);
            BootedClient.Do("click UIGodEquipmentSystem/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIGodEquipmentSystem")));
        }

        [Fact]
        public void RenewWeaponSkin()
        {
            BootedClient.InWorld("ridewardrobe", "Groom");
            WearClothes();
            UIManager.Instance.OpenUI("UIGodWeaponSystem", new UIWingSystemBaseData(eFunctionType.Weapon));
            const string grid = "UIGodWeaponSystem/basePage/itemPage/scroll/grid/";
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find(grid + "btnItem_302") != null));
            WardrobeBase weapons = Player.me.mWardrobe.GetWardrobe((byte)KE_WardrobeType.emWARDROBE_WEAPON);
            BootedClient.Do("click " + grid + "btnItem_301");
            Wear("UIGodWeaponSystem", weapons, 301);
            // 青鋒劍 lasts 7 days; its renewal takes a Small Potion for 7 more.
            BootedClient.HavePotions(1);
            Assert.True(BootedClient.RunUntil(() => weapons.GetItem(301).timeOut > 0));
            long timeOut = weapons.GetItem(301).timeOut;
            BootedClient.Do("click UIGodWeaponSystem/basePage/middle/DoTime");
            BootedClient.Do("click UIGodWeaponSystem/basePage/timeTip/okBtn");
            Assert.True(BootedClient.RunUntil(() => weapons.GetItem(301).timeOut == timeOut + 7 * 86400));
            BootedClient.Do("click UIGodWeaponSystem/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIGodWeaponSystem")));
        }

        [Fact]
        public void WearOfferedWing()
        {
            BootedClient.InWorld("ridewardrobe", "Groom");
            BootedClient.HavePotions(2);
            UIManager.Instance.OpenUI("UIWingSystem", new UIWingSystemBaseData(eFunctionType.BackWing));
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWingSystem")));
            WardrobeBase wings = Player.me.mWardrobe.GetWardrobe((byte)KE_WardrobeType.emWARDROBE_BACK);
            // The wing's first level changes the look (its Model): its wardrobe piece 青羽 is offered.
            while (WingManager.Instance.GetLevel() == 0)
            {
                Assert.Null(BootedClient.Find("UIWingSystem/fastEquip/OKButton"));
                int exp = WingManager.Instance.GetExp();
                BootedClient.Do("click UIWingSystem/page/upgrade/ButtonUpgrade");
                Assert.True(BootedClient.RunUntil(() => WingManager.Instance.GetExp() != exp));
            }
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWingSystem/fastEquip/OKButton") != null && wings.GetItem(401) != null));
            BootedClient.Do("click UIWingSystem/fastEquip/OKButton");
            Assert.True(BootedClient.RunUntil(() => wings.mCurEquipItem != null && wings.mCurEquipItem.id == 401));
            BootedClient.Do("click UIWingSystem/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIWingSystem")));
        }

        // The tab's activation tips take the camera of the clothes worn: a role wears clothes.
        static void WearClothes()
        {
            WardrobeBase clothes = Player.me.mWardrobe.GetWardrobe((byte)KE_WardrobeType.emWARDROBE_CLOTHES);
            if (clothes.mCurEquipItem == null)
            {
                Player.me.mWardrobe.ApplyActivation((byte)KE_WardrobeType.emWARDROBE_CLOTHES, 102);
                Player.me.mWardrobe.ApplyEquip((byte)KE_WardrobeType.emWARDROBE_CLOTHES, 102);
                Assert.True(BootedClient.RunUntil(() => clothes.mCurEquipItem != null));
            }
        }

        // The chosen skin of the window's wardrobe tab is activated and worn (only worn when the role has it).
        static void Wear(string window, WardrobeBase wardrobe, uint id)
        {
            if (wardrobe.GetItem(id) == null)
            {
                BootedClient.Do("click " + window + "/basePage/middle/DoAct");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find(window + "/basePage/activeTips/OKButton") != null));
                BootedClient.Do("click " + window + "/basePage/activeTips/OKButton");
            }
            else
                BootedClient.Do("click " + window + "/basePage/middle/DoEqu");
            Assert.True(BootedClient.RunUntil(() => wardrobe.mCurEquipItem != null && wardrobe.mCurEquipItem.id == id));
        }
    }
}
