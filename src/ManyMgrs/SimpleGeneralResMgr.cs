using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ManyMgrs
{
    /// <summary>
    /// Loads any kind of asset: windows, icons, textures, effects. It can hand out a clone of a
    /// prefab instead of the prefab, give all the assets of a bundle at once, and keep the effects
    /// a window loads so they go with the window.
    /// </summary>
    public class SimpleGeneralResMgr : ResourceManager<Object, SimpleGeneralResMgr>
    {
        class EffectEntry
        {
            public string abName;
            public string resName;
            public GameObject instance;
            public ResourceLoadCallback callback;
            public object arg;
        }

        class InstanceRequest
        {
            public ResourceLoadCallback callback;
            public object arg;
        }

        // Clones handed out by Load(..., true); Release destroys them.
        HashSet<Object> _mInstances = new HashSet<Object>();
        Dictionary<UIBase, List<EffectEntry>> _mEffects = new Dictionary<UIBase, List<EffectEntry>>();

        public void Load(string abName, string resName, ResourceLoadCallback callback)
        {
            Load(abName, resName, callback, null);
        }

        /// <summary>
        /// With instantiate the callback gets a clone of the loaded prefab, else the asset itself.
        /// </summary>
        public void Load(string abName, string resName, ResourceLoadCallback callback, object callback_arg, bool instantiate)
        {
            if (!instantiate)
            {
                Load(abName, resName, callback, callback_arg);
                return;
            }
            InstanceRequest req = new InstanceRequest();
            req.callback = callback;
            req.arg = callback_arg;
            Load(abName, resName, OnInstanceLoaded, req);
        }

        void OnInstanceLoaded(Object obj, string abName, string resName, object arg)
        {
            InstanceRequest req = (InstanceRequest)arg;
            Object clone = obj != null ? Instantiate(obj) : null;
            if (clone != null)
            {
                _mInstances.Add(clone);
            }
            if (req.callback != null)
            {
                req.callback(clone, abName, resName, req.arg);
            }
        }

        public void Release(string abName, string resName)
        {
            Release(abName, resName, null);
        }

        /// <summary>
        /// With unloadNow a bundle left without users is unloaded at once instead of at the next
        /// level load.
        /// </summary>
        public void Release(string abName, string resName, Object res, bool unloadNow)
        {
            Release(abName, resName, res);
            if (unloadNow)
            {
                AssetBundleManager.GetInstance().UnloadZeroRefBuddles();
            }
        }

        protected override void OnReleaseDone(string abName, string resName, Object res)
        {
            if (res != null && _mInstances.Remove(res))
            {
                Destroy(res);
            }
        }

        /// <summary>
        /// Gives every asset of a loaded bundle, or null when the bundle is not loaded: the caller
        /// then asks AssetBundleManager for the bundle itself.
        /// </summary>
        public void LoadAllAssets(string abName, Action<string, Object[]> callback)
        {
            AssetBundleManager.AssetBundleRef abRef = AssetBundleManager.GetInstance().GetAssetBundleRef(StringToHashPool.GetHash(abName));
            Object[] assets = null;
            if (abRef != null && abRef.assetBundle != null && abRef.loadState == AssetBundleManager.eAssetLoadState.Loaded)
            {
                assets = abRef.assetBundle.LoadAllAssets();
            }
            callback(abName, assets);
        }

        /// <summary>
        /// Loads a clone of an effect for a window; the window's effects are released with it. A
        /// null owner (a part that wakes before its window is registered) keeps the clone to itself.
        /// </summary>
        public void LoadEffect(UIBase owner, string abName, string resName, ResourceLoadCallback callback, object callback_arg)
        {
            EffectEntry entry = new EffectEntry();
            entry.abName = abName;
            entry.resName = resName;
            entry.callback = callback;
            entry.arg = callback_arg;
            if (owner != null)
            {
                List<EffectEntry> list;
                if (!_mEffects.TryGetValue(owner, out list))
                {
                    list = new List<EffectEntry>();
                    _mEffects.Add(owner, list);
                }
                list.Add(entry);
            }
            Load(abName, resName, OnEffectLoaded, entry);
        }

        void OnEffectLoaded(Object obj, string abName, string resName, object arg)
        {
            EffectEntry entry = (EffectEntry)arg;
            entry.instance = obj != null ? Instantiate(obj) as GameObject : null;
            if (entry.callback != null)
            {
                entry.callback(entry.instance, abName, resName, entry.arg);
            }
        }

        public void ReleaseEffect(UIBase owner, string abName, string resName)
        {
            List<EffectEntry> list;
            if (!_mEffects.TryGetValue(owner, out list))
            {
                return;
            }
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].abName == abName && list[i].resName == resName)
                {
                    ReleaseEffectEntry(list[i]);
                    list.RemoveAt(i);
                    return;
                }
            }
        }

        public void ReleaseAllEffect(UIBase owner)
        {
            List<EffectEntry> list;
            if (!_mEffects.TryGetValue(owner, out list))
            {
                return;
            }
            _mEffects.Remove(owner);
            for (int i = 0; i < list.Count; ++i)
            {
                ReleaseEffectEntry(list[i]);
            }
        }

        void ReleaseEffectEntry(EffectEntry entry)
        {
            if (entry.instance != null)
            {
                Destroy(entry.instance);
            }
            Release(entry.abName, entry.resName, null);
        }
    }
}
