/*
 * Builds a 3D preview of one or two avatar meshes under a shared root on the UIMesh layer,
 * optionally with effects attached to the first mesh, seen through a separate perspective camera.
 * Callers fill the asset names and the semicolon-separated offset, scale and rotate strings, then
 * call SetModel. Because meshes load asynchronously, Update polls readiness to fire each pending
 * animator trigger once, and can hide the second model after a named state finishes. ReleaseModel
 * frees meshes and effects, ResAll also destroys the camera and root, and ClearData only resets
 * the configuration strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadShowModel : MonoBehaviour
{
    /// <summary>
    /// Created once by InitCameraAndLight; while it is non-null that method does nothing.
    /// </summary>
    public Camera modelCamera;

    /// <summary>
    /// Parent of both models and owner of the bobbing tween, created lazily by SetModel and kept
    /// across scene loads.
    /// </summary>
    public GameObject _modelRoot;
    public GameObject model;
    public GameObject model_2;
    public AvatarMesh mesh;
    public AvatarMesh mesh_2;

    public string abName { get; set; }
    public string abName2 { get; set; }

    public string resName { get; set; }
    public string resName2 { get; set; }

    public string effectAbName { get; set; }
    public string effectResName { get; set; }

    /// <summary>
    /// Segment 0 applies to the first model and segment 1 to the second, e.g. "0,0,0;0,0,0"; when
    /// abName2 is set, offset, scale and rotate all need two segments or SetModel throws on index
    /// 1.
    /// </summary>
    public string offset { get; set; }
    public string scale { get; set; }
    public string rotate { get; set; }

    /// <summary>
    /// One-shot: Update sets it on the animator and empties it once the mesh reports ready.
    /// </summary>
    public string playtriggername { get; set; }
    public string playtriggername_2 { get; set; }

    TweenPosition updownmove;
    /// <summary>
    /// Write-only. Setting it needs updownmove, which only SetModel assigns when it creates the
    /// root.
    /// </summary>
    public bool IsTweenPostion
    {
        set
        {
            if (value)
            {
                // Restarts the ping-pong from its "from" value (zero) rather than resuming
                // mid-swing.
                updownmove.ResetToBeginning();
                updownmove.enabled = true;
            }
            else
            {
                updownmove.enabled = false;
                // Disabling freezes the root wherever the tween stopped, so it is snapped back to
                // the origin.
                _modelRoot.transform.position = Vector3.zero;
            }
        }
    }

    public bool IsHideSecondModel { get; set; }
    public string Model2EndAnimationName { get; set; }
    /// <summary>
    /// Captured only when playtriggername_2 fires, so the hide check in Update runs only after that
    /// trigger.
    /// </summary>
    Animator m_model2Animator;

    Coroutine loadEffectCoroutine;
    public Color lightColor = Color.white;
    /// <summary>
    /// One holder object per "center" transform found by WaitForModel; ReleaseModel releases and
    /// destroys them.
    /// </summary>
    public List<GameObject> effect = new List<GameObject>();

    /// <summary>
    /// Renders only the UIMesh layer and clears depth only, so the model draws over what is already
    /// on screen. Passing the Camera component to DontDestroyOnLoad keeps its GameObject across
    /// scene loads, which is why ResAll destroys that GameObject explicitly.
    /// </summary>
    public void InitCameraAndLight(RotateObj obj, Vector3 campos)
    {
        if (modelCamera != null)
            return;

        GameObject item = new GameObject("TaskTargetCamera");

        modelCamera = item.AddComponent<Camera>();
        modelCamera.cullingMask = LayerMask.GetMask("UIMesh");
        modelCamera.orthographic = false;
        modelCamera.transform.position = campos;
        modelCamera.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        modelCamera.fieldOfView = 60;
        modelCamera.clearFlags = CameraClearFlags.Depth;
        UIBaseWindow.setCamera(modelCamera, obj.transform, obj.transform.parent);
        modelCamera.rect = new Rect(0, 0, 1, 1);
        DontDestroyOnLoad(modelCamera);
    }


    void OnDestroy()
    {
    }

    /// <summary>
    /// ReleaseModel runs first so meshes and effects are released through the resource manager
    /// before the root that parents them is destroyed.
    /// </summary>
    public void ResAll()
    {
        ReleaseModel();

        if (modelCamera != null)
            Destroy(modelCamera.gameObject);

        if (_modelRoot != null)
            Destroy(_modelRoot);

        TaskTargetModelProxy.ReleasePic();
    }

    /// <summary>
    /// Touches neither the loaded objects nor the trigger names; ReleaseModel needs the effect
    /// names, so it has to run before this empties them.
    /// </summary>
    public void ClearData()
    {
        this.abName = string.Empty;
        this.resName = string.Empty;

        this.abName2 = string.Empty;
        this.resName2 = string.Empty;

        this.effectAbName = string.Empty;
        this.effectResName = string.Empty;

        this.offset = string.Empty;
        this.scale = string.Empty;
        this.rotate = string.Empty;

        m_model2Animator = null;

        this.IsHideSecondModel = false;
    }

    public void SetModel()
    {
        // The tween bobs the root 0.03 units upward and back; both keys have zero tangents, giving
        // an ease-in/ease-out curve. It stays disabled until IsTweenPostion is set true.
        if (_modelRoot == null)
        {
            _modelRoot = new GameObject("ModelRoot");
            updownmove = _modelRoot.AddComponent<TweenPosition>();
            updownmove.from = Vector3.zero;
            updownmove.to = new Vector3(0, 0.03f, 0);
            updownmove.style = UITweener.Style.PingPong;
            var lightcurve = new AnimationCurve();
            var k2 = new Keyframe(0, 0, 0, 0);
            var k3 = new Keyframe(1, 1, 0, 0);
            lightcurve.AddKey(k2);
            lightcurve.AddKey(k3);
            updownmove.animationCurve = lightcurve;
            updownmove.enabled = false;

            DontDestroyOnLoad(_modelRoot.gameObject);
        }

        // Earlier model references are overwritten here, so earlier models are freed only if
        // ReleaseModel ran before this call.
        model = new GameObject("ShowModel");
        model.transform.parent = _modelRoot.transform;
        AvatarMesh mesh = model.gameObject.AddComponent<AvatarMesh>();
        this.mesh = mesh;
        mesh.updateWhenOffscreen = true;
        mesh.SetLayer(Layers.UIMesh);
        // Loading is queued and completes later, which is why triggers and effects wait on
        // readiness elsewhere.
        mesh.SetSkeletonPath(this.abName, this.resName, eAssetLoadQueue.Front);

        // Only segment 0 is read for the first model, e.g. "-0.177,0.015,0.568" splits to a single
        // segment.
        string[] firstArray = offset.Split(';');
        // Sets world position, not local, even though the mesh is parented under the root.
        mesh.transform.position = ConstDefineMgr.Instance.ParseVector3(firstArray[0]);

        var firstScale = scale.Split(';');
        mesh.transform.localScale = ConstDefineMgr.Instance.ParseVector3(firstScale[0]);

        var firstRotate = rotate.Split(';');
        mesh.transform.localRotation = Quaternion.Euler(ConstDefineMgr.Instance.ParseVector3(firstRotate[0]));


        // 加载第二个模型
        if(!string.IsNullOrEmpty(this.abName2))
        {
            model_2 = new GameObject("ShowModel_2");
            model_2.transform.parent = _modelRoot.transform;
            AvatarMesh mesh_2 = model_2.gameObject.AddComponent<AvatarMesh>();
            this.mesh_2 = mesh_2;
            mesh_2.updateWhenOffscreen = true;
            mesh_2.SetSkeletonPath(this.abName2, this.resName2, eAssetLoadQueue.Front);
            mesh_2.SetLayer(Layers.UIMesh);

            mesh_2.transform.position = ConstDefineMgr.Instance.ParseVector3(firstArray[1]);

            mesh_2.transform.localScale = ConstDefineMgr.Instance.ParseVector3(firstScale[1]);

            mesh_2.transform.localRotation = Quaternion.Euler(ConstDefineMgr.Instance.ParseVector3(firstRotate[1]));
        }

        // 特效
        if(!string.IsNullOrEmpty(this.effectAbName) && !string.IsNullOrEmpty(this.effectResName))
        {
            // Effects attach only to the first mesh; the handle is kept so ReleaseModel can stop
            // the wait.
            loadEffectCoroutine = StartCoroutine(WaitForModel(mesh, effectAbName, effectResName, effect));
        }
    }

    public void Update()
    {
        // A trigger stays pending across frames until its mesh is ready, then fires exactly once.
        if (!string.IsNullOrEmpty(playtriggername) && mesh != null && mesh.IsReady())
        {
            mesh.GetAnimator().SetTrigger(playtriggername);
            playtriggername = string.Empty;
        }

        if (!string.IsNullOrEmpty(playtriggername_2) && mesh_2 != null && mesh_2.IsReady())
        {
            mesh_2.GetAnimator().SetTrigger(playtriggername_2);
            playtriggername_2 = string.Empty;

            m_model2Animator = mesh_2.GetAnimator();
        }

        if (m_model2Animator != null && IsHideSecondModel)
        {
            AnimatorStateInfo info = m_model2Animator.GetCurrentAnimatorStateInfo(0);
                 
            // normalizedTime of 1 or more on layer 0 means the named state has played through at
            // least once.
            if (info.normalizedTime >= 1 && info.IsName(Model2EndAnimationName))
            {
                model_2.SetActive(false);
                m_model2Animator = null;
            }
        }
    }

    public void ReleaseModel()
    {
        // Stopped first so no new effect holders are added while the list is being emptied.
        if (loadEffectCoroutine != null)
        {
            StopCoroutine(loadEffectCoroutine);
        }
        for (int i = effect.Count - 1; i >= 0; i--)
        {
            if (effect[i] != null)
            {
                // Uses the current effectAbName and effectResName, the same pair WaitForModel
                // loaded with.
                ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Release(effectAbName, effectResName, effect[i], false);
                Destroy(effect[i]);
            }
        }
        effect.Clear();
        if (this.mesh != null)
        {
            this.mesh.ReleaseAll();
            this.mesh = null;
            // Destroying the model also destroys the effect holders parented under it.
            Destroy(this.model);
        }
        
        if (this.mesh_2 != null)
        {
            this.mesh_2.ReleaseAll();
            this.mesh_2 = null;
            Destroy(this.model_2);
        }

        m_model2Animator = null;
    }

    /// <summary>
    /// Polls every frame until the skeleton exists, then adds one holder per transform named
    /// "center" (any case, inactive ones included). Holders copy the center's world pose but are
    /// parented to the avatar root, not the bone. Each holder joins the list before its asset
    /// arrives, so a release during loading still covers it.
    /// </summary>
    IEnumerator WaitForModel(AvatarMesh avatar, string abName, string resName, List<GameObject> effects)
    {
        while (!avatar.IsHasSketon())
        {
            yield return null;
        }
        Transform[] trans = avatar.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < trans.Length; ++i)
        {
            if (trans[i].name.ToLower() == "center")
            {
                GameObject model = new GameObject("effect");
                model.transform.parent = avatar.transform;
                model.transform.position = trans[i].transform.position;
                model.transform.rotation = trans[i].transform.rotation;
                model.transform.localScale = trans[i].transform.localScale;
                ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Load(abName, resName, OnEffectLoaded, model, false);
                effects.Add(model);
            }
        }
    }
    /// <summary>
    /// Called by the resource manager with the holder as arg. If the holder is gone (destroyed
    /// objects compare as null), the loaded asset is handed back instead of instantiated.
    /// </summary>
    static void OnEffectLoaded(UnityEngine.Object obj, string abName, string resName, object arg)
    {
        var temp = arg as GameObject;

        if (temp == null)
        {
            ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Release(abName, resName, obj, false);
            return;
        }
        GameObject model = GameObject.Instantiate(obj as GameObject);
        model.transform.parent = temp.transform;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        // Applied to the holder after the instance is parented, so the whole effect is on the
        // layer the model camera renders.
        GameObjectTools.SetLayerRecursively(temp, Layers.UIMesh);
    }
}
