using Xunit;

namespace Game.Tests
{
    // The home boss: UIWorldBoss's home boss tab lists the floors of homeworldboss.txt and
    // their bosses with the stand-in's states (WorldBossCmd GetHomeBossState); a floor above the
    // role's level shows no challenge mark; the challenge asks in UIHomeWBTips for the ticket or the
    // money, and ApplyInHomeBoss takes the role to the boss's map with a pass, whose countdown the
    // server opens; on the boss's map its panel counts the pass down and its boss menu lists the
    // floor's bosses; the transmit window brings the role back.
    public class HomeBossJobTests
    {
        [Fact]
        public void HomeBossFloorIsEnteredWithAPass()
        {
            BootedClient.InWorld();
            BootedClient.Do("click functions/UIWorldBoss");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWorldBoss")));
            BootedClient.Do("click type_1_HomeLandBoss");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWorldBoss/homeboss/bosses/grid/BossItem_1") != null));
            Assert.Equal("第2層", BootedClient.Find("UIWorldBoss/homeboss/left/grid/TabItem_2/name").GetComponent<UILabel>().text);
            BootedClient.Do("click TabItem_2/toggle");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWorldBoss/homeboss/title/level").GetComponent<UILabel>().text == "90"));
            var tab = BootedClient.Find("UIWorldBoss/homeboss").GetComponent<WorldBossHomeItem>();
            Assert.False(tab.btnInfo.mExtObj.activeSelf);
            BootedClient.Do("click TabItem_1/toggle");
            Assert.True(BootedClient.RunUntil(() => tab.btnInfo.mExtObj.activeSelf));
            Assert.Equal("300秒", BootedClient.Find("UIWorldBoss/homeboss/limits/revive/num").GetComponent<UILabel>().text);
            BootedClient.Do("click homeboss/enterWar");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIHomeWBTips")));
            Assert.Contains("消耗首領巢穴入場券：1", BootedClient.Find("UIHomeWBTips/tabs/msg/text").GetComponent<UILabel>().text);
            BootedClient.Do("click UIHomeWBTips/btnGrid/okBtn");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId == 1102 && !LevelManager.playerNewWorld && BootedClient.Find("UIHomeWBTips/tabs/cool") != null));
            Assert.True(Player.me.GetTaskValue(3122, 1) > GameUtils.GetTime());
            // The countdown's text is written at the window's next FixedUpdate.
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIHomeWBTips/tabs/cool/text").GetComponent<UILabel>().text.Contains("通行時間")));
            BootedClient.Do("click UIHomeWBTips/btnGrid/cancelBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("homeWorldBoss/coolDown/time") != null));
            Assert.Matches(@"^\d+:\d\d$", BootedClient.Find("homeWorldBoss/coolDown/time").GetComponent<UILabel>().text);
            BootedClient.Do("click homeWorldBoss/BtnDropList");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("homeWorldBoss/dropList/grid/0001_0") != null));
            Assert.Equal("Grey Wolf(1級)", BootedClient.Find("homeWorldBoss/dropList/grid/0001_0/name").GetComponent<UILabel>().text);
            Assert.Null(BootedClient.Find("homeWorldBoss/dropList/grid/0090_1"));
            BootedClient.Do("click homeWorldBoss/dropList/grid/0001_0");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.Find("homeWorldBoss").transform.Find("dropList").gameObject.activeSelf));
            PlayerManager.Instance.OnClickStopMainPlayerAI();
            BootedClient.BackToTheStartMap();
        }
    }
}
