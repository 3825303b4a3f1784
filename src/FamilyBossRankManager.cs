using System.Collections.Generic;
using LuaInterface;
using Networking;

/// <summary>
/// Keeps the two guild boss damage rankings, all families and the members of one's own family, as
/// the server sends them through Lua (UIFamilyBoss.FamBoss "allfamilyrank" / "allmemberrank":
/// after the kind, one {name, damage} table a line, in rank order).
/// </summary>
public class FamilyBossRankManager
{
    static FamilyBossRankManager mInstance;
    public static FamilyBossRankManager Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new FamilyBossRankManager();
            return mInstance;
        }
    }

    List<FamilyBossDamageRankData> mFamilyData = new List<FamilyBossDamageRankData>();
    List<FamilyBossDamageRankData> mMemberData = new List<FamilyBossDamageRankData>();

    private FamilyBossRankManager()
    {
    }

    public void RequireFamilyData()
    {
        RemoteProcedureCall.CallServerScript("FamilyBossCmd", "ApplyAllFamilyRank");
    }

    public void RequireMemberData()
    {
        RemoteProcedureCall.CallServerScript("FamilyBossCmd", "ApplyAllMemberRank");
    }

    public List<FamilyBossDamageRankData> GetFamilyData()
    {
        return mFamilyData;
    }

    public List<FamilyBossDamageRankData> GetMemberData()
    {
        return mMemberData;
    }

    public void OnFamilyData(LuaTable data)
    {
        ReadRank(data, mFamilyData);
    }

    public void OnMemberData(LuaTable data)
    {
        ReadRank(data, mMemberData);
    }

    static void ReadRank(LuaTable data, List<FamilyBossDamageRankData> list)
    {
        list.Clear();
        // index 1 is the message kind
        for (int i = 2; i <= data.Count; i++)
        {
            LuaTable line = data[i] as LuaTable;
            if (line == null) continue;
            FamilyBossDamageRankData rank = new FamilyBossDamageRankData();
            rank.name = (string)line[1];
            rank.damage = (long)(double)line[2];
            list.Add(rank);
        }
    }
}
