/*
 * A tabbed window component that builds its tab buttons, switches between panels, and can show a
 * 3D character model. The tab list is filtered to opened functions and turned into grid buttons. A
 * click is parsed back into an eFunctionType, and Init swaps the active target UI and notifies
 * RefreshEvent. For the model, a static "roleParent" object far from the scene holds the shared
 * mesh camera and the character, and ResetModle undoes that setup. Because the model state is
 * static, all windows share one display. While the window is enabled, the main camera is replaced
 * by a captured still image.
 */
using Networking;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBaseWindow : MonoBehaviour
{
    /// <summary>
    /// The grid's first child is used as the template for tab buttons, so the grid needs at least
    /// one child before SetTypeBtns runs.
    /// </summary>
    public UIGrid mFuncGrid;

    /// <summary>
    /// Index i here and index i in mTypeBtns describe the same tab; the selection and tip code
    /// depend on that pairing.
    /// </summary>
    public List<UIBaseWindowInfo> mTypeInfos;
    
    /// <summary>
    /// Filled only by InitBtns during a rebuild, in the order items are handed to it.
    /// </summary>
    public List<UIMainGeneralItem> mTypeBtns;

    public UISprite mTitleSpr;

    public UISprite mLineSpr;

    public UISprite mLinePendant;

    /// <summary>
    /// Its transform's scale and position set the on-screen model area, and its parent is activated
    /// to show that area. Its mTarget receives the model anchor, and its UITexture is used when
    /// rendering to a texture.
    /// </summary>
    public RotateObj mRotateObj;

    /// <summary>
    /// 刷新函数
    /// </summary>
    public Action<eFunctionType> RefreshEvent;

    /// <summary>
    /// 功能可用条件
    /// </summary>
    public Func<eFunctionType, bool> CheckEvent;

    /// <summary>
    /// 第一次打开
    /// </summary>
    protected bool mFirstOpen = true;

    /// <summary>
    /// 当前面板的打开类型
    /// </summary>
    protected eFunctionType mCurrOpen;

    /// <summary>
    /// Stays false until the first button build, which forces a rebuild on the first SetTypeBtns
    /// call even when needRefresh is false.
    /// </summary>
    protected bool mIsInit;

    /// <summary>
    /// Null until the first SetTypeBtns call.
    /// </summary>
    protected List<UIBaseWindowInfo> mAllWindowInfo;

    /// <summary>
    /// Read-only view of the current tab; it is None after SetTypeBtns finds no tab for it.
    /// </summary>
    public eFunctionType curOpen
    {
        get
        {
            return mCurrOpen;
        }
    }

    /// <summary>
    /// 用于界面打开时停止主界面渲染
    /// </summary>
    public bool pauseCameraOnOpen = true;

    /// <summary>
    /// Click handler for tab buttons. For example, a button named "type_2_Wash" splits into "type",
    /// "2" and "Wash", and Init(Wash) is called. Init returns at once if that tab is already
    /// current.
    /// </summary>
    public virtual void OnClickEvent(GameObject obj)
    {
        // The name splits into three parts, with the enum name (which may hold underscores) last,
        // as InitBtns writes it. Enum.Parse throws on a name that isn't an eFunctionType member.
        string[] arr = obj.name.Split(new[] { '_' }, 3);
        if (arr[0].Equals("type") && arr.Length == 3)
        {
            eFunctionType type = (eFunctionType)Enum.Parse(typeof(eFunctionType), arr[2]);
            // None and Max act as bounds, so only values strictly between them switch tabs.
            if (type > eFunctionType.None && type < eFunctionType.Max)
            {
                Init(type);
            }
        }
    }

    /// <summary>
    /// With needRefresh set, whatever mTypeInfos holds at the moment of the call becomes the base
    /// list. A caller that assigns a new list first therefore gets that list filtered.
    /// </summary>
    public virtual void SetTypeBtns(bool needRefresh = true)
    {
        // From here mTypeInfos holds only the opened types, and mAllWindowInfo holds the full list
        // from the first call or the last refresh. Each call filters that full list again, so a type
        // unlocked later is brought back.
        if (mAllWindowInfo == null || needRefresh)
        {
            mAllWindowInfo = mTypeInfos;
        }
        mTypeInfos = new List<UIBaseWindowInfo>();
        for (int i = 0; i < mAllWindowInfo.Count; i++)
        {
            if (OpenSystemManager.Instance.IsOpened(mAllWindowInfo[i].mType))
            {
                mTypeInfos.Add(mAllWindowInfo[i]);
            }
        }
        // A full rebuild of the buttons happens on the first call, when needRefresh is set, or when
        // the tab count changed. Otherwise only the selection state below is refreshed.
        if (!mIsInit || needRefresh || mTypeBtns.Count != mTypeInfos.Count)
        {
            // InitBtns appends to this list, so without the clear the old buttons would stay at
            // the front and the indexes would no longer match mTypeInfos.
            mTypeBtns.Clear();
            if (mTypeInfos.Count > 0)
            {
                mFuncGrid.gameObject.SetActive(true);
                // InitBtns is the per-item callback, which adds each item to mTypeBtns and names
                // it after its type. The selection loop below reads mTypeBtns[i] for every i in
                // mTypeInfos, so both lists must end up the same length.
                UIHelper.InitItem(mFuncGrid.transform, mFuncGrid.transform.GetChild(0).GetComponent<UIMainGeneralItem>(), mTypeInfos.Count, InitBtns);
                mFuncGrid.Reposition();
                if (mLineSpr)
                {
                    if (!mLineSpr.gameObject.activeSelf)
                    {
                        mLineSpr.gameObject.SetActive(true);
                    }
                    // The line grows by one cell per tab above a base of 152. With 4 tabs and a
                    // cellHeight of 100, the height is 152 + 400 = 552.
                    mLineSpr.height = 152 + mTypeInfos.Count * (int)mFuncGrid.cellHeight;
                }
            }
            else
            {
                mFuncGrid.gameObject.SetActive(false);
                if (mLineSpr && mLineSpr.gameObject.activeSelf)
                {
                    mLineSpr.gameObject.SetActive(false);
                }
            }
            if (mLinePendant && mLineSpr)
            {
                // The pendant hangs 5 units above the line's bottom end. A height of 552 puts it
                // at y = -547. Without mLineSpr the pendant is left where it is.
                mLinePendant.transform.localPosition = Vector3.down * (mLineSpr.height - 5);
            }
            mIsInit = true;
        }
        // Marks exactly the current tab as selected. If the current type is no longer among the
        // opened tabs, it is reset to None, so the next Init for any tab is not stopped by the
        // same-type check.
        if (mTypeInfos.Count > 0)
        {
            bool hasType = false;
            for (int i = 0; i < mTypeInfos.Count; i++)
            {
                if (mTypeInfos[i].mType == curOpen)
                {
                    hasType = true;
                }
                SetBtnSelInfo(mTypeBtns[i], mTypeInfos[i].mType, mTypeInfos[i].mType == curOpen);
            }
            if (!hasType)
            {
                mCurrOpen = eFunctionType.None;
            }
        }
    }

    /// <summary>
    /// The name format "type_{index}_{type}" gives, for example, "type_0_Wash", which is the format
    /// OnClickEvent parses. The mExtObj tip marker starts hidden, and SetFuncTipsState shows it
    /// later.
    /// </summary>
    protected virtual void InitBtns(UIMainGeneralItem item, int index)
    {
        mTypeBtns.Add(item);
        item.name = string.Format("type_{0}_{1}", index, mTypeInfos[index].mType);
        if(item.mExtObj != null)
        {
            item.mExtObj.SetActive(false);
        }
    }

    /// <summary>
    /// Switches to the tab for open. A single pass finds the new target and the current tab's
    /// target. hasResult ends as 0 when no tab exists, 1 when the tab exists but has no target or
    /// is locked, and 2 when it can be shown.
    /// </summary>
    public virtual void Init(eFunctionType open, bool ignoreSameFunc = false)
    {
        if (open == mCurrOpen && !ignoreSameFunc)
        {
            return;
        }
        int hasResult = 0;
        GameObject newTarget = null;
        GameObject prevTarget = null;
        string titleSpriteName = "";
        for (int i = 0; i < mTypeInfos.Count; i++)
        {
            if (mTypeInfos[i].mType == open)
            {
                if (mTypeInfos[i].mTargetUI && OpenSystemManager.Instance.IsOpened(mTypeInfos[i].mType))
                {
                    hasResult = 2;
                    newTarget = mTypeInfos[i].mTargetUI;
                    titleSpriteName = mTypeInfos[i].mTitleSpriteName;
                }
                else
                {
                    hasResult = 1;
                }
                // With nothing open there is no previous target to look for, so the scan stops at
                // the first match. Otherwise it continues so that a current tab listed later can
                // still set prevTarget.
                if (mCurrOpen == eFunctionType.None)
                {
                    break;
                }
            }
            else if (mTypeInfos[i].mType == mCurrOpen)
            {
                prevTarget = mTypeInfos[i].mTargetUI;
            }
        }
        if (hasResult == 1)
        {
            // A locked or target-less tab only shows a screen tip; mCurrOpen and the panels stay
            // unchanged.
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_NO_OPEN"));
            return;
        }
        else if (hasResult == 0)
        {
            Debug.LogErrorFormat("not exist ui:{0} in {1}", open, gameObject.name);
            return;
        }
        else
        {
            // CheckEvent can veto the switch and leave all state as it was. An error is logged
            // only if the veto happens before any successful switch.
            if (CheckEvent != null && !CheckEvent(open))
            {
                if (mFirstOpen)
                {
                    Debug.LogErrorFormat("first open the ui:{0},but the ui is unavailable", open);
                }
                return;
            }
        }
        mFirstOpen = false;
        // mCurrOpen must be set before SetTypeBtns(false) so that the selection loop highlights
        // the new tab. That call rebuilds buttons only if the tab count changed.
        mCurrOpen = open;
        // Tabs that share one target UI keep it active, and only RefreshEvent tells that UI which
        // type is now shown.
        if (prevTarget != newTarget)
        {
            if (prevTarget)
            {
                prevTarget.SetActive(false);
            }
            if (newTarget)
            {
                newTarget.SetActive(true);
            }
        }
        SetTypeBtns(false);
        if (RefreshEvent != null)
        {
            RefreshEvent(mCurrOpen);
        }
        // The title sprite changes only when the tab defines a name, so a tab without one keeps
        // the previous title.
        if (mTitleSpr && !string.IsNullOrEmpty(titleSpriteName))
        {
            mTitleSpr.spriteName = titleSpriteName;
            mTitleSpr.MakePixelPerfect();
        }
    }

    /// <summary>
    /// A selected button gets the "c_24" background and other buttons get "c_25". The icon name
    /// comes from GetFuncSpriteName with the same sel flag.
    /// </summary>
    protected virtual void SetBtnSelInfo(UIMainGeneralItem item, eFunctionType type, bool sel)
    {
        if (sel)
        {
            item.GetComponent<UIButton>().normalSprite = "c_24";
        }
        else
        {
            item.GetComponent<UIButton>().normalSprite = "c_25";
        }
        item.mExtSpr.MakePixelPerfect();
        DynamicAtlasMgr.Instance.SetUISprite(item.mIcon, GetFuncSpriteName(type, sel));
        item.mIcon.MakePixelPerfect();
    }

    /// <summary>
    /// A suffix of 0 means selected and 1 means unselected; for example, Refine unselected gives
    /// "func_xilian_1". Grouped types share one icon. Any other type uses its lowercased enum name,
    /// so a member spelled AbC gives "func_abc_0" when selected.
    /// </summary>
    public static string GetFuncSpriteName(eFunctionType type,bool sel)
    {
        switch (type)
        {
            case eFunctionType.Wash:
            case eFunctionType.Refine:
                return string.Format("func_xilian_{0}", sel ? 0 : 1);
            case eFunctionType.FamilyActivity:
                return string.Format("func_familyactivity_{0}", sel ? 0 : 1);
            case eFunctionType.Godtool:
            case eFunctionType.GodGem:
            case eFunctionType.TshGem:
            case eFunctionType.Meridian:
                return string.Format("func_godweapon_{0}", sel ? 0 : 1);
            default:
                return string.Format("func_{0}_{1}", type.ToString().ToLower(), sel ? 0 : 1);
        }
    }

    /// <summary>
    /// Finds the first tab for func and toggles its tip marker. Nothing happens when the type is
    /// not among the opened tabs or its button has not been built, which the i &lt; Count guard
    /// checks.
    /// </summary>
    public void SetFuncTipsState(eFunctionType func, bool show)
    {
        if (mTypeInfos != null)
        {
            for (int i = 0; i < mTypeInfos.Count; i++)
            {
                if (mTypeInfos[i].mType == func)
                {
                    if (i < mTypeBtns.Count && mTypeBtns[i].mExtObj)
                    {
                        mTypeBtns[i].mExtObj.SetActive(show);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// One overlay shared by every window. It is created on first use and kept across scene loads.
    /// </summary>
    static UITexture screenShot = null;

    /// <summary>
    /// The frame captured when the window opens; PlayMainCamera destroys it.
    /// </summary>
    static Texture2D screenShotTexture = null;

    /// <summary>
    /// Holds the mesh camera's local position, euler rotation and scale at indexes 0, 1 and 2,
    /// saved before reparenting so that ResetModle can restore them.
    /// </summary>
    Vector3[] mMeshCamera = new Vector3[3];

    /// <summary>
    /// Set only when a wing was requested, and cleared by ResetModle. The wing coroutines and
    /// Update read these four fields.
    /// </summary>
    AvatarMesh m_PlayerMesh;

    AvatarMesh m_OtherPlayerMesh;

    AvatarMesh m_PlayerWingMesh;

    AvatarMesh m_OtherPlayerWingMesh;

    /// <summary>
    /// uiBase must be set before setModel, because setModel calls uiBase.SetMeshCameraActive.
    /// </summary>
    public void ShowModel(UIBase ui, bool _isRenderToTex = false, bool _isShowWing = false)
    {
        if (!mRotateObj)
            return;
        mRotateObj.transform.parent.gameObject.SetActive(true);                

        uiBase = ui;
        uiBaseWindow = this;
        setModel(_isRenderToTex, _isShowWing);

    }

    /// <summary>
    /// Same flow as ShowModel, but the model is built from a profile instead of the local player's
    /// live mesh.
    /// </summary>
    public void ShowOtherModel(Networking.ProfileInfo info, UIBase ui, bool _isRenderToTex = false, bool _isShowWing = false)
    {
        if (!mRotateObj)
            return;
        mRotateObj.transform.parent.gameObject.SetActive(true);
        

        uiBase = ui;
        uiBaseWindow = this;

        setOtherModel(info, _isRenderToTex, _isShowWing);
    }

    /// <summary>
    /// Releases any wing and body meshes first. If a model root exists, it then destroys the role,
    /// puts the mesh camera back and clears the root and the statics.
    /// </summary>
    public void ResetModle()
    {
        if (m_PlayerMesh != null)
        {
            m_PlayerMesh.ReleaseAll();
            m_PlayerMesh = null;
        }
        if (m_OtherPlayerMesh != null)
        {
            m_OtherPlayerMesh.ReleaseAll();
            m_OtherPlayerMesh = null;
        }
        if (m_PlayerWingMesh != null)
        {
            m_PlayerWingMesh.ReleaseAll();
            m_PlayerWingMesh = null;
        }
        if (m_OtherPlayerWingMesh != null)
        {
            m_OtherPlayerWingMesh.ReleaseAll();
            m_OtherPlayerWingMesh = null;
        }
        if (TaiZi != null)
        {
            // If the root exists but mRole is gone, this returns before TaiZi, uiBase and
            // uiBaseWindow are cleared.
            if (!mRole)
                return;
            mRole.transform.localScale = Vector3.one;
            AvatarMesh mesh = mRole.transform.GetChild(0).GetComponent<AvatarMesh>();
            Animator actorAnimator = mesh.GetAnimator();
            mesh.ReleaseAll();
            if (actorAnimator)
            {
                actorAnimator.transform.localScale = Vector3.one;
            }

            GameObject.Destroy(mRole);
            // The saved camera values are reapplied after unparenting. The culling mask is set
            // back to UIMesh alone, which drops the Vfx layer that setup added.
            var cam = UIManager.Instance.meshcamera;
            cam.transform.parent = null;
            cam.transform.localPosition = mMeshCamera[0];
            cam.transform.localRotation = Quaternion.Euler(mMeshCamera[1]);
            cam.transform.localScale = mMeshCamera[2];
            cam.rect = mMeshCameraView;
            cam.fieldOfView = mMeshCameraField;
            cam.clearFlags = CameraClearFlags.Depth;
            cam.cullingMask = LayerMasks.UIMesh;
            uiBase.SetMeshCameraActive(false);
            GameObject.Destroy(TaiZi);
        }
        TaiZi = null;
        uiBase = null;
        uiBaseWindow = null;
    }

    /// <summary>
    /// The AvatarMesh sits on the "anchor" object, which is mRole's only child.
    /// </summary>
    public AvatarMesh GetAvataMesh()
    {
        if (mRole == null)
            return null;
        return mRole.transform.GetChild(0).GetComponent<AvatarMesh>();
    }

    /// <summary>
    /// Reapplies one equipment part from the local player to the displayed model. The childCount
    /// guard covers a role whose anchor does not exist.
    /// </summary>
    public void RefreshRoleMesh(ePlayerActorEquipPart part)
    {
        if (mRole != null && mRole.transform.childCount > 0)
        {
            AvatarMesh mesh = mRole.transform.GetChild(0).GetComponent<AvatarMesh>();
            Player.me.SetRoleMeshPart(mesh, part);
        }
    }

    /// <summary>
    /// Shared root for the model and the mesh camera. Whether it is null decides if setup creates
    /// it and if ResetModle tears the scene down.
    /// </summary>
    static GameObject TaiZi = null;

    /// <summary>
    /// Set by ShowModel and ShowOtherModel and cleared by ResetModle. Because it is static, the
    /// last window to show a model is the one whose mesh camera ResetModle turns off.
    /// </summary>
    static UIBase uiBase = null;

    static UIBaseWindow uiBaseWindow = null;

    /// <summary>
    /// Viewport rect and field of view saved before setup changes the camera.
    /// </summary>
    Rect mMeshCameraView;
    float mMeshCameraField;

    /// <summary>
    /// The "splayer" or "otherplayer" object under TaiZi. Every GetChild(0) call in this class
    /// relies on the anchor being its first child.
    /// </summary>
    GameObject mRole;

    void setModel(bool _isRenderToTex = false, bool _isShowWing = false)
    {
        // Without a live local player actor and avatar mesh there is nothing to copy, so no camera
        // or object setup happens.
        if (Player.me == null || Player.me.GetNpc() == null || !Player.me.GetNpc().GetActor() || !Player.me.GetNpc().GetActor().GetAvatarMesh())
        {
            return;
        }

        // When the root is new and not rendering to a texture, setup requires "UI Root/UIMyRole"
        // and aborts without it. If a root already exists, that check is skipped.
        if (TaiZi == null)
        {//修正由于截图模型而出错  不然再次打开人物界面的时候 是没有模型
            TaiZi = new GameObject();
            TaiZi.name = "roleParent";
            GameObject.DontDestroyOnLoad(TaiZi);
            if (!_isRenderToTex)
            {
                GameObject ui = GameObject.Find("UI Root/UIMyRole");
                if (ui == null)
                {
                    GameObject.Destroy(TaiZi);
                    TaiZi = null;
                    return;
                }
            }
        }
        // Places the root at (1000, 1000, 1000) so the model and its camera sit away from the rest
        // of the scene.
        TaiZi.transform.localPosition = Vector3.one * 1000;
        var cam = UIManager.Instance.meshcamera;
        // Captured before the camera is reparented, so the values are relative to its original
        // parent.
        mMeshCamera[0] = cam.transform.localPosition;
        mMeshCamera[1] = cam.transform.localRotation.eulerAngles;
        mMeshCamera[2] = cam.transform.localScale;
        mMeshCameraView = cam.rect;
        cam.transform.parent = TaiZi.transform;
        mMeshCameraField = cam.fieldOfView;
        // Adds the Vfx layer so that effects on the model are rendered.
        cam.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;
        uiBase.SetMeshCameraActive(true);
        Transform ts = new GameObject("splayer").transform;
        ts.parent = TaiZi.transform;
        ts.localPosition = Vector3.zero;

        mRole = ts.gameObject;
        ts = new GameObject("anchor").transform;
        ts.parent = mRole.transform;
        ts.localPosition = Vector3.zero;

        int job = (int)GameClient.Instance.mainPlayerNpc.job;
        AvatarMesh mesh = ts.gameObject.AddComponent<AvatarMesh>();

        // Either renders the camera into the UITexture on mRotateObj, or fits the camera's
        // viewport to the on-screen area with setCamera.
        if (_isRenderToTex)
        {
            UITexture renderRoleTexture = mRotateObj.gameObject.GetComponent<UITexture>();
            if (renderRoleTexture != null)
            {
                UIHelper.RenderToTexture(cam, renderRoleTexture);
            }
            else
            {
                Debug.LogError(string.Format("No target texture found, please add UITexture component on {0} of {1}",
                    mRotateObj.name, gameObject.name));
            }
        }
        else
        {
            setCamera(cam, mRotateObj.transform, mRotateObj.transform.parent);        
        }

        AvatarMesh otherMesh = Player.me.GetNpc().GetActor().GetAvatarMesh();
        UIManager.Instance.SetUIModelCameraInfo(otherMesh.GetSkeletonAbName(), cam);
        // Copies the mesh and skeleton of the player's in-world model, then moves the copy to the
        // UIMesh layer so the mesh camera draws it.
        mesh.CopyMeshFrom(otherMesh);
        mesh.SetQuality(SkinQuality.Bone4);
        mesh.updateWhenOffscreen = true;
        mesh.CopySkeletonFrom(otherMesh);
        mesh.SetLayer(Layers.UIMesh);
        mRotateObj.mTarget = ts;
        // Passing the source mesh makes loadModel copy its scale once the copy is ready.
        StartCoroutine(loadModel(mesh, otherMesh));

        if (_isShowWing)
        {
            // m_PlayerMesh is stored only here, so the wing coroutine and Update have nothing to
            // follow unless a wing was requested.
            m_PlayerMesh = mesh;
            StartCoroutine(WaitForPlayerWingBone());
        }

    }

    /// <summary>
    /// Returns true only once the chosen mesh, its special bones and the wing bind bone all exist.
    /// </summary>
    bool IsWingBoneReady(bool _isMy)
    {
        AvatarMesh _mesh = null;
        if(_isMy)
        {
            _mesh = m_PlayerMesh;
        }
        else
        {
            _mesh = m_OtherPlayerMesh;
        }
        if(_mesh == null)
        {
            return false;
        }
        if(_mesh.GetSpecialBones() == null)
        {
            return false;
        }
        if (_mesh.GetSpecialBones().GetBindWingBone() == null)
        {
            return false;
        }
        return true;
    }



    /// <summary>
    /// Polls once per frame with no limit until the bind bone appears. It then creates a "wing"
    /// object beside the anchor, reusing one if it already exists, and loads the wing skeleton
    /// named by the player's own wing mesh. Placement on the bone happens in Update.
    /// </summary>
    private IEnumerator WaitForPlayerWingBone()
    {
        while (!(IsWingBoneReady(true)))
        {
            yield return null;
        }
        var _bindTrans = m_PlayerMesh.GetSpecialBones().GetBindWingBone();

        if (m_PlayerWingMesh == null)
        {
            GameObject _goMesh = new GameObject("wing");
            _goMesh.transform.parent = m_PlayerMesh.transform.parent;
            _goMesh.transform.localPosition = Vector3.zero;
            m_PlayerWingMesh = _goMesh.AddComponent<AvatarMesh>();
        }
        string skeletonName = Player.me.GetNpc().GetActor().GetWingMesh().GetSkeletonResName();
        string bundleName = Player.me.GetNpc().GetActor().GetWingMesh().GetSkeletonAbName();

        m_PlayerWingMesh.SetLayer(Layers.UIMesh);        
        m_PlayerWingMesh.shadowMesh.Open(m_PlayerMesh.shadowMesh.IsOpen());
        m_PlayerWingMesh.SetSkeletonPath(bundleName, skeletonName, eAssetLoadQueue.Front);

    }

    /// <summary>
    /// Like the player version, but the wing comes from the profile's back resource id, resolved
    /// with sex 0 and ePlayerDefId.None.
    /// </summary>
    private IEnumerator WaitForOtherPlayerWingBone(Networking.ProfileInfo _info)
    {
        while (!(IsWingBoneReady(false)))
        {
            yield return null;
        }
        var _bindTrans = m_OtherPlayerMesh.GetSpecialBones().GetBindWingBone();

        if (m_OtherPlayerWingMesh == null)
        {
            GameObject _goMesh = new GameObject("wing");
            _goMesh.transform.parent = m_OtherPlayerMesh.transform.parent;
            _goMesh.transform.localPosition = Vector3.zero;
            m_OtherPlayerWingMesh = _goMesh.AddComponent<AvatarMesh>();
        }

        int resId = _info.sFeature.wBackResId;
        string meshName = ItemSetting.ResId2Name(resId, 0, (int)ePlayerActorEquipPart.Back);
        string path = ActorDefine.GetPlayerEquipmentBundleName(ePlayerDefId.None, 0, ePlayerActorEquipPart.Back, meshName);

        m_OtherPlayerWingMesh.SetLayer(Layers.UIMesh);        
        m_OtherPlayerWingMesh.shadowMesh.Open(m_OtherPlayerMesh.shadowMesh.IsOpen());
        m_OtherPlayerWingMesh.SetSkeletonPath(path, meshName, eAssetLoadQueue.Front);
    }

    /// <summary>
    /// 设置其他玩家的模型
    /// </summary>
    void setOtherModel(Networking.ProfileInfo info, bool _isRenderToTex = false, bool _isShowWing = false)
    {
        // Unlike setModel, this path does not require a live player actor or the UIMyRole object.
        if (TaiZi == null)
        {
            TaiZi = new GameObject();
            TaiZi.name = "roleParent";
            GameObject.DontDestroyOnLoad(TaiZi);
        }
        TaiZi.transform.localPosition = Vector3.one * 1000;
        var cam = UIManager.Instance.meshcamera;
        mMeshCamera[0] = cam.transform.localPosition;
        mMeshCamera[1] = cam.transform.localRotation.eulerAngles;
        mMeshCamera[2] = cam.transform.localScale;
        mMeshCameraView = cam.rect;
        cam.transform.parent = TaiZi.transform;
        mMeshCameraField = cam.fieldOfView;
        cam.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;

        if (_isRenderToTex)
        {
            UITexture renderRoleTexture = mRotateObj.gameObject.GetComponent<UITexture>();
            if (renderRoleTexture != null)
            {
                UIHelper.RenderToTexture(cam, renderRoleTexture);
            }
            else
            {
                Debug.LogError(string.Format("No target texture found, please add UITexture component on {0} of {1}",
                    mRotateObj.name, gameObject.name));
            }
        }
        else
        {
            setCamera(cam, mRotateObj.transform, mRotateObj.transform.parent);
        }


        // Here the mesh camera is activated after the viewport setup; setModel activates it
        // before.
        uiBase.SetMeshCameraActive(true);
        Transform ts = new GameObject("otherplayer").transform;
        ts.parent = TaiZi.transform;
        ts.localPosition = Vector3.zero;

        mRole = ts.gameObject;
        ts = new GameObject("anchor").transform;
        ts.parent = mRole.transform;
        ts.localPosition = Vector3.zero;

        int job = (int)GameClient.Instance.mainPlayerNpc.job;
        AvatarMesh mesh = ts.gameObject.AddComponent<AvatarMesh>();
        // The loop runs only for i = 0, so GetResInfo is asked only for layer 0 of each part.
        for (int i = 0; i < 1; i++)
        {
            // Hair is no equipment part: only its colour is set, and no hair mesh is loaded.
            //修复UI头发颜色同步的问题
            mesh.HairColor = GameUtils.Uint2Color(info.sFeature.dwBaseHairColorScheme);
            for (int j = 0; j < (int)ePlayerActorEquipPart.Max; j++)
            {
                // Every part sets both cloth colours before its mesh is looked up.
                Color color = GameUtils.Uint2Color(info.sFeature.dwArmorColorScheme);
                mesh.ClothColor = color;

                color = GameUtils.Uint2Color(info.sFeature.dwArmorColorScheme2);
                mesh.SecondClothColor = color;
                int resId = info.GetResInfo((eNpcResPartLayer)i, (ePlayerActorEquipPart)j).nResId;
                // A res id of -1 means the part is skipped, and no mesh is set for it.
                if (resId == -1)
                    continue;

                
                string meshName = ItemSetting.ResId2Name(resId, info.realData.nSex, j);
                // Only Body and Weapon get a fallback named after the faction; for example,
                // faction 2 gives "Body2_000". Other parts keep the empty name and still reach
                // SetMesh.
                if (string.IsNullOrEmpty(meshName))
                {
                    if (j == (int)ePlayerActorEquipPart.Body)
                    {
                        meshName = string.Format("Body{0}_000", info.baseData.faction);
                    }
                    else if (j == (int)ePlayerActorEquipPart.Weapon)
                    {
                        meshName = string.Format("Weapon{0}_000", info.baseData.faction);
                    }
                }
                string path = ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)(info.baseData.faction), (int)(eNpcResPartLayer.Layer_Base),
                 (ePlayerActorEquipPart)j, meshName);
                mesh.SetMesh(j, path, meshName);
            }
        }

        mesh.updateWhenOffscreen = true;
        // Applies the hair and cloth colours set in the loop.
        mesh.SetAllColor();


        // For faction 3 this gives "Class03" and the bundle "actorskeleton/player_03/class03".
        string skeletonName = string.Format("Class{0:D2}", info.baseData.faction);
        string bundleName = string.Format("actorskeleton/player_{0:D2}/{1}", info.baseData.faction, skeletonName.ToLower());
        mesh.SetSkeletonPath(bundleName, skeletonName, eAssetLoadQueue.Front);

        mesh.SetLayer(Layers.UIMesh);
        mRotateObj.mTarget = ts;
        StartCoroutine(loadModel(mesh));

        // Here the skeleton bundle name is read after SetSkeletonPath has set it for this mesh.
        UIManager.Instance.SetUIModelCameraInfo(mesh.GetSkeletonAbName(), cam);
        if (_isShowWing)
        {
            m_OtherPlayerMesh = mesh;
            StartCoroutine(WaitForOtherPlayerWingBone(info));
        }

    }

    /// <summary>
    /// Once the role is ready, mRole is pushed forward by the z extent of a direct child named
    /// "mesh_0", or by 0.76 without one, and tipped 90 degrees about x. An extent of 0.9 gives a
    /// local position of (0, 0, 0.9). The coroutine works on the mRole field as it is at
    /// completion.
    /// </summary>
    IEnumerator loadModel(AvatarMesh role, AvatarMesh targetMesh = null)
    {
        while (!role.IsReady())
        {
            yield return null;
        }
        Transform ts = mRole.transform;
        Transform child = ts.Find("mesh_0");
        float offset = 0;
        if (child != null)
        {
            offset = child.GetComponent<Renderer>().bounds.extents.z;           
        }
        else
        {
            offset = 0.76f;
        }

        ts.localPosition = offset * Vector3.forward;
        ts.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));

        if (targetMesh)
        {
            // For the local player, the in-world mesh scale is kept; other players get unit scale.
            ts.transform.localScale = targetMesh.transform.localScale;
        }
        else
        {
            ts.transform.localScale = Vector3.one;
        }
        role.GetAnimator().transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Treats the display area's local scale as its size, centred on its local position. Its
    /// corners go to world space via the parent, then to screen pixels via the UI camera. For
    /// example, a position of (0, 0) with a scale of (400, 600) gives corners (-200, -300) and
    /// (200, 300) before the transforms.
    /// </summary>
    public static void setCamera(Camera cam, Transform diplayAera, Transform diplayAeraParent)
    {
        float sizeX = Mathf.Abs(diplayAera.localScale.x);
        float sizeY = Mathf.Abs(diplayAera.localScale.y);

        Vector3 minOld = diplayAera.localPosition - Vector3.right * sizeX / 2 - Vector3.up * sizeY / 2;
        Vector3 maxOld = diplayAera.localPosition + Vector3.right * sizeX / 2 + Vector3.up * sizeY / 2;
        Vector3 minOldP = diplayAeraParent.TransformPoint(minOld);
        Vector3 maxOldP = diplayAeraParent.TransformPoint(maxOld);
        Vector3 minScreen = UIManager.Instance.uicamera.WorldToScreenPoint(minOldP);
        Vector3 maxScreen = UIManager.Instance.uicamera.WorldToScreenPoint(maxOldP);
        cam.rect = ScreenInfo.Instance.GetSpecifideRect(minScreen, maxScreen);
    }

    /// <summary>
    /// Moving the parent shifts the display area, so the viewport is recomputed for the new
    /// position.
    /// </summary>
    public void CustomSetCamera(Vector3 pos)
    {
        this.mRotateObj.transform.parent.localPosition = pos;
        var cam = UIManager.Instance.meshcamera;
        setCamera(cam, mRotateObj.transform, mRotateObj.transform.parent);
    }

    /// <summary>
    /// Stands in for the live main camera while the window is open: it captures a full-screen frame
    /// into the shared overlay and then disables Camera.main. Nothing happens when pausing is
    /// turned off or no main camera exists.
    /// </summary>
    void PauseMainCamera()
    {
        if (!pauseCameraOnOpen)
        {
            return;
        }
        if (Camera.main == null)
        {
            return;
        }
        if (screenShot == null)
        {
            GameObject obj = new GameObject();
            screenShot = obj.AddComponent<UITexture>();
            // Depth -50 keeps the overlay behind NGUI widgets with a higher depth.
            screenShot.depth = -50;
            GameObject.DontDestroyOnLoad(obj);
            obj.name = "screenshot";
            obj.transform.parent = UIManager.Instance.mUIRoot;
            obj.layer = LayerMask.NameToLayer("NGUI");
            // Runs only when the overlay is created, and reapplies the scale after the frame ends.
            StartCoroutine(SetScreenShotSize());
        }
        screenShotTexture = GameObjectUtil.CaptureCamera(Camera.main, new Rect(0,0,Screen.width,Screen.height));
        screenShot.mainTexture = screenShotTexture;
        screenShot.MakePixelPerfect();
        screenShot.gameObject.SetActive(true);
        var size = UIManager.Instance.uicamera.orthographicSize;
        // Scales the overlay by the UI camera's orthographic size.
        screenShot.gameObject.transform.localScale = new Vector2(size, size);
        disabledCamera = Camera.main;
        Camera.main.enabled = false;
    }
    /// <summary>
    /// Restores only what PauseMainCamera did. The disabledCamera check makes this do nothing when
    /// the pause was skipped.
    /// </summary>
    void PlayMainCamera()
    {
        if (!pauseCameraOnOpen)
        {
            return;
        }
        if (disabledCamera == null)
        {
            return;
        }
        if(screenShotTexture != null)
        {
            // Destroys the captured texture right away, since a new one is captured on every open.
            GameObject.DestroyImmediate(screenShotTexture);
            screenShotTexture = null;
        }
        screenShot.gameObject.SetActive(false);
        disabledCamera.enabled = true;
        disabledCamera = null;
    }

    /// <summary>
    /// Stored per window, so each window re-enables only the camera it turned off.
    /// </summary>
    Camera disabledCamera;

    /// <summary>
    /// Opening the window freezes the main view, and closing it in OnDisable restores that view.
    /// </summary>
    void OnEnable()
    {
        PauseMainCamera();
    }

    void OnDisable()
    {
        PlayMainCamera();
    }

    IEnumerator SetScreenShotSize()
    {
        yield return new WaitForEndOfFrame();
        var size = UIManager.Instance.uicamera.orthographicSize;
        screenShot.gameObject.transform.localScale = new Vector3(size, size);
    }

    /// <summary>
    /// 翅膀的挂接点位置必须在update之间更新，在reset中挂接会出点问题
    /// </summary>
    private void Update()
    {
        // Copies the bind bone's world rotation and position each frame so the wing follows the
        // animated skeleton. This stops once ResetModle clears the mesh fields.
        if (m_PlayerWingMesh != null && m_PlayerMesh != null)
        {
            var ssccbb = m_PlayerMesh.GetSpecialBones();
            if (ssccbb != null)
            {
                var _bindTrans = ssccbb.GetBindWingBone();
                if (_bindTrans != null)
                {
                    m_PlayerWingMesh.transform.rotation = _bindTrans.rotation;
                    m_PlayerWingMesh.transform.position = _bindTrans.position;
                }
            }
        }
        // Does the same for another player's wing, using that model's bind bone.
        if (m_OtherPlayerWingMesh != null && m_OtherPlayerMesh != null)
        {
            var ssccbb = m_OtherPlayerMesh.GetSpecialBones();
            if (ssccbb != null)
            {
                var _bindTrans = ssccbb.GetBindWingBone();
                if (_bindTrans != null)
                {
                    m_OtherPlayerWingMesh.transform.rotation = _bindTrans.rotation;
                    m_OtherPlayerWingMesh.transform.position = _bindTrans.position;
                }
            }
        }
    }
}
