using UnityEngine;

public class UIBindAccount : UIBase
{
    public GameObject mIOSPage;
    public GameObject mAndroidPage;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
#if UNITY_ANDROID
        mAndroidPage.SetActive(true);
        mIOSPage.SetActive(false);
#else
        mAndroidPage.SetActive(false);
        mIOSPage.SetActive(true);
#endif
    }

    public override void OnClickEvent(GameObject obj)
    {
        GameData.Instance.ntModule.switchAccount("bindAccount");
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }
}
