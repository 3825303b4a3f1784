/*
 * Loads Unity Resources assets from an in-memory cache, synchronously, or through asynchronous
 * requests polled each frame, and hands each result to a ResourceReadyCallback plus an optional
 * Action. EffectLoad is a lazily created singleton. InitLocalResource loads synchronously during
 * dungeon loading when ConstDefineMgr allows it; otherwise it defers to GetLocalResource, which
 * either uses a cached asset or queues a cDownloadInfoEx. Each cDownloadInfoEx starts
 * Resources.LoadAsync in its constructor, and EffectLoad.Update must be called regularly so
 * finished requests are removed and delivered through LoadOver. When instantiation is requested,
 * receivers get a fresh GameObject clone; otherwise they get the shared asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class cDownloadInfoEx
{
    public cDownloadInfoEx()
    {
    }

    /// <summary>
    /// The request starts in the constructor, so loading begins as soon as the object is queued;
    /// the ".unity3D" suffix is removed because Resources paths are given without a file extension.
    /// </summary>
    public cDownloadInfoEx(MonoBehaviour scriptObj, string path, string name, ResourceReadyCallback callback, string customData, bool ins, Action<UnityEngine.Object> action)
    {
        if (scriptObj != null)
        {
            this.m_scriptObj = scriptObj;
        }
        this.m_Callback = callback;
        this.m_strpath = path.Replace(".unity3D", "");
        this.m_strPerfabName = name;
        this.m_customData = customData;
        this.mIns = ins;
        this.m_Action = action;
        this.mResourceRequest = Resources.LoadAsync(this.m_strpath);
    }

    public void LoadOver()
    {
        // A null request, from the parameterless constructor or after Release, or a request that
        // found no asset ends here with an error log and no callback.
        if (this.mResourceRequest == null || this.mResourceRequest.asset == null)
        {
            Debug.LogError(string.Format("Loading resource {0} failed: {1}", this.m_strPerfabName, this.m_strpath));
            return;
        }
        // Without an Action, the result is delivered only if both the owning script and the
        // callback are still set; otherwise it is dropped without a log.
        if (this.m_Action == null)
        {
            if (this.m_scriptObj == null)
            {
                return;
            }
            if (this.m_Callback == null)
            {
                return;
            }
        }
        if (this.mIns)
        {
            // Instantiate clones the asset; if the asset is not a GameObject the as-cast gives
            // null, so only a log line results and nothing is delivered.
            GameObject gameObject = UnityEngine.Object.Instantiate(this.mResourceRequest.asset) as GameObject;
            if (gameObject == null)
            {
                Debug.Log("Failed to init");
                return;
            }
            this.m_Callback(this.m_strpath, this.m_strPerfabName, gameObject, this.m_customData);
            if (this.m_Action != null)
            {
                this.m_Action(gameObject);
            }
        }
        else
        {
            this.m_Callback(this.m_strpath, this.m_strPerfabName, this.mResourceRequest.asset, this.m_customData);
            if (this.m_Action != null)
            {
                this.m_Action(this.mResourceRequest.asset);
            }
        }
    }

    /// <summary>
    /// Drops the script, callback and request references; a later LoadOver then takes the
    /// null-request branch and returns after logging.
    /// </summary>
    public void Release()
    {
        this.m_scriptObj = null;
        this.m_Callback = null;
        this.mResourceRequest = null;
    }

    public MonoBehaviour m_scriptObj;

    public string m_strpath;

    public string m_strPerfabName;

    public ResourceReadyCallback m_Callback;

    public string m_customData;

    public ResourceRequest mResourceRequest;

    public bool mIns;

    public Action<UnityEngine.Object> m_Action;
}

public class EffectLoad
{
    public static string m_strResUrl;

    /// <summary>
    /// Created on first access together with its cache dictionary, so any instance obtained here
    /// has a cache.
    /// </summary>
    public static EffectLoad Instance
    {
        get
        {
            if (EffectLoad.m_self == null)
            {
                EffectLoad.m_self = new EffectLoad();
                EffectLoad.m_self.mLoadedResources = new Dictionary<string, UnityEngine.Object>();
            }
            return EffectLoad.m_self;
        }
    }

    /// <summary>
    /// Loads synchronously and stores the asset under path exactly as given, replacing any earlier
    /// entry for that key.
    /// </summary>
    public void LoadResource(string path)
    {
        this.mLoadedResources[path] = Resources.Load(path.Replace(".unity3D", ""));
    }

    /// <summary>
    /// Only forgets the cached references; nothing here unloads the assets themselves.
    /// </summary>
    public void ClearResources()
    {
        this.mLoadedResources.Clear();
    }

    public void GetLocalResource(MonoBehaviour scriptObject, string path, string name, ResourceReadyCallback callback, string customData, bool bInstantiate, Action<UnityEngine.Object> action = null)
    {
        string key = path.Replace(".unity3D", "");
        // The cache is checked with the path minus ".unity3D"; a hit delivers before this method
        // returns, while a miss queues a request that Update completes on a later call.
        if (this.mLoadedResources.ContainsKey(path.Replace(".unity3D", "")))
        {
            UnityEngine.Object @object = this.mLoadedResources[key];
            if (bInstantiate)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(@object) as GameObject;
                if (gameObject == null)
                {
                    Debug.Log("Failed to init");
                    return;
                }
                callback(path, name, gameObject, customData);
                if (action != null)
                {
                    action(gameObject);
                }
            }
            else
            {
                callback(path, name, @object, customData);
                if (action != null)
                {
                    action(@object);
                }
            }
        }
        else
        {
            this.m_dictDownload.Add(new cDownloadInfoEx(scriptObject, path, name, callback, customData, bInstantiate, action));
        }
    }

    public void InitLocalResource(MonoBehaviour scriptObject, string path, string name, ResourceReadyCallback callback, string customData, bool bInstantiate = true, Action<UnityEngine.Object> action = null)
    {
        // Both flags must be true for the synchronous path, where the result is delivered before
        // returning; the cache is checked first and Resources.Load is the fallback.
        if (ConstDefineMgr.Instance.mFBSyncLoad && GameData.Instance.isDungeonLoading)
        {
            string key = path.Replace(".unity3D", "");
            UnityEngine.Object @object;
            if (this.mLoadedResources.ContainsKey(path.Replace(".unity3D", "")))
            {
                @object = this.mLoadedResources[key];
            }
            else
            {
                @object = Resources.Load(key);
            }
            if (bInstantiate)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(@object) as GameObject;
                if (gameObject == null)
                {
                    Debug.Log("Failed to init");
                    return;
                }
                callback(path, name, gameObject, customData);
                if (action != null)
                {
                    action(gameObject);
                }
            }
            else
            {
                callback(path, name, @object, customData);
                if (action != null)
                {
                    action(@object);
                }
            }
        }
        else
        {
            this.GetLocalResource(scriptObject, path, name, callback, customData, bInstantiate, action);
        }
    }

    /// <summary>
    /// The callback passed here does nothing, so the result reaches only action; on the
    /// asynchronous path a non-null action also makes LoadOver skip its script check, which the
    /// null scriptObject would otherwise fail.
    /// </summary>
    public void InitLocalResource(string path, Action<UnityEngine.Object> action, bool bInstantiate = true)
    {
        ResourceReadyCallback callback = new ResourceReadyCallback(this.CustomOnResLoadCallback);
        this.InitLocalResource(null, path, "", callback, "", bInstantiate, action);
    }

    private void CustomOnResLoadCallback(string path, string szName, UnityEngine.Object obj, string customData)
    {
    }

    /// <summary>
    /// Null is ignored; Unity carries out the destruction later in the frame rather than during
    /// this call.
    /// </summary>
    public void DiscardUsage(UnityEngine.Object obj)
    {
        if (obj != null)
        {
            UnityEngine.Object.Destroy(obj);
        }
    }

    /// <summary>
    /// Delivers at most one finished request per call, the first done one in queue order; the
    /// others wait for later calls.
    /// </summary>
    public void Update()
    {
        foreach (cDownloadInfoEx cDownloadInfoEx in this.m_dictDownload)
        {
            if (cDownloadInfoEx.mResourceRequest.isDone)
            {
                // The break right after Remove stops the enumerator from advancing over the
                // changed list, which would throw InvalidOperationException.
                this.m_dictDownload.Remove(cDownloadInfoEx);
                cDownloadInfoEx.LoadOver();
                break;
            }
        }
    }

    private static EffectLoad m_self = null;

    /// <summary>
    /// Keys are resource paths; the values are loaded assets, shared by every caller that does not
    /// ask for instantiation.
    /// </summary>
    private Dictionary<string, UnityEngine.Object> mLoadedResources;

    /// <summary>
    /// Pending asynchronous loads in the order they were queued.
    /// </summary>
    private List<cDownloadInfoEx> m_dictDownload = new List<cDownloadInfoEx>();
}
