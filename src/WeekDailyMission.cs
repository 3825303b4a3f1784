/*
 * Reads and interprets the local player's weekly daily-mission values in task group 3189 through
 * one shared Instance. FormatId packs a section and an id into a single key: that key holds the
 * stage result, and the key plus 200 shows whether the stage was played. Fixed keys 8, 9 and 10
 * hold rank points, total rank points and consumed times. GetAllFinalPoint turns the decimal
 * digits of a stage result into a score, using weights from WeekRankNumData row 0.
 */
using Networking;

class WeekDailyMission
{
    public readonly static WeekDailyMission Instance = new WeekDailyMission();
    public readonly int TASK_GROUP = 3189;
    public readonly int TASK_FINALPOINT = 8;
    public readonly int TASK_ALLFINALPOINT = 9;
    public readonly int TASK_TIMES_ID = 10;

    int FormatId(int nSectionid, int nId)
    {
        // Section goes above the low four bits and id into them: section 2, id 3 gives 32 | 3 =
        // 35. An id above 15 would spill into the section bits.
        return nSectionid << 4 | nId;
    }
    bool ParseId(int nNewId, out int nSectionid, out int nId)
    {
        // Reverses FormatId only for sections and ids in 0..15, because each is masked to four
        // bits.
        nSectionid = (nNewId >> 4) & 0x0f;
        nId = nNewId & 0x0f;

        return true;
    }
    public bool IsAlreadyPlay(int nSectionid, int nId)
    {
        int nNewId = FormatId(nSectionid, nId);
        return Player.me.GetTaskValue(TASK_GROUP, nNewId+200) > 0;
    }
    public bool CanSelfPlay(int nSectionid, int nId)
    {
        LevelDesignData data = LevelDesignDataMgr.Get(nSectionid, nId);
        if (data == null)
            return false;

        // The level range includes both ends.
        if (Player.me.GetLevel() >= data.UseLevel.lv1 && Player.me.GetLevel() <= data.UseLevel.lv2)
        {
            return true;
        }
        return false;
    }
    public bool CanPlay(int nSectionId, int nId)
    {
        if (!CanSelfPlay(nSectionId, nId))
            return false;

        return true;
    }
    public int GetPlayerConsumeTimes()
    {
        return Player.me.GetTaskValue(TASK_GROUP, TASK_TIMES_ID);
    }
    public int GetPlayerAllRankPoint()
    {
        return Player.me.GetTaskValue(TASK_GROUP, TASK_ALLFINALPOINT);
    }
    public int GetPlayerRankPoint()
    {
        return Player.me.GetTaskValue(TASK_GROUP, TASK_FINALPOINT);
    }
    public bool CheckGivedBoxAward(int boxIndex)
    {
        // boxIndex is used directly as the key within the same task group.
        return Player.me.GetTaskValue(TASK_GROUP, boxIndex) > 0;
    }
    //请求离开每日活动界面
    public void LeaveDaily()
    {
        RemoteProcedureCall.CallServerScript("WeekDailyCmd", "ApplyLeaveDaily");
    }
    //得到每日任务完成情况
    public int GetFinalPoint(int nSectionid, int nId)
    {
        int nNewId = FormatId(nSectionid, nId);
        return Player.me.GetTaskValue(TASK_GROUP, nNewId);
    }
    public int GetAllFinalPoint(int nSectionid, int nId)
    {
        int allscore = 0;
        int score = Instance.GetFinalPoint(nSectionid, nId);
        string pinstr = score.ToString();
        WeekRankNumData winfodata = WeekRankNumDataMgr.Get(0);
        if (winfodata == null)
            return 0;

        // The result needs at least eight decimal digits. Digits 3 to 7 are flags, and each one
        // that is '1' adds its weight.
        if (pinstr.Length < 8)
            return 0;
        if (pinstr[3] == '1')//人物生存
        {
            allscore += winfodata.nNoce;
        }
        if (pinstr[4] == '1')//人物不死
        {
            allscore += winfodata.nNoDie;
        }
        if (pinstr[5] == '1')
        {
            allscore += winfodata.nMaxFaction;
        }
        if (pinstr[6] == '1')
        {
            allscore += winfodata.nIsFriend;
        }
        if (pinstr[7] == '1')
        {
            allscore += winfodata.nISFamily;
        }

        // A leading '2' means digits 1-2 are the count; otherwise digits 0-2 are. So 21011011
        // gives 10, plus the weights for digits 3, 4, 6 and 7.
        int succnum = int.Parse(pinstr.Substring(0, 1));
        if (succnum == 2)
        {
            succnum = int.Parse(pinstr.Substring(1, 2));
        }
        else
        {
            succnum = int.Parse(pinstr.Substring(0, 3));
        }
        allscore += succnum;

        return allscore;
    }
}
