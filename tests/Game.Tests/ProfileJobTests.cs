using System.Linq;
using Networking;
using Xunit;

namespace Game.Tests
{
    // Job 31 against the stand-in, with a second player in the world: another role's profile in
    // UIProfile (PlayerProfile 12 → 232, read past its size and sub-protocol as it is sent) and a rename
    // (ChangeNameInput → 190).
    public class ProfileJobTests : IClassFixture<ProfileJobTests.Other>
    {
        public sealed class Other : OtherRole
        {
            public const string Role = "Odile37";

            public Other() : base("profile", "profile37", Role) { }
        }

        public ProfileJobTests(Other other) { }

        static bool Tip(string text)
        {
            return BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == text);
        }

        // The second role's profile opens from the player menu: the recommend list's portrait opens the
        // menu (GP_QUERY_INTERACTION_INFO 90 → 249), its Profile button UIProfile, which shows the
        // profile as it arrives whole (its name and level, not on this server's flag misread); a name no
        // role has gets the code's NO_DATA tip.
        [Fact]
        public void AnotherRolesProfile()
        {
            BootedClient.InWorld();
            BootedClient.Do("click functions/UIRelations");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("btnApplyList") != null));
            BootedClient.Do("click btnApplyList");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("recommend/inputName") != null));
            BootedClient.Do("type inputName " + Other.Role);
            BootedClient.Do("click btnSearch");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("recommend/list/grid/item0/name")?.GetComponent<UILabel>().text == Other.Role));
            BootedClient.Do("click item0/portrait");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("Interact/btns/btn_Profile") != null));
            Assert.Equal(Other.Role, BootedClient.Find("Interact/target/name").GetComponent<UILabel>().text);
            BootedClient.Do("click btn_Profile");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIProfile/intro/name")?.GetComponent<UILabel>().text == Other.Role + "  1級"));
            Assert.False(Tip("該玩家不線上"));
            BootedClient.Do("click UIProfile/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIProfile")));
            BootedClient.Do("click btnCloseFriendsRecommend");
            BootedClient.Do("click UIRelations/closeBtn");
            ProtocolFuns.PlayerProfile("Nobody37");
            Assert.True(BootedClient.RunUntil(() => Tip(StringsMgr.GetString("PlayerProfile_NotOnLine"))));
        }

        // UIMyRole opens on its info tab; its rename button opens UIRename: a name another role
        // has is refused with the code's tip, a free one renames the role and the tab shows it.
        [Fact]
        public void Rename()
        {
            BootedClient.InWorld();
            string before = Player.me.GetNpc().name;
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIMyRole/info/mNameLabelItem/mNameLabel")?.GetComponent<UILabel>().text == before));
            foreach (string name in new[] { Other.Role, before + "R", before })
            {
                BootedClient.Do("click changeName");
                Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIRename")));
                BootedClient.Do("type nameInput " + name);
                BootedClient.Do("click okBtn");
                if (name == Other.Role)
                    Assert.True(BootedClient.RunUntil(() => Tip(StringsMgr.GetString("G_STR_PLAYERNAME_EXIST"))));
                else
                    Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIMyRole/info/mNameLabelItem/mNameLabel").GetComponent<UILabel>().text == name));
                Assert.Equal(name == Other.Role ? before : name, Player.me.GetNpc().name);
            }
            BootedClient.Do("click UIMyRole/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIMyRole")));
        }
    }
}
