/*
 * Brings up the login scene and its UI. Entering from another scene plays the login music, loads
 * the Login scene asynchronously with activation held, and shows the loading screen. Update
 * advances the progress, activates the scene once and announces the level load. It opens the login
 * UI when the scene becomes active. The shared base UI panels open only on the first such load in
 * the process, and InLoginState is true while this state is current.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoginState : GameState
{
    public override void OnEnter()
    {
        LoginState.InLoginState = true;
        // If Login is already the active scene no load starts, so Update neither opens UILogin nor
        // moves the progress.
        if (!SceneManager.GetActiveScene().name.Equals("Login"))
        {
            this.PlayBGM();
            this._mLoadingLevel = SceneManager.LoadSceneAsync("Login");
            this._mLoadingLevel.allowSceneActivation = false;
            SceneLoading.Instance.rootObject.SetActive(true);
            SceneLoading.Instance.enabled = false;
        }
    }

    public override void OnExit()
    {
        LoginState.InLoginState = false;
    }

    public override void Update()
    {
        Scene activeScene = SceneManager.GetActiveScene();
        if (this._mLoadingLevel != null && activeScene.name.Equals("Login"))
        {
            UIManager.Instance.OpenUI("UILogin", null, "");
            this._mLoadingLevel = null;
            // HasLoadBaseUI is static, so later visits to this state reopen only UILogin.
            if (!LoginState.HasLoadBaseUI)
            {
                LoginState.HasLoadBaseUI = true;
                UIManager.Instance.OpenUI("UITips", null, "");
                UIManager.Instance.OpenUI("UIHeadName", null, "");
                UIManager.Instance.OpenUI("UIMain", null, "");
                UIManager.Instance.OpenUI("UIDialog", null, "");
                UIManager.Instance.OpenUI("UINewbieGuide", new UINewBieGuideData(), "");
                UIManager.Instance.OpenUI("UIPlayerInteract", null, "");
            }
        }
        if (this._mLoadingLevel != null)
        {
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
                else if (!this._mLoadingLevel.allowSceneActivation)
                {
                    this.curProgress = 1f;
                    this._mLoadingLevel.allowSceneActivation = true;
                    GameMessage<MSG_LevelLoaded>.Call(default(MSG_LevelLoaded));
                }
                this.curProgress = percent / 100f;
            }
        }
        SceneLoading.Instance.SetProgress(this.curProgress);
    }

    public void Relogin()
    {
        UIBase uiByName = UIManager.Instance.GetUIByName("UILogin");
        if (uiByName && this.canRelogin)
        {
            // canRelogin is cleared only after a send, and a send needs UILogin to exist, so a
            // call made before that UI is loaded can be repeated later.
            uiByName.gameObject.SendMessage("StartLoginEx");
            this.canRelogin = false;
        }
    }

    private void PlayBGM()
    {
        SfxInstance currBGM = ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().GetCurrBGM();
        if (currBGM != null)
        {
            // Restarts the login music only when a different clip is playing; when no music is
            // playing it always starts it.
            if (currBGM.GetClipName().CompareTo("login") != 0)
            {
                ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayBGM(Global.GetBGMABName("login"), "login", 1f);
            }
        }
        else
        {
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayBGM(Global.GetBGMABName("login"), "login", 1f);
        }
    }

    private const string SCENENAME = "Login";

    public static bool InLoginState;

    private AsyncOperation _mLoadingLevel;

    private static bool HasLoadBaseUI;

    private float curProgress;

    private bool canRelogin = true;
}
