/*
 * Loads asset bundles by path and hands out assets from them through callbacks, keeping one
 * LocalResInfo per path with a reference count per requester. GetLocalResource queues a
 * cDownloadInfo request in one of three priority lists. Update must run each frame: it polls each
 * request's isDone, which itself starts WWW downloads and async asset loads under shared static
 * limits, and passes finished requests to ProcessLoaded. The first request for a path downloads
 * the bundle, and later requests for that path wait and are fed from it through SyncAsset.
 * DiscardUsage drops a requester's reference and unloads the bundle once no requester remains.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// One queued load request, holding which asset from which bundle path, who asked for it, the
/// callback, and the WWW, bundle and async requests that carry it through isDone.
/// </summary>
public class cDownloadInfo
{
    /// <summary>
    /// m_bHasScriptObj records whether a requester was given, so ProcessLoaded can skip the
    /// callback once that requester compares equal to null.
    /// </summary>
    public bool m_bHasScriptObj = false;
    public object m_scriptObj = null;
    public string m_strpath;
    public string m_strPerfabName;
    public ResourceReadyCallback m_Callback;
    public eResourceType m_type;
    public eOrder m_eOrder;
    public string m_customData;
    public bool m_bIns;
    public WWW m_Www;
    /// <summary>
    /// True only for the request that must fetch the bundle itself; isDone opens its WWW and clears
    /// the flag when the WWW finishes or fails.
    /// </summary>
    private bool m_LoadFromWWW = false;
    public AssetBundle m_ab;
    public AssetBundleRequest m_curRequest = null;
    public AsyncOperation m_LoadLevelRequest;
    /// <summary>
    /// m_bLoading and m_bLoadingWWW mark that this request holds a slot of curLoadAsyncCount or
    /// curWWWCount, so Release can give the slot back.
    /// </summary>
    private bool m_bLoading = false;
    private bool m_bLoadingWWW = false;
    
    /// <summary>
    /// Counts async asset loads that isDone has started and that have not yet finished or been
    /// released; shared by every request.
    /// </summary>
    public static int curLoadAsyncCount = 0;
    public static int maxLoadAsyncCount = 4;
    
    /// <summary>
    /// Only this many bundle downloads run at once; with the value 1, a second download waits in
    /// isDone until curWWWCount drops back to 0.
    /// </summary>
    public static int maxWWWCount = 1;
    public static int curWWWCount = 0;

    public cDownloadInfo()
    {
    }
    
    /// <summary>
    /// Tables, tasks and maps can reach the asset load below through an already loaded bundle, so
    /// they load as a plain object.
    /// </summary>
    private System.Type systemType
    {
        get
        {
            // The type filters LoadAssetAsync, so an asset under the prefab name is found only if
            // it has this type.
            switch (m_type)
            {
                case eResourceType.t_audio:
                    return typeof(AudioClip);
                case eResourceType.t_gameobject:
                    return typeof(GameObject);
                case eResourceType.t_texture:
                    return typeof(Texture2D);
                default:
                    return typeof(UnityEngine.Object);
            }
        }
    }

    /// <summary>
    /// True while this request owns a WWW slot; Update counts these to end its pass early.
    /// </summary>
    public bool IsCheckingWWW
    {
        get
        {
            return m_bLoadingWWW;
        }
    }

    public bool IsCheckingLoading
    {
        get { return m_bLoading; }
    }
    
    /// <summary>
    /// Polled every frame by Update and not a plain getter: each call may start this request's WWW
    /// or asset load. It returns true once the asset or scene is ready or the WWW has failed.
    /// </summary>
    public bool isDone
    {
        get
        {
            // Only the request that owns the download opens a WWW, and only while a WWW slot is
            // free; otherwise it reports not done and is retried next frame.
            if (m_Www == null && m_LoadFromWWW)
            {
                if (curWWWCount < maxWWWCount)
                {
                    // A copy under the document path is used when it exists and passes
                    // HttpDownLoad.compareMD5; otherwise the bundle is fetched from m_strResUrl
                    // plus the path.
                    string strPath = Utils.GetDocumentPath() + m_strpath;
                    if (File.Exists(strPath) && HttpDownLoad.compareMD5(strPath))
                        strPath = string.Format("file://{0}", strPath);
                    else
                        strPath = getPathUrl(m_strpath);

                    m_Www = new WWW(strPath);
                    curWWWCount++;
                    m_bLoadingWWW = true;
                }
                else
                {
                    return false;
                }
            }

            if (m_Www != null)
            {
                // A failed WWW counts as done, so Update can see the error, drop the path if no
                // bundle was ever set, and release the request.
                if (!string.IsNullOrEmpty(m_Www.error))
                {
                    if (m_LoadFromWWW)
                    {
                        curWWWCount--;
                        m_LoadFromWWW = false;
                        m_bLoadingWWW = false;
                    }
                    Debug.LogError(string.Format("{0} {1}",m_Www.url, m_Www.error));
                    return true;
                }
                if (m_Www.isDone)
                {
                    // The WWW slot is given back as soon as the download ends, while the WWW
                    // itself stays until Release so ProcessLoaded can read its bundle.
                    if (m_LoadFromWWW)
                    {
                        curWWWCount--;
                        m_LoadFromWWW = false;
                        m_bLoadingWWW = false;
                    }
                    switch (m_type)
                    {
                        // Tables, tasks and maps need no asset load, because ProcessLoaded hands
                        // over the bundle or its main asset directly.
                        case eResourceType.t_table:
                        case eResourceType.t_tables:
                            return true;
                        case eResourceType.t_map:
                            if (null == m_LoadLevelRequest)
                            {
                                // Reading assetBundle loads the bundle, which lets LoadLevelAsync
                                // find the scene by m_strPerfabName.
                                AssetBundle ab = m_Www.assetBundle;
                                m_LoadLevelRequest = Application.LoadLevelAsync(m_strPerfabName);
                            }
                            break;
                        case eResourceType.t_tasks:
                        case eResourceType.t_maps:
                            return true;
                        default:
                            if (null == m_curRequest)
                            {
                                // A new asset load waits only while the count is above the limit.
                                // With maxLoadAsyncCount 4, a load still starts at a count of 4,
                                // so a fifth can run.
                                if (curLoadAsyncCount > maxLoadAsyncCount)
                                {
                                    return false;
                                }

                                m_ab = m_Www.assetBundle;

                                m_curRequest = m_Www.assetBundle.LoadAssetAsync(m_strPerfabName, systemType);
                                curLoadAsyncCount++;

                                m_bLoading = true;
                            }
                            break;
                    }
                }
                else
                    return false;
            }
            else
            {
                // No WWW of its own: either the bundle was already loaded when this was requested
                // (m_ab set in GetLocalResource) and the asset load starts here, or the request
                // waits until SyncAsset gives it a load.
                if (m_ab != null && null == m_curRequest)
                {
                    if (curLoadAsyncCount > maxLoadAsyncCount)
                    {
                        return false;
                    }

                    m_curRequest = m_ab.LoadAssetAsync(m_strPerfabName, systemType);
                    curLoadAsyncCount++;

                    m_bLoading = true;
                }
            }
            
            // Asset requests finish when their AssetBundleRequest does, and the slot is freed here
            // before ProcessLoaded reads the asset.
            if (null != m_curRequest)
            {
                if (m_curRequest.isDone)
                {
                    curLoadAsyncCount--;
                    m_bLoading = false;
                    MyDebug.Log(m_strPerfabName + " load done!");
                    return true;
                }
                else
                    return false;
            }
            else
            {
                // Scene requests are done once LoadLevelAsync finishes; any other request without
                // a load yet keeps waiting.
                if (null != m_LoadLevelRequest && m_LoadLevelRequest.isDone)
                    return true;
                return false;
            }
        }
    }

    /// <summary>
    /// Called by ProcessLoaded on every queued request when a path's bundle first arrives. Requests
    /// for the same path with no WWW and no load get the finished request's load if they want the
    /// same asset, or a new load from its bundle otherwise.
    /// </summary>
    public void SyncAsset(cDownloadInfo loaded)
    {
        if (m_Www != null || m_strpath != loaded.m_strpath)
        {
            return;
        }

        if (m_curRequest != null)
        {
            return;
        }

        // Same asset name, so the finished load is reused rather than another started.
        if (m_strPerfabName == loaded.m_strPerfabName)
        {
            m_curRequest = loaded.m_curRequest;
        }
        else
        {
            m_curRequest = loaded.m_Www.assetBundle.LoadAssetAsync(m_strPerfabName, systemType);
        }
    }

    /// <summary>
    /// bDownload decides whether this request fetches the bundle itself; GetLocalResource passes
    /// true only for the first request of a path.
    /// </summary>
    public cDownloadInfo(object scriptObj, string path, string name, ResourceReadyCallback callback, eResourceType type, eOrder order, string customData, bool ins, bool bDownload)
    {
        if (null != scriptObj)
        {
            m_scriptObj = scriptObj;
            m_bHasScriptObj = true;
        }
        else
        {
            m_bHasScriptObj = false;
        }

        m_Callback = callback;
        m_strpath = path;
        m_strPerfabName = name;
        m_type = type;
        m_eOrder = order;
        m_customData = customData;
        m_bIns = ins;
        m_LoadFromWWW = bDownload;
    }

    /// <summary>
    /// m_strResUrl is set to a StreamingAssets file URL by LocalResMgr.Instance if nothing set it
    /// before.
    /// </summary>
    private string getPathUrl(string path)
    {
        return LocalResMgr.m_strResUrl + path;
    }

    /// <summary>
    /// Returns any WWW or load slot this request still holds, then drops its WWW and requests. With
    /// Destroy true, a successfully downloaded bundle is also unloaded with every asset loaded from
    /// it; ProcessLoaded passes false because the bundle then belongs to the path's LocalResInfo.
    /// </summary>
    public void Release(bool Destroy)
    {
        if (m_bLoadingWWW)
        {
            curWWWCount--;
            m_bLoadingWWW = false;
        }

        if (m_bLoading)
        {
            curLoadAsyncCount--;
            m_bLoading = false;
        }

        m_ab = null;
        if (m_Www != null)
        {
            if ( Destroy && string.IsNullOrEmpty(m_Www.error) && m_Www.assetBundle!= null) 
            {
                m_Www.assetBundle.Unload(true);
            }

            m_Www.Dispose();
            m_Www = null;
        }
        m_Callback = null;
        m_LoadLevelRequest = null;
        m_curRequest = null;
    }
}

/// <summary>
/// Reached only through Instance, as the constructor is private.
/// </summary>
public class LocalResMgr
{
    private LocalResMgr()
    {
        // One request list per priority, keyed 0 to 2. (int)eOrder must be one of these keys, and
        // Update polls lower keys first.
        for(int ix = 0; ix < 3; ++ix)
        {
            m_dictDownload[ix] = new List<cDownloadInfo>();
        }
    }

    public static LocalResMgr Instance
    {
        get
        {
            if (m_self == null)
            {
                m_self = new LocalResMgr();
                // The resource URL defaults to the StreamingAssets folder under the data path,
                // unless it was set before the first access.
                if (string.IsNullOrEmpty(m_strResUrl))
                {
                    m_strResUrl = "file://" + Application.dataPath + "/StreamingAssets/";
                }
            }
            return m_self;
        }
    }

    /// <summary>
    /// Per-path record holding the bundle once downloaded, the assets already loaded from it by
    /// name, the objects instantiated from it, and a reference count per requester.
    /// </summary>
    private class LocalResInfo
    {
        public AssetBundle mAssetBundle;
        public Dictionary<object, int> mRefCount = new Dictionary<object,int>();
        public string mResPath;
        public List<GameObject> mRefrenceObject;
        public Dictionary<String, UnityEngine.Object> assetRequestDic = new Dictionary<string, UnityEngine.Object>();
        
        public LocalResInfo(AssetBundle ab, string path)
        {
            mAssetBundle = ab;
            mResPath = path;
        }

        /// <summary>
        /// Returns only assets cached by ProcessLoaded. It gives null while the bundle is missing
        /// or the name was never loaded, which makes callers queue a load.
        /// </summary>
        public UnityEngine.Object asset(string resname)
        {
            if (mAssetBundle == null)
            {
                return null;
            }

            if (assetRequestDic.ContainsKey(resname))
            {
                return assetRequestDic[resname];
            }

            return null;
        }

        public void AddGameObjectRef(GameObject obj)
        {
            if (obj != null)
            {
                if (mRefrenceObject == null)
                {
                    mRefrenceObject = new List<GameObject>();
                }
                mRefrenceObject.Add(obj);
            }
        }

        /// <summary>
        /// Each call adds one, so each request by the same requester needs its own DiscardUsage.
        /// </summary>
        public void AddRefCount(object sobj)
        {
            if (!mRefCount.ContainsKey(sobj))
            {
                mRefCount.Add(sobj,1);
            }
            else
            {
                mRefCount[sobj] += 1;
            }
        }

        /// <summary>
        /// A requester's entry is removed at zero, so canRelease turns true once the last requester
        /// has discarded all its uses.
        /// </summary>
        public void DecRefCount(object sobj)
        {
            if (!mRefCount.ContainsKey(sobj))
            {
                Debug.LogError("Dec not exist script object");
                return;
            }
            mRefCount[sobj] -= 1;
            if (mRefCount[sobj] == 0)
            {
                mRefCount.Remove(sobj);
            }
        }

        public bool canRelease
        {
            get
            {
                return mRefCount.Count == 0;
            }
        }
        
        /// <summary>
        /// Walks backwards so RemoveAt does not shift unvisited entries. Entries already destroyed
        /// (comparing equal to null) are dropped, and the matching object is destroyed.
        /// </summary>
        public void ClearRes(GameObject obj)
        {
            if (mRefrenceObject != null)
            {
                int cnt = mRefrenceObject.Count;
                if (cnt > 0)
                {
                    for (int ix = cnt - 1; ix >= 0; --ix)
                    {
                        GameObject o = mRefrenceObject[ix];
                        if(o == null)
                        {
                            mRefrenceObject.RemoveAt(ix);
                            continue;
                        }
                        if (object.Equals(obj, o))
                        {
                            UnityEngine.Object.Destroy(o);
                            mRefrenceObject.RemoveAt(ix);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unload(true) also destroys every asset loaded from the bundle, so this runs only after
        /// all requesters have let go.
        /// </summary>
        public void Release()
        {
            assetRequestDic.Clear();
            if (mAssetBundle != null)
            {
                mAssetBundle.Unload(true);
            }
            mAssetBundle = null;
            mRefrenceObject = null;
        }
    }

    /// <summary>
    /// Debug text with one line per path: the path, the bundle instance id or null, the requester
    /// count, and the parent and name of each instantiated object.
    /// </summary>
    public string LocalResourceInfo()
    {
        string str = string.Empty;
        foreach (KeyValuePair<string, LocalResInfo> pair in m_dictLocalResource)
        {
            str += "-"+pair.Key + " : " + (pair.Value.mAssetBundle != null ? pair.Value.mAssetBundle.GetInstanceID().ToString() : "null") + " count:" + pair.Value.mRefCount.Count.ToString() + " #";
            if (pair.Value.mRefrenceObject != null)
            {
                str += pair.Value.mRefrenceObject.Count.ToString() + " [";
                foreach (GameObject o  in pair.Value.mRefrenceObject)
                {
                    string parentstr = "null";
                    if (o != null)
                    {
                        if (o.transform.parent != null)
                        {
                            parentstr = o.transform.parent.name;
                        }
                        if (o != null)
                        {
                            str += "[" + parentstr + ":" + o.name + "];";
                        }
                    }else
                    {
                        str += " error obj is null!!!!";
                    }

                }
            }
            
            str += "]\n";
        }
        return str;
    }

    public void GetLocalResource(object scriptObject,string path,string name,ResourceReadyCallback callback ,eResourceType type = eResourceType.t_gameobject,string customData = null)
    {
        GetLocalResource(scriptObject,path,name,callback,type,eOrder.o_default,customData);
    }

    public void GetLocalResource(object scriptObject,string path,string name,ResourceReadyCallback callback ,eResourceType type,eOrder order,string customData)
    {
        GetLocalResource(scriptObject, path, name, callback, type, order, customData, false);
    }

    /// <summary>
    /// Returns the asset or instance only when it is already cached and a callback is given; with
    /// no callback nothing is counted or returned. Otherwise it queues a request, returns null, and
    /// the result arrives later through the callback from Update. Example: a cached prefab in a
    /// loaded bundle runs its callback at once, while an uncached one queues a request with m_ab
    /// set and no download.
    /// </summary>
    UnityEngine.Object GetLocalResource(object scriptObject, string path, string name, ResourceReadyCallback callback, eResourceType type, eOrder order, string customData,bool bInstantiate)
    {
        bool bNeedLoad = true;
        if (m_dictLocalResource.ContainsKey(path))        //资源已经加载过
        {
            LocalResInfo resInfo = m_dictLocalResource[path];
            if (resInfo.mAssetBundle != null)
            {
                UnityEngine.Object asset = resInfo.asset(name);
                if (asset == null)                      //资源文件已经加载，但是所需的那个物件还没有加载。
                {
                    resInfo.AddRefCount(scriptObject);
                    cDownloadInfo info = new cDownloadInfo(scriptObject, path, name, callback, type, order, customData,bInstantiate,false);
                    info.m_ab = resInfo.mAssetBundle;
                    m_dictDownload[(int) order].Add(info);
                    return null;
                }

                if (callback != null)
                {
                    resInfo.AddRefCount(scriptObject);
                    return RunCallBackResourceReady(path, name, callback, asset, customData,bInstantiate);
                }

                return null;
            }
            resInfo.AddRefCount(scriptObject);
            bNeedLoad = false;
        }
        else
        {
            // First request for this path: the record is created now so later requests and Update
            // see the path as in progress.
            LocalResInfo info = new LocalResInfo(null, path);
            m_dictLocalResource[path] = info;
            info.AddRefCount(scriptObject);
        }
        
        int iorder = (int)order;
        m_dictDownload[iorder].Add(new cDownloadInfo(scriptObject, path, name, callback, type, order, customData, bInstantiate, bNeedLoad));
        return null;
    }

    /// <summary>
    /// Works like GetLocalResource but instantiates the asset, so the caller gets a copy that
    /// DiscardUsage can later find by instance id.
    /// </summary>
    public UnityEngine.Object InitLocalResource(object scriptObject, string path, string name, ResourceReadyCallback callback, eResourceType type, eOrder order, string customData)
    {
        return GetLocalResource(scriptObject, path, name, callback, type, order, customData, true);
    }

    /// <summary>
    /// Used for t_table, where the callback receives the bundle's main asset; a null bundle runs no
    /// callback.
    /// </summary>
    void RunCallBackResourceReady(string path, string name, ResourceReadyCallback callback, AssetBundle ab, string customData,bool bInstantiate)
    {
        if (ab != null)
        {
            RunCallBackResourceReady(path, name, callback, ab.mainAsset, customData, bInstantiate);
        }
    }

    /// <summary>
    /// With bInstantiate, the copy is registered under its instance id and in the path's object
    /// list, so DiscardUsage can destroy it and find its path.
    /// </summary>
    UnityEngine.Object RunCallBackResourceReady(string path, string name, ResourceReadyCallback callback, UnityEngine.Object obj, string customData, bool bInstantiate)
    {
        if (bInstantiate && obj != null)
        {
            UnityEngine.Object o = UnityEngine.Object.Instantiate(obj);
            m_dictLocalResource[path].AddGameObjectRef(o as GameObject);
            m_dictGameObjectRes[o.GetInstanceID()] = m_dictLocalResource[path];
            if (callback != null)
            {
                callback(path, name, o, customData);
            }
            return o;
        }
        else
        {
            if (callback != null)
            {
                callback(path, name, obj, customData);
            }
            return obj;
        }
    }

    bool IsNeedCallBack(bool bHasScriptObj, object scriptObj)
    {
        if (bHasScriptObj)
        {
            if (!scriptObj.Equals(null))
                return true;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Drops one use by requester sobj. A given object must be an instance from InitLocalResource:
    /// it is destroyed and its path is taken from the record. Without an object, the path is used.
    /// When no requester remains, the bundle is unloaded and the path forgotten, and the next
    /// Update releases queued requests for it.
    /// </summary>
    public void DiscardUsage(object sobj, string path, UnityEngine.Object obj)
    {
        if (!string.IsNullOrEmpty(path) && !m_dictLocalResource.ContainsKey(path))
        {
            return;
        }

        LocalResInfo resInfo = null;

        if (obj != null)
        {
            int id = obj.GetInstanceID();
            if (m_dictGameObjectRes.ContainsKey(id))
            {
                resInfo = m_dictGameObjectRes[id];
                m_dictGameObjectRes.Remove(id);
                path = resInfo.mResPath;
                resInfo.ClearRes(obj as GameObject);
            }
            else
            {
                Debug.LogWarning("discardusage obj not created by InitLocalResource:" + path);
                return;
            }
        }
        else
        {
            resInfo = m_dictLocalResource[path];
        }
        resInfo.DecRefCount(sobj);
        if(resInfo.canRelease)
        {
            resInfo.Release();
            m_dictLocalResource.Remove(path);
        }
    }

    /// <summary>
    /// Handles one finished request after Update has removed it from its list.
    /// </summary>
    void ProcessLoaded(LocalResInfo resInfo, cDownloadInfo loaded)
    {
        // The first finished request for a path stores its bundle and lets every waiting request
        // of that path start or share its asset load.
        if (resInfo.mAssetBundle == null)
        {
            resInfo.mAssetBundle = loaded.m_Www.assetBundle;
            foreach (List<cDownloadInfo> queue in m_dictDownload.Values)
            {
                for (int ix = 0; ix < queue.Count; ++ix)
                {
                    queue[ix].SyncAsset(loaded);
                }
            }
        }

        switch (loaded.m_type)
        {
            case eResourceType.t_map:                //场景的回调立即处理
                // Callbacks are skipped when a requester was given and now compares equal to null,
                // as destroyed Unity objects do.
                if (loaded.m_bHasScriptObj && !loaded.m_scriptObj.Equals(null))
                {
                    RunCallBackResourceReady(loaded.m_strpath, loaded.m_strPerfabName, loaded.m_Callback, (UnityEngine.Object)null, loaded.m_customData, loaded.m_bIns);
                }

                // After a scene load, whose callback gets a null object, unused assets are
                // unloaded and a collection is forced.
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;
            case eResourceType.t_table:
                if (loaded.m_bHasScriptObj && !loaded.m_scriptObj.Equals(null))
                {
                    RunCallBackResourceReady(loaded.m_strpath, loaded.m_strPerfabName, loaded.m_Callback, resInfo.mAssetBundle, loaded.m_customData, loaded.m_bIns);
                }
                break;
            // Tables, tasks and maps hand the bundle itself, cast to Object, to the callback.
            case eResourceType.t_tables:
                if (loaded.m_bHasScriptObj && !loaded.m_scriptObj.Equals(null))
                {
                    RunCallBackResourceReady(loaded.m_strpath, loaded.m_strPerfabName, loaded.m_Callback, (UnityEngine.Object)resInfo.mAssetBundle, loaded.m_customData, loaded.m_bIns);
                }
                break;
            case eResourceType.t_tasks:
                if (loaded.m_bHasScriptObj && !loaded.m_scriptObj.Equals(null))
                {
                    RunCallBackResourceReady(loaded.m_strpath, loaded.m_strPerfabName, loaded.m_Callback, (UnityEngine.Object)resInfo.mAssetBundle, loaded.m_customData, loaded.m_bIns);
                }
                break;
            case eResourceType.t_maps:
                if (loaded.m_bHasScriptObj && !loaded.m_scriptObj.Equals(null))
                {
                    RunCallBackResourceReady(loaded.m_strpath, loaded.m_strPerfabName, loaded.m_Callback, (UnityEngine.Object)resInfo.mAssetBundle, loaded.m_customData, loaded.m_bIns);
                }
                break;
            default:
                // The loaded asset is cached by name so later requests for it skip loading; a
                // duplicate name keeps the first entry.
                if (!resInfo.assetRequestDic.ContainsKey(loaded.m_strPerfabName))
                {
                    resInfo.assetRequestDic.Add(loaded.m_strPerfabName, loaded.m_curRequest.asset);
                }
                if (loaded.m_bHasScriptObj && !loaded.m_scriptObj.Equals(null) && resInfo.mAssetBundle != null)
                {
                    RunCallBackResourceReady(loaded.m_strpath, loaded.m_strPerfabName, loaded.m_Callback, resInfo.assetRequestDic[loaded.m_strPerfabName], loaded.m_customData, loaded.m_bIns);
                }
                break;
        }

        // false keeps the bundle, which resInfo now owns; only the WWW and requests are dropped.
        loaded.Release(false);
    }

    //确保在加载了真正的资源之后才算真正的加载完成
    public void Update()
    {
        // These count requests still waiting on a WWW or an asset load in this pass. Once either
        // count reaches its limit the pass ends, so later requests and lower-priority lists are
        // not polled and start no new work until a slot frees.
        int curWWWLeftCnt = 0;
        int curAsyncLoadLeftCnt = 0;
        for (int ix = 0; ix < 3; ++ix)
        {
            if (m_dictDownload[ix].Count > 0)
            {
                List<cDownloadInfo> loadingList = m_dictDownload[ix];

                // j advances only when the entry stays, because RemoveAt leaves the index on the
                // next entry.
                for (int j = 0; j < loadingList.Count; )
                {
                    cDownloadInfo info = loadingList[j];
                    // The path was discarded while this request waited, so the request is dropped
                    // without a callback.
                    if (!m_dictLocalResource.ContainsKey(info.m_strpath))
                    {
                        loadingList.RemoveAt(j);
                        info.Release(true);
                        continue;
                    }

                    LocalResInfo resInfo = m_dictLocalResource[info.m_strpath];     //AssetBundle有可能没有建立。
                    // A cached asset skips isDone; otherwise isDone is polled and may start this
                    // request's download or load.
                    if (resInfo.asset(info.m_strPerfabName) != null || loadingList[j].isDone)         //资源已经加载到内存
                    {
                        loadingList.RemoveAt(j);

                        // On a failed download the path is forgotten if it never got a bundle, so
                        // a later GetLocalResource starts afresh; other requests for it are
                        // dropped on their next poll.
                        if (info.m_Www != null && !string.IsNullOrEmpty(info.m_Www.error))
                        {
                            if (resInfo.mAssetBundle == null)
                            {
                                m_dictLocalResource.Remove(info.m_strpath);
                            }
                            info.Release(true);
                            continue;
                        }

                        MyDebug.Log("process load 1 : " + info.m_strPerfabName);
                        ProcessLoaded(resInfo, info);
                        MyDebug.Log("process load 2 : " + info.m_strPerfabName);

                        continue;
                    }
                    else
                    {
                        if (info.IsCheckingWWW)
                        {
                            curWWWLeftCnt++;
                            if (curWWWLeftCnt >= cDownloadInfo.maxWWWCount)
                            {
                                return;
                            }
                        }
                        else if (info.IsCheckingLoading)
                        {
                            curAsyncLoadLeftCnt++;
                            if (curAsyncLoadLeftCnt >= cDownloadInfo.maxLoadAsyncCount)
                            {
                                return;
                            }
                        }
                    }

                    ++j;
                }
            }
        }
    }

    private static LocalResMgr m_self = null;
    public static string m_strResUrl;
    private Dictionary<string, LocalResInfo> m_dictLocalResource = new Dictionary<string, LocalResInfo>();
    private Dictionary<int, List<cDownloadInfo>> m_dictDownload = new Dictionary<int, List<cDownloadInfo>>();
    private Dictionary<int, LocalResInfo> m_dictGameObjectRes = new Dictionary<int, LocalResInfo>();

}
