/*
 * Loads the game's Lua scripts and then ticks the Lua manager every frame. StartLoad keeps a
 * dictionary of text assets and, when Lua is enabled, starts a coroutine that reads the scripts
 * from the "sc" asset bundle or, with useBundle off, from a preload file on disk. Both paths run
 * preload, the third-party scripts it lists, LuaScriptMgr startup, a few global defines, the game
 * scripts it lists and the Lua Init. They then set finished and drop the text-asset dictionary and
 * the setting cache. Until then CacheAndGetSettingData serves parsed tab files from that
 * dictionary, and afterwards it returns null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class LuaScriptBehaviour:MonoBehaviour {    
    /// <summary>
    /// Awake overwrites this, so the last instance to wake is the one referenced.
    /// </summary>
    public static LuaScriptBehaviour instance //将自己设为全局静态
    { get; private set; }

    /// <summary>
    /// Awake forces this to true, so an Inspector value is overwritten and the file path is taken
    /// only if something sets it false after Awake.
    /// </summary>
    public bool useBundle = true;

    private Dictionary<string, TextAsset> mDicData;

    public bool finished//是否已经加载完成
    { get; private set; }

    private void Awake()
    {
        instance = this;//全局静态引用 
        useBundle = true;
        finished = false;
    }

    void Start()
    {
    }

    /// <summary>
    /// When useLua is off nothing is loaded and finished is set at once, so Update starts driving
    /// LuaScriptMgr on the next frame.
    /// </summary>
    public void StartLoad( Dictionary<string, TextAsset> dicData)
    {
        mDicData = dicData;
        if (LuaScriptMgr.Instance.useLua)
        {
            StartCoroutine(startLoadLuaFile());
        }
        else
        {
            finished = true;
        }
    }

    private Dictionary<string, TabFileEx> mDicSettingData = new Dictionary<string, TabFileEx>();
    public TabFileEx CacheAndGetSettingData(string fileName)
    {
        // Only the part after the last backslash is kept, with ".txt" removed: "cfg\item.txt"
        // becomes "item". With no backslash, LastIndexOf gives -1 and Substring(0) keeps the whole
        // name.
        int index = fileName.LastIndexOf("\\");
        fileName=fileName.Substring(index+1);
        fileName = fileName.Replace(".txt", "");

        // A cached name is returned directly. A miss parses the matching TextAsset's bytes once
        // and stores the result, and a name found in neither gives null without being cached.
        if (mDicSettingData != null && mDicSettingData.ContainsKey(fileName))
        {
            return mDicSettingData[fileName];
        }
        TabFileEx fileEx = null;
        if (mDicData != null && mDicData.ContainsKey(fileName))
        {
            fileEx = new TabFileEx(mDicData[fileName].bytes);
            mDicSettingData.Add(fileName, fileEx);
        }
        return fileEx;        
    }

    public IEnumerator startLoadLuaFile()  //从bundle 或  assets  读取lua文件
    {
        if (useBundle)
        {
            LuaUtil.usePersistentPath = true;
            // This routine waits for the bundle coroutine, and finished is set only inside that
            // path.
            yield return StartCoroutine(startLoadBundle());   
        }
        else
        {
            yield return StartCoroutine(startLoadLuaFileNoBundle());                      
        }
    }

    private IEnumerator startLoadLuaFileNoBundle()
    {        
        string path = "file://" + LuaUtil.inPakPath + "/lua/preload.lua";
        WWW www = new WWW(path);
        yield return www;

        // An error is only logged, and DoString still runs with whatever text the request
        // returned.
        if (www.error != null)
            Debug.LogError(www.error);
        LuaScriptMgr.Instance.DoString(www.text);            
        
        // Preload must define Get3rdScript and GetLoadScript, each returning a table of script
        // names, and the third-party scripts run before LuaScriptMgr.Start.
        LuaTable ThirdScriptTable = LuaScriptMgr.Instance.CallFunction<LuaTable>("Get3rdScript");
        foreach (string script in ThirdScriptTable.ToArray<string>())
        {
            LuaScriptMgr.Instance.DoFile(script);
        }       

        LuaTable scriptTable = LuaScriptMgr.Instance.CallFunction<LuaTable>("GetLoadScript");

        LuaScriptMgr.Instance.Start();
        LuaScriptMgr.Instance.OnInit();

        SetUnityDefine();


        foreach (string script in scriptTable.ToArray<string>())
        {
            LuaScriptMgr.Instance.DoFile(script);
        }        

        LuaScriptMgr.Instance.CallFunction("Init");
        finished = true;  
        // Throws if StartLoad was given a null dictionary. After this the setting cache is null,
        // so CacheAndGetSettingData returns null.
        mDicData.Clear();
        mDicSettingData.Clear();
        mDicData = null;
        mDicSettingData = null;
    }

    private IEnumerator startLoadBundle()
    {
        yield return new WaitForSeconds(0.1f);
        string name = "sc";
        string pathName = name + ".unity3d";
        // The file name handed to GetABPath is "sc.unity3d", and its result is both the load path
        // and the path passed to the callback.
        pathName = HttpDownLoad.GetABPath(pathName);
        AssetBundle scBundle = AssetBundle.LoadFromFile(pathName);
        if (scBundle != null)
        {
            ResourceReadyCallback(pathName, name, scBundle, string.Empty);
            // Unload(false) drops the bundle after every script has run but keeps the assets
            // already loaded from it.
            scBundle.Unload(false);
        }
        else
        {
            Debug.LogErrorFormat("not exist {0}", pathName);
        }
    }

    /// <summary>
    /// The as cast turns any object that is not an AssetBundle into null before it reaches
    /// SetScriptBundle.
    /// </summary>
    public void ResourceReadyCallback(string path, string name, UnityEngine.Object obj, string customData)//资源加载回调
    {
        AssetBundle assetBundle = obj as AssetBundle;
        LuaScriptMgr.Instance.SetScriptBundle(assetBundle);

        // Steps run in a fixed order: preload, third-party scripts, Start and OnInit, defines,
        // game scripts, then the Lua Init. finished is set only after Init, so the per-frame ticks
        // never reach a half-loaded state.
        LuaScriptMgr.Instance.DoFile("preload");   
        LuaTable ThirdScriptTable = LuaScriptMgr.Instance.CallFunction<LuaTable>("Get3rdScript");
        foreach (string script in ThirdScriptTable.ToArray<string>())
        {
            LuaScriptMgr.Instance.DoFile(script);
        }       

        LuaScriptMgr.Instance.Start();
        LuaScriptMgr.Instance.OnInit();

        SetUnityDefine(); 

        LuaTable scriptTable = LuaScriptMgr.Instance.CallFunction<LuaTable>("GetLoadScript");
        foreach (string script in scriptTable.ToArray<string>())
        {
            LuaScriptMgr.Instance.DoFile(script);
        }

        LuaScriptMgr.Instance.CallFunction("Init");
        finished = true;  
        mDicData.Clear();
        mDicSettingData.Clear();
        mDicData = null;
        mDicSettingData = null;

        Debug.Log("sc startLoadBundle OK!");
    }

    private IEnumerator startLoadLuaFileBundle()
    {
        yield return null;
    }
    
    void Update()
    {
        // Update, LateUpdate and FixedUpdate all tick the manager only once finished is true.
        if (finished)
        {
            LuaScriptMgr.Instance.Update();
        }
    }

    void LateUpdate()
    {
        if (finished)
        {
            LuaScriptMgr.Instance.LateUpate();
        }
    }

    void FixedUpdate()
    {
        if (finished)
        {
            LuaScriptMgr.Instance.FixedUpdate();
        }
    }

    void SetUnityDefine()
    {
        // Defines the global UNITY_ANDROID as true and a global TestEnterBattle that always
        // returns true, before the game scripts run.
        LuaScriptMgr.Instance.DoString("UNITY_ANDROID = true");
        string luaStr = @"
			function TestEnterBattle()
				return true
			end
        ";
        LuaScriptMgr.Instance.DoString(luaStr);
    }

    void OnDestroy()
    {        
        // Destroying this object also tears down LuaScriptMgr.
        LuaScriptMgr.Instance.Destroy();        
    }
}
