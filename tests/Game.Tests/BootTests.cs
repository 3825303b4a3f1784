using Xunit;

// The program has one engine loop, one Lua state and one main player: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
// The boot and the log-in jobs come first; the jobs in the world go on from where they leave the client.
[assembly: TestCollectionOrderer("Game.Tests.LoginFirst", "Game.Tests")]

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
