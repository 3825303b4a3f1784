/*
 * Base class for windows opened through UIManager. OpenWindow hooks the game return handler, sets
 * each panel's sorting order from the start order in its UIInfo, gives every child label not using
 * its own font the default bitmap font, and can hide the main UI or apply special-screen values.
 * CloseWindow removes the return hook, shows the main UI again and releases the prop items and
 * effects owned by this window. Close asks UIManager to close by the name set through SetName.
 * Static helpers clone templates under a parent, rescale particles and cameras, and size widgets
 * to the full screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBase : MonoBehaviour
{
    public bool mIsRemoveUIData;
    public bool mHasUIData;
    public bool mCantDestroy;
    public List<PanelsOnUI> mPanels = new List<PanelsOnUI>();   //需要显示的面板

    public bool useGameReturn = true;

    //直接打开时 是否需要隐藏主城一级界面
    public bool mHideMainUI = false;

    public Transform[] SpecialMobilePhoneScreenLeft;
    public Transform[] SpecialMobilePhoneScreenRight;
    private Camera meshCamera = null; //精灵网格物理模型

    protected UIInfo uq;

    public void SetName(string name)
    {
        // mName is the name Close passes to UIManager and the return log prints. If it was never
        // set, both use null.
        mName = name;
    }

    //取名字
    public string GetName()
    {
        // Returns the GameObject's name, which can differ from the mName set by SetName.
        return gameObject.name;
    }

    //取UI的info
    public UIInfo GetInfo()
    {
        return uq;
    }

    public virtual void OpenWindow(UIFont font, UIInfo info)
    {
        if (useGameReturn)
        {
            // This += is paired with the -= in CloseWindow. useGameReturn must hold the same value
            // at both calls, or the handler stays attached or its removal is skipped.
            Singleton<GameReturn>.Instance.onClickReturn += OnClickReturn;
        }

        for (int i = 0; i < mPanels.Count; ++i)
        {
            // For example, a start order of 100 and an mSortOrder of 2 give a sorting order of
            // 102.
            mPanels[i].mPanel.sortingOrder = info.mUIDetailInfo.mStartOrder + mPanels[i].mSortOrder;
        }

        setDefaultFont(transform, font);

        uq = info;

        //隐藏一级界面
        if (mHideMainUI)
        {
             UIManager.Instance.HideAllUI(true);
        }

        // Rect.zero means no special screen is set. Only windows with at least one non-empty side
        // array pass their transforms on.
        if (UIManager.Instance.SpecialMobilePhoneScreen != Rect.zero)
        {
            if ((SpecialMobilePhoneScreenLeft != null && SpecialMobilePhoneScreenLeft.Length > 0) ||
            (SpecialMobilePhoneScreenRight != null && SpecialMobilePhoneScreenRight.Length > 0))
            {
                UIManager.Instance.SetSpecialMPValue(SpecialMobilePhoneScreenLeft, SpecialMobilePhoneScreenRight);
            }
        }
    }

    public virtual void OnClickReturn()
    {
        Debug.Log("OnClickReturn:" + mName);
        Close();
    }

    public virtual void OnOpen()
    {
    }

    public virtual void Close()
    {
        UIManager.Instance.CloseUI(mName, true);
    }

    public virtual void CloseWindow()
    {
        if (useGameReturn)
        {
            Singleton<GameReturn>.Instance.onClickReturn -= OnClickReturn;
        }

        if (UIPropItemMgr.Instance != null)
        {
            // Releases every prop item this window obtained, such as the icons AuctionGoodItem
            // requests.
            UIPropItemMgr.Instance.ReleaseAll(this);
        }

        //========显示下方的UI========
        if (mHideMainUI)
        {
            UIManager.Instance.HideAllUI(false);
        }

        if (ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance())
        {
            ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().ReleaseAllEffect(this);
        }
    }

    public virtual void OnClickEvent(GameObject obj)
    {

    }

    //try to reconnect game.
    public virtual void ReConnect()
    {
    }

    public void SetMeshCameraActive(bool active)
    {
        // Looked up lazily and cached. If UIManager has no mesh camera, the lookup is tried again
        // on the next call.
        if (meshCamera == null)
        {
            meshCamera = UIManager.Instance.meshcamera;
        }

        if (meshCamera != null)
        {
            meshCamera.gameObject.SetActive(active);
            meshCamera.enabled = active;
        }
    }

    //------------------helper-----------------------

    public static GameObject Instantiate(GameObject template, Transform parent, string name)
    {
        // The local transform is captured before reparenting and put back afterwards, because
        // setting transform.parent keeps the world position and would change the local values.
        GameObject clone = Instantiate(template);

        Vector3 position = clone.transform.localPosition;
        Vector3 scale = clone.transform.localScale;
        Quaternion rotation = clone.transform.localRotation;

        clone.transform.parent = parent;

        clone.transform.localPosition = position;
        clone.transform.localScale = scale;
        clone.transform.localRotation = rotation;

        clone.SetActive(true);

        clone.name = name;

        return clone;
    }

    //手机方向不同   显示界面的特效有问题   UI添加特效的时候   需要执行一下   文字特效的大小随着UI REnderTexture大小缩小
    public static void resetUIParticleSize(Transform ts, float scale = 1)
    {
        if (ts != null)
        {
            // The ratio of the UI root's x scale to 0.0025. For example, a root scale of 0.005
            // gives 2, so a start size of 1 with scale 1 becomes 2. Each call multiplies again,
            // and children are handled recursively.
            float screenScale = GameInit.instance.mUIRoot.transform.localScale.x / 0.0025f;
            ParticleSystem ps = ts.GetComponent<ParticleSystem>();
            if (ps != null)
            {
                ps.startSize *= screenScale * scale;
            }

            for (int i = 0; i < ts.childCount; ++i)
            {
                resetUIParticleSize(ts.GetChild(i), scale);
            }
        }
    }

    //手机方向不同  调整UI摄像机的大小为竖屏方向的大小    UI显示的模型的大小调整正确
    public static void Reset3DCamreaSize(Camera ts, float scale = 1)
    {
        if (ts != null)
        {
            float screenScale = ScreenInfo.mDevelopHeight / ScreenInfo.Instance.mScreenHeight;
            // The field of view is 60 scaled by the development height over the screen height.
            ts.fieldOfView = 60 * screenScale;
        }
    }

    public static void SetWidgetSizeToFullScreen(UIWidget target, bool w, bool h, bool exchangeXY = false)
    {
        // Each size grows by 2 pixels. For example, a 1280 by 720 full screen gives width 1282 and
        // height 722. With exchangeXY the width takes 722 and the height 1282.
        int BORDER = 2;

        if (target != null)
        {
            int width = ScreenInfo.Instance.GetUIFullScreenWidth() + BORDER;
            int height = ScreenInfo.Instance.GetUIFullScreenHeight() + BORDER;

            if (w)
            {
                target.width =  exchangeXY ? height : width;
            }

            if (h)
            {
                target.height =  exchangeXY ? width : height;
            }
        }
    }

    //---------------private-------------------
    //value
    string mName;

    private void setDefaultFont(Transform ts, UIFont font)
    {
        // Walks the children depth-first. A UILabel on the root transform itself is not changed.
        for (int i = 0; i < ts.childCount; ++i)
        {
            Transform item = ts.GetChild(i);

            UILabel label = item.GetComponent<UILabel>();

            if ((label != null) && !label.mUseSelfFont)
            {
                label.bitmapFont = font;
            }

            if (item.childCount > 0)
            {
                setDefaultFont(item, font);
            }
        }
    }
}
