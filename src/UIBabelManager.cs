/*
 * Singleton holding the layer table and the player's progress through it. LoadBabelData fills
 * layer rows from tab data; OnInit registers TTTMsg with RankSystem and requests the rank board,
 * and TTTMsg reads the player's and the top player's layers from the rank JSON. OnStart then
 * builds per-layer states, the next layer's row, the three node layers and bar fills before
 * invoking the stored callback, after which the panels query the helpers here. IsDestory(true) on
 * window close unregisters the handler so the next open can register it again.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Networking;


public class UIBabelManager : Singleton<UIBabelManager>
{
    /// <summary>
    /// Task whose per-layer values give each layer's pass state in CheckBabelStateType.
    /// </summary>
    int taskId = 3192;

    /// <summary>
    /// Layers per group: the center strip shows one group, and node layers fall on multiples of
    /// this.
    /// </summary>
    int subsectionCount = 10;

    Callback callback;

    /// <summary>
    /// If the top player is more than this many layers ahead, fixed nodes are used; it is also the
    /// lowest middle node.
    /// </summary>
    public int disparityLayer = 20; 

    /// <summary>
    /// rankMenuId opens the rank window; rankId is the board requested and read in TTTMsg.
    /// </summary>
    public int rankMenuId = 14;
    public int rankId = 10;

    /// <summary>
    /// isFirst is true while TTTMsg is unregistered; isInit lets TTTMsg run only once per
    /// registration.
    /// </summary>
    bool isFirst = true;

    bool isDestory = true;

    bool isInit = true;

    string tttMsg = "TTTMsg";

    private Dictionary<int, UIBabelData> babelDataDic = new Dictionary<int, UIBabelData>();

    private Dictionary<int, UIBabelType> babelDataStateDic = new Dictionary<int, UIBabelType>();

    /// <summary>
    /// Public view of progressValueLocal; the setter ignores its value, and ProgressValue refills
    /// the list in place.
    /// </summary>
    public List<float> progressValue { get { return progressValueLocal; } private set { } }

    private List<float> progressValueLocal = new List<float>();

    /// <summary>
    /// Three ascending node layers splitting the progress into three segments; rebuilt by
    /// ProgressThreeValue.
    /// </summary>
    public List<int> threeValue { get; private set; }

    /// <summary>
    /// Row of currLayerUI, set in OnStart and read by the level and battle point checks.
    /// </summary>
    public UIBabelData currUIBabelData { get; private set; }
    /// <summary>
    /// currLayerUI is currLayer + 1, capped at the layer count; with no rank entry both are 1.
    /// </summary>
    public int currLayerUI { get; private set; }
    public int currLayer { get; private set; }
    /// <summary>
    /// Top rank entry's layer; falls back to currLayer when the board is empty or the entry's JSON
    /// lacks a field.
    /// </summary>
    public int firstPlayerLayer { get; private set; }
    public string firstPlayerName { get; private set; }
    public int firstPlayerJob { get; private set; }

    /// <summary>
    /// Stores the callback for OnStart and requests the rank board; the panels fill only after the
    /// rank handler runs.
    /// </summary>
    public void OnInit(Callback callback)
    {
        IsDestory(false);

        this.callback = callback;

        //向服务器发请求 排行榜当前所在层
        RankSystem.Instance.ReqRank(rankId);
    }

    private void TTTMsg()
    {
        // Armed at registration and cleared here, so further rank messages do not rebuild the
        // state.
        if (!isInit) return;
        isInit = false;

        int rankNum = RankSystem.Instance.GetMyRank(rankId);

        Debug.Log("通天塔當前所在排名：" + rankNum);
        //当前所在层
        RankDataCache rankDataCache = RankSystem.Instance.GetRankData(rankId);

        // Rank 0 means the player has no entry on the board.
        if (rankNum == 0) { currLayer = 1; currLayerUI = 1; }
        else
        {
            // Row rankNum - 1 is the player's; column 3 holds escaped JSON with n (name), v
            // (layer) and job. For v = 12, currLayer is 12 and currLayerUI 13.
            JSONObject json = new JSONObject(Regex.Unescape(rankDataCache.jRankList.list[rankNum - 1][3].str));

            if (json != null && json["n"] != null && json["v"] != null && json["job"] != null)
            {
                currLayer = (int)json["v"].n;

                currLayerUI = currLayer + 1;
            }
        }
        Debug.Log("通天塔當前所在層：" + currLayer +"   "+currLayerUI);

        // With a 100-row table, a currLayerUI of 101 becomes 100, so the last layer stays
        // selected.
        currLayerUI = currLayerUI > babelDataDic.Count ? babelDataDic.Count : currLayerUI;

        // Default used when the top row is missing or incomplete.
        firstPlayerLayer = currLayer;

        if (rankDataCache.jRankList.list != null && rankDataCache.jRankList.list.Count > 0)
        {
            JSONObject json = new JSONObject(Regex.Unescape(rankDataCache.jRankList.list[0][3].str));

            if (json != null && json["n"] != null && json["v"] != null && json["job"] != null)
            {
                firstPlayerJob = (int)json["job"].n;
                firstPlayerName = json["n"].str;
                firstPlayerLayer = (int)json["v"].n;
            }
        }
        OnStart();
    }

    /// <summary>
    /// Order matters: states first for IsLock, then the current row for requirement checks, then
    /// nodes before fills, and only then the UI callback.
    /// </summary>
    private void OnStart()
    {
        OnInitState();
        OnInitRankInfo();
        OnInitUIValue();
        callback();
    }

    /// <summary>
    /// false registers TTTMsg and arms it; true unregisters and disarms it. Each branch acts only
    /// on a change of isFirst, so repeated calls with the same value do nothing.
    /// </summary>
    public void IsDestory(bool isDestory)
    {
        this.isDestory = isDestory;
        if (isDestory)
        {
            if (!isFirst)
            {
                RankSystem.Instance.RemoveMsgCallBack(tttMsg);
                isFirst = true;
                isInit = false;
            }
        }
        else
        {
            if (isFirst)
            {
                RankSystem.Instance.AddMsgCallBack(tttMsg, TTTMsg);
                isFirst = false;
                isInit = true;
            }
        }
    }

    private void OnInitUIValue()
    {
        ProgressThreeValue();
        ProgressValue(ref progressValueLocal);
    }

    /// <summary>
    /// Sends only the join command and null to the server script; no layer is passed.
    /// </summary>
    public void BeginNextChallenge()
    {
        RemoteProcedureCall.CallServerScript("TongTianTaCmd",
         new object[] 
         { 
            "join",
            null
         });
    }

    private void OnInitRankInfo()
    {
        currUIBabelData = GetBabelData(currLayerUI);
    }

    private void OnInitState()
    {
        babelDataStateDic.Clear();

        List<int> idList = new List<int>(babelDataDic.Keys);

        // Iterates a snapshot of the keys so every loaded layer gets a state.
        for (int i = 0; i < babelDataDic.Count; i++)
        {
            CheckBabelStateType(idList[i]);
        }
    }

    /// <summary>
    /// Maps the task value for layer id: 0 none, 1 first, 2 ordinary; any other value stays none,
    /// and ids not in the table are ignored.
    /// </summary>
    public void CheckBabelStateType(int id)
    {
        if (!babelDataDic.ContainsKey(id)) return;

        UIBabelType type = UIBabelType.none;

        switch (Player.me.GetTaskValue(taskId, id))
        {
            case 0: type = UIBabelType.none; break;
            case 1: type = UIBabelType.first; break;
            case 2: type = UIBabelType.ordinary; break;
        }

        if (babelDataStateDic.ContainsKey(id))
            babelDataStateDic[id] = type;
        else
            babelDataStateDic.Add(id, type);
    }

    /// <summary>
    /// The indexer throws if currLayerUI has no state, as before OnStart or with an empty table.
    /// </summary>
    public UIBabelType GetCurrLayerStateType()
    {
        return babelDataStateDic[currLayerUI];
    }

    /// <summary>
    /// Rebuilds the table from row 3 through the last row inclusive; list columns split on ';',
    /// literal \n sequences become line breaks, and a duplicate GuanKaId makes Add throw.
    /// </summary>
    public void LoadBabelData(byte[] data)
    {
        TabFileEx tFile = new TabFileEx(data);

        babelDataDic.Clear();

        for (int r = 3; r <= tFile.rows; ++r)
        {
            UIBabelData uiBabelData = new UIBabelData()
            {
                guanKaId = tFile.GetInteger(r, "GuanKaId", 0),
                guanKaName = tFile.GetString(r, "GuanKaName", ""),
                guanKaType = tFile.GetInteger(r, "GuanKaType", 0),
                levelLimit = tFile.GetInteger(r, "LevelLimit", 0),
                pointLimit = tFile.GetInteger(r, "PointLimit", 0),
                function = tFile.GetString(r, "Function", ""),
                npcInfo = tFile.GetString(r, "NpcInfo", "").Split(';'),
                limitedTime = tFile.GetString(r, "LimitedTime", ""),
                firstPassContent = tFile.GetString(r, "FirstPassContent", "").Replace("\\n", "\n"),
                firstPassProp = tFile.GetString(r, "FirstPassProp", "").Split(';'),
                ordinaryPassProp = tFile.GetString(r, "OrdinaryPassProp", "").Split(';'),
                ordinaryPassContent = tFile.GetString(r, "OrdinaryPassContent", "").Replace("\\n", "\n"),
            };

            babelDataDic.Add(uiBabelData.guanKaId, uiBabelData);
        }
    }

    public int IsHaveChallenge()
    {
        if (IsGreaterCurrLevel())
        {
            return 1;
        }
        else if (IsGreaterCurrRepair())
        {
            return 2;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// True when the player's level is below the limit; an equal level passes.
    /// </summary>
    public bool IsGreaterCurrLevel()
    {
        if (currUIBabelData.levelLimit <= Player.me.GetLevel()) return false;

        return true;
    }

    /// <summary>
    /// True when the player's battle point is below the limit; an equal value passes.
    /// </summary>
    public bool IsGreaterCurrRepair()
    {
        if (currUIBabelData.pointLimit <= Player.me.curBattlePoint) return false;

        return true;
    }

    /// <summary>
    /// currLayerUI is never locked; any other id throws if it has no state.
    /// </summary>
    public bool IsLock(int guankaId)
    {
        return babelDataStateDic[guankaId] == UIBabelType.none && guankaId != currLayerUI;
    }

    /// <summary>
    /// Type 2 marks a boss layer.
    /// </summary>
    public bool IsBossType(int typeId) { return typeId == 2; }

    public bool IsCurrLayer(int currLayer)
    {
        return currLayerUI == currLayer;
    }

    public bool IsShowFirstPlayer()
    {
        // Compares against currLayer, not currLayerUI.
        return firstPlayerLayer > currLayer;
    }

    public bool IsGreaterCurrLayer(int currLayer)
    {
        return currLayer > currLayerUI;
    }

    /// <summary>
    /// False when currLayer equals any node layer.
    /// </summary>
    public bool IsShowProgressEff()
    {
        bool b = true;
        for (int i = 0; i < threeValue.Count; i++)
        {
            if(currLayer == threeValue[i])
            {
                b = false;
                break;
            }
        }
        return b;
    }

    /// <summary>
    /// Index of the node equal to currLayer, or -1.
    /// </summary>
    public int IsThreeNodeMe()
    {
        for (int i = 0; i < threeValue.Count; i++)
        {
            if (threeValue[i] == currLayer) return i;
        }

        return -1;
    }

    /// <summary>
    /// Index of the node equal to firstPlayerLayer, or -1.
    /// </summary>
    public int IsThreeNodeFirst()
    {
        for (int i = 0; i < threeValue.Count; i++)
        {
            if (threeValue[i] == firstPlayerLayer) return i;
        }

        return -1;
    }
    
    /// <summary>
    /// All three branches equal height * value - height / 2, moving from the widget center along y:
    /// height 200 with value 0.75 gives +50, with 0.25 gives -50.
    /// </summary>
    public Vector3 LocationPosition(Vector3 center, float height, float value)
    {
        return center + new Vector3(0,
                                    value == 0.5 ? 0 : value > 0.5 ? height * value - height / 2 : -(height / 2 - height * value) );
    }

    /// <summary>
    /// Index of the first segment below full, or -1 when all three are full.
    /// </summary>
    public int GetProgressNotOne()
    {
        for (int i = 0; i < progressValue.Count; i++)
        {
            if (1 > progressValue[i]) return i;
        }
        return -1;
    }

    /// <summary>
    /// If the top player is more than disparityLayer ahead or at the same layer, fixed nodes 50,
    /// 100, 150 are used; otherwise nodes center on the top player's ten-layer block.
    /// </summary>
    private void ProgressThreeValue()
    {
        if (threeValue == null)
            threeValue = new List<int>();
        else
            threeValue.Clear();

        if (firstPlayerLayer > (currLayer + disparityLayer) || firstPlayerLayer == currLayer)
        {
            threeValue.Add(50);
            threeValue.Add(100);
            threeValue.Add(150);
        }
        else
        {
            // Top layer 37 gives block 30 and nodes 20, 30, 40; 12 gives block 10, raised to 20,
            // so 10, 20, 30; a block equal to a count of 100 becomes 90, giving 80, 90, 100.
            int integer = (firstPlayerLayer / subsectionCount) * subsectionCount;

            if (integer == babelDataDic.Count)
                integer = babelDataDic.Count - 10;
            else if (integer < disparityLayer)
                integer = disparityLayer;

            threeValue.Add(integer - 10);
            threeValue.Add(integer);
            threeValue.Add(integer + 10);
        }
    }

    /// <summary>
    /// Fills for the top player's layer as flat (index, fill) pairs for each segment below 1; fills
    /// [1, 0.5, 0] give [1, 0.5, 2, 0].
    /// </summary>
    public List<float> FirstPlayerProgressValue()
    {
        List<float> progressValues = new List<float>();

        // Any value other than -1 selects firstPlayerLayer; the 1 only acts as that selector.
        ProgressValue(ref progressValues, 1);
        List<float> values = new List<float>();
        for (int i = 0; i < progressValues.Count; i++)
        {
            if (progressValues[i] < 1)
            {
                values.Add(i);
                values.Add(progressValues[i]);
            }
        }
        return values;
    }

    /// <summary>
    /// Needs threeValue built first. Segments before the layer's are 1, its own holds the fraction,
    /// later ones 0: with nodes 20, 30, 40, layer 25 gives [1, 0.5, 0] and 35 gives [1, 1, 0.5];
    /// past the last node the third value exceeds 1.
    /// </summary>
    private void ProgressValue(ref List<float> progressValueTemp, int layer = -1)
    {
        int shownLayer = layer == -1 ? currLayer : firstPlayerLayer;

        if (progressValueTemp == null)
            progressValueTemp = new List<float>();
        else
            progressValueTemp.Clear();

        // The first segment runs from layer 0, so layer 10 with first node 20 gives 0.5.
        if (shownLayer < threeValue[0])
        {
            progressValueTemp.Add((float)shownLayer / threeValue[0]);
            progressValueTemp.Add(0);
            progressValueTemp.Add(0);

        }
        else if (shownLayer < threeValue[1])
        {
            progressValueTemp.Add(1);
            progressValueTemp.Add((float)(shownLayer - threeValue[0]) / (threeValue[1] - threeValue[0]));
            progressValueTemp.Add(0);
        }
        else
        {
            progressValueTemp.Add(1);
            progressValueTemp.Add(1);
            progressValueTemp.Add((float)(shownLayer - threeValue[1]) / (threeValue[2] - threeValue[1]));
        }
    }

    /// <summary>
    /// Null for an id not in the table.
    /// </summary>
    public UIBabelData GetBabelData(int guankaId)
    {
        if (!babelDataDic.ContainsKey(guankaId)) return null;

        return babelDataDic[guankaId];
    }

    public UIBabelData GetBabelDataByCurrLayer()
    {
        if (!babelDataDic.ContainsKey(currLayerUI)) return null;

        return babelDataDic[currLayerUI];
    }

    /// <summary>
    /// Group index from currLayerUI: layers 1-10 map to 0 and 11-20 to 1, so 15 selects layers 11
    /// to 20.
    /// </summary>
    public List<UIBabelData> GetBabelDataListByCurrLayer()
    {
        return GetBabelDataList((currLayerUI -1) / subsectionCount);
    }

    /// <summary>
    /// Returns ids startInt + 1 to endInt clipped to the count, so count 95 and index 9 give 91 to
    /// 95; null when the start is at or past the count. Each id is looked up directly, so ids must
    /// run 1 to count.
    /// </summary>
    private List<UIBabelData> GetBabelDataList(int index)
    {
        int startInt = subsectionCount * index;
        int endInt = startInt + subsectionCount;

        if (startInt < babelDataDic.Count)
        {
            List<UIBabelData> infos = new List<UIBabelData>();

            if (endInt > babelDataDic.Count)
                endInt = babelDataDic.Count;


            for (int i = startInt + 1; i <= endInt; i++)
            {
                infos.Add(babelDataDic[i]);
            }
            return infos;
        }
        return null;
    }

    /// <summary>
    /// Only the table is cleared; LoadBabelData must run again before the screen is used.
    /// </summary>
    public override void Release()
    {
        babelDataDic.Clear();
        base.Release();        
    }
}

/// <summary>
/// One row of the layer table; array fields hold ';'-split entries, and each reward entry is a
/// comma list read by UIBabelRight.
/// </summary>
public class UIBabelData
{
    public int guanKaId;
    public string guanKaName;
    public int guanKaType;
    public int levelLimit;
    public int pointLimit;
    public string function;
    public string[] npcInfo;
    public string limitedTime;
    public string firstPassContent;
    public string[] firstPassProp;
    public string[] ordinaryPassProp;
    public string ordinaryPassContent;
}
