using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps every asset bundle the manifest names, loads each one with its dependencies when it is
/// first asked for, counts its users and unloads it once nobody uses it. Requests wait in their
/// queue (eAssetLoadQueue) and a few are served a frame, front queue first.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
    public enum eAssetLoadState
    {
        NotLoaded,
        Loading,
        Loaded,
        // No user left: kept until UnloadZeroRefBuddles, and taken back by a new request.
        WaitUnload,
    }

    public class AssetBundleRef
    {
        public string name;
        public AssetBundle assetBundle;
        public eAssetLoadState loadState = eAssetLoadState.NotLoaded;
        public int refCount;
        public string[] dependencies;
        // Assets already loaded from the bundle, by asset name hash.
        public Dictionary<ulong, Object> mAllAsset = new Dictionary<ulong, Object>();
    }

    class PendingRequest
    {
        public AssetRequestData request;
        public AssetBundleLoadResultCallback callback;
    }

    const int perFrameLoadCount = 4;

    // Bundles are loaded through the editor's asset database and hold no AssetBundle.
    public bool editorSimulateMode = false;

    static AssetBundleManager _instance;
    Dictionary<ulong, AssetBundleRef> _mBundles = new Dictionary<ulong, AssetBundleRef>();
    List<PendingRequest>[] _mQueues = NewQueues();

    public static AssetBundleManager GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("AssetBundleManager");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<AssetBundleManager>();
        }
        return _instance;
    }

    static List<PendingRequest>[] NewQueues()
    {
        List<PendingRequest>[] queues = new List<PendingRequest>[System.Enum.GetValues(typeof(eAssetLoadQueue)).Length];
        for (int i = 0; i < queues.Length; ++i)
        {
            queues[i] = new List<PendingRequest>();
        }
        return queues;
    }

    void Awake()
    {
        _instance = this;
        LoadManifest();
    }

    /// <summary>
    /// Every bundle the manifest names gets a ref, so an unknown name is told apart from one that
    /// is just not loaded yet.
    /// </summary>
    void LoadManifest()
    {
        AssetBundle manifestBundle = AssetBundle.LoadFromFile(AssetDefine.ManifestPath);
        if (manifestBundle == null)
        {
            Debug.LogError("no asset bundle manifest at " + AssetDefine.ManifestPath);
            return;
        }
        AssetBundleManifest manifest = manifestBundle.LoadAsset<AssetBundleManifest>(AssetDefine.ManifestName);
        if (manifest != null)
        {
            foreach (string name in manifest.GetAllAssetBundles())
            {
                AssetBundleRef abRef = new AssetBundleRef();
                abRef.name = name;
                abRef.dependencies = manifest.GetAllDependencies(name);
                _mBundles[StringToHashPool.GetHash(name)] = abRef;
            }
        }
        manifestBundle.Unload(false);
    }

    public AssetBundleRef GetAssetBundleRef(ulong abHash)
    {
        AssetBundleRef abRef;
        _mBundles.TryGetValue(abHash, out abRef);
        return abRef;
    }

    public Object GetAssetByPath(ulong abHash, ulong assetHash)
    {
        AssetBundleRef abRef = GetAssetBundleRef(abHash);
        Object asset = null;
        if (abRef != null)
        {
            abRef.mAllAsset.TryGetValue(assetHash, out asset);
        }
        return asset;
    }

    /// <summary>
    /// A cached asset is about to be handed out: the bundle gets one more user.
    /// </summary>
    public void CheckAssetBundleState(ulong abHash)
    {
        AssetBundleRef abRef = GetAssetBundleRef(abHash);
        if (abRef == null)
        {
            return;
        }
        if (abRef.loadState == eAssetLoadState.WaitUnload)
        {
            ChangeSlefWaitRleaseState(abRef, abHash);
        }
        AddAssetBundleRefCount(abHash);
    }

    /// <summary>
    /// True when every bundle this one depends on is loaded.
    /// </summary>
    public bool CheckDependencyByAssetBundleName(ulong abHash)
    {
        AssetBundleRef abRef = GetAssetBundleRef(abHash);
        if (abRef == null || abRef.dependencies == null)
        {
            return abRef != null;
        }
        for (int i = 0; i < abRef.dependencies.Length; ++i)
        {
            AssetBundleRef dep = GetAssetBundleRef(StringToHashPool.GetHash(abRef.dependencies[i]));
            if (dep == null || dep.assetBundle == null || dep.loadState != eAssetLoadState.Loaded && dep.loadState != eAssetLoadState.WaitUnload)
            {
                return false;
            }
        }
        return true;
    }

    public void AddAssetBundleRefCount(ulong abHash)
    {
        AssetBundleRef abRef = GetAssetBundleRef(abHash);
        if (abRef != null)
        {
            abRef.refCount++;
        }
    }

    /// <summary>
    /// A bundle waiting to be unloaded is wanted again: it and its dependencies are back in use.
    /// </summary>
    public void ChangeSlefWaitRleaseState(AssetBundleRef abRef, ulong abHash)
    {
        if (abRef.loadState != eAssetLoadState.WaitUnload)
        {
            return;
        }
        abRef.loadState = eAssetLoadState.Loaded;
        if (abRef.dependencies != null)
        {
            for (int i = 0; i < abRef.dependencies.Length; ++i)
            {
                ulong depHash = StringToHashPool.GetHash(abRef.dependencies[i]);
                AssetBundleRef dep = GetAssetBundleRef(depHash);
                if (dep != null)
                {
                    ChangeSlefWaitRleaseState(dep, depHash);
                    dep.refCount++;
                }
            }
        }
    }

    /// <summary>
    /// Queues the request; the callback gets it back once the bundle and its dependencies are
    /// loaded, with error set if one of them could not be.
    /// </summary>
    public void DownloadAssetBundle(AssetRequestData request, AssetBundleLoadResultCallback callback)
    {
        PendingRequest pending = new PendingRequest();
        pending.request = request;
        pending.callback = callback;
        _mQueues[(int)request.mQueue].Add(pending);
    }

    void Update()
    {
        int count = 0;
        for (int q = 0; q < _mQueues.Length && count < perFrameLoadCount; ++q)
        {
            List<PendingRequest> queue = _mQueues[q];
            while (queue.Count > 0 && count < perFrameLoadCount)
            {
                PendingRequest pending = queue[0];
                queue.RemoveAt(0);
                pending.request.error = LoadBundle(pending.request.mAssetBundleHash, pending.request.mAssetBundleName) ? null : "load assetbundle fail: " + pending.request.mAssetBundleName;
                if (pending.callback != null)
                {
                    pending.callback(pending.request);
                }
                ++count;
            }
        }
    }

    /// <summary>
    /// Loads the bundle and its dependencies if needed and takes one reference on each.
    /// </summary>
    bool LoadBundle(ulong abHash, string abName)
    {
        AssetBundleRef abRef = GetAssetBundleRef(abHash);
        if (abRef == null)
        {
            Debug.LogError("not find assetbundleName:" + abName + " in all assetbundle");
            return false;
        }
        if (abRef.loadState == eAssetLoadState.WaitUnload)
        {
            ChangeSlefWaitRleaseState(abRef, abHash);
        }
        else if (abRef.loadState != eAssetLoadState.Loaded)
        {
            // The dependencies hold one reference each for as long as this bundle is loaded.
            if (abRef.dependencies != null)
            {
                for (int i = 0; i < abRef.dependencies.Length; ++i)
                {
                    if (!LoadBundle(StringToHashPool.GetHash(abRef.dependencies[i]), abRef.dependencies[i]))
                    {
                        return false;
                    }
                }
            }
            abRef.loadState = eAssetLoadState.Loading;
            abRef.assetBundle = editorSimulateMode ? null : AssetBundle.LoadFromFile(HttpDownLoad.GetABPath(abRef.name));
            if (abRef.assetBundle == null && !editorSimulateMode)
            {
                abRef.loadState = eAssetLoadState.NotLoaded;
                return false;
            }
            abRef.loadState = eAssetLoadState.Loaded;
        }
        abRef.refCount++;
        return true;
    }

    /// <summary>
    /// Starts loading one asset of a loaded bundle.
    /// </summary>
    public AssetBundleRequest LoadAsset(string abName, string assetName)
    {
        AssetBundleRef abRef = GetAssetBundleRef(StringToHashPool.GetHash(abName));
        if (abRef == null || abRef.assetBundle == null)
        {
            return null;
        }
        return abRef.assetBundle.LoadAssetAsync(assetName);
    }

    /// <summary>
    /// Drops one reference on the bundle; a bundle left without users gives back its
    /// dependencies' references and waits for UnloadZeroRefBuddles.
    /// </summary>
    public void Release(ulong abHash)
    {
        AssetBundleRef abRef = GetAssetBundleRef(abHash);
        if (abRef == null || abRef.refCount <= 0)
        {
            return;
        }
        abRef.refCount--;
        if (abRef.refCount > 0 || abRef.loadState != eAssetLoadState.Loaded)
        {
            return;
        }
        abRef.loadState = eAssetLoadState.WaitUnload;
        if (abRef.dependencies != null)
        {
            for (int i = 0; i < abRef.dependencies.Length; ++i)
            {
                Release(StringToHashPool.GetHash(abRef.dependencies[i]));
            }
        }
    }

    public void ReleaseBundle(string abName)
    {
        Release(StringToHashPool.GetHash(abName));
    }

    public void UnloadZeroRefBuddles()
    {
        foreach (AssetBundleRef abRef in _mBundles.Values)
        {
            if (abRef.loadState != eAssetLoadState.WaitUnload)
            {
                continue;
            }
            if (abRef.assetBundle != null)
            {
                abRef.assetBundle.Unload(false);
                abRef.assetBundle = null;
            }
            abRef.mAllAsset.Clear();
            abRef.loadState = eAssetLoadState.NotLoaded;
        }
    }

    // Reached by reflection from the table and card loaders.
    AssetBundle GetLoadedAssetBundle(string abName)
    {
        AssetBundleRef abRef = GetAssetBundleRef(StringToHashPool.GetHash(abName));
        return abRef != null && abRef.loadState == eAssetLoadState.Loaded ? abRef.assetBundle : null;
    }
}
