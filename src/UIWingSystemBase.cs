/*
 * Hosts the wing and weapon window. OpenWindow restores or reads the tab to open, hooks tab
 * changes to InitPage and marks red points. InitPage sends BackWing and WeaponAtk to the shared
 * page with 3D models, and other tabs to basePage. Each modelPos entry gets a camera node in
 * models_, index 0 for the left model and 1 for the right, and all models hang under one lazily
 * made root that bobs. Effects are loaded in Awake for PlayEffect and HideEffect, and CloseWindow
 * releases models, root, cameras and the up-star effect.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIWingSystemBase : UIBase
{
    /// <summary>
    /// Anchors for the model views; InitModeNode makes one camera node per entry, in the same
    /// order.
    /// </summary>
    public List<RotateObj> modelPos;

    public UILabel leftLevel;
    public UILabel rightLevel;
    public UILabel leftName;
    public UILabel rightName;
   
    public UIBaseWindowEx baseWindow;
    public UIWingAndWeaponBase page;
    public UIWingExBase basePage;

    public UIWardrobeActiveComponent fastEquip;
    public RotateObj fastEquipModelArea;

    /// <summary>
    /// Filled by InitModeNode with one node per modelPos entry; emptied by ReleaseCamera, which
    /// makes the next InitModeNode build them again.
    /// </summary>
    private List<ModelNode> models_ = new List<ModelNode>();

    /// <summary>
    /// Shared parent of every shown model, created by the first SetModel_ and destroyed by
    /// ResetModle; its tween makes all models bob together.
    /// </summary>
    private Transform modelRoot_ = null;
    private AvatarMesh rightMesh_ = null;
    private TweenPosition tweenPosition_ = null;

    //----------------------------------------------------------------
    private const string UpStarEffectResName = "shenxing";
    private const string MagicAddEffectResName = "UI_lian_ji";
   
    private const string ExpEffectResName = "UI_jing_yan_tiao";

    /// <summary>
    /// Up-star effect, set by the load callback and parented under the page's first star.
    /// </summary>
    private GameObject upGradeEffect_;

    protected eFunctionType currentPage_;

    /// <summary>
    /// Pool of property-row effects: the loaded one is slot 0, and PlayEffect clones it for further
    /// rows.
    /// </summary>
    private List<GameObject> mMagicAddEffects = new List<GameObject>();

    /// <summary>
    /// Type the window was opened with; ShowRed uses it to choose between the wing and the weapon
    /// group of tabs.
    /// </summary>
    public eFunctionType mCurOpenType = eFunctionType.Wing;

    /// <summary>
    /// Only closeBtn acts; the other listed names are accepted and ignored here.
    /// </summary>
    public override void OnClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "closeBtn":
                {
                    OnClose();
                }
                break;
            case "CheckBox":
            case "ButtonUpgrade":
            case "ButtonAutoUpgrade":
                break;
        }
    }

    /// <summary>
    /// Empty hook for subclasses. It runs on the Key_Msg_NotifyUIClosedByTips message while the
    /// window is open.
    /// </summary>
    protected virtual void OnNotifyUIClosedByTrack(string arg1)
    {

    }

    void Awake()
    {
        LoadEffect();
    }

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        // Data saved when a tip closed the window wins over the caller's data; its first item is
        // the tab to reopen.
        object[] OpDate = UIManager.Instance.PopUITrackCustomData(this.GetType().ToString());
        if (OpDate != null)
        {
            info.mUIData = new UIWingSystemBaseData((eFunctionType)OpDate[0]);
        }
        // InitPage becomes the window's refresh callback before Init is given the tab. Without any
        // data the Wing default is used.
        baseWindow.RefreshEvent = InitPage;
        UIWingSystemBaseData uiData = info.mUIData as UIWingSystemBaseData;
        if (uiData != null)
            this.mCurOpenType = uiData.mOpenType;
        baseWindow.Init(mCurOpenType);

        ShowRed();
        Messenger<string>.AddListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
    }

    /// <summary>
    /// Acts only when the window has more than one tab button. Within the chosen group, the
    /// wardrobe tab is red when that wardrobe part can be activated or starred up or its ghost
    /// button should show. The upgrade tab is red when its manager reports a red point.
    /// </summary>
    public void ShowRed()
    {
        if (baseWindow.mTypeBtns.Count > 1)
        {
            bool hasRedPos = false;

            if (this.mCurOpenType == eFunctionType.Wing || this.mCurOpenType == eFunctionType.BackWing)
            {
                hasRedPos = WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_BACK);
                baseWindow.SetFuncTipsState(eFunctionType.Wing, hasRedPos || UIWingExBase.ShowGhostBtnState(eFunctionType.Wing));


                hasRedPos = WingManager.Instance.CheckRedPointState();
                baseWindow.SetFuncTipsState(eFunctionType.BackWing, hasRedPos);
            }
            else
            {
                hasRedPos = WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_WEAPON);
                baseWindow.SetFuncTipsState(eFunctionType.Weapon, hasRedPos || UIWingExBase.ShowGhostBtnState(eFunctionType.Weapon));

                hasRedPos = GodWeaponManager.Instance.CheckRedPointState();
                baseWindow.SetFuncTipsState(eFunctionType.WeaponAtk, hasRedPos);
            }
        }
    }

    /// <summary>
    /// Upgrade tabs show the model root, build or re-enable the model cameras and init the shared
    /// page. Other tabs turn the cameras off and hide the root before basePage takes over.
    /// </summary>
    public virtual void InitPage(eFunctionType t)
    {
        if (t == eFunctionType.WeaponAtk ||
            t == eFunctionType.BackWing)
        {
            if (modelRoot_ != null)
                modelRoot_.gameObject.SetActive(true);
            InitModeNode();
            page.Init();


        }
        else
        {
            SetModelCamera(false);

            if(modelRoot_!=null)
                modelRoot_.gameObject.SetActive(false);
            basePage.Init(t);
        }
    }

    /// <summary>
    /// The three loads share one callback and pass this as its argument; the callback tells them
    /// apart by resName. The exp effect sits in the exp subfolder, hence its path prefix.
    /// </summary>
    private void LoadEffect()
    {
        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(
            this,
            Global.getUIEffectPath(UpStarEffectResName), 
            UpStarEffectResName,
            EffectResourceLoadCallback, 
            this);

        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(
            this,
            Global.getUIEffectPath(MagicAddEffectResName),
            MagicAddEffectResName,
            EffectResourceLoadCallback, 
            this);

        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(
            this,
            Global.getUIEffectPath("exp/" + ExpEffectResName),
            ExpEffectResName,
            EffectResourceLoadCallback, 
            this);
    }

    /// <summary>
    /// Each effect is parked inactive until PlayEffect or the page turns it on.
    /// </summary>
    private void EffectResourceLoadCallback(Object obj, string abName, string resName, object arg)
    {
        UIWingSystemBase ths = arg as UIWingSystemBase;
        if (ths == null)
        {
            return;
        }

        GameObject objTmp = obj as GameObject;
        if (resName.Equals(UpStarEffectResName))
        {
            ths.upGradeEffect_ = objTmp;
            ths.upGradeEffect_.transform.parent = ths.page.stars[0].transform;
        }
        else if (resName.Equals(MagicAddEffectResName))
        {
            objTmp.transform.parent = ths.page.scrollView.transform;
            ths.mMagicAddEffects.Add(objTmp);
        }
        else if (resName.Equals(ExpEffectResName))
        {
            ths.page.SetExpEffect(objTmp);

        }
        objTmp.transform.localScale = Vector3.one;
        objTmp.SetActive(false);
        // Particle renderers in direct children are raised above the panel: each sortingOrder
        // grows by the panel's order plus 2, e.g. renderer 1 under panel 10 becomes 13. Deeper
        // descendants keep their order.
        UIPanel panel = NGUITools.FindInParents<UIPanel>(objTmp);
        for (int i = 0; i < objTmp.transform.childCount; ++i)
        {
            ParticleSystem ps = objTmp.transform.GetChild(i).GetComponent<ParticleSystem>();
            if (ps)
            {
                ps.GetComponent<Renderer>().sortingOrder += (panel.sortingOrder + 2);
            }
        }

        resetUIParticleSize(objTmp.transform);
    }

    /// <summary>
    /// Restarts the up-star effect at target and one property effect beside every active property
    /// row. Switching an effect off and on again replays it, even if it was still showing.
    /// </summary>
    public void PlayEffect(Transform target)
    {
        if (!upGradeEffect_)
        {
            return;
        }
        upGradeEffect_.SetActive(false);
        upGradeEffect_.transform.position = target.position;
        upGradeEffect_.SetActive(true);

        if (mMagicAddEffects.Count > 0)
        {
            // Slots follow the row index, not the count of active rows, so row 3 uses slot 3 even
            // when row 1 is hidden. Missing slots are filled by cloning slot 0 under the same
            // parent.
            for (int magicAttribIndex = 0; magicAttribIndex < this.page.propertys.Count; ++magicAttribIndex)
            {
                if (this.page.propertys[magicAttribIndex].gameObject.activeSelf == false)
                {
                    continue;
                }

                GameObject obj = null;
                if (magicAttribIndex < this.mMagicAddEffects.Count)
                {
                    obj = this.mMagicAddEffects[magicAttribIndex];
                }
                else
                {
                    obj = UIBase.Instantiate
                        (
                            this.mMagicAddEffects[0], 
                            this.mMagicAddEffects[0].transform.parent, 
                            this.mMagicAddEffects[0].name
                        );
                    this.mMagicAddEffects.Add(obj);
                }
                obj.SetActive(false);
                // The row's world position is taken into the effect parent's local space and moved
                // 190 units along x, e.g. a row at local (0, -40) gets its effect at (190, -40).
                Vector3 tempPos = obj.transform.parent.InverseTransformPoint(this.page.propertys[magicAttribIndex].transform.position);
                tempPos.x += 190;  
                obj.transform.localPosition = tempPos;
               
                obj.SetActive(true);
            }
        }
        
    }
    
    /// <summary>
    /// Effects are only switched off, not destroyed, so PlayEffect can reuse them.
    /// </summary>
    public void HideEffect()
    {
        if (this.upGradeEffect_)
        {
            upGradeEffect_.SetActive(false);
        }

        for (int magicAttribIndex = 0; magicAttribIndex < this.mMagicAddEffects.Count; ++magicAttribIndex)
        {
            this.mMagicAddEffects[magicAttribIndex].SetActive(false);
        }     
    }

    /// <summary>
    /// Cameras are made only while models_ is empty, on first use or after ReleaseCamera; later
    /// calls just enable them again.
    /// </summary>
    private void InitModeNode()
    {
        if (models_.Count <= 0)
        {
            for (int i = 0; i < modelPos.Count; ++i)
            {
                ModelNode node = new ModelNode();
                GameObject camGameObject = new GameObject("Camera");
                Camera cam = camGameObject.AddComponent<Camera>();
                // Each camera renders only the UIMesh layer, which the models are put on. Clearing
                // depth only draws the models over what is already on screen.
                cam.cullingMask = (1 << LayerMask.NameToLayer("UIMesh"));
                cam.orthographic = false;
                // Cameras are placed 20 units apart on x, e.g. index 1 at (20, 0, 0).
                cam.transform.position = new Vector3(i * 20, 0, 0);
                cam.transform.rotation = Quaternion.Euler(0, 0, 0);
                cam.fieldOfView = 60;
                cam.clearFlags = CameraClearFlags.Depth;
                node.modelCamera = cam;
                node.modelPos = modelPos[i];
                UIBaseWindow.setCamera(cam, modelPos[i].transform, modelPos[i].transform.parent);
                models_.Add(node);
                // Cameras survive scene loads and are destroyed only through ReleaseCamera.
                DontDestroyOnLoad(camGameObject);
            }

        }
        SetModelCamera(true);
    }

    /// <summary>
    /// Needs InitModeNode to have run, since models_[0] and models_[1] exist only after that.
    /// </summary>
    public void SetLeftModel(string abName, string resName, Vector3 offset, Vector3 scale, Quaternion rotate,
        string effectAbName = null, string effectResName = null)
    {
        SetModel(abName, resName, offset, scale, rotate, models_[0], effectAbName, effectResName);
    }

    public void SetRightModel(string abName, string resName, Vector3 offset, Vector3 scale, Quaternion rotate,
        string effectAbName = null, string effectResName = null)
    {
        SetModel(abName, resName, offset, scale, rotate, models_[1], effectAbName, effectResName);
    }

    void SetModel(string abName, string resName, Vector3 offset, Vector3 scale, Quaternion rotate, ModelNode modelNode,
        string effectAbName = null, string effectResName = null)
    {
        // Four matching names mean the requested model is already shown, so nothing reloads.
        // ReleaseModel clears these names when a mesh was loaded, so any request after it reloads.
        if (modelNode.modelResName == resName
            && modelNode.modelABName == abName
            && modelNode.effectAbName == effectAbName
            && modelNode.effectResName == effectResName)
        {
            return;
        }

        ReleaseModel(modelNode);
        modelNode.modelABName = abName;
        modelNode.modelResName = resName;
        modelNode.effectAbName = effectAbName;
        modelNode.effectResName = effectResName;
        SetModel_(abName, resName, offset, scale, rotate, effectAbName, effectResName, modelNode);
    }

    void SetModel_(string abName, string resName, Vector3 modelPos, Vector3 scale, Quaternion rotate,
        string effectAbName, string effectResName, ModelNode modelNode)
    {
        // The root and its bob tween are made on first use: a ping-pong between 0 and 0.03 up over
        // 1.5 seconds, unaffected by time scale.
        if (modelRoot_ == null)
        {
            modelRoot_ = new GameObject("ModelRoot").transform;
            DontDestroyOnLoad(modelRoot_.gameObject);

            tweenPosition_ = modelRoot_.gameObject.AddComponent<TweenPosition>();
            tweenPosition_.from = Vector3.zero;
            tweenPosition_.to = new Vector3(0, 0.03f, 0);
            tweenPosition_.style = UITweener.Style.PingPong;
            tweenPosition_.method = UITweener.Method.Linear;
            tweenPosition_.duration = 1.5f;
            tweenPosition_.ignoreTimeScale = true;

            // Keys at (0,0) and (1,1) with flat tangents make the motion ease in and out at each
            // end.
            AnimationCurve curve = new AnimationCurve();
            Keyframe keyFrame1 = new Keyframe(0, 0);
            keyFrame1.inTangent = 0;
            keyFrame1.outTangent = 0;
            Keyframe keyFrame2 = new Keyframe(1, 1);
            keyFrame2.inTangent = 0;
            keyFrame2.outTangent = 0;
            curve.AddKey(keyFrame1);
            curve.AddKey(keyFrame2);
            tweenPosition_.animationCurve = curve;
        }

        GameObject model = new GameObject("ShowModel");
        model.transform.parent = modelRoot_;

        // 模型
        AvatarMesh mesh = model.gameObject.AddComponent<AvatarMesh>();
        modelNode.mesh = mesh;
        mesh.updateWhenOffscreen = true;
        // The skeleton loads asynchronously at the front of the queue; WaitForModel polls for it
        // before adding effects.
        mesh.SetSkeletonPath(
            abName,
            resName, eAssetLoadQueue.Front);
        mesh.SetLayer(Layers.UIMesh);
        modelNode.modelPos.mTarget = model.transform;
        // The position argument is a world position, while scale and rotation are local to the
        // root.
        mesh.transform.position = modelPos;
        mesh.transform.localScale = scale;
        mesh.transform.localRotation = rotate;

        // 特效
        modelNode.loadEffectCoroutine = null;
        if (effectAbName != null && effectResName != null)
        {
            modelNode.loadEffectCoroutine = StartCoroutine(WaitForModel(mesh, effectAbName, effectResName, modelNode.effect));
        }
    }

    /// <summary>
    /// Waits frame by frame for the skeleton, then walks every child, inactive ones included. Each
    /// node named center, in any case, gets an effect holder at its pose, which OnEffectLoaded
    /// fills and effects records for ReleaseModel. A node named model applies its pose to the
    /// avatar: its rotation replaces the avatar's, its local position is added, and scales multiply
    /// per axis, e.g. (2,2,2) times (0.5,1,1) gives (1,2,2).
    /// </summary>
    private IEnumerator WaitForModel(AvatarMesh avatar, string abName, string resName, List<GameObject> effects)
    {
        while (!avatar.IsHasSketon())
            yield return null;
        Transform[] ts = avatar.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < ts.Length; ++i)
        {
            if (ts[i].name.ToLower() == "center")
            {
                GameObject effectGameObject = new GameObject("effect");
                effectGameObject.transform.parent = avatar.transform;
                effectGameObject.transform.position = ts[i].transform.position;
                effectGameObject.transform.rotation = ts[i].transform.rotation;
                effectGameObject.transform.localScale = ts[i].transform.localScale;

                ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Load(abName, resName, OnEffectLoaded,
                    effectGameObject, false);

                effects.Add(effectGameObject);
            }

            if (ts[i].name.ToLower() == "model")
            {
                avatar.gameObject.transform.localRotation = ts[i].transform.localRotation;
                avatar.gameObject.transform.position += ts[i].transform.localPosition;
                avatar.gameObject.transform.localScale = new Vector3(avatar.gameObject.transform.localScale.x * ts[i].transform.localScale.x,
                avatar.gameObject.transform.localScale.y * ts[i].transform.localScale.y,
                avatar.gameObject.transform.localScale.z * ts[i].transform.localScale.z);
            }
        }
        // Relayering here also covers children that came with the skeleton.
        GameObjectTools.SetLayerRecursively(avatar.gameObject, Layers.UIMesh);
    }

    /// <summary>
    /// If the holder was destroyed before loading finished, the loaded resource is released instead
    /// of used. Otherwise a copy goes to the holder's origin and onto the UIMesh layer that the
    /// model cameras render.
    /// </summary>
    private static void OnEffectLoaded(UnityEngine.Object obj, string abName, string resName, object arg)
    {
        var parent = arg as GameObject;
        if (parent == null)
        {
            ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Release(abName, resName, obj, false);
            return;
        }

        var effect = GameObject.Instantiate(obj as GameObject);

        effect.transform.parent = parent.transform;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localRotation = Quaternion.identity;
        GameObjectTools.SetLayerRecursively(parent, Layers.UIMesh);
    }

    private void OnClose()
    {
        UIManager.Instance.CloseUI(name, true);
    }

    /// <summary>
    /// Models and root are released first, then the cameras are destroyed and models_ emptied, so
    /// the next open starts with neither.
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();
        ResetModle();
        ReleaseCamera();
        Messenger<string>.RemoveListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);

        if (this.upGradeEffect_)
        {
            Destroy(upGradeEffect_);
        }
    }

    /// <summary>
    /// Stops a pending effect coroutine, then releases and destroys each effect holder, last first.
    /// The mesh and the stored names are cleared only when a mesh exists.
    /// </summary>
    private void ReleaseModel(ModelNode node)
    {
        if (node.loadEffectCoroutine != null)
        {
            StopCoroutine(node.loadEffectCoroutine);
        }

        for (int i = node.effect.Count - 1; i >= 0; --i)
        {
            ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Release(
                node.effectAbName,
                node.effectResName,
                node.effect[i],
                false);
            Destroy(node.effect[i]);
        }
        node.effect.Clear();

        if (node.mesh != null)
        {
            node.mesh.ReleaseAll();
            Destroy(node.mesh.gameObject);
            Destroy(node.modelNode);

            node.mesh = null;
            node.modelABName = null;
            node.modelResName = null;
            node.effectResName = null;
            node.effectAbName = null;
            node.modelNode = null;
        }
    }

    /// <summary>
    /// The count checks make these calls do nothing before InitModeNode has filled models_.
    /// </summary>
    public void ReleaseLeftModel()
    {
        if (models_.Count > 0)
            ReleaseModel(models_[0]);
    }

    public void ReleaseRightModel()
    {
        if (models_.Count > 1)
            ReleaseModel(models_[1]);
    }

    private void ReleaseCamera(ModelNode node)
    {
        Destroy(node.modelCamera.gameObject);
        node.modelCamera = null;
    }

    /// <summary>
    /// Destroying the root also destroys any child still under it; the next SetModel_ makes a new
    /// root.
    /// </summary>
    public void ResetModle()
    {
        for (int i = 0; i < models_.Count; ++i)
        {
            ReleaseModel(models_[i]);
        }

        if (modelRoot_ != null)
        {
            Destroy(modelRoot_.gameObject);
            modelRoot_ = null;
        }
    }

    /// <summary>
    /// Clearing models_ makes the next InitModeNode build fresh cameras.
    /// </summary>
    public void ReleaseCamera()
    {
        for (int i = 0; i < models_.Count; ++i)
        {
            ReleaseCamera(models_[i]);
        }
        models_.Clear();
    }

    /// <summary>
    /// Toggles the box collider on each anchor; anchors without one are skipped.
    /// </summary>
    public void SetModelRotatable(bool isRotatable)
    {
        for (int i = 0; i < models_.Count; ++i)
        {
            BoxCollider collider = models_[i].modelPos.GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.enabled = isRotatable;
            }
        }
    }

    public void SetLeftName(string name)
    {
        leftName.text = name;
    }

    public void SetRightName(string name)
    {
        rightName.text = name;
    }

    public void SetLeftLevel(string level)
    {
        leftLevel.text = level;
    }

    public void SetRightLevel(string level)
    {
        rightLevel.text = level;
    }

    /// <summary>
    /// Model cameras are off while the tip is open and come back on when it closes. modelRoot_ must
    /// exist, so a model must have been set since the last ResetModle.
    /// </summary>
    public void ShowChangeTips(
        System.Action<UIWingSystemFastEquipData> callBack,
        UIWingSystemFastEquipData args, 
        int audioID)
    {
        
        UIManager.mTips.CloseTips();
        SetModelCamera(false);
       
        fastEquip.BaseUI = page.gameObject;
        fastEquip.ShowEx(callBack, args, modelRoot_.transform, () =>
        {
            SetModelCamera(true);
        });

        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayAudioById(audioID);
    }

    /// <summary>
    /// Entries whose camera was already released are skipped.
    /// </summary>
    private void SetModelCamera(bool active)
    {
        for (int i = 0; i < models_.Count; ++i)
        {
            if (models_[i].modelCamera != null)
            {
                models_[i].modelCamera.enabled = active;
            }
        }
    }
}
