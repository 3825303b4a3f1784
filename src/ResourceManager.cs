/*
 * Serves as the base for a per-type singleton that turns bundle and asset names into loaded
 * objects delivered through callbacks. Load hashes the names and takes a pooled AssetRequestData.
 * It then answers at once from an asset the bundle manager has cached, passes straight to
 * ResReadyCallback when the bundle is already loaded, or first has the bundle downloaded.
 * ResReadyCallback groups requests for the same asset so that only the first one starts a load.
 * Update polls up to ten queued loads per frame and delivers each finished result to every request
 * in its group. Level-load messages pause and resume that polling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static fields of a generic class are separate for each set of type arguments, so each ManagerT
/// gets its own _instance.
/// </summary>
public class ResourceManager<T, ManagerT> : MonoBehaviour where T : UnityEngine.Object where ManagerT : ResourceManager<T, ManagerT>
{
    /// <summary>
    /// refCnt starts at 1 because an entry is created for its first user.
    /// </summary>
    public class ResourceRef
    {
        public bool inLoad;
        public bool loadFail;
        public T resOrigin;
        public string abName;
        public string resName;
        public uint refCnt;

        public ResourceRef(string arg_abName, string arg_resName)
        {
            loadFail = false;
            abName = arg_abName;
            resName = arg_resName;
            resOrigin = null;
            refCnt = 1;
            inLoad = false;
        }
    }

    public class ResManagerInitDesc
    {
        /// <summary>
        /// The value is filled in by OnInitManager: 8 in the base class, and a subclass may
        /// override it.
        /// </summary>
        public int maxZeroRefCnt;
    }
    protected Dictionary<ulong, ResourceRef> _mResourceRefs = new Dictionary<ulong, ResourceRef>();
    protected LinkedList<AssetRequestData> _mResourceRequests = new LinkedList<AssetRequestData>();
    /// <summary>
    /// Each node here stands for one running asset load, which Update polls.
    /// </summary>
    protected LinkedList<AssetRequestData> _mLoadedAssets = new LinkedList<AssetRequestData>();
    /// <summary>
    /// Requests are grouped by mHash. If a key is present, a load for that asset is already
    /// running, and later requests only join its list.
    /// </summary>
    protected Dictionary<ulong, LinkedList<AssetRequestData>> _mLoadedRequest = new Dictionary<ulong, LinkedList<AssetRequestData>>();
    /// <summary>
    /// This is the number of queue nodes Update examines per frame, whether or not their loads have
    /// finished.
    /// </summary>
    protected const int preframeLoadCount = 10;
    protected ResManagerInitDesc _mInitDesc;
    protected int _mZeroRefResCnt;
    static protected ResourceManager<T, ManagerT> _instance = null;
    protected AssetBundleManager _mAbMgr;
    /// <summary>
    /// Update polls _mLoadedAssets only while this is true. It is set in Awake for the first
    /// instance and toggled by level-load messages.
    /// </summary>
    protected bool canLoad;
    public static ManagerT GetInstance()
    {
        // Returns null before the first instance's Awake and after OnDestroy.
        return (ManagerT)_instance;
    }

    /// <summary>
    /// Builds a new list on each call, holding only entries whose refCnt is above zero.
    /// </summary>
    public List<ResourceRef> GetAllLoadedRes()
    {
        List<ResourceRef> list = new List<ResourceRef>();
        foreach (var it in _mResourceRefs)
        {
            if (it.Value.refCnt > 0)
                list.Add(it.Value);
        }

        return list;
    }

    public void Load(string abName, string resName, ResourceLoadCallback callback, object callback_arg, eAssetLoadQueue assetQueue)
    {
        ulong abHash = StringToHashPool.GetHash(abName);
        ulong assetHash = StringToHashPool.GetHash(resName);
        // The request comes from a pool; Update returns it to the pool once it has been delivered.
        AssetRequestData loadReq = CSPool<AssetRequestData>.GetInstance().Spawn();
        loadReq.Init(abName, resName, callback, callback_arg, abHash, assetHash, assetQueue);
        AssetBundleManager _mAbMgr = AssetBundleManager.GetInstance();
        UnityEngine.Object asset = _mAbMgr.GetAssetByPath(loadReq.mAssetBundleHash, loadReq.mAssetHash);
        AssetBundleManager.AssetBundleRef abRef = _mAbMgr.GetAssetBundleRef(loadReq.mAssetBundleHash);
        // An unknown bundle is logged and dropped; its callback is never called.
        if (abRef == null)
        {
            Debug.LogError("not find assetbundleName:" + abName + " in all assetbundle");
            return;
        }

        // A cached asset is delivered synchronously inside this call, so the caller's callback can
        // run before Load returns. With a null callback, this path does nothing more.
        if (asset != null)
        {
            _mAbMgr.CheckAssetBundleState(abHash);
            bool bLog = NeedLog(loadReq.mAssetBundleName, loadReq.mAssetName);
            if (bLog)
            {
                Debug.Log("Loading asset bundle " + loadReq.mAssetBundleName);
            }

            if (loadReq.callback != null)
            {
                LoadResource(loadReq, asset);
                return;
            }


        }
        else
        {
            bool depanc = _mAbMgr.CheckDependencyByAssetBundleName(loadReq.mAssetBundleHash);
            // A real bundle must be loaded and have its dependencies ready; in editor simulation
            // mode, only the load state is checked.
            if ((abRef.assetBundle != null && abRef.loadState == AssetBundleManager.eAssetLoadState.Loaded && depanc) 
                || (abRef.loadState == AssetBundleManager.eAssetLoadState.Loaded) && _mAbMgr.editorSimulateMode)
            {
                _mAbMgr.AddAssetBundleRefCount(loadReq.mAssetBundleHash);
                ResReadyCallback(loadReq);
                return;
            }
            else if ((abRef.assetBundle != null && abRef.loadState == AssetBundleManager.eAssetLoadState.WaitUnload && depanc)
                  || (abRef.loadState == AssetBundleManager.eAssetLoadState.WaitUnload && _mAbMgr.editorSimulateMode))
            {
                // A bundle waiting to unload is taken off pending release before its reference
                // count is raised.
                _mAbMgr.ChangeSlefWaitRleaseState(abRef, abHash);
                _mAbMgr.AddAssetBundleRefCount(loadReq.mAssetBundleHash);
                ResReadyCallback(loadReq);
                return;
            }
            // Otherwise the bundle is downloaded first, and ResReadyCallback runs when that
            // completes.
            _mAbMgr.DownloadAssetBundle(loadReq, new AssetBundleLoadResultCallback(ResReadyCallback));
        }
    }

    public virtual void Load(string abName, string resName, ResourceLoadCallback callback, object callback_arg)
    {
        Load(abName, resName, callback, callback_arg, eAssetLoadQueue.Normal);
    }

    public void Release(string abName, string resName, T res)
    {
        ulong hash = StringToHashPool.GetHash(abName);
        AssetBundleManager _mAbMgr = AssetBundleManager.GetInstance();
        // Only the bundle reference is lowered, using the hash of the bundle name. resName and res
        // only reach OnReleaseDone.
        _mAbMgr.Release(hash);

        OnReleaseDone(abName, resName, res);
    }

    private void ReleaseInternal(string abName, string resName, T res)
    {
        string resKey = MakeResKey(abName, resName);
    }

    public void ReleaseAllZeroRefRes()
    {
    }

    protected string MakeResKey(string abName, string prefabName)
    {
        // For example, "ui" and "icon" give "ui_icon".
        return string.Format("{0}_{1}", abName, prefabName);
    }

    protected virtual void OnLoadRequestDone(UnityEngine.Object res, AssetRequestData req)
    {
        bool bLog = NeedLog(req.mAssetBundleName, req.mAssetName);
        if (bLog)
        {
            Debug.Log("Call back for resource loading " + req.mAssetBundleName + " " + req.mAssetName + " " + req.callback);
        }
        if (req.callback != null)
        {
            // The callback receives the object (null on failure), the bundle and asset names, and
            // the argument that was given to Load.
            req.callback(res, req.mAssetBundleName, req.mAssetName, req.mArg);
        }
    }

    protected virtual void OnReleaseDone(string abName, string resName, T res)
    {
    }

    protected virtual void OnInitManager(out ResManagerInitDesc desc)
    {
        desc = new ResManagerInitDesc();
        desc.maxZeroRefCnt = 8;
    }

    protected virtual void OnResourceLoadedFromAB(string abName, string resName, UnityEngine.Object res)
    {

    }
    protected virtual void OnResourceToBeDestroyed(string abName, string resName, T res)
    {

    }

    protected virtual void OnUpdate()
    {

    }

    protected virtual void OnStart()
    {
    }

    void Awake()
    {
        _mResourceRequests = new LinkedList<AssetRequestData>();
        _mLoadedAssets = new LinkedList<AssetRequestData>();
        _mZeroRefResCnt = 0;
        // The description is built before the duplicate check, so every instance has _mInitDesc.
        OnInitManager(out _mInitDesc);

        if (_instance != null)
        {
            Debug.LogError(string.Format("More than one instance of manager {0} exists", typeof(ManagerT)));
            // A duplicate neither subscribes to level messages nor sets canLoad, so its Update
            // never polls.
            return;
        }
        else
        {
            canLoad = true;
            GameMessage<MSG_LevelLoad>.msgHandlers += OnLevelManagerLoad;
            GameMessage<MSG_LevelLoaded>.msgHandlers += OnLevelManagerLoaded;
            _instance = this;
        }
    }

    void Start()
    {
        OnStart();

    }

    void Update()
    {
        if (canLoad == true)
        {
            if (_mLoadedAssets.Count > 0)
            {
                var lnode = _mLoadedAssets.First;
                int count = 0;

                // The check happens before the increment, so at most 10 nodes are examined. For
                // example, with 12 pending loads, nodes 1–10 are looked at this frame. Unfinished
                // ones stay in place, and the next frame starts again from the first node.
                while (lnode != null && count++ < preframeLoadCount)
                {
                    AssetRequestData rReq = lnode.Value;
                    var assBase = rReq.assetBase;
                    bool bRemove = false;
                    if (assBase != null)
                    {
                        var abRef = AssetBundleManager.GetInstance().GetAssetBundleRef(rReq.mAssetBundleHash);

                        if (assBase.isDone == true)
                        {//end
                            bool bLog = NeedLog(rReq.mAssetBundleName, rReq.mAssetName);

                            if (bLog)
                            {
                                Debug.Log("Loading resource " + rReq.mAssetName + " done, call first OnResourceLoadedFromAB");
                            }

                            UnityEngine.Object res = assBase.asset;
                            ulong hash = rReq.mHash;
                            // An empty error string marks success; a null asset is recorded as a
                            // failure.
                            rReq.error = res == null ? "load asset fail" : "";

                            // A result from a loaded bundle is cached in mAllAsset, so later Load
                            // calls for it take the synchronous cached path.
                            if (abRef.loadState == AssetBundleManager.eAssetLoadState.Loaded)
                            {
                                if (!abRef.mAllAsset.ContainsKey(rReq.mAssetHash))
                                {
                                    abRef.mAllAsset.Add(rReq.mAssetHash, res);
                                }

                                var req_list = _mLoadedRequest[rReq.mHash];
                                var req_node = req_list.First;
                                for (int i = 0; i < req_list.Count; ++i)
                                {
                                    // The next node is read before the callback runs, because the
                                    // request goes back to the pool in finally.
                                    var next_req_node = req_node.Next;
                                    try
                                    {
                                        // Only requests with ArgState set receive the asset. The
                                        // others just give back the bundle reference they took.
                                        if (req_node.Value.ArgState)
                                        {
                                            OnResourceLoadedFromAB(req_node.Value.mAssetBundleName, req_node.Value.mAssetName, res);
                                            LoadResource(req_node.Value, res);
                                        }
                                        else
                                        {
                                            AssetBundleManager.GetInstance().Release(req_node.Value.mAssetBundleHash);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // An exception in one callback is logged, and the rest of
                                        // the group is still delivered and returned to the pool.
                                        Debug.LogError(e.ToString());
                                    }
                                    finally
                                    {
                                        CSPool<AssetRequestData>.GetInstance().Despawn(req_node.Value);
                                    }
                                    req_node = next_req_node;
                                }
                            }
                            else if (abRef.loadState == AssetBundleManager.eAssetLoadState.WaitUnload && !abRef.mAllAsset.ContainsKey(rReq.mAssetHash))
                            {
                                abRef.mAllAsset.Add(rReq.mAssetHash, res);
                            }
                            // Removing the key lets the next request for the same asset start a
                            // new load through ResReadyCallback.
                            _mLoadedRequest.Remove(hash);
                            bRemove = true;
                        }
                        else if (abRef.assetBundle == null)
                        {
                            _mLoadedRequest.Remove(rReq.mHash);
                            bRemove = true;
                        }
                    }
                    else
                    {//无加载的资源，所以直接返回资源为空
                        OnResourceLoadedFromAB(rReq.mAssetBundleName, rReq.mAssetName, null);
                        try
                        {
                            LoadResource(rReq, null);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError(e.ToString());
                        }

                        _mLoadedRequest.Remove(rReq.mHash);

                        bRemove = true;
                    }

                    // The next node is read before removal, since a removed LinkedList node no
                    // longer links onward.
                    var lNextNode = lnode.Next;

                    if (bRemove == true)
                    {
                        _mLoadedAssets.Remove(lnode);
                    }

                    lnode = lNextNode;
                }
            }
        }
        // Subclass per-frame work runs even while polling is paused.
        OnUpdate();
    }

    void OnDestroy()
    {
        GameMessage<MSG_LevelLoaded>.msgHandlers -= OnLevelManagerLoaded;
        GameMessage<MSG_LevelLoad>.msgHandlers -= OnLevelManagerLoad;
        _instance = null;
    }

    /// <summary>
    /// Logging is on when a ResourceWatch entry names this bundle and either names this asset or
    /// has an empty asset name, which matches every asset in the bundle.
    /// </summary>
    private bool NeedLog(string abName, string resName)
    {
        bool bLog = false;
        if (ResourceWatch.instance != null && ResourceWatch.instance.watches != null)
        {
            for (int i = 0; i != ResourceWatch.instance.watches.Length; ++i)
            {
                if (ResourceWatch.instance.watches[i].ab == abName)
                {
                    if (ResourceWatch.instance.watches[i].res == string.Empty || ResourceWatch.instance.watches[i].res == resName)
                    {
                        bLog = true;
                        break;
                    }
                }
            }
        }

        return bLog;
    }

    /// <summary>
    /// A level load that begins pauses the per-frame delivery of assets; its end resumes it.
    /// </summary>
    protected virtual void OnLevelManagerLoad(MSG_LevelLoad load)
    {
        if (load.operaType == MSG_LevelLoad.OperaType.Begin)
        {
            canLoad = false;
        }
        else
        {
            canLoad = true;
        }
        
    }

    private void OnLevelManagerLoaded(MSG_LevelLoaded param)
    {
        // Runs after every level-loaded message.
        ReleaseAllZeroRefRes();
    }

    /// <summary>
    /// Always returns true, including when the object is null; failures are only logged.
    /// </summary>
    protected bool LoadResource(AssetRequestData req, UnityEngine.Object rObject)
    {
        if (rObject == null)
            Debug.LogError("Failed to load resource " + req.mAssetName + " from ab: " + req.mAssetBundleName + " for res type : " + typeof(T));
        OnLoadRequestDone(rObject, req);

        return true;
    }

    /// <summary>
    /// This is reached from Load for an already loaded bundle, or as the download callback.
    /// </summary>
    protected void ResReadyCallback(AssetRequestData rRequest)
    {
        if (string.IsNullOrEmpty(rRequest.error) == true)
        {
            bool bLog = NeedLog(rRequest.mAssetBundleName, rRequest.mAssetName);

            if (bLog)
            {
                Debug.Log("Loading resource " + rRequest.mAssetName + "from assetbundle");
            }

            if (_mLoadedRequest.ContainsKey(rRequest.mHash))
            {
                // A load for this asset is already running, so the request joins its group, and
                // Update delivers the result to it as well.
                _mLoadedRequest[rRequest.mHash].AddLast(rRequest);
            }
            else
            {
                var reqList = new LinkedList<AssetRequestData>();
                reqList.AddLast(rRequest);
                _mLoadedRequest.Add(rRequest.mHash, reqList);

                // The first request for an asset starts the load and becomes the queue node that
                // stands for the whole group.
                rRequest.assetBase = AssetBundleManager.GetInstance().LoadAsset(rRequest.mAssetBundleName, rRequest.mAssetName);
                _mLoadedAssets.AddLast(rRequest);
            }
        }
        else
        {
            // A failed download gives back the bundle reference taken for this request; no
            // callback is made.
            AssetBundleManager.GetInstance().Release(rRequest.mAssetBundleHash);
        }
    }

    private void ReleaseResourceInternal(string resKey)
    {
    }
}
