using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rewards of the family boss damage ranks, from the "familybossrank_personal" table (columns
/// Rank and Items, "genre,detail,particular,level,count" entries split by ';'; names in row 1,
/// data from row 3).
/// </summary>
public class FamilyBossRankSetting : Singleton<FamilyBossRankSetting>
{
    Dictionary<int, FamilyBossRankReward> mPersonalRewards = new Dictionary<int, FamilyBossRankReward>();

    public void StartLoad(Dictionary<string, TextAsset> dataDic)
    {
        TextAsset tex;
        if (!dataDic.TryGetValue("familybossrank_personal", out tex))
        {
            return;
        }
        mPersonalRewards.Clear();
        TabFileEx file = new TabFileEx(tex.bytes);
        for (int i = 3; i <= file.rows; ++i)
        {
            FamilyBossRankReward reward = new FamilyBossRankReward();
            reward.rank = file.GetInteger(i, "Rank");
            foreach (string entry in file.GetString(i, "Items").Split(';'))
            {
                string[] values = entry.Split(',');
                if (values.Length < 5)
                {
                    continue;
                }
                FamilyBossRankReward.RewardItem item = new FamilyBossRankReward.RewardItem();
                item.genre = int.Parse(values[0]);
                item.detailType = int.Parse(values[1]);
                item.particular = int.Parse(values[2]);
                item.level = int.Parse(values[3]);
                item.count = int.Parse(values[4]);
                reward.items.Add(item);
            }
            mPersonalRewards[reward.rank] = reward;
        }
    }

    /// <summary>
    /// An empty reward for a rank the table does not list.
    /// </summary>
    public FamilyBossRankReward GetPersonalRankReward(int rank)
    {
        FamilyBossRankReward reward;
        if (!mPersonalRewards.TryGetValue(rank, out reward))
        {
            reward = new FamilyBossRankReward();
            reward.rank = rank;
        }
        return reward;
    }
}
