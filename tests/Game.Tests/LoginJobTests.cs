using System.Reflection;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    // Log in and choose the server, through UILogin as a player does it, against the game server
    // stand-in: an empty account is refused by the client itself; a typed one reaches the server
    // list, and entering the chosen server brings the account's roles (ChooseRoleState).
    public class LoginJobTests
    {
        [Fact]
        public void AccountLogsInAndReachesTheRoleScreen()
        {
            var server = Assembly.Load("GameServer").GetType("Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            new Thread(() => server.Invoke(null, new object[] { new[] { "--http", "18480", "--gateway", "18481", "--game", "18482" } })) { IsBackground = true }.Start();
            BootedClient.Boot();
            BootedClient.RunUntil(() => false, 8);

            BootedClient.Find("inputAccount").GetComponent<UIInput>().value = "";
            BootedClient.Do("click btnLogin");
            BootedClient.RunUntil(() => false, 1);
            Assert.False(BootedClient.IsOpen("UIUpdateNotice"));

            BootedClient.Do("type inputAccount tester");
            BootedClient.Do("type inputPwd secret");
            BootedClient.Do("click btnLogin");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIUpdateNotice"), 10));
            BootedClient.Do("click btnConfirm");
            Assert.True(BootedClient.RunUntil(() => ServerLstMgr.Instance.mCurServerInfo != null, 10));
            BootedClient.Do("click btnEnterGame");

            Assert.True(BootedClient.RunUntil(() => StateManager.Instance.CurrentStateName == "ChooseRoleState", 15));
        }
    }
}
