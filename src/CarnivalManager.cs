/*
 * Tracks the player's progress in the seven-day carnival event and serves it to the UI. Init
 * subscribes to the full player sync and to task-value changes; for the carnival group,
 * OnSyncPlayerEnd re-reads every configured task's value from Player.me, updates the per-task
 * progress objects and the per-day red-tip bitmasks, reads the step-reward state and broadcasts
 * whether any unlocked day has a tip. The current day is counted in calendar days from midnight of
 * a timestamp read from player task group 2, task 2. Reward claims only send requests to the
 * server; their results come back as task-value changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarnivalManager : IManager
{
    /// <summary>
    /// Task group holding all carnival task values, the claim flags (task id + 400) and the step
    /// state (task 301).
    /// </summary>
    public const int CARNIVAL_GROUP_ID = 4419;

    public static CarnivalManager Instance
    {
        get
        {
            return instance_;
        }
    }
    /// <summary>
    /// Registers this object as the shared instance read by Instance and by CarnivalTaskIDComparer;
    /// a later construction replaces it.
    /// </summary>
    public CarnivalManager()
    {
        instance_ = this;
    }
    public string GetName() { return "CarnivalManager"; }
    public bool Init()
    { 
        // Both a full player sync and a task value change rebuild the progress state; UnInit must
        // remove the same listener pairs.
        Messenger.AddListener("Key_SyncPlayerEnd", OnSyncPlayerEnd);
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnCarnivalValueChange);
        return true;
    }

    public void UnInit()
    {
        Messenger.RemoveListener("Key_SyncPlayerEnd", OnSyncPlayerEnd);
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnCarnivalValueChange);
    }

    public void Update()
    { 

    }
    public void OnLoginOver()
    {

    }

    public void OnLogout()
    {
        // Clears every day's red-tip mask; task progress entries are kept and get refreshed on the
        // next sync.
        for(int i = 0; i < redTipFlag_.Count; ++i)
        {
            redTipFlag_[i] = 0;
        }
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
    /// <summary>
    /// Sorts the list in place. A list passed from CarnivalSetting.GetTaskIDByDay is the stored
    /// config list, so its stored order changes. A null list is ignored.
    /// </summary>
    public void SortTaskID(ref List<int> list)
    {
        if (list == null)
        {
            return;
        }

        list.Sort(comparer);
    }
    /// <summary>
    /// Returns the zero-based index of the first day whose mask has any bit set, or 0 when none do,
    /// so a result of 0 does not separate day 0 from no tips.
    /// </summary>
    public int GetFristRedTipDay()
    {
        for (int i = 0; i < MAX_DAY; ++i)
        {
            if( redTipFlag_[i] > 0)
            {
                return i;
            }
        }
        return 0;
    }
    /// <summary>
    /// Returns the raw bitmask for a zero-based day (one bit per task index within that day), or 0
    /// for an out-of-range index; callers test it for nonzero.
    /// </summary>
    public int GetRedTipCount(int index)
    {
        if(index >=0 && index < redTipFlag_.Count)
        {
            return redTipFlag_[index];
        }
        return 0;
    }

   /// <summary>
   /// Returns the 1-based event day. The creation time is cut back to its midnight and the elapsed
   /// days are rounded up: created at 15:00 and checked at 18:00 the same day gives ceil(0.75) = 1;
   /// checked at 09:00 the next day gives ceil(1.375) = 2.
   /// </summary>
   public int GetCreateCharacterTime()
    {
        long characterTime = Player.me.GetTaskValue(2, 2);
        long nowTime = GameUtils.GetTime();
        System.DateTime characterDate = GameUtils.UnixTimeToDateTime(characterTime);
        characterDate = characterDate.AddHours(-characterDate.Hour);
        characterDate = characterDate.AddMinutes(-characterDate.Minute);
        characterDate = characterDate.AddSeconds(-characterDate.Second);
        System.DateTime nowDate = GameUtils.UnixTimeToDateTime(nowTime);
        return (int)Mathf.Ceil((float)(nowDate - characterDate).TotalDays);
    }

    public int GetMaxDay()
    {
        return MAX_DAY;
    }
    public CarnivalTaskProgess GetTaskProgessByID(int id)
    {
        if(taskProgess_.ContainsKey(id))
        {
            return taskProgess_[id];
        }
        return null;
    }
   
    /// <summary>
    /// The event counts as ended once the day number exceeds MAX_DAY, that is from day 8 on.
    /// </summary>
    public bool IsEnded()
    {
        int second = GetCreateCharacterTime();
        int endday = GetMaxDay();
        if(second > endday)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Seconds from now until midnight of the creation day plus MAX_DAY days; the value goes
    /// negative once that moment has passed. UICarnival reads it once and counts it down itself.
    /// </summary>
    public double GetLeftTime()
    {
        long characterTime = Player.me.GetTaskValue(2, 2);
        long nowTime = GameUtils.GetTime();
        System.DateTime characterDate = GameUtils.UnixTimeToDateTime(characterTime);
        characterDate = characterDate.AddHours(-characterDate.Hour);
        characterDate = characterDate.AddMinutes(-characterDate.Minute);
        characterDate = characterDate.AddSeconds(-characterDate.Second);
        characterDate = characterDate.AddDays(MAX_DAY);
        System.DateTime nowDate = GameUtils.UnixTimeToDateTime(nowTime);
        return (characterDate - nowDate).TotalSeconds;
    }
    /// <summary>
    /// Sums the star value of every tracked task whose claim flag is set; this total drives the
    /// progress slider and the step rewards.
    /// </summary>
    public int GetGotCount()
    {
        int count = 0;
        foreach(KeyValuePair<int,CarnivalTaskProgess> kv in taskProgess_)
        {
            if(kv.Value.IsGot())
            {
                CarnivalTask task = CarnivalSetting.Instance.GetTaskByID(kv.Value.id);
                count += task.star;
            }
        }
        return count;
    }
    public int GetStepState()
    {
        return stepState_;
    }
    /// <summary>
    /// Only sends the request; the claim shows up later as a task-value change, which triggers a
    /// resync.
    /// </summary>
    public void GetTaskReward(int taskId)
    {
        Networking.RemoteProcedureCall.CallServerScript("RequestCarnivalCmd", "ApplyGetAward", taskId);
    }
    public void GetStepReward(int stepId)
    {
        Networking.RemoteProcedureCall.CallServerScript("RequestCarnivalCmd", "ApplyGetBoxAward", stepId);
    }
    /// <summary>
    /// Only days already reached are checked: the day number is clamped to the mask count, so on
    /// day 3 masks 0 to 2 are checked, and a day number of 0 checks none.
    /// </summary>
    public bool HaveRedTips()
    {
        int theDay = GetCreateCharacterTime();
        if (theDay > redTipFlag_.Count)
        {
            theDay = redTipFlag_.Count;
        }
        for (int i = 0; i < theDay; ++i)
        {
            if(redTipFlag_[i] > 0)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Orders task IDs for display: IDs without progress first, then completed but unclaimed tasks,
    /// then unfinished ones, then claimed ones, each group by ascending ID. It reads the shared
    /// instance's progress map, so a sync must have built progress before sorting.
    /// </summary>
    public class CarnivalTaskIDComparer : IComparer<int>
    {
        public int Compare(int x, int y)
        {
            if (!instance_.taskProgess_.ContainsKey(x))
            {
                return -1;
            }
            if (!instance_.taskProgess_.ContainsKey(y))
            {
                return 1;
            }
            CarnivalTaskProgess a = instance_.taskProgess_[x];
            CarnivalTaskProgess b = instance_.taskProgess_[y];
            if (a.IsGot() && b.IsGot())
            {
                return x.CompareTo(y);
            }
            if (a.IsGot())
            {
                return 1;
            }
            if (b.IsGot())
            {
                return -1;
            }
            if (a.IsComplete() && b.IsComplete())
            {
                return x.CompareTo(y);
            }
            if (a.IsComplete())
            {
                return -1;
            }
            if (b.IsComplete())
            {
                return 1;
            }
            return x.CompareTo(y);
        }
    }

    /// <summary>
    /// Ignores task groups other than the carnival one; otherwise it rebuilds all progress and then
    /// tells open UI to redraw.
    /// </summary>
    void OnCarnivalValueChange(int groupId, int taskId)
    {
        if (groupId != CARNIVAL_GROUP_ID)
        {
            return;
        }
        OnSyncPlayerEnd();
        Messenger.Broadcast("Key_CarnivalTaskProgessChanged");
    }
   
    /// <summary>
    /// Walks every configured task, so progress entries exist only for tasks CarnivalSetting has
    /// loaded before this runs.
    /// </summary>
    void OnSyncPlayerEnd()
    {
        Dictionary<int, CarnivalTask> tasks = CarnivalSetting.Instance.GetTasks();
        foreach(KeyValuePair<int, CarnivalTask> kv in tasks)
        {
            int value = Player.me.GetTaskValue(CARNIVAL_GROUP_ID, kv.Value.id);
            UpdateTaskProgess(kv.Value.id, kv.Value.day,value, kv.Value.value,kv.Value.taskIdOnDay);
        }

        // Bitmask of claimed step rewards; UICarnival reads bit j+1 for step j.
        stepState_ = Player.me.GetTaskValue(CARNIVAL_GROUP_ID, CARNIVAL_STEP_STATE_TASK_ID);
        bool haveTips = HaveRedTips();
        Messenger<bool>.Broadcast("Key_CarnivalMainRedTips", haveTips);
    }

    /// <summary>
    /// Creates the progress entry on first sight and fixes its id and target then; later calls only
    /// update currentValue. A claimed task clears its bit in the day mask, a completed unclaimed
    /// one sets it, and any other leaves it unchanged. Example: day 3 with taskIdOnDay 2 sets bit
    /// value 4 in redTipFlag_[2]. day must be 1 to 7.
    /// </summary>
    void UpdateTaskProgess(int taskId,int day, int currentValue, int targetValue,int taskIdOnDay)
    {
        if (!taskProgess_.ContainsKey(taskId))
        {
            taskProgess_[taskId] = new CarnivalTaskProgess();
            taskProgess_[taskId].targetValue = targetValue;
            taskProgess_[taskId].id = taskId;
        }
        taskProgess_[taskId].currentValue = currentValue;

        if (taskProgess_[taskId].IsGot())
        {
            redTipFlag_[day-1] &= ~(1 << taskIdOnDay);
        }
        else if (taskProgess_[taskId].IsComplete())
        {
            redTipFlag_[day-1] |= (1<<taskIdOnDay);
        }
    }

    private static CarnivalManager instance_;

    private const int MAX_DAY = 7;
    private const int CARNIVAL_STEP_STATE_TASK_ID = 301;

    private CarnivalTaskIDComparer comparer = new CarnivalTaskIDComparer();
    private Dictionary<int, CarnivalTaskProgess> taskProgess_ = new Dictionary<int, CarnivalTaskProgess>();
    /// <summary>
    /// One bitmask per event day, indexed by day minus 1; its length matches MAX_DAY.
    /// </summary>
    private List<int> redTipFlag_ = new List<int>() { 0, 0, 0, 0, 0, 0, 0 };
    private int stepState_ = 0;
}
