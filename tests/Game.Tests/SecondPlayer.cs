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

        /// <summary>A line to the player; a tap or typing first waits until its object is shown, since what
        /// the stand-in brings may come late on a busy machine.</summary>
        public void Do(string line)
        {
            string[] parts = line.Split(' ', 3);
            if (parts.Length > 1 && (parts[0] == "click" || parts[0] == "type")) Shown(parts[1]);
            Send(line);
        }

        void Send(string line)
        {
            mProcess.StandardInput.WriteLine(line);
            mProcess.StandardInput.Flush();
        }

        // The player's `show` of the path, again until the line after its echo is the object's own
        // (and not "not found"), within Patience.
        bool Shown(string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1).Split('#')[0];
            var clock = Stopwatch.StartNew();
            do
            {
                int from;
                lock (mOutput) from = mOutput.Count;
                Send("show " + path);
                string answer = null;
                BootedClient.RunUntil(() =>
                {
                    lock (mOutput)
                    {
                        int echo = mOutput.FindIndex(from, l => l == "> show " + path);
                        if (echo >= 0 && echo + 1 < mOutput.Count) answer = mOutput[echo + 1];
                    }
                    return answer != null || mProcess.HasExited;
                });
                if (answer != null && answer.StartsWith(name)) return true;
            } while (clock.Elapsed.TotalSeconds < BootedClient.Patience && !mProcess.HasExited);
            return false;
        }

        /// <summary>True once a printed line holds the text, within the seconds given.</summary>
        public bool WaitFor(string text, double seconds)
        {
            return BootedClient.RunUntil(() => { lock (mOutput) return mOutput.Exists(l => l.Contains(text)); }, seconds);
        }

        public string Output { get { lock (mOutput) return string.Join("\n", mOutput); } }

        /// <summary>True once a printed line holds the text, within Patience.</summary>
        public bool WaitFor(string text) { return WaitFor(text, BootedClient.Patience); }

        /// <summary>True once the player's `show` of the path prints the text; shown again until then, within Patience.</summary>
        public bool Shows(string path, string text)
        {
            var clock = Stopwatch.StartNew();
            do
            {
                Send("show " + path);
                if (WaitFor(text, 1)) return true;
            } while (clock.Elapsed.TotalSeconds < BootedClient.Patience);
            return false;
        }

        /// <summary>Signs in with a new account, creates a role of that name and enters the world. A step that
        /// waits for the stand-in waits for what it brings; the `wait` lines are the client's own frames.</summary>
        public void EnterWorld(string account, string role)
        {
            Step("[window] UILogin opened");
            foreach (string line in new[] { "type inputAccount " + account, "type inputPwd secret", "click btnLogin" })
                Do(line);
            Step("[window] UIUpdateNotice opened");
            Do("click btnConfirm");
            Step("/serverlist/");
            foreach (string line in new[] { "click btnSelectServer", "click serverGroupId_1", "click server_01", "click btnEnterGame" })
                Do(line);
            Step("[window] UIChooseRoleEx opened");
            foreach (string line in new[] { "wait 150", "click new_2", "wait 150", "type nameInput " + role, "click create" })
                Do(line);
            Step("[state] InGameState");
            Step("SceneLoading:ChangeLoadingBg");   // the map loaded: the loading screen hidden
        }

        /// <summary>The role raised to the chat channels' first speaking level (49, ChatManager) on the stand-in's
        /// console; the tips of the systems it opens close the windows open then.</summary>
        public void AtSpeakingLevel(string role)
        {
            if (!BootedClient.Server("level " + role + " 49") || !WaitFor("UISystemOpentips opened"))
                throw new Exception("second player: not raised to 49\n" + Output);
        }

        int mSteps;

        // Waits for a line printed after the last step's.
        void Step(string printed)
        {
            int at = -1;
            if (!BootedClient.RunUntil(() => { lock (mOutput) return (at = mOutput.FindIndex(mSteps, l => l.Contains(printed))) >= 0; }))
                throw new Exception("second player: never printed " + printed + "\n" + Output);
            mSteps = at + 1;
        }

        public void Dispose()
        {
            try { Do("quit"); if (!mProcess.WaitForExit(5000)) mProcess.Kill(); } catch (Exception) { }
            mProcess.Dispose();
        }
    }
}
