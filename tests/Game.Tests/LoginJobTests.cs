using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Game.Tests
{
    // Log in and choose the server, through UILogin as a player does it, against the game server
    // stand-in: an empty account is refused by the client itself; a typed one reaches the server
    // list, and entering the chosen server brings the account's roles (ChooseRoleState).
    [TestCaseOrderer("Game.Tests.ByName", "Game.Tests")]
    public class LoginJobTests
    {
        [Fact]
        public void AccountLogsInAndReachesTheRoleScreen()
        {
            BootedClient.StartServer();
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

        // A new account picks class 2 on the role screen once the entrance animation of the default
        // class has ended, names the role and creates it: the server makes it and it enters the world.
        // Run alone, it signs in an account of its own; after the test above, it goes on from the role
        // screen that test reached (its account has no role either).
        [Fact]
        public void NewRoleIsCreatedAndEntersTheWorld()
        {
            BootedClient.StartServer();
            BootedClient.Boot();
            if (StateManager.Instance.CurrentStateName != "ChooseRoleState")
            {
                BootedClient.RunUntil(() => false, 8);
                BootedClient.Do("type inputAccount maker");
                BootedClient.Do("type inputPwd secret");
                BootedClient.Do("click btnLogin");
                Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIUpdateNotice"), 10));
                BootedClient.Do("click btnConfirm");
                Assert.True(BootedClient.RunUntil(() => ServerLstMgr.Instance.mCurServerInfo != null, 10));
                BootedClient.Do("click btnEnterGame");
            }
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIChooseRoleEx") && GameObject.Find("new_2") != null, 15));

            BootedClient.Do("click new_2");
            BootedClient.RunUntil(() => false, 5);
            BootedClient.Do("type nameInput Hero3");
            BootedClient.Do("click create");

            Assert.True(BootedClient.RunUntil(() => StateManager.Instance.CurrentStateName == "InGameState", 15));
            Assert.Equal("Hero3", Player.me.GetNpc().name);
        }
    }

    // The log-in jobs go on from one another's screens: they run in the order of their names.
    public class ByName : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.Name);
        }
    }
}
