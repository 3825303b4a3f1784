using Xunit;

namespace Game.Tests
{
    // A level-up in the world: the stand-in's console raises the role to level 12
    // and sends what the level counts as updates: the achievements' progress, so that the level-10
    // achievement is claimed from UIAchieve, and the fight power, which the help window shows past
    // level 10. It raises the shared role, so its class comes last of the jobs' (LoginFirst), after
    // the log-out test's new role.
    public class WorldLevelUpJobTests
    {
        [Fact]
        public void AchievementIsClaimedAfterItsLevelIsReached()
        {
            BootedClient.InWorld("climber", "Climber");
            int level = Player.me.GetLevel(), power = Player.me.curBattlePoint;
            ItemIndex potion = ItemIndex.CreateNew(17, 1, 1, 1);
            int potions = ItemManager.instance.GetItemNumInBag(potion);
            Assert.Equal(AchiveState.e_NoGet, AchieveManager.Instance.GetAchievementState(2));
            Assert.True(BootedClient.Server("level " + Player.me.GetNpc().name + " 12"));
            Assert.True(BootedClient.RunUntil(() => AchieveManager.Instance.GetAchievementState(2) == AchiveState.e_CanGet && Player.me.curBattlePoint == power + 100 * (12 - level)));
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UISystemOpentips")));
            BootedClient.Do("click functions/UIAchieve");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIAchieve") && BootedClient.Find("UIAchieve/achieves/grid/achieve_1/GetBtn_2") != null));
            BootedClient.Do("click UIAchieve/achieves/grid/achieve_1/GetBtn_2");
            Assert.True(BootedClient.RunUntil(() => AchieveManager.Instance.GetAchievementState(2) == AchiveState.e_HasGet && ItemManager.instance.GetItemNumInBag(potion) == potions + 2));
            BootedClient.Do("click UIAchieve/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIAchieve")));
            BootedClient.Do("click UIHelp");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UI/UIHelp/power") != null));
            Assert.Equal(Player.me.curBattlePoint.ToString(), BootedClient.Find("UI/UIHelp/power").GetComponent<UILabel>().text);
            BootedClient.Do("click UI/UIHelp/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIHelp")));
        }
    }
}
