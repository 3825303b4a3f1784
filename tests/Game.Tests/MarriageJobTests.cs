using Xunit;

namespace Game.Tests
{
    // Marriage against the stand-in, with a second player in the world: a proposal to a friend
    // (RelationCoupleCmd ApplyPropose), opened on the other side by the scripts (UIPropose) and
    // accepted; the couple state (the Lua Relations table) and the relation list say so.
    public class MarriageJobTests : IClassFixture<MarriageJobTests.Other>
    {
        public sealed class Other : OtherRole
        {
            public const string Role = "Mara22";

            public Other() : base("marriage", "marriage37", Role) { }
        }

        readonly SecondPlayer mOther;

        public MarriageJobTests(Other other) { mOther = other.Player; }

        static bool Enabled(string button)
        {
            return BootedClient.Find(button).GetComponent<UIButton>().isEnabled;
        }

        // The friend chosen in UIPropose gets the proposal and accepts: both are engaged, and the
        // marriage window offers the wedding, not another proposal; the wedding makes them married.
        [Fact]
        public void ProposalIsAccepted()
        {
            BootedClient.InWorld();
            BootedClient.HavePotions(1);
            string me = global::Player.me.GetPlayerName();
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
            Assert.False(Enabled("UIMarriage/State_1"));
            BootedClient.Do("click State_0");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIProposeSelect")));
            BootedClient.Do("click PlayerPropose");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIPropose/theme/des")?.GetComponent<UILabel>().text == "以藥為信"));
            BootedClient.Do("click UIPropose/select/selected");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("select/menu/grid/" + Other.Role) != null));
            BootedClient.Do("click select/menu/grid/" + Other.Role);
            BootedClient.Do("click DoPropose");

            Assert.True(mOther.WaitFor("[window] UIPropose opened"), mOther.Output);
            mOther.Do("show UIPropose/desc");
            Assert.True(mOther.WaitFor(me + "向你求婚"), mOther.Output);
            mOther.Do("click AcceptPropose");
            Assert.True(BootedClient.RunUntil(() => global::Player.me.GetCoupleState() == 1 && global::Player.me.GetCoupleName() == Other.Role), mOther.Output);
            BootedClient.Do("click UIPropose/closeBtn");

            BootedClient.Do("click functions/UIMarriage");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMarriage")));
            Assert.False(Enabled("UIMarriage/State_0"));
            BootedClient.Do("click State_1");
            Assert.True(BootedClient.RunUntil(() => global::Player.me.GetCoupleState() == 3));
            mOther.Do("click UIPropose/closeBtn");
            // The friend goes off the list again, so that the other jobs' friend lists start as before.
            Relations.RelationsManager.Instance.DelRelation(Other.Role, Relations.KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
            BootedClient.RunUntil(() => Relations.RelationsManager.Instance.IsStranger(Other.Role));
        }

        // A Love Knot used from the bag opens UICoupleRing on its ring, which levels once for it
        // (CoupleRingCmd UpGradeLevel: the level is the task value 2113/21). Its marriage tab's
        // divorce (UIMarry, then UIDivorce's free divorce) is asked by this role; the partner gets
        // UIAskDivorce and accepts: both are single again. UIDivorce opening closes UICoupleRing and
        // UIMyRole.
        [Fact]
        public void RingLevelsAndDivorceIsAccepted()
        {
            BootedClient.InWorld();
            if (global::Player.me.GetCoupleState() != 3)
                ProposalIsAccepted();
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMyRole") && BootedClient.Find("bagCells") != null));
            Item knot = ItemManager.instance.GetItemByIndex(ItemIndex.CreateNew(17, 37, 1, 1));
            int knots = knot.count, level = global::Player.me.GetTaskValue(CoupleRingMgr.TaskGroupId, 21);
            BootedClient.Do("click bag_" + knot.id);
            BootedClient.Do("click useBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UICoupleRing/ring/info/level/des")?.GetComponent<UILabel>().text == level + "級"));
            BootedClient.Do("click upgradeBtn");
            Assert.True(BootedClient.RunUntil(() => global::Player.me.GetTaskValue(CoupleRingMgr.TaskGroupId, 21) == level + 1 && knot.count == knots - 1));
            Assert.Equal(string.Format("{0}級", level + 1), BootedClient.Find("UICoupleRing/ring/info/level/des").GetComponent<UILabel>().text);

            BootedClient.Do("click type_1_CoupleRing");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UICoupleRing/marry/married/DivorceBtn") != null));
            Assert.Equal(Other.Role, BootedClient.Find("marry/married/lover/des").GetComponent<UILabel>().text);
            BootedClient.Do("click DivorceBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIDivorce")));
            BootedClient.Do("click FreeDivorce");
            BootedClient.Do("click UIDivorce/OK");
            Assert.True(mOther.WaitFor("[window] UIAskDivorce opened"), mOther.Output);
            mOther.Do("click UIAskDivorce/OK");
            Assert.True(BootedClient.RunUntil(() => global::Player.me.GetCoupleState() == 0 && global::Player.me.GetCoupleName() == ""), mOther.Output);
            BootedClient.Do("click UIDivorce/Cancel");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UICoupleRing") && !BootedClient.IsOpen("UIMyRole") && !BootedClient.IsOpen("UIDivorce")));
        }
    }
}
