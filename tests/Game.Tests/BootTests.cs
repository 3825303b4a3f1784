using Xunit;

// The program has one engine loop, one Lua state and one main player: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // The start: the boot scene as the player program builds it, run frame by frame through the
    // states to the login screen.
    public class BootTests
    {
        [Fact]
        public void BootReachesLoginStateAndOpensUILogin()
        {
            BootedClient.Boot();

            Assert.Equal(new[] { "UpdateState", "LoadCfgState", "LoadNtModulState", "LoginState" }, BootedClient.States.GetRange(0, 4).ToArray());
            Assert.True(BootedClient.LoginOpened);
        }
    }
}
