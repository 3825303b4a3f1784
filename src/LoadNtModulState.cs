/*
 * Starts the native module layer and decides whether startup can go on to login. OnEnter wires the
 * module's login, logout, purchase, account and load events to the client. It then passes the app
 * options to the module as JSON and hooks a scene-loaded handler that removes a duplicate main
 * camera. If no new package must be downloaded, it builds two dynamic atlases and Update moves on
 * to LoginState at once. Otherwise it hides the loading screen and stays in this state.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class LoadNtModulState : GameState
{
    public override void OnEnter()
    {
        this.InitAppOptions();
        SceneLoading.Instance.EnableLoading();
        SceneManager.sceneLoaded += new UnityAction<Scene, LoadSceneMode>(LoadNtModulState.OnSceneLoaded);
        if (!GameInit.instance.mUpdater.NeedDownLoadNewPacket())
        {
            DynamicAtlasMgr.Instance.CreateOftenUseDynAtlas(DynAtlasInfo.icon_size, 1024);
            DynamicAtlasMgr.Instance.CreateOftenUseDynAtlas(128, 512);
        }
        else
        {
            if (SceneLoading.Instance)
            {
                SceneLoading.Instance.gameObject.SetActive(false);
            }
            // exit stays false on this path, so Update never pops this state and only keeps the
            // progress full.
            this.exit = false;
        }
    }

    private void InitMessagePush_IOS()
    {
        GameData.Instance.gameObject.AddComponent<MessagePush>();
    }

    public void NtModulLoaded(string val)
    {
        string text = "";
        Debug.Log("NtModulLoaded:" + val);
        if (string.IsNullOrEmpty(val))
        {
            // An empty value falls back to a fixed channel code.
            text = "mqhs";
        }
        else
        {
            JSONObject jsonObject = new JSONObject(val, -2, false, false);
            // Reads the ChannelLab field of the module's JSON reply into text.
            jsonObject.GetField(ref text, "ChannelLab", null);
        }
        GameData.Instance.channelCode = text;
    }

    private void InitAppOptions()
    {
        GameData.Instance.accountType = GameInit.instance.accountType;
        JSONObject jsonObject = new JSONObject();
        string text = GameData.Instance.accountType.ToString();
        // Removes every "AT_" from the name. For example, AT_Sample becomes Sample and then sample
        // below, while ModuleType keeps the full AT_Sample.
        text = text.Replace("AT_", "");
        jsonObject.AddField("ModuleType", GameData.Instance.accountType.ToString());
        jsonObject.AddField("ChannelLab", text.ToLower());
        jsonObject.AddField("UseAppStore", Global.useAppStore);
        // The handlers are attached before startup, so events raised during startup reach them.
        GameData.Instance.ntModule.OnLogin += new NtModule.PLogin(GameClient.Instance.gameLogin.onLogin);
        GameData.Instance.ntModule.OnLogout += new NtModule.PLogout(GameClient.Instance.gameLogin.onLogout);
        GameData.Instance.ntModule.OnLoginCancel += new NtModule.PLoginCancel(GameClient.Instance.gameLogin.onLoginCancel);
        GameData.Instance.ntModule.OnBuyProduct += new NtModule.PBuyProduct(GameClient.Instance.onBuyProduct);
        GameData.Instance.ntModule.OnAccountChanged += new NtModule.PAccountChanged(GameClient.Instance.gameLogin.onAccountChanged);
        GameData.Instance.ntModule.OnApplicationLoaded += new NtModule.PApplicationLoaded(this.NtModulLoaded);
        Debug.LogWarning("appOptions: " + jsonObject);
        GameData.Instance.ntModule.startup(jsonObject.ToString());
    }

    public override void Update()
    {
        SceneLoading.Instance.tips.text = "初始化功能模組";
        // exit starts true, so on the normal path the first Update pops this state and changes to
        // LoginState.
        if (this.exit)
        {
            StateManager.Instance.PopState();
            StateManager.Instance.ChangeState("LoginState");
            return;
        }
        SceneLoading.Instance.SetFakeProgress(1f);
    }

    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Camera[] allCameras = Camera.allCameras;
        for (int i = 0; i < allCameras.Length; i++)
        {
            // Destroys at most one extra camera tagged MainCamera per scene load: the first one
            // found that is not Camera.main.
            if (allCameras[i].tag.Equals("MainCamera") && allCameras[i] != Camera.main)
            {
                UnityEngine.Object.DestroyImmediate(allCameras[i].gameObject);
                break;
            }
        }
    }

    private bool exit = true;
}
