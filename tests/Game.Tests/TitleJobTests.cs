using Xunit;

namespace Game.Tests
{
    // The ability title in the world against the game server stand-in: the title window's upgrade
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

        // UIAccomplishment's HUD-title tab: the title the role wears (the stand-in's 初出茅廬), with its
        // attribute; taking it off (0xA5/0x81 with no title) leaves none worn, and the button is off.
        [Fact]
        public void HudTitleTabTakesTheTitleOff()
        {
            BootedClient.InWorld("titles", "Titled");
            Assert.True(BootedClient.Server("script " + Player.me.GetNpc().name + " UIManager.Instance.OpenUITextProto UIAccomplishment title"));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("type_2_accomplishmentHeadTitle") != null));
            BootedClient.Do("click type_2_accomplishmentHeadTitle");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIAccomplishment/hudTitle/unEquip") != null));
            Assert.Equal("初出茅廬", BootedClient.Find("hudTitle/current/name").GetComponent<UILabel>().text);
            Assert.Equal("護甲 +50", BootedClient.Find("hudTitle/properties/grid/0").GetComponent<UILabel>().text);
            BootedClient.Do("click UIAccomplishment/hudTitle/unEquip");
            Assert.True(BootedClient.RunUntil(() => Player.me.mTitle.GetCurTitleData() == null && BootedClient.Find("UIAccomplishment/hudTitle/unEquip") == null));
            Assert.Equal("未佩戴稱號", BootedClient.Find("hudTitle/current/name").GetComponent<UILabel>().text);
            BootedClient.Do("click UIAccomplishment/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIAccomplishment")));
        }
    }
}
