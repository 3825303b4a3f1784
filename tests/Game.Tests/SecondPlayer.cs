using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Game.Tests
{
    // A second player for the jobs between two roles: the player program in a process of its own,
    // against the same stand-in, with its own persistent folder; lines go to its input and what it
    // prints is kept.
    /// <summary>A test class's fixture: a second player in the world with an account and role of its own.</summary>
    public abstract class OtherRole : IDisposable
    {
        internal readonly SecondPlayer Player;

        protected OtherRole(string folder, string account, string role)
        {
            BootedClient.InWorld();
            Player = new SecondPlayer(folder);
            Player.EnterWorld(account, role);
        }

        public void Dispose() { Player.Dispose(); }
    }

    sealed class SecondPlayer : IDisposable
    {
        readonly Process mProcess;
        readonly List<string> mOutput = new List<string>();

        public SecondPlayer(string name)
        {
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "UnityPlayer.dll") + "\" --host " + BootedClient.Host)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.Environment["UNITY_PERSISTENT"] = BootedClient.FreshFolder("persistent-" + name);
            mProcess = Process.Start(start);
            mProcess.OutputDataReceived += (s, e) => { if (e.Data != null) lock (mOutput) mOutput.Add(e.Data); };
            mProcess.BeginOutputReadLine();
        }

        public void Do(string line)
        {
            mProcess.StandardInput.WriteLine(line);
            mProcess.StandardInput.Flush();
        }

        /// <summary>True once a printed line holds the text, within the seconds given.</summary>
        public bool WaitFor(string text, double seconds)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                lock (mOutput)
                    if (mOutput.Exists(l => l.Contains(text))) return true;
                BootedClient.RunUntil(() => false, 0.1);
            }
            return false;
        }

        public string Output { get { lock (mOutput) return string.Join("\n", mOutput); } }

        /// <summary>Signs in with a new account, creates a role of that name and enters the world.</summary>
        public void EnterWorld(string account, string role)
        {
            if (!WaitFor("[window] UILogin opened", 60)) throw new Exception("second player: no login screen\n" + Output);
            foreach (string line in new[] { "wait 240", "type inputAccount " + account, "type inputPwd secret", "click btnLogin", "wait 60", "click btnConfirm", "wait 60",
                                             "click btnSelectServer", "wait 10", "click serverGroupId_1", "wait 10", "click server_01", "wait 10", "click btnEnterGame", "wait 150",
                                             "click new_2", "wait 150", "type nameInput " + role, "click create" })
                Do(line);
            if (!WaitFor("[state] InGameState", 60)) throw new Exception("second player: not in the world\n" + Output);
        }

        public void Dispose()
        {
            try { Do("quit"); if (!mProcess.WaitForExit(5000)) mProcess.Kill(); } catch (Exception) { }
            mProcess.Dispose();
        }
    }
}
