using Xunit;

namespace Game.Tests
{
    // Job 21's ability title in the world against the game server stand-in: the title window's upgrade
    // raises the title a level, and the stand-in's call ClientProxy.UpdateABTitle refreshes the open
    // window with the new level and its attributes (abilitymagic).
    public class TitleJobTests
    {
        [Fact]
        public void RaiseTitle()
        {
            BootedClient.InWorld("titles", "Titled");
            int level = Player.me.GetNpc().GetCurABTitleLevel();
            AbilityTitle next = AbilityTitleMgr.Get(level + 1);
            Assert.NotNull(next);
            BootedClient.Do("click functions/UIABTitle");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIABTitle/cost/upBtn") != null));
            BootedClient.Do("click UIABTitle/cost/upBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIABTitle/cur/has/addPoint")?.GetComponent<UILabel>().text == "能力點：+" + next.addPoint));
            Assert.Equal(level + 1, Player.me.GetNpc().GetCurABTitleLevel());
            Assert.Equal(UIHelper.GetMagicDesc(next.basicProData[0], false), BootedClient.Find("UIABTitle/cur/has/pros").GetComponentInChildren<UILabel>().text);
            BootedClient.Do("click UIABTitle/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIABTitle")));
        }
    }
}
