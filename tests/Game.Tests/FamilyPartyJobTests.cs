using FendeDex;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The family party against the stand-in: the role makes a family, enters its territory from the
    // family's main page (the family map, where the stand-in opens UIFamilyParty), asks for the party's
    // data, answers its question wrong (marked wrong), adds a drink for 金幣 (the experience rate goes up),
    // and goes back to the map it came from; it leaves the family at the end. And the family battle.
    public class FamilyPartyJobTests
    {
        [Fact]
        public void FamilyPartyRunsOnTheFamilyMap()
        {
            BootedClient.InWorld();
            if (FamilyHelper.HaveFamily())
            {
                FamilyManager.Instance.QuitFamily();
                BootedClient.RunUntil(() => !FamilyHelper.HaveFamily(), 10);
            }
            int map = LevelManager.currentMapId;
            BootedClient.Do("click functions/UIFamily");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("family/list/create") != null, 10));
            BootedClient.Do("click family/list/create");
            BootedClient.Do("type createPanel/name 宴飲堂");
            BootedClient.Do("click createBtn");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/name") == "宴飲堂" && BootedClient.Find("family/main/enterMap/map") != null, 10));

            BootedClient.Do("click family/main/enterMap/map");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIFamilyParty") && LevelManager.currentMapId == (int)eDungeonMapType.DMT_FAMILY, 10));
            BootedClient.Do("click UIFamilyParty/OpenBtn");
            Assert.True(BootedClient.RunUntil(() => Label("UIFamilyParty/family/data/joined") == "1" && Label("UIFamilyParty/answerAndDice/answer/question") == "家族宴會每次加酒提高多少經驗？", 10));
            Assert.Equal("100%", Label("UIFamilyParty/family/data/exp"));

            // A wrong answer is marked wrong.
            BootedClient.Do("click UIFamilyParty/answerAndDice/answer/AnsBtn2");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIFamilyParty/answerAndDice/answer/AnsBtn2/wrong") != null, 10));

            int money = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);
            BootedClient.Do("click UIFamilyParty/family/Btn1");
            BootedClient.Do("click okBtn");
            Assert.True(BootedClient.RunUntil(() => Label("UIFamilyParty/family/data/exp") == "105%" && Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI) == money - 10, 10));

            BootedClient.Do("click functions/UIFamily");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("family/main/exitMap") != null, 10));
            BootedClient.Do("click family/main/exitMap");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId == map && !BootedClient.IsOpen("UIFamilyParty") && !BootedClient.IsOpen("UIFamily"), 10));

            FamilyManager.Instance.QuitFamily();
            Assert.True(BootedClient.RunUntil(() => !FamilyHelper.HaveFamily(), 10));
        }

        // The family battle: UIFamily's FamilyLordBattle tab (opened by the stand-in's time frame) shows the
        // cities of familybattlemap.txt; the main city is no one's to declare war on (the client's own
        // check); the leader declares war on a small block and its family is listed there.
        [Fact]
        public void FamilyBattleWarIsDeclared()
        {
            BootedClient.InWorld();
            if (FamilyHelper.HaveFamily())
            {
                FamilyManager.Instance.QuitFamily();
                BootedClient.RunUntil(() => !FamilyHelper.HaveFamily(), 10);
            }
            BootedClient.Do("click functions/UIFamily");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("family/list/create") != null, 10));
            BootedClient.Do("click family/list/create");
            BootedClient.Do("type createPanel/name 爭城堂");
            BootedClient.Do("click createBtn");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/name") == "爭城堂", 10));

            BootedClient.Do("click type_2_FamilyLordBattle");
            Transform cities = null;
            Assert.True(BootedClient.RunUntil(() => (cities = BootedClient.Find("battle/cities")?.transform) != null && cities.childCount == 3, 10));
            Assert.Equal("洛陽", cities.GetChild(2).Find("name").GetComponent<UILabel>().text);
            cities.GetChild(2).Find("city").gameObject.SendMessage("OnClick");
            Assert.True(BootedClient.RunUntil(() => Label("battle/tip/reminder/label") == "主城不可進行宣戰", 10));
            Assert.Null(BootedClient.Find("battle/tip/attackBtn"));
            BootedClient.Do("click battle/tip/close");

            cities.GetChild(0).Find("city").gameObject.SendMessage("OnClick");
            Assert.True(BootedClient.RunUntil(() => Label("battle/tip/name") == "青石寨" && BootedClient.Find("battle/tip/attackBtn") != null, 10));
            BootedClient.Do("click battle/tip/attackBtn");
            Assert.True(BootedClient.RunUntil(() => Label("battle/tip/attack/family1") == "爭城堂" && FamilyProxy.FindMyFamilyCompeteInfo() == 1, 10));

            FamilyManager.Instance.QuitFamily();
            Assert.True(BootedClient.RunUntil(() => !FamilyHelper.HaveFamily(), 10));
            BootedClient.Do("click UIFamily/baseWindow/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIFamily"), 5));
        }

        static string Label(string path)
        {
            GameObject go = BootedClient.Find(path);
            return go != null ? go.GetComponent<UILabel>().text : null;
        }
    }
}
