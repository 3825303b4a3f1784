/*
 * Moves the player to a map position by planning routes over map transitions, camp teleport points
 * and CheFu NPCs, then walking or asking the server to teleport, one leg at a time. GotoPos goes
 * through RideBeforeStartPath, which may mount and defer the start, to _GotoPos, which stores
 * gotoPos and calls GoNextStep; GoNextStep replans from the player's current position and starts
 * only the first leg. Map-change and base-info-reset messages drive later legs, and OnStop decides
 * whether a finished walk reached gotoPos or only an intermediate point. All state is static and
 * shared between these calls.
 */
using UnityEngine;
using System.Collections.Generic;
using Networking;
using System;
using System.Linq;


public class AutoPath
{
    /// <summary>
    /// One cheapest known way to arrive through a map transition: the transition taken, the total
    /// int cost from the search start, and the entry it was reached from; CalcMapPath follows
    /// lastTransInfo back until it meets an entry whose fromPos is null.
    /// </summary>
    public class TransInfo
    {
        public MapTransInfo mapTransInfo;
        public int distance;
        public TransInfo lastTransInfo;
    }

    /// <summary>
    /// Final target of the current trip; GoNextStep does nothing while it is null, and OnFinished
    /// and a "User" stop clear it.
    /// </summary>
    public static MapPos gotoPos = null;
    /// <summary>
    /// Target saved while a ride is being mounted; when non-null, pathing is deferred until the
    /// ride-success message arrives or the ride timer ends.
    /// </summary>
    public static MapPos afterRideGotoPos = null;
    /// <summary>
    /// First point of the latest route, where the current walk or teleport heads; OnStop compares
    /// it with gotoPos to tell the last leg from an intermediate one.
    /// </summary>
    public static MapPos curGoPos = null;
    /// <summary>
    /// Callback for reaching gotoPos, run once by OnFinished.
    /// </summary>
    public static AutoPathCallBack callBack = null;
    /// <summary>
    /// Per-leg callback chosen by GoNextStep from the first route point's type and run by OnStop
    /// when a walk ends short of gotoPos.
    /// </summary>
    public static AutoPathCallBack callBackTmp = null;
    /// <summary>
    /// Set by GoNextStep when a leg starts and cleared by every OnStop.
    /// </summary>
    public static bool isAutoPath { get; private set; }
    /// <summary>
    /// True while a base teleport request is pending, so GoNextStep does not send it again while
    /// the progress tip is showing.
    /// </summary>
    public static bool isTransmitting = false;
    public static bool isRiding = false;
    /// <summary>
    /// Camp, then map id, then transition index, to the cheapest entry, built by LoadBaseMapData
    /// from all teleport points of that camp.
    /// </summary>
    private static Dictionary<int, Dictionary<int, Dictionary<int, TransInfo>>> dicBaseToAllTrans = new Dictionary<int, Dictionary<int, Dictionary<int, TransInfo>>>();
    /// <summary>
    /// Same layout for CheFu points; CalcPos2PosEx only checks whether the camp has an entry here.
    /// </summary>
    private static Dictionary<int, Dictionary<int, Dictionary<int, TransInfo>>> dictCheFuToAllTrans = new Dictionary<int, Dictionary<int, Dictionary<int, TransInfo>>>();
    /// <summary>
    /// Fixed timer name, so RemoveListener can cancel an earlier ride timer before a new one
    /// starts.
    /// </summary>
    static string rideTimer = "AutoPath_RideTimmer";
    /// <summary>
    /// Registers the message listeners the first time the class is used; without them map changes
    /// and base-info resets would not advance a trip.
    /// </summary>
    static AutoPath()
    {
        Messenger<int, int, int>.AddListener("Key_PlayerChangeCurMap", OnChangeCurMap);
        Messenger.AddListener("Key_PlayerBaseInfoReset", GoNextStep);
        Messenger.AddListener("Key_RideHorseSucess", RideSuccessAndStartPath);
    }
    /*
     * type==1 基础传送
     * type==2 车夫
     * */
    public static void LoadBaseMapData(int type)
    {
        // All points of one camp feed one shared table, and a later point's search only replaces
        // entries it makes cheaper, so entries keep the cheapest cost found from any of them.
        // Dictionary.Add throws if the same camp is loaded twice.
        if (type == 1)
        {
            Dictionary<int, List<ChuanSongFuData>> allChuanSong = MapManager.Instance.GetChuanSongFuData();
            foreach (KeyValuePair<int, List<ChuanSongFuData>> kv in allChuanSong)
            {
                Dictionary<int, Dictionary<int, TransInfo>> allTransInfo = new Dictionary<int, Dictionary<int, TransInfo>>();
                foreach (ChuanSongFuData data in kv.Value)
                {
                    MapPos cspos = new MapPos();
                    cspos.mapId = data.mapId;
                    cspos.posX = data.posX;
                    cspos.posY = data.posY;
                    CalcPos2AllTrans(cspos, ref allTransInfo);
                }
                dicBaseToAllTrans.Add(kv.Key, allTransInfo);
            }
        }
        else if (type == 2)
        {
            Dictionary<int, List<CheFuData>> ldataTmp = MapManager.Instance.GetCheFuData();
            foreach (KeyValuePair<int, List<CheFuData>> kv in ldataTmp)
            {
                Dictionary<int, Dictionary<int, TransInfo>> allTransInfo = new Dictionary<int, Dictionary<int, TransInfo>>();
                foreach (CheFuData data in kv.Value)
                {
                    MapPos cspos = new MapPos();
                    cspos.mapId = data.mapId;
                    cspos.posX = data.posX;
                    cspos.posY = data.posY;
                    CalcPos2AllTrans(cspos, ref allTransInfo);
                }
                dictCheFuToAllTrans.Add(kv.Key, allTransInfo);
            }
        }

    }
    /// <summary>
    /// Handled as a user stop, which also drops the target and callback.
    /// </summary>
    static void OnServerChange()
    {
        OnStop("User");
    }
	/// <summary>
	/// Key_PlayerChangeCurMap handler; wraps the reported map and coordinates for OnChangePos.
	/// </summary>
	static void OnChangeCurMap(int mapId, int posX, int posY)
    {
        OnChangePos(new MapPos() { mapId = mapId, posX = posX, posY = posY });
    }

    public static void SetFinishCallBack(AutoPathCallBack cb)
    {
        callBack = cb;
    }
    public static void SetFinishCallBackTmp(AutoPathCallBack cb)
    {
        callBackTmp = cb;
    }
    public static void GotoPos(int mapId, int posX, int posY)
    {
        GotoPos(new MapPos() { mapId = mapId, posX = posX, posY = posY }, null);
    }
    /// <summary>
    /// The request is skipped only when the same position is already being pathed to and the
    /// callbacks match: both null, or both set with the same target type. Example: a repeat call
    /// with cb null while callBack is set is not skipped and restarts the trip.
    /// </summary>
    public static void GotoPos(MapPos pos, AutoPathCallBack cb = null)
    {
        if (cb != null || callBack == null)
        {
            if (callBack != null || cb == null)
            {
                if (cb == null || callBack == null || cb.targetType == callBack.targetType)
                {
                    if (gotoPos != null && IsSamePos(gotoPos, pos) && Player.me.mAutoPathState.bAutoPathing)
                    {
                        return;
                    }
                }
            }
        }
        RideBeforeStartPath(pos, cb);
    }
    /// <summary>
    /// Clears the previous leg through StopGoto before storing the new target, and drops any
    /// leftover per-leg callback so it cannot fire during the new trip.
    /// </summary>
    static void _GotoPos(MapPos pos, AutoPathCallBack cb)
    {
        StopGoto("New");
        gotoPos = pos;
        callBack = cb;
        callBackTmp = null;

        GoNextStep();
    }

    /// <summary>
    /// Stops the current walk, then either mounts a ride, which defers the start to
    /// RideSuccessAndStartPath or the ride timer's end, or starts walking at once.
    /// </summary>
    public static void RideBeforeStartPath(MapPos pos, AutoPathCallBack cb)
    {
        // callBack is stored after the stop so that OnTimerEnd and RideSuccessAndStartPath can
        // hand it to _GotoPos when the start is deferred.
        Player.me.StopAutoPath("User");
        callBack = cb;
        CheckAutoRideHorse(pos);
        // CheckAutoRideHorse leaves afterRideGotoPos null when it does not mount, which means the
        // trip starts now.
        if (afterRideGotoPos == null)
        {
            _GotoPos(pos, cb);
        }

    }
    /// <summary>
    /// Mounts only when a route exists and its cost is over 50, so short trips skip the mount. The
    /// 3-second timer clears isRiding even if the mount never reports success, and then starts any
    /// deferred target.
    /// </summary>
    static void CheckAutoRideHorse(MapPos pos)
    {
        MapPos mypos = GetMyPos();
        List<MapPos> lstRoute;
        float dis;
        // dis is the cheaper of the walking route and any allowed teleport-item route; example: a
        // target 30 units away on the same map costs 30 and skips the mount.
        CalcPos2Pos(mypos, pos, out lstRoute, out dis);

        // Clearing first drops a target deferred by an earlier ride.
        afterRideGotoPos = null;
        if (lstRoute != null && dis > 50 && CanUseRideHorse())
        {
            afterRideGotoPos = pos;
            Player.me.GetNpc().ClientDoRide(true);
            // Removing before adding keeps a single ride timer running.
            Singleton<TimeListener>.Instance.RemoveListener(rideTimer);
            Singleton<TimeListener>.Instance.AddTimeListener(rideTimer, OnTimerEnd, 3);
            isRiding = true;
        }

    }

    static void OnTimerEnd()
    {
        isRiding = false;
        Singleton<TimeListener>.Instance.RemoveListener(rideTimer);
        if (afterRideGotoPos != null)
        {
            _GotoPos(afterRideGotoPos, callBack);
        }
    }

    /// <summary>
    /// Mounting needs no ride ban, no current ride mode, no forbidden-transfer skill and an
    /// equipped item in the horse wardrobe.
    /// </summary>
    static bool CanUseRideHorse()
    {
        Npc mynpc = Player.me.GetNpc();
        if (mynpc.forbitRide > 0)
        {
            return false;
        }
        if ((int)mynpc.GetRideMode() != (int)emRIDEMODE.RM_NULL)
        {
            return false;
        }
        if (mynpc.ContainsForbidTranSkill())
        {
            return false;
        }
        WardrobeBase box = Player.me.mWardrobe.GetWardrobe((int)KE_WardrobeType.emWARDROBE_HORSE);
        if (box.mCurEquipItem == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs on every Key_RideHorseSucess message; with nothing deferred it restarts the current
    /// gotoPos, and with no target at all it does nothing.
    /// </summary>
    static void RideSuccessAndStartPath()
    {
        isRiding = false;
        MapPos pos = afterRideGotoPos;
        if (pos == null)
        {
            pos = gotoPos;
        }

        if (pos == null)
        {
            return;
        }

        // _GotoPos clears afterRideGotoPos through StopGoto, so when the ride timer ends after a
        // success it finds nothing deferred and does not restart the trip.
        _GotoPos(pos, callBack);
    }

    public static string GetPosStr(MapPos pos)
    {
        if (pos == null)
        {
            return "nil";
        }
        return string.Format("mapId:{0}, nX:{1}, nY:{2}", pos.mapId, pos.posX, pos.posY);
    }

    /// <summary>
    /// World x and z are truncated to whole numbers and used as posX and posY; with no NPC the
    /// position is the origin of the current map.
    /// </summary>
    public static MapPos GetMyPos()
    {
        Vector3 pos = Vector3.zero;
        if (Player.me.GetNpc() != null)
        {
            pos = Player.me.GetNpc().GetPosition();
        }
        MapPos mypos = new MapPos() { mapId = LevelManager.currentMapId, posX = (int)pos.x, posY = (int)pos.z };
        return mypos;
    }

	public static void StopTransmit()
	{
		isTransmitting = false;
	}

    public static void StopRiding()
    {
        isRiding = false;
    }

    // 前往下一个传送点，传送到一个新场景
    public static void GoNextStep()
    {
        // While a map loads the route would be planned from stale data; Key_PlayerBaseInfoReset is
        // subscribed to this method and can retry later.
        if (LevelManager.isLoadingMap)
        {
            return;
        }
        if (gotoPos == null)
        {
            return;
        }
        MapPos mypos = GetMyPos();
        List<MapPos> lstRoute;
        float dis;
        // teleType is 0 for walking and map transitions, 1 for a base teleport, or a CheFu
        // template id.
        int teleType = CalcPos2PosEx(mypos, gotoPos, out lstRoute, out dis);

        // An empty route means no entry in the planning table reached the target map.
        if (lstRoute.Count == 0)
        {
            StopGoto("Failed");
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("AutoPathFailed"));
            return;
        }

        // Only the first leg is started; the next call replans from wherever the player then
        // stands.
        curGoPos = lstRoute[0];
        // A base teleport is requested once while isTransmitting is set and the progress tip is
        // showing, and nothing walks while it is pending.
        if (teleType == 1)
        {
            if (!isTransmitting || !MonSingleton<UIProgressTips>.instance.enabled)
            {
                Actor.MainPlayerStopImmediate();
                isTransmitting = true;
                isAutoPath = true;
                MonSingleton<UIBoxTips>.instance.SetSprite("Icon/VSkill/icon_vskill_chuansong");
                RemoteProcedureCall.CallServerScript("UseUnlimitedTrans", teleType, curGoPos.mapId);
            }
            return;
        }
        isTransmitting = false;
        // The leg callback depends on the first point: emFly plays the fly effect through CBAnim
        // with -1, emCheFu asks the server to transfer via that CheFu to the map of the route's
        // last point, emTrap carries no delegate, and any other point clears it.
        if (curGoPos.type == MapPosType.emFly)
        {
            SetFinishCallBackTmp(new AutoPathCallBack(CBAnim, -1, eAutoPathTargetType.pos));
        }
        else if (curGoPos.type == MapPosType.emCheFu)
        {
            MapPos lastpos = lstRoute[lstRoute.Count - 1];
            SetFinishCallBackTmp(new AutoPathCallBack(CBCheFu, teleType, lastpos.mapId, eAutoPathTargetType.pos));
        }
        else if (curGoPos.type == MapPosType.emTrap)
        {
            // A callback object without a delegate still makes GetMinDistance use the 0.5 position
            // radius instead of falling back to callBack's target type.
            SetFinishCallBackTmp(new AutoPathCallBack((AutoPathCallBack.Callback_AutoPath)null, 0, eAutoPathTargetType.pos));
        }
        else
        {
            SetFinishCallBackTmp(null);
        }

        if (UIManager.Instance.mUIMain)
        {
            UIManager.Instance.mUIMain.StartAutoTweenLabel(StringsMgr.GetString("G_AUTOPATH"));
        }
        isAutoPath = true;
        // The stop radius comes from GetMinDistance: 2 for an NPC target, 0.5 otherwise.
        Player.me.MoveToPosition(new Vector3(curGoPos.posX, 0, curGoPos.posY), GetMinDistance(), gotoPos.areaMask);
        RemoteProcedureCall.CallServerScript("AutoRushCmd", "EnterAutoRushState");
    }
    
    /// <summary>
    /// Ends the current walk and leg and drops any deferred ride target, but keeps gotoPos and
    /// callBack; callers that end the whole trip clear those themselves.
    /// </summary>
    static void StopGoto(string szReason)
	{
        Player.me.StopAutoPath(szReason);
		curGoPos = null;
		afterRideGotoPos = null;
	}

    /*
     * 使用传送符计算Route
     * */
    public static void CalcMapPath(Dictionary<int, Dictionary<int, TransInfo>> allTransInfo, MapPos toPos, out List<MapPos> lstMapRoute, out float distance)
    {
        // An unreachable map gives an empty route and infinite distance.
        lstMapRoute = new List<MapPos>();
        distance = float.PositiveInfinity;

        float minDis = float.PositiveInfinity;
        TransInfo info = null;

        //已经可以到达，传送方式计算,包括同地图
        if (!allTransInfo.ContainsKey(toPos.mapId))
        {
            //不可达
            return;
        }
        // Picks the arrival entry on the target map with the lowest stored cost plus walk to the
        // target. Example: an entry costing 80 that lands 20 away beats one costing 50 that lands
        // 60 away, 100 against 110.
        foreach (var kv in allTransInfo[toPos.mapId])
        {
            float value = kv.Value.distance;
            float finalTrans = GetDistance(kv.Value.mapTransInfo.toPos, toPos);
            value += finalTrans;
            if (value < minDis)
            {
                info = kv.Value;
                minDis = value;
            }
        }
        // Inserting each transition's entry point at the front lists where to walk on each map in
        // travel order, ending with the target itself.
        lstMapRoute.Add(toPos);
        while (true)
        {
            MapPos temp = info.mapTransInfo.fromPos;
            if (temp == null)
            {
                break;
            }
            lstMapRoute.Insert(0, temp);
            info = info.lastTransInfo;
        }
        distance = minDis;
    }

    /// <summary>
    /// Returns true when the camp teleport route is allowed and costs no more than the route from
    /// fromPos, and then hands back that teleport route instead.
    /// </summary>
    public static bool CalcPos2Pos(MapPos fromPos, MapPos toPos, out List<MapPos> lstMapRoute, out float distance)
    {
        //计算为从基础传送点传送到目的地的路线
        Dictionary<int, Dictionary<int, TransInfo>> allTransInfoFrom = new Dictionary<int, Dictionary<int, TransInfo>>();
        {
            List<MapPos> lstMapRouteTmp = null;
            float distanceTmp = float.PositiveInfinity;
            //从基础传送点传送到目的地
            int camp = Player.me.GetNpc().camp;
            if (CanUseTransmitItem(toPos.mapId) && dicBaseToAllTrans.ContainsKey(camp))
            {
                CalcMapPath(dicBaseToAllTrans[camp], toPos, out lstMapRouteTmp, out distanceTmp);
            }

            //从玩家出发点计算传送到目的地
            CalcPos2AllTrans(fromPos, ref allTransInfoFrom);
            CalcMapPath(allTransInfoFrom, toPos, out lstMapRoute, out distance);
            if (CanUseTransmitItem(toPos.mapId) && distanceTmp <= distance)
            {
                lstMapRoute = lstMapRouteTmp;
                distance = distanceTmp;
                return true;
            }
            return false;
        }
    }
 
    /// <summary>
    /// The route from fromPos is computed first, so it is the answer whenever no teleport applies,
    /// including when the NPC carries a forbidden-transfer skill.
    /// </summary>
    public static int CalcPos2PosEx(MapPos fromPos, MapPos toPos, out List<MapPos> lstMapRoute, out float distance)
    {
        Dictionary<int, Dictionary<int, TransInfo>> allTransInfoFrom = null;
        CalcPos2AllTrans(fromPos, ref allTransInfoFrom);
        CalcMapPath(allTransInfoFrom, toPos, out lstMapRoute, out distance);
        Npc mynpc = Player.me.GetNpc();
        if (mynpc != null)
        {
            if (mynpc.ContainsForbidTranSkill())
            {
                return 0;
            }
        }

        {
            List<MapPos> lstMapRouteTmp = null;
            float distanceTmp = float.PositiveInfinity;
            int camp = Player.me.GetNpc().camp;
            // The base teleport is taken whenever the target is on another map and the current map
            // is not a dungeon, without comparing its cost to walking, as long as the teleport
            // route's first point is not on the current map.
            if (dicBaseToAllTrans.ContainsKey(camp) && toPos.mapId != LevelManager.currentMapId && !MapManager.Instance.IsDngMap(LevelManager.currentMapId))
            {
                CalcMapPath(dicBaseToAllTrans[camp], toPos, out lstMapRouteTmp, out distanceTmp);
                if (lstMapRouteTmp.Count > 0)
                {
                    if (lstMapRouteTmp[0].mapId != LevelManager.currentMapId)
                    {
                        lstMapRoute = lstMapRouteTmp;
                        distance = distanceTmp;
                        return 1;
                    }
                }
            }
            // The CheFu search runs only when walking and map transitions cannot reach the target
            // map.
            if (lstMapRoute.Count == 0 && dictCheFuToAllTrans.ContainsKey(camp) && toPos.mapId != LevelManager.currentMapId)
            {
                int cheFuTempId = 0;
                MapPos pos = null;
                // distance is reset so any reachable placement can win the first comparison; an
                // unreachable one stays infinite and never wins.
                distance = float.PositiveInfinity;
                float distanceTmp2 = float.PositiveInfinity;
                List<MapPos> lstMapRouteTmp2 = null;

                List<CheFuData> ldataTmp = MapManager.Instance.GetCheFuData(camp);
                foreach (CheFuData data in ldataTmp)
                {
                    Dictionary<int, List<MapNpcPosInfo>> dicNpcPos = MapManager.Instance.GetNpcPoss(data.nTemplateId);
                    foreach (KeyValuePair<int, List<MapNpcPosInfo>> kv in dicNpcPos)
                    {
                        foreach (MapNpcPosInfo info in kv.Value)
                        {
                            // Every placement is converted with the coordinates of its own map.
                            Vector3 realPos = GameUtils.ServerToUnityPosition(kv.Key, (int)info.posX, (int)info.posY);

                            MapPos tempPos = new MapPos();
                            tempPos.mapId = kv.Key;
                            tempPos.posX = realPos.x;
                            tempPos.posY = realPos.z;
                            Dictionary<int, Dictionary<int, TransInfo>> allTransInfoFrom2 = null;
                            CalcPos2AllTrans(fromPos, ref allTransInfoFrom2);
                            // The route to every placement of every CheFu template of the camp is
                            // computed from fromPos, and the cheapest non-empty one is kept.
                            CalcMapPath(allTransInfoFrom2, tempPos, out lstMapRouteTmp2, out distanceTmp2);
                            if (distance > distanceTmp2)
                            {
                                if (lstMapRouteTmp2.Count > 0)
                                {
                                    // Marking the placement makes GoNextStep set the CBCheFu leg
                                    // callback once this point becomes the first of the route.
                                    lstMapRouteTmp2[lstMapRouteTmp2.Count - 1].type = MapPosType.emCheFu;
                                    lstMapRoute = lstMapRouteTmp2;
                                    distance = distanceTmp2;
                                    cheFuTempId = data.nTemplateId;
                                    pos = new MapPos();
                                    pos.mapId = data.mapId;
                                    pos.posX = data.posX;
                                    pos.posY = data.posY;
                                }

                            }
                        }
                    }
                }
                // pos and cheFuTempId belong to the nearest reachable driver, and the coach
                // callback reads the last route point's map.
                if (cheFuTempId > 0)
                {
                    // The template id doubles as the return value, so teleType carries it to
                    // CBCheFu in GoNextStep.
                    lstMapRoute.Add(pos);
                    return cheFuTempId;
                }
            }


            return 0;
        }
    }

    /// <summary>
    /// Teleport items apply only to another map and never while the current map is a dungeon map.
    /// </summary>
    static bool CanUseTransmitItem(int targetMapId)
    {
        if (targetMapId != LevelManager.currentMapId && !MapManager.Instance.IsDngMap(LevelManager.currentMapId))
        {
            return true;
        }
        return false;
    }

    //把字符串类型解析为具体的地图id
    public static int GetMapId(string varMap)
    {
        // A string that names a map type gives all maps of that type; otherwise it is read as one
        // map id, and anything else gives 0.
        List<int> ltype = MapManager.Instance.GetTypeMaps(varMap);
        int tmp = 0;
        if (ltype == null)
        {
            if (Int32.TryParse(varMap, out tmp))
            {
                ltype = new List<int>();
                ltype.Add(tmp);
            }
        }
        if (ltype == null)
        {
            return 0;
        }
        Dictionary<int, Dictionary<int, TransInfo>> allTransInfoFrom = new Dictionary<int, Dictionary<int, TransInfo>>();
        CalcPos2AllTrans(GetMyPos(), ref allTransInfoFrom);
        List<MapPos> lstMapRoute;
        float distance;
        float minDis = float.PositiveInfinity;
        List<int> lstTmpMaps = new List<int>();
        foreach (int mapTmpId in ltype)
        {
            MapPos toPos = new MapPos();
            toPos.mapId = mapTmpId;
            toPos.posX = 0;
            toPos.posY = 0;
            // Each candidate is costed to its point (0, 0).
            CalcMapPath(allTransInfoFrom, toPos, out lstMapRoute, out distance);
            // A strictly cheaper map replaces the whole list, so only maps tied at the minimum
            // stay in it.
            if (distance < minDis)
            {
                lstTmpMaps.Clear();
                lstTmpMaps.Add(mapTmpId);
                minDis = distance;
            }
            else if (distance == minDis)
            {
                // When no candidate is reachable every distance is infinite and equals the
                // starting minimum, so all of them tie and one is still picked.
                lstTmpMaps.Add(mapTmpId);
            }
        }
        // Only an empty candidate list reaches this 0.
        if (lstTmpMaps.Count < 1)
        {
            return 0;
        }
        // Random.Range with int bounds excludes the upper bound, so each tied map can be chosen.
        int index = UnityEngine.Random.Range(0, lstTmpMaps.Count);

        return lstTmpMaps[index];
    }

    //把阵营类型解析为相应地图Id
    public static int GetCampMapId(string szMapArea)
    {
        // Falls back to parsing the text as a number; a non-positive or unparsable value gives 0.
        int camp = Player.me.GetCampMap(szMapArea);
        if (camp <= 0)
        {
            Int32.TryParse(szMapArea, out camp);
        }

        if (camp <= 0)
        {
            return 0;
        }

        return camp;
    }

    //计算从出发点传送到某点需要消耗多少时间，如果只能跑，则计算跑到目的地时间
    //从出发点使用传送石传送到各个点的对应路径 
    public static void CalcPos2AllTrans(MapPos pos, ref Dictionary<int, Dictionary<int, TransInfo>> allTransInfo)
    {
        // A label-correcting search: entries wait in a FIFO list, and each popped entry relaxes
        // every transition leaving its arrival map; it ends once no transition lowers any stored
        // cost.
        if (allTransInfo == null)
        {
            allTransInfo = new Dictionary<int, Dictionary<int, TransInfo>>();
        }

        MapTransInfo initTrans = new MapTransInfo();
        initTrans.toPos = pos;
        initTrans.transIdx = 0;
        TransInfo info = new TransInfo();
        info.mapTransInfo = initTrans;
        info.distance = 0;

        if (!allTransInfo.ContainsKey(pos.mapId))
        {
            allTransInfo.Add(pos.mapId, new Dictionary<int, TransInfo>());
        }
        // The start entry sits at index 0 of its map with cost 0 and replaces whatever was stored
        // there.
        allTransInfo[pos.mapId][initTrans.transIdx] = info;

        List<TransInfo> lstNeedCalcInfo = new List<TransInfo>();
        if (!lstNeedCalcInfo.Contains(info))
        {
            lstNeedCalcInfo.Add(info);
        }
        while (true)
        {
            if (lstNeedCalcInfo.Count == 0)
            {
                return;
            }
            TransInfo calcInfo = lstNeedCalcInfo[0];
            lstNeedCalcInfo.RemoveAt(0);
            Dictionary<int, MapTransInfo> lstTrans = MapManager.Instance.GetMapTrans(calcInfo.mapTransInfo.toPos.mapId);
            if (lstTrans != null)
            {
                foreach (KeyValuePair<int, MapTransInfo> kv in lstTrans)
                {
                    // Cost is the walk to the transition's entry point plus the cost so far plus
                    // the transfer time; example: from (map 1, 10, 10) to a transition at (40, 50)
                    // leading to map 2 costs 50 + 0 + 30 = 80.
                    float finalTrans = GetDistance(calcInfo.mapTransInfo.toPos, kv.Value.fromPos, -1, kv.Value.fHeight);
                    finalTrans = finalTrans + calcInfo.distance + GetTransTime(kv.Value.fromPos, kv.Value.toPos);
                    //依据已有的路线计算距离
                    if (!allTransInfo.ContainsKey(kv.Value.toPos.mapId) || !allTransInfo[kv.Value.toPos.mapId].ContainsKey(kv.Key) || finalTrans < allTransInfo[kv.Value.toPos.mapId][kv.Key].distance)
                    {
                        TransInfo info2 = new TransInfo();
                        info2.mapTransInfo = kv.Value;
                        // Costs are stored truncated to int.
                        info2.distance = (int)finalTrans;
                        info2.lastTransInfo = calcInfo;
                        if (!allTransInfo.ContainsKey(kv.Value.toPos.mapId))
                        {
                            allTransInfo.Add(kv.Value.toPos.mapId, new Dictionary<int, TransInfo>());
                        }
                        allTransInfo[kv.Value.toPos.mapId][kv.Value.transIdx] = info2;

                        // An improved entry is a new object, so it is queued even if the entry it
                        // replaced is still waiting.
                        if (!lstNeedCalcInfo.Contains(info2))
                        {
                            lstNeedCalcInfo.Add(info2);
                        }
                    }
                }
            }
        }
    }

    //判断是否已经可以到达
    public static float GetMinDistance()
    {
        // callBackTmp, when set, decides alone, even when its type is not npc and callBack's is.
        if (callBackTmp != null)
        {
            if (callBackTmp.targetType == eAutoPathTargetType.npc)
            {
                return 2;
            }
        }
        else if (callBack != null)
        {
            if (callBack.targetType == eAutoPathTargetType.npc)
            {
                return 2;
            }
        }

        return 0.5f;
    }

    //目前没有计算高度，如有需要可以加上
    public static float GetDistance(MapPos pos1, MapPos pos2, float fHeight1 = -1, float fHeight2 = -1)
    {
        // 10000 stands for a different map or a map above the player's level, so such walks weigh
        // far more than normal ones.
        if (pos1.mapId != pos2.mapId)
        {
            return 10000;
        }
        MapSettingInfo info = MapManager.Instance.GetMapSettingInfo(pos1.mapId);
        if (info != null)
        {
            if (info.mMapLevel > Player.me.GetLevel())
            {
                return 10000;
            }
        }
        if (pos1.posX == pos2.posX && pos1.posY == pos2.posY)
        {
            return 0;
        }
        // Plain Euclidean distance on posX and posY; for example (10, 10) to (40, 50) is 50.
        float dx = pos1.posX - pos2.posX;
        float dy = pos1.posY - pos2.posY;
        return Mathf.Sqrt(dx * dx + dy * dy);
    }

    //一次地图传送所需要花费的时间 
    public static int GetTransTime(MapPos pos1, MapPos pos2)
    {
        // A transfer inside one map costs 10 and one between maps 30, added at each relaxation.
        if(pos1.mapId == pos2.mapId)
        {
            return 10;
        }
        else
        {
            return 30;
        }
    }



    /// <summary>
    /// Every stop leaves auto-path and ride state and tells the server to leave the auto rush
    /// state; the reason then picks what else happens.
    /// </summary>
    public static void OnStop(string reason)
    {
        isAutoPath = false;
        isRiding = false;
        RemoteProcedureCall.CallServerScript("AutoRushCmd", "LeaveAutoRushState");

        // Reaching gotoPos ends the trip; otherwise an intermediate point was reached, and the
        // per-leg callback is cleared before it runs so it fires once.
        if (reason == "Finish")
        {
            //检测是否寻路到达
            if (IsSamePos(curGoPos, gotoPos))
            {
                OnFinished();
            }else
            {
                AutoPathCallBack tmp = callBackTmp;
                callBackTmp = null;
                if (tmp != null && tmp.callback != null)
                {
                    tmp.callback(tmp.objParamCache);
                    return;
                }
                if (tmp != null && tmp.callback1 != null)
                {
                    tmp.callback1(tmp.objParamCache, tmp.objParamCacheTwo);
                    return;
                }
            }
        }
        else if (reason == "New")
        {
            //nothing
        }
        else if (reason == "User")
        {
            // A user stop ends the whole trip; "New" keeps everything because _GotoPos overwrites
            // it at once, and other reasons such as "Failed" end the leg but keep gotoPos and
            // callBack.
            StopGoto(reason);
            gotoPos = null;
            callBack = null;
            isTransmitting = false;
        }
        else
        {
            StopGoto(reason);
        }
    }

    /// <summary>
    /// Null on either side is never the same; otherwise the points must share a map and lie closer
    /// than GetMinDistance.
    /// </summary>
    public static bool IsSamePos(MapPos pos1, MapPos pos2)
    {
        if (pos1 == null || pos2 == null)
        {
            return false;
        }
        if (pos1.mapId == pos2.mapId && GetDistance(pos1, pos2) < GetMinDistance())
        {
            return true;
        }
        return false;
    }
    //寻路结束
    public static void OnFinished()
    {
        //防止处于UI操作中，自动任务没有执行任务而收到结束信号,此判断为体验性，防止自动在不停的检测，实际功能还在继续
        List<string> listOpen = UIManager.Instance.getOpenedUiNameList();
        // With more than 6 UIs open the player just stands and the trip is kept, unless the
        // treasure-map UI is open or the map is a dungeon.
        if (listOpen.Count > 6 && !UIManager.Instance.IsOpen("UITreasureMap") && !MapManager.Instance.IsDngMap(LevelManager.currentMapId))
        {
            Player.me.GetNpc().SendCommand(NPC_DOING.do_stand, 0, 0);
            return;
        }

        // A target on another server branch asks the server to switch branch and keeps the trip
        // for later.
        if (gotoPos != null && gotoPos.serverId != 0 && gotoPos.serverId != LevelManager.currentServerId)
        {
            RemoteProcedureCall.CallServerScript("MapCmd", "ApplyNewBranch", gotoPos.serverId);
            return;
        }
        // The callback is taken before the state is cleared, so it can start a new trip without
        // that trip being wiped afterwards.
        AutoPathCallBack tmpCB = callBack;
        StopGoto("Finish");
        gotoPos = null;
        callBack = null;
        if (tmpCB != null)
        {
            if (tmpCB.callback != null)
            {
                tmpCB.callback(tmpCB.objParamCache);
            }
            else
            {
                if (tmpCB.callback1 != null)
                {
                    tmpCB.callback1(tmpCB.objParamCache, tmpCB.objParamCacheTwo);
                }
            }

        }

    }

    /// <summary>
    /// Acts only when the reported map is the target map: if the player is no longer on it the trip
    /// stops as a user stop, and within the stop radius of the target it finishes.
    /// </summary>
    public static void OnChangePos(MapPos oldPos)
    {
        if (gotoPos == null)
        {
            return;
        }
        float distance = float.PositiveInfinity;
        if (oldPos.mapId == gotoPos.mapId)
        {
            MapPos mypos = GetMyPos();
            if (mypos.mapId != oldPos.mapId)
            {
                OnStop("User");
                return;
            }
            distance = GetDistance(gotoPos, oldPos);
            if (distance < GetMinDistance())
            {
                OnFinished();
            }
        }
    }

    #region callBack

    /// <summary>
    /// Looks for the NPC with template id tempID, preferring the current target and then nearby
    /// dialog NPCs; if found, stops the player, turns both to face each other and opens the dialog,
    /// otherwise does nothing.
    /// </summary>
    public static void CBNpc(int tempID)
    {
        Vector3 myPos = PlayerView.GetLocal().GetActor().transform.position;
        List<Npc> lstNpcs = NpcSet.instance.GetNearNpcs(myPos, 5, 20, NpcKind.Dialoger);
        Npc toDialog = null;
        if (Player.me.target != null && Player.me.target.tempID == tempID)
        {
            toDialog = Player.me.target;
        }
        if (toDialog == null)
        {
            for (int i = 0; i < lstNpcs.Count; i++)
            {
                if (lstNpcs[i].tempID == tempID)
                {
                    toDialog = lstNpcs[i];
                    break;
                }
            }
        }
        if (toDialog != null)
        {
            Actor.MainPlayerStopImmediate();
            Player.me.lastDialogNpc = toDialog;
            Player.me.lastDialogNpc.FaceTo(myPos);
            Player.me.DialogNpc(toDialog.id);
            Player.me.GetNpc().FaceToImmediat(toDialog.GetPosition());
        }

    }

    public static bool NeedWaitNpcAppear()
    {
        // A new delegate to the same static method compares equal, so only trips whose callback is
        // CBNpc wait here.
        if (isAutoPath && callBack != null && callBack.callback == new AutoPathCallBack.Callback_AutoPath(CBNpc))
        {
            Npc mynpc = Player.me.GetNpc();
            if (mynpc != null)
            {
                // A player in fly mode is told to land and waits; one still flying waits too.
                if (mynpc.isFlyMode == true && !mynpc.ContainsForbidTranSkill())
                {
                    mynpc.ClientDoFly(false);
                    return true;
                }
                else if (mynpc.isFlying == true)
                {
                    return true;
                }
            }
            Vector3 myPos = PlayerView.GetLocal().GetActor().transform.position;
            List<Npc> lstNpcs = NpcSet.instance.GetNearNpcs(myPos, 5, 20, NpcKind.Dialoger);
            Npc toDialog = null;
            if (Player.me.target != null && Player.me.target.tempID == callBack.objParamCache)
            {
                toDialog = Player.me.target;
            }
            if (toDialog == null)
            {
                for (int i = 0; i < lstNpcs.Count; i++)
                {
                    if (lstNpcs[i].tempID == callBack.objParamCache)
                    {
                        toDialog = lstNpcs[i];
                        break;
                    }
                }
            }
            // Waiting stops once the NPC with the template id in objParamCache is the target or
            // nearby.
            if (toDialog != null)
            {
                return false;
            }
            return true;
        }

        return false;
    }
    /// <summary>
    /// Same server call as the base teleport in GoNextStep, with the CheFu template id in place of
    /// 1 and the destination map id.
    /// </summary>
    public static void CBCheFu(int tempId, int mapId)
    {
        RemoteProcedureCall.CallServerScript("UseUnlimitedTrans", tempId, mapId);
    }

    /// <summary>
    /// Opens a UI chosen by nFunId, with param as extra input for some cases; unknown ids do
    /// nothing.
    /// </summary>
    public static void CBOpenFunc(int nFunId, string param)
    {
        switch (nFunId)
        {
            case 0:
                UIManager.Instance.OpenUI(param);
                break;
            case 1:
                {
                    UIDataPhotoGraphic UsePhotoGraphicdata = new UIDataPhotoGraphic(1);
                    UIManager.Instance.OpenUI("UIPhotoGraphic", UsePhotoGraphicdata);
                }
                break;
            //宝宝合成
            case 2:
                UIManager.Instance.OpenUI("UIPintu", new UIPintuData(2));
                break;
            //朋友
            case 3:
                UIManager.Instance.OpenUI("UIMF");
                break;
            case 4:
                UIManager.Instance.OpenUI("UITaskGuess", new UITaskGuessData(1, 4));
                break;
            //宝宝升级
            case 5:
                UIManager.Instance.OpenUI("UIPintu2", new UIPintuData(5));
                break;
            case 6:
                // This case also stops the auto task and ends the trip as a user stop.
                if (FamilyHelper.HaveFamily())
                {
                    UIManager.Instance.OpenUI("UIFamilyBounty");
                }
                else
                {
                    UIManager.Instance.OpenUI("UIFamily");
                }
                AutoTask.StopTask(false);
                OnStop("User");
                break;
            //更多
            case 7:
                {
                    int temptype = 1;
                    // An empty param falls back to 1; a non-numeric one makes Int32.Parse throw.
                    if (!string.IsNullOrEmpty(param))
                    {
                        temptype = Int32.Parse(param);
                    }
                    UIMoreFunData UseMoreFundata = new UIMoreFunData(temptype);
                    UIManager.Instance.OpenUI("UIMoreFun", UseMoreFundata);
                }
                break;
            //升星
            case 8:
                {
                    UIEquipDevelopData eqData = new UIEquipDevelopData((eFunctionType)5, KE_EQUIP_POSITION.itemtype_weapon);
                    // param is read as the enum value; Convert.ToInt32 gives 0 for null and throws
                    // on non-numeric text.
                    eFunctionType whichOpen = (eFunctionType)Convert.ToInt32(param);
                    eqData.mWhichOpen = whichOpen;
                    UIManager.Instance.OpenUI("UIEquipDevelop", eqData);
                }
                break;
            //活动界面
            case 9:
                {
                    int actId = Int32.Parse(param);                    
                    GoActivity(actId);
                }

                break;
            case 10:
                UIManager.Instance.OpenUI("UIWorldBoss", new UIWorldBossData(96));
                break;
            case 11:
                UIManager.Instance.OpenUI("UIWorldBoss", new UIWorldBossData(94));
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Unknown activity ids are ignored.
    /// </summary>
    public static void GoActivity(int actId)
    {
        ActivityInfo info = ActivityMgr.Instance.GetActivityInfo(actId);
        if (info != null)
        {
            ActivityMgr.ParseClickEvent(info.mSignType, info.mSignInfo, "UIActivity", info);
        }
    }

    public static void CBFight(int param)
    {
        AutoFight.instance.StartFight();
        UIManager.Instance.mUIMain.SwitchFight(true);
    }
    public static void CBCollect(int param)
    {
        AutoCollect.instance.StartCollect();
    }

    /// <summary>
    /// A positive param starts the fly effect on the local player's actor; GoNextStep passes -1 for
    /// emFly points, which takes the other branch.
    /// </summary>
    public static void CBAnim(int param)
    {
        if (param > 0)
        {
            FlyGenerator.Start((uint)param, PlayerView.GetLocal().GetActor(), FlyGenerator.ActorType.Player, 4019, 7);
        }
        else
        {
            FlyGenerator.Start(0, null);
        }
    }
    #endregion
}
