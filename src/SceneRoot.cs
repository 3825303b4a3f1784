/*
 * Entry object of the game scene. It keeps a static reference to itself and, on Start, hands
 * control to the state manager's UpdateState unless a test scene blocks it. CheckSceneLoading
 * creates the shared loading UI once and parents it under /_SceneRoot/UI.
 */
using UnityEngine;
using System.Collections;

// 游戏场景
public class SceneRoot : MonoBehaviour {
    public enum ETestScene {
        normal = 0,
        test_battle,
        test_maincity,
        test_login
    };

    public static SceneRoot instance;
    public int LevelID;
    // 测试场景
    public SceneRoot.ETestScene testScene = ETestScene.normal;

    // loading
    public static GameObject UILoading;
    // Splash
    public GameObject UISplash;
    public GameObject UISplashBG;
    public GameObject UISplashLogo;
    public GameObject UISplashLogoTxt;
    public GameObject UIUpdate;

    public void CheckSceneLoading() {
        // UILoading is static, so the prefab is instantiated only while no reference is held.
        if (UILoading == null) {
            UILoading = PrefabManager.Instantiate<GameObject>("UI/Window/UILoading");
            GameObjectTools.SetParent(UILoading, transform.Find("/_SceneRoot/UI").gameObject, false);
        }
    }

    void Awake() {
        instance = this;
    }

    void Start() {
        StartCoroutine("Splash");
    }

    IEnumerator Splash() {
        // Activates the loading UI only if CheckSceneLoading has already created it.
        if (UILoading != null)
            UILoading.SetActive(true);

        StartGame();
        yield return null;
    }

    private void StartGame() {
        // With bundles in use, the test scene setting is ignored. Without bundles, every test
        // value returns with no state change, so only normal reaches UpdateState.
        if (BundleManager.useBundle) {
            StateManager.Instance.ChangeState("UpdateState");
            return;
        }
        else if (testScene == ETestScene.test_battle) {
            return;
        }
        else if (testScene == ETestScene.test_maincity) {
            return;
        }
        else if (testScene == ETestScene.test_login) {
            return;
        }

        StateManager.Instance.ChangeState("UpdateState");
    }
}
