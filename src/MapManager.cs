/// <summary>
/// Parses map configuration tables from tab-separated and ini byte data into dictionaries, and
/// answers lookups about map settings, transfer points, revive points, camp maps, toolbars,
/// weighted random maps and NPC positions. A singleton is created on first access; it subscribes to
/// level-load and cutscene-end messages so that the map's background music is replayed. LoadMapList
/// must run before StartLoad. NPC position assets are only looked up for maps already in
/// dicMapList, and each asset is found through that map's info file name. Most readers skip one or
/// two header rows by starting at row 2 or 3. Lookups for absent keys return null, an empty list, a
/// default struct or a fallback string rather than throwing.
/// </summary>
public class MapManager {
    /// <summary>
    /// A format pattern whose {0} is replaced by the map's info file name. It serves both as the
    /// asset name inside the bundle and as a path relative to the working directory.
    /// </summary>
    private const string NpcPosAssetPath = "Assets/BuildRes/map_publish/map_info/{0}/SInfo.txt";
    protected static MapManager mInstance;
    private System.Collections.Generic.Dictionary<int, UnityEngine.Vector3> _dicMapStartPos;
    /// <summary>
    /// Keyed by source map id, then by transIdx. Positions are kept in raw table units; GetMapTrans
    /// converts copies of them on every call.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, MapTransInfo>> dicAllTrans;
    /// <summary>
    /// Maps each map type to the values of its Camp_0..Camp_10 columns, 11 per row, with empty
    /// strings kept so that the list index equals the camp number. A repeated map type appends
    /// another 11 entries, so camp indexes still read the first row.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> dicCampMaps;
    /// <summary>
    /// Keyed by map type. A later row with the same type overwrites the earlier one.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, MapForbitItem> dicMapForbitItem;
    /// <summary>
    /// Keyed by TemplateId and filled by LoadMapList. Both StartLoad and the NPC-position loaders
    /// iterate its keys.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, MapSettingInfo> dicMapList;
    /// <summary>
    /// Map id, then NPC id, then every position row for that NPC in the map's position file, in
    /// file order.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MapNpcPosInfo>>> dicMapNpcPos;
    public System.Collections.Generic.Dictionary<string, MapToolbar> dicMapToolbar;
    /// <summary>
    /// Each list holds all revive rows for one map. A list is only created when a row is added, so
    /// it is never empty.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MapRevivePos>> dicRevivePos;
    private readonly System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<CheFuData>> dictCheFuData;
    private readonly System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<ChuanSongFuData>> dictChuanSongData;
    /// <summary>
    /// Translates HideLayer names from the map table into layer indices. It is fixed in the
    /// constructor.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, int> dictLayerStringToInt;
    /// <summary>
    /// Maps each map type to the positive ids found in its MapId1..MapId13 columns.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> dicTypeMaps;
    private System.Collections.Generic.List<ChuanSongFuData> lstChuanSongs;
    /// <summary>
    /// Holds only rows whose List column is present and not -1. It is cleared on each LoadCityInfos
    /// call.
    /// </summary>
    public System.Collections.Generic.List<CityData> mCityInfosList;
    /// <summary>
    /// Weighted entries read by GetRandomNaviveMap. It is cleared and refilled on each
    /// LoadNativeMapInfo call.
    /// </summary>
    private readonly System.Collections.Generic.List<NativeMapInfo> mNativeMapLst;
    /// <summary>
    /// Creates the instance on first access. The OnLevelLoad and OnCutSceneEnd handlers are
    /// attached only inside that branch, so they are attached once for the single instance.
    /// </summary>
    public static MapManager Instance {
        get {
            if (mInstance == null) {
                mInstance = new MapManager();
                GameMessage<MSG_LevelLoad>.msgHandlers += new GameMessage<MSG_LevelLoad>.OnGameMessageHandler(mInstance.OnLevelLoad);
                GameMessage<MSG_EndPlayCutScene>.msgHandlers += new GameMessage<MSG_EndPlayCutScene>.OnGameMessageHandler(mInstance.OnCutSceneEnd);
            }
            return mInstance;
        }
    }
    /// <summary>
    /// Opens the map_publish bundle at the path that HttpDownLoad.GetABPath resolves and parses NPC
    /// positions for every map in dicMapList. If the bundle cannot be opened, it only logs an error
    /// and no NPC positions are loaded.
    /// </summary>
    public void StartLoad() {
        bool loadFromFiles = false;
        if (!loadFromFiles) {
            string bundleName = "map_publish";
            string bundlePath = "map_publish.unity3d";
            bundlePath = HttpDownLoad.GetABPath(bundlePath);
            UnityEngine.AssetBundle bundle = UnityEngine.AssetBundle.LoadFromFile(bundlePath);
            if (bundle != null) {
                ResourceReadyCallbackInOne(bundlePath, bundleName, bundle, string.Empty);
                // Unload(false) releases the bundle but keeps assets already loaded from it. The
                // positions have already been copied into dicMapNpcPos by this point.
                bundle.Unload(false);
                return;
            }
            UnityEngine.Debug.LogErrorFormat("not exist {0}", new object[]{bundlePath});
            return;
        }
        LoadNpcPosConfigFromFile();
    }
    /// <summary>
    /// Has the shape of a resource-ready callback. Only obj is used, cast to an AssetBundle; an
    /// object of another type reaches LoadConfig as null.
    /// </summary>
    public void ResourceReadyCallbackInOne(string path, string name, UnityEngine.Object obj, string customData) {
        UnityEngine.AssetBundle bundle = obj as UnityEngine.AssetBundle;
        LoadConfig(bundle);
    }
    /// <summary>
    /// Parses one NPC position asset per known map. A map whose asset is absent from the bundle is
    /// skipped inside LoadNpcPos, so the method returns true regardless.
    /// </summary>
    public bool LoadConfig(UnityEngine.AssetBundle ab) {
        foreach (System.Collections.Generic.KeyValuePair<int, MapSettingInfo> pair in dicMapList) {
            LoadNpcPos(pair.Key, ab);
        }
        return true;
    }
    /// <summary>
    /// Reads the same relative asset paths from disk under the working directory instead of from
    /// the bundle.
    /// </summary>
    private void LoadNpcPosConfigFromFile() {
        foreach (System.Collections.Generic.KeyValuePair<int, MapSettingInfo> pair in dicMapList) {
            LoadNpcPosFromFile(pair.Key);
        }
    }
    /// <summary>
    /// Returns null for an unknown map type, because TryGetValue leaves the out value at its
    /// default.
    /// </summary>
    public System.Collections.Generic.List<int> GetTypeMaps(string mapType) {
        System.Collections.Generic.List<int> maps;
        dicTypeMaps.TryGetValue(mapType, out maps);
        return maps;
    }
    /// <summary>
    /// Builds a new MapTransInfo and leaves the passed-in one unmodified. Each raw coordinate is
    /// multiplied by 128 before GameUtils.ServerToUnityPosition; for example, posX 10 and posY 20
    /// are passed as 1280 and 2560.
    /// </summary>
    public MapTransInfo ServerToUnityPosition(MapTransInfo info) {
        UnityEngine.Vector3 fromUnity = GameUtils.ServerToUnityPosition(info.fromPos.mapId, (int)info.fromPos.posX * 128, (int)info.fromPos.posY * 128);
        UnityEngine.Vector3 toUnity = GameUtils.ServerToUnityPosition(info.toPos.mapId, (int)info.toPos.posX * 128, (int)info.toPos.posY * 128);
        // The converted vector's x and z are truncated to int and stored as posX and posY. Its y
        // component is dropped.
        MapPos fromPos = new MapPos(){@type = info.fromPos.type, mapId = info.fromPos.mapId, posX = (int)fromUnity.x, posY = (int)fromUnity.z};
        MapPos toPos = new MapPos(){@type = info.toPos.type, mapId = info.toPos.mapId, posX = (int)toUnity.x, posY = (int)toUnity.z};
        return new MapTransInfo(){name = info.name, fHeight = info.fHeight, fromPos = fromPos, toPos = toPos, transIdx = info.transIdx, abName = info.abName, resName = info.resName, localScale = info.localScale, localRotation = info.localRotation, offsetPos = info.offsetPos};
    }
    /// <summary>
    /// Returns a fresh dictionary with the same transIdx keys holding converted copies, so editing
    /// a returned entry does not touch dicAllTrans. For a map without transfers it returns trans,
    /// which TryGetValue has set to null.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, MapTransInfo> GetMapTrans(int mapId) {
        System.Collections.Generic.Dictionary<int, MapTransInfo> trans;
        if (dicAllTrans.TryGetValue(mapId, out trans)) {
            System.Collections.Generic.Dictionary<int, MapTransInfo> result = new System.Collections.Generic.Dictionary<int, MapTransInfo>();
            foreach (System.Collections.Generic.KeyValuePair<int, MapTransInfo> pair in trans) {
                result.Add(pair.Key, ServerToUnityPosition(pair.Value));
            }
            return result;
        }
        return trans;
    }
    /// <summary>
    /// Returns the stored dictionary itself, not a copy.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<ChuanSongFuData>> GetChuanSongFuData() {
        return dictChuanSongData;
    }
    /// <summary>
    /// A known camp gets its stored list. An unknown camp gets a new empty list that is not stored,
    /// so adding to it has no lasting effect.
    /// </summary>
    public System.Collections.Generic.List<ChuanSongFuData> GetChuanSongFuData(int nCampId) {
        if (dictChuanSongData.ContainsKey(nCampId)) {
            return dictChuanSongData[nCampId];
        }
        return new System.Collections.Generic.List<ChuanSongFuData>();
    }
    /// <summary>
    /// Returns the stored dictionary itself, not a copy.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<CheFuData>> GetCheFuData() {
        return dictCheFuData;
    }
    /// <summary>
    /// Works like the ChuanSongFuData overload: the stored list for a known camp, otherwise a new
    /// empty list that is not kept.
    /// </summary>
    public System.Collections.Generic.List<CheFuData> GetCheFuData(int nCampId) {
        if (dictCheFuData.ContainsKey(nCampId)) {
            return dictCheFuData[nCampId];
        }
        return new System.Collections.Generic.List<CheFuData>();
    }
    /// <summary>
    /// Reads rows from 2 onward. Each row adds the positive values of MapId1..MapId13 under its
    /// MapType, and rows sharing a type accumulate. For example, MapId1=101, MapId2=0, MapId3=105
    /// adds 101 and 105.
    /// </summary>
    public void LoadMapLevel(byte[] data) {
        TabFileEx tab = new TabFileEx(data);
        for (int height = tab.GetHeight(), row = 2; row <= height; row++) {
            string mapType = tab.GetString(row, "MapType", "");
            for (int index = 0; index < 13; index++) {
                // The list is created on the first column pass, so a row whose ids are all zero
                // still registers its map type with an empty list.
                if (!dicTypeMaps.ContainsKey(mapType)) {
                    dicTypeMaps[mapType] = new System.Collections.Generic.List<int>();
                }
                string column = string.Format("MapId{0}", index + 1);
                int mapId = tab.GetInteger(row, column, 0);
                if (mapId > 0) {
                    dicTypeMaps[mapType].Add(mapId);
                }
            }
        }
    }
    /// <summary>
    /// Rows with MapId 0 are skipped. Several rows for one map each become a separate candidate
    /// point.
    /// </summary>
    public void LoadRevivePos(byte[] data) {
        TabFileEx tab = new TabFileEx(data);
        for (int height = tab.GetHeight(), row = 2; row <= height; row++) {
            int mapId = tab.GetInteger(row, "MapId", 0);
            if (mapId != 0) {
                int posX = tab.GetInteger(row, "PosX", 0);
                int posY = tab.GetInteger(row, "PosY", 0);
                if (!dicRevivePos.ContainsKey(mapId)) {
                    dicRevivePos[mapId] = new System.Collections.Generic.List<MapRevivePos>();
                }
                MapRevivePos revivePos = new MapRevivePos(){nMpsX = posX, nMpsY = posY};
                dicRevivePos[mapId].Add(revivePos);
            }
        }
    }
    /// <summary>
    /// Data starts at row 3 and rows without a MapType are skipped. The CanCallIn and CanCallOut
    /// texts are kept as strings, and later checks only test whether they are empty. The two Forbit
    /// flags are true when their column is greater than 0.
    /// </summary>
    public void LoadMapForbitItem(byte[] data) {
        TabFileEx tab = new TabFileEx(data);
        for (int height = tab.GetHeight(), row = 3; row <= height; row++) {
            string mapType = tab.GetString(row, "MapType", "");
            if (!string.IsNullOrEmpty(mapType)) {
                string canCallIn = tab.GetString(row, "CanCallIn", "");
                string canCallOut = tab.GetString(row, "CanCallOut", "");
                bool forbitJump = tab.GetInteger(row, "ForbitJump", 0) > 0;
                bool forbitBattleFirst = tab.GetInteger(row, "ForbitBattleFirst", 0) > 0;
                dicMapForbitItem[mapType] = new MapForbitItem(){CanCallIn = canCallIn, CanCallOut = canCallOut, ForbitJump = forbitJump, ForbitBattleFirst = forbitBattleFirst};
            }
        }
    }
    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
    /// Count-1 and each stored point is equally likely. Returns null for an unknown map.
    /// </summary>
    public MapRevivePos GetMapRevivePos(int nMapTemplateId) {
        if (dicRevivePos.ContainsKey(nMapTemplateId)) {
            return dicRevivePos[nMapTemplateId][UnityEngine.Random.Range(0, dicRevivePos[nMapTemplateId].Count)];
        }
        return null;
    }
    /// <summary>
    /// All four Check methods return false for a map type missing from dicMapForbitItem, so an
    /// unlisted type permits none of them. For a listed type, call-in is allowed when CanCallIn is
    /// non-empty.
    /// </summary>
    public bool CheckCanCallIn(string szMaptype) {
        if (!dicMapForbitItem.ContainsKey(szMaptype)) {
            return false;
        }
        return !string.IsNullOrEmpty(dicMapForbitItem[szMaptype].CanCallIn);
    }
    public bool CheckCanCallOut(string szMapType) {
        if (!dicMapForbitItem.ContainsKey(szMapType)) {
            return false;
        }
        return !string.IsNullOrEmpty(dicMapForbitItem[szMapType].CanCallOut);
    }
    /// <summary>
    /// For a listed type, jumping is allowed unless ForbitJump was set. The same pattern applies to
    /// CheckCanBattleFirst.
    /// </summary>
    public bool CheckCanJump(string szMapType) {
        if (!dicMapForbitItem.ContainsKey(szMapType)) {
            return false;
        }
        return !dicMapForbitItem[szMapType].ForbitJump;
    }
    public bool CheckCanBattleFirst(string szMapType) {
        if (!dicMapForbitItem.ContainsKey(szMapType)) {
            return false;
        }
        return !dicMapForbitItem[szMapType].ForbitBattleFirst;
    }
    /// <summary>
    /// Does nothing during role selection or login. The settings come from
    /// LevelManager.currentMapId, and each clip's bundle name comes from Global.GetBGMABName.
    /// </summary>
    public void PlayCurrSceneBGM(bool bForceReplay = false) {
        if (ChooseRoleState.INCHOOSESTATE || LoginState.InLoginState) {
            return;
        }
        MapSettingInfo setting = GetMapSettingInfo(LevelManager.currentMapId);
        string bgm;
        // A forced replay always plays the map's default bgm, even when it is already playing.
        if (bForceReplay) {
            bgm = setting.bgm;
            ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().PlayBGM(Global.GetBGMABName(bgm), bgm, 1f);
            return;
        }
        SfxInstance currBgm = ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().GetCurrBGM();
        // When a track is playing and curBgm is set, it switches to curBgm only if the playing
        // clip's name differs; a matching name leaves the track running. When nothing is playing
        // or curBgm is "", it plays the default bgm.
        if (currBgm != null && setting.curBgm != "") {
            if (currBgm.GetClipName().CompareTo(setting.curBgm) != 0) {
                ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().PlayBGM(Global.GetBGMABName(setting.curBgm), setting.curBgm, 1f);
                return;
            }
        } else {
            string defaultBgm = setting.bgm;
            ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().PlayBGM(Global.GetBGMABName(defaultBgm), defaultBgm, 1f);
        }
    }
    /// <summary>
    /// Data starts at row 3. Each row may define up to three options from the option1..option3
    /// columns and their matching sprite, uiName, method and param columns. A slot with an empty
    /// option name is skipped and the array closes the gap; for example, with only slots 1 and 3
    /// filled, the slot-3 option sits at index 1. Dictionary.Add throws if a MapType appears twice.
    /// </summary>
    public void LoadMapToolbar(byte[] data) {
        TabFileEx tab = new TabFileEx(data);
        for (int height = tab.GetHeight(), row = 3; row <= height; row++) {
            string mapType = tab.GetString(row, "MapType");
            if (!string.IsNullOrEmpty(mapType)) {
                MapToolbar toolbar = new MapToolbar();
                toolbar.szMapType = mapType;
                System.Collections.Generic.List<MapToolbar.Option> options = new System.Collections.Generic.List<MapToolbar.Option>();
                for (int index = 1; index <= 3; index++) {
                    string optionName = tab.GetString(row, "option" + index);
                    if (!string.IsNullOrEmpty(optionName)) {
                        MapToolbar.Option option;
                        option = default(MapToolbar.Option);
                        option.name = optionName;
                        option.sprite = tab.GetString(row, "sprite" + index);
                        option.uiName = tab.GetString(row, "uiName" + index);
                        option.method = tab.GetString(row, "method" + index);
                        option.param = tab.GetString(row, "param" + index);
                        string showTimeBegin = tab.GetString(row, "showtimeBegin" + index);
                        string showTimeEnd = tab.GetString(row, "showtimeEnd" + index);
                        // A show-time window needs both times as text of the form hour:minute. For
                        // example, "10:30" and "22:00" give 10, 30, 22 and 0, and isCheckShowTime
                        // becomes true. Any other shape leaves the window fields at 0 and the
                        // check off.
                        if (!string.IsNullOrEmpty(showTimeBegin) && !string.IsNullOrEmpty(showTimeEnd)) {
                            string[] beginParts = showTimeBegin.Split(':');
                            string[] endParts = showTimeEnd.Split(':');
                            if (beginParts.Length == 2 && endParts.Length == 2) {
                                try {
                                    option.showTimeHourBegin = int.Parse(beginParts[0]);
                                    option.showTimeMinuteBegin = int.Parse(beginParts[1]);
                                    option.showTimeHourEnd = int.Parse(endParts[0]);
                                    option.showTimeMinuteEnd = int.Parse(endParts[1]);
                                    option.isCheckShowTime = true;
                                } catch (System.Exception) {
                                    option.isCheckShowTime = false;
                                }
                            } else {
                                option.isCheckShowTime = false;
                            }
                        } else {
                            option.isCheckShowTime = false;
                        }
                        options.Add(option);
                    }
                }
                toolbar.options = options.ToArray();
                dicMapToolbar.Add(mapType, toolbar);
            }
        }
    }
    /// <summary>
    /// Each row reads exactly 11 columns, Camp_0 to Camp_10, defaulting to "". That is why
    /// GetCampMap can index the list by camp number.
    /// </summary>
    public void LoadMapCamp(byte[] data) {
        TabFileEx tab = new TabFileEx(data);
        for (int height = tab.GetHeight(), row = 2; row <= height; row++) {
            string mapType = tab.GetString(row, "MapType", "");
            for (int camp = 0; camp <= 10; camp++) {
                if (!dicCampMaps.ContainsKey(mapType)) {
                    dicCampMaps[mapType] = new System.Collections.Generic.List<string>();
                }
                string column = string.Format("Camp_{0}", camp);
                string campMap = tab.GetString(row, column, "");
                dicCampMaps[mapType].Add(campMap);
            }
        }
    }
    /// <summary>
    /// Only rows whose Type is trap, fly or chefu are kept. Other rows are skipped without
    /// advancing count. Coordinates are stored raw and converted later by ServerToUnityPosition.
    /// </summary>
    public void LoadTransmitData(byte[] data) {
        System.Collections.Generic.Dictionary<string, MapPosType> posTypes = new System.Collections.Generic.Dictionary<string, MapPosType>();
        posTypes["trap"] = MapPosType.emTrap;
        posTypes["fly"] = MapPosType.emFly;
        posTypes["chefu"] = MapPosType.emCheFu;
        TabFileEx tab = new TabFileEx(data);
        int height = tab.GetHeight();
        int count = 0;
        for (int row = 2; row <= height; row++) {
            string typeName = tab.GetString(row, "Type", "");
            if (posTypes.ContainsKey(typeName)) {
                MapTransInfo info = new MapTransInfo();
                info.fromPos = new MapPos();
                info.fromPos.type = posTypes[typeName];
                info.fromPos.mapId = tab.GetInteger(row, "FromMapId", 0);
                info.fromPos.posX = tab.GetInteger(row, "FromPosX", 0);
                info.fromPos.posY = tab.GetInteger(row, "FromPosY", 0);
                info.toPos = new MapPos();
                info.toPos.mapId = tab.GetInteger(row, "ToMapId", 0);
                info.toPos.posX = tab.GetInteger(row, "ToPosX", 0);
                info.toPos.posY = tab.GetInteger(row, "ToPosY", 0);
                info.fHeight = tab.GetFloat(row, "fHeight", 0f);
                info.name = tab.GetString(row, "Name", "");
                info.abName = tab.GetString(row, "EffectAbName", "");
                info.resName = tab.GetString(row, "EffectResName", "");
                info.offsetPos = Utils.VectorParse(tab.GetString(row, "OffsetPos", "(0,0,0)"));
                // Quaternion.Euler reads the parsed vector as Euler angles in degrees.
                info.localRotation = UnityEngine.Quaternion.Euler(Utils.VectorParse(tab.GetString(row, "LocalRotation", "(1,1,1)")));
                info.localScale = Utils.VectorParse(tab.GetString(row, "LocalScale", "(1,1,1)"));
                if (!dicAllTrans.ContainsKey(info.fromPos.mapId)) {
                    dicAllTrans.Add(info.fromPos.mapId, new System.Collections.Generic.Dictionary<int, MapTransInfo>());
                }
                // transIdx is 1-based and counts accepted rows across the whole table, not per
                // map. For example, if the first accepted row is for map 5 and the second for map
                // 7, map 7's transfer gets index 2.
                info.transIdx = count + 1;
                dicAllTrans[info.fromPos.mapId].Add(info.transIdx, info);
                count++;
            }
        }
        UnityEngine.Debug.Log(string.Format("{0} transmit loaded!", count));
    }
    /// <summary>
    /// Every row is kept and grouped by nCampId in file order; a blank camp becomes 0.
    /// AutoPath.LoadBaseMapData(1) runs only after the whole table is stored.
    /// </summary>
    public void LoadChuanSongFuData(byte[] data) {
        TabFileEx tab = new TabFileEx(data);
        for (int height = tab.GetHeight(), row = 2; row <= height; row++) {
            int campId = tab.GetInteger(row, "nCampId", 0);
            string name = tab.GetString(row, "szName", "");
            int mapId = tab.GetInteger(row, "nMapId", 0);
            int posX = tab.GetInteger(row, "nX", 0);
            int posY = tab.GetInteger(row, "nY", 0);
            if (!dictChuanSongData.ContainsKey(campId)) {
                dictChuanSongData.Add(campId, new System.Collections.Generic.List<ChuanSongFuData>());
            }
            ChuanSongFuData chuanSong = new ChuanSongFuData(){name = name, mapId = mapId, posX = posX, posY = posY};
            dictChuanSongData[campId].Add(chuanSong);
        }
        AutoPath.LoadBaseMapData(1);
    }
    /// <summary>
    /// Builds one CheFuData per row, grouped by nCampId in file order. It then calls
    /// AutoPath.LoadBaseMapData(2) once the table is stored.
    /// </summary>
    public void LoadCheFuData(byte[] data) {
        TabFileEx tab = new TabFileEx(data);
        for (int height = tab.GetHeight(), row = 2; row <= height; row++) {
            int campId = tab.GetInteger(row, "nCampId", 0);
            int npcTemplateId = tab.GetInteger(row, "nNpcTempId", 0);
            string name = tab.GetString(row, "szName", "");
            int mapId = tab.GetInteger(row, "nMapId", 0);
            int posX = tab.GetInteger(row, "nX", 0);
            int posY = tab.GetInteger(row, "nY", 0);
            CheFuData cheFu;
            cheFu = default(CheFuData);
            cheFu.mapId = mapId;
            cheFu.nTemplateId = npcTemplateId;
            cheFu.posX = posX;
            cheFu.posY = posY;
            cheFu.szName = name;
            if (!dictCheFuData.ContainsKey(campId)) {
                dictCheFuData.Add(campId, new System.Collections.Generic.List<CheFuData>());
            }
            dictCheFuData[campId].Add(cheFu);
        }
        AutoPath.LoadBaseMapData(2);
    }
    /// <summary>
    /// Expects a [List] section with Count, then sections named "0" to Count-1, each holding nMapId
    /// and Rate. Convert.ToInt32 throws FormatException on non-numeric text. Because the list is
    /// cleared first, a reload replaces the old entries instead of adding to them.
    /// </summary>
    public void LoadNativeMapInfo(byte[] data) {
        IniFile ini = new IniFile(data);
        string countText = ini.GetString("List", "Count", "0");
        int count = System.Convert.ToInt32(countText);
        mNativeMapLst.Clear();
        for (int index = 0; index < count; index++) {
            string mapIdText = ini.GetString(index.ToString(), "nMapId", "0");
            string rateText = ini.GetString(index.ToString(), "Rate", "0");
            int mapId = System.Convert.ToInt32(mapIdText);
            int rate = System.Convert.ToInt32(rateText);
            mNativeMapLst.Add(new NativeMapInfo(){nMapId = mapId, nRate = rate});
        }
        if (mNativeMapLst.Count == 0) {
            UnityEngine.Debug.LogError("mNativeMapLst.Count == 0");
        }
    }
    /// <summary>
    /// Picks a map with probability proportional to its Rate. For example, rates 30 and 70 give a
    /// total of 100; a roll of 0–29 returns the first map and 30–99 the second. Entries with rate 0
    /// are never chosen. An empty list, or one whose rates are all 0, returns 0.
    /// </summary>
    public int GetRandomNaviveMap() {
        int total = 0;
        for (int index = 0; index < mNativeMapLst.Count; index++) {
            total += mNativeMapLst[index].nRate;
        }
        // The int overload of Random.Range excludes total, so the roll always lands inside some
        // entry's cumulative band when total is positive.
        int roll = UnityEngine.Random.Range(0, total);
        total = 0;
        for (int index = 0; index < mNativeMapLst.Count; index++) {
            if (roll < total + mNativeMapLst[index].nRate) {
                return mNativeMapLst[index].nMapId;
            }
            total += mNativeMapLst[index].nRate;
        }
        return 0;
    }
    /// <summary>
    /// Data starts at row 3, and rows with TemplateId 0 are skipped. Dictionary.Add throws on a
    /// repeated TemplateId.
    /// </summary>
    public void LoadMapList(byte[] data) {
        TabFileEx tab = new TabFileEx(data);
        for (int height = tab.GetHeight(), row = 3; row <= height; row++) {
            int templateId = tab.GetInteger(row, "TemplateId", 0);
            if (templateId != 0) {
                MapSettingInfo setting = new MapSettingInfo();
                setting.name = tab.GetString(row, "MapName", "");
                setting.mMapLevel = tab.GetInteger(row, "MapLevel", -1);
                setting.infoFileName = tab.GetString(row, "InfoFile", "");
                setting.resName = tab.GetString(row, "ResName", "");
                setting.mapType = tab.GetString(row, "MapType", "");
                try {
                    // Enum.Parse throws for a type name that is not in MapType, including "". The
                    // catch swallows this and leaves eMapType at its prior value.
                    setting.eMapType = (MapType)System.Enum.Parse(typeof(MapType), setting.mapType);
                } catch {
                }
                // isDungeon is true unless mapType is one of the nine listed names. For example,
                // "city" gives false, while an empty or unlisted type gives true.
                setting.isDungeon = !setting.mapType.Equals("new") && !setting.mapType.Equals("city") && !setting.mapType.Equals("fight") && !setting.mapType.Equals("tongmission") && !setting.mapType.Equals("expmap") && !setting.mapType.Equals("xuanweitaifight") && !setting.mapType.Equals("xuanwutaizhunbei") && !setting.mapType.Equals("homeworldboss") && !setting.mapType.Equals("homeworldboss_glb");
                setting.worldMapBg = tab.GetInteger(row, "WorldMapBg", 0);
                setting.lightPath = tab.GetString(row, "LightPath", null);
                setting.bornX = tab.GetInteger(row, "BornX", 0);
                setting.bornY = tab.GetInteger(row, "BornY", 0);
                setting.offsetX = tab.GetInteger(row, "OffsetX", 0);
                setting.offsetY = tab.GetInteger(row, "OffsetY", 0);
                setting.mapOffset = Utils.VectorParse(tab.GetString(row, "mapOffset", ""));
                setting.mapSizeX = tab.GetFloat(row, "mapPos1", 1f);
                setting.mapSizeY = tab.GetFloat(row, "mapPos2", 1f);
                setting.cameraRotation = tab.GetInteger(row, "CameraRotation", 30);
                setting.miniMapRes = tab.GetString(row, "MiniMapRes", "");
                string bgmText = tab.GetString(row, "BGM", "");
                // The BGM column holds ';'-separated names. An empty column leaves BgmList
                // untouched.
                if (bgmText != "") {
                    setting.BgmList = bgmText.Split(';');
                }
                // Each animation column is decoded by FixedDngAniStr into an id and a count.
                int[] aniInfo = FixedDngAniStr(tab.GetString(row, "enterAni", "0"));
                setting.enterAniId = aniInfo[0];
                setting.enterAniCount = aniInfo[1];
                aniInfo = FixedDngAniStr(tab.GetString(row, "sameMapAni", "0"));
                setting.sameMapAniId = aniInfo[0];
                setting.sameMapAniCount = aniInfo[1];
                aniInfo = FixedDngAniStr(tab.GetString(row, "exitAni", "0"));
                setting.exitAniId = aniInfo[0];
                setting.exitAniCount = aniInfo[1];
                string triggerText = tab.GetString(row, "CSTrigger", string.Empty);
                System.Collections.Generic.List<MapTriggerInfo> triggers = new System.Collections.Generic.List<MapTriggerInfo>();
                // CSTrigger holds '#'-separated entries of the form name_position or
                // name_position_size. The size defaults to Vector3.one. Entries with any other
                // number of '_' parts are dropped.
                if (!string.IsNullOrEmpty(triggerText)) {
                    foreach (string triggerEntry in triggerText.Split('#')) {
                        if (!string.IsNullOrEmpty(triggerEntry)) {
                            string[] parts = triggerEntry.Split('_');
                            if (parts.Length == 2) {
                                string triggerName = parts[0];
                                UnityEngine.Vector3 position = Utils.VectorParse(parts[1]);
                                MapTriggerInfo trigger = new MapTriggerInfo(triggerName, position, UnityEngine.Vector3.one);
                                triggers.Add(trigger);
                            } else if (parts.Length == 3) {
                                string triggerName = parts[0];
                                UnityEngine.Vector3 position = Utils.VectorParse(parts[1]);
                                UnityEngine.Vector3 size = Utils.VectorParse(parts[2]);
                                MapTriggerInfo trigger = new MapTriggerInfo(triggerName, position, size);
                                triggers.Add(trigger);
                            }
                        }
                    }
                }
                setting.mCutScenes = triggers.ToArray();
                string shadowDir = tab.GetString(row, "shadowDir", "(0,-1,1)");
                // The direction is normalized; for example, the default (0,-1,1) becomes roughly
                // (0,-0.707,0.707).
                setting.shadowDirection = UnityEngine.Vector3.Normalize(Utils.VectorParse(shadowDir));
                string taskTypesText = tab.GetString(row, "ShowTaskTypes", string.Empty);
                System.Collections.Generic.List<int> taskTypes = new System.Collections.Generic.List<int>();
                // ShowTaskTypes is a comma list, and parts that are not integers are skipped. An
                // empty column yields an empty array, which IsShowTaskTrace treats as showing
                // nothing.
                if (!string.IsNullOrEmpty(taskTypesText)) {
                    foreach (string taskTypeText in taskTypesText.Split(',')) {
                        int taskType;
                        if (int.TryParse(taskTypeText, out taskType)) {
                            taskTypes.Add(taskType);
                        }
                    }
                    setting.showTaskTypes = taskTypes.ToArray();
                } else {
                    setting.showTaskTypes = new int[0];
                }
                setting.forbidChangePK = tab.GetInteger(row, "ForbidChangePK", 0) > 0;
                string hideLayerText = tab.GetString(row, "HideLayer", "");
                // Split always returns at least one element, even for "", so layerInfo always ends
                // up as a list, possibly empty. Layer names are matched exactly, and unknown ones
                // are ignored.
                string[] hideLayers = hideLayerText.Split('|');
                foreach (string layerName in hideLayers) {
                    if (setting.layerInfo == null) {
                        setting.layerInfo = new System.Collections.Generic.List<int>();
                    }
                    if (dictLayerStringToInt.ContainsKey(layerName)) {
                        setting.layerInfo.Add(dictLayerStringToInt[layerName]);
                    }
                }
                dicMapList.Add(templateId, setting);
            }
        }
    }
    /// <summary>
    /// Decodes text of the form id_count into [id, count]. For example, "12_3" gives [12,3] and
    /// "12" gives [12,-1]. A failed TryParse writes 0, so "x" gives [0,-1] and "5_x" gives [5,0].
    /// </summary>
    public int[] FixedDngAniStr(string str) {
        int[] result = new int[2];
        result[1] = -1;
        string[] parts = str.Split('_');
        if (parts.Length != 0) {
            int.TryParse(parts[0], out result[0]);
            if (parts.Length > 1) {
                int.TryParse(parts[1], out result[1]);
            }
        }
        return result;
    }
    /// <summary>
    /// Returns "" for an unknown map id.
    /// </summary>
    public string GetMapInfoFileName(int mapId) {
        if (dicMapList.ContainsKey(mapId)) {
            return dicMapList[mapId].infoFileName;
        }
        return "";
    }
    /// <summary>
    /// Callers in this class treat a null result as an unknown map.
    /// </summary>
    public MapSettingInfo GetMapSettingInfo(int mapId) {
        return CollectionsExtension.GetValue<int, MapSettingInfo>(dicMapList, mapId);
    }
    /// <summary>
    /// Loads the asset by its full path inside the bundle. If the asset is missing or is not a
    /// TextAsset, nothing is parsed for that map.
    /// </summary>
    private void LoadNpcPos(int mapId, UnityEngine.AssetBundle ab) {
        string assetPath = string.Format(NpcPosAssetPath, GetMapInfoFileName(mapId));
        UnityEngine.TextAsset textAsset = ab.LoadAsset(assetPath) as UnityEngine.TextAsset;
        if (textAsset != null) {
            byte[] content = textAsset.bytes;
            ParseNpcPosition(mapId, content);
        }
    }
    private void LoadNpcPosFromFile(int mapId) {
        // Builds the path relative to the current working directory and replaces the alternate
        // separator with the platform's primary one. A missing file is skipped.
        string filePath = System.IO.Path.Combine(System.Environment.CurrentDirectory, string.Format(NpcPosAssetPath, GetMapInfoFileName(mapId))).Replace(System.IO.Path.AltDirectorySeparatorChar, System.IO.Path.DirectorySeparatorChar);
        if (System.IO.File.Exists(filePath)) {
            byte[] content = System.IO.File.ReadAllBytes(filePath);
            ParseNpcPosition(mapId, content);
        }
    }
    /// <summary>
    /// Creates the map's entry before reading rows, so a map with an empty or all-invalid file
    /// still appears in dicMapNpcPos. Rows with Id 0 or below are skipped. Repeated Ids append, and
    /// parsing the same map twice duplicates its positions.
    /// </summary>
    private void ParseNpcPosition(int mapId, byte[] content) {
        TabFileEx tab = new TabFileEx(content);
        int height = tab.GetHeight();
        if (!dicMapNpcPos.ContainsKey(mapId)) {
            dicMapNpcPos.Add(mapId, new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MapNpcPosInfo>>());
        }
        for (int row = 2; row <= height; row++) {
            int npcId = tab.GetInteger(row, "Id", 0);
            if (npcId > 0) {
                int posX = tab.GetInteger(row, "PosX", 0);
                int posY = tab.GetInteger(row, "PosY", 0);
                byte showType = (byte)tab.GetInteger(row, "ShowType", 0);
                string name = tab.GetString(row, "Name", "");
                string desc = tab.GetString(row, "Desc", "");
                if (!dicMapNpcPos[mapId].ContainsKey(npcId)) {
                    dicMapNpcPos[mapId].Add(npcId, new System.Collections.Generic.List<MapNpcPosInfo>());
                }
                dicMapNpcPos[mapId][npcId].Add(new MapNpcPosInfo(){posX = posX, posY = posY, showType = showType, name = name, desc = desc});
            }
        }
    }
    /// <summary>
    /// Returns the first position in file order, in raw table coordinates. If nothing is found, it
    /// returns the type's default value.
    /// </summary>
    public MapNpcPosInfo GetNpcPos(int mapId, int npcTemplateId) {
        if (dicMapNpcPos.ContainsKey(mapId) && dicMapNpcPos[mapId].ContainsKey(npcTemplateId) && dicMapNpcPos[mapId][npcTemplateId].Count > 0) {
            return dicMapNpcPos[mapId][npcTemplateId][0];
        }
        return default(MapNpcPosInfo);
    }
    /// <summary>
    /// Returns the stored list itself when it is non-empty. Otherwise it returns a new empty list
    /// that is not stored.
    /// </summary>
    public System.Collections.Generic.List<MapNpcPosInfo> GetNpcsPos(int mapId, int npcTemplateId) {
        if (dicMapNpcPos.ContainsKey(mapId) && dicMapNpcPos[mapId].ContainsKey(npcTemplateId) && dicMapNpcPos[mapId][npcTemplateId].Count > 0) {
            return dicMapNpcPos[mapId][npcTemplateId];
        }
        return new System.Collections.Generic.List<MapNpcPosInfo>();
    }
    /// <summary>
    /// Returns one key for every loaded map. A map where the NPC does not appear gets an empty
    /// list, and positions are copied into new lists.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MapNpcPosInfo>> GetNpcPoss(int npcTemplateId) {
        System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MapNpcPosInfo>> result = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MapNpcPosInfo>>();
        foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MapNpcPosInfo>>> mapPair in dicMapNpcPos) {
            System.Collections.Generic.List<MapNpcPosInfo> positions = new System.Collections.Generic.List<MapNpcPosInfo>();
            foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<MapNpcPosInfo>> npcPair in mapPair.Value) {
                if (npcPair.Key == npcTemplateId) {
                    foreach (MapNpcPosInfo position in npcPair.Value) {
                        positions.Add(position);
                    }
                }
            }
            result[mapPair.Key] = positions;
        }
        return result;
    }
    /// <summary>
    /// Converts each stored position with GameUtils.ServerToUnityPosition, with no ×128 scaling,
    /// and measures planar distance from the Unity x/z point given as posX/posY. For example, from
    /// (0,0), converted points (3,4) and (6,8) lie at 5 and 10, so (3,4) is returned. Ties keep the
    /// earlier point because the comparison is strict.
    /// </summary>
    public MapNpcPosInfo GetNearestNpcPos(int mapId, int npcTemplateId, float posX, float posY) {
        if (dicMapNpcPos.ContainsKey(mapId) && dicMapNpcPos[mapId].ContainsKey(npcTemplateId) && dicMapNpcPos[mapId][npcTemplateId].Count > 0) {
            float minDistance = float.PositiveInfinity;
            float nearestX = 0f;
            float nearestY = 0f;
            foreach (MapNpcPosInfo npcPos in dicMapNpcPos[mapId][npcTemplateId]) {
                UnityEngine.Vector3 unityPos = GameUtils.ServerToUnityPosition(mapId, (int)npcPos.posX, (int)npcPos.posY);
                float dx = unityPos.x - posX;
                float dy = unityPos.z - posY;
                float distance = UnityEngine.Mathf.Sqrt(dx * dx + dy * dy);
                if (distance < minDistance) {
                    minDistance = distance;
                    nearestX = unityPos.x;
                    nearestY = unityPos.z;
                }
            }
            // The result carries only the converted Unity coordinates. Its other fields stay at
            // their defaults.
            return new MapNpcPosInfo(){posX = nearestX, posY = nearestY};
        }
        return default(MapNpcPosInfo);
    }
    /// <summary>
    /// Uses the same distance test as GetNearestNpcPos, but keeps every point strictly closer than
    /// minDistance. It returns the stored entries in raw table coordinates, not the converted ones.
    /// </summary>
    public System.Collections.Generic.List<MapNpcPosInfo> GetInRegonNpcPos(int mapId, int npcTemplateId, float posX, float posY, float minDistance) {
        System.Collections.Generic.List<MapNpcPosInfo> result = new System.Collections.Generic.List<MapNpcPosInfo>();
        if (dicMapNpcPos.ContainsKey(mapId) && dicMapNpcPos[mapId].ContainsKey(npcTemplateId)) {
            foreach (MapNpcPosInfo npcPos in dicMapNpcPos[mapId][npcTemplateId]) {
                UnityEngine.Vector3 unityPos = GameUtils.ServerToUnityPosition(mapId, (int)npcPos.posX, (int)npcPos.posY);
                float dx = unityPos.x - posX;
                float dy = unityPos.z - posY;
                float distance = UnityEngine.Mathf.Sqrt(dx * dx + dy * dy);
                if (distance < minDistance) {
                    result.Add(npcPos);
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Returns a fixed fallback text for an unknown map id.
    /// </summary>
    public string GetWorldNameFromID(int mapId) {
        if (dicMapList.ContainsKey(mapId)) {
            return dicMapList[mapId].name;
        }
        return "Unkwon MapName";
    }
    /// <summary>
    /// Returns false for an unknown map.
    /// </summary>
    public bool IsDngMap(int id) {
        MapSettingInfo setting = GetMapSettingInfo(id);
        return setting != null && setting.isDungeon;
    }
    /// <summary>
    /// Returns true only when the map type is exactly "tongmission".
    /// </summary>
    public bool IsFamilyMap(int id) {
        MapSettingInfo setting = GetMapSettingInfo(id);
        return setting != null && setting.mapType.Equals("tongmission");
    }
    /// <summary>
    /// Returns "" when area is empty. For a known area whose list covers the camp index, it returns
    /// that camp's map, or entry 0 when that camp's column was empty; for example, Camp_0="a" and
    /// Camp_3="" make camp 3 return "a". An unknown area or an out-of-range camp returns area
    /// itself.
    /// </summary>
    public string GetCampMap(string area, int camp) {
        if (string.IsNullOrEmpty(area)) {
            return "";
        }
        if (dicCampMaps.ContainsKey(area) && dicCampMaps[area].Count > camp) {
            if (string.IsNullOrEmpty(dicCampMaps[area][camp])) {
                return dicCampMaps[area][0];
            }
            return dicCampMaps[area][camp];
        }
        return area;
    }
    /// <summary>
    /// A mapId of -1 means the current dynamic map. A 0 in showTaskTypes shows every task. For
    /// example, [0] shows all tasks, while [2,5] shows only task types 2 and 5. An unknown map
    /// returns false.
    /// </summary>
    public bool IsShowTaskTrace(int taskId, int mapId = -1) {
        bool show = false;
        int taskType = (int)TaskManager.Instance.GetTaskType(taskId);
        MapSettingInfo setting = null;
        if (mapId == -1) {
            mapId = LevelManager.currentDynMapId;
        }
        setting = GetMapSettingInfo(mapId);
        if (setting != null) {
            for (int index = 0; index < setting.showTaskTypes.Length; index++) {
                if (setting.showTaskTypes[index] == 0) {
                    show = true;
                    break;
                }
                if (taskType == setting.showTaskTypes[index]) {
                    show = true;
                    break;
                }
            }
        }
        return show;
    }
    /// <summary>
    /// Goes from template id to settings, then to map type, then to toolbar. It returns null when
    /// either lookup fails.
    /// </summary>
    public MapToolbar GetMapToolbar(int nMapTemplateId) {
        MapSettingInfo setting = GetMapSettingInfo(nMapTemplateId);
        if (setting == null) {
            return null;
        }
        MapToolbar toolbar = null;
        dicMapToolbar.TryGetValue(setting.mapType, out toolbar);
        return toolbar;
    }
    /// <summary>
    /// Replaces the list with rows 2 to tab.rows. Rows without a List value, which is read as -1,
    /// are skipped.
    /// </summary>
    public void LoadCityInfos(byte[] data) {
        TabFileEx tab = new TabFileEx(data);
        mCityInfosList.Clear();
        for (int row = 2; row < tab.rows + 1; row++) {
            CityData city = new CityData();
            int list = tab.GetInteger(row, "List", -1);
            if (list != -1) {
                city.mList = list;
                city.mMapIconPosition = tab.GetString(row, "MapIconPosition", "");
                city.mMapType = tab.GetString(row, "MapType", "");
                mCityInfosList.Add(city);
            }
        }
    }
    /// <summary>
    /// Delegates the answer to the Lua table function Map.IsMapFlyable.
    /// </summary>
    public bool IsMapFlyable(int nMapId) {
        return LuaScriptMgr.Instance.CallTableFunction<bool>("Map", "IsMapFlyable", new object[]{nMapId});
    }
    /// <summary>
    /// Only the End phase of a level load acts, and it forces the map's default bgm to replay.
    /// </summary>
    private void OnLevelLoad(MSG_LevelLoad msg) {
        if (msg.operaType == MSG_LevelLoad.OperaType.End) {
            PlayCurrSceneBGM(true);
        }
    }
    /// <summary>
    /// After a cutscene, the music is restored without forcing, so curBgm is resumed when it
    /// differs from the playing clip.
    /// </summary>
    private void OnCutSceneEnd(MSG_EndPlayCutScene msg) {
        PlayCurrSceneBGM(false);
    }
    /// <summary>
    /// Creates every collection, so the Load methods can add entries without null checks.
    /// </summary>
    public MapManager() {
        _dicMapStartPos = new System.Collections.Generic.Dictionary<int, UnityEngine.Vector3>();
        dicAllTrans = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, MapTransInfo>>();
        dicCampMaps = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
        dicMapForbitItem = new System.Collections.Generic.Dictionary<string, MapForbitItem>();
        dicMapList = new System.Collections.Generic.Dictionary<int, MapSettingInfo>();
        dicMapNpcPos = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MapNpcPosInfo>>>();
        dicMapToolbar = new System.Collections.Generic.Dictionary<string, MapToolbar>();
        dicRevivePos = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MapRevivePos>>();
        dictCheFuData = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<CheFuData>>();
        dictChuanSongData = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<ChuanSongFuData>>();
        // Layer names and indices that HideLayer text resolves to. A name missing here is silently
        // dropped from layerInfo.
        System.Collections.Generic.Dictionary<string, int> layers = new System.Collections.Generic.Dictionary<string, int>();
        layers.Add("Default", 0);
        layers.Add("TransparentFX", 1);
        layers.Add("Ignore Raycast", 2);
        layers.Add("Water", 4);
        layers.Add("UI", 5);
        layers.Add("Npc", 8);
        layers.Add("NGUI", 9);
        layers.Add("Top", 10);
        layers.Add("MiniMap", 11);
        layers.Add("Transmit", 12);
        layers.Add("UIMesh", 13);
        layers.Add("Player", 14);
        layers.Add("SceneShadow", 15);
        layers.Add("UIGuide", 16);
        layers.Add("Animal", 17);
        layers.Add("DngMapCollision", 20);
        layers.Add("Login", 21);
        layers.Add("SceneFly", 26);
        layers.Add("Scene", 27);
        layers.Add("CutScene", 28);
        layers.Add("PuckUp", 29);
        layers.Add("AcatarShadow", 30);
        dictLayerStringToInt = layers;
        dicTypeMaps = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>>();
        lstChuanSongs = new System.Collections.Generic.List<ChuanSongFuData>();
        mCityInfosList = new System.Collections.Generic.List<CityData>();
        mNativeMapLst = new System.Collections.Generic.List<NativeMapInfo>();
    }
}
