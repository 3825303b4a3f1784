using FendeDex;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The family party against the stand-in: the role makes a family, enters its territory from the
    // family's main page (the family map, where the stand-in opens UIFamilyParty), asks for the party's
    // data, answers its question wrong (marked wrong), adds a drink for 金幣 (the experience rate goes up),
    // and goes back to the map it came from; it leaves the family at the end.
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

        static string Label(string path)
        {
            GameObject go = BootedClient.Find(path);
            return go != null ? go.GetComponent<UILabel>().text : null;
        }
    }
}
