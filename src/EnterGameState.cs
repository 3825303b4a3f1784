/*
 * Starts the network login when entered: it shows a connecting tip, calls the login routine, saves
 * the last login info, and waits for the connect result. On failure it shows an error tip and
 * returns to LoginState; on success OnConnected only closes the tip.
 */
using Networking;
using UnityEngine;

public class EnterGameState : GameState
{
    public override void OnEnter()
    {
        Debug.Log("4.EnterGameState");
        // Registered before the login call, so a result raised during that call still reaches
        // OnConnected.
        Messenger<ConnectEndEventArgs>.AddListener("Key_NetConnect", new Callback<ConnectEndEventArgs>(this.OnConnected));
        UIManager.Instance.ShowConnectTips(StringsMgr.GetString("G_RECONNETMSG_3"));
        GameClient.Instance.gameLogin.KgNetLogin();
        ServerLstMgr.Instance.WriteLastLoginInfo();
    }

    public override void OnExit()
    {
        Messenger<ConnectEndEventArgs>.RemoveListener("Key_NetConnect", new Callback<ConnectEndEventArgs>(this.OnConnected));
    }

    private void OnConnected(ConnectEndEventArgs e)
    {
        UIManager.Instance.CloseConnectTips();
        if (!e.Connected)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_LOGIN_RESULT_CONNECTFAILED"));
            StateManager.Instance.ChangeState("LoginState");
        }
    }
}
