using MXPack;
using UnityEngine;

/// <summary>
/// The boot scene's start, on _SceneRoot: keeps the scene's root across levels, hands the UI root,
/// its cameras and font to UIManager, and holds the settings the boot scene carries: the channel's
/// sign-in module type (AT_xxx), the payment type (PT_xxx), whether resources come from the package
/// or from sub-packages, and the updater that tells when the update is over.
/// </summary>
public class GameInit : MonoBehaviour
{
    public static GameInit instance;

    public Transform mUIRoot;
    public Camera mUICamera;
    public Camera mUIMeshCamera;
    public Camera mTopCamera;
    public UIFont mFont;

    public string accountType;
    public string mSelectPayType;
    public bool UseLocalResource;
    public bool UseSubPackage;
    public bool SubPackageSmallVer;
    public bool bIOSUnionPay;

    public AutoUpdateMgr mUpdater;

    void Awake()
    {
        instance = this;
        mUpdater = Singleton<AutoUpdateMgr>.Instance;
        DontDestroyOnLoad(gameObject);
        UIManager.Instance.InitUI(mUIRoot, mFont, mUICamera, mUIMeshCamera, mTopCamera);
    }
}
