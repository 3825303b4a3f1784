using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

//需要显示在地图上的信息
#if DUPLICATE_DEFINITION // a shorter enum of this name; eWorldMapNpcShowType.cs holds the fuller one
public enum eWorldMapNpcShowType
{
    npc,
    monster,
    boss,
    teleporter,
    target,
    targetpath,
    self,
    teammate
}
#endif

public class UIMapWrold : MonoBehaviour
{
    internal class WorldMapShowInfo
    {
        public eWorldMapNpcShowType type;
        public UISprite spr;
        public UILabel label;
        public bool isInit;
        public Npc npc;
    }

    public UILabel mCoordingDes;//动态显示坐标
    public UITexture mMapTexture;//地图图片
    public UISprite mMarkSprTemp;//标记临时模版
    public UILabel mMarkLabelTemp;
    public UIMainGeneralItem mNpcTemp;
    public UIGrid mNpcGrid;
    public UIScrollView mNpcScrollView;
    public GameObject mNpcSelect;
    public UILabel mEventDes;//说明文本
    public UIButton mNpcBtn;//npc按钮
    public UIButton mMonsterBtn;//怪物按钮
    public UIEventListener mDragListener;

    private string mMapName;
    private float mXratio;     //地图显示尺寸与地图实际尺寸之比  地图显示尺寸/地图实际尺寸
    private float mYratio;
    private Vector3 mMapPosOffset;//正式开始坐标
    private Vector3 mMapStartOffset;//地图开始坐标

    private static int MapSize = 1024;
    private Queue<UISprite> mCacheMarkSpr = new Queue<UISprite>();
    private Queue<UILabel> mCacheMarkLabel = new Queue<UILabel>();
    private bool mChangeMapInfo = true;
    private Vector3 mMapPos = Vector3.zero;

    eWorldMapNpcShowType mCurSelNpcShowType = eWorldMapNpcShowType.npc;

    //标记信息，各个标记Npc，主角等
    Dictionary<uint, WorldMapShowInfo> mServerNpc = new Dictionary<uint, WorldMapShowInfo>();

    Dictionary<int, List<WorldMapShowInfo>> mClientNpc = new Dictionary<int, List<WorldMapShowInfo>>();

    List<WorldMapShowInfo> mAutoPaths = new List<WorldMapShowInfo>();

    Vector2 mMapUIOffset;
    GameObject mMapOffsetObj;
    Vector2 mCurMapUIOffset = Vector2.zero;

    void Awake()
    {
        // The template objects themselves are the first pooled items, so the first GetSpr or
        // GetLabel call reuses the template instead of cloning it.
        this.mCacheMarkSpr.Enqueue(this.mMarkSprTemp);
        this.mCacheMarkLabel.Enqueue(this.mMarkLabelTemp);

        this.mMapOffsetObj = this.mMapTexture.transform.parent.gameObject;
        var panel = this.mMapOffsetObj.GetComponentInParent<UIPanel>();
        // mMapUIOffset is half the amount by which the square map canvas exceeds the panel's clip
        // size, and it is the furthest the map may be dragged each way. Example: with MapSize 1024
        // and a 600x400 clip, it is (212, 312).
        this.mMapUIOffset = (Vector2.one * MapSize - new Vector2(panel.baseClipRegion.z, panel.baseClipRegion.w)) / 2;

        this.mDragListener.onDrag += this.OnDrag;
    }

    void Start()
    {
        InitWorldMap();
    }

    void OnEnable()
    {
        GameMessage<MSG_NpcCreated>.msgHandlers += this.NpcCreate;
        Messenger.AddListener("UpdateTeammateInfo", UpdateTeammateInfo);
    }

    void OnDisable()
    {
        GameMessage<MSG_NpcCreated>.msgHandlers -= this.NpcCreate;
        Messenger.RemoveListener("UpdateTeammateInfo", UpdateTeammateInfo);
    }

    void OnDestroy()
    {
        if (mapTex != null)
        {
            mapTex.Release();
        }
    }

    void NpcCreate(MSG_NpcCreated msg)
    {
        if (msg.created == true)
        {//加载
            // Only teammates get markers from spawn events. The player's own marker comes from
            // InitWorldMap.
            if (!TeamMgr.Instance.IsInTheTeam()) return;
            if (mServerNpc.ContainsKey(msg.npc.id)) return;
            List<Teammate> listInfo = TeamMgr.Instance.Teammates;
            for (int i = 0; i < listInfo.Count; i++)
            {
                uint playerId = listInfo[i].mPlayerId;
                uint npcId = (uint)PlayerManager.Instance.SearchInPlayerID((int)playerId);
                if (npcId == msg.npc.id)
                {
                    mServerNpc[npcId] = GetTeammateInfo(msg.npc);
                    break;
                }
            }
        }
        else
        {
            if (mServerNpc.ContainsKey(msg.npc.id))
            {
                WorldMapShowInfo info = mServerNpc[msg.npc.id];
                mServerNpc.Remove(msg.npc.id);
                ReleaseResource(info);
            }
        }
    }

    void UpdateTeammateInfo()
    {
        if (TeamMgr.Instance.IsInTheTeam())
        {
            List<Teammate> listInfo = TeamMgr.Instance.Teammates;
            List<uint> listNpcId = new List<uint>();
            for (int i = 0; i < listInfo.Count; i++)
            {
                uint playerId = listInfo[i].mPlayerId;
                uint npcId = (uint)PlayerManager.Instance.SearchInPlayerID((int)playerId);
                listNpcId.Add(npcId);
            }
            //删除队伍中没有的Npc
            while (true)
            {
                // Removing an entry mid-enumeration would invalidate the enumerator. Each pass
                // therefore removes at most one stale entry and then restarts, and the loop ends
                // when a full pass finds nothing to remove.
                var npcLst = mServerNpc.GetEnumerator();
                bool noneRemoved = true;
                while (npcLst.MoveNext())
                {
                    bool has = false;
                    for (int i = 0; i < listNpcId.Count; i++)
                    {
                        if (npcLst.Current.Key == listNpcId[i])
                        {
                            has = true;
                            break;
                        }
                    }
                    if (!has)
                    {
                        var info = mServerNpc[npcLst.Current.Key];
                        ReleaseResource(info);
                        mServerNpc.Remove(npcLst.Current.Key);
                        noneRemoved = false;
                        break;
                    }
                }
                if (noneRemoved) break;
            }
            //添加新组队的Npc
            for (int i = 0; i < listNpcId.Count; i++)
            {
                uint npcId = listNpcId[i];
                // An id of 0 from SearchInPlayerID is treated as "not found in scene" and is
                // skipped.
                if (npcId > 0 && !mServerNpc.ContainsKey(npcId))
                {
                    Npc npc = NpcSet.instance.GetNpc(npcId);
                    if (npc != null)
                    {
                        mServerNpc[npcId] = GetTeammateInfo(npc);
                    }
                }
            }
        }
        else
        {
            Npc mainPlayer = Player.me.GetNpc();
            var enumer = mServerNpc.GetEnumerator();
            WorldMapShowInfo main = null;
            while (enumer.MoveNext())
            {
                if (enumer.Current.Key == mainPlayer.id)
                {
                    main = enumer.Current.Value;
                }
                else
                {
                    ReleaseResource(enumer.Current.Value);
                }
            }
            // Out of a team, only the main player's marker is kept; every other marker is returned
            // to the pool. If the player had no entry, a new marker is made, as InitWorldMap does.
            mServerNpc.Clear();
            mServerNpc[mainPlayer.id] = main ?? GetTeammateInfo(mainPlayer);
        }
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    /// <param name="obj"></param>
    public void OnClickEvent(GameObject obj)
    {
        PlayerManager.Instance.OnClickStopMainPlayerAI();
        string[] nameInfo = obj.name.Split('_');
        if (nameInfo[0].Equals(mNpcBtn.name))
        {
            if (mCurSelNpcShowType == eWorldMapNpcShowType.monster)
            {
                Refresh(eWorldMapNpcShowType.npc);
            }
        }
        else if (nameInfo[0].Equals(mMonsterBtn.name))
        {
            if (mCurSelNpcShowType != eWorldMapNpcShowType.monster)
            {
                Refresh(eWorldMapNpcShowType.monster);
            }
        }
        else if (nameInfo[0].Equals(mMapTexture.name))
        {//点击前往位置
            TryGoToPos();
        }
        else if (nameInfo[0].Equals("npcItem"))
        {
            int tempId;
            int index = 0;
            // Both the template id and the index must parse; otherwise nothing is navigated, but
            // the selection frame still moves to the clicked item.
            if (int.TryParse(nameInfo[1], out tempId) && int.TryParse(nameInfo[2], out index))
            {
                GotoNpc(tempId, index);
            }
            mNpcSelect.transform.parent = obj.transform;
            mNpcSelect.transform.localPosition = Vector3.zero;
            if (!mNpcSelect.activeSelf)
            {
                mNpcSelect.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 初始化世界地图
    /// </summary>
    public void InitWorldMap()
    {
        // Map texture and scale are loaded only once, while the flag is still true. Later calls
        // only rebuild markers.
        if (mChangeMapInfo == true)
        {
            InitMapInfo();
            mChangeMapInfo = false;
        }

        // The dictionaries are cleared without releasing their pooled widgets, so any markers
        // still shown stay active and are not returned to the pool.
        mServerNpc.Clear();
        mClientNpc.Clear();
        if (TeamMgr.Instance.IsInTheTeam())
        {
            List<Teammate> listInfo = TeamMgr.Instance.Teammates;
            for (int i = 0; i < listInfo.Count; i++)
            {
                uint playerId = listInfo[i].mPlayerId;
                uint npcId = (uint)PlayerManager.Instance.SearchInPlayerID((int)playerId);
                if (npcId <= 0) continue;
                Npc npc = NpcSet.instance.GetNpc(npcId);
                if (npc != null)
                {
                    mServerNpc[npcId] = GetTeammateInfo(npc);
                }
            }
        }
        else
        {
            Npc npc = Player.me.GetNpc();
            mServerNpc[npc.id] = GetTeammateInfo(npc);
        }

        //固定坐标NPC
        if (MapManager.Instance.dicMapNpcPos.ContainsKey(LevelManager.currentMapId))
        {
            var allNpcInfo = MapManager.Instance.dicMapNpcPos[LevelManager.currentMapId];
            var enumer = allNpcInfo.GetEnumerator();
            while (enumer.MoveNext())
            {
                var lstNpcInfo = enumer.Current.Value;
                for (int i = 0; i < lstNpcInfo.Count; i++)
                {
                    if (!mClientNpc.ContainsKey(enumer.Current.Key))
                    {
                        mClientNpc[enumer.Current.Key] = new List<WorldMapShowInfo>();
                    }
                    WorldMapShowInfo info = new WorldMapShowInfo();
                    // The showType from map data is cast straight to the enum. Types other than
                    // monster, boss and teleporter get no widget, but are still added so that list
                    // indices match the data.
                    info.type = (eWorldMapNpcShowType)lstNpcInfo[i].showType;
                    switch (info.type)
                    {
                        case eWorldMapNpcShowType.monster:
                            {
                                info.label = GetLabel();
                                info.label.applyGradient = false;
                                info.label.text = String.Format("[00ffff]{0}[-]", lstNpcInfo[i].name);
                            }
                            break;
                        case eWorldMapNpcShowType.boss:
                            {
                                info.spr = GetSpr();
                            }
                            break;
                        case eWorldMapNpcShowType.teleporter:
                            {
                                info.spr = GetSpr();
                                info.label = GetLabel();
                                info.label.applyGradient = true;
                                info.label.gradientBottom = Color.cyan;
                                info.label.text = String.Format("[ffff00]{0}[-]", lstNpcInfo[i].name);
                            }
                            break;
                    }
                    Vector3 infoPos = GetWorldToUIPos(GameUtils.ServerToUnityPosition(LevelManager.currentMapId, (int)lstNpcInfo[i].posX, (int)lstNpcInfo[i].posY));
                    if (info.spr)
                    {
                        info.spr.spriteName = GetSpriteName(info.type);
                        info.spr.transform.localPosition = infoPos;
                        info.spr.depth = 6;
                        info.spr.MakePixelPerfect();
                    }
                    if (info.label)
                    {
                        Vector3 labelOffset = Vector3.zero;
                        if (info.spr)
                        {
                            // When a label has a sprite, it is raised 20 units so it sits above
                            // the icon.
                            labelOffset = Vector3.up * 20;
                        }
                        info.label.transform.localPosition = infoPos + labelOffset;
                        info.label.depth = 7;
                        info.label.MakePixelPerfect();
                        info.label.effectColor = Color.black;
                    }
                    mClientNpc[enumer.Current.Key].Add(info);
                }
            }
        }
        if (this.mCurSelNpcShowType == eWorldMapNpcShowType.npc)
        {
            Refresh(eWorldMapNpcShowType.npc);
        }
        this.mCoordingDes.text = this.mMapName;
    }

    void Refresh(eWorldMapNpcShowType type)
    {
        this.mCurSelNpcShowType = type;
        var enumer = mClientNpc.GetEnumerator();
        int itemCount = mNpcGrid.transform.childCount;
        int index = 0;
        while (enumer.MoveNext())
        {
            var lstNpcInfo = enumer.Current.Value;
            var allNpcInfo = MapManager.Instance.dicMapNpcPos;
            if (allNpcInfo.ContainsKey(LevelManager.currentMapId))
            {
                if (allNpcInfo[LevelManager.currentMapId].ContainsKey(enumer.Current.Key))
                {
                    var curNpcInfo = allNpcInfo[LevelManager.currentMapId][enumer.Current.Key];
                    // List entries are built only when the cached list matches the data list in
                    // length, because item i and curNpcInfo[i] are paired by index.
                    if (curNpcInfo.Count == lstNpcInfo.Count)
                    {
                        for (int i = 0; i < lstNpcInfo.Count; i++)
                        {
                            if (lstNpcInfo[i].type == type)
                            {
                                MapNpcPosInfo item = curNpcInfo[i];

                                UIMainGeneralItem mgItem = null;
                                if (index < itemCount)
                                {
                                    // Existing grid children are reused in order. New ones are
                                    // cloned only when more entries are needed, and any unused
                                    // children are hidden below.
                                    mgItem = mNpcGrid.transform.GetChild(index++).GetComponent<UIMainGeneralItem>();
                                }
                                else
                                {
                                    mgItem = UIBase.Instantiate(mNpcTemp.gameObject, mNpcGrid.transform, mNpcTemp.name).GetComponent<UIMainGeneralItem>();
                                }
                                if (!mgItem.gameObject.activeSelf)
                                {
                                    mgItem.gameObject.SetActive(true);
                                }

                                // The name encodes the template id and index, e.g.
                                // "npcItem_1203_0", and OnClickEvent parses it back.
                                mgItem.name = String.Format("npcItem_{0}_{1}", enumer.Current.Key, i);
                                if (lstNpcInfo[i].type == eWorldMapNpcShowType.npc)
                                {
                                    mgItem.mDes.text = String.Format("{0}{1}", item.name, String.IsNullOrEmpty(item.desc) ? "" : String.Format("[00ffff]({0})[-]", item.desc));
                                }
                                else if (lstNpcInfo[i].type == eWorldMapNpcShowType.monster)
                                {
                                    mgItem.mDes.text = item.name;
                                }
                            }
                        }
                    }
                }
            }
        }
        while (index < itemCount)
        {
            mNpcGrid.transform.GetChild(index++).gameObject.SetActive(false);
        }
        mNpcGrid.Reposition();
        mNpcScrollView.ResetPosition();

        if (type == eWorldMapNpcShowType.monster)
        {
            mNpcBtn.normalSprite = "ts_btn02";
            mMonsterBtn.normalSprite = "ts_btn01";
        }
        else
        {
            mNpcBtn.normalSprite = "ts_btn01";
            mMonsterBtn.normalSprite = "ts_btn02";
        }
    }

    UISprite GetSpr()
    {
        UISprite spr = null;
        if (mCacheMarkSpr.Count == 0)
        {
            spr = UIBase.Instantiate(mMarkSprTemp.gameObject, mMarkSprTemp.transform.parent, mMarkSprTemp.name).GetComponent<UISprite>();
        }
        else
        {
            spr = mCacheMarkSpr.Dequeue();
        }
        if (!spr.gameObject.activeSelf)
        {
            spr.gameObject.SetActive(true);
        }
        return spr;
    }

    UILabel GetLabel()
    {
        UILabel label = null;
        if (mCacheMarkLabel.Count == 0)
        {
            label = UIBase.Instantiate(mMarkLabelTemp.gameObject, mMarkLabelTemp.transform.parent, mMarkLabelTemp.name).GetComponent<UILabel>();
        }
        else
        {
            label = mCacheMarkLabel.Dequeue();
        }
        if (!label.gameObject.activeSelf)
        {
            label.gameObject.SetActive(true);
        }
        return label;
    }

    WorldMapShowInfo GetTeammateInfo(Npc npc)
    {
        WorldMapShowInfo info = new WorldMapShowInfo();
        if (npc.IsMainPlayer())
        {
            info.type = eWorldMapNpcShowType.self;
        }
        else
        {
            info.type = eWorldMapNpcShowType.teammate;
        }
        info.spr = GetSpr();
        info.spr.spriteName = GetSpriteName(info.type);
        info.spr.MakePixelPerfect();
        info.npc = npc;
        return info;
    }

    void OnDrag(GameObject obj, Vector2 delta)
    {
        Vector3 pos = new Vector3(delta.x, delta.y, 0) + this.mMapOffsetObj.transform.localPosition;
        this.mMapOffsetObj.transform.localPosition = OffsetLimit(pos);

        mLastDragTime = Time.time;
    }

    float mLastDragTime = 0;

    void LateUpdate()
    {
        var enumer = mServerNpc.GetEnumerator();
        Vector3 selfInfoPos = Vector3.zero;
        while (enumer.MoveNext())
        {
            var info = enumer.Current.Value;
            if (info.type == eWorldMapNpcShowType.self)
            {
                // Depth order is: self 9 above teammates 8 above static markers 6.
                info.spr.depth = 9;
                info.spr.transform.localPosition = GetWorldToUIPos(info.npc.GetPosition());
                // The actor's world yaw is negated to turn the sprite, since UI z-rotation runs
                // counter to Unity's y-rotation.
                info.spr.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -(info.npc.GetActor() ? info.npc.GetActor().transform.eulerAngles.y : 0)));
                selfInfoPos = info.spr.transform.localPosition;
            }
            else if (info.type == eWorldMapNpcShowType.teammate)
            {
                info.spr.depth = 8;
                info.spr.transform.localPosition = GetWorldToUIPos(info.npc.GetPosition());
                info.spr.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -(info.npc.GetActor() ? info.npc.GetActor().transform.eulerAngles.y : 0)));
            }
            else
            {
                info.spr.depth = 6;
            }
        }
        Vector3 curPos = Player.me.GetNpc().DisplayPos;
        // If there has been no drag for 5 seconds, the map eases back to centre on the player's
        // marker, moving 5 times the remaining offset per second and clamped to the drag limits.
        // Negation is needed because the canvas must move opposite to the marker.
        if ((Time.time - mLastDragTime) > 5)
        {
            selfInfoPos = -OffsetLimit(selfInfoPos);
            var offset = selfInfoPos - mMapOffsetObj.transform.localPosition;
            mMapOffsetObj.transform.localPosition = mMapOffsetObj.transform.localPosition + offset * Time.deltaTime * 5;
        }
    }

    Vector3 OffsetLimit(Vector3 offset)
    {
        //X
        if (offset.x > 0 && offset.x > mMapUIOffset.x)
        {
            offset.x = mMapUIOffset.x;
        }
        else if (offset.x < 0 && offset.x < -mMapUIOffset.x)
        {
            offset.x = -mMapUIOffset.x;
        }
        //Y
        if (offset.y > 0 && offset.y > mMapUIOffset.y)
        {
            offset.y = mMapUIOffset.y;
        }
        else if (offset.y < 0 && offset.y < -mMapUIOffset.y)
        {
            offset.y = -mMapUIOffset.y;
        }
        return offset;
    }

    //摸拟跑去一个地方
    void GotoPos(int mapId, int posX, int posY, AutoPathCallBack callback = null, bool serverPos = true)
    {
        Vector3 unityPos = Vector3.zero;
        if (serverPos)
        {
            // Server coordinates are converted using the current map, not the mapId argument.
            unityPos = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, posX, posY);
        }
        else
        {
            unityPos = new Vector3(posX, 0, posY);
        }
        MapPos sPos = new MapPos();
        sPos.mapId = mapId;
        sPos.posX = (int)unityPos.x;
        sPos.posY = (int)unityPos.z;
        AutoTask.StopTask(false);
        AutoPath.GotoPos(sPos, callback);
        ShowPath(unityPos);
    }


    //摸拟跑去一个Npc
    void GotoNpc(int tempId, int index = 0)
    {
        var mapNpcPos = MapManager.Instance.dicMapNpcPos;
        if (mapNpcPos.ContainsKey(LevelManager.currentMapId))
        {
            var npcPosByTemplate = mapNpcPos[LevelManager.currentMapId];
            if (npcPosByTemplate.ContainsKey(tempId))
            {
                if (npcPosByTemplate[tempId].Count > index)
                {
                    var npc = NpcSetting.LoadNpcTemplateData(tempId);
                    AutoPathCallBack.Callback_AutoPath fp = null;
                    // NPCs of kind 3 use AutoPath's NPC callback on arrival. All others use
                    // FinishAutoPath, which only clears the drawn path.
                    if (npc != null && npc.byKind == 3)
                    {
                        fp = AutoPath.CBNpc;
                    }
                    else
                    {
                        fp = FinishAutoPath;
                    }
                    GotoPos(LevelManager.currentMapId, (int)npcPosByTemplate[tempId][index].posX, (int)npcPosByTemplate[tempId][index].posY, new AutoPathCallBack(fp, tempId, eAutoPathTargetType.npc));
                }
            }
        }
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
        {
            isShiftDown = true;
        }
        else
        {
            isShiftDown = false;
        }
    }

    UITextureContext mapTex;
    bool isShiftDown;

    void TryGoToPos()
    {
        if (AutoForcePath.instance.IsForcePath)//是否可以移动判断
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("ForbidMoveForceMove"));
            return;
        }
        List<MapPos> brjPath;
        float mi;
        Vector3 dstPos = GetUIToWorldPos();
        // A path is only attempted when a route exists, i.e. the computed path is non-empty.
        AutoPath.CalcPos2Pos(AutoPath.GetMyPos(), new MapPos { mapId = LevelManager.currentMapId, posX = dstPos.x, posY = dstPos.y }, out brjPath, out mi);
        if (brjPath.Count > 0)
        {
            PlayerManager.Instance.OnClickStopMainPlayerAI();
            GotoPos(LevelManager.currentMapId, (int)dstPos.x, (int)dstPos.y, new AutoPathCallBack(FinishAutoPath, -1, eAutoPathTargetType.pos), false);
        }
    }

    void ShowPath(Vector3 dstPos)
    {
        GridMapMgr mGridMapMgr = ResourceManager<TextAsset, GridMapMgr>.GetInstance();
        GridMap mGridMap = mGridMapMgr.GetCurrGridMap();
        if (mGridMap == null) return;

        GridData tGridData = mGridMap.GetCellAt(dstPos);
        dstPos.y = tGridData != null ? tGridData.avgHeight : 0;

        Vector3 myPos = Player.me.GetNpc().GetPosition();
        Vector3[] navPath = Player.me.CalculatePath(myPos, dstPos);
        // If navigation finds no route, the old path is left on screen unchanged.
        if (navPath.Length == 0)
            return;
        List<Vector3> allPos = new List<Vector3>();
        allPos.AddRange(navPath);
        allPos.Add(dstPos);

        // The previous path's markers go back to the pool before new ones are taken, so repeated
        // clicks reuse the same sprites.
        for (int i = 0; i < mAutoPaths.Count; i++)
        {
            ReleaseResource(mAutoPaths[i]);
        }
        mAutoPaths.Clear();

        List<Vector3> cache = allPos;
        allPos = new List<Vector3>();

        // The step size along the path is chosen so that consecutive path markers land about 20 UI
        // units apart, whatever the map scale.
        float offset = 20.0f / mXratio;
        while (cache.Count > 0)
        {
            Vector3 dir = cache[0] - myPos;
            float dis = dir.magnitude;
            dir.Normalize();
            myPos += dir * offset;
            //判断角色是否已经过了该点
            bool need = false;
            // Once the stepped position has passed the current waypoint, the direction to it flips
            // by much more than 10 degrees; a waypoint where the position already stands (the
            // path's first corner) gives no direction. The position then snaps to the waypoint and
            // the waypoint is consumed, so the loop always advances and ends.
            if (dis < 0.1f || Vector3.Angle(dir, cache[0] - myPos) > 10.0f)
            {
                myPos = cache[0];
                need = true;
            }
            Vector3 uiPos = GetWorldToUIPos(myPos);
            // Steps taken when already within 0.1 of the waypoint add no marker.
            if (dis > 0.1f)
            {
                if (allPos.Count > 1)
                {
                    Vector3 curr = allPos[allPos.Count - 1];
                    Vector3 prev = allPos[allPos.Count - 2];
                    float angle = Vector3.Angle(curr - prev, uiPos - curr);
                    // When a marker would lie nearly in line with the previous two and closer than
                    // 10 UI units, the last marker is replaced rather than stacked. This keeps
                    // straight runs sparse.
                    if (angle < 5.0f)//角度很小的时候就不用一直存加载过的
                    {
                        //距离小于10，移除
                        if ((uiPos - curr).magnitude < 10.0f)
                        {
                            allPos.RemoveAt(allPos.Count - 1);
                        }
                    }
                }
                allPos.Add(uiPos);
            }
            if (need)
            {
                cache.RemoveAt(0);
            }
        }
        for (int i = 0; i < allPos.Count; i++)
        {
            WorldMapShowInfo info = new WorldMapShowInfo();
            // The last point, which is dstPos appended after the nav path, gets the target sprite.
            // All earlier points get path-dot sprites.
            if (i + 1 == allPos.Count)
            {//终点
                info.type = eWorldMapNpcShowType.target; ;
            }
            else
            {//路径点
                info.type = eWorldMapNpcShowType.targetpath;
            }
            info.spr = GetSpr();
            info.spr.spriteName = GetSpriteName(info.type);
            info.spr.MakePixelPerfect();
            Vector3 realPos = allPos[i];
            info.spr.transform.localPosition = realPos;
            info.spr.transform.localRotation = Quaternion.identity;
            mAutoPaths.Add(info);
        }
    }

    void ReleaseResource(WorldMapShowInfo info)
    {
        if (info.spr)
        {
            // Widgets are pooled and hidden rather than destroyed, so the info object must not be
            // used afterwards.
            mCacheMarkSpr.Enqueue(info.spr);
            info.spr.gameObject.SetActive(false);
        }
        if (info.label)
        {
            mCacheMarkLabel.Enqueue(info.label);
            info.label.gameObject.SetActive(false);
        }
    }

    //寻路结束之后清除走路的路径
    public static void FinishAutoPath(int param)
    {
        // This is static because it is passed as a path callback; it reaches this instance through
        // the open window. It does nothing if the window is not open.
        UIWorldMap window = UIManager.Instance.GetUIByName("UIWorldMap") as UIWorldMap;
        if (window)
        {
            for (int i = 0; i < window.mMapWorld.mAutoPaths.Count; i++)
            {
                window.mMapWorld.ReleaseResource(window.mMapWorld.mAutoPaths[i]);
            }
            window.mMapWorld.mAutoPaths.Clear();
        }
    }

    /// <summary>
    /// 初始化地图信息
    /// </summary>
    void InitMapInfo()
    {
        MapSettingInfo curInfo = LevelManager.loadMapInfo;
        if (curInfo != null)
        {
            mMapName = curInfo.name;
            mMapStartOffset = new Vector3(curInfo.offsetX, 0, curInfo.offsetY);
            this.mMapPosOffset = curInfo.mapOffset;
            // If width and mapSizeX are both integers, this is integer division and the ratio is
            // truncated before it is stored as a float. Every UI/world conversion depends on this
            // ratio.
            this.mXratio = this.mMapTexture.width / curInfo.mapSizeX;
            this.mYratio = this.mMapTexture.height / curInfo.mapSizeY;


            this.mMarkSprTemp.transform.parent.localPosition = Vector3.zero;

            if (mapTex != null)
            {
                mapTex.Release();
            }

            string texName = string.Format("{0}_w", curInfo.miniMapRes);
            mapTex = UIHelper.LoadTex("minimap/" + texName, texName, mMapTexture);
        }
    }

    //加载回调
    static void ResourceLoadCallback(UnityEngine.Object obj, string abName, string resName, System.Object arg)
    {
        UIMapWrold menu = arg as UIMapWrold;
        if (menu)
        {
            string[] resNameSplit = resName.Split('_');
            if (!(resNameSplit[0].Equals("mapbg")))
            {
                menu.mMapTexture.mainTexture = obj as Texture;
                menu.mMapTexture.MakePixelPerfect();
            }
        }
        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Release(abName, resName, obj, true);
    }

    /// <summary>
    /// 将世界坐标转换为UI坐标
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    Vector3 GetWorldToUIPos(Vector3 pos)
    {
        int halfMapSize = MapSize / 2;
        // Maps a world position onto the map canvas: subtract both origin offsets, scale by the
        // display ratio, then shift by half of MapSize so that the map's corner sits at -512.
        // World z becomes UI y.
        pos.x = (pos.x - mMapStartOffset.x - mMapPosOffset.x) * this.mXratio - halfMapSize;
        pos.z = (pos.z - mMapStartOffset.z - mMapPosOffset.y) * this.mYratio - halfMapSize;
        return new Vector3(pos.x, pos.z, 0);
    }

    /// <summary>
    /// 将UI坐标转换为世界坐标
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    Vector3 GetUIToWorldPos()
    {
        Vector3 curMousePos = this.mMarkSprTemp.transform.parent.worldToLocalMatrix.MultiplyPoint3x4(UICamera.lastWorldPosition);
        int halfMapSize = MapSize / 2;
        // This is the inverse of GetWorldToUIPos, applied to the last click point in the marker
        // parent's local space. The result keeps world z in its y field, which is why callers read
        // dstPos.y as a map coordinate.
        curMousePos.x = (curMousePos.x + halfMapSize) / this.mXratio + mMapStartOffset.x + mMapPosOffset.x;
        curMousePos.y = (curMousePos.y + halfMapSize) / this.mYratio + mMapStartOffset.z + mMapPosOffset.y;
        return curMousePos;
    }

    string GetSpriteName(eWorldMapNpcShowType type)
    {
        switch (type)
        {
            case eWorldMapNpcShowType.npc:
                {
                    return "dt_17";
                }
            case eWorldMapNpcShowType.monster:
                {
                    return "dt_15";
                }
            case eWorldMapNpcShowType.boss:
                {
                    return "dt_23";
                }
            case eWorldMapNpcShowType.teleporter:
                {
                    return "dt_13";
                }
            case eWorldMapNpcShowType.target:
                {
                    return "dt_12";
                }
            case eWorldMapNpcShowType.targetpath:
                {
                    return "dt_16";
                }
            case eWorldMapNpcShowType.self:
                {
                    return "dt_11";
                }
            case eWorldMapNpcShowType.teammate:
                {
                    return "dt_24";
                }
        }
        // Types with no icon return an empty sprite name.
        return "";
    }
}
