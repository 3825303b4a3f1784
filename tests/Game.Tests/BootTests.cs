using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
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
            var player = Assembly.Load("UnityPlayer").GetType("Program");
            player.GetMethod("BuildBootScene", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { "127.0.0.1:1" });

            var seen = new List<string>();
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < 30)
            {
                EngineLoop.Tick(1f / 30f);
                System.Threading.Thread.Sleep(5);
                string state = StateManager.Instance.CurrentStateName;
                if (seen.Count == 0 || seen[seen.Count - 1] != state) seen.Add(state);
                if (UIManager.Instance != null && UIManager.Instance.getOpenedUiNameList().Contains("UILogin")) break;
            }

            Assert.Equal(new[] { "UpdateState", "LoadCfgState", "LoadNtModulState", "LoginState" }, seen.FindAll(s => s != "").ToArray());
            Assert.Contains("UILogin", UIManager.Instance.getOpenedUiNameList());
        }
    }
}
