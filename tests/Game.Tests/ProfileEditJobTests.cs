using System.Linq;
using System.Text.RegularExpressions;
using Networking;
using Xunit;

namespace Game.Tests
{
    // The profile and marriage against the stand-in, with a second player in the world: the role's own profile
    // card edited in UIProfile's editor (ProCmd EditInfo), seen again on reopening and by the other
    // role; the couple's transfer from UIMarry (CoupleRingCmd Transfer2Couple); the right-hand
    // proposal and the ring's one-click level (CoupleRingCmd QuickUpGradeLevel).
    public class ProfileEditJobTests : IClassFixture<ProfileEditJobTests.Other>
    {
        public sealed class Other : OtherRole
        {
            public const string Role = "Pia37";

            public Other() : base("profileedit", "profileedit37", Role) { }
        }

        readonly SecondPlayer mOther;

        public ProfileEditJobTests(Other other) { mOther = other.Player; }

        static string Text(string path)
        {
            return BootedClient.Find(path)?.GetComponent<UILabel>().text;
        }

        static bool Tip(string text)
        {
            return BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == text);
        }

        int Count(string text)
        {
            return Regex.Matches(mOther.Output, Regex.Escape(text)).Count;
        }

        void OtherDoes(params string[] lines)
        {
            foreach (string line in lines)
                mOther.Do(line);
        }

        // The own profile (the friends page's 資料) opens on the editor: a city asked for before a place is
        // refused with the code's tip; sex, birthday, place, an own title and the words are each sent as
        // they change, kept by the stand-in and shown again when the profile is reopened, and on the
        // other role's card.
        [Fact]
        public void OwnProfileEditShowsOnReopeningAndToAnotherRole()
        {
            BootedClient.InWorld();
            string me = global::Player.me.GetPlayerName();
            int replies = 0;
            GameMessage<ProfileInfo>.OnGameMessageHandler count = info => replies++;
            GameMessage<ProfileInfo>.msgHandlers += count;
            try
            {
                BootedClient.Do("click functions/UIRelations");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("btnInfo") != null));
                BootedClient.Do("click btnInfo");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIProfile/intro/editor/save") != null && replies > 0));
                BootedClient.Do("click editor/location/city/item");
                Assert.True(BootedClient.RunUntil(() => Tip("請先選擇地區")));
                foreach (string[] change in new[] { new[] { "sex", "setSex_2" }, new[] { "year", "setYear_1991" }, new[] { "month", "setMonth_3" },
                                                    new[] { "day", "setDay_8" }, new[] { "location/province/item", "setProvince_120000" } })
                {
                    int before = replies;
                    BootedClient.Do("click editor/" + change[0]);
                    BootedClient.Do("click " + change[1]);
                    Assert.True(BootedClient.RunUntil(() => replies > before));
                }
                int titled = replies;
                BootedClient.Do("click editor/customEditor");
                BootedClient.Do("type titlePage/input Brave");
                BootedClient.Do("click titlePage/process");
                BootedClient.Do("click closeCustomEditor");
                Assert.True(BootedClient.RunUntil(() => replies > titled));
                BootedClient.Do("type editor/desc Edited-by-" + me);
                BootedClient.Do("click editor/save");
                BootedClient.Do("click UIProfile/closeBtn");
                Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIProfile")));
                BootedClient.Do("click btnInfo");
                Assert.True(BootedClient.RunUntil(() => Text("UIProfile/intro/editor/desc/label") == "Edited-by-" + me));
                Assert.Equal("女生", Text("editor/sex/des"));
                Assert.Equal("Brave", Text("intro/titles/0/des"));
                Assert.Equal(new[] { "1991", "3", "8", "南部", "港城" }, new[] { "year", "month", "day", "location/province/item", "location/city/item" }.Select(i => Text("editor/" + i + "/des")));
                BootedClient.Do("click UIProfile/closeBtn");
                Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIProfile")));
                BootedClient.Do("click UIRelations/closeBtn");
            }
            finally
            {
                GameMessage<ProfileInfo>.msgHandlers -= count;
            }

            OtherDoes("click UIRelations", "wait 30", "click btnApplyList", "wait 30", "type inputName " + me, "click btnSearch", "wait 30",
                      "click item0/portrait", "wait 30", "click btn_Profile", "wait 30", "show UIProfile/intro/titles", "show UIProfile/intro/card");
            Assert.True(mOther.WaitFor("desc  input \"Edited-by-" + me + "\""), mOther.Output);
            Assert.Contains("birthday  input \"1991年3月8日\"", mOther.Output);
            Assert.Contains("location  input \"南部 港城\"", mOther.Output);
            Assert.Contains("sex  label \"女\"", mOther.Output);
            Assert.Contains("des  label \"Brave\"", mOther.Output);
            OtherDoes("click UIProfile/closeBtn", "wait 10", "click btnCloseFriendsRecommend", "click UIRelations/closeBtn");
        }

        // Two roles of their own (the role in the world may be married already): the other role and a
        // third, friends, are married; the third goes to map 1102, and UIMarry's transfer (enabled by
        // the ring's transfer skill that marriage teaches) takes the other there. After a forced divorce
        // it proposes to the right hand (UIProposeSelect's second path): married at once, UIMarry shows
        // 柳表妹 with no transfer; its ring's one-click level takes the knots each level needs, and is
        // refused when too few are left.
        [Fact]
        public void TransferToTheSpouseAndTheRightHandProposal()
        {
            BootedClient.InWorld();
            string knot = null;
            using (var third = new SecondPlayer("profileedit-third"))
            {
                third.EnterWorld("profileedit37c", "Quin37");
                OtherDoes("click functions/UIRelations", "wait 30", "click btnApplyList", "wait 30", "type inputName Quin37", "click btnSearch", "wait 30",
                          "click item0/btnAdd", "wait 10", "click btnCloseFriendsRecommend", "click UIRelations/closeBtn", "wait 30");
                Assert.True(mOther.WaitFor("> click item0/btnAdd"), mOther.Output);
                foreach (string line in new[] { "wait 60", "click functions/UIRelations", "wait 30", "click btnApplyList", "wait 30", "click btnAccept", "wait 30",
                                                "click btnCloseApplyList", "wait 10", "click UIRelations/closeBtn", "click UITransmit", "wait 20", "click UITransmit/options/item_2" })
                    third.Do(line);
                Assert.True(third.WaitFor("> click UITransmit/options/item_2"), third.Output);
                OtherDoes("click functions/UIMarriage", "wait 20", "click State_0", "wait 20", "click PlayerPropose", "wait 20", "click UIPropose/select/selected", "wait 10",
                          "click select/menu/grid/Quin37", "click DoPropose");
                Assert.True(third.WaitFor("[window] UIPropose opened"), mOther.Output);
                third.Do("click AcceptPropose");
                Assert.True(third.WaitFor("> click AcceptPropose"), third.Output);
                int loads = Count("SceneLoading");
                OtherDoes("wait 30", "click UIPropose/closeBtn", "click functions/UIMarriage", "wait 20", "click State_1", "wait 20", "click UIMyRole", "wait 30", "show bagCells");
                Assert.True(mOther.WaitFor("Love Knot"), mOther.Output);
                knot = Regex.Match(mOther.Output, @"(bag_\d+)  \[button\]\n.*\n.*\n.*Love Knot").Groups[1].Value;
                OtherDoes("click " + knot, "wait 10", "click useBtn", "wait 30", "click type_1_CoupleRing", "wait 20", "show UICoupleRing/marry/married", "click TransferBtn", "wait 60");
                Assert.True(BootedClient.RunUntil(() => Count("SceneLoading") > loads), mOther.Output);
                Assert.Contains("TransferBtn", mOther.Output);
            }

            OtherDoes("click " + knot, "wait 10", "click useBtn", "wait 30",
                      "click type_1_CoupleRing", "wait 20", "click DivorceBtn", "wait 20", "click ForceDivorce", "click UIDivorce/OK", "wait 20", "click UIDivorce/Cancel",
                      "wait 10", "click functions/UIMarriage", "wait 20", "click State_0", "wait 20", "click RighHandPropose", "wait 20", "show UIPropose/desc",
                      "click DoPropose", "wait 30", "click UIPropose/closeBtn", "click UIMyRole", "wait 30", "click " + knot,
                      "wait 10", "click useBtn", "wait 30", "click quickUpgradeBtn", "wait 15", "click quickUpgradeBtn", "wait 15", "click quickUpgradeBtn", "wait 15",
                      "show UICoupleRing/ring/info/level", "show ScreenTips", "click type_1_CoupleRing", "wait 20", "show UICoupleRing/marry/married");
            Assert.True(mOther.WaitFor("與柳表妹結為夫妻"), mOther.Output);
            Assert.True(mOther.WaitFor("label \"柳表妹\""), mOther.Output);
            string after = mOther.Output.Substring(mOther.Output.LastIndexOf("與柳表妹結為夫妻"));
            Assert.Contains("des  label \"2級\"", after);
            Assert.Contains("text  label \"材料不足\"", after);
            Assert.DoesNotContain("TransferBtn", after);
            OtherDoes("click UICoupleRing/closeBtn", "wait 10", "click UIMyRole/closeBtn");
        }

        // The other role's own title page lists playerProfile.txt's preset pages: tags picked on two
        // pages stay chosen across the switch; a fifth preset and a typed title past the four are
        // refused (the tip 標籤已滿); the tags are sent (ProCmd EditInfo title) and show on reopening.
        [Fact]
        public void PresetTitlesArePickedAcrossPagesAndKept()
        {
            BootedClient.InWorld();
            OtherDoes("click UIRelations", "wait 30", "click btnInfo", "wait 30", "click editor/customEditor", "wait 10", "click ProfilePage_1", "wait 5",
                      "click default_1", "click default_3", "click ProfilePage_2", "wait 5", "click default_4", "click default_5", "click default_6",
                      "show editor/titlePage/count", "show editor/titlePage/items/default_6", "type titlePage/input Brave", "click titlePage/process", "wait 3",
                      "show ScreenTips", "click closeCustomEditor", "wait 30", "click UIProfile/closeBtn", "wait 10", "click btnInfo", "wait 30",
                      "show UIProfile/intro/titles");
            Assert.True(mOther.WaitFor("> show UIProfile/intro/titles"), mOther.Output);
            Assert.True(mOther.WaitFor("des  label \"Golf\""), mOther.Output);
            Assert.Contains("count  label \"4/4\"", mOther.Output);
            Assert.Contains("default_6  toggle False", mOther.Output);
            Assert.Contains("text  label \"標籤已滿\"", mOther.Output);
            string shown = mOther.Output.Substring(mOther.Output.LastIndexOf("> show UIProfile/intro/titles"));
            Assert.Equal(new[] { "Calm", "Bold", "Tea", "Golf" }, Regex.Matches(shown, "des  label \"(\\w+)\"").Select(m => m.Groups[1].Value));
            OtherDoes("click UIProfile/closeBtn", "wait 10", "click UIRelations/closeBtn");
        }

        // Each showing of a profile makes a holder for the role's model (AvatarMesh); closing the
        // profile lets it go, so opening the own profile twice leaves none behind.
        [Fact]
        public void ReopenedProfileLeavesNoModelHolderBehind()
        {
            BootedClient.InWorld();
            System.Func<int> holders = () => UnityEngine.Object.FindObjectsOfType<AvatarMesh>().Count(m => m.name == "AvatarMesh");
            BootedClient.Do("click functions/UIRelations");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("btnInfo") != null));
            for (int i = 0; i < 2; i++)
            {
                BootedClient.Do("click btnInfo");
                Assert.True(BootedClient.RunUntil(() => holders() > 0));
                BootedClient.Do("click UIProfile/closeBtn");
                Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIProfile")));
            }
            BootedClient.Do("click UIRelations/closeBtn");
            BootedClient.Frames(2);
            Assert.Equal(0, holders());
        }
    }
}
