/*
 * Drives the loading overlay. It shows the overlay when a level load begins, fills the progress
 * bar each frame, and hides it once loading is over. After hiding, it swaps in a new random
 * background for the next time. Awake stores the singleton and subscribes LevelLoadStart, and
 * Start runs an endless per-frame loop that calls UpdateProgress. While a load's progress source
 * is set, the bar mirrors it; otherwise the bar eases toward a target set through SetProgress or
 * SetFakeProgress. Backgrounds are loaded through the texture ResourceManager, and the previous
 * texture is released when a new one arrives.
 */
using UnityEngine;
using System.Collections;
using ManyMgrs;

public class SceneLoading : UIBase {
    /// <summary>
    /// Assigned in Awake and read through Instance; it stays null until Awake runs.
    /// </summary>
    static private SceneLoading _instance;

    public UISlider progressBar;
    public GameObject rootObject;
    public UILabel tips;
    public UITexture backGroundTex;
    public bool isInLoading;
    /// <summary>
    /// Asset bundle path pattern whose {0} is the background name. It is also used to rebuild the
    /// path when a texture is released.
    /// </summary>
    private readonly string ABNAME = "textures/loading/{0}";
    private int randomTipsMax;
    /// <summary>
    /// False while loading a scene named emptyscene (in any letter case), which pins the bar at
    /// zero.
    /// </summary>
    private bool mUpdateProgress = true;

    public static SceneLoading Instance {
        get { return _instance; }
    }

    // 3D loading背景
    private Camera splashCamera;

    protected void Awake() {
        _instance = this;
        Application.backgroundLoadingPriority = ThreadPriority.Normal;

        //for build-in loading screen
        GameObject splashRoot = GameObject.Find("SplashCamera");
        if (splashRoot) {
            splashCamera = splashRoot.GetComponent(typeof(Camera)) as Camera;
        }

        GameMessage<MSG_LevelLoad>.msgHandlers += LevelLoadStart;
    }

    /// <summary>
    /// 显示进度条
    /// </summary>
    void FidxedProgressBar() {
        // Runs at most once per instance, because _fixedProgress stays true afterwards.
        if (!_fixedProgress) {
            FixedProgressPos(progressBar.backgroundWidget);
            FixedProgressPos(progressBar.foregroundWidget);
            _fixedProgress = true;
        }
    }

    private void FixedProgressPos(UIWidget w) {
        Vector3 p = w.transform.localPosition;
        // Scales the widget's local y by the ratio of background texture height to mDevelopHeight.
        float offHeight = p.y * (backGroundTex.height / ScreenInfo.mDevelopHeight);
        p.y = offHeight;
        w.transform.localPosition = p;
        w.MakePixelPerfect();
    }

    // Use this for initialization
    IEnumerator Start() {
        // The loop never exits on its own; OnDestroy ends it with StopAllCoroutines.
        while (true) {
            UpdateProgress();
            yield return new WaitForEndOfFrame();
        }
    }

    void OnDestroy() {
        GameMessage<MSG_LevelLoad>.msgHandlers -= LevelLoadStart;
        StopAllCoroutines();
    }

    private float mTargetProgressValue;
    private ManyMgrs.LevelManagerLoadProgress _mProgress;

    /// <summary>
    /// Only Begin shows the overlay; any other operation type drops the progress source, so
    /// UpdateProgress falls back to easing toward mTargetProgressValue.
    /// </summary>
    private void LevelLoadStart(MSG_LevelLoad load) {
        _mProgress = load.progress;

        if (load.operaType == MSG_LevelLoad.OperaType.Begin) {
            EnableLoading();
            RandomTips();
            // The level name is lower-cased before comparing, so any casing of emptyscene matches.
            mUpdateProgress = (!load.levelName.ToLower().Equals("emptyscene"));
            // Called right away so the bar is correct before the next frame of the Start loop.
            UpdateProgress();
            // A new hide coroutine starts for every Begin message; any earlier ones still running
            // are not stopped here.
            StartCoroutine(DisableLoadingCoroutine());
        } else {
            _mProgress = null;
        }
    }
    private void UpdateProgress() {
        if (_mProgress != null) {
            if (mUpdateProgress) {
                progressBar.value = _mProgress.progress;
            } else {
                progressBar.value = 0f;
            }
        } else {
            // Eases by 0.01 per frame. Example: from 0.50 toward 0.535 the bar goes 0.51, 0.52,
            // 0.53, then snaps to 0.535 because 0.54 would pass it. A lower target snaps down at
            // once.
            if (progressBar.value + 0.01f < mTargetProgressValue) {
                progressBar.value += 0.01f;
            } else {
                progressBar.value = mTargetProgressValue;
            }
        }
    }
    private void RandomTips() {
        // The tip is chosen for the current player's level and faction id. An empty result leaves
        // the previous text in place.
        string s = SLTipsDataMgr.Instance.GetRandomTips(Player.me.GetLevel(), Player.me.GetFactionId());
        if (tips != null && !string.IsNullOrEmpty(s)) {
            tips.text = s;
        }
    }

    public void EnableLoading() {
        if (Singleton<MXPack.VersionMgr>.Instance.isFobidIOS()) {
            progressBar.gameObject.SetActive(true);
        } else {
            progressBar.gameObject.SetActive(true);
        }

        rootObject.SetActive(true);

        if (splashCamera) {
            splashCamera.enabled = true;
        }

        // Enables this component itself.
        base.enabled = true;
    }
    bool _fixedProgress = false;

    IEnumerator DisableLoadingCoroutine() {
        // Waits one end of frame, then until the bar equals 1 within float.Epsilon, then until
        // LevelManager reports neither isLoadingMap nor playerNewWorld. Only after all three does
        // it hide the overlay.
        yield return new WaitForEndOfFrame();
        while (Mathf.Abs(progressBar.value - 1f) > float.Epsilon) {
            yield return null;
        }
        while (LevelManager.isLoadingMap || LevelManager.playerNewWorld) {
            yield return null;
        }
        DisableLoading();
    }

    // 等一些资源下载完成初始化完后，隐藏 UI
    public void DisableLoading() {
        rootObject.SetActive(false);

        if (splashCamera) {
            splashCamera.enabled = false;
        }

        // Broadcast after the root object has been hidden.
        Messenger.Broadcast("Key_LoadingSceneActive");

        // The next background is requested while the overlay is hidden.
        ChangeLoadingBg();
    }

    public void SetRandomTips(string s) {
        if (tips != null) {
            tips.text = s;
        }
    }

    public void SetProgress(float f) {
        // Sets both the bar and the target, so the easing in UpdateProgress has nothing left to
        // do. SetFakeProgress sets only the target and lets the bar step toward it when no load
        // progress is active.
        progressBar.value = f;
        mTargetProgressValue = f;
    }

    public void SetFakeProgress(float f) {
        mTargetProgressValue = f;
    }

    IEnumerator ChangeProgress(float f) {
        // Steps the bar up by 0.01 per frame until it reaches f.
        while (progressBar.value < f) {
            progressBar.value += 0.01f;
            yield return new WaitForEndOfFrame();
        }
    }

    private string _randomBg;

    private void ChangeLoadingBg() {
        Debug.Log("SceneLoading:ChangeLoadingBg");
        string randomBg = SLTipsDataMgr.Instance.GetRandomBGName(Player.me.GetLevel(), Player.me.GetFactionId());
        // Skips loading when the name is empty or equals the current background.
        if (randomBg != _randomBg && !string.IsNullOrEmpty(randomBg)) {
            _randomBg = randomBg;
            ResourceManager<Texture, TextureManager>.GetInstance().Load(string.Format(ABNAME, _randomBg), _randomBg, OnTexureLoaded, this);
        }
    }

    /// <summary>
    /// Static loader callback: arg carries the SceneLoading passed to Load. Without one, the
    /// texture is released at once. Otherwise the old texture is released, using its name to
    /// rebuild the bundle path, before the new one is assigned.
    /// </summary>
    private static void OnTexureLoaded(UnityEngine.Object rObj, string abName, string resName, object arg) {
        Texture texture = rObj as Texture;
        SceneLoading loading = arg as SceneLoading;
        if (loading != null) {
            if (loading.backGroundTex.mainTexture != null) {
                //卸载前一背景
                Texture curTex = loading.backGroundTex.mainTexture;
                // The texture's own name serves as the resource name, so releasing it relies on
                // the texture being named after its background.
                string curTexName = curTex.name;
                loading.backGroundTex.mainTexture = null;
                ResourceManager<Texture, TextureManager>.GetInstance().Release(string.Format(loading.ABNAME, curTexName), curTexName, curTex);
            }
            //有改变
            loading.backGroundTex.mainTexture = texture;
        } else {
            ResourceManager<Texture, TextureManager>.GetInstance().Release(abName, resName, texture);
        }
    }

    public void InitBackground() {
        // Runs only while no background has been chosen yet.
        if (string.IsNullOrEmpty(_randomBg)) {
            ChangeLoadingBg();
            RandomTips();
            tips.bitmapFont = UIManager.Instance.mFont;
        }
    }


    IEnumerator LoadCustomBgTexture() {//测试版本自定义背景图片
        // Downloads loading_bg.png from the URL built by HttpDownLoad. On error, it falls back to
        // the bundled login background.
        string path = HttpDownLoad.GetHttpUrl("loading_bg.png");
        WWW bgTexture = new WWW(path);
        yield return bgTexture;
        if (bgTexture.error == null) {
            backGroundTex.mainTexture = bgTexture.texture;
        } else {
            InitLoginBackground(false);
        }
    }

    public void InitLoginBackground(bool custom = false) {
        if (custom) {
            StartCoroutine(LoadCustomBgTexture());
        } else {
            // The non-custom path loads the background named 2 and skips the load when it is
            // already current.
            string randomBg = "2";
            if (randomBg != _randomBg && !string.IsNullOrEmpty(randomBg)) {
                _randomBg = randomBg;
                ResourceManager<Texture, TextureManager>.GetInstance().Load(string.Format(ABNAME, _randomBg), _randomBg, OnTexureLoaded, this);
            }
        }
        // The font is set immediately, even while a custom texture is still downloading.
        tips.bitmapFont = UIManager.Instance.mFont;
    }
}
