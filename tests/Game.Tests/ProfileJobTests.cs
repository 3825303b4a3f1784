using System;
using System.Linq;
using Networking;
using Xunit;

namespace Game.Tests
{
    // Job 31 against the stand-in, with a second player in the world: another role's profile
    // (PlayerProfile 12 → 232, read past its size and sub-protocol as it is sent) and a rename
    // (ChangeNameInput → 190).
    public class ProfileJobTests : IClassFixture<ProfileJobTests.Other>
    {
        public sealed class Other : IDisposable
        {
            public const string Role = "Odile37";
            internal readonly SecondPlayer Player;

            public Other()
            {
                BootedClient.InWorld();
                Player = new SecondPlayer("profile");
                Player.EnterWorld("profile37", Role);
            }

            public void Dispose() { Player.Dispose(); }
        }

        public ProfileJobTests(Other other) { }

        static bool Tip(string text)
        {
            return BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == text);
        }

        // The profile of the second role arrives whole (its name and level, not on this server's
        // flag misread); a name no role has gets the code's NO_DATA tip.
        [Fact]
        public void AnotherRolesProfile()
        {
            BootedClient.InWorld();
            ProfileInfo got = null;
            GameMessage<ProfileInfo>.OnGameMessageHandler handler = info => got = info;
            GameMessage<ProfileInfo>.msgHandlers += handler;
            try
            {
                ProtocolFuns.PlayerProfile(Other.Role);
                Assert.True(BootedClient.RunUntil(() => got != null, 5));
                Assert.Equal(Other.Role, got.szPlayerName);
                Assert.Equal(1, got.bOnthisServer);
                Assert.Equal(1, got.baseData.level);
            }
            finally
            {
                GameMessage<ProfileInfo>.msgHandlers -= handler;
            }
            ProtocolFuns.PlayerProfile("Nobody37");
            Assert.True(BootedClient.RunUntil(() => Tip(StringsMgr.GetString("PlayerProfile_NotOnLine")), 5));
        }

        // UIMyRole opens on its info tab; its rename button opens UIRename: a name another role
        // has is refused with the code's tip, a free one renames the role and the tab shows it.
        [Fact]
        public void Rename()
        {
            BootedClient.InWorld();
            string before = Player.me.GetNpc().name;
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIMyRole/info/mNameLabelItem/mNameLabel") != null, 10));
            Assert.Equal(before, BootedClient.Find("UIMyRole/info/mNameLabelItem/mNameLabel").GetComponent<UILabel>().text);
            foreach (string name in new[] { Other.Role, before + "R", before })
            {
                BootedClient.Do("click changeName");
                Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIRename"), 5));
                BootedClient.Do("type nameInput " + name);
                BootedClient.Do("click okBtn");
                if (name == Other.Role)
                    Assert.True(BootedClient.RunUntil(() => Tip(StringsMgr.GetString("G_STR_PLAYERNAME_EXIST")), 5));
                else
                    Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIMyRole/info/mNameLabelItem/mNameLabel").GetComponent<UILabel>().text == name, 5));
                Assert.Equal(name == Other.Role ? before : name, Player.me.GetNpc().name);
            }
            BootedClient.Do("click UIMyRole/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIMyRole"), 5));
        }
    }
}
