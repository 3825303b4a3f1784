/*
 * Shows an actor model rendered into a UI texture, with an optional looping visual effect bound to
 * one of its bones and an optional animation trigger that fires once. LoadModelAndEffect is the
 * entry point: it releases anything already shown, stores the request in mCurDisplayData, builds
 * the model right away, and starts coroutines that wait for the avatar to be ready before
 * attaching the effect or setting the trigger. Two wait flags stop duplicate coroutines. OnDisable
 * clears them and OnEnable restarts whatever is still pending, so work cut off by deactivation
 * resumes. SwitchEffect replaces only the effect, and ReleaseModelAndEffect tears everything down.
 */
using System;
using UnityEngine;
using System.Collections;

public class UIAddModelWithEffect : MonoBehaviour
{
    /// <summary>
    /// A position's integer value also sets the model root's height in LoadModel, and
    /// GetModelCameraInfo maps each position except Common and ChangeJob to a camera-info key
    /// prefix.
    /// </summary>
    public enum eModelDisplayPos : int
    {
        Common = 0,             // 無特定位置 自動找陣營Buff位置
        SystemOpen,             // 核                      -> 系統開啟介面
        TaskDisplay,            // 核                      -> 主線顯示介面
        LtdRecharge,            // 核                      -> 限時充值
        Grandceremony,          // 核                      -> 慶典活動
        ContinueRecharge,       // 核                      -> 推送活動介面  (連續充值)
        VipUI,                  // 核                      -> Vip特權獎勵領獎介面
        tips,                   // 核                      ->  評分
        materialdungeon,        // 核                      -> 材料副本
        rolerefine,             // 核                      -> 角色煉化介面
        familyBattleShow,       // 核                      -> 家族戰介面
        RmbBoxShow,             // 核                      -> 寶箱獲得和時裝方塊
        GodEquipment,           // 核                      -> 神裝系統
        EndlessTower,           // 核                      -> 無盡之塔
        CoupleRing,             // 核                      -> 情侶戒指
        ChangeJob,              // (沒有找到是哪個UI在用)  -> 職業轉換
        WrapItemTips,           // 核                      -> 特殊抽獎道具 連續登陸道具
        AngerTransform,         // 核                      -> 怒玩轉換元素
        GoldenEgg,				// 核                      -> 黃金蛋
    }

    /// <summary>
    /// 傳送到UIAddModelWithEffect的數據類
    /// </summary>
    public class ModelWithEffectData
    {
        /// <summary>
        /// Model在UI上的位置 UI上要預留Model和Buff位置
        /// </summary>
        public eModelDisplayPos Pos = eModelDisplayPos.Common;

        /// <summary>
        /// 顯示Model的那個紋裡
        /// </summary>
        public UITexture ModelTex;

        /// <summary>
        /// Actor Model的娃娃路徑
        /// </summary>
        public string ModelAbName;

        /// <summary>
        /// Actor Model的名稱
        /// </summary>
        public string ModelResName;

        /// <summary>
        /// 特效Ab包
        /// </summary>
        public string EffectAbName;

        /// <summary>
        /// 特效名稱
        /// </summary>
        public string EffectResName;

        /// <summary>
        /// 特效綁定
        /// </summary>
        public string EffectBindObj;

        /// <summary>
        /// 特效對應的位置
        /// </summary>
        public Vector3 EffectBindOffset;

        /// <summary>
        /// 播放動作
        /// </summary>
        public string PlayAnimTrigger;

        /// <summary>
        /// When set, LoadModel hands the new UIModelArgs to this callback before ShowUIModel
        /// instead of looking up camera settings by position, so the callback decides field of view
        /// and camera placement.
        /// </summary>
        public System.Action<UIModelArgs> CameraInfoSetCallBack = null;
        public int rootOffset = 1;  //可以讓rootnode在y軸偏移量  有的ui需要偏移  有的不用  目前問題出現在待遇領取ui裡面的

    }

    /// <summary>
    /// 已經加載的數據
    /// </summary>
    private UIModelArgs mCurModelArgs;

    /// <summary>
    /// 模型的特效
    /// </summary>
    private VisualEffect mModelEffect;

    /// <summary>
    /// 模型特效是否正在加載
    /// </summary>
    private bool mWaitLoadModelEffect;

    /// <summary>
    /// 顯示模型的數據
    /// </summary>
    private ModelWithEffectData mCurDisplayData;

    /// <summary>
    /// 待播動作
    /// </summary>
    private bool mWaitPlayAnim;


    public UIModelArgs CurModelArgs
    {
        get { return mCurModelArgs; }
    }


    public ModelWithEffectData CurLoadData
    {
        get { return mCurDisplayData; }
    }

    #region Mono_Operations
    /// <summary>
    /// Resumes work cut off by deactivation: an effect that was never created, or a trigger not yet
    /// consumed, gets its coroutine started again, and the wait flags prevent a second copy.
    /// </summary>
    void OnEnable()
    {
        if (mCurDisplayData == null) return;

        if (!string.IsNullOrEmpty(mCurDisplayData.EffectAbName) && !string.IsNullOrEmpty(mCurDisplayData.EffectResName) &&
            mModelEffect == null && !mWaitLoadModelEffect)
        {
            StartCoroutine(LoadModelEffect());
        }

        if (!string.IsNullOrEmpty(mCurDisplayData.PlayAnimTrigger) && !mWaitPlayAnim)
        {
            StartCoroutine(PlayAnim());
        }
    }

    /// <summary>
    /// Unity stops a behaviour's coroutines when its GameObject is deactivated, so the flags are
    /// cleared here; otherwise they would stay true and OnEnable would never restart the loads.
    /// </summary>
    void OnDisable()
    {
        mWaitLoadModelEffect = false;
        mWaitPlayAnim = false;
    }
    #endregion

    /// <summary>
    /// Any previous model and effect are released first, so one component shows one model at a
    /// time. The data must carry the model bundle and resource names, because LoadModel passes them
    /// straight to SetSkeletonPath.
    /// </summary>
    public void LoadModelAndEffect(ModelWithEffectData data)
    {
        ReleaseModelAndEffect();

        mCurDisplayData = data;
        LoadModel();
        // Coroutines cannot be started on an inactive object; in that case OnEnable starts the
        // effect load once the object becomes active.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(LoadModelEffect());
        }
    }

    /// <summary>
    /// Keeps the current model and replaces only its effect; with no loaded data the old effect is
    /// still released but nothing new is loaded.
    /// </summary>
    public void SwitchEffect(string effectAbName, string effectResName)
    {
        ReleaseEffect();

        if (mCurDisplayData != null)
        {
            mCurDisplayData.EffectAbName = effectAbName;
            mCurDisplayData.EffectResName = effectResName;
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(LoadModelEffect());
                // ReleaseEffect stopped every coroutine, including a pending animation, so a
                // trigger that has not yet fired is started again here.
                if (!string.IsNullOrEmpty(mCurDisplayData.PlayAnimTrigger))
                {
                    StartCoroutine(PlayAnim());
                }
            }
        }
    }
    
    public void ReleaseModelAndEffect()
    {
        if (mCurModelArgs != null)
        {
            UIHelper.ReleaseUIModel(mCurModelArgs);
            mCurModelArgs = null;
        }
        ReleaseEffect();
        mCurDisplayData = null;
    }

    private void ReleaseEffect()
    {
        // This stops the pending animation coroutine as well as the effect load, so both flags are
        // reset here.
        StopAllCoroutines();

        mWaitLoadModelEffect = false;
        mWaitPlayAnim = false;
        if (mModelEffect != null)
        {
            mModelEffect.Stop();
            mModelEffect = null;
        }
    }

    /// <summary>
    /// Builds the display rig: an AvatarMesh on an anchor under a model root, both placed under an
    /// outer roleRoot together with the UI camera. After ShowUIModel has run with the inner root,
    /// rootNode is switched to that outer node.
    /// </summary>
    private void LoadModel()
    {
        Transform roleRoot = new GameObject("splayer").transform;
        Transform roleAnchor = new GameObject("anchor").transform;
        roleAnchor.parent = roleRoot;
        AvatarMesh avatarMesh = roleAnchor.gameObject.AddComponent<AvatarMesh>();

        String ablongname = mCurDisplayData.ModelAbName;
        String resname = mCurDisplayData.ModelResName;
        avatarMesh.SetSkeletonPath(ablongname, resname);
        avatarMesh.updateWhenOffscreen = true;

        mCurModelArgs = new UIModelArgs();
        mCurModelArgs.avatarMesh = avatarMesh;
        mCurModelArgs.texture = mCurDisplayData.ModelTex;
        mCurModelArgs.rootNode = roleRoot.gameObject;
        if (mCurDisplayData.CameraInfoSetCallBack != null)
        {
            mCurDisplayData.CameraInfoSetCallBack(mCurModelArgs);
        }
        else
        {
            // Set camera info
            UIManager.UIModelCameraInfo modelCameraInfo = GetModelCameraInfo();
            if (modelCameraInfo != null)
            {
                mCurModelArgs.fieldOfView = modelCameraInfo.fieldofview;
                mCurModelArgs.cameraPosition = modelCameraInfo.position;
                mCurModelArgs.cameraRotation = modelCameraInfo.rotation;
            }
        }
        UIHelper.ShowUIModel(mCurModelArgs);   
        // The camera is read from the args after ShowUIModel, and the Vfx layer is added to its
        // culling mask so the bound effect renders into the texture.
        mCurModelArgs.camera.cullingMask |= LayerMasks.Vfx;

        Transform realRoleRoot = new GameObject("roleRoot").transform;
        // Kept across scene loads, so the rig outlives the scene it was built in.
        DontDestroyOnLoad(realRoleRoot);
        mCurModelArgs.camera.transform.parent = realRoleRoot;
        roleRoot.parent = realRoleRoot;
        roleRoot.localPosition = Vector3.zero;
        roleRoot.localRotation = Quaternion.identity;

        mCurModelArgs.rootNode = realRoleRoot.gameObject;
        
        // Each position gets its own height, so rigs with different positions and rootOffset 1 sit
        // at different heights. For example, TaskDisplay (2) gives y = 1000 × 3 × 1 = 3000, Common
        // gives 1000, and a rootOffset of 0 puts any rig at y = 0.
        realRoleRoot.transform.localPosition = Vector3.up * 1000.0f * (1+(int)mCurDisplayData.Pos) * mCurDisplayData.rootOffset;
        if (!string.IsNullOrEmpty(mCurDisplayData.PlayAnimTrigger))
        {
            StartCoroutine(PlayAnim());
        }
    }

    /// <summary>
    /// Waits until the avatar reports ready, sets the trigger on its animator if it has one, then
    /// empties PlayAnimTrigger so later OnEnable or SwitchEffect calls do not fire it again.
    /// </summary>
    private IEnumerator PlayAnim()
    {
        if (!mWaitPlayAnim && !string.IsNullOrEmpty(mCurDisplayData.PlayAnimTrigger))
        {
            mWaitPlayAnim = true;
            AvatarMesh avatar = mCurModelArgs.avatarMesh;
            while (!avatar.IsReady()) yield return null;
            if (avatar.GetAnimator() != null)
            {
                avatar.GetAnimator().SetTrigger(mCurDisplayData.PlayAnimTrigger);
            }
            mCurDisplayData.PlayAnimTrigger = string.Empty;
            mWaitPlayAnim = false;
        }
    }

    /// <summary>
    /// The avatar must be ready before the effect is created so the bind bone can be found; a null
    /// effect from the manager just clears the flag and stops.
    /// </summary>
    private IEnumerator LoadModelEffect()
    {
        if (!mWaitLoadModelEffect)
        {
            string effectAbName = mCurDisplayData.EffectAbName;
            string effectResName = mCurDisplayData.EffectResName;
            if(string.IsNullOrEmpty(effectAbName) || string.IsNullOrEmpty(effectResName)) yield break;

            // Set only after the name check, so a request with no effect names never blocks a
            // later load.
            mWaitLoadModelEffect = true;

            AvatarMesh avatarMesh = mCurModelArgs.avatarMesh;
            while (!avatarMesh.IsReady())
            {
                yield return null;
            }

            mModelEffect = VisualEffectManager.GetInstance().CreateVisualEffect(effectAbName, effectResName);

            if (mModelEffect == null)
            {
                mWaitLoadModelEffect = false;
                yield break;
            }

            //模型载入完成，挂载到标记节点上
            GameObject bindObj = null;
            // Falls back to the avatar's own GameObject when no bone name is given or GetBone
            // finds nothing.
            if (!string.IsNullOrEmpty(mCurDisplayData.EffectBindObj))
            {
                Transform ts = avatarMesh.GetBone(mCurDisplayData.EffectBindObj);
                if (ts)
                {
                    bindObj = ts.gameObject;
                }
                else
                {
                    bindObj = avatarMesh.gameObject;
                }
            }
            else
            {
                bindObj = avatarMesh.gameObject;
            }

            // The description is read, edited and passed to SetDesc. The effect then loops, with
            // bindActive and bindRotate enabled, until ReleaseEffect stops it.
            var desc = mModelEffect.VfxDescription;
            desc.bindActive = true;
            desc.bindRotate = true;
            desc.loop = true;
            mModelEffect.SetDesc(desc);

            if (bindObj)
            {
                mModelEffect.PlayOn(bindObj, mCurDisplayData.EffectBindOffset);
            }

            mWaitLoadModelEffect = false;
        }
    }

    /// <summary>
    /// Builds a lookup key from a per-position prefix plus ModelAbName; for example, VipUI with
    /// ModelAbName "m01" gives "VipUI_m01". Common and ChangeJob have no case, so their key is
    /// ModelAbName alone. A null result leaves the camera fields in the args unset.
    /// </summary>
    private UIManager.UIModelCameraInfo GetModelCameraInfo()
    {
        string posDesc = "";
        switch (mCurDisplayData.Pos)
        {
            case eModelDisplayPos.SystemOpen: posDesc = "opensystem_"; break;
            case eModelDisplayPos.TaskDisplay: posDesc = "taskdisplay_"; break;
            case eModelDisplayPos.LtdRecharge: posDesc = "ltrecharge_"; break;
            case eModelDisplayPos.Grandceremony: posDesc = "grandceremony_"; break;
            case eModelDisplayPos.ContinueRecharge: posDesc = "ContinueRecharge_"; break;
            case eModelDisplayPos.VipUI: posDesc = "VipUI_"; break;
            case eModelDisplayPos.tips: posDesc = "tips_"; break;
            case eModelDisplayPos.materialdungeon: posDesc = "materialdungeon_"; break;
            case eModelDisplayPos.rolerefine: posDesc = "rolerefine_"; break;
            case eModelDisplayPos.familyBattleShow: posDesc = "familybattleshow_"; break;
            case eModelDisplayPos.RmbBoxShow: posDesc = "rmbboxshow_"; break;
            case eModelDisplayPos.GodEquipment: posDesc = "godequipment_"; break;
            case eModelDisplayPos.EndlessTower: posDesc = "endlesstower_"; break;
            case eModelDisplayPos.CoupleRing: posDesc = "couplering_"; break;
            case eModelDisplayPos.WrapItemTips: posDesc = "wrapitemtips_"; break;
            case eModelDisplayPos.AngerTransform: posDesc = "angertransform_"; break;
            case eModelDisplayPos.GoldenEgg: posDesc = "goldenegg_"; break;
        }

        return UIManager.Instance.GetUIModelCameraInfo(string.Format("{0}{1}", posDesc, mCurDisplayData.ModelAbName));
    }

}
