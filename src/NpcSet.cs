/*
 * Tracks every NPC in the current scene by server id and decides, from distance to the local
 * player, which ones show full models, which are optimized, and which get their actor deleted. A
 * single instance subscribes to map, movement and level-load messages when it is built. The owner
 * must call FixedUpdate and LateUpdate every frame. FixedUpdate finishes pending model loads,
 * starts queued ones, rebuilds the nearest-first distance map after the player moves, and every
 * two seconds checks NPCs for stale sync. LateUpdate walks that map every few frames to apply
 * hiding, display quotas and the collection-box tips. Templates are cached here per template,
 * series and level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 该容器维持当前场景中所有NPC对象的状态
/// 职责：
/// 1 维护当前场景中NPC对象的生命周期
/// </summary>
public class NpcSet
{
    /// <summary>
    /// Created during type initialization, so the private constructor runs only once and the
    /// message listeners below are registered only once.
    /// </summary>
    public readonly static NpcSet instance = new NpcSet();
    public static int MaxLoadCountPerFrame = 5;
    /// <summary>
    /// Player movement only arms the delayed distance rebuild, and a finished grid-map load clears
    /// the actor height fix on all NPCs.
    /// </summary>
    private NpcSet()
    {
        Messenger.AddListener("Key_GridMapLoaded", OnGridMapLoaded);
        Messenger.AddListener("Key_PlayerChangePos", OnPlayerPosChange);
        GameMessage<MSG_LevelLoad>.msgHandlers += OnSceneLoaded;
    }

    /// <summary>
    /// Once a level load ends, pooled NPC objects from the previous scene are dropped.
    /// </summary>
    void OnSceneLoaded(MSG_LevelLoad load)
    {
        if (load.operaType == MSG_LevelLoad.OperaType.End)
        {
            CSPool<Npc>.GetInstance().ClearPool((int)PoolMode.POOLMODE_KIND.NPCACTOR);
        }
    }

    /// <summary>
    /// Yields the live dictionary entries lazily, so adding or removing NPCs while a caller is
    /// still enumerating makes the dictionary enumerator throw.
    /// </summary>
    public IEnumerable<KeyValuePair<uint, Npc>> Npcs
    {
        get
        {
            foreach (KeyValuePair<uint, Npc> kp in mDictNpcs)
            {
                yield return kp;
            }
        }
    }

    /// <summary>
    /// Values the player has saved in PlayerPrefs take priority, and the settings data is used only
    /// when no saved value exists.
    /// </summary>
    public void InitMaxDisPlayCount(ModelLoadSettingData data)
    {
        if (PlayerPrefs.HasKey("OnSetRoleNum"))
        {
            maxNpcDisplayCount = PlayerPrefs.GetInt("OnSetRoleNum");
        }
        else
        {
            maxNpcDisplayCount = data.maxNpcCount;
        }

        if (PlayerPrefs.HasKey("OnSetMonsterNum"))
        {
            maxMonsterDisPlayCount = PlayerPrefs.GetInt("OnSetMonsterNum");
        }
        else
        {
            maxMonsterDisPlayCount = data.maxMonsterCount;
           
        }
    }

    // 模型加载间隔
    private int mCurHideFrameInterval = 0;//记录当前是多少帧
    /// <summary>
    /// Works as a countdown in fixed ticks: -1 means idle, a positive value counts down, and 0
    /// triggers a rebuild of the distance map. It starts at 0, so the first FixedUpdate builds the
    /// map.
    /// </summary>
    private int mCurUpdateDistanceTime = 0;// 玩家移动时，后继更新处理NPC显示优化距离的时间
    private int mCurDisplayMonsterCount = 0;// 玩家移动时，离自己比较近的怪物计数
    private int mDisplayPlayerCount = 0;
    /// <summary>
    /// Counts how many NPCs have been optimized in the current LateUpdate pass. Once it passes
    /// maxOptimizeActorCount, any further optimized NPC also loses its actor.
    /// </summary>
    private int mActorCount = 0;//当前场景中真实存在的NPC，不计算被优化的normal,guard,不会存在pet因为隐藏了
    private Camera mPlayerCam = null;
    private bool _hideState = false;
    public float startTime = 2.0f;//校正检测时间
    public int maxNpcDisplayCount = 5;//默认 5
    public int maxMonsterDisPlayCount = 5;//默认，可设置 
    private int maxOptimizeActorCount = 10; // 最多同时显示的角色数量
    /// <summary>
    /// Bit mask built from layer indices, with one bit for each of the scene, scene-shadow and
    /// default layers.
    /// </summary>
    public int mLayerMask = (1 << Layers.Scene) | (1 << Layers.SceneShadow) | (1 << Layers.Default);//碰撞检测mask值
    /// <summary>
    /// NPC数据
    /// </summary>        
    public float mMaxNpcDisplayDistance = 24;//根据距离显示最大怪物的值
    /// <summary>
    /// A collection NPC must be within this many units of the player to become the box-tip
    /// candidate.
    /// </summary>
    private float mMaxCheckDialogNpcDistance = 3f;//检查NPC模型距离上限
    /// <summary>
    /// LateUpdate runs its visibility pass once every this many frames.
    /// </summary>
    private int mHideFrameInterval = 5;
    /// <summary>
    /// Number of fixed ticks between a player move and the distance-map rebuild.
    /// </summary>
    private int mUpdateDistanceInterval = 20;
    // 玩家周围NPC距离列表；距离Key==NPC id
    private readonly SortedDictionary<ulong, uint> mDictNpcDistance = new SortedDictionary<ulong, uint>();
    // 玩家周围NPC id到距离Key的索引
    private readonly Dictionary<uint, ulong> mID2DistanceKey = new Dictionary<uint, ulong>();
    /// <summary>
    /// Owns every live NPC by server id. Entries are removed by Remove, RemoveAll, and by
    /// FixedUpdate when a removed NPC finishes loading.
    /// </summary>
    private readonly Dictionary<uint, Npc> mDictNpcs = new Dictionary<uint, Npc>();
    // 请求NPC数据列表
    private readonly Dictionary<uint, float> mDictRequestNpc = new Dictionary<uint, float>();
    // NPC模板对应静态资源
    private readonly Dictionary<NpcMapTemplateKey, NpcTemplate> mDictTemplate
        = new Dictionary<NpcMapTemplateKey, NpcTemplate>(new NpcMapTemplateKey.Comparaer());
    // 特殊NPC模板对应静态资源
    private readonly Dictionary<NpcMapTemplateKey, Dictionary<string, NpcTemplate>> mDictSpTemplate
        = new Dictionary<NpcMapTemplateKey, Dictionary<string, NpcTemplate>>(new NpcMapTemplateKey.Comparaer());
    // 资源加载队列
    private readonly Queue<Npc> mNpcModelLoadQueue = new Queue<Npc>();
    /// <summary>
    /// NPCs whose model load has started and not yet finished. Remove leaves these for FixedUpdate
    /// to return to the pool.
    /// </summary>
    private readonly List<Npc> mCurLoad = new List<Npc>();
    /// <summary>
    /// Cache key for templates, with fields narrowed to ushort and byte. GetNpcTemplate
    /// range-checks values before narrowing them.
    /// </summary>
    private struct NpcMapTemplateKey
    {
        public ushort wTemplateId;
        public byte bySeries;
        public ushort wLevel;
        /// <summary>
        /// Compares all three fields and combines their hashes with XOR, so the struct is never
        /// boxed or compared by reflection.
        /// </summary>
        public class Comparaer : IEqualityComparer<NpcMapTemplateKey>
        {
            public bool Equals(NpcMapTemplateKey x, NpcMapTemplateKey y)
            {
                return x.wTemplateId == y.wTemplateId && x.bySeries == y.bySeries && x.wLevel == y.wLevel;
            }

            public int GetHashCode(NpcMapTemplateKey obj)
            {
                return obj.wTemplateId.GetHashCode() ^ obj.bySeries.GetHashCode() ^ obj.wLevel.GetHashCode();
            }
        }
    }

    /// <summary>
    /// Orders NPCs by distance to the local player, treating distances within one unit as equal and
    /// then breaking the tie by id.
    /// </summary>
    public class NpcDistanceComparer : IComparer<Npc>
    {
        public int Compare(Npc x, Npc y)
        {
            Vector3 mainPlayerPosition = Player.me.GetNpc().GetPosition();
            Vector3 pos1 = x.GetPosition();
            Vector3 pos2 = y.GetPosition();
            float dis1;
            float dis2;
            dis1 = (pos1 - mainPlayerPosition).magnitude;
            dis2 = (pos2 - mainPlayerPosition).magnitude;
            if (dis1 - dis2 > 1.0f)
            {
                return 1;
            }
            if (dis1 - dis2 < -1.0f)
            {
                return -1;
            }
            return x.id.CompareTo(y.id);
        }
    }

    private NpcDistanceComparer npcDistanceComparer = new NpcDistanceComparer();
    /// <summary>
    /// Each step relies on the one before it: finished loads are collected first, then queued loads
    /// start, then the distance map may be rebuilt, then sync is checked.
    /// </summary>
    public void FixedUpdate()
    {
        if (mCurLoad.Count > 0)
        {
            // Walks backwards so that RemoveAt does not shift entries that have not been visited
            // yet.
            for (int i = mCurLoad.Count - 1; i >= 0; --i)
            {
                Npc npc = mCurLoad[i];
                // The NPC was deinitialized while its model was loading. Once the mesh exists, or
                // if there is no actor at all, it goes back to the pool here. Until then it stays
                // in the list.
                if (!npc.IsInit)
                {
                    if(npc.GetActor())
                    {
                        if(npc.GetActor().GetAvatarMesh())
                        {
                            npc.Deinit();
                            CSPool<Npc>.GetInstance().Despawn(npc);
                            // The id may already belong to a newer NPC added after the removal, so
                            // the entry is deleted only if it is still this same object.
                            if (mDictNpcs.GetValue(npc.id) == npc)
                            {
                                mDictNpcs.Remove(npc.id);
                            }
                            mCurLoad.RemoveAt(i);
                        }
                    }
                    else
                    {
                        // There is no actor to wait for, so the object goes straight back to the
                        // pool.
                        CSPool<Npc>.GetInstance().Despawn(npc);
                        mCurLoad.RemoveAt(i);
                    }
                }
                else
                {
                    // The load counts as done once the actor has an avatar mesh. An NPC that died
                    // during the load is killed on its actor now.
                    if(npc.GetActor() && npc.GetActor().GetAvatarMesh())
                    {
                        //在服务器中hp的更新比模型加载快，非充值问题，这里做下校正
                        if (npc.IsDead())
                        {
                            npc.GetActor().Kill();
                        }
                        
                        mCurLoad.RemoveAt(i);
                    }
                }
            }
        }

        // Drains the whole queue in one tick. Entries that were deinitialized after being queued
        // are dropped without loading.
        while(mNpcModelLoadQueue.Count > 0)
        {
            {
                Npc npc = mNpcModelLoadQueue.Dequeue();
                // Only initialized NPCs start a model load, and from here they are tracked in
                // mCurLoad until the mesh appears.
                if(npc.IsInit)
                {
                    mCurLoad.Add(npc);
                    npc.LoadModel();
                }
            }
        }

        bool hasNpcUpdate = false;
        // Example: a move sets the countdown to 20, it reaches 0 twenty ticks later, the map is
        // rebuilt, and the countdown goes back to idle at -1.
        if (mCurUpdateDistanceTime > 0)
        {
            --mCurUpdateDistanceTime;
        }
        // Both distance indexes are cleared together, so they are always rebuilt as a pair from
        // the NPCs below.
        if (mCurUpdateDistanceTime == 0)
        {
            mCurUpdateDistanceTime = -1;
            mDictNpcDistance.Clear();
            mID2DistanceKey.Clear();
            hasNpcUpdate = true;
        }
        // Every NPC ticks each fixed step. Distances are recomputed only on a rebuild tick.
        foreach (KeyValuePair<uint, Npc> kp in mDictNpcs)
        {
            kp.Value.FixedUpdate();

            if (hasNpcUpdate)
            {
                UpdateNpcDistance(kp.Key, kp.Value.GetPosition());
            }
        }

        // The stale-sync check is paused during a reconnect and runs once the two-second countdown
        // of fixed time reaches zero.
        if (!GameClient.Instance.bReconnect)
        {
            startTime -= Time.fixedDeltaTime;
            if (startTime <= 0.0f)
            {
                CheckBalance();
                startTime = 2.0f;
            }
        }
    }

    /// <summary>
    /// Needs the main camera, the title manager and the local player's actor. If any is missing the
    /// pass is skipped and the frame countdown does not advance.
    /// </summary>
    public void LateUpdate()
    {
        if (mPlayerCam == null)
            mPlayerCam = Camera.main;

        if (ActorTitleShowMgr.Instance == null || 
            mPlayerCam == null ||
            GameClient.Instance.mainPlayerNpc == null ||
            GameClient.Instance.mainPlayerNpc.GetActor() == null)
            return;

        // Example: with an interval of 5, the body runs on every fifth LateUpdate.
        if (--mCurHideFrameInterval <= 0)
        {
            mCurHideFrameInterval = mHideFrameInterval;
            float fMinDistance = mMaxCheckDialogNpcDistance;
            Npc minDistanceNpc = null;
            // Quotas restart each pass. Because the map below is walked nearest first, the closest
            // monsters and players get the display slots.
            mCurDisplayMonsterCount = mDisplayPlayerCount = mActorCount = 0;           
            // Values are NPC ids, ordered by squared ground distance. The main player is never in
            // this map.
            foreach (KeyValuePair<ulong, uint> kp in mDictNpcDistance)
            {
                //kp.Value npcid
                Npc npc = GetNpc(kp.Value);
                if (npc != null)
                {
                    //获取actor的位置
                    Vector3 vecNpcActorPos = npc.GetPosition();
                                        
                    // NPCs whose position height is exactly zero are skipped for this pass.
                    if (vecNpcActorPos.y != 0)
                    {
                        //与mainplayer的距离
                        float distance = (vecNpcActorPos - GameClient.Instance.mainPlayerNpc.GetActor().transform.position).magnitude;

                        // The threshold shrinks as closer collection NPCs are found, so the
                        // nearest one within three units is kept.
                        if (distance <= fMinDistance)
                        {
                            if(NpcHelper.IsCollectionNpc(npc))
                            {
                                fMinDistance = distance;
                                minDistanceNpc = npc;
                            }
                            
                        }

                        //把世界坐标转换成屏幕坐标
                        Vector3 vectTarGetPos = mPlayerCam.WorldToScreenPoint(vecNpcActorPos);
                        // A negative screen z means the NPC is behind the camera.
                        if (vectTarGetPos.z < 0f)
                        {
                            HideModel(npc, true, true);
                        }
                        // Uses one unit of hysteresis. Between mMaxDistance - 1 and mMaxDistance
                        // nothing changes, so an NPC at the edge does not flicker.
                        if (distance >= ActorTitleShowMgr.Instance.mMaxDistance)
                        {
                            HideModel(npc, true, true);
                        }
                        else if (distance < ActorTitleShowMgr.Instance.mMaxDistance - 1f)
                        {
                            HideModel(npc, false, true);
                        }
                        // Monsters and players or pets are limited by the display quotas. Every
                        // other kind is handled only by distance, with the same one-unit
                        // hysteresis.
                        if (IsMonsterKindNpc(npc) || IsPlayerKindNpc(npc))
                        {
                            //只优化monster和player actor
                            OptimizeNpcModelByDistance(npc);
                        }
                        else
                        {
                            // Far non-quota NPCs are optimized but keep or load their actor,
                            // because deleteActor is false.
                            if (distance >= mMaxNpcDisplayDistance)
                            {
                                OptimizeNpc(npc, false);
                            }
                            else if (distance < mMaxNpcDisplayDistance - 1f)
                            {
                                UnOptimizeNpc(npc);
                            }
                        }

                        
                        
                    }
                       
                }
            }

            // A collection NPC close enough becomes the target and shows an active tip, but only
            // when auto-fight is off and the NPC is a collection or has an exclusive dialog for
            // the task. Otherwise the tip is shown inactive.
            if (minDistanceNpc != null)
            {
                // The early return skips the inactive-tip call below.
                if (!AutoFight.instance.autoFight)
                {
                    if (minDistanceNpc.templateData.bIsCollection
                        || TaskManager.Instance.CheckExclusiveDialogOnNpc(minDistanceNpc.tempID))
                    {
                        //通过这个target信息来判断是否找下一个NPC
                        Player.me.target = minDistanceNpc;
                        ActorTitleShowMgr.Instance.ShowCollectionBoxTips(minDistanceNpc, true);
                        return;
                    }
                }
                ActorTitleShowMgr.Instance.ShowCollectionBoxTips(minDistanceNpc, false);
            }
            else
            {
                // No collection NPC is within range, so any open box tip is closed.
                MonSingleton<UIBoxTips>.instance.CloseBoxTips();
            }
        }
    }

    /// <summary>
    /// The entry is written under a key built from the given position, but the NPC's old key is not
    /// removed from the sorted map. Callers that update an NPC that already has a key should clear
    /// the map first, as the FixedUpdate rebuild does.
    /// </summary>
    public void UpdateNpcDistance(uint dwNpcId, Vector3 pos)
    {
        Npc mainNpc = Player.me.GetNpc();//获取MainNpc
        if (mainNpc == null || mainNpc.id == dwNpcId)
        {
            return;
        }
        Vector3 mainPlayerPosition = mainNpc.GetPosition();//玩家位置
        // Squared distance on the XZ plane only, ignoring height, truncated to uint. Example: dx 3
        // and dz 4 give 25.
        uint distance = (uint)((pos.x - mainPlayerPosition.x) * (pos.x - mainPlayerPosition.x) + (pos.z - mainPlayerPosition.z) * (pos.z - mainPlayerPosition.z));
        // Packs squared ground distance into the high 32 bits and the id into the low 32, so the
        // sorted map iterates nearest first and equal distances stay distinct.
        // Example: distance 9, id 7 gives key 38654705671.
        ulong key = ((ulong)distance << 32) | dwNpcId;
        mDictNpcDistance[key] = dwNpcId;
        mID2DistanceKey[dwNpcId] = key;
    }

    /// <summary>
    /// 通过服务端id获取Npc
    /// </summary>
    public Npc GetNpc(uint id)
    {
        return mDictNpcs.GetValue(id);
    }

    /// <summary>
    /// 获取Pet
    /// </summary>
    public Npc GetPetNpc()
    {
        foreach (KeyValuePair<uint, Npc> kp in mDictNpcs)
        {
            if (kp.Value.kind == NpcKind.Pet && kp.Value.ownerId == Player.me.nId)
            {
                return kp.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取玩家数量
    /// </summary>
    public int GetPlayerCount()
    {
        int nCount = 0;

        foreach (KeyValuePair<uint, Npc> kp in mDictNpcs)
        {
            if (kp.Value.kind == NpcKind.Player)
            {
                nCount++;
            }
        }
        return nCount;
    }

    public void OptimizePetModelByDistance()
    {
    }

    /// <summary>
    /// 向场景中添加制定的NPC
    /// </summary>
    public Npc Add(uint id, int factionID, NpcKind kind, SERIES_TYPE eSeries, int nTemplateId, int nLevel, int mapId, Vector3 pos)
    {
        // The object comes from the pool and is initialized before its template data is loaded. If
        // the load fails, null is returned and nothing is registered.
        Npc npc = CSPool<Npc>.GetInstance().Spawn();
        npc.Init(id, nTemplateId, factionID, kind);
        if (!npc.Load(nTemplateId, nLevel, eSeries))
        {
            return null;
        }
        //设置mapId
        npc.mapId = mapId;
        // A zero vector means no position was given, and the NPC keeps whatever position Load left
        // it with.
        if (pos != Vector3.zero)
        {
            npc.SetPosition(pos);
        }
        mDictNpcs[id] = npc;

        // Normal NPCs get no title.
        if (kind != NpcKind.Normal && ActorTitleShowMgr.Instance != null)
        {
            ActorTitleShowMgr.Instance.AddActorTitle(npc, kind);
        }
        // The NPC is indexed by the position passed in and announced through MSG_NpcCreated. This
        // happens before any model is loaded, since loading is left to the LateUpdate quota pass.
        UpdateNpcDistance(id, pos);
        NotifyNpc(true, npc);
        return npc;
    }

    /// <summary>
    /// 向场景中删除NPC
    /// </summary>
    public void Remove(uint id)
    {
        // Unknown ids are ignored.
        Npc npc = mDictNpcs.GetValue(id);
        if (npc != null)
        {
            npc.Deinit();
            NotifyNpc(false, npc);
            // While the model is still loading, the object stays in mCurLoad, and FixedUpdate
            // returns it to the pool once the load settles.
            if (!mCurLoad.Contains(npc))
            {
                CSPool<Npc>.GetInstance().Despawn(npc);
            }

            /* 删除NPC对象 */
            mDictNpcs.Remove(id);

            // The id-to-key index allows the distance entry to be removed without searching the
            // sorted map.
            ulong distanceKey = 0;
            if (mID2DistanceKey.TryGetValue(id, out distanceKey))
            {
                mID2DistanceKey.Remove(id);
                mDictNpcDistance.Remove(distanceKey);
            }
        }
    }

    /// <summary>
    /// With removeMainPlayer set to false, the local player's NPC survives. It is not deinitialized
    /// and is put back into the emptied dictionary, though not into the distance map.
    /// </summary>
    public void RemoveAll(bool removeMainPlayer = true)
    {
        foreach (KeyValuePair<uint, Npc> kp in mDictNpcs)
        {
            Npc npc = kp.Value;
            // Every other NPC is deinitialized and announced as removed before the pool and all
            // indexes are cleared.
            if (!npc.IsMainPlayer() || removeMainPlayer)
            {
                npc.Deinit();
                NotifyNpc(false, npc);
            }
        }
        CSPool<Npc>.GetInstance().ClearPool((int)PoolMode.POOLMODE_KIND.NPCACTOR);
        mDictNpcs.Clear();
        mDictNpcDistance.Clear();
        mID2DistanceKey.Clear();
        if (!removeMainPlayer)
        {
            var mainNpc = Player.me.GetNpc();
            if (mainNpc != null)
            {
                mDictNpcs[mainNpc.id] = mainNpc;
            }
        }
        else
        {
            // The local player's NPC and its view actor are both cleared.
            Player.me.SetNpc(null);
            if (PlayerView.GetLocal() != null)
                PlayerView.GetLocal().SetActor(null);
        }
    }

    /// <summary>
    /// NPC移动同步信息反馈
    /// </summary>
    public void OnSyncNpcMini(uint id, float mapX, float mapZ, byte doing)
    {
        //先判断场景中是否存在这个对象 存在则同步 不存在发协议过去 等回复
        Npc npc = GetNpc(id);
        // An unknown id leads to a request for its full data. Known NPCs are not changed here.
        if (npc == null)
        {
            ProtocolFuns.RequestNpcData(id);
        } 
    }

    /// <summary>
    /// 是否NPC已经发送了请求
    /// </summary>
    public bool IsNpcRequestExist(uint npcId)
    {
        // A request counts as pending for five seconds. Example: inserted at 10.0 and checked at
        // 15.5, it is removed and false is returned, so the caller may request again.
        if (mDictRequestNpc.ContainsKey(npcId))
        {
            if (Time.time - mDictRequestNpc[npcId] > 5.0f)
            {
                mDictRequestNpc.Remove(npcId);
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 向队列中添加请求
    /// </summary>
    public void InsertNpcRequest(uint npcId)
    {
        // Inserting again for the same id restarts the five-second window.
        mDictRequestNpc[npcId] = Time.time;
    }

    /// <summary>
    /// 向队列中删除请求
    /// </summary>
    public void RemoveNpcRequest(uint npcId)
    {
        mDictRequestNpc.Remove(npcId);
    }


    /// <summary>
    /// 获取或生成制定的NPC模板类
    /// </summary>
    public NpcTemplate GetNpcTemplate(int nTemplateId, SERIES_TYPE eSeries = SERIES_TYPE.series_none, int nLevel = 0)
    {
        // These bounds keep each value inside the ushort and byte fields of the cache key.
        if (nTemplateId < 0 || nTemplateId >= 65535) return null;
        if (eSeries < SERIES_TYPE.series_none || eSeries >= SERIES_TYPE.series_num) return null;
        if (nLevel < 0 || nLevel > 65535) return null;

        if (!NpcSetting.IsContainTemplateId(nTemplateId))
        {
            return null;
        }

        // Example: template 100, series S and level 30 give key (100, S, 30). On a miss, base
        // (100, S, 0) is loaded if absent, cloned, given level 30, initialized and cached.
        NpcMapTemplateKey key = new NpcMapTemplateKey { wTemplateId = (ushort)nTemplateId, bySeries = (byte)eSeries, wLevel = (ushort)nLevel };

        if (mDictTemplate.ContainsKey(key))
        {
            return mDictTemplate[key];
        }

        {
            // The level-zero base for each template and series is loaded from NpcSetting only
            // once. Every levelled template is cloned from it.
            NpcTemplate levelZeroTemplate = null;
            NpcMapTemplateKey levelzeroTempKey = key;
            levelzeroTempKey.wLevel = 0;

            if (!mDictTemplate.ContainsKey(levelzeroTempKey))
            {
                levelZeroTemplate = NpcSetting.LoadNpcTemplateData(nTemplateId);
                levelZeroTemplate.eSeries = eSeries;
                mDictTemplate.Add(levelzeroTempKey, levelZeroTemplate);
            }

            levelZeroTemplate = mDictTemplate[levelzeroTempKey];
            // Level 0 returns the shared base itself, not a copy.
            if (nLevel == 0)
            {
                return levelZeroTemplate;
            }

            NpcTemplate levelTemplate;
            // The clone keeps the cached base unchanged. If level initialization fails, null is
            // returned and nothing is cached for that level.
            levelTemplate = (NpcTemplate)levelZeroTemplate.Clone();
            levelTemplate.nLevel = nLevel;
            if (!levelTemplate.InitNpcLevelData())
            {
                return null;
            }

            mDictTemplate[key] = levelTemplate;
            return levelTemplate;
        }
    }

    /// <summary>
    /// 获取或生成特殊NPC模板类
    /// </summary>
    public NpcTemplate GetSpTemplate(int nTemplateId, SERIES_TYPE eSeries, int nLevel, string szAIParam, string szSkillParam, string szPropParam)
    {
        if (nTemplateId < 0 || nTemplateId >= 65535) return null;
        if (eSeries < SERIES_TYPE.series_none || eSeries >= SERIES_TYPE.series_num) return null;

        // The three parameter strings are joined into the inner cache key, so a template with no
        // parameters at all returns null.
        string szMergedParam = szAIParam;
        szMergedParam += szSkillParam;
        szMergedParam += szPropParam;

        if (string.IsNullOrEmpty(szMergedParam))
        {
            return null;
        }

        NpcMapTemplateKey key = new NpcMapTemplateKey { wTemplateId = (ushort)nTemplateId, bySeries = (byte)eSeries, wLevel = (ushort)nLevel };

        // The inner dictionary is created on first use of an outer key, before the lookup can
        // miss.
        if (mDictSpTemplate.ContainsKey(key))
        {
            if (mDictSpTemplate[key].ContainsKey(szMergedParam))
            {
                return mDictSpTemplate[key][szMergedParam];
            }
        }
        else
        {
            mDictSpTemplate[key] = new Dictionary<string, NpcTemplate>();
        }

        {
            NpcTemplate plainTemplate;
            // Special templates are built on top of the ordinary cached template for the same id,
            // series and level.
            plainTemplate = GetNpcTemplate(nTemplateId, eSeries, nLevel);
            // At level 0 the plain template is returned without the special parameters and without
            // being cached here.
            if (nLevel == 0)
            {
                return plainTemplate;
            }

            if (plainTemplate == null)
            {
                return null;
            }

            NpcTemplate levelTemplate;
            // The clone carries the special parameters, so the shared plain template is never
            // changed.
            levelTemplate = (NpcTemplate)plainTemplate.Clone();

            levelTemplate.nLevel = nLevel;
            levelTemplate.eSeries = eSeries;
            levelTemplate.szAiParam = szAIParam;
            levelTemplate.szSkillParam = szSkillParam;
            levelTemplate.szPropParam = szPropParam;

            if (!levelTemplate.InitNpcLevelData())
            {
                return null;
            }

            // Only clones that initialized successfully are cached.
            mDictSpTemplate[key][szMergedParam] = levelTemplate;
            return levelTemplate;
        }
    }

    /// <summary>
    /// Returns the first match in dictionary enumeration order, or null if there is none.
    /// </summary>
    public Npc GetNpcByTemplateId(int nTemplateId)
    {
        foreach (KeyValuePair<uint, Npc> kp in mDictNpcs)
        {
            var npc = kp.Value;
            if (npc.tempID == nTemplateId)
            {
                return npc;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取指定位置指定半径内指定个数的指定种类的NPC列表
    /// </summary>
    public List<Npc> GetNearNpcs(Vector3 vecCenter, float radius, int numNpc = 1, NpcKind eKind = NpcKind.Normal)
    {
        List<Npc> ret_list = new List<Npc>();
        // Compares squared distances on the XZ plane using the NPC's MpsX and MpsZ fields, so no
        // square root is needed.
        float radiusSqr = radius * radius;

        foreach (var npc_pair in mDictNpcs)
        {
            if (npc_pair.Value == null)
            {
                continue;
            }

            Npc npc = npc_pair.Value;

            // Only NPCs of the requested kind that are not dying are counted.
            if (npc.kind != eKind || npc.doing == NPC_DOING.do_death)
            {
                continue;
            }

            float deltaX = npc.MpsX - vecCenter.x;
            float deltaZ = npc.MpsZ - vecCenter.z;
            float sqrDist = deltaX * deltaX + deltaZ * deltaZ;
            if (sqrDist > radiusSqr)
            {
                continue;
            }

            ret_list.Add(npc);

            // Stops at numNpc matches in dictionary order. The result is therefore not sorted by
            // distance and may not be the nearest ones.
            if (ret_list.Count >= numNpc)
            {
                break;
            }
        }

        return ret_list;
    }
    /// <summary>
    /// 检查所有NPC,保证Npc都根据时间保持和服务器一致
    /// </summary>
    protected void CheckBalance()
    {
        //检查所有NPC的同步是否正常，不正常强制刷新
        List<uint> src = new List<uint>(mDictNpcs.Keys);
        // The keys are copied before the loop because Remove below changes mDictNpcs.
        for (int i = 0; i < src.Count; i++)
        {
            UInt32 key = src[i];
            Vector3 MainPlayerPos = Player.me.GetNpc().GetPosition();
            // The range test is done per axis, which makes it a square box around the player
            // rather than a circle. NPCs outside it are forced to resync their position.
            if (Math.Abs(MainPlayerPos.x - mDictNpcs[key].GetPosition().x) > GameDefine.CORRECT_SYNC_RANGE || Math.Abs(MainPlayerPos.z - mDictNpcs[key].GetPosition().z) > GameDefine.CORRECT_SYNC_RANGE)
            {
                mDictNpcs[key].ForceSyncPos(true);
            }
            // Example: with 50 NPCs the limit is the larger of ServerToUnityTime(100) and
            // MAX_SYNC_TIMES_NPC. Silent NPCs other than the main player are removed, and the
            // count shrinks as they go.
            if (Time.time - mDictNpcs[key].syncSignal > Mathf.Max(GameUtils.ServerToUnityTime(mDictNpcs.Count * 2), GameDefine.MAX_SYNC_TIMES_NPC) && !mDictNpcs[key].IsMainPlayer())
            {
                Remove(key);
            }
        }
        src = null;
    }
    /// <summary>
    /// Pets are routed to HidePet, which decides their visibility from relation and settings.
    /// </summary>
    void HideModel(Npc _npc, bool hide, bool immediate = false)
    {
        if (_npc.kind != NpcKind.Pet)
        {
            _npc.HideModel(hide,immediate);
        }
        else
        {
            HidePet(_npc, immediate);
        }
    }
    /// <summary>
    /// Enemy pets and the player's own pet are always shown. Friendly pets owned by others are
    /// hidden when mHideFriendPet is set.
    /// </summary>
    void HidePet(Npc _npc, bool immediate = false)
    {
        if (_npc.kind == NpcKind.Pet)
        {            
            bool isEnemy = NpcRelation.IsEnemy(Player.me.GetNpc(), _npc);
            bool isMyPet = _npc.ownerId == Player.me.nId;
            if (!isEnemy && ActorTitleShowMgr.Instance.mHideFriendPet && !isMyPet) //如果是人宠或者是跟随自己宠物，默认显示
            {
                _npc.HideModel(true, immediate);
            }
            else
            {
                _npc.HideModel(false, immediate);
            }
        }
    }

    /// <summary>
    /// The countdown is only armed while idle, so repeated moves during a countdown do not delay
    /// the rebuild.
    /// </summary>
    void OnPlayerPosChange()
    {
        if (mCurUpdateDistanceTime < 0)
        {
            mCurUpdateDistanceTime = mUpdateDistanceInterval;
        }
    }

    /// <summary>
    /// The main player is always shown. Monsters and players or pets each have their own quota,
    /// filled in nearest-first order by LateUpdate.
    /// </summary>
    void OptimizeNpcModelByDistance(Npc npc)
    {
        bool deleteActor = false;

        // Example: with a limit of 10, once 11 NPCs have been optimized in this pass, each further
        // optimized NPC has its actor deleted.
        if (mActorCount > maxOptimizeActorCount)
        {
            deleteActor = true;
        }

        if (npc.IsMainPlayer())
        {
            UnOptimizeNpc(npc);
        }
        else if (IsMonsterKindNpc(npc))
        {
            // Monsters inside the quota are shown in full. Past the quota they are optimized and
            // counted toward the actor limit.
            if (mCurDisplayMonsterCount < maxMonsterDisPlayCount)
            {
                UnOptimizeNpc(npc);
                ++mCurDisplayMonsterCount;
            }
            else
            {
                OptimizeNpc(npc, deleteActor);
                ++mActorCount;
            }
        }
        else if (IsPlayerKindNpc(npc))
        {
            if (mDisplayPlayerCount < maxNpcDisplayCount)
            {
                // When pet display is turned off, other players' pets are optimized, while the
                // player's own pet still takes a display slot.
                if (npc.kind == NpcKind.Pet
                    && IndividualSetData.Instance.m_displayPetState == 0
                    && npc.ownerId != Player.me.nId) // 当宠物不显示的时候,自己的宠物一直显示
                {
                    OptimizeNpc(npc, deleteActor);
                    ++mActorCount;
                }
                else
                {
                    UnOptimizeNpc(npc);
                    ++mDisplayPlayerCount;
                }
            }
            else
            {
                OptimizeNpc(npc, deleteActor);
                ++mActorCount;
            }
        }
    }
     
    /// <summary>
    /// Either deletes the actor or queues a missing one for loading, depending on deleteActor, and
    /// then switches the NPC to optimized if it is not already.
    /// </summary>
    void OptimizeNpc(Npc npc, bool deleteActor)
    {
        if (npc.GetActor() != null && deleteActor != false)
        {
            npc.DeleteActor();
        }
        else if (npc.GetActor() == null && !deleteActor)
        {
            mNpcModelLoadQueue.Enqueue(npc);
        }

        // Already optimized NPCs are left alone, so Optimize runs only on the change of state.
        if (npc.IsOptimize())
        {
            return;
        }

        npc.Optimize();
    }

    /// <summary>
    /// A missing actor is queued for loading, and UnOptimize runs only if the NPC is currently
    /// optimized.
    /// </summary>
    void UnOptimizeNpc(Npc npc)
    {
        if (npc.GetActor() == null)
        {
            mNpcModelLoadQueue.Enqueue(npc); // 进入加载队列
        }

        if (!npc.IsOptimize())
        {
            return;
        }

        npc.UnOptimize();
    }

    /// <summary>
    /// Normal and Guard kinds count as monsters for the display quota.
    /// </summary>
    bool IsMonsterKindNpc(Npc npc)
    {
        if (npc.kind == NpcKind.Normal)
        {
            return true;
        }
        if (npc.kind == NpcKind.Guard)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Player and Pet kinds share the player display quota.
    /// </summary>
    bool IsPlayerKindNpc(Npc npc)
    {
        if (npc.kind == NpcKind.Player)
        {
            return true;
        }
        if (npc.kind == NpcKind.Pet)
        {
            return true;
        }
        return false;
    }
       
        //地图加载后将actor的heightfix变为false
    void OnGridMapLoaded()
    {
        // Every NPC in the scene, including the main player, has its actor height fix turned off.
        foreach (KeyValuePair<uint, Npc> kp in mDictNpcs)
        {
            Npc npc = kp.Value;
            npc.SetActorHeightFix(false);
        }
    }
    /// <summary>
    /// Broadcasts a creation or removal for this NPC to any MSG_NpcCreated handlers.
    /// </summary>
    private void NotifyNpc(bool created, Npc npc)
    {
        GameMessage<MSG_NpcCreated>.Call(new MSG_NpcCreated { created = created, npc = npc });
    }
}
