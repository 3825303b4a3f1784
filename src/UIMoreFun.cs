/*
 * Presents a scratch-off picture: the player drags across a cover image to erase it and reveal the
 * picture beneath, after which an optional effect plays. The config id comes from UIMoreFunData,
 * the cover and picture textures load asynchronously, and Init runs only once both have arrived.
 * Init replaces the cover with a writable copy and counts its visible pixels. Each processed drag
 * stamps a mask into that copy, and once more than 60% of those pixels have been cleared, Finish
 * reveals the result. Input received before Init is ignored.
 */
using UnityEngine;

public class UIMoreFun : UIBase
{
    public UITexture mMask;
    public UITexture erase;
    public UITexture texture;
    public GameObject guide;

    public GameObject textureRoot;
    public GameObject finishRoot;
    public GameObject ClickToContinue;

    private GameObject effect_;

    private Texture2D mChange;
    private Texture2D mEraseSrc;
    private Texture2D mMask2D;
    private Vector2 offset;

    /// <summary>
    /// total counts cover pixels with alpha above 0; curColor counts pixels that strokes have
    /// erased past 0.8 alpha.
    /// </summary>
    private int total;
    private int curColor;

    int nCount = 0;

    private bool isInit_ = false;

    bool mCurrPressed = false;

    ErasePictureData config_;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        UIMoreFunData data = info.mUIData as UIMoreFunData;
        // Without UIMoreFunData the window uses config id 1; an unknown id loads nothing.
        int id = 1;
        if (data != null)
        {
            id = data.id;
        }
        ErasePictureData config =  ErasePictureSetting.Instance.GetErasePictureConfig(id);
        if (config != null)
        {
            config_ = config;
            LoadResources();
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        ReleaseResource();

        // The task target is only reported when the scratch area was initialized.
        if (!isInit_) return;
        TaskManager.Instance.SetCompleteTarget(7);
    }

    public void Finish()
    {
        erase.gameObject.SetActive(false);
        // With waitForClick, a continue prompt is shown and OnContinue later plays the effect.
        if (config_.waitForClick)
        {
            ClickToContinue.SetActive(true);
        }
        else
        {
            PlayEffect();
        }
    }

    public void OnContinue()
    {
        ClickToContinue.SetActive(false);
        PlayEffect();
    }

    public void PlayEffect()
    {
        finishRoot.SetActive(true);
        if (config_.hideTextureWhenPlayEffect)
        {
            texture.gameObject.SetActive(false);
        }
    }

    public override void OnClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "close":
                {
                    Close();
                    break;
                }
            default:
                break;
        }
    }

    //=====================================================================

    private void TextureLoaded(UnityEngine.Object rObj, string abName, string resName, System.Object arg)
    {
        UnityEngine.Texture rTexture = rObj as UnityEngine.Texture;
        UITexture uiTexture = arg as UITexture;
        // If the target widget or the texture is missing, the asset is handed back to the manager
        // instead of being shown.
        if (uiTexture == null)
        {
            ResourceManager<UnityEngine.Texture, ManyMgrs.TextureManager>.GetInstance().Release(abName, resName, rTexture);
            return;
        }

        if (rTexture == null)
        {
            ResourceManager<UnityEngine.Texture, ManyMgrs.TextureManager>.GetInstance().Release(abName, resName, rTexture);
            return;
        }

        uiTexture.mainTexture = rTexture;
        uiTexture.MakePixelPerfect();
        // The two textures may arrive in either order, and whichever finishes second triggers
        // Init.
        if(IsReady())
        {
            Init();
        }
    }

    private void EffectResourceLoadCallback(UnityEngine.Object obj, string abName, string resName, System.Object arg)
    {
        UIMoreFun panel = arg as UIMoreFun;
        if (panel == null) return;
        GameObject gObj = obj as GameObject;
        if (gObj == null) return;
        panel.effect_ = gObj;
        // The effect is placed under finishRoot with a neutral transform, so it appears when
        // PlayEffect activates that root.
        gObj.transform.parent = panel.finishRoot.transform;
        gObj.transform.localPosition = Vector3.zero;
        gObj.transform.localRotation = Quaternion.identity;
        gObj.transform.localScale = Vector3.one;
    }

    private bool IsReady()
    {
        return erase.mainTexture != null && texture.mainTexture != null;
    }

    private void LoadResources()
    {
        ResourceManager<Texture, ManyMgrs.TextureManager>.GetInstance().Load(config_.eraseAbName, config_.eraseResName,
            TextureLoaded, erase);
        ResourceManager<Texture, ManyMgrs.TextureManager>.GetInstance().Load(config_.textureAbName, config_.textureResName,
            TextureLoaded, texture);
        if (!string.IsNullOrEmpty(config_.effectAbName) && !string.IsNullOrEmpty(config_.effectResName))
        {
            ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance()
                .LoadEffect(this, config_.effectAbName, config_.effectResName, EffectResourceLoadCallback, this);
        }
    }

    private void ReleaseResource()
    {
        if (config_ == null) return;
        // After Init, erase shows the copy, so the loaded asset is held in mEraseSrc and released
        // from there; the copy is destroyed separately.
        ResourceManager<Texture, ManyMgrs.TextureManager>.GetInstance().Release(config_.eraseAbName, config_.eraseResName, mChange != null ? mEraseSrc : erase.mainTexture);
        if (mChange != null)
        {
            UnityEngine.Object.Destroy(mChange);
            mChange = null;
        }
        ResourceManager<Texture, ManyMgrs.TextureManager>.GetInstance().Release(config_.textureAbName, config_.textureResName, texture.mainTexture);
    }

    private void Init()
    {
        total = 0;
        mMask2D = mMask.mainTexture as Texture2D;

        Texture2D rTex = (erase.mainTexture as Texture2D);
        mEraseSrc = rTex;
        // The copy uses the widget's size and the source texture's format, and pixels are copied
        // from the source starting at the origin.
        mChange = new Texture2D(erase.width, erase.height, rTex.format, false);

        Color[] arr = rTex.GetPixels();
        mChange.SetPixels(0, 0, rTex.width, rTex.height, arr);
        mChange.Apply();
        erase.mainTexture = mChange;

        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i].a > 0)
            {
                total++;
            }
        }

        {
            // Finds the bottom-left corner of the cover in screen pixels, which is used to turn
            // touch positions into texture coordinates.
            Vector3 left = erase.transform.localPosition - Vector3.right * erase.width / 2 - Vector3.up * erase.height / 2;
            Vector3 leftWorld = erase.transform.parent.TransformPoint(left);
            var leftScreen = UIManager.Instance.uicamera.GetComponent<Camera>().WorldToScreenPoint(leftWorld);
            offset = new Vector2(leftScreen.x, leftScreen.y);
        }
        textureRoot.SetActive(true);
        isInit_ = true;
    }

    void OnPress(bool isPressed)
    {
        if (!isInit_) return;
        mCurrPressed = isPressed;
    }

    void OnDrag(Vector2 delta)
    {
        if (!isInit_) return;
        if (!mCurrPressed) return;
        // The touch position relative to that corner, scaled by mZoom, gives the pixel under the
        // finger; points outside the cover are ignored.
        var pos = (UICamera.currentTouch.pos - offset) * ScreenInfo.Instance.mZoom;
        if (pos.x < 0 || pos.x > erase.mainTexture.width || pos.y < 0 || pos.y > erase.mainTexture.height)
            return;
        nCount++;
        // Only every second drag event is applied, which halves the work of rewriting the texture.
        if (nCount % 2 != 0)
        {
            return;
        }

        SetTexture((int)pos.x, (int)pos.y);

        if (guide.activeSelf)
        {
            guide.SetActive(false);
        }
    }

    private void SetTexture(int nX, int nY)
    {
        // Centers the mask on (nX, nY): i and x walk over cover pixels, while j and y index the
        // mask's row and column.
        for (int i = nY - mMask2D.height / 2, j = 0; i < nY + mMask2D.height / 2; i++, j++)
        {
            if (i < 0 || i > erase.mainTexture.height) continue;
            for (int x = nX - mMask2D.width / 2, y = 0; x < nX + mMask2D.width / 2; x++, y++)
            {
                if (x < 0 || x > erase.mainTexture.width) continue;

                Color raster = mMask2D.GetPixel(y, j);
                Color sourceColor = mChange.GetPixel(x, i);

                if (sourceColor.a <= 0 || raster.a <= 0) continue;
                // The mask's alpha is subtracted from the cover pixel's alpha, so repeated strokes
                // fade the pixel step by step.
                mChange.SetPixel(x, i, new Color(sourceColor.r, sourceColor.g, sourceColor.b, sourceColor.a - raster.a));
                // A pixel is counted on the stroke that brings its alpha from 0.8 or more down to
                // 0.8 or less.
                if (sourceColor.a >= 0.8f && (sourceColor.a - raster.a) <= 0.8f)
                {
                    curColor++;
                }
            }
        }
        // Apply uploads all of a stroke's stamped pixels in one call.
        mChange.Apply();

        // For 10,000 visible cover pixels, Finish runs once curColor exceeds 6,000.
        if ((total) * 0.6f < curColor)
        {
            Finish();
        }
    }
}
