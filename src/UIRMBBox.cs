/*
 * Shows a purchasable box window for one box id. OpenWindow reads the id from UIRMBBoxData (1 if
 * none is passed), looks up that box's settings, activates the matching info child, fills the
 * reward grid and shows either a 2D picture with an optional effect or a job-specific 3D model. A
 * click with consume type 1 closes the window and starts an in-app purchase. Any other consume
 * type buys at once when the player has enough currency, or opens a direct-exchange prompt with
 * Buy as its callback. CloseWindow releases what was loaded.
 */
using Networking;
using UnityEngine;

public class UIRMBBox : UIBase {
    //~ Fields ........................................................................................

    public UIGrid mGrid;
    public GameObject mBuyBtn;
    public UIAddModelWithEffect mModelInfo;
    public UITexture mModelTex;
    public UITexture mPicTex;
    public GameObject infoObjs;
    public UIPropItem mTempItem;

    /// <summary>
    /// Handle to the picture texture loaded by the picture branch of ShowModelOrPic; CloseWindow
    /// releases it only when it is not null.
    /// </summary>
    private UITextureContext mTexContent;
    /// <summary>
    /// Box id used for the settings lookup, the info child index (curId - 1) and the server consume
    /// call.
    /// </summary>
    private int curId = 1;

    //~ Methods .......................................................................................

    public override void OpenWindow(UIFont font, UIInfo info) {
        base.OpenWindow(font, info);
       
        // Without box data the previous curId is kept, so the window shows the last box shown, or
        // box 1.
        if (info != null && info.mUIData != null) {
            UIRMBBoxData mData = info.mUIData as UIRMBBoxData;
            curId = mData.nId;
        }

        RMBBoxSetting.RmbBoxInfo _info = RMBBoxSetting.Instance.GetRmbBoxInfo(curId);
        // ShowInfoObj reads curId, so it has to run after the id is taken from the opening data.
        ShowInfoObj();
        InitUI(_info);
        ShowModelOrPic(_info);
    }

    private void ShowModelOrPic(RMBBoxSetting.RmbBoxInfo info) {
        // An empty bundle name shows neither picture nor model, and both textures keep their
        // previous active state.
        if (string.IsNullOrEmpty(info.AbName)) {
            return;
        }
        // A showType above 1 selects the 2D picture; 0 or 1 selects the model.
        if (info.showType > 1) {
            mTexContent = UIHelper.LoadTex(info.AbName, info.resName, mPicTex);
            mPicTex.transform.localScale = info.picScal;
            mPicTex.transform.localPosition = info.picPos;
            TweenPosition tp = mPicTex.GetComponent<TweenPosition>();
            tp.from = info.picPos;
            // The tween moves the picture vertically from its configured position by
            // picTweenOffset: with picPos.y at 10 and an offset of 5, y moves between 10 and 15.
            tp.to = new Vector3(info.picPos.x, info.picPos.y + info.picTweenOffset,info.picPos.z);
            if (!string.IsNullOrEmpty(info.effectAbName)) {
                UIWealLoadEffect1 effect = mPicTex.GetComponent<UIWealLoadEffect1>();
                // Any earlier effect on the picture is reset before the configured one is
                // initialised.
                effect.ResetEffect();
                // 特效层级  考虑和NGUI窗口层级匹配
                int layerSort = 100;
                // The sorting order is 100 when no parent panel is found, otherwise five above the
                // enclosing panel's order, so the effect draws over that panel.
                UIPanel panel = NGUITools.FindInParents<UIPanel>(mPicTex.gameObject);
                if (panel != null) {
                    layerSort = panel.sortingOrder + 5;
                }
                effect.InitEffect(info.effectAbName, info.effectResName, 1f,info.bindPos,false, layerSort, Layers.NGUI);
            }
            mPicTex.gameObject.SetActive(true);
            mModelTex.gameObject.SetActive(false);
        }
        else {
            mPicTex.gameObject.SetActive(false);
            mModelTex.gameObject.SetActive(true);
            UIAddModelWithEffect.ModelWithEffectData mdata  = new UIAddModelWithEffect.ModelWithEffectData();
            // Model and resource names are resolved per player job from the configured base names.
            mdata.ModelAbName = UIHelper.GetNameByJob(info.AbName);
            mdata.ModelResName = UIHelper.GetNameByJob(info.resName);
            mdata.EffectAbName = info.effectAbName;
            mdata.EffectResName = info.effectResName;
            mdata.EffectBindObj = info.bindPoint;
            mdata.EffectBindOffset = info.bindPos;
            mdata.Pos = UIAddModelWithEffect.eModelDisplayPos.RmbBoxShow;
            mdata.ModelTex = mModelTex;
            mModelInfo.LoadModelAndEffect(mdata);
        }
    }

    private void ShowInfoObj() {
        // The children of infoObjs follow box ids in order: only the child at index curId - 1
        // stays active, so with curId 3 only the third child is shown.
        for (int i = 0; i < infoObjs.transform.childCount; i++) {
            if (i == curId - 1) {
                infoObjs.transform.GetChild(i).gameObject.SetActive(true);
            } else {
                infoObjs.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    private void InitUI(RMBBoxSetting.RmbBoxInfo info) {
        if (info != null) {
            // The template stays hidden, and each reward gets a clone named by its index in the
            // reward list.
            mTempItem.gameObject.SetActive(false);
            for (int i = 0; i < info.mReward.Count; i++) {
                GameObject obj = mGrid.AddChildFromTemplate(mTempItem.gameObject, i.ToString());
                UIPropItem item = obj.GetComponent<UIPropItem>();
                item.Init(info.mReward[i], 3);
                item.FastSetClickDefault(null);
            }
            // The layout runs once, after all rewards are added.
            mGrid.Reposition();
        }
    }


    public override void OnClickEvent(GameObject obj) {
        RMBBoxSetting.RmbBoxInfo info = RMBBoxSetting.Instance.GetRmbBoxInfo(curId);
        if (info.nConsumeType == 1) {
            Close();
            IAPManager.Instance.DoIapBuy(info.payId, 10);
        } else {
            // With enough currency of the configured type the box is bought at once; otherwise the
            // exchange prompt asks only for the shortfall (cost 100 with 30 held asks for 70).
            if (Player.me.GetMyECNum((int)info.mCurrencyType) >= info.mCurrencyNum) {
                Buy(curId);
            } else {
                UIManager.Instance.ShowDirectExchange(info.mCurrencyType, info.mCurrencyNum - Player.me.GetMyECNum((int)info.mCurrencyType), new DelegateMulti(Buy), curId);

            }
        }
    }

    /// <summary>
    /// The callback parameters are ignored; the server consume command uses the current curId, and
    /// then the window closes.
    /// </summary>
    private void Buy(params object[] parameters) {
        RemoteProcedureCall.CallServerScript("TimeLimitRechargeCmd", "Consume", curId);
        Close();
    }

    public override void CloseWindow() {
        base.CloseWindow();
        // Model and effect are released on every close; the picture texture only when one was
        // loaded.
        mModelInfo.ReleaseModelAndEffect();
        if (mTexContent != null) { 
            mTexContent.Release();
        }
    }
}

/// <summary>
/// Carries the box id that OpenWindow copies into curId.
/// </summary>
public class UIRMBBoxData : UIData {
    public int nId;

    public UIRMBBoxData(int id) {
        nId = id;
    }
}
