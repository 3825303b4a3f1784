/*
 * Static coordinator for moving between maps and scenes. It records the current map, dynamic map
 * and server ids, and it keeps a set of wait keys so that isLoadingMap stays true until every
 * pending load has finished. A full load registers the "LevelManager" key and passes the scene to
 * ManyMgrs.LevelManager. The End phase of MSG_LevelLoad removes that key and then fires the
 * scene-loaded broadcasts, cutscene triggers, lighting and shadow setup. When source and target
 * maps share resources, the scene is not reloaded and the same broadcasts are sent directly. The
 * static constructor wires these message listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ManyMgrs;
using UnityEngine.Rendering;
using UObject = UnityEngine.Object;

public static class LevelManager
{
    public static bool playerNewWorld = false;

    public static string currentLevelScene { get; private set; }
    public static int currentMapId { get; private set; }
    public static int currentServerId { get; private set; }
    public static int currentServerStatus { get; private set; }
    public static int currentDynMapId { get; private set; }

    /// <summary>
    /// Only the key set matters; the bool values are never read.
    /// </summary>
    static Dictionary<string, bool> mDicWaitLoading;

    public static void RegistWaitLoading(string key)
    {
        if (mDicWaitLoading == null)
        {
            mDicWaitLoading = new Dictionary<string, bool>();
        }

        // A repeated key is ignored, so one UnRegistWaitLoading call clears it however often it
        // was registered.
        if (mDicWaitLoading.ContainsKey(key))
        {
            return;
        }
        mDicWaitLoading.Add(key, true);

    }

    public static void UnRegistWaitLoading(string key)
    {
        if (mDicWaitLoading == null)
        {
            return;
        }

        // Removing a key that was never registered does nothing.
        if (mDicWaitLoading.ContainsKey(key))
        {
            mDicWaitLoading.Remove(key);
        }
    }

    public static bool isLoadingMap
    {
        get{
            if (mDicWaitLoading == null)
                return false;

            // Stays false before the first registration, when the dictionary does not exist yet.
            return mDicWaitLoading.Count > 0;
        }
    }

    /// <summary>
    ///记录所有level实例被加载时，需要释放的资源
    /// </summary>
    /// <param name="name"></param>
    public static void FireSceneLoadedEvent(string name)
    {
        //释放
        PrefabManager.ReleaseWhenChangeLevel();

        //广播
        Messenger.Broadcast("Key_OnSceneLoaded");
	}

    public static bool LoadLevel(string name)
    {
        // Drops keys left from any earlier load before _LoadLevelScene registers its own.
        if (mDicWaitLoading != null)
        {
            mDicWaitLoading.Clear();
        }
        _LoadLevelScene(name);
        return true;
	}

	/// <summary>
	/// Returns false and logs only when mapId has no settings; both branches below return true.
	/// </summary>
	public static bool LoadLevel(int mapId, int dynMapId, int nServerId, int nStatus)
	{
        MapSettingInfo mapInfo = MapManager.Instance.GetMapSettingInfo(mapId);
        if (mapInfo != null)
        {
            // Runs while loadMapInfo still holds the map being left, so the layers that map hid
            // are shown again before the new settings replace it.
            bool bAadReSetLayerInfo = ReSetCurMapLayerInfo();

            // True when the target is the same map, or shares its resources and both maps define a
            // same-map animation; then the scene is not reloaded.
            bool bDynamic = CheckNoNeedLoadMapRes(mapId, dynMapId);
            if (bDynamic)
            {
                DngWorldManager dngManager = ResourceManager<DngWorldData, DngWorldManager>.GetInstance();

                //音效
                dngManager.ReleaseDngEffets();
                
                // A value of 0 means the map has no same-map animation.
                if (mapInfo.sameMapAniId != 0)        // 过场动画
                {
                    dngManager.PlayCurDngAniWithCheckAndSave(mapInfo.sameMapAniId, mapInfo.sameMapAniCount, null);
                }

                loadMapInfo = mapInfo;

                currentMapId = mapId;
                currentDynMapId = dynMapId;
                currentServerId = nServerId;
                currentServerStatus = nStatus;

                MapManager.Instance.PlayCurrSceneBGM(false);

                // No scene load follows, so the new map's hidden layers are applied here rather
                // than by a load callback.
                SetCurMapLayerInfo();
                // Key_OnSceneLoaded stops the old transfer effects and Key_GridMapLoaded spawns
                // the new ones; this order releases before creating.
                Messenger.Broadcast("Key_OnSceneLoaded");
                Messenger.Broadcast("Key_GridMapLoaded");
                GameMessage<MSG_LevelLoaded>.Call(new MSG_LevelLoaded(){ isDungeonMap = MapManager.Instance.IsDngMap(currentMapId) });
            }
            else
            {
                // Set before ExitCurrentMap because LoadMap reads loadMapInfo.resName, perhaps
                // later from an animation callback.
                loadMapInfo = mapInfo;

                // Receives the old currentMapId, so the exit animation belongs to the map being
                // left.
                ExitCurrentMap(LevelManager.currentMapId);

                // The ids change at once, even while the actual scene load may still be waiting on
                // the exit animation.
                currentMapId = mapId;
                currentDynMapId = dynMapId;
                currentServerId = nServerId;
                currentServerStatus = nStatus;
            }
            return true;
        }
        Debug.LogError("LoadLevel failed id = " + mapId);
		return false;
	}
	public static bool ChangeWeather(byte byWeather)
	{
		return true;
	}
	/// <summary>
	/// Settings of the map being loaded or last loaded; null after ResetSceneInfo.
	/// </summary>
	public static MapSettingInfo loadMapInfo { get; private set; }		// 地图配置信息

    /// <summary>
    /// 恢复玩家各摄像头culling mask默认解除屏蔽
    /// </summary>
    /// <returns></returns>
    public static bool ReSetCurMapLayerInfo()
    {
        if (loadMapInfo != null)
        {
            for (int n = 0; n < loadMapInfo.layerInfo.Count; ++n)
            {
                if (Camera.main != null)
                {
                    // OR sets the bit for each listed layer; for example, layer 8 makes the camera
                    // render bit 256 again. Layer values must lie in 0 to 31.
                    Camera.main.cullingMask |= (1 << loadMapInfo.layerInfo[n]);
                }
            }
        }
        return true;
    }
    /// <summary>
    /// 设置各玩家摄像头culling mask规则
    /// </summary>
    /// <returns></returns>
    public static bool SetCurMapLayerInfo()
    {
        if (loadMapInfo != null)
        {
            for (int n = 0; n < loadMapInfo.layerInfo.Count; ++n)
            {
                if (Camera.main != null)
                {
                    // AND with the complement clears each listed layer bit, hiding it from
                    // Camera.main; for example, layer 8 removes 256 from the mask.
                    Camera.main.cullingMask &= ~(1 << loadMapInfo.layerInfo[n]);
                }
            }
        }
        return true;
    }
    /// <summary>
    /// 当前是否处于动态生成副本界面
    /// </summary>
    /// <returns></returns>
    public static bool IsCurInDynMap()
    {
        // A map counts as dynamic when the two ids differ; for example, map 10 with dyn id 10 is
        // not dynamic, and 10 with 57 is.
        return !(currentDynMapId == currentMapId);
    }

    private static bool IsInDynMap(int mapId, int dynMapId)
    {
        return !(mapId == dynMapId);
    }
    
    /// <summary>
    /// 是否可以不用重载当前场景
    /// </summary>
    /// <param name="mapId"></param>
    /// <param name="dynMapId"></param>
    /// <returns></returns>
    private static bool CheckNoNeedLoadMapRes(int mapId, int dynMapId)
    {
        if(currentMapId == mapId && dynMapId == currentDynMapId)        // 切换到同一个场景
        {
            return true;
        }

        MapSettingInfo curMapInfo = MapManager.Instance.GetMapSettingInfo(LevelManager.currentMapId);
        if (curMapInfo == null)
            return false;

        MapSettingInfo mapInfo = MapManager.Instance.GetMapSettingInfo(mapId);
        if(mapInfo == null)
            return false;

        // Both the source and the target must be dynamic, or both must not be.
        bool bSameResInDngORNDng = IsInDynMap(mapId, dynMapId) == IsCurInDynMap();
        // Reuse also needs a loaded map, equal resource names, and a positive same-map animation
        // id on both maps.
        if(bSameResInDngORNDng && loadMapInfo != null && mapInfo.resName.Equals(curMapInfo.resName) && curMapInfo.sameMapAniId > 0 && mapInfo.sameMapAniId > 0)
        {
            return true;
        }

        return false;
    }
        // 过场动画播放完毕后再加载地图资源
    static void ExitCurrentMap(int id)
    {
        MapSettingInfo mapInfo = MapManager.Instance.GetMapSettingInfo(id);

        if (mapInfo != null && mapInfo.exitAniId != 0)
        {
            DngWorldManager dngManager = ResourceManager<DngWorldData, DngWorldManager>.GetInstance();
            // LoadMap is handed in as the completion callback, so the scene load starts after the
            // exit animation and not here.
            dngManager.PlayCurDngAniWithCheckAndSave(mapInfo.exitAniId, mapInfo.exitAniCount, LoadMap);
        }
        else
        {
            LoadMap();
        }
    }
    // 遮罩播放完毕通知
    static void OnLoadingDisable()
    {
        // 播放地图过场动画        
        if (loadMapInfo != null)
        {
            // An enterAniId of 0 means the map has no enter animation.
            if (loadMapInfo.enterAniId != 0)
            {
                DngWorldManager dngManager = ResourceManager<DngWorldData, DngWorldManager>.GetInstance();
                dngManager.PlayCurDngAniWithCheckAndSave(loadMapInfo.enterAniId, loadMapInfo.enterAniCount, null);
            }
        }
    }

    // 加载地图资源
    static void LoadMap()
    {
        if (mDicWaitLoading != null)
        {
            mDicWaitLoading.Clear();
        }

        // Relies on loadMapInfo being set; both callers in LoadLevel assign it first.
        _LoadLevelScene(loadMapInfo.resName);
    }

    public static bool LoadLoginScene()
    {
        return LoadLevel("Login");
    }

    struct ToLoadLevel
    {
        public string Name;
        public bool ShowUI;
    }
    static List<ToLoadLevel> m_ToLoadLevels = new List<ToLoadLevel>();
    static List<String> m_ToLoadAddtive = new List<String>();
    /// <summary>
    /// Effects spawned by LoadMapTrans; ReleaseMapTrans stops and empties them on every
    /// Key_OnSceneLoaded.
    /// </summary>
    static List<VisualEffect> m_MapTransformEffect = new List<VisualEffect>();

    /// <summary>
    /// A static constructor runs on first use of the class, so none of these listeners exist until
    /// LevelManager is touched.
    /// </summary>
    static LevelManager()
    {
        Messenger.AddListener("Key_GridMapLoaded", LoadMapTrans);
        Messenger.AddListener("Key_OnSceneLoaded", OnSceneLoad);
        GameMessage<MSG_LevelLoad>.msgHandlers += OnSceneLoaded;
        Messenger.AddListener("Key_LoadingSceneActive", OnLoadingDisable);
    }

    static void OnSceneLoad()
    {
        ReleaseMapTrans();
    }

    static void OnSceneLoaded(MSG_LevelLoad load)
    {
        // The check ignores case, and every phase of a load of the empty scene is skipped.
        if (load.levelName.ToLower() == "emptyscene")
        {
            Debug.Log("on empty scene");
            return;
        }

        // Only the End phase of a load does any work; earlier phases pass through.
        if (load.operaType == MSG_LevelLoad.OperaType.End)
        {
            // Removed before broadcasting, so listeners see isLoadingMap as false unless other
            // keys are still pending.
            UnRegistWaitLoading("LevelManager");
            // That broadcast also runs OnSceneLoad, which stops the previous map's transfer
            // effects.
            FireSceneLoadedEvent(load.levelName);       //把记录的消息广播给所有级别的manager.
            LoadMapCutSceneTrigger();
            LoadSceneLight();
            if (loadMapInfo != null)
                ActorPlaneShadow.SetShadowDirection(loadMapInfo.shadowDirection);
            // Sent after lights and triggers are queued; the same message is sent on the no-reload
            // path in LoadLevel.
            GameMessage<MSG_LevelLoaded>.Call(new MSG_LevelLoaded(){ isDungeonMap = MapManager.Instance.IsDngMap(currentMapId) });
            System.GC.Collect();
        }
    }

    static void _LoadLevelScene(string sceneName, bool showLodingUI = true)
    {
        currentLevelScene = sceneName;
        RegistWaitLoading("LevelManager");
        // The bundle path is the lowercased scene name under levels/; for example, "Login" becomes
        // "levels/login".
        ManyMgrs.LevelManager.GetInstance().LoadLevel(sceneName, String.Format("levels/{0}", sceneName.ToLower()));
    }

    static void LoadSceneLight()
    {
        DelayInvoke.StartRun(0f, () =>
        {
            if (loadMapInfo != null && loadMapInfo.lightPath != null)
            {
                SimpleGeneralResMgr lightResMgr = ResourceManager<UObject, SimpleGeneralResMgr>.GetInstance();
                // The bundle is the full path in lowercase; the asset drops the "SceneLight/"
                // prefix (case-sensitive, before lowercasing). For example, "SceneLight/Cave"
                // gives bundle "scenelight/cave" and asset "cave".
                lightResMgr.Load(loadMapInfo.lightPath.ToLower(), loadMapInfo.lightPath.Replace("SceneLight/", "").ToLower(), OnSceneLightLoaded, null);
                float factor = 0.6f;
				// Every map with a light path gets the same flat grey ambient at 0.6.
				RenderSettings.ambientMode = AmbientMode.Flat;
                RenderSettings.ambientLight = new Color(factor, factor, factor);
            }
        });
    }

    static void OnSceneLightLoaded(object obj, string abName, string resName, object param)
    {
        if (loadMapInfo.lightPath != null)
        {
            SimpleGeneralResMgr lightResMgr = ResourceManager<UObject, SimpleGeneralResMgr>.GetInstance();
            // The light resource is released as soon as its load callback fires.
            lightResMgr.Release(abName, resName);
        }
    }

    static void LoadMapTrans()
    {
        var transs = MapManager.Instance.GetMapTrans(LevelManager.currentMapId);
        if (transs != null)
        {
            foreach (var trans in transs)
            {
                var info = trans.Value;
                // One effect for each transfer entry of the current map; entries whose effect
                // fails to create are skipped.
                var vfx = ResourceManager<GameObject, VisualEffectManager>.GetInstance().CreateVisualEffect(info.abName, info.resName);
                if (vfx != null)
                {
                    m_MapTransformEffect.Add(vfx);
                    OnMapTransInit(vfx, info);
                }
            }
        }
    }

    static void OnMapTransInit(VisualEffect instance, MapTransInfo info)
    {
        GridMapMgr gridMapRes = ResourceManager<TextAsset, GridMapMgr>.GetInstance();
        GridMap gridMap = gridMapRes.GetCurrGridMap();
        if (gridMap == null)
            return;

        // The config posY is used as world Z.
        GridData targetCell = gridMap.GetCellAt(new Vector3(info.fromPos.posX, 0, info.fromPos.posY));
        // The height is the cell's average plus 0.5, or 0.5 if no cell. Example: average 3.2 gives
        // 3.7; a configured fHeight of 4.0 is within 1 and wins, while 6.0 is not and 3.7 stays.
        float ntHeight = (targetCell != null ?  targetCell.avgHeight : 0) + 0.5f;      // 可能有误差
        if (Mathf.Abs(info.fHeight - ntHeight) < 1f)
            ntHeight = info.fHeight;
        Vector3 fromWorldPos = new Vector3(info.fromPos.posX, ntHeight, info.fromPos.posY);
        // The description is edited and assigned back: the effect loops and does not follow active
        // state or rotation.
        VfxDesc desc = instance.VfxDescription;
        desc.bindActive = false;
        desc.bindRotate = false;
        desc.loop = true;
        instance.VfxDescription = desc;
        instance.PlayAt(fromWorldPos, info.localRotation);
    }

    static void ReleaseMapTrans()
    {
        foreach (VisualEffect trans in m_MapTransformEffect)
        {
            trans.Stop();
        }
        // Cleared so the next map starts with an empty list.
        m_MapTransformEffect.Clear();
    }
    
    private static void LoadMapCutSceneTrigger()
    {
        MapSettingInfo mapInfo = MapManager.Instance.GetMapSettingInfo(currentMapId);
        if (mapInfo != null)
        {
            // One trigger object per configured cutscene, placed and scaled from its entry;
            // mCutScenes must not be null.
            for (int i = 0; i < mapInfo.mCutScenes.Length; i++)
            {
                DngCutSceneTrigger trigger = GameObjectUtil.CreateGameobjectWithT<DngCutSceneTrigger>();
                trigger.transform.position = mapInfo.mCutScenes[i].pos;
                trigger.transform.localScale = mapInfo.mCutScenes[i].scale;
            }
        }
    }

    /// <summary>
    /// With ids back at 0, the next LoadLevel(mapId, ...) is compared against map 0.
    /// </summary>
    public static void ResetSceneInfo()
    {
        loadMapInfo = null;
        playerNewWorld = true;
        currentMapId = 0;
        currentDynMapId = 0;
        currentServerId = 0;
    }
}
