/*
 * Converts a Lua result table into the battle outcome and a list of rewards, with item rewards
 * kept apart from resource rewards.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

public class UIVictoryHongMengData : UIData
{
    public int nResult = 0;
    public List<RewardData> lstResRewards = new List<RewardData>();
    public List<RewardData> lstItemRewards = new List<RewardData>();
    public Dictionary<uint, int> DictTeamFinalPoint = new Dictionary<uint, int>();
    public override void AnalyzeToData2(LuaTable param2)
    {
        // Lua numbers arrive as double, so each value is cast to double and then to int.
        nResult = (int)(double)(param2["nResult"]);
        LuaTable tbAwards = (LuaTable)param2["tbAwards"];
        for (int i = 0; i < tbAwards.Count; i++)
        {
            RewardData rewardData = new RewardData();
            rewardData.lstParams = new List<int>();
            // Lua tables are 1-based, so entry i is read at key i+1.
            LuaTable tbReward = (LuaTable)tbAwards[(object)(i + 1)];

            rewardData.type = (eRewardType)(int)(double)(tbReward[(object)1]);
            // Key 1 holds the type and keys 2..Count hold the parameters. For example, {3, 10, 20}
            // gives type 3 and parameters [10, 20].
            for (int j = 1; j < tbReward.Count; j++)
            {
                rewardData.lstParams.Add((int)(double)(tbReward[(object)(j + 1)]));
            }

            if (rewardData.type == eRewardType.REWARD_Type_Item)
            {
                lstItemRewards.Add(rewardData);
            }
            else
            {
                lstResRewards.Add(rewardData);
            }
        }
    }
}
