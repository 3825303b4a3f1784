/*
 * Holds the static data behind the NPC window: two lookup tables read from tab files, and the
 * latest HongmengAmuletTwoData parsed from a server Lua table. LoadItemNpc and LoadCultivate fill
 * dictionaries keyed by item index string, which are read back through the two Get methods. OnInit
 * and AnalyzeToData2 both parse a table into the shared static data, and only OnInit broadcasts it
 * to the open window. State forwards error codes under a second message name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class UIHongMengTwoData:UIData
{

    /// <summary>
    /// Keyed by the ItemId column; a later row with the same ItemId replaces an earlier one.
    /// </summary>
    static Dictionary<string, HongMengLocalItemNpcData> localItemNpcData = new Dictionary<string, HongMengLocalItemNpcData>();
    static Dictionary<string, HongMengLocalCultivateData> localCultivateData = new Dictionary<string, HongMengLocalCultivateData>();
    public static void LoadItemNpc(byte[] data)
    {
        TabFileEx tff = new TabFileEx(data);
        localItemNpcData.Clear();
        // Rows are read from 3 up to tff.rows inclusive; rows before 3 are not read as data.
        for (int i = 3; i <= tff.rows; i++)
        {
            HongMengLocalItemNpcData localData =new HongMengLocalItemNpcData();
            localData.id = tff.GetInteger(i, "ID", 0);
            localData.itemId = tff.GetString(i, "ItemId", "");
            localData.monsterResources = tff.GetString(i, "MonsterResources", "");
            // CoordinatesAngle holds a position and a rotation separated by ';', each as three
            // comma-separated floats. For example, '1,2,3;0,180,0' gives position (1,2,3) and
            // rotation (0,180,0). The invariant culture makes '.' the decimal point on any locale.
            // A cell without both parts, or with fewer than three numbers in a part, throws.
            string[] poss = tff.GetString(i, "CoordinatesAngle", "").Split(new char[] { ';' } );
            string[] pos = poss[0].Split(new char[] { ',' });
            string[] rot = poss[1].Split(new char[] { ',' });
            localData.m_cameraPos = new Vector3(float.Parse(pos[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(pos[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(pos[2], System.Globalization.CultureInfo.InvariantCulture));
            localData.m_cameraRot = new Vector3(float.Parse(rot[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(rot[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(rot[2], System.Globalization.CultureInfo.InvariantCulture));
            localData.m_cameraFieldOfView = tff.GetFloat(i, "CameraFieldOfView", 0f);
            localData.level = tff.GetInteger(i, "Level", 0);
            localData.type = tff.GetInteger(i, "Type", 0);
            // Four lines are stored for every row, empty when a column is missing, so a speakInfo
            // from 0 to 3 always indexes a line.
            localData.lines = new List<string>();
            localData.lines.Add(tff.GetString(i, "Lines0", ""));
            localData.lines.Add(tff.GetString(i, "Lines1", ""));
            localData.lines.Add(tff.GetString(i, "Lines2", ""));
            localData.lines.Add(tff.GetString(i, "Lines3", ""));
            localData.fightSingle = tff.GetString(i, "FightSingle", "");
            localData.fightteam = tff.GetString(i, "Fightteam", "");
            localData.series = tff.GetString(i, "Series", "");
            localData.variation = tff.GetString(i, "Variation", "");
            localItemNpcData[localData.itemId]=localData;
        }

    }
    public static void LoadCultivate(byte[] data)
    {
        TabFileEx tff = new TabFileEx(data);
        localCultivateData.Clear();
        for (int i = 3; i <= tff.rows; i++)
        {
            HongMengLocalCultivateData localData = new HongMengLocalCultivateData();
            localData.id = tff.GetInteger(i, "ID", 0);
            localData.itemId = tff.GetString(i, "ItemId", "");
            localData.haveEffect = tff.GetString(i, "HaveEffect", "");
            localData.series = tff.GetString(i, "Series", "");
            localData.jin = tff.GetInteger(i, "Jin", 0);
            localData.mu = tff.GetInteger(i, "Mu", 0);
            localData.shui = tff.GetString(i, "Shui", "");
            localData.huo = tff.GetString(i, "Huo", "");
            localData.tu = tff.GetString(i, "Tu", "");
            
            localData.levelChange = tff.GetString(i, "LevelChange", "");
            localData.dropChance = tff.GetString(i, "DropChance", "");
            localCultivateData[localData.itemId] = localData;
        }

    }
    /// <summary>
    /// Returns null for an unknown id instead of throwing.
    /// </summary>
    public static HongMengLocalCultivateData GetLocalCultivateDataByItemId(string id)
    {
        if (localCultivateData.ContainsKey(id))
        {
            return localCultivateData[id];
        }

        return null;
    }

    public static HongMengLocalItemNpcData GetLocalNpcDataByItemId(string id)
    {
        if (localItemNpcData.ContainsKey(id))
        {
            return localItemNpcData[id];
        }

        return null;
    }
    public static void OnInit(LuaTable param)
    {
        // The data table is element 2 of param, because Lua tables are indexed from 1.
        LuaTableDataHand((LuaTable)param[2]);
    }

    /// <summary>
    /// Reads a positional table whose numbers arrive as double and are cast to int. With a null
    /// table, it broadcasts null only when isShowMessage is true. Otherwise it replaces data with a
    /// fresh object and broadcasts that object when isShowMessage is true.
    /// </summary>
    private static void LuaTableDataHand(LuaTable param,bool isShowMessage=true)
    {
        if (param == null&&isShowMessage)
        {
            Messenger<HongmengAmuletTwoData>.Broadcast(HongmengTwoDataMeaasge, null);
        }
        if (param != null)
        {
            data = new HongmengAmuletTwoData();
            data.dwId = (int) (double) param[1];
            // The nested table in slot 2 holds genre, detail, particular and level in slots 1 to
            // 4.
            ItemIndex gdpl = new ItemIndex()
            {
                nGenre=(int) (double) ((LuaTable) param[2])[1],
                nDetailType= (int)(double)((LuaTable)param[2])[2],
                nParticular= (int)(double)((LuaTable)param[2])[3],
                nLevel = (int)(double)((LuaTable)param[2])[4],
            }; 

            data.gdpl = gdpl;
            data.nGrowValue = (int) (double) param[3];
            data.currCount = (int) (double) param[4];
            data.maxCount = (int) (double) param[5];
            data.rewardCount = (int) (double) param[6];
            data.addLevel = (int) (double) param[7];
            data.cd = (int)(double) param[8];
            data.speakInfo = (int) (double) param[9];
            {
                LuaTable luaTable = (LuaTable) param[10];

                // The flags table in slot 10 turns each number into a bool: 0 is false and any
                // other value is true.
                data.isSingle = ((int) (double) luaTable[1]) == 0 ? false : true;
                data.isDouble = ((int) (double) luaTable[2]) == 0 ? false : true;
            }

            {
                LuaTable luaTable = (LuaTable) param[11];
                List<ItemIndex> itemIndex=new List<ItemIndex>();
                // Items in slot 11 are read from 1 to Count, so the grid keeps the server's order.
                for (int i = 1; i <= luaTable.Count; i++)
                {
                    itemIndex.Add(new ItemIndex()
                    {
                        nGenre=(int)(double)((LuaTable)luaTable[i])[1],
                        nDetailType = (int)(double)((LuaTable)luaTable[i])[2],
                        nParticular = (int)(double)((LuaTable)luaTable[i])[3],
                        nLevel = (int)(double)((LuaTable)luaTable[i])[4]
                    });
                } 
                data.items = itemIndex;
                data.level = (int) (double) param[12];
            }
        }
        if (isShowMessage && param != null)
        {
            Messenger<HongmengAmuletTwoData>.Broadcast(HongmengTwoDataMeaasge, data);
        }
    }
    public override void AnalyzeToData2(LuaTable param)
    {
        // Updates data without a broadcast, so an open window only sees the change on its next
        // open or on a later broadcast.
        LuaTableDataHand(param,false);
    }

    /// <summary>
    /// Starts as an empty object whose items list is null, which OnLoadUI skips until parsed data
    /// replaces it.
    /// </summary>
    public static HongmengAmuletTwoData data = new HongmengAmuletTwoData();

    public static string HongmengTwoDataMeaasge = "HongMengDaJieTwoData";
    public static string HongmengTwoDataErrorMeaasge = "HongmengTwoDataErrorMeaasge";
    public static string HongmengTwoDownTimeKey = "HongmengTwoDownTimeKey";
    /// <summary>
    /// UIHongMengTwo compares the broadcast code against HongMengErrorType values.
    /// </summary>
    public static void State(int param)
    {
        Messenger<int>.Broadcast(HongmengTwoDataErrorMeaasge,param);
    }
    
}

/// <summary>
/// Each field mirrors one slot of the server table: dwId from slot 1, gdpl from 2, counts and cd
/// from 3 to 9, the two flags from 10, items from 11 and level from 12.
/// </summary>
public class HongmengAmuletTwoData
{
 
    public   int dwId; 
    public   ItemIndex gdpl;
    public   int nGrowValue; 
    public   int currCount;
    public   int maxCount; 
    public   int rewardCount; 
    public   int addLevel; 
    /// <summary>
    /// Handed to the TimeListener as the countdown length; 0 or less starts no countdown.
    /// </summary>
    public int cd; 
    /// <summary>
    /// Index into HongMengLocalItemNpcData.lines, valid from 0 to 3.
    /// </summary>
    public   int speakInfo;
    public  bool isSingle;
    public   bool isDouble; 
    public   List<ItemIndex> items;
    public   int level;

}
/// <summary>
/// 本地NPC数据
/// </summary>
public class HongMengLocalItemNpcData
{
    public int id;
    public string itemId;
    public string monsterResources;
    public int level;
    public int type;
    /// <summary>
    /// Always holds four entries, read from the Lines0 to Lines3 columns.
    /// </summary>
    public List<string> lines;
    public string fightSingle;
    public string fightteam;
    public string series;
    public string variation;
    public Vector3 m_cameraPos ;
    public Vector3 m_cameraRot ;
    public float m_cameraFieldOfView;

}

/// <summary>
/// 本地培养数据
/// </summary>
public class HongMengLocalCultivateData
{
    public int id;
    public string itemId;
    public string haveEffect;
    public string series;
    public int jin;
    public int mu;
    public string shui;
    public string huo;
    public string tu;
    public string levelChange;
    public string dropChance;

}
