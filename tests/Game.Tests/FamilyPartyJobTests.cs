using System.Linq;
using FendeDex;
using UnityEngine;
using Xunit;
using static Game.Tests.FamilySteps;

namespace Game.Tests
{
    // The family party and the family battle against the stand-in. A second role in its own process
    // leads a family and this role joins it (the shared role's money is spared). The party: this role
    // enters the territory from the family's main page (the family map, where the stand-in opens
    // UIFamilyParty), asks for the party's data, answers its question wrong (marked wrong), adds a drink
    // for 金幣 (the experience rate goes up) and goes back to the map it came from. The battle: the leader
    // declares war on a small block; this role's battle tab shows the main city as no one's to declare
    // war on (the client's own check) and the small block with the family listed. This role leaves the
    // family at the end.
    public class FamilyPartyJobTests
    {
        [Fact]
        public void FamilyPartyRunsOnTheFamilyMap()
        {
            BootedClient.InWorld();
            using var second = new SecondPlayer("partymate");
            second.EnterWorld("partymate", "Feaster30");
            int map = LevelManager.currentMapId;
            JoinFamilyOf(second, "宴飲堂");
            BootedClient.Do("click functions/UIFamily");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/name") == "宴飲堂" && BootedClient.Find("family/main/enterMap/map") != null));

            BootedClient.Do("click family/main/enterMap/map");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIFamilyParty") && LevelManager.currentMapId == (int)eDungeonMapType.DMT_FAMILY));
            BootedClient.Do("click UIFamilyParty/OpenBtn");
            Assert.True(BootedClient.RunUntil(() => Label("UIFamilyParty/family/data/joined") == "1" && Label("UIFamilyParty/answerAndDice/answer/question") == "家族宴會每次加酒提高多少經驗？"));
            Assert.Equal("100%", Label("UIFamilyParty/family/data/exp"));

            // A wrong answer is marked wrong.
            BootedClient.Do("click UIFamilyParty/answerAndDice/answer/AnsBtn2");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIFamilyParty/answerAndDice/answer/AnsBtn2/wrong") != null));

            int money = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);
            BootedClient.Do("click UIFamilyParty/family/Btn1");
            BootedClient.Do("click okBtn");
            Assert.True(BootedClient.RunUntil(() => Label("UIFamilyParty/family/data/exp") == "105%" && Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI) == money - 10));

            BootedClient.Do("click functions/UIFamily");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("family/main/exitMap") != null));
            BootedClient.Do("click family/main/exitMap");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId == map && !BootedClient.IsOpen("UIFamilyParty") && !BootedClient.IsOpen("UIFamily")));

            FamilyManager.Instance.QuitFamily();
            Assert.True(BootedClient.RunUntil(() => !FamilyHelper.HaveFamily()));
        }

        [Fact]
        public void FamilyBattleWarIsDeclared()
        {
            BootedClient.InWorld();
            using var second = new SecondPlayer("battlemate");
            second.EnterWorld("battlemate", "Warlord30");
            JoinFamilyOf(second, "爭城堂");
            foreach (string line in new[] { "click type_2_FamilyLordBattle", "wait 30", "click battle/cities/cityTemplate(Clone)/city", "wait 30", "click battle/tip/attackBtn" })
                second.Do(line);
            Assert.True(second.Shows("battle/tip/attack/family1", "family1  label \"爭城堂\""), second.Output);

            BootedClient.Do("click functions/UIFamily");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/name") == "爭城堂"));
            BootedClient.Do("click type_2_FamilyLordBattle");
            Transform cities = null;
            Assert.True(BootedClient.RunUntil(() => (cities = BootedClient.Find("battle/cities")?.transform) != null && cities.childCount == 3));
            Assert.Equal("洛陽", cities.GetChild(2).Find("name").GetComponent<UILabel>().text);
            cities.GetChild(2).Find("city").gameObject.SendMessage("OnClick");
            Assert.True(BootedClient.RunUntil(() => Label("battle/tip/reminder/label") == "主城不可進行宣戰"));
            Assert.Null(BootedClient.Find("battle/tip/attackBtn"));
            BootedClient.Do("click battle/tip/close");

            cities.GetChild(0).Find("city").gameObject.SendMessage("OnClick");
            Assert.True(BootedClient.RunUntil(() => Label("battle/tip/name") == "青石寨" && Label("battle/tip/attack/family1") == "爭城堂"));
            Assert.True(FamilyProxy.FindMyFamilyCompeteInfo() == 1);

            FamilyManager.Instance.QuitFamily();
            Assert.True(BootedClient.RunUntil(() => !FamilyHelper.HaveFamily()));
            BootedClient.Do("click UIFamily/baseWindow/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIFamily")));
        }
    }
}
