using Networking;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Beyond log-out: the stand-in drops the role's live connection and the client wins it back
    // as its code does; from the login screen the player switches to the list's second server and
    // makes a role there. Each test ends in the world on the first server.
    public class ReconnectJobTests
    {
        // The connect tips show the client's "connecting" text while it reconnects, and the role is
        // back in the world. It enters afresh first, so that the player is the role the server synced.
        [Fact]
        public void DroppedConnectionIsWonBackWithTheSameRole()
        {
            BootedClient.InWorld();
            EnterServer("server_01");
            EnterRole();
            string role = Player.me.GetNpc().name;
            Assert.True(BootedClient.Server("drop " + role));

            Assert.True(BootedClient.RunUntil(() => GameClient.Instance.bReconnect));
            GameObject tip = BootedClient.Find("ConnectTips/tip");
            Assert.True(tip.activeSelf);
            Assert.Equal(StringsMgr.GetString("G_RECONNETMSG_3"), tip.GetComponentInChildren<UILabel>().text);

            Assert.True(BootedClient.RunUntil(() => !GameClient.Instance.bReconnect));
            Assert.Equal("InGameState", StateManager.Instance.CurrentStateName);
            Assert.Equal(KgNetAgent.ConnectionState.GameServer, KgNetAgent.Instance.NetConnectionState);
            Assert.Equal(role, Player.me.GetNpc().name);
            Assert.True(BootedClient.RunUntil(() => !tip.activeSelf));
        }

        // Log out, pick the second server: it has none of the first server's roles; a role is made
        // there and enters its world. Then back to the first server's role.
        [Fact]
        public void PlayerSwitchesToTheSecondServerAndMakesARoleThere()
        {
            BootedClient.InWorld();
            EnterServer("server_02");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIChooseRoleEx") && GameObject.Find("new_2") != null && BootedClient.RoleShown()));
            Assert.Equal(0, ChooseRoleState.characterListData.count);
            BootedClient.Do("click new_2");
            BootedClient.Entrance();
            BootedClient.Do("type nameInput Vera6");
            BootedClient.Do("click create");
            Assert.True(BootedClient.RunUntil(() => StateManager.Instance.CurrentStateName == "InGameState"));
            Assert.Equal(2, ServerLstMgr.Instance.mCurServerInfo.nSvrId);
            Assert.Equal("Vera6", Player.me.GetNpc().name);

            EnterServer("server_01");
            EnterRole();
            Assert.Equal(1, ServerLstMgr.Instance.mCurServerInfo.nSvrId);
        }

        // On the role screen of an account with roles: enter the world with the chosen one.
        static void EnterRole()
        {
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIChooseRoleEx") && GameObject.Find("enter") != null && BootedClient.RoleShown()));
            BootedClient.Do("click enter");
            Assert.True(BootedClient.RunUntil(() => StateManager.Instance.CurrentStateName == "InGameState"));
            BootedClient.Frames(30);
        }

        // From the world: log out with the settings window, choose the server in the list, enter it.
        static void EnterServer(string server)
        {
            BootedClient.Do("click UISetting");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UISetting")));
            BootedClient.Do("click accountBtn");
            BootedClient.Do("click changeSeverBtn");
            BootedClient.Do("click okBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("btnSelectServer") != null));
            BootedClient.Do("click btnSelectServer");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("serverGroupId_1") != null));
            BootedClient.Do("click serverGroupId_1");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find(server) != null));
            BootedClient.Do("click " + server);
            BootedClient.Do("click btnEnterGame");
        }
    }
}
