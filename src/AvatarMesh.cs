/*
 * Assembles an animated character from a skeleton, skinned mesh parts, visual-effect definitions
 * and sound definitions that a resource manager loads asynchronously, and manages the layered
 * materials drawn on those meshes. Each load is requested with an asset-bundle and resource name,
 * and the matching On...Init callback accepts the result only while those names are still the
 * current ones. OnSkeletonInit and OnSkinMeshInit re-resolve bones, re-register renderers and
 * re-apply colors. Shader property writes are queued as pooled commands and applied in LateUpdate
 * once no mesh is loading, after materials are rebuilt from the active shader layers. A timed
 * override layer is advanced along an animation curve by the same update.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using ManyMgrs;
using Memory;

#region material layer definitions
/// <summary>
/// One optional shader layer, keyed by index both in the avatar's layer table and in each
/// renderer's material-slot dictionary. A non-additive layer competes for the base slot, where the
/// highest active index wins. An additive layer is appended after the base material. baseTexture
/// and baseColor make a newly created slot material copy the main texture, mask and colors from
/// slot 0.
/// </summary>
public class AvatarMeshMaterialLayer
{
    /// <summary>
    /// The active flag is stored as given; only ActivateShaderLayer also updates the additive count
    /// and the base layer index.
    /// </summary>
    public AvatarMeshMaterialLayer(int idx, Shader sh, bool a, bool copyBaseTex, bool copyBaseColor, bool active = false)
    {
        index = idx;
        shader = sh;
        additive = a;
        baseTexture = copyBaseTex;
        baseColor = copyBaseColor;
        isActive = active;
    }

    public int index { get; private set; }

    public Shader shader { get; private set; }

    public bool additive { get; private set; }

    public bool baseTexture { get; private set; }

    public bool baseColor { get; private set; }

    /// <summary>
    /// Settable from outside; SyncShaderLayer copies it directly between avatars.
    /// </summary>
    public bool isActive { get; set; }
}

#endregion

public class AvatarMesh : MonoBehaviour
{
    /// <summary>
    /// This bundle and resource pair marks the empty skeleton. ReleaseSkeleton gives that skeleton
    /// a shorter release path that neither unregisters renderers nor drops the bone cache.
    /// </summary>
    public static string EMPTYNPC_ABNAME = "otherres/saveprefabs/emptynpc";
    public static string EMPTYNPC_RESNAME = "emptynpc";
    /// <summary>
    /// Unity layer applied recursively to the avatar, its parts, the skeleton and any bound
    /// objects.
    /// </summary>
    int _mMeshLayer = Layers.Default;
    /// <summary>
    /// Stays zero until SetScale runs, so GetSkeletonSize returns a zero-sized box before then.
    /// Only the x component is used there, e.g. center (0,1,0) with SetScale((2,2,2)) gives
    /// (0,2,0).
    /// </summary>
    Vector3 mScale = Vector3.zero;

    /// <summary>
    /// Static cache shared by every instance, keyed "abName/resName", so bounds are measured once
    /// per skeleton asset.
    /// </summary>
    static Dictionary<string, Bounds> boundsMap_ = new Dictionary<string, Bounds>();

    /// <summary>
    /// Carries the body part a mesh was requested for; OnSkinMeshInit reads part to know where to
    /// bind the loaded mesh.
    /// </summary>
    public class MeshLoadArg
    {
        public int part;
        public GameObject o;

        public MeshLoadArg(int bodyPart, GameObject oCallerAvatar)
        {
            o = oCallerAvatar;
            part = bodyPart;
        }
    }

    /// <summary>
    /// Per-name visual effect entry. instance is filled only for the Player and Skill groups, and
    /// bindBone is resolved from bindBoneName by BindAllVfx once a skeleton exists.
    /// </summary>
    private class VfxPlayDesc
    {
        public VfxPlayDesc(VfxDefine d, string boneName)
        {
            define = d;
            bindBoneName = boneName;
            bindBone = null;
        }

        public VisualEffect instance;
        public string bindBoneName;
        public VfxDefine define;
        public GameObject bindBone;
    }

    /// <summary>
    /// One deferred material property write, taken from CSPool and returned after LateUpdate
    /// applies it. shaderLayer picks which material slot of each renderer receives it.
    /// </summary>
    private class ShaderCmd : IPoolObjectInterface
    {
        public enum CmdType
        {
            Type_None = 0,
            Type_Float = 1,
            Type_Vector = 2,
            Type_Texture = 3,
            Type_Color = 4
        }

        public CmdType type;
        public string name;
        public Vector4 vec;
        public float value;
        public Texture tex;
        public Color color;
        public int shaderLayer;

        /// <summary>
        /// Returns every field to its default so a reused command carries nothing from its previous
        /// use.
        /// </summary>
        public void ClearAllData()
        {
            type = CmdType.Type_None;
            name = null;
            vec = Vector4.zero;
            value = 0.0f;
            tex = null;
            color = Color.black;
            shaderLayer = 0;
        }

        public void Destroy()
        {
        }

        /// <summary>
        /// Dispatches on type to the matching Material setter; Type_None writes nothing.
        /// </summary>
        public void Excute(Material m)
        {
            if (type == CmdType.Type_Color)
            {
                m.SetColor(name, color);
            }
            else if (type == CmdType.Type_Float)
            {
                m.SetFloat(name, value);
            }
            else if (type == CmdType.Type_Vector)
            {
                m.SetVector(name, vec);
            }
            else if (type == CmdType.Type_Texture)
            {
                m.SetTexture(name, tex);
            }
            
        }
    }

    #region public accessible methods

    /// <summary>
    /// The scale is also kept so GetSkeletonSize can scale the cached bounds.
    /// </summary>
    public void SetScale(Vector3 scale)
    {
        transform.localScale = scale;
        mScale = scale;
    }

    public void SetLayer(int layer)
    {
        // Skips the recursive hierarchy walk when the layer is unchanged.
        if (_mMeshLayer == layer)
            return;

        _mMeshLayer = layer;

        GameObjectTools.SetLayerRecursively(gameObject, _mMeshLayer);
    }

    public void SetQuality(SkinQuality quality)
    {
        _mQuality = quality;
    }

    // public methods
    public int GetLayer() { return _mMeshLayer; }
    /// <summary>
    /// The colors are assigned through the properties, so shader commands are queued. Every current
    /// part is released and the other avatar's parts are then requested by name. SetMesh only
    /// starts loads for weapon parts, so other parts end up released rather than copied.
    /// </summary>
    public void CopyMeshFrom(AvatarMesh other)
    {
        ClothColor = other.ClothColor;
        SecondClothColor = other.SecondClothColor;
        HairColor = other.HairColor;

        // The keys are copied first because ReleaseMeshInternal removes entries from _mAllBinded
        // while the loop runs.
        foreach (var e in new List<int>(_mAllBinded.Keys))
        {
            ReleaseMeshInternal(e);
        }
        foreach (var e in other._mAllBinded)
        {
            SetMesh(e.Key, e.Value.abName, e.Value.resName, eAssetLoadQueue.Normal);
        }

        // Re-queues the copied colors so renderers registered after this call also receive them
        // once the queue is flushed.
        SetAllColor();
    }
    public void CopyColorFrom(AvatarMesh other)
    {
        ClothColor = other.ClothColor;
        SecondClothColor = other.SecondClothColor;
        HairColor = other.HairColor;

        SetAllColor();
    }

    public void CopySkeletonFrom(AvatarMesh other)
    {
        // Uses the front load queue. SetSkeletonPath does nothing when both names already match.
        SetSkeletonPath(other.GetSkeletonAbName(), other.GetSkeletonResName(), eAssetLoadQueue.Front);
    }

    public Bounds GetSkeletonSize()
    {
        // Only warns; the cached _mBound, which may come from an earlier skeleton or be empty, is
        // still returned.
        if (_mSkeleton == null)
        {
            Debug.LogWarning("GetSkeletonSize is invalid since skeleton isn't loaded yet");
        }

        // Both center and extents are scaled by mScale.x alone, so a non-uniform scale only
        // affects this result through its x component.
        var bounds = new Bounds();
        bounds.center = _mBound.center * mScale.x;
        bounds.extents = _mBound.extents * mScale.x;

        return bounds;
    }

    public void AddOverrideShader(AvatarMeshMaterialLayer layer)
    {
        // Replaces any layer already at that index. Marking the layer dirty makes the next
        // LateUpdate create slot materials for it, or recreate them when its shader differs from
        // the old one.
        _mShaderLayers[layer.index] = layer;
        _mShaderLayerDirty = true;
    }

    /// <summary>
    /// Copies the base layer index, the timed-override state and the additive count from another
    /// avatar, so both show the same layer mix and override progress.
    /// </summary>
    public void SyncShaderLayer(AvatarMesh m)
    {
        _mCurrBaseLayer = m._mCurrBaseLayer;
        _mOverrideLayer = m._mOverrideLayer;
        _mOverrideLen = m._mOverrideLen;
        _mOverrideParamName = m._mOverrideParamName;
        _mOverrideElapsed = m._mOverrideElapsed;
        _mOverrideAnimCurve = m._mOverrideAnimCurve;
        _mNumAdditiveLayer = m._mNumAdditiveLayer;

        // Only layers registered on both avatars take the other's active flag; layers found only
        // here keep their own flag.
        foreach (var key in m._mShaderLayers.Keys)
        {
            if (_mShaderLayers.ContainsKey(key))
            {
                _mShaderLayers[key].isActive = m._mShaderLayers[key].isActive;
            }
        }

        // Rebuilds materials now instead of waiting for LateUpdate. UpdateOverrideParams then
        // advances the copied override by this frame's deltaTime.
        UpdateAllSkinnedMeshMaterial();
        UpdateOverrideParams();
    }

    /// <summary>
    /// Returns false when the layer index was never registered.
    /// </summary>
    public bool ActivateShaderLayer(int layer, bool active)
    {
        if (_mShaderLayers.ContainsKey(layer))
        {
            // The dirty flag and the additive counter change only on a real transition, so
            // activating twice counts once.
            if (_mShaderLayers[layer].isActive != active)
            {
                _mShaderLayerDirty = true;

                if (_mShaderLayers[layer].additive)
                {
                    if (active == true)
                    {
                        _mNumAdditiveLayer++;
                    }
                    else
                    {
                        _mNumAdditiveLayer--;
                    }
                }
            }

            _mShaderLayers[layer].isActive = active;

            // Recomputed on every call for non-additive layers. For example, with layers 2 and 4
            // active, deactivating 4 moves the base back to 2.
            if (!_mShaderLayers[layer].additive)
            {
                CaclBaseLayerIndex();
            }

            return true;
        }

        return false;
    }

    public bool ActivateShaderLayerForSeconds(int layerIdx, float duration, string paramName, AnimationCurve paramCurve)
    {
        Debug.Log("flash begin");

        // Only one timed override runs at a time; a running one is switched off before the new one
        // starts. Tracking needs an index above zero, because UpdateOverrideParams ignores an
        // override at zero or below.
        if (_mOverrideLayer > 0)
        {
            ActivateShaderLayer(_mOverrideLayer, false);
        }

        if (ActivateShaderLayer(layerIdx, true))
        {
            _mOverrideLayer = layerIdx;
            _mOverrideElapsed = 0.0f;
            _mOverrideLen = duration;
            _mOverrideAnimCurve = paramCurve;
            _mOverrideParamName = paramName;

            // Applied at once: when no mesh is loading and renderers exist, this rebuilds
            // materials, flushes queued commands and advances the new override by one deltaTime.
            LateUpdate();

            return true;
        }


        return false;
    }

    public void SetColor(Color c)
    {
        // The main color and the flag are stored here, but only the queued commands reach the
        // materials.
        _mMainColor = c;
        _mHasMainColor = true;

        //base layer
        SetShaderColorParams("_Color", c);

        //flash layer
        if (_mShaderLayers.ContainsKey(1))
        {
            SetShaderColorParams("_Color", c, 1);
        }
    }

    /// <summary>
    /// Nothing changes on the material here. The command waits until LateUpdate, and renderers
    /// without a slot for layer then are skipped.
    /// </summary>
    public void SetShaderColorParams(string name, Color color, int layer = 0)
    {
        // The command is returned to the pool by LateUpdate right after it has been applied to
        // every renderer.
        ShaderCmd cmd = CSPool<ShaderCmd>.GetInstance().Spawn();

        cmd.type = ShaderCmd.CmdType.Type_Color;
        cmd.name = name;
        cmd.color = color;
        cmd.shaderLayer = layer;

        QueueShaderCmd(cmd);
    }

    public void SetShaderVecParam(string name, Vector4 vec, int layer = 0)
    {
        ShaderCmd cmd = CSPool<ShaderCmd>.GetInstance().Spawn();

        cmd.type = ShaderCmd.CmdType.Type_Vector;
        cmd.name = name;
        cmd.vec = vec;
        cmd.shaderLayer = layer;

        QueueShaderCmd(cmd);
    }

    public void SetShaderTexture(string name, Texture tex, int layer = 0)
    {
        ShaderCmd cmd = CSPool<ShaderCmd>.GetInstance().Spawn();

        cmd.type = ShaderCmd.CmdType.Type_Texture;
        cmd.name = name;
        cmd.tex = tex;
        cmd.shaderLayer = layer;

        QueueShaderCmd(cmd);
    }

    public void SetShaderFloatParams(string name, float value, int layer = 0)
    {
        ShaderCmd cmd = CSPool<ShaderCmd>.GetInstance().Spawn();

        cmd.type = ShaderCmd.CmdType.Type_Float;
        cmd.name = name;
        cmd.value = value;
        cmd.shaderLayer = layer;

        QueueShaderCmd(cmd);
    }

    /// <summary>
    /// Reads the live material state, not queued commands, so right after a setter it still returns
    /// the previous value until LateUpdate flushes the queue. Takes the first renderer in
    /// dictionary order that has the slot and returns white when none has it.
    /// </summary>
    public Color GetShaderColor(string name, int layer = 0)
    {
        Color ret = Color.white;

        foreach (var renderer in _mRenderers)
        {
            if (renderer.Value.ContainsKey(layer))
            {
                ret = renderer.Value[layer].GetColor(name);
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Skips renderers whose slot lacks the property and returns the first non-null texture, or
    /// null when there is none.
    /// </summary>
    public Texture GetShaderTexture(string name, int layer = 0)
    {
        Texture ret = null;

        foreach (var renderer in _mRenderers)
        {
            if ((!renderer.Value.ContainsKey(layer)) || (!renderer.Value[layer].HasProperty(name)))
                continue;

            ret = renderer.Value[layer].GetTexture(name);

            if (ret != null)
            {
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Like GetShaderColor: first renderer with the slot wins, and the result is 0 when no renderer
    /// has it.
    /// </summary>
    public float GetShaderFloat(string name, int layer = 0)
    {
        float val = 0.0f;

        foreach (var renderer in _mRenderers)
        {
            if (renderer.Value.ContainsKey(layer))
            {
                val = renderer.Value[layer].GetFloat(name);
                break;
            }
        }

        return val;
    }

    /// <summary>
    /// Commands accumulate while meshes load or no renderer is registered. They are applied in
    /// insertion order, so a later write to the same property wins.
    /// </summary>
    private void QueueShaderCmd(ShaderCmd cmd)
    {
        if (_shaderParamCmds == null)
        {
            _shaderParamCmds = new List<ShaderCmd>();
        }

        _shaderParamCmds.Add(cmd);
    }

    public bool IsReady()
    {
        // The animator can be missing even with a skeleton when the skeleton object carries no
        // Animator component.
        return _mAnimator != null && _mSkeleton != null;
    }
    public bool IsHasSketon() { return _mSkeleton != null; }

    public bool IsAnyMeshInLoading()
    {
        return _mNumMeshLoading > 0;
    }


    //skeleton related
    public void SetEmptySkeletonPath()
    {
        // Nothing happens when the empty skeleton is already the current path.
        if (_mSkeletonAb == EMPTYNPC_ABNAME && _mSkeletonName == EMPTYNPC_RESNAME)
            return;

        // Must run before the path fields change, because ReleaseSkeleton decides how to release
        // by comparing the current path with the empty-skeleton names.
        ReleaseSkeleton();

        _mSkeletonAb = EMPTYNPC_ABNAME;
        _mSkeletonName = EMPTYNPC_RESNAME;

        // OnEmptyNpcInit only takes the result while the path fields still hold the empty-skeleton
        // names, so a later path change makes a late result be ignored.
        ResourceManager<GameObject, ModelManager>.GetInstance().CreateSkeleton(EMPTYNPC_ABNAME, EMPTYNPC_RESNAME, this, eAssetLoadQueue.Normal);
    }

    /// <summary>
    /// Activates and parents the empty skeleton at the local origin. Unlike OnSkeletonInit, it does
    /// not measure bounds, cache bones, rebind meshes or register renderers.
    /// </summary>
    public void OnEmptyNpcInit(GameObject skeleton)
    {
        if (_mSkeletonAb != EMPTYNPC_ABNAME || _mSkeletonName != EMPTYNPC_RESNAME)
            return;

        skeleton.SetActive(true);

        _mSkeleton = skeleton;
        _mSkeleton.transform.parent = transform;
        _mSkeleton.transform.localPosition = Vector3.zero;
        _mSkeleton.transform.localRotation = Quaternion.identity;
        _mSkeleton.transform.localScale = Vector3.one;

        // Searched in children here, whereas OnSkeletonInit only looks on the skeleton root.
        _mAnimator = _mSkeleton.GetComponentInChildren<Animator>();
    }

    public void SetSkeletonPath(string abName, string resName, eAssetLoadQueue queue = eAssetLoadQueue.Front)
    {
        //return if no need to change
        if (_mSkeletonAb == abName && _mSkeletonName == resName)
            return;

        //destroy old skeleton if exist
        ReleaseSkeleton();

        _mSkeletonAb = abName;
        _mSkeletonName = resName;

        // The loaded object is accepted by OnSkeletonInit only while these names are still
        // current.
        ResourceManager<GameObject, ModelManager>.GetInstance().CreateSkeleton(abName, resName, this, queue);
    }


    public void OnSkeletonInit(GameObject skeleton, string abName, string resName)
    {
        // Drops a result whose path was replaced while it loaded.
        if (_mSkeletonAb != abName || _mSkeletonName != resName)
            return;

        _mSkeleton = skeleton;
        _mSkeletonAb = abName;
        _mSkeletonName = resName;

        //setup parent
        _mSkeleton.transform.parent = transform;
        _mSkeleton.transform.localPosition = Vector3.zero;
        _mSkeleton.transform.localRotation = Quaternion.identity;
        _mSkeleton.transform.localScale = Vector3.one;

        _mAnimator = _mSkeleton.GetComponent<Animator>();

        _SpecialBones = _mSkeleton.GetComponentInChildren<PlayerSpecialBones>();

        // Bounds come from the static cache when this asset was measured before.
        CalcSkeletonSize(abName, resName);

        if (_mAnimator != null)
        {
            // AlwaysAnimate keeps the skeleton animating while off screen.
            _mAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            _mAnimator.enabled = true;
        }

        var avatarObj = _mSkeleton.GetComponent<AvatarCallbackProxy>();
        var actorObj = _mSkeleton.GetComponent<ActorCallback>();

        if (avatarObj == null)
        {
            avatarObj = _mSkeleton.AddComponent<AvatarCallbackProxy>();
        }

        if (actorObj == null)
        {
            actorObj = _mSkeleton.AddComponent<ActorCallback>();
        }

        if (avatarObj != null)
        {
            // Gives the proxy a back-reference to this avatar.
            avatarObj.mesh = this;
        }

        if (transform.parent != null)
        {
            // The Actor comes from this object's parent and may be null when the parent has no
            // Actor component.
            Actor act = transform.parent.GetComponent<Actor>();
            actorObj.Init(act);
        }
        else if (actorObj != null)
        {
            actorObj.Init(null);
        }


        // The order below matters. Bones must be cached before meshes and effects are bound to
        // them, and renderers must be registered before they are hidden and colored. Colors are
        // re-queued so the skeleton's renderers receive them too.
        CacheBones();

        // Parts bound to a previous skeleton point at bones that no longer exist, so their bone
        // arrays are resolved again here.
        RebindAllMeshes();

        BindAllVfx();

        CachParticles();

        CachedRenderers();

        HideRenders();

        // Particles follow the same hide flag as the meshes.
        HideParticles(_hideRender);

        SetAllColor();
        GameObjectTools.SetLayerRecursively(_mSkeleton, _mMeshLayer);
    }

    public string GetSkeletonAbName()
    {
        return _mSkeletonAb;
    }

    public string GetSkeletonResName()
    {
        return _mSkeletonName;
    }

    //customized mesh related

    //add mesh by prefabed gameobject, old mesh of the same bodyPart will be deleted
    public void SetMesh(int part, string abName, string resName, eAssetLoadQueue queue = eAssetLoadQueue.Normal)
    {
        // Requesting the same names again does nothing. Different names release the existing part
        // first, even when the new names are empty, so empty names clear a part.
        BindedMeshDesc desc;

        //check if we already have the mesh
        if (_mAllBinded.TryGetValue(part, out desc))
        {
            if (desc.abName == abName && desc.resName == resName)
            {
                return;
            }

            ReleaseMeshInternal(part);
        }

        if ((!string.IsNullOrEmpty(abName)) && (!string.IsNullOrEmpty(resName)))
        {
            //only weapon in Mesh part
            var isWeapon = false;
            // Only the two weapon parts are loaded here; for any other part the call ends after
            // releasing it.
            if (part == (int)AvatarPart.MeshWeapon || part == (int)AvatarPart.MeshWeapon2)
            {
                isWeapon = true;
            }
            
            if (!isWeapon)
            {
                return;
            }
            
            // Counted before the request; OnSkinMeshInit decrements it, and LateUpdate does
            // nothing while the count is above zero.
            _mNumMeshLoading++;
            ResourceManager<AvatarMeshHolder, AvatarMeshManager>.GetInstance().CreateMesh(abName, resName, part, queue, this);
        }
    }

    public void AddReflection(Vector3 reflectionPanelNormal = default(Vector3))
    {
        // Registers layer 6 as an additive, active layer that copies the base texture and color.
        AddOverrideShader(new AvatarMeshMaterialLayer(6, Shader.Find("Custom/ActorReflection"), true, true, true));
        ActivateShaderLayer(6, true);
        // The parameter is queued for slot 6. LateUpdate rebuilds materials before flushing the
        // queue, so the slot material exists by the time this command runs.
        SetShaderVecParam("_PlaneVertex", new Vector4(reflectionPanelNormal.x, reflectionPanelNormal.y, reflectionPanelNormal.z, 1.0f), 6);
    }

    public void SetVfxDefine(string abName, string resName, VisualEffectGroup vfxGroup)
    {
        // Same names and group mean nothing to reload.
        if (abName == _mVfxDefCollectionAb && resName == _mVfxDefCollectionName && vfxGroup == _mVfxGroup)
            return;

        ReleaseVfxDefCollection();

        _mVfxGroup = vfxGroup;
        _mVfxDefCollectionAb = abName;
        _mVfxDefCollectionName = resName;
        /*不使用预加载功能*/
        ResourceManager<VfxDefCollection, VfxDefCollectionMgr>.GetInstance().CreateVfxCollection(abName, resName, this);
    }

    public void SetSfxDefine(string abName, string sfxName)
    {
        // Same names mean nothing to reload. The previous collection is released before the new
        // names are stored.
        if (abName == _mSfxDefCollectionAb && sfxName == _mSfxDefCollectionName)
            return;

        ReleaseSfxDefCollection();

        _mSfxDefCollectionAb = abName;
        _mSfxDefCollectionName = sfxName;

        ResourceManager<SfxDefCollection, SfxDefCollectionMgr>.GetInstance().CreateSfxCollection(abName, sfxName, this);
    }

    public Transform GetBone(string boneName)
    {
        // The bone cache is built lazily and not refreshed by itself. It is rebuilt only after
        // RebindAllMeshes or ReleaseSkeleton sets it back to null.
        if (_mBones == null)
        {
            CacheBones();
        }

        if (_mBones.ContainsKey(boneName))
        {
            return _mBones[boneName];
        }

        // Unknown names yield null, which callers use to leave objects unparented or effects
        // unbound.
        return null;
    }

    //color related
    public Color GetClothColor()
    {
        // Reads the material, not _ClothColor, so it only reflects colors already flushed by
        // LateUpdate.
        return GetShaderColor("_ClothColor");
    }

    public Color GetClothSecondColor()
    {
        return GetShaderColor("_ClothSecond");
    }

    public Color GetHairColor()
    {
        return GetShaderColor("_HairColor");
    }

    /// <summary>
    /// Re-queues the stored colors; called whenever new renderers appear so that they pick the
    /// colors up.
    /// </summary>
    public void SetAllColor()
    {
        SetClothColor(_ClothColor);
        SetClothSecondColor(_SecondClothColor);
        SetHairColor(_HairColor);
    }

    /// <summary>
    /// Assignment goes through the setters, so writing these properties also queues shader
    /// commands.
    /// </summary>
    public Color ClothColor { get { return _ClothColor; } set { SetClothColor(value); } }
    public Color SecondClothColor { get { return _SecondClothColor; } set { SetClothSecondColor(value); } }
    public Color HairColor { get { return _HairColor; } set { SetHairColor(value); } }

    public void SetClothColor(Color c)
    {
        // The field is updated at once, while the material only changes on the next flush.
        _ClothColor = c;

        //base layer
        SetShaderColorParams("_ClothColor", c);

        //flash layer
        if (_mShaderLayers.ContainsKey((int)RenderLayer.Flash))
        {
            SetShaderColorParams("_ClothColor", c, 1);

            var maskTex = GetShaderTexture("_MaskTex");

            if (maskTex != null)
            {
                SetShaderTexture("_MaskTex", maskTex, 1);
                SetShaderFloatParams("_IgnoreMask", -1.0f, 1);
            }
            else
            {
                SetShaderFloatParams("_IgnoreMask", 1.0f, 1);
            }
        }
    }

    /// <summary>
    /// Same flow as SetClothColor for the second cloth color, including the mask copy to the flash
    /// layer.
    /// </summary>
    public void SetClothSecondColor(Color c)
    {
        _SecondClothColor = c;

        //base layer
        SetShaderColorParams("_ClothSecond", c);

        //flash layer
        if (_mShaderLayers.ContainsKey((int)RenderLayer.Flash))
        {
            SetShaderColorParams("_ClothSecond", c, 1);

            var maskTex = GetShaderTexture("_MaskTex");

            if (maskTex != null)
            {
                SetShaderTexture("_MaskTex", maskTex, 1);
                SetShaderFloatParams("_IgnoreMask", -1.0f, 1);
            }
            else
            {
                SetShaderFloatParams("_IgnoreMask", 1.0f, 1);
            }
        }
    }

    /// <summary>
    /// Same flow as SetClothColor for the hair color.
    /// </summary>
    public void SetHairColor(Color c)
    {
        _HairColor = c;

        //base layer
        SetShaderColorParams("_HairColor", c);

        //flash layer
        if (_mShaderLayers.ContainsKey((int)RenderLayer.Flash))
        {
            SetShaderColorParams("_HairColor", c, 1);

            var maskTex = GetShaderTexture("_MaskTex");

            if (maskTex != null)
            {
                SetShaderTexture("_MaskTex", maskTex, 1);
                SetShaderFloatParams("_IgnoreMask", -1.0f, 1);
            }
            else
            {
                SetShaderFloatParams("_IgnoreMask", 1.0f, 1);
            }
        }
    }

    /// <summary>
    /// Only the base slot gets the mask. The flash layer copies it the next time a color setter
    /// runs after the queue was flushed.
    /// </summary>
    public void SetWardMask(Texture pic)
    {
        SetShaderTexture("_MaskTex", pic);
    }

    /// <summary>
    /// Puts back each registered renderer's original material array first, then releases meshes,
    /// effects, the shadow mesh, the skeleton and sounds.
    /// </summary>
    public void ReleaseAll()
    {
        foreach (var desc in _mRenderers)
        {
            if (desc.Key != null && desc.Value != null)
            {
                // A renderer key present in _mRenderers is always present in _mOriRenders too,
                // because both entries are added and removed together.
                desc.Key.materials = _mOriRenders[desc.Key];
            }
        }

        ReleaseAllMesh();
        ReleaseVfxDefCollection();

        if (_shadowMesh != null)
        {
            _shadowMesh.Release();
        }
        ReleaseSkeleton();
        ReleaseSfxDefCollection();

        // Pushes elapsed past the length so the update below ends the override. For example, a
        // length of 0.5 gives 1.5 plus deltaTime, which deactivates the layer and resets the index
        // to -1.
        _mOverrideElapsed = _mOverrideLen + 1.0f;
        UpdateOverrideParams();
    }

    public void ReleaseAllMesh()
    {
        // A key snapshot is needed because ReleaseMeshInternal removes entries while the loop
        // runs.
        int[] keys = new int[_mAllBinded.Keys.Count];
        _mAllBinded.Keys.CopyTo(keys, 0);

        for (int i = 0; i != keys.Length; i++)
        {
            ReleaseMeshInternal(keys[i]);
        }
    }

    public void ReleaseSfxDefCollection()
    {
        // The collection object is released, but the field keeps its reference.
        if (_mSfxCollections != null)
        {
            _mSfxCollections.ReleaseAll();
        }

        // Clearing the names makes a later SetSfxDefine with the same names load again.
        if (!string.IsNullOrEmpty(_mSfxDefCollectionAb) && !string.IsNullOrEmpty(_mSfxDefCollectionName))
        {
            _mSfxDefCollectionAb = string.Empty;
            _mSfxDefCollectionName = string.Empty;
        }
    }

    public Animator GetAnimator()
    {
        return _mAnimator;
    }
    public GameObject GetSkeleton()
    {
        return _mSkeleton;
    }

    /// <summary>
    /// Each call creates a new effect from the manager and plays it at a world position with
    /// identity rotation; the cached instance is not used. An unknown name logs an error.
    /// </summary>
    public void PlayVfxOnTarget(string vfxName, Vector3 targetPos, VisualEffect.EffectLoadedCallback callback = null)
    {
        if (_mVfxInstances == null || _mSkeleton == null)
        {
            Debug.LogWarning("Vfx defines are not yet loaded");
            return;
        }

        VfxPlayDesc desc;
        if (_mVfxInstances.TryGetValue(vfxName, out desc))
        {
            VisualEffect vfx = ResourceManager<GameObject, VisualEffectManager>.GetInstance().CreateVisualEffect(desc.define.abName, desc.define.resName, _mVfxGroup, callback);

            vfx.VfxDescription = desc.define.vfxDesc;
            vfx.PlayAt(targetPos, Quaternion.identity);
            return;
        }

        Debug.LogError(string.Format("No vfx define called {0}", vfxName));
    }

    /// <summary>
    /// Like the position overload, but the new effect follows target at offset. An unknown name
    /// only logs a warning here.
    /// </summary>
    public void PlayVfxOnTarget(string vfxName, GameObject target, Vector3 offset, VisualEffect.EffectLoadedCallback callback = null)
    {
        if (_mVfxInstances == null || _mSkeleton == null)
        {
            Debug.LogWarning("Vfx defines are not yet loaded");
            return;
        }

        VfxPlayDesc desc;
        if (_mVfxInstances.TryGetValue(vfxName, out desc))
        {
            VisualEffect vfx = ResourceManager<GameObject, VisualEffectManager>.GetInstance().CreateVisualEffect(desc.define.abName, desc.define.resName, _mVfxGroup, callback);

            vfx.VfxDescription = desc.define.vfxDesc;
            vfx.PlayOn(target, offset);
            return;
        }

        Debug.LogWarning(string.Format("No vfx define called {0}", vfxName));
    }


    public void PlayVfx(string vfxName, VisualEffect.EffectLoadedCallback callback = null)
    {
        // Nothing plays while the avatar is hidden.
        if (hideRender)
        {
            return;
        }

        if (_mVfxInstances == null || _mSkeleton == null)
        {
            Debug.LogWarning("Vfx defines are not yet loaded");
            return;
        }

        VfxPlayDesc desc;
        if (_mVfxInstances.TryGetValue(vfxName, out desc))
        {
            VisualEffect vfx = ResourceManager<GameObject, VisualEffectManager>.GetInstance().CreateVisualEffect(desc.define.abName, desc.define.resName, _mVfxGroup, callback);

            vfx.VfxDescription = desc.define.vfxDesc;

            // Without a bound bone, the effect plays once at the skeleton's position and rotation
            // taken at call time.
            if (desc.bindBone != null)
            {
                vfx.PlayOn(desc.bindBone, Vector3.zero);
            }
            else
            {
                vfx.PlayAt(_mSkeleton.transform.position, _mSkeleton.transform.rotation);
            }

            return;
        }

        Debug.LogError(string.Format("No vfx define called {0}", vfxName));
    }

    /// <summary>
    /// Stops only the instance created eagerly for the Player and Skill groups. Effects started by
    /// the PlayVfx methods are separate objects and are not stopped here.
    /// </summary>
    public void StopVfx(string vfxName)
    {
        if (_mVfxInstances == null || _mSkeleton == null)
        {
            Debug.LogWarning("Vfx defines are not yet loaded");
            return;
        }

        VfxPlayDesc desc;
        if (_mVfxInstances.TryGetValue(vfxName, out desc))
        {
            if (desc.instance != null)
            {
                desc.instance.Stop();
            }

            return;
        }

        Debug.LogError(string.Format("No vfx define called {0}", vfxName));
    }

    /// <summary>
    /// Returns false and a default define when the name is not in the loaded collection.
    /// </summary>
    public bool GetVfxDefine(string vfxName, out VfxDefine define)
    {
        VfxPlayDesc desc;
        if (_mVfxInstances.TryGetValue(vfxName, out desc))
        {
            define = desc.define;
            return true;
        }
        define = new VfxDefine();

        return false;
    }

    public void PlaySfx(string name)
    {
        // Like PlayVfx, sound is suppressed while the avatar is hidden.
        if (hideRender) { return; }

        if (_mSfxCollections != null)
        {
            _mSfxCollections.Play(name);
        }
        else
        {
            Debug.LogError("SfxDefCollection isn't loaded");
        }
    }

    public void StopSfx(string name)
    {
        if (_mSfxCollections != null)
        {
            _mSfxCollections.Stop(name);
        }
    }

    /// <summary>
    /// Returns null while no sound collection has been loaded.
    /// </summary>
    public SfxInstance GetClonedSfxInstance(string name)
    {
        if (_mSfxCollections == null)
        {
            return null;
        }

        return _mSfxCollections.CloneSfx(name);
    }

    public void LateUpdate()
    {
        // Everything waits while a mesh is loading or no renderer is registered, and queued
        // commands stay queued until then.
        if (_mNumMeshLoading == 0 && _mRenderers.Count > 0)
        {
            // Materials are rebuilt before commands run, so commands aimed at newly activated
            // layers find their slot materials.
            if (_mShaderLayerDirty)
            {
                UpdateAllSkinnedMeshMaterial();
                _mShaderLayerDirty = false;
            }

            if (_shaderParamCmds != null)
            {
                foreach (var cmd in _shaderParamCmds)
                {
                    foreach (var mat in _mRenderers)
                    {
                        if (mat.Value.ContainsKey(cmd.shaderLayer))
                        {
                            cmd.Excute(mat.Value[cmd.shaderLayer]);
                        }
                    }

                    // Each command goes back to the pool right after it was applied to every
                    // renderer that has its slot.
                    CSPool<ShaderCmd>.GetInstance().Despawn(cmd);
                }

                _shaderParamCmds.Clear();
            }

            // The timed override only advances inside this gate, so it pauses while meshes load.
            UpdateOverrideParams();
        }
    }

    #endregion

    /// <summary>
    /// -1 means no timed override is running.
    /// </summary>
    private int _mOverrideLayer = -1;

    /// <summary>
    /// Advances the timed override by this frame's deltaTime and writes the curve value to the
    /// override layer's material on each renderer.
    /// </summary>
    private void UpdateOverrideParams()
    {
        if (_mOverrideLayer > 0)
        {
            _mOverrideElapsed += Time.deltaTime;

            // Normalized time, e.g. a length of 0.5 and elapsed 0.2 evaluate the curve at 0.4. A
            // zero length also reaches the clamp below on the first update.
            float normIdx = _mOverrideElapsed / _mOverrideLen;

            if (_mOverrideElapsed >= _mOverrideLen)
            {
                normIdx = 1.0f;
            }

            if (!string.IsNullOrEmpty(_mOverrideParamName))
            {
                foreach (var rendererDesc in _mRenderers)
                {
                    for (int i = 0; i != rendererDesc.Key.materials.Length; i++)
                    {
                        // Only the first material per renderer whose shader matches the override
                        // layer's shader receives the value.
                        if (_mShaderLayers[_mOverrideLayer].shader == rendererDesc.Key.materials[i].shader)
                        {
                            rendererDesc.Key.materials[i].SetFloat(_mOverrideParamName, _mOverrideAnimCurve.Evaluate(normIdx));
                            break;
                        }
                    }
                }
            }


            // At the end the layer is switched off, the index reset to -1 and materials marked
            // dirty, so the next LateUpdate rebuilds without the override.
            if (_mOverrideElapsed >= _mOverrideLen)
            {
                if (_mOverrideLayer != 0)
                {
                    ActivateShaderLayer(_mOverrideLayer, false);
                }
                _mOverrideLayer = -1;
                _mShaderLayerDirty = true;

                Debug.Log("flash end");
            }
        }
    }

    #region Unity callbacks

    /// <summary>
    /// Creates every container the other methods rely on, so no other method should run before
    /// Awake.
    /// </summary>
    void Awake()
    {
        _mAnimator = null;
        _mSkeleton = null;

        _mSkeletonAb = _mSkeletonName = string.Empty;

        _mAllBinded = new Dictionary<int, BindedMeshDesc>();
        _mChildSkinnedMeshObj = new Dictionary<int, GameObject>();

        _mNumMeshLoading = 0;

        _mParticles = new List<ParticleSystem>();
        _mRenderers = new Dictionary<SkinnedMeshRenderer, Dictionary<int, Material>>();
        _mOriRenders = new Dictionary<SkinnedMeshRenderer, Material[]>();

        _mShaderLayers = new Dictionary<int, AvatarMeshMaterialLayer>();
        _mShaderLayerDirty = false;
        _mCurrBaseLayer = 0;
        _mNumAdditiveLayer = 0;
    }


    #endregion

    #region Load-Callbacks

    public void OnSkinMeshInit(AvatarMeshHolder holder, MeshLoadArg loadArg, string abName, string resName)
    {
        // Balances the increment made in SetMesh. The result is bound without being compared to
        // the names currently stored for the part.
        _mNumMeshLoading--;

        BindMesh(loadArg.part, holder, abName, resName);

        // A new renderer child now exists, so particles and renderers are cached again before the
        // hide state and layer are applied.
        CachParticles();

        CachedRenderers();

        HideRenders();

        HideParticles(_hideRender);

        GameObjectTools.SetLayerRecursively(gameObject, _mMeshLayer);
    }

    public void OnVfxCollectionInit(VfxDefine[] data, string abName, string resName)
    {
        // Drops a collection whose names were replaced while it loaded.
        if (_mVfxDefCollectionAb != abName || _mVfxDefCollectionName != resName)
            return;

        _mVfxInstances = new Dictionary<string, VfxPlayDesc>();

        for (int i = 0; i != data.Length; i++)
        {
            VfxDefine d = data[i];

            // Definitions sharing a vfxName overwrite each other, so the last one wins.
            VfxPlayDesc desc = new VfxPlayDesc(d, d.bindBoneName);

            // Only the Player and Skill groups get an instance created up front, and only those
            // can be stopped by StopVfx.
            if (_mVfxGroup == VisualEffectGroup.Player || _mVfxGroup == VisualEffectGroup.Skill)
            {
                desc.instance = ResourceManager<GameObject, VisualEffectManager>.GetInstance().CreateVisualEffect(d.abName, d.resName, _mVfxGroup);
                desc.instance.SetDesc(d.vfxDesc);
            }

            _mVfxInstances[d.vfxName] = desc;
        }

        // Without a skeleton, binding waits for OnSkeletonInit, which calls BindAllVfx.
        if (_mSkeleton != null)
        {
            BindAllVfx();
        }
    }

    public void OnSfxCollectionInit(SfxDefine[] data, string abName, string resName)
    {
        if (_mSfxDefCollectionAb != abName || _mSfxDefCollectionName != resName)
            return;

        _mSfxCollections = new SfxCollectionInst(data, gameObject);
    }
    #endregion

    #region resource manage system

    /// <summary>
    /// Requires part to be present in _mAllBinded, because the indexer below throws otherwise.
    /// Callers iterate existing keys or check with TryGetValue first.
    /// </summary>
    void ReleaseMeshInternal(int part)
    {
        //destroy old mesh
        SkinnedMeshRenderer re = AllocOrGetSkinnedMeshRendererAt(part, false);
        if (re != null)
        {
            // The per-part child object is emptied and deactivated rather than destroyed, so
            // BindMesh can reuse it for that part.
            re.sharedMesh = null;
            re.sharedMaterial = null;

            re.bones = null;

            re.gameObject.SetActive(false);

            re.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            re.receiveShadows = false;
            re.useLightProbes = true;

            // Unregistering puts back the renderer's original material array and drops its layer
            // slots.
            UnregInUseSkinnedMesh(re);
        }

        // Only the instantiated bound objects are destroyed; the holder's assets are left
        // untouched.
        BindedMeshDesc desc = _mAllBinded[part];

        if (desc.binded != null)
        {
            for (int i = 0; i != desc.binded.Length; i++)
            {
                UnityEngine.Object.Destroy(desc.binded[i]);
            }
        }

        _mAllBinded.Remove(part);
    }

    void BindMesh(int part, AvatarMeshHolder holder, string abName, string resName)
    {
        // The new description is stored by BindBone, after DestroyOldBind removes the previous
        // part's bound objects.
        BindedMeshDesc desc = new BindedMeshDesc();
        desc.holder = holder;
        desc.abName = abName;
        desc.resName = resName;

        SkinnedMeshRenderer re = AllocOrGetSkinnedMeshRendererAt(part);
        re.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

        //create array of proper sized
        Transform[] bones = new Transform[holder.boneNames.Length];
        // Bones are matched by name against the cached bone table, and names with no matching bone
        // leave null entries.
        for (int i = 0; i != holder.boneNames.Length; i++)
        {
            bones[i] = GetBone(holder.boneNames[i]);
        }

        re.bones = bones;
        re.sharedMesh = holder.mesh;
        re.sharedMaterial = holder.mat;
        re.gameObject.layer = _mMeshLayer;
        re.gameObject.SetActive(true);
        re.receiveShadows = false;

        // Reading re.material gives this renderer its own instance of holder.mat, so shader
        // commands on slot 0 do not change the shared asset.
        RegInUseSkinnedMesh(re, re.material);

        DestroyOldBind(part);
        BindBone(part, desc);

        //alloc shadow mesh
        if (_shadowMesh != null)
        {
            // room for replace shader or varify shadow quality on the fly
            _shadowMesh.AllocShadowMesh(re.gameObject, part);
        }

    }

    /// <summary>
    /// Destroys the objects bound for this part by the previous BindMesh call so they are not left
    /// behind.
    /// </summary>
    void DestroyOldBind(int part)
    {
        if (_mAllBinded.ContainsKey(part) && _mAllBinded[part].binded != null)
        {
            for (int i = 0; i != _mAllBinded[part].binded.Length; i++)
            {
                UnityEngine.Object.Destroy(_mAllBinded[part].binded[i]);
            }
        }
    }

    void BindBone(int part, BindedMeshDesc desc)
    {
        // The binded array has one entry per bind object. Entries stay null when the bind object
        // is null.
        if (desc.holder.bindObjects != null && desc.holder.bindObjects.Length > 0)
        {
            desc.binded = new GameObject[desc.holder.bindObjects.Length];
            for (int i = 0; i != desc.holder.bindObjects.Length; i++)
            {
                Transform bone = GetBone(desc.holder.bindObjects[i].boneName);
                GameObject o = desc.holder.bindObjects[i].bindObject;
                if (o != null)
                {
                    GameObject m = UnityEngine.Object.Instantiate(desc.holder.bindObjects[i].bindObject);
                    desc.binded[i] = m;

                    // An instance whose bone is missing is left unparented and keeps its own
                    // layer.
                    if (bone != null && m != null)
                    {
                        m.transform.parent = bone;
                        m.transform.localPosition = Vector3.zero;
                        m.transform.localRotation = Quaternion.identity;
                        m.transform.localScale = Vector3.one;

                        foreach (var _t in m.GetComponentsInChildren<Transform>())
                        {
                            _t.gameObject.layer = _mMeshLayer;
                        }
                    }
                }
            }
        }

        // Storing the description here is what makes the part count as bound for SetMesh and the
        // release methods.
        _mAllBinded[part] = desc;
    }

    /// <summary>
    /// Records which material is this renderer's slot 0 and takes a snapshot of its current
    /// material array as the original.
    /// </summary>
    void RegInUseSkinnedMesh(SkinnedMeshRenderer sr, Material originalMat)
    {
        if (_mRenderers.ContainsKey(sr))
        {
            // Registering the same base material again is skipped, so repeated CachedRenderers
            // calls do not overwrite the original snapshot.
            if (_mRenderers[sr][0] == originalMat)
                return;
        }
        else
        {
            _mRenderers[sr] = new Dictionary<int, Material>();
        }

        _mRenderers[sr][(int)RenderLayer.Base] = originalMat;
        // This snapshot is what UnregInUseSkinnedMesh and ReleaseAll restore, and UpdateMaterial
        // appends its entries after index 0.
        _mOriRenders[sr] = sr.materials;

        //dont need to update base npc layer, it never changes, and will inference emptyNpc mat
        if (_mMeshLayer != Layers.Npc)
            _mShaderLayerDirty = true;
    }

    /// <summary>
    /// Drops the slot materials that are not part of the original array, removes the renderer from
    /// both tables and puts its original materials back.
    /// </summary>
    void UnregInUseSkinnedMesh(SkinnedMeshRenderer r)
    {
        if (!_mRenderers.ContainsKey(r))
        {
            return;
        }

        List<int> delList = new List<int>();

        foreach (var mat in _mRenderers[r])
        {
            bool del = !IsExist(mat.Value, _mOriRenders[r]);

            if (del)
            {
                delList.Add(mat.Key);
            }
        }

        for (int i = 0; i < delList.Count; i++)
        {
            _mRenderers[r].Remove(delList[i]);
        }

        _mRenderers.Remove(r);
        r.materials = _mOriRenders[r];

        _mOriRenders.Remove(r);
    }

    /// <summary>
    /// Uses Unity's == on materials; a null array counts as not containing anything.
    /// </summary>
    private bool IsExist(Material m, Material[] array)
    {
        if (null == array)
        {
            return false;
        }

        for (int i = 0; i < array.Length; i++)
        {
            if (m == array[i])
            {
                return true;
            }
        }

        return false;
    }

    public void UpdateAllSkinnedMeshMaterial()
    {
        foreach (var renderer in _mRenderers)
        {
            UpdateMaterial(renderer.Key, renderer.Value);
        }
    }

    /// <summary>
    /// Scratch lists reused by every UpdateMaterial call to avoid allocating per renderer.
    /// </summary>
    private List<Material> oriMaterials = new List<Material>();
    private List<Material> finalMaterials = new List<Material>();

    /// <summary>
    /// Builds the renderer's array as the base-slot material, then the active additive layers above
    /// the base in _mShaderLayers order, then the original materials from index 1. For example,
    /// originals [A, B], active non-additive layer 1 and active additive layer 6 give [slot1,
    /// slot6, B].
    /// </summary>
    void UpdateMaterial(SkinnedMeshRenderer sr, Dictionary<int, Material> mats)
    {
        oriMaterials.Clear();
        // A missing base slot is created from the registered layer's shader, taking texture and
        // color from slot 0 when the layer's copy flags are set.
        if (!mats.ContainsKey(_mCurrBaseLayer))
        {
            mats[_mCurrBaseLayer] = new Material(_mShaderLayers[_mCurrBaseLayer].shader);
            if (_mShaderLayers[_mCurrBaseLayer].baseTexture)
            {
                mats[_mCurrBaseLayer].mainTexture = _mRenderers[sr][0].mainTexture;
                mats[_mCurrBaseLayer].mainTextureOffset = _mRenderers[sr][0].mainTextureOffset;
                mats[_mCurrBaseLayer].mainTextureScale = _mRenderers[sr][0].mainTextureScale;
            }
            if (_mShaderLayers[_mCurrBaseLayer].baseColor && mats[_mCurrBaseLayer].HasProperty("_Color") && _mRenderers[sr][0].HasProperty("_Color"))
            {
                mats[_mCurrBaseLayer].color = _mRenderers[sr][0].color;
            }
        }
        oriMaterials.Add(mats[_mCurrBaseLayer]);


        foreach (var layer in _mShaderLayers)
        {
            // A slot is created when missing or when AddOverrideShader replaced the layer's
            // shader. Existing slots are kept, so parameters written to them earlier persist.
            if (!mats.ContainsKey(layer.Value.index) || layer.Value.shader != mats[layer.Value.index].shader)
            {
                mats[layer.Value.index] = new Material(layer.Value.shader);
                if (layer.Value.baseTexture)
                {
                    mats[layer.Value.index].mainTexture = _mRenderers[sr][0].mainTexture;
                    mats[layer.Value.index].mainTextureOffset = _mRenderers[sr][0].mainTextureOffset;
                    mats[layer.Value.index].mainTextureScale = _mRenderers[sr][0].mainTextureScale;
                }

                var maskTexId = Shader.PropertyToID("_MaskTex");
                // The mask texture is copied only for layers with baseColor set, and only when
                // both materials define _MaskTex.
                if (layer.Value.baseColor && mats[layer.Value.index].HasProperty(maskTexId) && _mRenderers[sr][0].HasProperty(maskTexId))
                {
                    var maskTex = _mRenderers[sr][0].GetTexture(maskTexId);
                    mats[layer.Value.index].SetTexture(maskTexId, maskTex);
                }


                var colorId = Shader.PropertyToID("_Color");
                if (layer.Value.baseColor && mats[layer.Value.index].HasProperty(colorId) && _mRenderers[sr][0].HasProperty(colorId))
                {
                    mats[layer.Value.index].color = _mRenderers[sr][0].color;
                }


                // Hair and cloth colors come from the stored fields, not from slot 0, so new slots
                // match the latest setter values.
                var hairColorId = Shader.PropertyToID("_HairColor");
                if (layer.Value.baseColor && mats[layer.Value.index].HasProperty(hairColorId))
                {
                    mats[layer.Value.index].SetColor(hairColorId, _HairColor);
                }


                var clothColorId = Shader.PropertyToID("_ClothColor");
                if (layer.Value.baseColor && mats[layer.Value.index].HasProperty(clothColorId))
                {
                    mats[layer.Value.index].SetColor(clothColorId, _ClothColor);
                }


                var clotuh2ColorId = Shader.PropertyToID("_ClothSecond");
                if (layer.Value.baseColor && mats[layer.Value.index].HasProperty(clotuh2ColorId))
                {
                    mats[layer.Value.index].SetColor(clotuh2ColorId, _SecondClothColor);
                }            
            }

            // Additive layers at or below the base index are left out of the array.
            if (layer.Value.additive && layer.Value.index > _mCurrBaseLayer && layer.Value.isActive)
            {
                oriMaterials.Add(mats[layer.Value.index]);
            }
        }

        // Unity's boolean check skips a renderer that has been destroyed.
        if (sr)
        {
            finalMaterials.Clear();
            for (int i = 0; i < oriMaterials.Count; i++)
            {
                if (oriMaterials[i] != null)
                {
                    finalMaterials.Add(oriMaterials[i]);
                }
            }

            if (_mOriRenders.ContainsKey(sr))
            {
                // Starts at 1 because index 0 is replaced by the base-layer material.
                for (int i = 1; i < _mOriRenders[sr].Length; i++)
                {
                    finalMaterials.Add(_mOriRenders[sr][i]);
                }
            }
            sr.materials = finalMaterials.ToArray();
        }
    }

    /// <summary>
    /// The base is the highest active non-additive index, or 0 when none is active. For example,
    /// active layers 2 and 5 give 5.
    /// </summary>
    public void CaclBaseLayerIndex()
    {
        _mCurrBaseLayer = 0;

        foreach (var layer in _mShaderLayers)
        {
            if (layer.Value.isActive && (!layer.Value.additive) && layer.Value.index > _mCurrBaseLayer)
            {
                _mCurrBaseLayer = layer.Value.index;
            }
        }
    }

    /// <summary>
    /// Zeroes every parameter, resets triggers, plays the stand state and disables the animator, so
    /// a pooled skeleton starts from rest on its next use.
    /// </summary>
    void ResetAnimator(Animator animator)
    {
        if (animator != null && animator.runtimeAnimatorController != null)
        {
            for (int i = 0; i < animator.parameters.Length; i++)
            {
                AnimatorControllerParameter p = animator.parameters[i];

                if (p.type == AnimatorControllerParameterType.Float)
                {
                    animator.SetFloat(p.name, 0);
                }
                else if (p.type == AnimatorControllerParameterType.Int)
                {
                    animator.SetInteger(p.name, 0);
                }
                else if (p.type == AnimatorControllerParameterType.Bool)
                {
                    animator.SetBool(p.name, false);
                }
                else if (p.type == AnimatorControllerParameterType.Trigger)
                {
                    animator.ResetTrigger(p.name);
                }
            }

            animator.Play(Actor.animParamStand);

            animator.enabled = false;
        }
    }

    void ResetSkeleton()
    {
        if (_mSkeleton != null)
        {
            // Moves the skeleton far below the origin and restores unit scale before it goes back
            // to the pool.
            _mSkeleton.transform.position = new Vector3(0.0f, -9000, 0.0f);
            _mSkeleton.transform.localScale = Vector3.one;
            Animator animator = _mSkeleton.GetComponent<Animator>();

            ResetAnimator(animator);
        }
    }

    void DestroySkeleton()
    {
        if (_mSkeleton != null)
        {
            // Only active child renderers are unregistered, which restores their original
            // materials before the skeleton is despawned.
            SkinnedMeshRenderer[] renderers = _mSkeleton.GetComponentsInChildren<SkinnedMeshRenderer>(false);

            for (int i = 0; i != renderers.Length; i++)
            {
                UnregInUseSkinnedMesh(renderers[i]);
            }
            GameObjectPool<ModelPool>.GetInstance().Despawn(_mSkeleton, false);
            _mSkeleton = null;
        }
    }

    public void ReleaseSkeleton()
    {
        // The empty skeleton is reset and despawned without unregistering renderers or clearing
        // the bone cache. Its path is cleared only if a skeleton was loaded; otherwise a pending
        // load keeps its path.
        if (_mSkeletonAb == EMPTYNPC_ABNAME && _mSkeletonName == EMPTYNPC_RESNAME)
        {
            if (_mSkeleton != null)
            {
                ResetSkeleton();
                GameObjectPool<ModelPool>.GetInstance().Despawn(_mSkeleton, false);
                _mSkeleton = null;
                _mSkeletonAb = _mSkeletonName = string.Empty;
            }
            return;
        }

        // With no skeleton loaded the path stays set, and callers overwrite it afterwards.
        if (_mSkeleton != null)
        {
            ResetSkeleton();

            DestroySkeleton();


            _mSkeletonAb = _mSkeletonName = string.Empty;
            // The bone cache and special bones belonged to the despawned skeleton, so they are
            // dropped and rebuilt later by GetBone.
            _mBones = null;
            _SpecialBones = null;
        }
    }

    /// <summary>
    /// Each body part owns one child named "mesh_&lt;part&gt;" that carries a SkinnedMeshRenderer
    /// at the local origin. It is created on first use and reused afterwards.
    /// </summary>
    public SkinnedMeshRenderer AllocOrGetSkinnedMeshRendererAt(int bodyPart, bool needAlloc = true)
    {
        GameObject o;
        SkinnedMeshRenderer re = null;

        //alloc one if we need it
        if (!_mChildSkinnedMeshObj.TryGetValue(bodyPart, out o) && needAlloc == true)
        {
            GameObject m = new GameObject(string.Format("mesh_{0}", bodyPart), new Type[] { typeof(SkinnedMeshRenderer) });
            _mChildSkinnedMeshObj[bodyPart] = m;
            m.transform.parent = transform;
            m.transform.localPosition = Vector3.zero;
            re = m.GetComponent<SkinnedMeshRenderer>();
            m.layer = _mMeshLayer;
        }
        else
        {
            re = o.GetComponent<SkinnedMeshRenderer>();
        }
        // updateWhenOffscreen is applied on every call, so a changed setting takes effect at the
        // next lookup.
        re.updateWhenOffscreen = updateWhenOffscreen;
        return re;
    }

    void RebindAllMeshes()
    {
        if (_mAllBinded.Count == 0)
            return;

        SkinnedMeshRenderer sr = null;
        AvatarMeshHolder holder = null;

        foreach (var binded in _mAllBinded)
        {
            sr = AllocOrGetSkinnedMeshRendererAt(binded.Key, false);

            if (sr == null) continue;

            sr.bones = null;
            // Clearing the cache forces GetBone to rebuild it from the current hierarchy, which
            // now holds the new skeleton's bones.
            _mBones = null;

            if (binded.Value.holder != null)
            {
                holder = binded.Value.holder;

                Transform[] bones = new Transform[holder.boneNames.Length];
                for (int i = 0; i != holder.boneNames.Length; i++)
                {
                    bones[i] = GetBone(holder.boneNames[i]);
                }

                sr.bones = bones;

                if (binded.Value.binded != null)
                {
                    for (int i = 0; i != binded.Value.binded.Length; i++)
                    {
                        // Bound objects destroyed with the old skeleton are created again from the
                        // holder.
                        if (binded.Value.binded[i] == null)
                        {
                            binded.Value.binded[i] = UnityEngine.Object.Instantiate(holder.bindObjects[i].bindObject);
                        }

                        // When the bone is missing, the parent becomes null and the object moves
                        // to the scene root.
                        binded.Value.binded[i].transform.parent = GetBone(holder.bindObjects[i].boneName);
                        binded.Value.binded[i].transform.localPosition = Vector3.zero;
                        binded.Value.binded[i].transform.localRotation = Quaternion.identity;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resolves each effect's bone by name on the current skeleton; a null bone makes PlayVfx fall
    /// back to the skeleton position.
    /// </summary>
    void BindAllVfx()
    {
        if (_mVfxInstances == null || _mVfxInstances.Count == 0)
            return;

        foreach (var vfxDesc in _mVfxInstances)
        {
            Transform boneTransform = GetBone(vfxDesc.Value.bindBoneName);

            if (boneTransform != null)
            {
                vfxDesc.Value.bindBone = boneTransform.gameObject;
            }
            else
            {
                vfxDesc.Value.bindBone = null;
            }
        }
    }

    public void ReleaseVfxDefCollection()
    {
        if (_mVfxInstances != null)
        {
            foreach (var desc in _mVfxInstances)
            {
                if (desc.Value.instance != null)
                {
                    desc.Value.instance.Stop();
                    desc.Value.instance = null;
                }
            }

            _mVfxInstances.Clear();
            _mVfxInstances = null;

            // The names are cleared only when a collection had arrived. While a load is pending
            // they keep their values, so OnVfxCollectionInit still accepts it.
            if (!string.IsNullOrEmpty(_mVfxDefCollectionAb) && !string.IsNullOrEmpty(_mVfxDefCollectionName))
            {
                _mVfxDefCollectionAb = string.Empty;
                _mVfxDefCollectionName = string.Empty;
            }
        }
    }
    void CacheBones()
    {
        if (_mBones == null)
        {
            _mBones = new Dictionary<string, Transform>();

            // Includes inactive children and every descendant, not only bones. When names repeat,
            // the last transform found wins.
            Transform[] bones = GetComponentsInChildren<Transform>(true);
            for (int i = 0; i != bones.Length; i++)
            {
                _mBones[bones[i].name] = bones[i];
            }
        }
    }

    //calc the full skeleton size
    void CalcSkeletonSize(string abName, string resName)
    {
        // Cached per asset path, so the first instance's measured pose is reused by every later
        // avatar with that skeleton.
        string key = abName + "/" + resName;
        if (boundsMap_.ContainsKey(key))
        {
            _mBound = boundsMap_[key];
            return;
        }

        Vector3 savedScale = transform.localScale;
        transform.localScale = Vector3.one;

        Bounds bounds = new Bounds();

        Transform[] bones = null;

        // Uses the bones of the skeleton's skinned meshes when there are any, otherwise every
        // transform under the skeleton.
        SkinnedMeshRenderer[] skins = _mSkeleton.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (skins.Length > 0)
        {
            List<Transform> boneslist = new List<Transform>();
            for (int i = 0; i < skins.Length; i++)
            {
                boneslist.AddRange(skins[i].bones);
            }

            bones = boneslist.ToArray();
        }

        if (bones == null)
            bones = _mSkeleton.GetComponentsInChildren<Transform>();

        bounds.center = transform.position;
        // The box always contains (-1, 0..0.01, -1) relative to the skeleton root. For example,
        // bones at (0,0,0) and (0.3,1.8,0.2) give min (-1,0,-1), max (0.3,1.8,0.2), center
        // (-0.35,0.9,-0.4) and extents (0.65,0.9,0.6).
        Vector3 boundMin = new Vector3(-1, 0, -1);
        Vector3 boundMax = new Vector3(-1, 0.01f, -1);
        for (int j = 0; j != bones.Length; j++)
        {
            Vector3 p = bones[j].position - _mSkeleton.transform.position;
            boundMin = Vector3.Min(boundMin, p);
            boundMax = Vector3.Max(boundMax, p);
        }

        bounds.center = (boundMax + boundMin) / 2;
        bounds.extents = (boundMax - boundMin) / 2;

        // The scale set to one during measuring is put back here.
        transform.localScale = savedScale;

        _mBound = bounds;
        boundsMap_[key] = bounds;
    }

    void HideRenders()
    {
        if (_mRenderers != null)
        {
            foreach (var pair in _mRenderers)
            {
                // Applies to every registered renderer, including the skeleton's own.
                pair.Key.enabled = !_hideRender;
            }
        }
    }

    //hide mesh particles
    void HideParticles(bool hide)
    {
        // Only particle renderers are toggled; the systems keep simulating while hidden.
        for (int i = 0; i < _mParticles.Count; i++)
        {
            if (_mParticles[i] != null)
            {
                var r = _mParticles[i].GetComponent<Renderer>();
                if (r != null)
                {
                    r.enabled = !hide;
                }
            }
        }
    }

    void CachParticles()
    {
        // Only active particle systems are collected, and the list is replaced each time.
        _mParticles.Clear();

        var particles = GetComponentsInChildren<ParticleSystem>(false);
        _mParticles = new List<ParticleSystem>(particles);
    }

    /// <summary>
    /// Registers every active skinned renderer under this object, including those on the skeleton,
    /// each with its shared material as slot 0.
    /// </summary>
    void CachedRenderers()
    {
        SkinnedMeshRenderer[] re = GetComponentsInChildren<SkinnedMeshRenderer>(false);

        for (int part = 0; part != re.Length; part++)
        {
            re[part].gameObject.layer = _mMeshLayer;

            if (_shadowMesh != null)
            {
                // room for replace shader or varify shadow quality on the fly
                _shadowMesh.AllocShadowMesh(re[part].gameObject, -part - 1);
            }

            RegInUseSkinnedMesh(re[part], re[part].sharedMaterial);
        }
    }

    public PlayerSpecialBones GetSpecialBones()
    {
        return _SpecialBones;
    }

    #endregion

    #region data members

    private bool _hideRender;
    /// <summary>
    /// Setting it hides or shows renderers and particles at once; PlayVfx and PlaySfx also check
    /// it.
    /// </summary>
    public bool hideRender
    {
        get
        {
            return _hideRender;
        }
        set
        {
            _hideRender = value;
            HideRenders();
            HideParticles(_hideRender); //粒子效果和模型隐藏采用同一方案
        }
    }

    private AvatarShadowMesh _shadowMesh = null;
    /// <summary>
    /// Reading this property adds the component when missing. Code inside this class uses
    /// _shadowMesh, so shadow meshes are only allocated after the property was read once.
    /// </summary>
    public AvatarShadowMesh shadowMesh
    {
        get
        {
            if (_shadowMesh == null)
            {
                _shadowMesh = gameObject.AddComponent<AvatarShadowMesh>();
            }

            return _shadowMesh;
        }
    }

    public void OpenShadowMesh(bool isOpen)
    {
        // The property getter creates the component, so this check always passes.
        if (shadowMesh != null)
        {
            shadowMesh.Open(isOpen);
        }
    }

    /// <summary>
    /// Applied to part renderers each time AllocOrGetSkinnedMeshRendererAt returns one.
    /// </summary>
    public bool updateWhenOffscreen = false;

    // restored data
    struct BindedMeshDesc
    {
        /// <summary>
        /// A struct, so descriptions are copied. Writes into the binded array still persist because
        /// the array itself is shared.
        /// </summary>
        public AvatarMeshHolder holder;
        public GameObject[] binded;
        public string abName;
        public string resName;
    }

    [SerializeField]
    private Animator _mAnimator;

    [SerializeField]
    private GameObject _mSkeleton;
    /// <summary>
    /// Unscaled bounds relative to the skeleton root; GetSkeletonSize scales them.
    /// </summary>
    private Bounds _mBound;

    private string _mSkeletonAb;
    private string _mSkeletonName;

    private Dictionary<string, Transform> _mBones;

    private PlayerSpecialBones _SpecialBones;

    //multi mesh part
    private Dictionary<int, BindedMeshDesc> _mAllBinded;
    /// <summary>
    /// Per-part child objects that are deactivated on release and reused by later binds.
    /// </summary>
    private Dictionary<int, GameObject> _mChildSkinnedMeshObj;

    //vfx related
    private Dictionary<string, VfxPlayDesc> _mVfxInstances;
    private string _mVfxDefCollectionAb;
    private string _mVfxDefCollectionName;
    private VisualEffectGroup _mVfxGroup;

    //sfx
    private SfxCollectionInst _mSfxCollections;
    private string _mSfxDefCollectionAb;
    private string _mSfxDefCollectionName;

    //loading counter, if we are loading anything, don't executing
    private SkinQuality _mQuality;
    /// <summary>
    /// Above zero, LateUpdate skips material rebuilds, command flushing and override updates.
    /// </summary>
    public int _mNumMeshLoading;

    //shader
    public bool _mShaderLayerDirty;
    private Dictionary<int, AvatarMeshMaterialLayer> _mShaderLayers;
    /// <summary>
    /// Slot index currently used as each renderer's first material; 0 means the registered
    /// original.
    /// </summary>
    private int _mCurrBaseLayer = 0;
    private int _mNumAdditiveLayer;
    bool _mHasMainColor;
    Color _mMainColor;
    /// <summary>
    /// Writing these fields directly skips the shader commands; the properties and setters queue
    /// them.
    /// </summary>
    public Color _ClothColor;
    public Color _SecondClothColor;
    public Color _HairColor;

    /// <summary>
    /// Created lazily by QueueShaderCmd and emptied after each flush.
    /// </summary>
    private List<ShaderCmd> _shaderParamCmds;

    //override shader:
    private float _mOverrideLen;
    private float _mOverrideElapsed;
    private AnimationCurve _mOverrideAnimCurve;
    private string _mOverrideParamName;

    //material slots:
    private Dictionary<SkinnedMeshRenderer, Dictionary<int, Material>> _mRenderers;
    /// <summary>
    /// Per renderer, the layer-index-to-material slots plus the original array restored on release;
    /// both tables always hold the same renderer keys.
    /// </summary>
    private Dictionary<SkinnedMeshRenderer, Material[]> _mOriRenders;

    //support particle animation
    private List<ParticleSystem> _mParticles;

    #endregion
}
