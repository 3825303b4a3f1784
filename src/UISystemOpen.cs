/*
 * Previews the next system to unlock on the main UI. Show runs on enable and on the
 * "Key_OpenSystem" and "Key_TargetReward" messages, and asks OpenSystemManager for the current
 * entry. With no entry the panel is hidden and its preview assets released. Otherwise it sets the
 * name, condition text and finish marker. When the entry differs from the previous one, it reloads
 * the preview as a 3D model through UIAddModelWithEffect or as a sprite with an optional effect,
 * each with an optional vertical ping-pong motion. Buttons open the detail popup or claim the
 * award through a server call.
 */
using UnityEngine;

public class UISystemOpen : MonoBehaviour
{
    [SerializeField] private UILabel mNextSysName;      // 系统名称
    [SerializeField] private UILabel mNextSysDesc;      // 系统描述
    [SerializeField] private UITexture mNextSysTex;     // 3d模型
    [SerializeField] private UISprite mNextSysSpr;      // 贴图
    [SerializeField] private UISystemDetails mDetails;  // 详细信息
    [SerializeField] private GameObject mRewardEft;            // 容器节点
    [SerializeField] private GameObject mFinishObj;
    [SerializeField] private GameObject mMainActObj;
    private UIAddModelWithEffect mAddModelComponent;

    private OpenSystemManager.SystemItem _mCurrentItemData;

    private string mUIEffectABName;
    private string mUIEffectName;

    //////////////Unity
    void Awake()
    {
        // The message listeners are added in Awake and removed in OnDestroy, so Show still runs
        // while the panel object is inactive and can reactivate it.
        mMainActObj.SetActive(true);
        Messenger<int>.AddListener("Key_OpenSystem", Show);
        Messenger<int>.AddListener("Key_TargetReward", Show);
    }

    void OnDestroy()
    {
        CloseSystemItem();
        Messenger<int>.RemoveListener("Key_OpenSystem", Show);
        Messenger<int>.RemoveListener("Key_TargetReward", Show);
    }

    void OnEnable()
    {
        Show();
    }

    public void Show(int param = 0)
    {
        var item = OpenSystemManager.Instance.GetCurrentItem();
        if (item != null)
        {
            // Whether the system is already opened decides between the finish marker and the
            // condition text.
            var complete = OpenSystemManager.Instance.IsOpened(item.sysId);
            UpdateShowItem(item, complete);
        }
        else
        {
            CloseSystemItem();
        }

    }

    private void CloseSystemItem()
    {
        ActivePanel(false);
        ReleaseModel();
        ReleasePic();
    }

    public void ShowDetailPanel()
    {
        if (_mCurrentItemData != null && mDetails != null)
        {
            var complete = OpenSystemManager.Instance.IsOpened(_mCurrentItemData.sysId);
            mDetails.Show(_mCurrentItemData, complete);
        }
    }

    public void GetAward()
    {
        if (_mCurrentItemData != null)
        {
            // The entry's index is sent to the server script "SOCmd". The detail popup closes
            // whether or not an entry was current.
            Networking.RemoteProcedureCall.CallServerScript("SOCmd", _mCurrentItemData.index);
        }
        mDetails.Close();
    }

   /// <summary>
    /// 更新显示信息
   /// </summary>
    void UpdateShowItem(OpenSystemManager.SystemItem item, bool complete)
    {
        // This is true when the same entry object is shown again. In that case only the texts
        // refresh and the loaded preview is kept.
        bool bNeedInit = (item == _mCurrentItemData);
        // The stored entry is cleared first. ActivePanel may activate the object, which runs
        // OnEnable and Show again before this call continues.
        _mCurrentItemData = null;
        if (ActivePanel(item != null))
        {
            _mCurrentItemData = item;

            mNextSysName.text = OpenSystemManager.Instance.GetSysName(item.sysId);
            if (complete)
            {
                mNextSysDesc.text =StringsMgr.GetString("");
            }
            else
            {
                mNextSysDesc.text = item.conditionDesc;
            }
            mFinishObj.SetActive(complete);

            if (!bNeedInit)
            {
                ReleasePic();
                ReleaseModel();
                if (_mCurrentItemData.ShowType == OpenSystemManager.eShowType.Model)
                {
                    mNextSysSpr.gameObject.SetActive(false);
                    mNextSysTex.gameObject.SetActive(true);
                    LoadModel();
                }
                else if (_mCurrentItemData.ShowType == OpenSystemManager.eShowType.Pic)
                {
                    mNextSysTex.gameObject.SetActive(false);
                    mNextSysSpr.gameObject.SetActive(true);
                    LoadPic();
                }
            }
        }
        else
        {
            CloseSystemItem();
        }
    }

    /// <summary>
    /// The requested state is returned so the caller can use the call as its branch condition.
    /// SetActive is skipped when the state already matches.
    /// </summary>
    private bool ActivePanel(bool bActive)
    {
        if (gameObject.activeSelf != bActive)
        {
            gameObject.SetActive(bActive);
        }
        return bActive;
    }

    private void LoadPic()
    {
        DynamicAtlasMgr.Instance.SetUISprite(mNextSysSpr, _mCurrentItemData.ResName);
        // The effect is loaded only when the entry names an effect bundle. Both names are first
        // formatted with the faction id.
        if (!string.IsNullOrEmpty(_mCurrentItemData.EffectAbName))
        {
            mRewardEft.SetActive(true);
            mUIEffectABName = GetTargetName(_mCurrentItemData.EffectAbName);
            mUIEffectName = GetTargetName(_mCurrentItemData.EffectName);
            ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(UIManager.Instance.mUIMain,
                mUIEffectABName, mUIEffectName, LoadUIEffectCallBack, this);

        }
        else
        {
            mRewardEft.SetActive(false);
        }

        // An existing TweenPosition is reused or one is added. For example, an offset of 10 moves
        // the sprite between +10 and -10 on Y. An offset of zero or less disables the tween and
        // resets the sprite to the origin.
        TweenPosition tween = mNextSysSpr.GetComponent<TweenPosition>();
        if (_mCurrentItemData.ResAnimMoveOffset > 0)
        {
            if (!tween)
            {
                tween = mNextSysSpr.gameObject.AddComponent<TweenPosition>();    
            }
            tween.style = UITweener.Style.PingPong;
            tween.from = Vector3.up * _mCurrentItemData.ResAnimMoveOffset;
            tween.to = Vector3.down * _mCurrentItemData.ResAnimMoveOffset;
            tween.enabled = true;
        }
        else
        {
            if (tween)
            {
                tween.enabled = false;
            }
            mNextSysSpr.transform.localPosition = Vector3.zero;
        }
    }

    void SetUIEffect(GameObject obj)
    {
        obj.transform.parent = mRewardEft.transform;
        obj.transform.localPosition = _mCurrentItemData.EffectPosOffset;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        obj.SetActive(true);
    }

    /// <summary>
    /// If the panel has been destroyed, the Unity null check fails and the loaded effect object is
    /// destroyed instead of being attached.
    /// </summary>
    private static void LoadUIEffectCallBack(Object Obj, string abName, string resName, object arg)
    {
        var sysPanel = arg as UISystemOpen;
        GameObject fxTarget = Obj as GameObject;
        if (sysPanel)
        {
            sysPanel.SetUIEffect(fxTarget);
        }
        else
        {
            Destroy(fxTarget);
        }
    }

    private void ReleasePic()
    {
        // Nothing is released when the resource manager instance no longer exists.
        if (!ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance())
        {
            return;
        }
        DynamicAtlasMgr.Instance.DelUISprite(mNextSysSpr, mNextSysSpr.spriteName);

        if (!string.IsNullOrEmpty(mUIEffectABName))
        {
            ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().ReleaseEffect(UIManager.Instance.mUIMain, mUIEffectABName, mUIEffectName);
            mUIEffectABName = null;
            mUIEffectName = null;
            //清空加载的特效
            var childCount = mRewardEft.transform.childCount;
            // Effect children are destroyed from the last index down to the first.
            for (int i = childCount -1 ; i >= 0; --i)
            {
                Destroy(mRewardEft.transform.GetChild(i).gameObject);
            }
        }
    }

    private void LoadModel()
    {
        // Any previous model is released before the new one is loaded.
        ReleaseModel();
        UIAddModelWithEffect.ModelWithEffectData tempData = new UIAddModelWithEffect.ModelWithEffectData();
        tempData.ModelTex = mNextSysTex;
        tempData.Pos = UIAddModelWithEffect.eModelDisplayPos.SystemOpen;
        tempData.ModelAbName = GetTargetName(_mCurrentItemData.ResAbName);
        tempData.ModelResName = GetTargetName(_mCurrentItemData.ResName);
        tempData.EffectAbName = GetTargetName(_mCurrentItemData.EffectAbName);
        tempData.EffectResName = GetTargetName(_mCurrentItemData.EffectName);
        tempData.EffectBindObj = _mCurrentItemData.EffectBindPoint;
        tempData.EffectBindOffset = _mCurrentItemData.EffectPosOffset;
        if (!mAddModelComponent)
        {
            mAddModelComponent = GetComponent<UIAddModelWithEffect>();
            if (!mAddModelComponent)
            {
                mAddModelComponent = gameObject.AddComponent<UIAddModelWithEffect>();
            }
            
        }
        mAddModelComponent.LoadModelAndEffect(tempData);

        if (_mCurrentItemData.ResAnimMoveOffset > 0)
        {
            // A ping-pong TweenPosition is added to the new model's root node, moving between
            // +offset and -offset on Y as in LoadPic.
            TweenPosition tween = mAddModelComponent.CurModelArgs.rootNode.AddComponent<TweenPosition>();
            tween.from = Vector3.up * _mCurrentItemData.ResAnimMoveOffset;
            tween.to =  Vector3.down * _mCurrentItemData.ResAnimMoveOffset;
            tween.style = UITweener.Style.PingPong;
        }
    }

    private string GetTargetName(string str)
    {
        // Resource names are patterns filled with the faction id. For example, "model_{0}" with
        // faction 3 becomes "model_3". A null name stays null.
        return str == null ? null : string.Format(str, Player.me.GetFactionId());
    }

    private void ReleaseModel()
    {
        if (mAddModelComponent)
        {
            mAddModelComponent.ReleaseModelAndEffect();
        }
    }
}
