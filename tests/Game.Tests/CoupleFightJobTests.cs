using System.Linq;
using Xunit;

namespace Game.Tests
{
    // The couples' dungeon against the stand-in, with the partner in a second player:
    // UICoupleFight from the main screen lists couplefight.txt; entering (CoupleFightCmd ApplyEnter)
    // takes both into the dungeon, whose end opens UISettlement's couple fight panel on both sides;
    // leaving it (ApplyLeave) takes the role back.
    public class CoupleFightJobTests : IClassFixture<CoupleFightJobTests.Other>
    {
        public sealed class Other : OtherRole
        {
            public const string Role = "Cfa37";

            public Other() : base("couplefight", "couplefight37", Role) { }
        }

        readonly SecondPlayer mOther;

        public CoupleFightJobTests(Other other) { mOther = other.Player; }

        static bool TipShown(string text)
        {
            return BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == text);
        }

        static string Text(string path) { return BootedClient.Find(path).GetComponent<UILabel>().text; }

        /// <summary>The role and the second player friends, engaged and wed, as MarriageJobTests does it.</summary>
        void Marry()
        {
            BootedClient.HavePotions(1);
            BootedClient.Do("click functions/UIRelations");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("btnApplyList") != null));
            BootedClient.Do("click btnApplyList");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("recommend/inputName") != null));
            BootedClient.Do("type inputName " + Other.Role);
            BootedClient.Do("click btnSearch");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("recommend/list/grid/item0/name")?.GetComponent<UILabel>().text == Other.Role));
            BootedClient.Do("click item0/btnAdd");
            foreach (string line in new[] { "wait 30", "click functions/UIRelations", "wait 30", "click btnApplyList", "wait 30", "click btnAccept", "wait 30",
                                             "click btnCloseApplyList", "wait 10", "click UIRelations/closeBtn" })
                mOther.Do(line);
            BootedClient.Do("click btnCloseFriendsRecommend");
            Assert.True(BootedClient.RunUntil(() => Relations.KRelationList.Instance.HasRelation(Relations.KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND, Other.Role)), mOther.Output);
            BootedClient.Do("click UIRelations/closeBtn");
            BootedClient.Do("click functions/UIMarriage");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMarriage")));
            BootedClient.Do("click State_0");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIProposeSelect")));
            BootedClient.Do("click PlayerPropose");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIPropose")));
            BootedClient.Do("click UIPropose/select/selected");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("select/menu/grid/" + Other.Role) != null));
            BootedClient.Do("click select/menu/grid/" + Other.Role);
            BootedClient.Do("click DoPropose");
            Assert.True(mOther.WaitFor("[window] UIPropose opened"), mOther.Output);
            mOther.Do("click AcceptPropose");
            Assert.True(BootedClient.RunUntil(() => global::Player.me.GetCoupleState() == 1), mOther.Output);
            BootedClient.Do("click UIPropose/closeBtn");
            mOther.Do("click UIPropose/closeBtn");
            BootedClient.Do("click functions/UIMarriage");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMarriage")));
            BootedClient.Do("click State_1");
            Assert.True(BootedClient.RunUntil(() => global::Player.me.GetCoupleState() == 3));
        }

        // Refused while single (the stand-in's tip); married, the dungeon the role's level picks
        // is entered with the partner: both reach its map, its end opens the settlement panel on
        // both sides with the award (2 Small Potions, in the bag), and an attempt is used (task
        // value 2113/32, "1/2" left). The panel's leave button takes the role back to its map.
        // The second dungeon's sweep waits for level 30.
        [Fact]
        public void CoupleEntersTheDungeonAndLeaves()
        {
            BootedClient.InWorld();
            int map = LevelManager.currentMapId;
            BootedClient.Do("click functions/UICoupleFight");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UICoupleFight") && Text("UICoupleFight/title/label") == "情緣試煉·初"));
            Assert.Equal("2/2", Text("UICoupleFight/daily/label"));
            BootedClient.Do("click TabItem_2/toggle");
            Assert.Equal("比翼雙飛·精", Text("UICoupleFight/title/label"));
            Assert.Equal("30級後開啟掃蕩", Text("UICoupleFight/btnSweep/label"));
            Assert.False(BootedClient.Find("UICoupleFight/btnSweep").GetComponent<UIButton>().isEnabled);
            BootedClient.Do("click TabItem_1/toggle");
            Assert.Equal("情緣試煉·初", Text("UICoupleFight/title/label"));
            BootedClient.Do("click enterWar");
            Assert.True(BootedClient.RunUntil(() => TipShown("需與線上的伴侶一同進入")));
            BootedClient.Do("click UICoupleFight/closeBtn");

            Marry();
            ItemIndex potion = ItemIndex.CreateNew(17, 1, 1, 1);
            int potions = ItemManager.instance.GetItemNumInBag(potion);
            BootedClient.Do("click functions/UICoupleFight");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UICoupleFight")));
            BootedClient.Do("click enterWar");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId == 1102));
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UISettlement")));
            Assert.True(mOther.WaitFor("[window] UISettlement opened"), mOther.Output);
            Assert.Equal("js_pj01", BootedClient.Find("coupleFight/info/icon").GetComponent<UISprite>().spriteName);
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(potion) == potions + 2 && global::Player.me.GetTaskValue(UICoupleFight.s_nCoupleFight, 32) == 1));
            BootedClient.Do("click coupleFight/CloseBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UISettlement") && LevelManager.currentMapId == map && !LevelManager.playerNewWorld));
            BootedClient.Do("click functions/UICoupleFight");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UICoupleFight") && Text("UICoupleFight/daily/label") == "1/2"));
            BootedClient.Do("click UICoupleFight/closeBtn");

            // Divorced (free, the partner agrees) and no longer friends, as the role was.
            Networking.RemoteProcedureCall.CallServerScript("RelationCoupleCmd", new object[] { "ApplyDivorce", 1 });
            Assert.True(mOther.WaitFor("[window] UIAskDivorce opened"), mOther.Output);
            mOther.Do("click UIAskDivorce/OK");
            Assert.True(BootedClient.RunUntil(() => global::Player.me.GetCoupleState() == 0), mOther.Output);
            Relations.RelationsManager.Instance.DelRelation(Other.Role, Relations.KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
            BootedClient.RunUntil(() => Relations.RelationsManager.Instance.IsStranger(Other.Role));
        }
    }
}
