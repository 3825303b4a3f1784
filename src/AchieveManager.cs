using System.Collections.Generic;
using LuaInterface;
using Networking;

/// <summary>
/// The player's progress on the achievements of AchieveSetting, as the server script reports it.
/// S2CSC_Achievement takes the script's table: msgType "list" replaces all progress, "update"
/// changes some; both carry tbAchieve, a list of { nId, nCount, nState } (nState an AchiveState).
/// An achievement that becomes claimable sends Key_UIAchieveComplete, a claimed one
/// Key_UIAchieve_getReward.
/// </summary>
public class AchieveManager : Singleton<AchieveManager>
{
    class Progress
    {
        public int count;
        public AchiveState state;
    }

    private Dictionary<int, Progress> mProgress = new Dictionary<int, Progress>();

    public AchiveState GetAchievementState(int achieveId)
    {
        Progress p;
        return mProgress.TryGetValue(achieveId, out p) ? p.state : AchiveState.e_NoGet;
    }

    public int GetAchievementCount(int achieveId)
    {
        Progress p;
        return mProgress.TryGetValue(achieveId, out p) ? p.count : 0;
    }

    public List<AchieveSetting.Achievement> GetAchievementByState(AchiveState state)
    {
        List<AchieveSetting.Achievement> all = AchieveSetting.GetAllAchieve();
        List<AchieveSetting.Achievement> ret = new List<AchieveSetting.Achievement>();
        for (int i = 0; i < all.Count; ++i)
        {
            if (GetAchievementState(all[i].achieveID) == state)
                ret.Add(all[i]);
        }
        return ret;
    }

    /// <summary>
    /// Asks the server for the reward of a claimable achievement; the answer comes back as an
    /// update to e_HasGet.
    /// </summary>
    public void GetAchieveMent(int achieveId)
    {
        if (GetAchievementState(achieveId) != AchiveState.e_CanGet)
            return;
        RemoteProcedureCall.CallServerScript("AchieveCmd", "GetAchieveAward", achieveId);
    }

    public void S2CSC_Achievement(object tbRetdata)
    {
        LuaTable tbData = tbRetdata as LuaTable;
        if (tbData == null || tbData["msgType"] == null)
            return;
        string msgType = tbData["msgType"].ToString();
        if (msgType == "list")
        {
            mProgress.Clear();
        }
        else if (msgType != "update")
        {
            return;
        }

        LuaTable tbAchieve = tbData["tbAchieve"] as LuaTable;
        if (tbAchieve == null)
            return;
        foreach (object v in tbAchieve.Values)
        {
            LuaTable entry = v as LuaTable;
            if (entry == null)
                continue;
            int id = (int)(double)entry["nId"];
            Progress p;
            if (!mProgress.TryGetValue(id, out p))
            {
                p = new Progress();
                mProgress[id] = p;
            }
            AchiveState oldState = p.state;
            p.count = entry["nCount"] == null ? 0 : (int)(double)entry["nCount"];
            p.state = entry["nState"] == null ? AchiveState.e_NoGet : (AchiveState)(int)(double)entry["nState"];
            if (msgType == "update" && p.state != oldState)
            {
                if (p.state == AchiveState.e_CanGet)
                    Messenger<int>.Broadcast("Key_UIAchieveComplete", id);
                else if (p.state == AchiveState.e_HasGet)
                    Messenger<int>.Broadcast("Key_UIAchieve_getReward", id);
            }
        }
    }

    public void Clear()
    {
        mProgress.Clear();
    }
}
