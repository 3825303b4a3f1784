using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using Networking;

/// <summary>
/// The family bounty: the tasks of the bounty offered to the player's family and their progress,
/// whether its reward is posted, how often the player may still ask the family for help, and the
/// tasks another member asked help for. Requests go to the server script "FamilyBountyCmd"; its
/// answers come back through Lua (On... below) and are told to the bounty windows with Messenger.
/// </summary>
public class FamilyBountyManager : IManager
{
    const string ServerScript = "FamilyBountyCmd";

    public static FamilyBountyManager Instance { get; private set; }

    List<FamilyBountyTaskData> mTasks = new List<FamilyBountyTaskData>();
    bool mPosted;
    int mSeekCount;                 // 还能求助的次数

    string mSeekMemberName = "";    // 求助的成员
    List<int> mSeekTasks = new List<int>();
    int mPayCount;                  // 还能帮助的次数

    public FamilyBountyManager()
    {
        Instance = this;
    }

    #region IManager
    public string GetName()
    {
        return "FamilyBountyManager";
    }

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
        mTasks.Clear();
        mSeekTasks.Clear();
        mPosted = false;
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

    #region answers (from Lua)
    /// <summary>
    /// The bounty: {Posted, SeekCount, Tasks = {{TaskId, CurValue, MaxValue}, ...}}.
    /// </summary>
    public void OnOfferInfoList(LuaTable info)
    {
        mTasks.Clear();
        mPosted = ToInt(info["Posted"]) > 0;
        mSeekCount = ToInt(info["SeekCount"]);
        LuaTable tasks = info["Tasks"] as LuaTable;
        if (tasks != null)
        {
            foreach (DictionaryEntry entry in tasks)
            {
                LuaTable t = entry.Value as LuaTable;
                if (t == null) continue;
                FamilyBountyTaskData task = new FamilyBountyTaskData();
                task.id = ToInt(t["TaskId"]);
                task.curValue = ToInt(t["CurValue"]);
                task.maxValue = ToInt(t["MaxValue"]);
                mTasks.Add(task);
            }
        }
        Messenger.Broadcast("Key_FamilyBountyTaskList");
    }

    /// <summary>
    /// The items a task asked for were handed in, which finishes it.
    /// </summary>
    public void OnHandInItemResult(int taskId)
    {
        FamilyBountyTaskData task = GetTask(taskId);
        if (task == null) return;
        task.curValue = task.maxValue;
        Messenger<int>.Broadcast("Key_FamilyBountyUpdateTask", taskId);
    }

    public void OnSeekHelpResult(int taskId, int seekCount)
    {
        mSeekCount = seekCount;
        Messenger<int>.Broadcast("Key_FamilyBountySeekSucceed", taskId);
    }

    /// <summary>
    /// result above 0: the reward is posted.
    /// </summary>
    public void OnOfferRewardResult(int result)
    {
        mPosted = result > 0;
        Messenger.Broadcast("Key_FamilyBountyGetReward");
    }

    /// <summary>
    /// The player took over memberId's task taskId; payCount helps are left.
    /// </summary>
    public void OnForHelpResult(int memberId, int taskId, int payCount)
    {
        mSeekTasks.Remove(taskId);
        mPayCount = payCount;
        Messenger.Broadcast("Key_FamilyBountyForHelp");
    }

    /// <summary>
    /// What memberId asks help for: {Name, PayCount, Tasks = {taskId, ...}}.
    /// </summary>
    public void OnHelpDataList(int memberId, LuaTable data)
    {
        mSeekTasks.Clear();
        mSeekMemberName = data["Name"] as string ?? "";
        mPayCount = ToInt(data["PayCount"]);
        LuaTable tasks = data["Tasks"] as LuaTable;
        if (tasks != null)
        {
            foreach (DictionaryEntry entry in tasks)
                mSeekTasks.Add(ToInt(entry.Value));
        }
        Messenger.Broadcast("Key_FamilyBountySeekList");
    }
    #endregion

    public string GetMemeberName()
    {
        return mSeekMemberName;
    }

    public int GetSeekCount()
    {
        return mSeekCount;
    }

    public int GetPayCount()
    {
        return mPayCount;
    }

    public List<int> GetSeekListData()
    {
        return mSeekTasks;
    }

    public FamilyBountyTaskData GetTask(int taskId)
    {
        return mTasks.Find(t => t.id == taskId);
    }

    public bool IsPosted()
    {
        return mPosted;
    }

    public List<FamilyBountyTaskData> GetTaskList()
    {
        return mTasks;
    }

    #region requests
    public void GetTaskInfoList()
    {
        RemoteProcedureCall.CallServerScript(ServerScript, "ApplyOfferInfo");
    }

    public void GetOfferReward()
    {
        RemoteProcedureCall.CallServerScript(ServerScript, "ApplyOfferReward");
    }

    public void PayItem(int taskId)
    {
        RemoteProcedureCall.CallServerScript(ServerScript, "HandInItem", taskId);
    }

    public void SeekHelp(int taskId)
    {
        RemoteProcedureCall.CallServerScript(ServerScript, "SeekHelp", taskId);
    }

    public void ForHelp(int memberId, int taskId)
    {
        RemoteProcedureCall.CallServerScript(ServerScript, "ForHelp", memberId, taskId);
    }

    public void GetSeekHelpList(int memberId)
    {
        RemoteProcedureCall.CallServerScript(ServerScript, "ApplyHelpData", memberId);
    }
    #endregion

    /// <summary>
    /// Lua numbers come as doubles; a missing value is 0.
    /// </summary>
    static int ToInt(object value)
    {
        return value == null ? 0 : (int)(double)value;
    }
}
