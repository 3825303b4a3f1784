using Networking;
using UnityEngine;

/// <summary>
/// The account side of logging in (GameClient.gameLogin): signs the account typed in through the
/// channel's module (NtModule), then connects to the gateway of the chosen server. The module
/// answers with a session "account|token|channel".
/// </summary>
public class GameLogin
{
    public string MyAccount;
    public string MyPassword;
    public UILogin mLoginUI;
    public eLoginUI mLoginUIPart = eLoginUI.SDKLoginUI;
    public eLoginState mLoginState = eLoginState.l_none;

    // Set when the sign-in was asked for by "enter game", so the game is entered once it answers.
    private bool mEnterAfterSignIn;

    /// <summary>
    /// Before the channel sign-in it signs the account in; after it, it enters the chosen server.
    /// </summary>
    public void StartLogin()
    {
        if (string.IsNullOrEmpty(GameData.Instance.identifyCode))
        {
            mEnterAfterSignIn = ServerLstMgr.Instance.mCurServerInfo != null;
            mLoginState = eLoginState.l_account_login;
            GameData.Instance.ntModule.login(MyAccount);
            return;
        }
        EnterGame();
    }

    void EnterGame()
    {
        if (StateManager.Instance.CurrentState is EnterGameState)
            KgNetLogin();
        else
            StateManager.Instance.ChangeState("EnterGameState");
    }

    /// <summary>
    /// Connects to the gateway of the chosen server with the session's token and channel.
    /// </summary>
    public void KgNetLogin()
    {
        ServerInfo info = ServerLstMgr.Instance.mCurServerInfo;
        string[] session = GameData.Instance.identifyCode.Split('|');
        Global.UserId = session[0];
        Global.Account = MyAccount;
        Global.ExtraData = GameData.Instance.identifyCode;
        // The scripts set these from the channel's settings; without them the app's own identity
        // and version stand in, as the sign-in packet takes no empty string.
        if (string.IsNullOrEmpty(Global.ReChargeChannel)) Global.ReChargeChannel = GameData.Instance.channelCode;
        if (string.IsNullOrEmpty(Global.AppKey)) Global.AppKey = Application.identifier;
        if (string.IsNullOrEmpty(Global.SdkVersion)) Global.SdkVersion = Application.version;
        // The whole session "user id|token|channel": IAPManager reads the user of an order from it.
        KgNetAgent.Instance.Token = GameData.Instance.identifyCode;
        KgNetAgent.Instance.Channel = session[2];
        mLoginState = eLoginState.l_connect_server;
        KgNetAgent.Instance.Close();
        KgNetAgent.Instance.ConnectGateway(info.sServerIp, info.nServerPort);
    }

    public void onLogin(string sessionID)
    {
        Debug.Log("onLogin:" + sessionID);
        GameData.Instance.identifyCode = sessionID;
        GameData.Instance.channelCode = sessionID.Split('|')[2];
        if (mEnterAfterSignIn)
        {
            mEnterAfterSignIn = false;
            EnterGame();
        }
        else if (mLoginUI != null)
        {
            mLoginUI.LoginState(true);
        }
    }

    public void onLogout(string reason)
    {
        Debug.Log("onLogout:" + reason);
        GameData.Instance.identifyCode = null;
        mLoginState = eLoginState.l_none;
        if (!LoginState.InLoginState)
        {
            GameClient.Instance.BackToSelectServer();
        }
    }

    public void onLoginCancel(string reason)
    {
        Debug.Log("onLoginCancel:" + reason);
        mEnterAfterSignIn = false;
        mLoginState = eLoginState.l_faild;
        if (mLoginUI != null)
        {
            mLoginUI.mLoginUI.SetActive(true);
        }
    }

    public void onAccountChanged(string account)
    {
        MyAccount = account;
        onLogout("account changed");
    }
}
