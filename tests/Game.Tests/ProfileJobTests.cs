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

        // A free name renames the role; a name another role has is refused with the code's tip.
        [Fact]
        public void Rename()
        {
            BootedClient.InWorld();
            string before = Player.me.GetNpc().name;
            RemoteProcedureCall.CallServerScript("ChangeNameInput", Other.Role);
            Assert.True(BootedClient.RunUntil(() => Tip(StringsMgr.GetString("G_STR_PLAYERNAME_EXIST")), 5));
            Assert.Equal(before, Player.me.GetNpc().name);
            RemoteProcedureCall.CallServerScript("ChangeNameInput", before + "R");
            Assert.True(BootedClient.RunUntil(() => Player.me.GetNpc().name == before + "R", 5));
            RemoteProcedureCall.CallServerScript("ChangeNameInput", before);
            Assert.True(BootedClient.RunUntil(() => Player.me.GetNpc().name == before, 5));
        }
    }
}
