/*
 * Manages visual effects as a singleton resource manager: it creates effect instances, loads each
 * effect prefab once, hands out pooled copies and caps how many effects of one group play at once.
 * CreateVisualEffect either spawns from the pool at once or queues the effect under its asset
 * index until OnEffectAssetLoaded registers the prefab and spawns a copy for every waiting effect.
 * Playing effects are counted per group and updated in OnUpdate. A stop is deferred by a coroutine
 * to the end of the frame, and the next OnUpdate removes and disposes the stopped effect, so a
 * stopped effect cannot be played again.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Memory;

public sealed class VisualEffectManager : ResourceManager<GameObject, VisualEffectManager>
{
    private sealed class VisualEffectImplementation : VisualEffect
    {
        #region Fields

        /// <summary>
        /// This child node is hidden for effects in groups above Normal and shown otherwise.
        /// </summary>
        private const string PartialNodeName = "ExtendNode";

        #endregion

        #region Ctor & Dtor

        public VisualEffectImplementation(string assetBundleName, string assetName, VisualEffectGroup effectGroup, VisualEffect.EffectLoadedCallback effectLoadedCallback)  :
            base(assetBundleName, assetName, effectGroup, effectLoadedCallback)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Receives a pooled copy of the prefab. If the effect was disposed while loading, the copy
        /// goes straight back to the pool.
        /// </summary>
        public void OnAssetLoaded(GameObject effectObject)
        {
            if (effectObject == null)
                return;

            if (!IsDisposed)
            {
                EffectObject = effectObject;
                ParticleSystem sys = effectObject.GetComponent<ParticleSystem>();
                // A non-looping effect with no duration takes its duration from its root particle
                // system; for example, startDelay 0.5 plus duration 1.5 gives 2. The field is
                // written directly, which skips the property's playing check.
                if(VfxDescription.duration <= Mathf.Epsilon && !VfxDescription.loop)
                {
                    VfxDesc desc = VfxDescription;
                    if (sys != null)
                    {
                        desc.duration = sys.startDelay + sys.duration;
                        VfxDesc = desc;
                    }
                }
                OnEffectLoaded(EffectObject);

                // Play may have been called before the asset arrived; in that case playback starts
                // now.
                if (IsPlaying)
                    PlayEffect();
            }
            else
            {
                GameObjectPool<VisualEffectPool>.GetInstance().Despawn(effectObject, true);
            }
        }

        #endregion

        #region Protected Methods

        protected override void OnPlayStart()
        {
            PlayingTime = 0f;
            // When the group limit refuses, OnPlayEnd runs at once, which also queues the effect
            // for disposal.
            if (GetInstance().CanPlayVisualEffect(this))
            {
                IsPlaying = true;
                GetInstance().OnEffectPlay(this);
                if (IsLoaded)
                    PlayEffect();
            }
            else
            {
                OnPlayEnd();
            }
        }

        protected override void OnPlayEnd()
        {
            // Clears placement and rewinds animators, then asks the manager to schedule removal,
            // which ends in Dispose.
            PlayingTime = 0f;
            BindObject = null;
            Hide();
            Reset();
            IsPlaying = false;
            GetInstance().OnEffectStop(this);
        }

        #endregion

        #region Private Methods
        void PlayEffect()
        {
            if (IsLoaded)
            {
                // Places the effect under the manager's transform, then at the recorded position
                // and rotation.
                EffectObject.transform.parent = GetInstance().transform;
                EffectObject.transform.position = PlayPosition;
                EffectObject.transform.rotation = PlayRotation;
                Transform partialNode = null;
                Transform[] transformLists = EffectObject.GetComponentsInChildren<Transform>(true);
                // Every particle system under the effect, including inactive children, gets
                // emission switched on. If several nodes carry the partial name, the last one
                // found is used.
                for (int i = 0; i < transformLists.Length; i++)
                {
                    if (transformLists[i].name == PartialNodeName)
                    {
                        partialNode = transformLists[i];
                    }
                    ParticleSystem ps = transformLists[i].GetComponent<ParticleSystem>();
                    if (ps)
                    {
                        var emi = ps.emission;
                        emi.enabled = true;
                    }
                }
                // hide partial node
                if (partialNode != null)
                {
                    if (EffectGroup > VisualEffectGroup.Normal)
                    {
                        partialNode.gameObject.SetActive(false);
                    }
                    else
                    {
                        partialNode.gameObject.SetActive(true);
                    }
                }
                EffectObject.SetActive(true);
            }
        }

        #endregion


    }

    #region Fields

    /// <summary>
    /// Cap used for any group not given its own limit.
    /// </summary>
    private const int DefaultMaxPerVfxGroup = 8;

    private Dictionary<VisualEffectGroup, EffectGroup> _mDictId2Group;
    private List<VisualEffect> _mCurrPlaying;
    private List<VisualEffect> _mStopPlay;
    private Dictionary<AssetIndex, List<VisualEffectImplementation>> _assetLoadList;
    private class EffectGroup
    {
        public EffectGroup()
        {
            CurrentPlayCount = 0;
            MaxPlayCount = DefaultMaxPerVfxGroup;
        }
        public int MaxPlayCount { get; set; }
        public int CurrentPlayCount { get; set; }
    }

    #endregion

    #region Methods
    /// <summary>
    /// 创建特效播放对象
    /// </summary>
    /// <param name="assetBundleName"> 特效所在的AssetBundle的名字（不包括后缀） </param>
    /// <param name="assetName"> 特效名（不包括后缀） </param>
    /// <param name="effectGroup"></param>
    /// <param name="effectLoadedCallback"></param>
    public VisualEffect CreateVisualEffect(string assetBundleName, string assetName, VisualEffectGroup effectGroup = VisualEffectGroup.Normal, VisualEffect.EffectLoadedCallback effectLoadedCallback = null)
    {
        // Null or empty names give null rather than an effect.
        if (string.IsNullOrEmpty(assetBundleName) || string.IsNullOrEmpty(assetName))
        {
            return null;
        }
        // Only the bundle name is lowered; the asset name keeps its case, and both the pool and
        // pending-load keys use this pair.
        string assetBundleNameLower = assetBundleName.ToLower();

        VisualEffectImplementation visualEffect = new VisualEffectImplementation(assetBundleNameLower, assetName, effectGroup, effectLoadedCallback);
        // A refused effect is still returned but never receives an object, so IsLoaded stays
        // false.
        if (CanPlayVisualEffect(visualEffect))
        {
            AssetIndex assetIndex = new AssetIndex { AssetBundleName = assetBundleNameLower, AssetName = assetName };
            if (GameObjectPool<VisualEffectPool>.GetInstance().AssetCache.Exists(assetIndex))
            {
                GameObject o = GameObjectPool<VisualEffectPool>.GetInstance().Spawn(assetIndex);
                if (o != null)
                {
                    visualEffect.OnAssetLoaded(o);
                }
                else
                {
                    Debug.LogError("GameObjectPool should have this prefab.");
                }
            }
            else
            {
                // The first request for an asset starts the single load; later requests join its
                // list and are served by the same callback.
                if (!_assetLoadList.ContainsKey(assetIndex))
                {
                    List<VisualEffectImplementation> lstLoadedAsset = new List<VisualEffectImplementation>();
                    lstLoadedAsset.Add(visualEffect);
                    _assetLoadList.Add(assetIndex, lstLoadedAsset);
                    base.Load(assetBundleNameLower, assetName, OnEffectAssetLoaded, null);
                }
                else
                {
                    List<VisualEffectImplementation> lstLoadedAsset = _assetLoadList[assetIndex];
                    lstLoadedAsset.Add(visualEffect);
                }
                   
            }
            
        }
        return visualEffect;
    }

    protected override void OnInitManager(out ResManagerInitDesc desc)
    {
        _mDictId2Group = new Dictionary<VisualEffectGroup, EffectGroup>();
        _mCurrPlaying = new List<VisualEffect>();
        _mStopPlay = new List<VisualEffect>();
        desc = new ResManagerInitDesc();
        desc.maxZeroRefCnt = 32;
        SetMaxCountInEffectGroup(VisualEffectGroup.Normal, 32);
        _assetLoadList = new Dictionary<AssetIndex, List<VisualEffectImplementation>>();
    }

    protected override void OnUpdate()
    {
        // Stopped effects are removed and disposed before the update pass. Because removal waits
        // until this point, the list is not changed while it is being walked.
        for (int i = 0; i != _mStopPlay.Count; ++i)
        {
            _mCurrPlaying.Remove(_mStopPlay[i]);
            _mStopPlay[i].Dispose();
        }
        _mStopPlay.Clear();
        for (int i = 0; i != _mCurrPlaying.Count; ++i)
        {
            _mCurrPlaying[i].Update(Time.deltaTime);
        }
    }

    void OnEffectAssetLoaded(UnityEngine.Object rObj, string abName, string resName, object arg)
    {
        GameObject gb = rObj as GameObject;
        if (gb == null)
        {
            Debug.LogErrorFormat ("Load effect prefab object failed. AssetBundleName = {0}, AssetName = {1}", abName, resName);
            return;
        }

        //将模型设置指定层数
        GameObjectTools.SetLayerRecursively(gb, Layers.Vfx);
        // The prefab is moved to the Vfx layer and deactivated, and both happen before it is
        // registered with the pool.
        gb.SetActive(false);

        AssetIndex index = new AssetIndex { AssetBundleName = abName, AssetName = resName };
        GameObjectPool<VisualEffectPool>.GetInstance().RegisterAssetIndex(index, gb, GameObjectPool<VisualEffectPool>.TimeType.Type_Normal);

        // Each waiting effect gets its own spawned copy, and then the pending entry is removed.
        if (_assetLoadList.ContainsKey(index))
        {
            for (int ix = 0; ix < _assetLoadList[index].Count; ix++)
            {
                VisualEffectImplementation vfx = _assetLoadList[index][ix];
                GameObject o = GameObjectPool<VisualEffectPool>.GetInstance().Spawn(index);
                vfx.OnAssetLoaded(o);
            }
            _assetLoadList.Remove(index);
        }
    }

    private void SetMaxCountInEffectGroup(VisualEffectGroup effectGroup, int maxCount)
    {
        EffectGroup group = GetOrAddEffectGroup(effectGroup);
        group.MaxPlayCount = maxCount;
    }

    private void OnEffectPlay(VisualEffect visualEffect)
    {
        if (visualEffect == null)
        {
            return;
        }
        VisualEffectGroup effectGroup = visualEffect.EffectGroup;
        EffectGroup group = GetOrAddEffectGroup(effectGroup);
        // The count rises here and falls only in the deferred stop coroutine.
        group.CurrentPlayCount++;
        _mCurrPlaying.Add(visualEffect);
    }

    private void OnEffectStop(VisualEffect instance)
    {
        StartCoroutine(AddVisualEffectToRemoveList(instance));
    }

    IEnumerator AddVisualEffectToRemoveList(VisualEffect instance)
    {
        yield return new WaitForEndOfFrame();
        // An effect counts only if it is playing and not already queued. An effect refused by the
        // group limit never entered the list, so its stop leaves the count alone, and a second
        // stop in one frame is not decremented twice.
        bool counted = _mCurrPlaying.Contains(instance) && !_mStopPlay.Contains(instance);
        _mStopPlay.Add(instance);
        EffectGroup efGroup = GetOrAddEffectGroup(instance.EffectGroup);
        if (counted && efGroup.CurrentPlayCount > 0)
        {
            efGroup.CurrentPlayCount--;
        }
    }

    private bool CanPlayVisualEffect(VisualEffect vfx)
    {
        // Normal and None are never limited. Other groups are blocked while the battle effect
        // setting is 0, and otherwise allowed while the count is under the cap; for example, 8
        // playing with cap 8 is refused.
        if (vfx.EffectGroup == VisualEffectGroup.Normal || vfx.EffectGroup == VisualEffectGroup.None)
            return true;
        if (IndividualSetData.Instance.m_displayBattleEffectState == 0)
            return false;
        EffectGroup group = GetOrAddEffectGroup(vfx.EffectGroup);
        if (group.CurrentPlayCount < group.MaxPlayCount) return true;
        return false;
    }

    private EffectGroup GetOrAddEffectGroup(VisualEffectGroup id)
    {
        EffectGroup group = null;
        if (_mDictId2Group.TryGetValue(id, out group))
        {
            return group;
        }
        // A missing group is created on first use with the default cap of 8 and no plays counted.
        group = _mDictId2Group[id] = new EffectGroup();
        return group;
    }
    #endregion
}
