using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Networking;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Script calls both ways. A server script call (s2c_scriptcall 211), packed as the game
    // server stand-in packs it, goes through the client's protocol dispatch to the scripts'
    // OnServerCall, which calls the C# receiver it names with its values; a window's
    // CallServerScript reaches the stand-in, which decodes its name and values.
    public class ScriptCallJobTests
    {
        // An unknown name is logged and the calls after it in the same buffer still run; a table
        // value reaches ClientProxy as a Lua table; a manager's method is called on its instance;
        // strings reach TaskProxy, whose box shows them.
        [Fact]
        public void ServerScriptCallsReachTheirReceivers()
        {
            BootedClient.InWorld("scripter", "Scribe");
            var logged = new List<string>();
            Application.LogCallback log = (text, stack, type) => logged.Add(text);
            int award = 0;
            Callback<int> onAward = a => award = a;
            Application.logMessageReceived += log;
            Messenger<int>.AddListener("Key_MsgNotifyUIWealItem", onAward);
            try
            {
                Feed(ServerCall("NoSuch.Receiver", 3),
                     ServerCall("ClientProxy.S2cWelfareItemNotify", new Dictionary<string, object> { { "msgtype", "randaward" }, { "nAwardId", 5 } }),
                     ServerCall("XuanWuTaiMgr.Instance.S2CNoticeOneInfo", 0, "Tower"),
                     ServerCall("TaskProxy.MsgBoxAcceptDailyTask", "Daily", "Take the task?", "Take", "Later"));
            }
            finally
            {
                Application.logMessageReceived -= log;
                Messenger<int>.RemoveListener("Key_MsgNotifyUIWealItem", onAward);
            }

            Assert.Contains("OnServerCall: no function NoSuch.Receiver", logged);
            Assert.Equal(5, award);
            Assert.Equal("Tower", XuanWuTaiMgr.Instance.CurNoticeInfo.Title);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("MsgBox/box/title") != null));
            Assert.Equal("Daily", BootedClient.Find("MsgBox/box/title").GetComponent<UILabel>().text);
            Assert.Contains("Take the task?", BootedClient.Find("MsgBox/box/content").GetComponent<UILabel>().text);
            BootedClient.Do("click cancelBtn");
            BootedClient.RunUntil(() => BootedClient.Find("MsgBox/box/title") == null);
        }

        // The box's OK sends DailyTaskCmd("AcceptFenjin"); values of each kind the client packs
        // (a UTF-8 string counted in bytes, nil kept in its place) reach the stand-in in order.
        [Fact]
        public void WindowScriptCallReachesTheServerDecoded()
        {
            BootedClient.InWorld("scripter", "Scribe");
            TextWriter console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(printed));
            try
            {
                Feed(ServerCall("TaskProxy.MsgBoxAcceptDailyTask", "Daily", "Take the task?", "Take", "Later"));
                BootedClient.RunUntil(() => BootedClient.Find("okBtn") != null);
                BootedClient.Do("click okBtn");
                RemoteProcedureCall.CallServerScript("ValuesCmd", 7, "長劍", true, null, (byte)2, (short)-3, 1.5f, 0.25, "");
                Assert.True(BootedClient.RunUntil(() => printed.ToString().Contains("ValuesCmd(")));
            }
            finally
            {
                Console.SetOut(console);
            }
            const string from = " from '";
            Assert.Contains("[game] script DailyTaskCmd(\"AcceptFenjin\")" + from, printed.ToString());
            Assert.Contains("[game] script ValuesCmd(7, \"長劍\", True, nil, 2, -3, 1.5, 0.25, \"\")" + from, printed.ToString());
        }

        // The stand-in's packet of a server script call (id, size, packed call).
        static byte[] ServerCall(string function, params object[] values)
        {
            object packet = Assembly.Load("GameServer").GetType("Game").GetMethod("ScriptCallPacket", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { function, values });
            return (byte[])packet.GetType().GetMethod("ToArray").Invoke(packet, null);
        }

        // The packets in one buffer, as the game connection hands them to the protocol dispatch.
        static void Feed(params byte[][] packets)
        {
            var buffer = new List<byte>();
            foreach (byte[] p in packets) buffer.AddRange(p);
            KgNetAgent.Instance.GameServerProtocolHandler.HandleProtocol(buffer.ToArray(), (ushort)buffer.Count);
        }
    }
}
