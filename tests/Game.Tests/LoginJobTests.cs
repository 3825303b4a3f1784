using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Game.Tests
{
    // The log-in jobs, through the windows as a player does them, against the game server stand-in:
    // log in and choose the server, create a role that enters the world, log out from the world,
    // and choose that role again. Each job goes on from the screen the one before it reached; run
    // alone, it first gets there with the same steps.
    [TestCaseOrderer("Game.Tests.ByName", "Game.Tests")]
    public class LoginJobTests
    {
        // An empty account is refused by the client itself, with its tip; a typed one reaches the server list,
        // the server is chosen from it, and entering it brings the account's roles.
        [Fact]
        public void AccountLogsInAndReachesTheRoleScreen()
        {
            Start();
            BootedClient.Find("inputAccount").GetComponent<UIInput>().value = "";
            BootedClient.Do("click btnLogin");
            BootedClient.Frames(30);
            Assert.False(BootedClient.IsOpen("UIUpdateNotice"));
            Assert.Contains(BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>(), l => l.text == "請輸入帳號");

            SignIn("tester");
            Assert.Equal("ChooseRoleState", StateManager.Instance.CurrentStateName);
        }

        // A new account picks class 2 once the entrance animation of the default class has ended,
        // names the role and creates it: the server makes it, it enters the world, and the main
        // screen shows its name and level.
        [Fact]
        public void NewRoleIsCreatedAndEntersTheWorld()
        {
            if (Start()) SignIn("maker");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIChooseRoleEx") && GameObject.Find("new_2") != null && BootedClient.RoleShown()));

            BootedClient.Do("click new_2");
            BootedClient.Entrance();
            BootedClient.Do("type nameInput Hero3");
            BootedClient.Do("click create");

            Assert.True(BootedClient.RunUntil(() => StateManager.Instance.CurrentStateName == "InGameState"));
            Assert.Equal("Hero3", Player.me.GetNpc().name);
            Assert.Equal(1, Player.me.GetLevel());
            BootedClient.Frames(30);
            Assert.Equal("Hero3", BootedClient.Find("head/name").GetComponent<UILabel>().text);
            Assert.Equal("1", BootedClient.Find("head/level").GetComponent<UILabel>().text);
        }

        // From the world: the settings window, its account page, back to log-in, and OK on the box.
        [Fact]
        public void PlayerLogsOutToTheLoginScreen()
        {
            if (StateManager.Instance == null || StateManager.Instance.CurrentStateName != "InGameState") NewRoleIsCreatedAndEntersTheWorld();
            BootedClient.Do("click UISetting");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UISetting")));
            BootedClient.Do("click accountBtn");
            BootedClient.Do("click changeSeverBtn");
            BootedClient.Do("click okBtn");

            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UILogin") && BootedClient.Find("btnEnterGame") != null));
            Assert.Equal("LoginState", StateManager.Instance.CurrentStateName);
        }

        // The role made before is in the account's list; entering with it reaches the world.
        [Fact]
        public void RoleIsChosenAndEntersTheWorld()
        {
            if (StateManager.Instance == null || StateManager.Instance.CurrentStateName != "LoginState") PlayerLogsOutToTheLoginScreen();
            BootedClient.Do("click btnEnterGame");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIChooseRoleEx") && GameObject.Find("enter") != null && BootedClient.RoleShown()));
            BootedClient.Do("click enter");

            Assert.True(BootedClient.RunUntil(() => StateManager.Instance.CurrentStateName == "InGameState"));
            Assert.Equal("Hero3", Player.me.GetNpc().name);
        }

        // Boots the client against the stand-in; true when it is on the login screen.
        static bool Start()
        {
            BootedClient.StartServer();
            BootedClient.Boot();
            return StateManager.Instance.CurrentStateName == "LoginState" && BootedClient.RunUntil(() => BootedClient.Find("inputAccount") != null);
        }

        static void SignIn(string account) { BootedClient.SignIn(account); }
    }

    // The log-in jobs go on from one another's screens: they run in the order of their names.
    public class ByName : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.Name);
        }
    }

    public class LoginFirst : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            // ChatTests sets a main player of its own in place of the client's, so it comes last; before it,
            // the jobs that raise roles to the channels' level or go on with a new role of the account, and
            // last of them the level-up, which needs a role below level 10.
            return testCollections.OrderBy(c => c.DisplayName.Contains("BootTests") ? 0 : c.DisplayName.Contains("LoginJobTests") ? 1 : c.DisplayName.EndsWith(".ChatTests") ? 4
                : Array.Exists(new[] { ".ChatJobTests", ".FriendTeamChatJobTests", ".LogoutWorldMapJobTests", ".WorldLevelUpJobTests" }, c.DisplayName.EndsWith) ? 3 : 2).ThenBy(c => c.DisplayName);
        }
    }
}
