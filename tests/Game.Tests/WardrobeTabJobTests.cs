using Xunit;

namespace Game.Tests
{
    // Job 20's god ride wardrobe tab (UIWingExBase, eFunctionGodRide) in the world against the game
    // server stand-in: the joystick's opening shows the mount skins of wbhorse; 黑馬, below its level,
    // is refused by the stand-in; 白馬 is activated and worn (and taken off again).
    public class WardrobeTabJobTests
    {
        [Fact]
        public void WearMountSkin()
        {
            BootedClient.InWorld("ridewardrobe", "Groom");
            // The tab's activation tips take the camera of the clothes worn: a role wears clothes.
            WardrobeBase clothes = Player.me.mWardrobe.GetWardrobe((byte)KE_WardrobeType.emWARDROBE_CLOTHES);
            if (clothes.mCurEquipItem == null)
            {
                Player.me.mWardrobe.ApplyActivation((byte)KE_WardrobeType.emWARDROBE_CLOTHES, 102);
                Player.me.mWardrobe.ApplyEquip((byte)KE_WardrobeType.emWARDROBE_CLOTHES, 102);
                Assert.True(BootedClient.RunUntil(() => clothes.mCurEquipItem != null, 5));
            }
            UIManager.Instance.OpenUI("UIGodRideSystem", new UIGodRideSystemData(eFunctionType.zuoqixitong));
            const string grid = "UIGodRideSystem/basePage/itemPage/scroll/grid/";
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find(grid + "btnItem_202") != null, 5));
            WardrobeBase horses = Player.me.mWardrobe.GetWardrobe((byte)KE_WardrobeType.emWARDROBE_HORSE);
            BootedClient.Do("click " + grid + "btnItem_202");
            BootedClient.Do("click UIGodRideSystem/basePage/middle/DoAct");
            BootedClient.RunUntil(() => false, 1);
            Assert.Null(horses.GetItem(202));
            Assert.Equal("[AC0909]未啟動[-]", BootedClient.Find(grid + "btnItem_202/state").GetComponent<UILabel>().text);
            BootedClient.Do("click " + grid + "btnItem_201");
            if (horses.GetItem(201) == null)
            {
                BootedClient.Do("click UIGodRideSystem/basePage/middle/DoAct");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIGodRideSystem/basePage/activeTips/OKButton") != null, 5));
                BootedClient.Do("click UIGodRideSystem/basePage/activeTips/OKButton");
            }
            else
                BootedClient.Do("click UIGodRideSystem/basePage/middle/DoEqu");
            Assert.True(BootedClient.RunUntil(() => horses.mCurEquipItem != null && horses.mCurEquipItem.id == 201, 5));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find(grid + "btnItem_201/state").GetComponent<UILabel>().text == "[007801]已啟動[-]", 5));
            BootedClient.Do("click UIGodRideSystem/basePage/middle/DoUnEqu");
            Assert.True(BootedClient.RunUntil(() => horses.mCurEquipItem == null, 5));
            BootedClient.Do("click UIGodRideSystem/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIGodRideSystem"), 5));
        }
    }
}
