/*
 * Holds faction tables loaded from config text: each faction's name, series and up to four routes,
 * with each route's skills and skill weights. It also holds a faction-to-sex map and the item
 * costs for resetting potential. StartLoad and LoadClearPotentialCost must run before the lookups,
 * which otherwise see empty tables. The lookups check faction and route ids against the loaded
 * counts and return false, null, -1 or an empty list rather than indexing past them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FactionSetting
{
    /// <summary>
    /// Faction ids run 0 to 12, so mAttributes has 13 slots. Route ids run 0 to 3, so each route
    /// array has 4 slots.
    /// </summary>
    public const int                KD_MAX_FACTION = 12;
    public const int                KD_FACTION_NONE = 0;
    public const int                KD_FACTION_MAX_ROUTE = 3;
    public const int                KD_FACTION_ROUTE_MAX_SKILL = 20;
    public const int                KD_FACTION_ROUTE_NONE = 0;

    protected static FactionSetting mInstance;
    public static FactionSetting Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new FactionSetting();
            }
            return mInstance;
        }
    }

    public string GetFactionName(byte faction)
    {
        // Any faction of 13 or more throws here instead of indexing past mAttributes.
        if(faction < mAttributes.Length)
        {
            return mAttributes[faction].name;
        }
        throw new System.ArgumentOutOfRangeException("faction");
    }

    public string GetFactionSpriteName(byte faction)
    {
        return string.Format("job_{0}", faction);
    }

    public struct ResetData
    {
        public ItemIndex index;
        public int cost;
    }

    /// <summary>
    /// Each table loads only if its key is in dataDic; a missing key leaves that part empty.
    /// </summary>
    public void StartLoad(Dictionary<string, TextAsset> dataDic)
    {
        TextAsset asset = null;
        if(dataDic.TryGetValue("faction", out asset))
        {
            LoadFactionData(asset);
        }
        if (dataDic.TryGetValue("faction2sex", out asset))
        {
            LoadFaction2SexData(asset);
        }
    }

    bool LoadFactionData(TextAsset obj)
    {
        Mono.Xml.SecurityParser sp = new Mono.Xml.SecurityParser();
        sp.LoadXml(obj.text);
        System.Security.SecurityElement roots = sp.ToXml();

        foreach(System.Security.SecurityElement faction in roots.Children)
        {
            int fid = System.Convert.ToInt32(faction.Attributes["id"]);
            // An id above 12 is logged and skipped, since mAttributes has no slot for it.
            if(fid > KD_MAX_FACTION)
            {
                UnityEngine.Debug.LogError("id > KD_MAX_FACTION");
                continue;
            }

            mAttributes[fid].name = faction.Attribute("name");
            int series = System.Convert.ToInt32(faction.Attributes["series"]);
            mAttributes[fid].series = (SERIES_TYPE)series;
            // The array is indexed directly by route id, so slot 0 is valid; GetRouteSkill reads
            // it for faction 0.
            mAttributes[fid].aryRoute = new Route[KD_FACTION_MAX_ROUTE+1];

            foreach(System.Security.SecurityElement route in faction.Children ?? new System.Collections.ArrayList())
            {
                int rid = System.Convert.ToInt32(route.Attributes["id"]);
                if (rid > KD_FACTION_MAX_ROUTE)
                {
                    UnityEngine.Debug.LogError("rid > KD_FACTION_MAX_ROUTE");
                    continue;
                }
                // routeCnt ends as the highest route id seen, not the number of routes: with
                // routes 1 and 3 loaded it is 3.
                if (rid > mAttributes[fid].routeCnt)
                {
                    mAttributes[fid].routeCnt = rid;
                }
                mAttributes[fid].aryRoute[rid] = new Route();
                mAttributes[fid].aryRoute[rid].name = route.Attribute("name");
                mAttributes[fid].aryRoute[rid].desc = route.Attribute("desc");
                mAttributes[fid].aryRoute[rid].arySkills = new int[KD_FACTION_ROUTE_MAX_SKILL];
                mAttributes[fid].aryRoute[rid].aryWeight = new Dictionary<int, int>();
                if (route.Children != null)
                {
                    foreach (System.Security.SecurityElement skill in route.Children)
                    {
                        int sid = System.Convert.ToInt32(skill.Attributes["id"]);

                        // A skill id must lie between 1 and 65534, and a route keeps at most 20
                        // skills. Anything else is logged and dropped.
                        if (sid <= 0 || sid >= 65535 || mAttributes[fid].aryRoute[rid].skillCnt >= KD_FACTION_ROUTE_MAX_SKILL)
                        {
                            UnityEngine.Debug.LogError("Invalid skill");
                            continue;
                        }
                        int index = mAttributes[fid].aryRoute[rid].skillCnt;
                        mAttributes[fid].aryRoute[rid].skillCnt++;
                        mAttributes[fid].aryRoute[rid].arySkills[index] = sid;
                        // Weights are keyed by skill id, so a repeated skill keeps the last weight
                        // while still taking a second slot in arySkills.
                        mAttributes[fid].aryRoute[rid].aryWeight[sid] = System.Convert.ToInt32(skill.Attributes["weight"]);
                    }
                }
            }
        }
        return true;
    }

    bool LoadFaction2SexData(TextAsset txtAsset)
    {
        TabFileEx tabFile = new TabFileEx(txtAsset.bytes);
        int recordCount = tabFile.GetHeight();
        // Rows before 3 are not read. A FactionId that appears twice makes Dictionary.Add throw.
        for (int row = 3; row <= recordCount; row++)
        {
            int factionId = tabFile.GetInteger(row,"FactionId",0);
            int sex = tabFile.GetInteger(row,"Sex",0);

            mFaction2Sex.Add(factionId, sex);
        }
        return true;
    }

    public struct FactionAttribute
    {
        public SERIES_TYPE series;
        public string name;
        public Route[] aryRoute;
        public int routeCnt;
        public int sexLimit;  //限制的性别
    }

    public struct Route
    {
        public string name;
        public string desc;
        public int[] arySkills;
        public int skillCnt;
        public Dictionary<int, int> aryWeight;
    }

    public int Faction2Sex(int factionId)
    {
        if(mFaction2Sex.ContainsKey(factionId))
        {
            return mFaction2Sex[factionId];
        }
        // -1 means the faction has no row in the faction2sex table.
        return -1;
    }

    public bool LoadClearPotentialCost(byte[] data)
    {
        TabFileEx tab = new TabFileEx(data);

        // Rows are read from 2 on, and each call appends to _mTabData rather than replacing it.
        for (int i = 2; i <= tab.rows; i++ )
        {
            ResetData resetData = new ResetData();

            string item = tab.GetString(i, "CostItem", string.Empty);
            // CostItem must hold at least four comma-separated integers (genre, detail type,
            // particular, level), such as "1,2,3,4". Fewer fields or a non-number throws.
            string[] index = item.Split(',');

            resetData.index = new ItemIndex();
            resetData.index.nGenre = int.Parse(index[0]);
            resetData.index.nDetailType = int.Parse(index[1]);
            resetData.index.nParticular = int.Parse(index[2]);
            resetData.index.nLevel = int.Parse(index[3]);

            resetData.cost = tab.GetInteger(i, "nCount", 0);

            _mTabData.Add(resetData);
        }

        return true;
    }

    private List<ResetData> _mTabData = new List<ResetData>();
    public bool GetResetPotentialData(out ResetData[] dataList)
    {
        if(_mTabData.Count > 0)
        {
            // ToArray hands the caller a new array, so changing it leaves _mTabData as loaded.
            dataList = _mTabData.ToArray();
            return true;
        }
        dataList = null;
        return false;
    }

    /// <summary>
    /// 门派技能数组位置
    /// </summary>
    FactionAttribute[] mAttributes = new FactionAttribute[KD_MAX_FACTION + 1];
    Dictionary<int,int> mFaction2Sex = new Dictionary<int,int>();
    public bool IsHaveSkill(int factionId,int routeId,int skillId)
    {
        if (factionId > KD_MAX_FACTION)
        {
            return false;
        }
        // Faction 0 is accepted only with route 0.
        if (factionId == KD_FACTION_NONE &&
            routeId != KD_FACTION_ROUTE_NONE)
        {
            return false;
        }
        if (skillId == 0)
        {
            return false;
        }
        FactionAttribute fa = mAttributes[factionId];
        // Route 0 never matches in this overload, and routes above routeCnt were never loaded.
        if (routeId == KD_FACTION_ROUTE_NONE || routeId > fa.routeCnt)
        {
            return false;
        }
        Route route = fa.aryRoute[routeId];
        // LoadFactionData fills only the first skillCnt slots.
        for (int i = 0; i < route.skillCnt; ++i)
        {
            if (route.arySkills[i] == skillId)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsHaveSkill(int factionId, int skillId)
    {
        // Routes 1 through routeCnt are tried in turn, and the first match returns true.
        for(int i=1; i <= GetRouteCount(factionId); ++i)
        {
            if(IsHaveSkill(factionId,i,skillId))
            {
                return true;
            }
        }
        return false;
    }

    public int GetRouteCount(int factionId)
    {
        if (factionId > KD_MAX_FACTION)
        {
            UnityEngine.Debug.LogError("factionId > KD_MAX_FACTION");
            return 0;
        }

        return mAttributes[factionId].routeCnt;
    }

    /// <summary>
    /// 读取第一层技能时，routeId不用传
    /// </summary>
    public List<int> GetRouteSkill(int fationId,int routeId)
    {
        Route route;
        List<int> ret = new List<int>();
        if (fationId > KD_MAX_FACTION)
        {
            return ret;
        }
        if (fationId == KD_FACTION_NONE &&
            routeId != KD_FACTION_ROUTE_NONE)
        {
            return ret;
        }
        // Route 0 always reads faction 0's route 0, whatever fationId is.
        if (routeId == KD_FACTION_ROUTE_NONE)
        {
            route = mAttributes[KD_FACTION_NONE].aryRoute[KD_FACTION_ROUTE_NONE];
        }
        else
        {
            FactionAttribute fa = mAttributes[fationId];
            if (routeId == KD_FACTION_ROUTE_NONE || routeId > fa.routeCnt)
            {
                return ret;
            }
            route = fa.aryRoute[routeId];
        }

        // The whole 20-slot array is scanned and zero slots are skipped. Example: with skills 101
        // and 102 loaded, the result is [101, 102].
        for (int i = 0; i < route.arySkills.Length; ++i)
        {
            if (route.arySkills[i] != 0)
            {
                ret.Add(route.arySkills[i]);
            }
        }
        return ret;
    }

    public Dictionary<int, int> GetRouteSkillWeight(int factionId, int routeId)
    {
        if (factionId > KD_MAX_FACTION)
        {
            return null;
        }
        if (factionId == KD_FACTION_NONE &&
            routeId != KD_FACTION_ROUTE_NONE)
        {
            return null;
        }

        FactionAttribute fa = mAttributes[factionId];
        if (routeId == KD_FACTION_ROUTE_NONE || routeId > fa.routeCnt)
        {
            return null;
        }
        // This is the stored dictionary itself, so a caller's edits change the loaded weights.
        return fa.aryRoute[routeId].aryWeight;
    }
}
