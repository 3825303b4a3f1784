using System;
using System.Net.NetworkInformation;
using Networking;
using UnityEngine;

/// <summary>
/// The client's life on _SceneRoot: starts the game systems (GameManagers) after the update, knows
/// the main player, follows the connection (reconnecting, logging out, going back to the server
/// list), and points the server list at the addresses set on it (serverListHost and the paths).
/// </summary>
public class GameClient : MonoBehaviour
{
    public static GameClient Instance;
    public static bool mCustomLogoInfo;

    // Where the server list, its backup and the notices are fetched: host[:port] without scheme.
    public string serverListHost;
    public string serverListHostBak;
    public string serverListPath = "/serverlist/";

    public bool LogResponse;
    public bool LogSend;
    public bool openIap;
    public MainCameraEffect mMainCameraEffect;
    public MeshCameraEffect mMeshCameraEffect;
    public ScreenOrientation mCurScreenOrientation;

    public Npc mainPlayerNpc { get; private set; }
    public bool bReconnect { get; private set; }
    public bool canReconnect { get; private set; }
    public GameLogin gameLogin { get; private set; }
    public bool IsLoginEnd { get; private set; }
    public bool InitOver { get; private set; }

    private GameManagers mGameManagers;
    private GameObject mSceneActorRoot;

    void Awake()
    {
        Instance = this;
        gameLogin = new GameLogin();
        mCurScreenOrientation = Screen.orientation;
        Messenger.AddListener("Key_AuthSuccess", OnAuthSuccess);
        Messenger.AddListener("PlayerLoginEnd", OnLoginOver);
        Messenger.AddListener("Key_NetDisconnect", OnNetDisconnect);
        Messenger<NewDelRoleResponse>.AddListener("PlayerCreateRole", OnCreateRole);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("Key_AuthSuccess", OnAuthSuccess);
        Messenger.RemoveListener("PlayerLoginEnd", OnLoginOver);
        Messenger.RemoveListener("Key_NetDisconnect", OnNetDisconnect);
        Messenger<NewDelRoleResponse>.RemoveListener("PlayerCreateRole", OnCreateRole);
        if (mGameManagers != null)
            mGameManagers.UnInit();
    }

    void Update()
    {
        if (Screen.orientation != mCurScreenOrientation)
        {
            mCurScreenOrientation = Screen.orientation;
            UIManager.Instance.RotateScreen(mCurScreenOrientation);
        }
    }

    void FixedUpdate()
    {
        if (InitOver)
        {
            mGameManagers.FixedUpdate();
            // the world's npcs (while the player has its npc in the world: none from a log-out to
            // the next entry), the local player's own automation (auto path, auto fight) and its
            // item cooldowns step
            if (Player.me.GetNpc() != null)
                NpcSet.instance.FixedUpdate();
            Player.me.FixedUpdate();
            PlayerItem.FixedUpdate();
        }
        Singleton<TimeListener>.Instance.FixedUpdate();
    }

    /// <summary>
    /// Runs once the update is over: the game systems start, then the network agent that hands
    /// them their packets (the rename's answer to ChangeRoleNameHandler), and the server list is
    /// pointed at its host. InitOver tells the update state that it may go on.
    /// </summary>
    public void InitSystem()
    {
        InitServerLstPath();
        mGameManagers = new GameManagers();
        InitOver = mGameManagers.Init();
        if (KgNetAgent.Instance == null)
        {
            gameObject.AddComponent<KgNetAgent>();
            KgNetAgent.Instance.GameServerProtocolHandler.AddHandler(S2CProto.s2c_changerolename_result,
                ChangeRoleNameHandler.OnChangeRoleName);
        }
    }

    public void InitServerLstPath()
    {
        ServerLstMgr.Instance.mServerLstHost = serverListHost;
        ServerLstMgr.Instance.mhttpUrl = serverListHost;
        ServerLstMgr.Instance.mhttpUrlBak = string.IsNullOrEmpty(serverListHostBak) ? serverListHost : serverListHostBak;
        ServerLstMgr.Instance.mServerListPath = serverListPath;
        ServerLstMgr.Instance.mPermissionPath = serverListHost + serverListPath;
    }

    public void SetCustomLogo()
    {
        mCustomLogoInfo = true;
    }

    /// <summary>
    /// The parent of the actors' models, made on first use.
    /// </summary>
    public GameObject GetSceneActorRoot()
    {
        if (mSceneActorRoot == null)
            mSceneActorRoot = new GameObject("SceneActorRoot");
        return mSceneActorRoot;
    }

    public bool IsMainPlayer(Npc npc)
    {
        return npc != null && npc == mainPlayerNpc;
    }

    public void SetMainPlayer(Npc npc)
    {
        mainPlayerNpc = npc;
    }

    public MeshCameraEffect GetMeshCameraEffect()
    {
        if (mMeshCameraEffect == null && UIManager.Instance.meshcamera != null)
            mMeshCameraEffect = UIManager.Instance.meshcamera.GetComponent<MeshCameraEffect>();
        return mMeshCameraEffect;
    }

    /// <summary>
    /// The quality setting is the main camera's bloom, kept between runs.
    /// </summary>
    public void SetQuality(bool high)
    {
        PlayerPrefs.SetInt("CameraBloom", high ? 1 : 0);
        PlayerPrefs.Save();
        if (mMainCameraEffect != null)
            mMainCameraEffect.enabled = high;
    }

    public bool GetQuality()
    {
        return PlayerPrefs.GetInt("CameraBloom", 1) == 1;
    }

    /// <summary>
    /// An item's count went down: a tip still showing it is closed.
    /// </summary>
    public void RemoveItem(uint id)
    {
        UIManager.Instance.CloseAllTips();
    }

    public void OnOpenUIEvent(string uiName)
    {
        UIManager.Instance.OpenUI(uiName);
    }

    /// <summary>
    /// The gateway created the role; it sends the role list again, and the connect tips close.
    /// </summary>
    public void OnCreateRole(NewDelRoleResponse response)
    {
        UIManager.Instance.CloseConnectTips();
    }

    public void OnAuthSuccess()
    {
        gameLogin.mLoginState = eLoginState.l_game_login;
    }

    public void OnLoginOver()
    {
        IsLoginEnd = true;
        canReconnect = true;
        gameLogin.mLoginState = eLoginState.l_none;
        mGameManagers.LoginOver();
    }

    public void Logout()
    {
        if (IsLoginEnd)
            mGameManagers.Logout();
        IsLoginEnd = false;
        canReconnect = false;
        mainPlayerNpc = null;
    }

    public string getDeviceDescription()
    {
        return string.Format("{0}|{1}", SystemInfo.deviceModel, SystemInfo.operatingSystem);
    }

    public string GetMacAddress()
    {
        foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
        {
            if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                continue;
            string mac = ni.GetPhysicalAddress().ToString();
            if (!string.IsNullOrEmpty(mac))
                return mac;
        }
        return string.Empty;
    }

    public void Disconnect(bool reconnect)
    {
        KgNetAgent.Instance.Close();
        if (reconnect && canReconnect)
            ReconnectBegin();
    }

    /// <summary>
    /// The connection dropped in the game: reconnecting starts, once.
    /// </summary>
    void OnNetDisconnect()
    {
        if (IsLoginEnd && canReconnect && !bReconnect)
            ReconnectBegin();
    }

    public void ReconnectBegin()
    {
        bReconnect = true;
        UIManager.Instance.ShowConnectTips(StringsMgr.GetString("G_RECONNETMSG_3"));
        NetReconnect.Instance.enabled = true;
    }

    public void ReconnectTimeOut()
    {
        NetReconnect.Instance.enabled = false;
        ReconnectFailed();
    }

    public void ReconnectEnd()
    {
        bReconnect = false;
        UIManager.Instance.CloseConnectTips();
    }

    public void ResetReconnetState()
    {
        bReconnect = false;
        canReconnect = true;
    }

    public void ReconnectFailed()
    {
        bReconnect = false;
        UIManager.Instance.CloseConnectTips();
        BackToSelectServer();
    }

    /// <summary>
    /// Leaves the game for the login screen, which opens on the server list.
    /// </summary>
    public void BackToSelectServer()
    {
        Logout();
        KgNetAgent.Instance.Close();
        gameLogin.mLoginUIPart = eLoginUI.ServerLst;
        StateManager.Instance.ChangeState("LoginState");
    }

    public void OnBackToSelectSever()
    {
        BackToSelectServer();
    }

    /// <summary>
    /// The gateway found the token expired: the account signs in again and the game is entered
    /// with the new one.
    /// </summary>
    public void RefreshToken()
    {
        GameData.Instance.identifyCode = null;
        KgNetAgent.Instance.Close();
        gameLogin.StartLogin();
    }

    /// <summary>
    /// The payment module's answer (JSON with ProductId, Order and Result).
    /// </summary>
    public void onBuyProduct(string result)
    {
        openIap = false;
        JSONObject json = new JSONObject(result);
        string state = "";
        json.GetField(ref state, "Result", null);
        if (state == "paid")
            IAPManager.Instance.OnRechargeSuccess();
        else
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("IAPManager_2"));
    }
}
