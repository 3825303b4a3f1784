/*
 * Loads assets from AssetBundles, or from Resources when useBundle is off, and returns prefabs,
 * instances or UIAtlas components. LoadBundleSync and both coroutines check PrefabManager's cache
 * first. A successful bundle load stores the prefab there together with its bundle, so a repeated
 * path skips the file. Synchronous loads read uncompressed bundles from the local resource folder.
 * The coroutines fetch compressed ones through WWW and prefer a downloaded copy over streaming
 * assets. InitDependent must run before UI windows or controls are loaded, because LoadUIAtlas
 * preloads their atlases from the map it builds. Instances taken from bundles get their material
 * shaders re-bound by name.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class BundleManager
{
    /// <summary>
    /// Receives the instantiated model, or null when no candidate path could be loaded; exceptions
    /// it throws are logged and do not stop the caching that follows.
    /// </summary>
    public delegate void LoadModelFinish(GameObject resGO);
    /// <summary>
    /// Receives the instantiated asset or null; a run of LoadBundleAsync that completes calls it
    /// exactly once.
    /// </summary>
    public delegate void LoadBundleFinish(Object obj);

    /// <summary>
    /// When false, the coroutines fall back to Resources and InitDependent returns at once;
    /// CheckUseBundleByPath needs this and useUIBundle both set.
    /// </summary>
    public static bool useBundle = false;
    public static bool useUIBundle = false;

    public static readonly string UIAtlasInfoFile = Application.streamingAssetsPath + "/setting/UI/UIAtlasInfo.json";

    /// <summary>
    /// Bundles registered through AddToMap, keyed by the path up to its first dot; only GetBundle
    /// reads them.
    /// </summary>
    static Dictionary<string, AssetBundle> m_BundlesMap = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Assets already loaded by GetBundle, keyed by the full requested path rather than by bundle.
    /// </summary>
    static Dictionary<string, Object> m_BundlesCacheMap = new Dictionary<string, Object>();
    /// <summary>
    /// Maps a UI file name to the atlas bundle names it needs; InitDependent fills it and
    /// LoadUIAtlas reads it.
    /// </summary>
    static Dictionary<string, List<string>> m_DictUIAtlas = new Dictionary<string, List<string>>();

    //可动态修改的路径
    public static string GetStreamingUrl(string fileName)
    {
        // Platforms not listed below return this initial value unchanged.
        string streamingUrl = "";
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
                {
                    streamingUrl = "file://" + Path.Combine(Application.streamingAssetsPath, fileName);
                }
                break;
            case RuntimePlatform.IPhonePlayer:
                {
                    streamingUrl = "file://" + Path.Combine(Application.streamingAssetsPath, fileName);
                }
                break;
            case RuntimePlatform.Android:
                {
                    // On Android the streaming assets path is returned without an added scheme.
                    streamingUrl = Path.Combine(Application.streamingAssetsPath, fileName);
                }
                break;
        }
        return streamingUrl;
    }
    /// <summary>
    /// web和单机通用的document地址,用于在windows下读写文件，其他平台为沙盒下的Documents文件夹
    /// Mac下为 /Users/userName/Library/Application Support/CompanyName/ProductName
    /// PC下为 %userprofile%\AppData\LocalLow\CompanyName\ProductName
    /// ios下为 Application/app_id/Documents/
    /// </summary>
    /// <returns> 路径名</returns>
    public static string GetDocumentPath()
    {
        // Platforms outside the listed cases return only the "/Documents/" suffix.
        string path = "";
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
                {
                    path = Application.dataPath;
                }
                break;

            case RuntimePlatform.IPhonePlayer:
                {
                    // Drops the last five characters of dataPath and then everything from the last
                    // slash; ".../app_id/Game.app/Data" becomes ".../app_id/Game.app", then
                    // ".../app_id", giving ".../app_id/Documents/".
                    path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
                    path = path.Substring(0, path.LastIndexOf('/'));
                }
                break;

            case RuntimePlatform.Android:
            case RuntimePlatform.WP8Player:
                {
                    path = Application.persistentDataPath;
                }
                break;
        }
        return path + "/Documents/";
    }

    public static string GetBundleLoadUrl(string localName)
    {
        string localPath = UpdateManager.localResPath + "/" + localName;
        if (File.Exists(localPath)) return "file://" + localPath;
        else return GetStreamingUrl(localName);
    }

    public static bool CheckUseBundleByPath(string path)
    {
        // Both flags must be on, otherwise every path reports false.
        if (!useBundle) return false;
        if (!useUIBundle) return false;
        // Only these four UI folders are served from bundles.
        if (path.StartsWith("UI/Window/") || path.StartsWith("UI/Control/") || path.StartsWith("UI/Atlas/") || path.StartsWith("UI/Tex/"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Window and Control paths first preload the atlases listed for their file name, then
    /// instantiate the prefab and re-bind its shaders; the loaded asset has to be a GameObject
    /// there. Atlas paths return the UIAtlas component of the loaded prefab itself, not of a copy.
    /// Every other path, UI/Tex included, returns null.
    /// </summary>
    public static T InstantiateBundle<T>(string path) where T : Object
    {
        T btnUI = null;
        //替换UIAtlas
        if (path.StartsWith("UI/Window/") || path.StartsWith("UI/Control/"))
        {
            // Atlas lists are keyed by the last path segment, so "UI/Window/Bag" looks up "Bag".
            string uiName = Path.GetFileName(path);
            LoadUIAtlas(uiName);
            btnUI = UnityEngine.Object.Instantiate(LoadBundleSync<T>(path));
            GameObject go = btnUI as GameObject;
            ChangeShader(go);
            btnUI = go as T;
        }
        else if (path.StartsWith("UI/Atlas/"))
        {
            GameObject go = LoadBundleSync<GameObject>(path);
            btnUI = go.GetComponent<UIAtlas>() as T;
        }
        return btnUI;
    }

    /// <summary>
    /// Returns loaded assets without instantiating them. Windows and controls get the prefab after
    /// their atlases are preloaded, atlases get the UIAtlas component, and textures get the asset
    /// typed as T. Any other path gives null.
    /// </summary>
    public static T GetOrLoadFromBundle<T>(string path) where T : Object
    {
        T result = null;
        if (path.StartsWith("UI/Window/") || path.StartsWith("UI/Control/"))
        {
            string uiName = Path.GetFileName(path);
            LoadUIAtlas(uiName);
            result = LoadBundleSync<GameObject>(path) as T;
        }
        else if (path.StartsWith("UI/Atlas/"))
        {
            GameObject go = LoadBundleSync<GameObject>(path);
            result = go.GetComponent<UIAtlas>() as T;
        }
        else if (path.StartsWith("UI/Tex/"))
        {
            result = LoadBundleSync<T>(path);
        }
        return result;
    }

    /// <summary>
    /// In bundle mode, loads the font bundle and then reads the atlas json into m_DictUIAtlas.
    /// Until this runs, LoadUIAtlas finds no entries and preloads nothing.
    /// </summary>
    public static bool InitDependent()
    {
        if (!useBundle)
            return true;

        // LoadBundleSync returns null for paths containing "Font" after loading the bundle, so the
        // font stays loaded without a cache entry and the result is ignored.
        BundleManager.LoadBundleSync<GameObject>("UI/Common/Font");
        // Read from the local resource folder rather than from UIAtlasInfoFile; FileMode.Open
        // throws when the file is absent.
        string filePath = UpdateManager.localResPath + "/setting/UI/UIAtlasInfo.json";
        FileStream fi = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        StreamReader sr = new StreamReader(fi);
        JSONObject jsonData = JSONObject.Create(sr.ReadToEnd(), -2, false, false);
        foreach (string key in jsonData.keys)
        {
            JSONObject tempData = jsonData[key];
            List<string> listItem = new List<string>();
            // An entry without a list maps to an empty list, so LoadUIAtlas loads nothing for that
            // UI.
            if (tempData.list != null)
            {
                foreach (var temp in tempData.list)
                {
                    listItem.Add(temp.str);
                }
            }
            m_DictUIAtlas[key] = listItem;
        }
        sr.Close();
        fi.Close();
        return true;
    }

    /// <summary>
    /// 同步方式获取Prefab,建议不要使用此方法加载资源,
    /// 由于该版本unity3d的WWW.LoadFromCacheOrDownload不会加入资源引用计数，所以建议直接把WWW保存起来。
    /// </summary>
    public static T GetBundle<T>(string path) where T : Object
    {
        Object result = null;
        AssetBundle bundle = null;
        // Unity's overloaded null check also treats a destroyed cached asset as missing, so it is
        // resolved again.
        m_BundlesCacheMap.TryGetValue(path, out result);
        if (result == null)
        {
            string tPrefabName = null;
            // 检查是否是Model
            if (path.StartsWith("Model/"))
            {
                // Only Model paths are resolved. The search starts at index 7, past "Model/", and
                // the second slash found splits the bundle key from the prefab name:
                // "Model/Role/Hero/Hero01" gives "Model/Role/Hero" and "Hero01". Such paths need
                // at least two slashes after the prefix.
                int index = path.IndexOf('/', 7);
                index = path.IndexOf('/', index + 1);
                string bundlePath = path.Substring(0, index);
                tPrefabName = path.Substring(index + 1);
                m_BundlesMap.TryGetValue(bundlePath, out bundle);
                Debug.Log(bundlePath);
                Debug.Log(tPrefabName);
            }
            // Without a registered bundle, or for a path outside Model, nothing is cached and null
            // is returned.
            if (bundle != null)
            {
                result = bundle.LoadAsset(tPrefabName);
                m_BundlesCacheMap[path] = result;
            }

        }
        // A cached asset of another type comes back as null.
        return result as T;
    }

    public static void AddToMap(string path, AssetBundle bundle)
    {
        // The key is the text before the first dot, so "Model/Role/Hero.unity3d" is stored as
        // "Model/Role/Hero", the same key GetBundle computes.
        string[] tStrArr = path.Split('.');
        m_BundlesMap[tStrArr[0]] = bundle;
    }

    public static void ChangeShader(GameObject obj)
    {
        // Only renderers on this object are handled here; the recursion below covers every child.
        Renderer[] Renderers = obj.GetComponents<Renderer>();
        for (int i = 0; i < Renderers.Length; i++)
        {
            // Renderer.materials gives this renderer its own material instances, so the swaps
            // below leave shared materials untouched.
            Material[] materials = Renderers[i].materials;
            for (var m = 0; m < materials.Length; m++)
            {
                string shaderName = materials[m].shader.name;
                if (!string.IsNullOrEmpty(shaderName))
                {
                    // Looks up the shader of the same name among those available at runtime and
                    // assigns it; a name that is not found keeps the current shader and logs a
                    // warning.
                    Shader newShader = Shader.Find(shaderName);
                    if (newShader != null)
                    {
                        materials[m].shader = newShader;
                    }
                    else
                    {
                        Debug.LogWarning("unable to refresh shader: " + shaderName + " in material " + materials[m].name);
                    }
                }
            }
        }
        int iChildCount = obj.transform.childCount;
        for (int i = 0; i < iChildCount; ++i)
        {
            ChangeShader(obj.transform.GetChild(i).gameObject);
        }
    }

    //修复dummy的图集为(L0,L1)的图集  --> 用于UIAtlas的直接复制
    public static void FixDummyAtlas(GameObject obj)
    {
        // A null object is ignored.
        if (obj != null)
        {
            // Includes inactive children, and every atlas found is pointed at the same replacement
            // atlas.
            foreach (var item in obj.GetComponentsInChildren<UIAtlas>(true))
            {
                Debug.LogWarning(item.name);
                // Requested once per atlas, but after the first successful load the result comes
                // from PrefabManager's cache.
                var atlasGo = LoadBundleSync<GameObject>("UI/Atlas/" + "CommontAltlas1");
                if (atlasGo != null)
                {
                    item.replacement = atlasGo.GetComponent<UIAtlas>();
                }
            }
        }
    }
    /// <summary>
    /// Preloads every atlas listed for the UI name through LoadBundleSync and discards the results,
    /// so they are cached before the prefab is used; an unknown name loads nothing.
    /// </summary>
    public static void LoadUIAtlas(string UIName)
    {
        if (m_DictUIAtlas.TryGetValue(UIName, out List<string> testp))
        {
            foreach (var item in testp)
            {
                BundleManager.LoadBundleSync<GameObject>("UI/Atlas/" + item);
            }
        }
    }

    /// <summary>
    /// 异步加载Model资源，如果是Model资源优先试图从PrefabManager缓存加载，其次才试图从AB中加载
    /// </summary>
    public static IEnumerator LoadModelAsync(int templateId, string[] resPaths, LoadModelFinish dlgFinish)
    {
        {
            // Paths are tried in order against the cache first, and the first hit ends the search,
            // so the callback runs exactly once per completed run.
            bool hasLoadCache = false;
            foreach (string path in resPaths)
            {
                if (hasLoadCache) break;
                // A cache entry holding a null prefab counts as a miss.
                bool bCacheExist = PrefabManager.GetFromCache(path, out Object prefab);
                if (bCacheExist && prefab != null)
                {
                    try
                    {
                        dlgFinish(InstantiateModel(prefab, templateId));
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                    hasLoadCache = true;
                }
            }
            if (!hasLoadCache)
            {
                if (useBundle)
                {
                    string bundlePath;
                    string prefabName;
                    // The bundle is chosen from resPaths[0] alone, so with bundles on the array
                    // must not be empty.
                    ModelResPathToBundle(resPaths[0], out bundlePath, out prefabName);
                    WWW www = new WWW(GetBundleLoadUrl(bundlePath));
                    // Yields until the request finishes; if it leaves assetBundle null, the code
                    // falls through to the null callback.
                    yield return www;

                    if (null != www.assetBundle)
                    {
                        for (int i = 0; i < resPaths.Length; i++)
                        {
                            // For later entries only the prefab name is recomputed, and it is
                            // looked up in the bundle of the first path.
                            if (i > 0)
                                ModelResPathToBundle(resPaths[i], out bundlePath, out prefabName);
                            if (www.assetBundle.Contains(prefabName))
                            {
                                Object tObj = www.assetBundle.LoadAsset(prefabName);
                                try
                                {
                                    dlgFinish(InstantiateModel(tObj, templateId));
                                }
                                catch (Exception e)
                                {
                                    Debug.LogException(e);
                                }

                                hasLoadCache = true;
                                // The bundle stays loaded and goes into the cache with the prefab.

                                PrefabManager.PrefabData cacheData = new PrefabManager.PrefabData();
                                cacheData.prefab = tObj;
                                cacheData.bundle = www.assetBundle;
                                // Cached under the candidate path that matched, which need not be
                                // resPaths[0].
                                PrefabManager.AddToCache(resPaths[i], cacheData);
                                break;
                            }
                        }
                        // No candidate matched; Unload(false) frees the bundle data but keeps any
                        // objects already loaded from it.
                        if (!hasLoadCache)
                            www.assetBundle.Unload(false);
                    }
                }
                else
                {
                    // 最底情况从Resource目录下加载
                    foreach (string path in resPaths)
                    {
                        // Without bundles each path goes through Resources.Load, and the first one
                        // that exists stops the loop.
                        Object tObj = UnityEngine.Resources.Load(path);
                        if (tObj != null)
                        {
                            // Caching and the callback wait until the next fixed update.
                            yield return new WaitForFixedUpdate();

                            PrefabManager.PrefabData cacheData = new PrefabManager.PrefabData();
                            cacheData.prefab = tObj;
                            PrefabManager.AddToCache(path, cacheData);

                            try
                            {
                                dlgFinish(InstantiateModel(tObj, templateId));
                            }
                            catch (Exception e)
                            {
                                Debug.LogException(e);
                            }
                            hasLoadCache = true;
                            break;
                        }
                    }
                }
            }

            if (!hasLoadCache)
            {
                // Reached when no cache entry, bundle asset or resource was found; the callback
                // still fires, with null.
                dlgFinish(null);
            }
        }
        yield return null;
    }

    /// <summary>
    /// 异步方式获取Prefab,建议不要使用此方法加载资源,
    /// 由于该版本unity3d的WWW.LoadFromCacheOrDownload不会加入资源引用计数，所以建议直接把WWW保存起来。
    /// </summary>
    public static IEnumerator LoadBundleAsync(string resPath, LoadBundleFinish dlgFinish)
    {
        {
            // Same flow as LoadModelAsync for a single path: the cache, then the compressed bundle
            // through WWW, or Resources when bundles are off. The callback receives exactly one
            // value, null on failure.
            bool hasLoadCache = false;
            //首先试图从缓存加载
            bool bCacheExist = PrefabManager.GetFromCache(resPath, out Object prefab);
            if (bCacheExist && prefab != null)
            {
                try
                {
                    dlgFinish(InstantiateBundle(prefab));
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                hasLoadCache = true;
            }
            if (!hasLoadCache)
            {
                if (useBundle)
                {
                    WWW www = new WWW(GetBundleLoadUrl(ResPathToBundle(resPath)));
                    yield return www;

                    // A WWW error counts as failure here as well, and the bundle's mainAsset is
                    // used in place of a named prefab.
                    if (string.IsNullOrEmpty(www.error) && null != www.assetBundle)
                    {
                        Object tObj = www.assetBundle.mainAsset;
                        try
                        {
                            dlgFinish(InstantiateBundle(tObj));
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                        hasLoadCache = true;
                        // The result is cached even when the callback threw, because that
                        // exception is caught above.
                        PrefabManager.PrefabData cacheData = new PrefabManager.PrefabData();
                        cacheData.prefab = tObj;
                        cacheData.bundle = www.assetBundle;
                        PrefabManager.AddToCache(resPath, cacheData);
                    }
                }
                else
                {
                    // 最底情况从Resource目录下加载
                    Object tObj = UnityEngine.Resources.Load(resPath);
                    if (tObj != null)
                    {
                        yield return new WaitForFixedUpdate();

                        PrefabManager.PrefabData cacheData = new PrefabManager.PrefabData();
                        cacheData.prefab = tObj;
                        PrefabManager.AddToCache(resPath, cacheData);

                        try
                        {
                            dlgFinish(InstantiateBundle(tObj));
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                        hasLoadCache = true;
                    }
                    else
                    {
                        // A missing resource is logged here and reported below through the null
                        // callback.
                        Debug.LogError("Load failed : " + resPath);
                    }
                }
            }


            if (!hasLoadCache)
            {
                dlgFinish(null);
            }
        }
        yield return null;
    }

    /// <summary>
    /// 同步方式获取Prefab,建议不要使用此方法加载资源,
    /// 由于该版本unity3d的WWW.LoadFromCacheOrDownload不会加入资源引用计数，所以建议直接把WWW保存起来。
    /// </summary>
    public static T LoadBundleSync<T>(string resPath) where T : Object
    {
        // A cache hit returns the stored prefab cast to T, so a type mismatch gives null without
        // loading anything.
        bool bCacheExist = PrefabManager.GetFromCache(resPath, out Object prefab);
        if (bCacheExist && prefab != null)
        {
            return prefab as T;
        }

        // Reads the uncompressed copy: "UI/Atlas/Main" becomes localResPath +
        // "/Uncompress/UI/Atlas/Main.unity3d", with no fallback to streaming assets.
        string url = UpdateManager.localResPath + "/" + ResPathToBundle(resPath, false);
        var bundle = UnityEngine.AssetBundle.LoadFromFile(url);
        if (bundle == null)
        {
            Debug.LogError("AssetBundle.CreateFromFile Fialed : " + resPath);
            return null;
        }
        // Font bundles stay loaded for their fonts but return null and are not cached.
        if (resPath.Contains("Font"))
        {
            return null;
        }
        T ret = bundle.mainAsset as T;
        // A mainAsset that is missing or of another type is logged and gives null; the bundle
        // stays loaded and uncached.
        if (ret == null)
        {
            Debug.LogError("Asset not found at path: " + resPath);
            return null;
        }
        // Only a successful load is cached, pairing the prefab with its bundle.
        AddToCache(resPath, bundle);
        return ret;
    }


    /// <summary>
    /// Wraps the bundle and its mainAsset for PrefabManager under resPath and passes noDestroy
    /// through as given.
    /// </summary>
    public static void AddToCache(string resPath, AssetBundle bundle, bool noDestroy = false)
    {
        PrefabManager.PrefabData cacheData = new PrefabManager.PrefabData();
        cacheData.prefab = bundle.mainAsset;
        cacheData.bundle = bundle;
        cacheData.noDestroy = noDestroy;
        PrefabManager.AddToCache(resPath, cacheData);
    }

    /// <summary>
    /// Maps a resource path to its bundle file: "UI/Window/Bag" becomes "UI/Window/Bag.unity3d", or
    /// "Uncompress/UI/Window/Bag.unity3d" when compressed is false, as LoadBundleSync requests.
    /// </summary>
    static private string ResPathToBundle(string resPath, bool compressed = true)
    {
        if (compressed)
        {
            return resPath + ".unity3d";
        }
        else
        {
            return "Uncompress/" + resPath + ".unity3d";
        }
    }

    /// <summary>
    /// Splits a Model path the same way GetBundle does but appends ".unity3d" to the bundle part,
    /// so "Model/Role/Hero/Hero01" gives "Model/Role/Hero.unity3d" and "Hero01". Other paths log a
    /// warning, return false and leave both outputs empty.
    /// </summary>
    static private bool ModelResPathToBundle(string resPath, out string bundlePath, out string perfabName)
    {
        bundlePath = "";
        perfabName = "";
        if (resPath.StartsWith("Model/"))
        {
            int index = resPath.IndexOf('/', 7);
            index = resPath.IndexOf('/', index + 1);
            bundlePath = resPath.Substring(0, index) + ".unity3d";
            perfabName = resPath.Substring(index + 1);
        }
        else
        {
            Debug.LogWarning("ModelResPathToBundlePath not StartsWith Model!");
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// Returns null when the prefab does not instantiate to a GameObject; shaders are re-bound only
    /// in bundle mode.
    /// </summary>
    private static GameObject InstantiateModel(Object prefab, int templateId)
    {
        GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
        if (null == obj)
            return null;

        if (useBundle)
        {
            ChangeShader(obj);            
        }
        return obj;
    }

    private static GameObject InstantiateBundle(Object prefab)
    {
        GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
        if (null == obj)
            return null;
        if (useBundle)
        {
            ChangeShader(obj);
        }
        return obj;
    }

}
