/*
 * Loads and instantiates prefabs by path, sending paths that BundleManager claims to it and
 * loading the rest with Resources.Load. A static cache of PrefabData is filled by AddToCache and
 * by GetOrLoad when noDestroy is set, read by GetFromCache, and emptied on level change except for
 * noDestroy entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class PrefabManager
{
    public static T Instantiate<T>(string path) where T:UnityEngine.Object
    {
        if (BundleManager.CheckUseBundleByPath(path))
        {
            return BundleManager.InstantiateBundle<T>(path);
        }
        T prefab = GetOrLoad<T>(path);

        // A failed load returns null without logging here, while the overload below logs it.
        if (!prefab)
        {
            return null;
        }
        T obj = UnityEngine.Object.Instantiate(prefab);
        if(!obj)
        {
            Debug.LogError(string.Format("Failed to instantiate prefab with type {0} at {1}", typeof(T).Name, path));
            return null;
        }
        return obj;
    }

    public static UnityEngine.Object Instantiate(string path)
    {
        return Instantiate(path, Vector3.zero, Quaternion.identity);
    }
    public static UnityEngine.Object Instantiate(string path, Vector3 pos, Quaternion rot, bool bCache=true,bool isClone = false)
    {
        if (BundleManager.CheckUseBundleByPath(path))
        {
            return BundleManager.InstantiateBundle<UnityEngine.Object>(path);
        }
        UnityEngine.Object prefab = GetOrLoad<UnityEngine.Object>(path);

        if (!prefab)
        {
            Debug.LogError("PrefabManager Instantiate failed:"+path);
            return null;
        }
        UnityEngine.Object obj;
        // Clones ignore pos and rot and keep the prefab's own transform.
        if (isClone)
        {
            obj = UnityEngine.Object.Instantiate(prefab);
        }
        else
        {
            obj = UnityEngine.Object.Instantiate(prefab, pos, rot);
        }
        return obj;
    }

    public static UnityEngine.Object Clone(string szPrefabName)
    {
        return Instantiate(szPrefabName, Vector3.zero, Quaternion.identity,false,true);
    }
    /// <summary>
    /// Never reads the cache and always loads. It stores the result only with noDestroy true, so
    /// such entries survive ReleaseWhenChangeLevel.
    /// </summary>
    public static T GetOrLoad<T>(string path, bool noDestroy = false) where T : UnityEngine.Object
    {
        if (BundleManager.CheckUseBundleByPath(path))
        {
            return BundleManager.GetOrLoadFromBundle<T>(path);
        }

        UnityEngine.Object obj = Resources.Load<T>(path);
        if (obj)
        {            
            if (noDestroy)
            {
                PrefabData data = new PrefabData();
                data.prefab = obj;
                data.noDestroy = noDestroy;
                m_CachedPrefabs[path] = data;
            }
        }

        return obj as T;
    }

    /// <summary>
    /// Always reports false.
    /// </summary>
    public static bool ResFileExists(string resPath)
    {
        return false;
    }

    public struct PrefabData
    {
        public UnityEngine.Object prefab;
        public AssetBundle bundle;
        public bool noDestroy;
    }

    static Dictionary<string, PrefabData> m_CachedPrefabs = new Dictionary<string, PrefabData>();

    public static void AddToCache(string path, PrefabData data)
    {
        m_CachedPrefabs[path] = data;
    }

    /// <summary>
    /// Returns true for any cached path, even when the stored prefab is null.
    /// </summary>
    public static bool GetFromCache(string path, out UnityEngine.Object prefab)
    {
        prefab = null;
        PrefabData data;
        if (m_CachedPrefabs.TryGetValue(path, out data))
        {
            prefab = data.prefab;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Unload(false) frees the bundle but keeps objects already loaded from it. Keys are gathered
    /// first because the dictionary cannot change during the foreach.
    /// </summary>
    public static void ReleaseWhenChangeLevel()
    {
        List<string> removeList = new List<string>();
        foreach (KeyValuePair<string, PrefabData> pair in m_CachedPrefabs)
        {
            PrefabData data = pair.Value;
            if (!data.noDestroy)
            {
                if(data.bundle != null)
                {
                    data.bundle.Unload(false);
                }
                removeList.Add(pair.Key);
            }
        }

        foreach (string szPath in removeList)
        {
            m_CachedPrefabs.Remove(szPath);
        }
    }
}
