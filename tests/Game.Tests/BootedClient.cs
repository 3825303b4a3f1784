using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace Game.Tests
{
    // The client as the player program starts it: its boot scene, built once for the test run, then
    // frames run and a player's lines (click, type) given through the player's own command reader.
    static class BootedClient
    {
        public const string Host = "127.0.0.1:18480";
        static readonly Type player = Assembly.Load("UnityPlayer").GetType("Program");
        public static readonly List<string> States = new List<string>();
        public static bool LoginOpened;
        static bool booted;

        public static void Boot()
        {
            if (booted) return;
            booted = true;
            player.GetMethod("BuildBootScene", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { Host });
            LoginOpened = RunUntil(() => IsOpen("UILogin"), 30);
        }

        // The game server stand-in, started once for the run on the ports Host names.
        public static void StartServer()
        {
            if (serverStarted) return;
            serverStarted = true;
            var server = Assembly.Load("GameServer").GetType("Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            new Thread(() => server.Invoke(null, new object[] { new[] { "--http", "18480", "--gateway", "18481", "--game", "18482" } })) { IsBackground = true }.Start();
        }
        static bool serverStarted;

        public static bool IsOpen(string window)
        {
            return UIManager.Instance != null && UIManager.Instance.getOpenedUiNameList().Contains(window);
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
