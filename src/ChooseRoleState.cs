/*
 * Moves the game into the role-selection screen. On entry it closes the login UI, starts loading
 * the selection scene asynchronously with activation held back, and shows the loading screen.
 * Update drives a progress value toward full, lets the scene activate, and opens the selection UI
 * once that scene is active. When the UI reports itself open, OnUIOpen hands it the static
 * character list, and a player-sync message stores the login details and switches to InGameState.
 * The static INCHOOSESTATE flag is true only between OnEnter and OnExit.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChooseRoleState : GameState
{
    public override void OnEnter()
    {
        Debug.Log("ChooseRoleState entered.");
        Debug.Log(this.Name());
        if (UIManager.Instance != null)
        {
            UIManager.Instance.CloseUI("UILogin", true);
        }
        ChooseRoleState.INCHOOSESTATE = true;
        Messenger<string>.AddListener("UIOpen", new Callback<string>(this.OnUIOpen));
        Scene activeScene = SceneManager.GetActiveScene();
        // When the scene is already active no load starts, _mLoadingLevel stays null, and Update
        // only keeps reporting the current progress.
        this._mNeedLoadLevel = !activeScene.name.Equals(ChooseRoleState.SCENENAME);
        if (this._mNeedLoadLevel)
        {
            this._mLoadingLevel = SceneManager.LoadSceneAsync(ChooseRoleState.SCENENAME);
        }
        if (this._mLoadingLevel != null)
        {
            // Holding activation back keeps the async progress at 0.9 until Update releases it
            // below.
            this._mLoadingLevel.allowSceneActivation = false;
        }
        SceneLoading.Instance.rootObject.SetActive(true);
        SceneLoading.Instance.enabled = false;
        Messenger.AddListener("Key_OnSyncCurPlayer", new Callback(this.OnSyncCurPlayer));
    }

    public override void Update()
    {
        if (this._mNeedLoadLevel)
        {
            Scene activeScene = SceneManager.GetActiveScene();
            // This check runs before the progress step, so on the frame after the scene activates
            // it opens the UI and clears the load, which leaves progress at its last value.
            if (this._mLoadingLevel != null && activeScene.name.Equals(ChooseRoleState.SCENENAME))
            {
                if (PlayerView.GetLocal() && Camera.main != null)
                {
                    Camera.main.farClipPlane = 2000f;
                }
                GameMessage<MSG_AssetBundleLoadCount>.Call(new MSG_AssetBundleLoadCount
                {
                    mType = MSG_AssetBundleLoadCount.ChangeType.Begin
                });
                UIManager.Instance.OpenUI(ChooseRoleState.UINAME, null, "");
                this._mLoadingLevel = null;
            }
        }
        if (this._mLoadingLevel != null)
        {
            // Below 0.9 the real load progress is copied; from 0.9 on it climbs about one percent
            // per frame (0.90, 0.91, ...) until percent reaches 100 and activation is allowed.
            if (this.curProgress < 0.9f)
            {
                this.curProgress = this._mLoadingLevel.progress;
            }
            else
            {
                float percent = this.curProgress * 100f;
                if (percent < 100f)
                {
                    percent += 1f;
                }
                else
                {
                    this.curProgress = 100f;
                    this._mLoadingLevel.allowSceneActivation = true;
                }
                this.curProgress = percent / 100f;
            }
        }
        SceneLoading.Instance.SetProgress(this.curProgress);
    }

    public override void OnExit()
    {
        Debug.Log("ChooseRoleState exited");
        Messenger<string>.RemoveListener("UIOpen", new Callback<string>(this.OnUIOpen));
        UIManager.Instance.CloseUI(ChooseRoleState.UINAME, true);
        Messenger.RemoveListener("Key_OnSyncCurPlayer", new Callback(this.OnSyncCurPlayer));
        ChooseRoleState.INCHOOSESTATE = false;
        this._mLoadingLevel = null;
        this._mUIIsOpened = false;
    }

    private void OnUIOpen(string uiname)
    {
        if (uiname.Equals(ChooseRoleState.UINAME))
        {
            this._mUIIsOpened = true;
            UIChooseRoleEx uichooseRoleEx = UIManager.Instance.GetUIByName(ChooseRoleState.UINAME) as UIChooseRoleEx;
            if (uichooseRoleEx != null)
            {
                // characterListData must already be set by the time this UI opens; it is passed as
                // it stands.
                uichooseRoleEx.Init(ChooseRoleState.characterListData);
            }
        }
    }

    private void OnSyncCurPlayer()
    {
        // Saved as account$password$job, with the job written as its integer value.
        PlayerPrefs.SetString("RecordPlayerData", string.Format("{0}${1}${2}", GameClient.Instance.gameLogin.MyAccount, GameClient.Instance.gameLogin.MyPassword, (int)Player.me.GetNpc().job));
        PlayerPrefs.Save();
        StateManager.Instance.ChangeState("InGameState");
    }

    public static CharactersListData characterListData;

    public static string UINAME = "UIChooseRoleEx";

    public static string SCENENAME = "denglu_2";

    private float curProgress;

    private bool _mNeedLoadLevel = true;

    private bool _mUIIsOpened;

    private AsyncOperation _mLoadingLevel;

    public static bool INCHOOSESTATE = false;
}
