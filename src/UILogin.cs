/*
 * Drives the login screen: it restores a saved account, scales the layout, chooses between the SDK
 * path and the server-select path, and checks the chosen server before handing off to gameLogin.
 * In small-version subpackage mode it also holds login behind a resource download, tracked in the
 * static mDownState. FixedUpdate moves that state from None to Wait, the download-begin message
 * moves it to Start, and it reaches Over once the proxy reports the resources present. Only at
 * Over is the saved download speed restored and SDK login started. Separately, Update steps
 * ServerLstMgr while a server list fetch runs, redraws the server views when the fetch ends, and
 * starts a new fetch after 60 seconds.
 */
using Engine;
using MXPack;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class UILogin : UIBase
{
    public UITexture mBgTexture;//背景图
    public UITexture mBgLogo;//logo
    public UIInput mInputAccount;
    public UIInput mInputPwd;
    public UIButton mRegisterBtn;//注册账号按钮
    public UIButton mLoginBtn; //登陆按钮
    public UILabel mVersionLabel; //版本号
    public GameObject mSwitchAcc;
    public GameObject mLoginUI;
    public GameObject mServerSelUI;
    public UIButton mLoginBtnEx; //进入游戏按钮
    public UIMainGeneralItem mSelServerObj; //选择的服务器
    public UIServerLstEx mServerLst;
    public UIButton UpdateNotice;
    /// <summary>
    /// Time the last server list fetch finished. It stays 0 until the first fetch ends, which keeps
    /// Update from scheduling refreshes before then.
    /// </summary>
    private float mLastUpdateServerLstTime = 0;
    public UILabel tipsWordLb;           //随机提示文字
    public GameObject mSDKLoginUI;
    public static UILogin GetInstance()
    {
        return mInstance;
    }

    /// <summary>
    /// Set in Awake, so GetInstance returns the login screen that woke most recently.
    /// </summary>
    private static UILogin mInstance;
    int nBgWidth;
    int nBgHeight;
    public Transform zoom;
    /// <summary>
    /// Static, so download progress survives when the login screen is closed and created again.
    /// Awake only sets up the subpackage view while the state is still None.
    /// </summary>
    public static eDownState mDownState = eDownState.None;

    //分包处理
    public GameObject mSubpackage;
    public UIPropItem[] mPropItem;
    public UILabel mSubContent;
    public UILabel mSubSpeed;
    public UILabel mSubProgress;
    public UISprite mSubProgressS;

    /// <summary>
    /// The proxy's speed limit, read before Awake sets the speed to 0. IsDownloadOver writes it
    /// back.
    /// </summary>
    int mDownloadSpeedLimit;//下载速度
    /// <summary>
    /// Last needed-byte count shown, so the description text is rebuilt only when the proxy's value
    /// changes.
    /// </summary>
    long mNeedDownloadSize;
    UIPanel mUISubpackagePanel;
    /// <summary>
    /// Records that the download-begin listener was added, so CloseWindow removes it only in that
    /// case.
    /// </summary>
    bool mIsAddSubEvent;
    private void Awake()
    {
        Messenger.AddListener("Key_GetServerList", GetServerLst);
        mInstance = this;
        EventDelegate.Add(UpdateNotice.onClick, OnUpdateNoticeClick);

        if (GameClient.mCustomLogoInfo)
        {
            // With a custom logo, the bundled texture is cleared and replaced when the downloaded
            // logo arrives.
            mBgLogo.mainTexture = null;
            this.StartCoroutine(LoadLogoTexture());
        }

        nBgWidth =  1280;
        nBgHeight = 800;

        if (GameInit.instance.SubPackageSmallVer)
        {
            if (mDownState == eDownState.None)
            {
                 mDownloadSpeedLimit = SubPackageDownloadProxy.Instance.mDownloadSpeedLimit;
                 SubPackageDownloadProxy.Instance.SetDownloadSpeed(0);
                Messenger.AddListener("Key_SubPackageDownloadBegin", OnBeginDownloadPackage);
                mIsAddSubEvent = true;
                mUISubpackagePanel = mSubpackage.GetComponent<UIPanel>();
                if (mUISubpackagePanel != null)
                {
                    // The panel starts disabled, which hides the view, until
                    // OnBeginDownloadPackage enables it. The object itself is active, so
                    // FixedUpdate keeps polling.
                    mUISubpackagePanel.enabled = false;
                }
               
                mSubpackage.SetActive(true);
                for (int i = 0; i < mPropItem.Length; i++)
                {

                    // Filling stops once the download reward list runs out of entries for the
                    // remaining slots.
                    if (UIDownloadSubPackage.gDownloadReward.Count <= i)
                    {
                        return;

                    }
                    mPropItem[i].Init(UIDownloadSubPackage.gDownloadReward[i], 3, 0, true);
                    mPropItem[i].FastSetClickDefault();
                }

                // The reward row stays hidden until the download begins.
                mPropItem[0].transform.parent.gameObject.SetActive(false);
            }
        }
    }

   

    /// <summary>
    /// 设置背景
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadBgTexture()
    {
        string path = HttpDownLoad.GetHttpUrl("bg.png");
        WWW bgTexture = new WWW(path);
        yield return bgTexture;
        // The texture is replaced only when the request succeeds; on error the current one stays.
        if (bgTexture.error == null)
        {
            mBgTexture.mainTexture = bgTexture.texture;
        }
    }

    IEnumerator LoadLogoTexture()
    {
        string path = HttpDownLoad.GetHttpUrl("logo.png");
        WWW logoTexture = new WWW(path);
        yield return logoTexture;
        if (logoTexture.error == null)
        {
            mBgLogo.mainTexture = logoTexture.texture;
            mBgLogo.MakePixelPerfect();
        }
    }

    IEnumerator LoadVerFont()
    {
        string path = HttpDownLoad.GetHttpUrl("version_font.txt");
        WWW versionInfo = new WWW(path);
        yield return versionInfo;
        if (versionInfo.error == null)
        {
            // Literal backslash-n pairs in the downloaded text become real line breaks.
            tipsWordLb.text = versionInfo.text.Replace("\\n", "\n");
        }

    }


    void IsStartDownload()
    {
        if (mDownState == eDownState.None)
        {
                // Moves to Wait once the proxy's download table is ready. If the resources are not
                // yet present, PlayerLvlUp is called on the proxy.
                if (SubPackageDownloadProxy.Instance.mIsDownloadTableOk)
                {
                    mDownState = eDownState.Wait;
                    if(!IsDownloadOver())
                       SubPackageDownloadProxy.Instance.PlayerLvlUp();
                }
        }
    }

    bool IsDownloadOver()
    {
        //1:客户端资源文件类型|0:平台2：版本
        if (SubPackageDownloadProxy.Instance.HasDownLoaded(1,2))
        {
            mSubpackage.SetActive(false);
            mDownState = eDownState.Over;
            UIDownloadSubPackage.gAlwaysDownloadSize = SubPackageDownloadProxy.Instance.NeedDownloadBytes;
            SubPackageDownloadProxy.Instance.SetDownloadSpeed(mDownloadSpeedLimit);
            StatrSDKLogin();
            return true;
        }
        return false;
    }

    void OnBeginDownloadPackage()
    {
        // Runs on the download-begin message: it shows the reward row and the panel, then moves to
        // Start, where FixedUpdate draws progress.
        mPropItem[0].transform.parent.gameObject.SetActive(true);
        if (mUISubpackagePanel != null)
        {
            mUISubpackagePanel.enabled = true;
        }
        mDownState = eDownState.Start;
    }
    public void OnUpdateNoticeClick()
    {
        mServerSelUI.SetActive(false);
        UIManager.Instance.OpenUI("UIUpdateNotice");
    }

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        mSwitchAcc.SetActive(true);
        SceneLoading.Instance.DisableLoading();
        SceneLoading.Instance.tips.text = "";
        // Saved credentials prefill the inputs. With no saved value, the inputs keep their current
        // text.
        string value = PlayerPrefs.GetString("RecordPlayerData", string.Empty);
        if (!string.IsNullOrEmpty(value))
        {
            // The stored value is "account$password". A value with no '$' has no second element,
            // and accountAndPwd[1] would throw.
            string[] accountAndPwd = value.Split(new char[1] {'$'});

            mInputAccount.value = accountAndPwd[0];
            mInputPwd.value = accountAndPwd[1];
        }
        float width = ScreenInfo.Instance.GetUIFullScreenWidth() * 1.0f / ScreenInfo.mDevelopWidth;
        float height = ScreenInfo.Instance.GetUIFullScreenHeight() * 1.0f / ScreenInfo.mDevelopHeight;
        // Scales by the larger ratio so the layout fills the screen on both axes. With ratios 1.2
        // and 1.1, the scale is multiplied by 1.2.
        zoom.localScale *= width > height ? width : height;
        string ver = VersionMgr.Instance.GetVersion();
        ver = string.IsNullOrEmpty(ver) ? "1.0.0" : ver;
        SetVersion(string.Format("版本號{0}.{1}", GameData.Instance.mVersion, ver));
        GameClient.Instance.gameLogin.mLoginUI = this;
        // The SDK part goes straight to ShowLoginUI. Otherwise the server list stays open if it
        // already was, else the select panel shows, and the part becomes Login.
        if (GameClient.Instance.gameLogin.mLoginUIPart == eLoginUI.SDKLoginUI)
        {
            ShowLoginUI();
        }
        else
        {
            if (this.mServerLst.gameObject.activeSelf)
                ShowServerLst();
            else
                ShowSelectServer();
            GameClient.Instance.gameLogin.mLoginUIPart = eLoginUI.Login;
        }
        tipsWordLb.text = StringsMgr.GetString("UIGAMETIPS_WORDS");
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Removes the server-list listener added in Awake. The download listener is removed only
        // if it was added.
        Messenger.RemoveListener("Key_GetServerList", GetServerLst);
        if (GameInit.instance.SubPackageSmallVer)
        {
            if (mIsAddSubEvent)
            {
                Messenger.RemoveListener("Key_SubPackageDownloadBegin", OnBeginDownloadPackage);
                mIsAddSubEvent = false;
            }
        }
    }
    public override void OnClickEvent(GameObject objChild)
    {
        // Clicks are ignored while the subpackage panel is active, which holds login until the
        // download finishes.
        if (mSubpackage.activeSelf)
            return;
        switch (objChild.name)
        {
            case "btnLogin":
                StartLogin();
                break;
            case "btnEnterGame":
                StartLoginEx();
                break;
            case "btnSelectServer":
                ShowServerLst();
                break;
            case "btnExchangeAccount":
                GameData.Instance.ntModule.switchAccount("logout");
                break;
            case "btnAnnouncement":
                UIManager.Instance.PushScreenTip("功能正在開發中。。。");
                break;
            case "StartSDKLogin":
                StatrSDKLogin();
                break;
        }
    }

    public void LoginState(bool succ)
    {
        if (succ)
        {

            mSDKLoginUI.gameObject.SetActive(false);
            UIManager.Instance.OpenUI("UIUpdateNotice");
        }

    }
    public void StatrSDKLogin()
    {
        // A stored identify code means SDK login already succeeded, so it goes straight to the
        // success step: hiding the SDK panel and opening the update notice.
        if (!string.IsNullOrEmpty(GameData.Instance.identifyCode))
        {
            LoginState(true);
        }
        else
        {
            GameClient.Instance.gameLogin.StartLogin();
        }
    }
    public void ShowLoginUI()
    {
        mServerLst.gameObject.SetActive(false);
        mServerSelUI.SetActive(false);
        if (!string.IsNullOrEmpty(NtModule.SessionID))
        {
            GameData.Instance.identifyCode = NtModule.SessionID;
            // The channel code is the third '|'-separated field, so the session must contain at
            // least two '|'.
            GameData.Instance.channelCode = NtModule.SessionID.Split(new char[1] {'|'})[2];
       }
        // In subpackage mode with the download unfinished, login waits here; IsDownloadOver starts
        // it when the resources arrive.
        if (!GameInit.instance.SubPackageSmallVer || mDownState == eDownState.Over)
            StatrSDKLogin();

        mLoginUI.SetActive(false);
        mSDKLoginUI.SetActive(false);
    }

    void StartLogin()
    {
        // Only stores the credentials on gameLogin and opens the update notice; it does not call
        // gameLogin.StartLogin.
        if (string.IsNullOrEmpty(mInputAccount.value))
        {
            UIManager.Instance.PushScreenTip("請輸入帳號");
            return;
        }

        if (string.IsNullOrEmpty(mInputPwd.value))
        {
            UIManager.Instance.PushScreenTip("請輸入密碼");
            return;
        }

        GameClient.Instance.gameLogin.MyAccount = mInputAccount.value;
        GameClient.Instance.gameLogin.MyPassword = mInputPwd.value;
        UIManager.Instance.OpenUI("UIUpdateNotice");
        mLoginUI.SetActive(false);
    }

    void StartLoginEx()
    {
        // Checks run in order: a server is chosen, it is not closed, and it is not hot unless this
        // account has logged in there before. The first failing check shows a tip and returns.
        if (ServerLstMgr.Instance.mCurServerInfo == null)
        {
            UIManager.Instance.PushScreenTip("請先選擇伺服器。");
            return;
        }

        if (ServerLstMgr.Instance.mCurServerInfo.eState == eServerState.Server_State_Close)
        {
            UIManager.Instance.PushScreenTip("伺服器維護中，請稍後再試。");
            return;
        }

        if (ServerLstMgr.Instance.mCurServerInfo.eState == eServerState.Server_State_Hot && !ServerLstMgr.Instance.IsCurSelServerLogined())
        {
            UIManager.Instance.PushScreenTip("當前伺服器爆滿,請選擇其它服。");
            return;
        }
        GameClient.Instance.gameLogin.StartLogin();
    }

    void ShowServerLst()
    {

        mServerLst.Display();
        mServerSelUI.SetActive(false);
    }

    public void ShowSelectServer()
    {

        if (!mServerSelUI.activeSelf)
        {
            mServerSelUI.SetActive(true);
        }
        mLoginUI.SetActive(false);
        mSDKLoginUI.SetActive(false);
        if (ServerLstMgr.Instance.mCurServerInfo != null)
        {
            mSelServerObj.mDes.text = ServerLstMgr.Instance.mCurServerInfo.sName;
        }
        else
        {
            // Without a current server, the label shows a placeholder text.
            mSelServerObj.mDes.text = "敬請期待";
        }
    }

    void FixedUpdate()
    {
        // None checks whether to begin, Wait only waits for completion, and Start also redraws
        // progress.
        if (mSubpackage.activeSelf)
        {
            if (mDownState == eDownState.None)
            {
                IsStartDownload();
                return;
            }
            if (mDownState == eDownState.Wait)
            {
                IsDownloadOver();
                return;
            }
            if(mDownState == eDownState.Start)
            {
                if(IsDownloadOver())
                    return;
                if(mNeedDownloadSize != SubPackageDownloadProxy.Instance.NeedDownloadBytes)
                {
                    mNeedDownloadSize = SubPackageDownloadProxy.Instance.NeedDownloadBytes;
                    // Bytes are shown in megabytes: 3,145,728 / 1024 / 1024 = 3.00.
                    mSubContent.text = string.Format("[232323]正在下載[0095FF]{0:N2}Mb[-]的遊戲擴展資源,完成下載將會獲得下列獎勵。",mNeedDownloadSize/1024.0/1024.0);
                }
                double current = SubPackageDownloadProxy.Instance.TotalDownloadBytes;
                double total = mNeedDownloadSize;
                mSubProgress.text = string.Format("{0:N2}Mb/{1:N2}Mb", current / 1024.0 / 1024.0, total/1024.0/1024.0);
                mSubSpeed.text = string.Format("({0:N2}Mb/s)",SubPackageDownloadProxy.Instance.DownLoadSpeed/1024.0/1024.0);
                // The bar is 307 units at full. 50 MB of 200 MB gives 0.25 * 307 = 76.75,
                // truncated to 76.
                mSubProgressS.width =(int)( current/total*307.0);
            }
        }
    }

    void Update()
    {
        // While a fetch runs, ServerLstMgr is stepped every frame. At s_over the connect tip
        // closes, the last login is read and the views are redrawn.
        if (ServerLstMgr.Instance.mBeginGetServerLst == true)
        {
            if (ServerLstMgr.Instance.mStep != eServerLstStep.s_over)
                ServerLstMgr.Instance.FixedUpdate();
            else
            {
                UIManager.Instance.CloseConnectTips();
                ServerLstMgr.Instance.ReadLastLoginInfo();
                ServerLstMgr.Instance.mBeginGetServerLst = false;
                if (this.mServerLst.gameObject.activeSelf)
                    ShowServerLst();
                else
                    ShowSelectServer();
                mLastUpdateServerLstTime = Time.realtimeSinceStartup;
            }
        }
        else
        {
            if (mLastUpdateServerLstTime > 0)
            {
                // Sixty seconds after the last fetch ended, the fetch state is reset and a new
                // fetch begins. The timestamp is moved now so the restart fires only once.
                if (Time.realtimeSinceStartup - mLastUpdateServerLstTime >= 60) //long time no update
                {
                    mLastUpdateServerLstTime = Time.realtimeSinceStartup;

                    ServerLstMgr.Instance.mBeginGetServerLst = false;
                    ServerLstMgr.Instance.ResetGetServerState();
                    ServerLstMgr.Instance.mBeginGetServerLst = true;
                 }
            }
        }
    }

    IEnumerator Timer()
    {
        while (true)
        {
            // Resets the fetch state every 120 seconds for as long as the coroutine runs.
            yield return new WaitForSeconds(120.0f);
            ServerLstMgr.Instance.ResetGetServerState();
        }
    }

    public void SetVersion(string strVer)
    {
        mVersionLabel.text = strVer;
    }

    void GetServerLst()
    {
        // Update closes this tip when the fetch reaches s_over; the flag below makes Update start
        // stepping the fetch.
        UIManager.Instance.ShowConnectTips(StringsMgr.GetString("G_GETSERVERLIST"));
        ServerLstMgr.Instance.GetServerLstUrl();
        ServerLstMgr.Instance.mBeginGetServerLst = true;

    }
}
