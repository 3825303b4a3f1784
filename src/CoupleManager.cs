/*
 * Parses three tab-separated tables from raw bytes into two lists and a dictionary, then answers
 * lookups against them. Each Load method builds a TabFileEx, clears its own store and reads every
 * row from the second onward, so calling it again replaces the data rather than appending to it.
 * Propose material strings go through ParseMaterials. Fight award strings are split the same way
 * but turned into item RewardData entries directly. The getters read whatever the latest load
 * left, so they return empty results or defaults until the matching Load method has run.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the couple tables that TableMgr loads ("propose", "couplefight", "couplefightlaward") and
/// serves them to UIPropose and UICoupleFight. Rewards are written "genre,detail,particular,level,count"
/// and separated by ';'.
/// </summary>
public class CoupleManager : IManager
{
    /// <summary>
    /// Set by the constructor, so it refers to the most recently constructed instance.
    /// </summary>
    public static CoupleManager Instance
    {
        get;
        private set;
    }

    private List<CoupleProposeData> mProposeList = new List<CoupleProposeData>();
    private List<CoupleFightData> mFightList = new List<CoupleFightData>();
    private Dictionary<int, CoupleFightAward> mFightAwards = new Dictionary<int, CoupleFightAward>();

    public CoupleManager()
    {
        Instance = this;
    }

    #region IManager
    public string GetName()
    {
        return "CoupleManager";
    }

    /// <summary>
    /// The lifecycle and protocol hooks below keep no state, so the tables change only through the
    /// Load methods.
    /// </summary>
    public bool Init()
    {
        return true;
    }

    public void UnInit()
    {
    }

    public void Update()
    {
    }

    public void OnLoginOver()
    {
    }

    public void OnLogout()
    {
    }

    public void OnSwitchServer()
    {
    }

    public void OnSwitchServerOver()
    {
    }

    public void ProtocolProcess(byte[] packet, int startIndex)
    {
    }
    #endregion

    public void LoadProposeData(byte[] bytes)
    {
        TabFileEx tabFile = new TabFileEx(bytes);
        mProposeList.Clear();
        // Rows 2 through GetHeight() are read, the last one included, so the first row is skipped
        // and a height of 1 or less loads nothing.
        for (int line = 2, count = tabFile.GetHeight(); line <= count; line++)
        {
            CoupleProposeData data = new CoupleProposeData();
            data.id = tabFile.GetInteger(line, "id");
            data.coupleType = tabFile.GetInteger(line, "CoupleType");
            data.title = tabFile.GetString(line, "Title");
            // Only the first well-formed Token entry is kept; if the string yields none,
            // data.token keeps the value a new object starts with.
            List<CommonMaterialData> token = ParseMaterials(tabFile.GetString(line, "Token"));
            if (token.Count > 0)
                data.token = token[0];
            data.awardList = ParseMaterials(tabFile.GetString(line, "Awards"));
            mProposeList.Add(data);
        }
    }

    public void LoadFightData(byte[] bytes)
    {
        TabFileEx tabFile = new TabFileEx(bytes);
        mFightList.Clear();
        for (int line = 2, count = tabFile.GetHeight(); line <= count; line++)
        {
            CoupleFightData data = new CoupleFightData();
            data.id = tabFile.GetInteger(line, "id");
            data.tabName = tabFile.GetString(line, "TabName");
            data.name = tabFile.GetString(line, "Name");
            data.needLevel = tabFile.GetInteger(line, "NeedLevel");
            data.recommendBp = tabFile.GetInteger(line, "RecommendBp");
            data.SweepNeedLevel = tabFile.GetInteger(line, "SweepNeedLevel");
            mFightList.Add(data);
        }
    }

    public void LoadFightAward(byte[] bytes)
    {
        TabFileEx tabFile = new TabFileEx(bytes);
        mFightAwards.Clear();
        for (int line = 2, count = tabFile.GetHeight(); line <= count; line++)
        {
            CoupleFightAward award = new CoupleFightAward();
            award.id = tabFile.GetInteger(line, "id");
            // RemoveEmptyEntries drops the empty piece after a trailing ';', so "1,2,3,4,5;" gives
            // one entry; entries with fewer than five comma fields are skipped below.
            foreach (string entry in tabFile.GetString(line, "Awards").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fields = entry.Split(',');
                if (fields.Length < 5)
                    continue;
                RewardData reward = new RewardData();
                reward.type = eRewardType.REWARD_Type_Item;
                reward.lstParams = new List<int>();
                // Every field is converted, including any beyond the fifth; a non-numeric field
                // makes Convert.ToInt32 throw FormatException, which ends the load with the
                // earlier rows already stored.
                for (int i = 0; i < fields.Length; i++)
                    reward.lstParams.Add(Convert.ToInt32(fields[i]));
                award.awardList.Add(reward);
            }
            // Indexer assignment means a repeated id keeps the last row's awards instead of
            // throwing.
            mFightAwards[award.id] = award;
        }
    }

    public List<CoupleProposeData> GetProposeDataList(int coupleType)
    {
        // FindAll returns a new list, which is empty when no row has this coupleType.
        return mProposeList.FindAll(d => d.coupleType == coupleType);
    }

    public CoupleProposeData GetProposeData(int coupleType, int id)
    {
        // With a repeated (coupleType, id) pair, Find returns the earliest row; with no match it
        // returns the type's default value.
        return mProposeList.Find(d => d.coupleType == coupleType && d.id == id);
    }

    public List<CoupleFightData> GetFightDataLst()
    {
        // Returns the stored list itself, so a caller that changes it changes what later lookups
        // see, and the next LoadFightData clears it.
        return mFightList;
    }

    public CoupleFightData GetFightData(int id)
    {
        return mFightList.Find(d => d.id == id);
    }

    public CoupleFightAward GetFightAward(int id)
    {
        CoupleFightAward award;
        // TryGetValue leaves award at its default when id is missing, and that default is what the
        // method returns.
        mFightAwards.TryGetValue(id, out award);
        return award;
    }

    private static List<CommonMaterialData> ParseMaterials(string text)
    {
        List<CommonMaterialData> list = new List<CommonMaterialData>();
        // Example: "1,2,3,4,5;;7,8" splits into "1,2,3,4,5" and "7,8"; the second has only two
        // fields and is skipped, so the list holds one item.
        foreach (string entry in text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] fields = entry.Split(',');
            if (fields.Length < 5)
                continue;
            list.Add(ItemSetting.ParseCommonItemData(fields));
        }
        return list;
    }
}
