using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace Game.Tests
{
    // The client as the player program starts it: its boot scene, built once for the test run, then
    // frames run and a player's lines (click, type) given through the player's own command reader.
    static class BootedClient
    {
        // The stand-in's ports start at TEST_PORT_BASE (default 18480): http, gateway, game.
        public static readonly int PortBase = int.Parse(Environment.GetEnvironmentVariable("TEST_PORT_BASE") ?? "18480");
        public static readonly string Host = "127.0.0.1:" + PortBase;
        static readonly Type player = Assembly.Load("UnityPlayer").GetType("Program");

        // The run's own persistent folder (PlayerPrefs and the like), empty at its start.
        static BootedClient()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT", FreshFolder("persistent"));
        }

        public static string FreshFolder(string name)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, name);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            return folder;
        }
        public static readonly List<string> States = new List<string>();
        public static bool LoginOpened;
        static bool booted;

        public static void Boot()
        {
            if (booted) return;
            booted = true;
            player.GetMethod("BuildBootScene", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { Host });
            LoginOpened = RunUntil(() => IsOpen("UILogin"));
        }

        // The game server stand-in, started once for the run on the ports Host names.
        public static void StartServer()
        {
            if (serverStarted) return;
            serverStarted = true;
            var server = Assembly.Load("GameServer").GetType("Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            new Thread(() => server.Invoke(null, new object[] { new[] { "--http", PortBase.ToString(), "--gateway", (PortBase + 1).ToString(), "--game", (PortBase + 2).ToString() } })) { IsBackground = true }.Start();
        }
        static bool serverStarted;

        public static bool IsOpen(string window)
        {
            return UIManager.Instance != null && UIManager.Instance.getOpenedUiNameList().Contains(window);
        }

        /// <summary>How long, in seconds, a wait for what the client, the stand-in or a second player does
        /// may take at most: a wait ends as soon as its condition holds, so the figure is generous, for a
        /// busy machine.</summary>
        public const double Patience = 90;

        /// <summary>Runs frames until the condition holds, or Patience has passed.</summary>
        public static bool RunUntil(Func<bool> done) { return RunUntil(done, Patience); }

        /// <summary>Lets that many frames pass (the player's `wait`): the client's own work over game time,
        /// the same on a busy machine.</summary>
        public static void Frames(int count)
        {
            int frames = 0;
            RunUntil(() => ++frames >= count, double.MaxValue);
        }

        public static bool RunUntil(Func<bool> done, double seconds)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                EngineLoop.Tick(1f / 30f);
                Thread.Sleep(5);
                string state = StateManager.Instance.CurrentStateName;
                if (state != "" && (States.Count == 0 || States[States.Count - 1] != state)) States.Add(state);
                if (done()) return true;
            }
            return false;
        }

        /// <summary>
        /// The client in the world with a role: as it is when a test before left it there, else booted,
        /// signed in with a new account and a new role of that name.
        /// </summary>
        public static void InWorld(string account = "player", string role = "Hero")
        {
            StartServer();
            Boot();
            if (StateManager.Instance.CurrentStateName == "InGameState") return;
            // A later entry makes a new account and role, so that the role screen offers to create one.
            if (++entries > 1) { account += entries; role += entries; }
            if (StateManager.Instance.CurrentStateName == "LoginState")
                SignIn(account);
            Expect(() => IsOpen("UIChooseRoleEx") && GameObject.Find("new_2") != null && RoleShown(), "role screen");
            Do("click new_2");
            Expect(Entrance, "the class's entrance");
            Do("type nameInput " + role);
            Do("click create");
            Expect(() => StateManager.Instance.CurrentStateName == "InGameState" && !SceneLoading.Instance.rootObject.activeSelf, "the world");
            Frames(30);
        }

        static int entries;

        /// <summary>The role screen takes taps: a role or class chosen (its first choice made) and no class's entrance animation playing.</summary>
        public static bool RoleShown()
        {
            object screen = UIManager.Instance.GetUIByName("UIChooseRoleEx");
            return screen != null && (bool)Private(screen, "_mRoleAnimationOver") && (int)Private(screen, "_mCurSelectJob") > 0;
        }

        /// <summary>After a tap on a class: its entrance has played (150 frames, as the walk-through waits) and the screen takes taps again.</summary>
        public static bool Entrance()
        {
            Frames(150);
            return RunUntil(RoleShown);
        }

        static object Private(object on, string field)
        {
            return on.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(on);
        }

        /// <summary>From the world: log out with the settings window and enter again with the same role.</summary>
        public static void EnterAgain()
        {
            LogOut();
            Do("click btnEnterGame");
            Expect(() => IsOpen("UIChooseRoleEx") && GameObject.Find("enter") != null && RoleShown(), "role screen");
            Do("click enter");
            Expect(() => StateManager.Instance.CurrentStateName == "InGameState" && !SceneLoading.Instance.rootObject.activeSelf, "the world");
            Frames(30);
        }

        /// <summary>A line typed on the stand-in's console (it runs in this process).</summary>
        public static bool Server(string line)
        {
            return (bool)Assembly.Load("GameServer").GetType("Program").GetMethod("Command", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { line });
        }

        /// <summary>The transmit window's first place: the role back on the start map (1101).</summary>
        public static void BackToTheStartMap()
        {
            Do("click UITransmit");
            Xunit.Assert.True(RunUntil(() => Find("UITransmit/options/item_1") != null));
            Do("click UITransmit/options/item_1");
            Xunit.Assert.True(RunUntil(() => LevelManager.currentMapId == 1101 && !LevelManager.playerNewWorld));
            if (IsOpen("UITransmit")) Do("click UITransmit/btnClose");
        }

        /// <summary>From the world: log out with the settings window, to the login screen.</summary>
        public static void LogOut()
        {
            Do("click UISetting");
            Expect(() => IsOpen("UISetting"), "settings");
            Do("click accountBtn");
            Do("click changeSeverBtn");
            Do("click okBtn");
            Expect(() => IsOpen("UILogin") && Find("btnEnterGame") != null, "login screen");
        }

        /// <summary>From the login screen: enter with a new role of a class that the account has no role of yet.</summary>
        public static void EnterWithNewRole(string role)
        {
            Do("click btnEnterGame");
            string slot = null;
            Expect(() => IsOpen("UIChooseRoleEx")
                && (slot = Array.Find(new[] { "new_1", "new_2", "new_3", "new_4", "new_5" }, n => GameObject.Find(n) != null)) != null && RoleShown(), "role screen");
            Do("click " + slot);
            Expect(Entrance, "the class's entrance");
            Do("type nameInput " + role);
            Do("click create");
            Expect(() => StateManager.Instance.CurrentStateName == "InGameState" && !SceneLoading.Instance.rootObject.activeSelf, "the world");
            Frames(30);
        }

        /// <summary>From the world: the activity list, the activity's row, its go button (its window opens or its map is entered).</summary>
        public static void GoToActivity(int id)
        {
            Do("click functions/UIActivity");
            Expect(() => IsOpen("UIActivity") && Find("list/grid/actInfo_" + id) != null, "the activity " + id);
            Do("click list/grid/actInfo_" + id);
            Do("click info/detail/go");
        }

        /// <summary>The shared role's Small Potions (the tokens and costs of several jobs, used up by
        /// earlier tests) made up to that many, bought in the mall as a player buys them.</summary>
        public static void HavePotions(int count)
        {
            ItemIndex potion = ItemIndex.CreateNew(17, 1, 1, 1);
            int have = ItemManager.instance.GetItemNumInBag(potion);
            if (have >= count) return;
            Do("click functions/UIIBShop");
            Expect(() => IsOpen("UIIBShop") && Find("UIIBShop/wares/grid/page0/ware_0/price") != null, "the mall");
            Do("click ware_0");
            for (int i = have + 1; i < count; i++)
                Do("click buy/count/plus");
            Do("click buyBtn");
            Expect(() => ItemManager.instance.GetItemNumInBag(potion) >= count, "the potions bought");
            Do("click UIIBShop/closeBtn");
            Expect(() => !IsOpen("UIIBShop"), "the mall closed");
        }

        /// <summary>From the login screen: account, notice, the server from its group in the list, enter.</summary>
        public static void SignIn(string account)
        {
            Expect(() => Find("inputAccount") != null, "the login panel");
            Do("type inputAccount " + account);
            Do("type inputPwd secret");
            Do("click btnLogin");
            Expect(() => IsOpen("UIUpdateNotice"), "notice");
            Do("click btnConfirm");
            Expect(() => Find("btnSelectServer") != null, "server choice");
            Do("click btnSelectServer");
            Expect(() => Find("serverGroupId_1") != null, "server group");
            Do("click serverGroupId_1");
            Expect(() => Find("server_01") != null, "server row");
            Do("click server_01");
            Expect(() => Find("btnEnterGame") != null, "enter button");
            Do("click btnEnterGame");
            Expect(() => StateManager.Instance.CurrentStateName == "ChooseRoleState", "role screen");
        }

        static void Expect(Func<bool> done, string what)
        {
            if (!RunUntil(done)) throw new Exception("never reached: " + what);
        }

        public static GameObject Find(string path)
        {
            return (GameObject)player.GetMethod("Find", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { path });
        }

        public static void Do(string line)
        {
            player.GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { line, 0 });
        }
    }
}
