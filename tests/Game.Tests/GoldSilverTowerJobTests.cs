using System.Reflection;
using Xunit;

namespace Game.Tests
{
    // The gold and silver tower as a player opens it from the main screen against the stand-in.
    public class GoldSilverTowerJobTests
    {
        // UIGoldAndSilverTower shows floor 1's prizes and the day's free draw; a draw spins, stops on the
        // stand-in's prize (GoldSilverTowerCmd ApplyRoll) and takes it (ApplyAward); the free draw is
        // gone after one, and a rare prize takes the role a floor up, which comes back as task value 4426/15.
        [Fact]
        public void GoldSilverTowerDrawsClimbAFloor()
        {
            BootedClient.InWorld();
            BootedClient.Do("click functions/UIGoldAndSilverTower");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIGoldAndSilverTower")));
            UILabel layer = BootedClient.Find("UIGoldAndSilverTower/layer").GetComponent<UILabel>();
            Assert.Equal("1", layer.text);
            Assert.Equal(3, BootedClient.Find("UIGoldAndSilverTower/floors/floor_1").transform.childCount);
            Assert.Equal("免費", BootedClient.Find("UIGoldAndSilverTower/prizeDrawBtn_0/cost").GetComponent<UILabel>().text);
            var window = layer.GetComponentInParent<UIGoldAndSilverTower>();
            FieldInfo spinning = typeof(UIGoldAndSilverTower).GetField("mIsPlayAnim", BindingFlags.NonPublic | BindingFlags.Instance);
            object role = EquipDevelopJobTests.Game().GetType().GetProperty("Role").GetValue(EquipDevelopJobTests.Game());
            for (int draw = 0; draw < 15 && Player.me.GetTaskValue(GoldAndSilverTowerMgr.GroupId, GoldAndSilverTowerMgr.LayerTaskId) < 2; draw++)
            {
                BootedClient.Do("click UIGoldAndSilverTower/prizeDrawBtn_0");
                Assert.True(BootedClient.RunUntil(() => !(bool)spinning.GetValue(window)));
                // The prize taken on the stand-in (it runs in this process), and its floor back here.
                Assert.True(BootedClient.RunUntil(() => (int)role.GetType().GetField("GoldPrize").GetValue(role) == 0
                    && Player.me.GetTaskValue(GoldAndSilverTowerMgr.GroupId, GoldAndSilverTowerMgr.LayerTaskId) == (int)role.GetType().GetField("GoldFloor").GetValue(role)));
                Assert.NotEqual("免費", BootedClient.Find("UIGoldAndSilverTower/prizeDrawBtn_0/cost").GetComponent<UILabel>().text);
            }
            Assert.True(BootedClient.RunUntil(() => layer.text == "2"));
            BootedClient.Do("click UIGoldAndSilverTower/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIGoldAndSilverTower")));
        }
    }
}
