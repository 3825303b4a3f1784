/*
 * Shows a message at the bottom with its background sized to the text, then fades it with an alpha
 * tween whose delay equals the display time. The tween's finish callback hides the object.
 */
using UnityEngine;

public class UIBottomTips : MonoBehaviour
{
    public UIMainGeneralItem mTips;
    public TweenAlpha alpha;

    public static UIBottomTips Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
    }

    public void Show(string msg, float showTime = 1.0f)
    {
        mTips.mDes.text = msg;
        UIHelper.FixedBgSizeByLabel(mTips.mDes, mTips.mIcon, new Vector2(70, 16));

        alpha.gameObject.SetActive(true);
        alpha.delay = showTime;
        alpha.ResetToBeginning();
        alpha.PlayForward();
    }

    public void OnTweenOver(GameObject obj)
    {
        obj.SetActive(false);
    }
}
