using System;
using UnityEngine;
using System.IO;
using System.Text;
using System.Security;
using System.Collections.Generic;
using Networking;
using LuaInterface;

// Client side TaskManager
public class TaskManager : IManager
{
    public static TaskManager Instance
    {
        get;
        private set;
    }

    public TaskManager()
    {
        TaskManager.Instance = this;
        Messenger.AddListener("Key_NetDisconnect", TaskManager.Instance.OnDisconect);
        Messenger<string>.AddListener("UIClose", TaskManager.Instance.OnUIClose);
        Messenger<uint, byte>.AddListener("AddItem", TaskManager.Instance.OnAddItem);
    }

    // 任务分组ID从1001~1020，第一次进入游戏时需要查询全部的任务组
    private const int TaskGroupMin = 1001;
    private const int TaskGroupMax = 1020;

    // 玩家拥有的任务列表
    public Dictionary<Int32, Task> dicPlayerTasks = new Dictionary<int, Task>();

    // 资源级别任务引用列表，仅仅存我们一次载入所需的一个package中的数据
    public Dictionary<int, TaskData> dicTaskDatas = new Dictionary<int, TaskData>();
    public Dictionary<int, SubTaskData> dicSubTaskDatas = new Dictionary<int, SubTaskData>();
    public Dictionary<int, ReferData> dicReferDatas = new Dictionary<int, ReferData>();     // 通过引用ID去访问具体的Refer

    // 玩家设置跟踪的任务
    public List<int> lstTrackTask = new List<int>();

    private Dictionary<int, TaskModelDisplayOnUIData> mTaskModelDatas = new Dictionary<int, TaskModelDisplayOnUIData>();

    public class TaskModelDisplayOnUIData
    {
        public int Id;

        // 播放模型时使用的数据
        public string ModelAbName;
        public string ModelResName;
        public List<TaskModelEventData> mEventDatas;

        // 模型所在3DUI中的位置信息
        public UIAnchor.Side TexDisplaySide;
        public Vector3 TexDisplayLocalPos;

        // 播放完毕后的贴图所在3DUI中的位置信息
        public UIAnchor.Side AnimEndSide;
        public Vector3 AnimEndLocalPos;

        // 提示
        public string Description;

        // 表现过程中的触发
        public int TriggerOperate;
    }

    public class TaskModelEventData
    {
        public string AnimEvent;
        public string EffectAbName;
        public string EffectResName;
        public float DurationTime;
    }


    public string GetName()
    {
        return "TaskManager";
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
    }

    public void OnSwitchServer()
    {
        Clear();
    }

    public void OnSwitchServerOver()
    {
    }

    public void OnDisconect()
    {
        Clear();
    }

    // Package所在目录任务资源的前缀路径
    // task数据包以task任务ID作为文件名，每个task任务代表任务系列中的一个主任务
    // sub数据包以subtask子任务ID作为文件名，每个subtask子任务表示一个具体的任务要做的事情
    private const string TaskAssetPath = "Assets/BuildRes/task_publish/task/{0:X16}.xml";
    private const string SubTaskAssetPath = "Assets/BuildRes/task_publish/sub/{0:X16}.xml";

    public void StartLoad()
    {
        bool b_load_from_abfile = true;
#if (UNITY_EDITOR && !PUB_ASSETBUNDLE) || PACKAGE_MAP_RES
        b_load_from_abfile = false;
#endif
        if (b_load_from_abfile)
        {
            string package = "task_publish";
            string ab_path = "task_publish.unity3d";
            ab_path = HttpDownLoad.GetABPath(ab_path);
            AssetBundle ab = AssetBundle.LoadFromFile(ab_path);
            if (ab != null)
            {
                ResourceReadyCallbackInOne(ab_path, package, ab, string.Empty);
                ab.Unload(false);
            }
            else
            {
                Debug.LogErrorFormat("not exist {0}", ab_path);
            }
        }
        else
        {
            LoadTaskConfigFromFile();
        }
    }

    //-------------------------------------------------------------------------------------------
    // 以下为接口区
    //-------------------------------------------------------------------------------------------

    public enum TASK_SUBPROTOCOL
    {
        emKPROTOCOL_BEGIN = 0,
        emKPROTOCOL_TASKGROUP = 1,
        emKPROTOCOL_ACCEPT = 2,
        emKPROTOCOL_AWARD = 3,
        emKPROTOCOL_REFRESH = 4,
        emKPROTOCOL_GIVEUP = 5,
        emKPROTOCOL_SHARE = 6,
        emKPROTOCOL_GENERALAWARD = 7,
        emKPROTOCOL_USESHORTCUT = 8,
        emKPROTOCOL_STEPSTART = 9,
        emKPROTOCOL_SETBLACKSKY = 10,
        emKPROTOCOL_SETEVNCALLBACK = 11,
        emKPROTOCOL_SETPROTECTNPC = 12,
        emKPROTOCOL_ASKAWARD = 13,
        emKPROTOCOL_END = 14
    }

    public enum TASK_TYPE
    {
        emNone = 0,                 // 无
        emMain = 1,                 // 主线任务
        emBranch = 2,               // 支线任务
        emAct = 3,                  // 活动任务
        emFamily = 4,               // 家族任务
        emDaily = 5,                // 日常任务
        emRand = 6,                 // 随机任务
        emHoliday = 7,              // 节日任务
        emPVP = 8,                  // 竞技场任务
        emWuhuigu = 9,              // 武惑谷任务
        emTeam = 10,                // 组队任务
        emTime = 11,                // 限时任务
        emFenjin = 12,              // 家族任务
        emFamilyDaily = 13,         // 家族日常
        emJob = 14                  // 帮会试用身份转成正式成员

    }

    // 数据目前已经缓存了，这里直接使用.
    public TASK_TYPE GetTaskType(int taskId)
    {
        TaskData taskData;
        if (!dicTaskDatas.TryGetValue(taskId, out taskData))
            return TASK_TYPE.emNone;

        TASK_TYPE type = (TASK_TYPE)Convert.ToInt32(taskData.attributes["TaskType"]);
        return type;
    }

    // 获取任务的分类名
    public string GetTaskTypeName(int taskId)
    {
        int taskType = (int)GetTaskType(taskId);
        TaskTypeTemplate taskTypeTemplate = TaskTypeSetting.Instance.Get(taskType);
        return taskTypeTemplate != null ? taskTypeTemplate.szTag : StringsMgr.GetString("G_UNKNOWN");
    }

    // 获取任务的分类图标
    public string GetTaskTypeIcon(int taskId)
    {
        int taskType = (int)GetTaskType(taskId);
        TaskTypeTemplate taskTypeTemplate = TaskTypeSetting.Instance.Get(taskType);
        return taskTypeTemplate != null ? taskTypeTemplate.szTagIcon : string.Empty;
    }

    // 获取任务文字的颜色
    public string GetTaskColor(int taskId)
    {
        int taskType = (int)GetTaskType(taskId);
        TaskTypeTemplate taskTypeTemplate = TaskTypeSetting.Instance.Get(taskType);
        return taskTypeTemplate != null ? taskTypeTemplate.colorStr : "FFFFFFFF";
    }

    // 根据引用ID获取具体的任务子项的名称
    public string GetManSubName(int referId)
    {
        if (!dicReferDatas.ContainsKey(referId))
            return StringsMgr.GetString("G_UNKNOWN");

        ReferData refer = dicReferDatas[referId];
        return refer.name;
    }

    // 根据引用ID获取具体的任务子项的描述
    public string GetManSubDesc(int referId)
    {
        if (!dicReferDatas.ContainsKey(referId))
            return StringsMgr.GetString("G_UNKNOWN");

        ReferData refer = dicReferDatas[referId];
        return refer.taskDesc.mainDesc;
    }

    // 根据引用ID获取具体的任务子项的奖励描述
    public string GetManSubAwardDesc(int referId)
    {
        if (!dicReferDatas.ContainsKey(referId))
            return StringsMgr.GetString("G_UNKNOWN");

        ReferData refer = dicReferDatas[referId];

        if (!dicSubTaskDatas.ContainsKey(refer.subTaskId))
            return StringsMgr.GetString("G_UNKNOWN");

        SubTaskData subTaskData = dicSubTaskDatas[refer.subTaskId];
        // !!! 策划要求不对描述做语法检查, 直接给出完成后提示语
        return subTaskData.prizeDesc;
    }

    // 根据引用ID获取具体的任务子项的奖励（固定的那部分，累积完后的奖励）
    public List<TaskAward> GetTaskFixAward(int referId)
    {
        if (!dicReferDatas.ContainsKey(referId))
            return new List<TaskAward>();

        ReferData refer = dicReferDatas[referId];

        return refer.fixAward;
    }

    // 解析出主描述和任务步骤中不同子描述
    public static TaskDesc ParseRefSubDesc(string strSrc)
    {
        TaskDesc taskDesc = new TaskDesc();
        int nIdxMark = strSrc.IndexOf("[stepdesc]");
        if (nIdxMark < 0)
        {
            taskDesc.mainDesc = strSrc;
            return taskDesc;
        }
        taskDesc.mainDesc = strSrc.Substring(0, nIdxMark - 2);

        int idx1 = nIdxMark - 1;
        taskDesc.lstStepsDesc = new List<string>();
        for (; ; )
        {
            int markS = strSrc.IndexOf("[stepdesc]", idx1);
            int markE = strSrc.IndexOf("[stepdesc]", markS + 10);
            if (markE < 0)
            {
                taskDesc.lstStepsDesc.Add(strSrc.Substring(markS + 10));
                break;
            }
            taskDesc.lstStepsDesc.Add(strSrc.Substring(markS + 10, markE - 2 - markS - 10));
            idx1 = markS + 10;
        }

        return taskDesc;
    }

    public static List<TaskAward> ParseTaskAward(string strSrc)
    {
        // 翻译成Lua的表
        List<TaskAward> awards = new List<TaskAward>();
        string script = "return " + strSrc;
        object[] returnVal = LuaScriptMgr.Instance.DoString(script);
        LuaTable t = returnVal[0] as LuaTable;
        for (int i = 0; i < t.Count; ++i)
        {
            TaskAward award = new TaskAward();
            LuaTable szAward = t[i + 1] as LuaTable;

            // Add进数据集
            // 奖励类型
            award.type = szAward["szType"] as string;

            // 触发条件
            award.conditions = new List<string>();
            award.conditions.Add("return " + (szAward["szCondition1"] as string) + "()");
            award.conditions.Add("return " + (szAward["szCondition2"] as string) + "()");
            award.conditions.Add("return " + (szAward["szCondition3"] as string) + "()");

            // 是否能加入背包
            if (szAward["szAddParam1"] != null)
                award.itemCnt = Convert.ToInt32(szAward["szAddParam1"]);

            // 奖励的数据集
            award.values = new List<int>();

            LuaTable vars = szAward["varValue"] as LuaTable;
            if (vars != null)
            {
                for (int j = 0; j < vars.Count; ++j)
                    award.values.Add(Convert.ToInt32(vars[j + 1]));
            }
            else
            {
                award.values.Add(Convert.ToInt32(szAward["varValue"]));
            }

            awards.Add(award);
        }

        return awards;
    }

    //-------------------------------------------------------------------------------------------
    // 以下为内部使用函数
    //-------------------------------------------------------------------------------------------

    // 根据引用ID创建一次任务
    public Task NewTask(int referId)
    {
        if (!dicReferDatas.ContainsKey(referId))
        {
            Debug.LogError(string.Format("Unkown ReferId: {0}", referId));
            return null;
        }

        ReferData refer = dicReferDatas[referId];

        int taskId = refer.taskId;
        int subTaskId = refer.subTaskId;

        if (!dicTaskDatas.ContainsKey(taskId))
        {
            Debug.LogError(string.Format("Unkown TaskId: {0}", taskId));
            return null;
        }

        TaskData taskData = dicTaskDatas[taskId];
        SubTaskData subTaskData = new SubTaskData();

        TASK_TYPE type = GetTaskType(taskId);
        if (type == TASK_TYPE.emDaily || type == TASK_TYPE.emFenjin)
        {
            if (subTaskId == 120001 || subTaskId == 120002)
            {
                subTaskData = DailyTask_two.Instance.GetRandomSubTaskData(subTaskId);
            }
            else
            {
                subTaskData = DailyTask.Instance.GetRandomSubTaskData(subTaskId);
            }
        }
        else if (type == TASK_TYPE.emTeam)
        {
            subTaskData = DailyTaskTeam.Instance.GetRandomSubTaskData(subTaskId);
        }
        else if (type == TASK_TYPE.emFamily || type == TASK_TYPE.emFamilyDaily)
        {
            if (subTaskId == 130001 || subTaskId == 130002)
            {
                subTaskData = DailyTask_Famlily.Instance.GetRandomSubTaskData(subTaskId);
            }
            else if (!dicSubTaskDatas.TryGetValue(subTaskId, out subTaskData))
            {
                Debug.LogError(string.Format("Unkown SubTaskId: {0}", subTaskId));
                return null;
            }
        }
        else if (!dicSubTaskDatas.TryGetValue(subTaskId, out subTaskData))
        {
            Debug.LogError(string.Format("Unkown SubTaskId: {0}", subTaskId));
            return null;
        }

        Task newTask = new Task();
        {
            newTask.taskId = taskId;
            newTask.subTaskId = subTaskId;
            newTask.referId = referId;
            newTask.taskData = taskData;
            newTask.subTaskData = subTaskData;
            newTask.referData = refer;

            dicPlayerTasks[taskId] = newTask;
        }

        return newTask;
    }

    // 从玩家身上获取已有的任务
    public Task GetTask(int taskId)
    {
        if (dicPlayerTasks.ContainsKey(taskId))
            return dicPlayerTasks[taskId];

        return null;
    }

    // 刷新玩家的任务
    public void OnRefresh(int taskId, int referId, int param = 0)
    {
        bool isNewTask = ((param & 0xffff0000) >> 16) == 1;

        param &= 0xffff;

        if (param != 0)
        {
            Task task = null;
            if (!dicPlayerTasks.TryGetValue(taskId, out task))
            {
                task = NewTask(referId);

                // 增加任务后自动跟踪
                TaskData taskData;
                if (dicTaskDatas.TryGetValue(taskId, out taskData))
                {
                    if (taskData.attributes.ContainsKey("AutoTrack") &&
                        taskData.attributes["AutoTrack"] == "true")
                    {
                        OnTaskTrack(taskId);
                    }
                }
            }

            if (task != null)
                task.LoadData(param);
        }
        else
        {
            Task task = null;
            if (dicPlayerTasks.TryGetValue(taskId, out task))
            {
                task.CloseCurStep();
                dicPlayerTasks.Remove(taskId);
            }
        }

        OnRefreshTask(taskId, referId, param, isNewTask);

        if (GetTaskType(taskId) == TaskManager.TASK_TYPE.emMain)
            if (UIManager.Instance.mUIMain != null)
                UIManager.Instance.mUIMain.UpdateTaskProgress();
    }

    // 任务奖励
    public void OnAward(int taskId, int referId, int tempId)
    {
        UIManager.Instance.ShowDialog(eDialogType.TaskReWard, new object[] { taskId, referId, tempId });
    }

    // 任务接取
    public void OnAccept(int taskId, int referId, int tempId)
    {

        TaskManager.TASK_TYPE tType = GetTaskType(taskId);
        if (tType == TaskManager.TASK_TYPE.emTime)
        {
            UIManager.Instance.OpenUI("UITimerTask", new UITimerTaskData { taskId = taskId, referId = referId, tempId = tempId });
        }
        else
        {
            UIManager.Instance.ShowDialog(eDialogType.TaskAccept, new object[] { taskId, referId, tempId });
        }
        
    }

    // 协议接收，解析并操作
    public void ProtocolProcess(byte[] packet, int startIndex)
    {
        var tagProtocol = Protocol.Parse<SubVariableLengthKgProtocol>(packet, startIndex);
        try
        {
            switch ((TaskManager.TASK_SUBPROTOCOL)tagProtocol.SubProto)
            {
                case TASK_SUBPROTOCOL.emKPROTOCOL_TASKGROUP: ReciveTaskGroup(packet, startIndex + 5); break;
                case TASK_SUBPROTOCOL.emKPROTOCOL_ACCEPT:
                    {
                        var msg = Protocol.Parse<TASKDATAID_INT>(packet, startIndex + 5);
                        try
                        {
                            OnAccept(msg.nTaskID, msg.nSubTaskIdx, msg.nParam);
                        }
                        finally
                        {
                            Protocol.EndParse(msg);
                        }
                    }
                    break;

                case TASK_SUBPROTOCOL.emKPROTOCOL_AWARD:
                    {
                        var msg = Protocol.Parse<TASKDATAID_INT>(packet, startIndex + 5);
                        try
                        {
                            OnAward(msg.nTaskID, msg.nSubTaskIdx, msg.nParam);
                        }
                        finally
                        {
                            Protocol.EndParse(msg);
                        }
                    }
                    break;

                case TASK_SUBPROTOCOL.emKPROTOCOL_REFRESH:
                    {
                        var msg = Protocol.Parse<TASKDATAID_INT>(packet, startIndex + 5);
                        try
                        {
                            OnRefresh(msg.nTaskID, msg.nSubTaskIdx, msg.nParam);
                        }
                        finally
                        {
                            Protocol.EndParse(msg);
                        }
                    }
                    break;

                case TASK_SUBPROTOCOL.emKPROTOCOL_SETBLACKSKY:
                    {
                        var msg = Protocol.Parse<TASKDATA_INT>(packet, startIndex + 5);
                        try
                        {
                            if (msg.nParam > 0)
                                BlackSky.BeginDark();
                            else
                                BlackSky.EndDark();
                        }
                        finally
                        {
                            Protocol.EndParse(msg);
                        }
                    }
                    break;
                case TASK_SUBPROTOCOL.emKPROTOCOL_SETPROTECTNPC:
                    {
                        TASKDATA_INT msg = Protocol.Parse<TASKDATA_INT>(packet, startIndex + 5);
                        try
                        {
                            Player.me.SetProtectNPC(msg.nParam);
                        }
                        finally
                        {
                            Protocol.EndParse(msg);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        finally
        {
            Protocol.EndParse(tagProtocol);
        }
    }

    //有这个任务，否则都返回错误
    public bool AddTracedTask(int taskId)
    {
        if (lstTrackTask.Contains(taskId))
            return false;
        if (lstTrackTask.Count >= MAX_TRACK_TASK)
        {
            int t = lstTrackTask[0];
            RemoveTracedTask(t);
        }

        if (lstTrackTask.Count >= MAX_TRACK_TASK)
            return false;
        int nSlot = lstTrackTask.Count + 1;
        for (int nPos = 1; nPos <= MAX_TRACK_TASK; ++nPos)
        {
            if (Player.me.mTaskValue.GetTaskValue(2062, nPos) == 0)
            {
                nSlot = nPos;
                break;
            }
        }
        Player.me.SetTaskValue(2062, nSlot, taskId);
        lstTrackTask.Add(taskId);

        return true;
    }

    public bool RemoveTracedTask(int taskId)
    {
        for (int nPos = 1; nPos <= MAX_TRACK_TASK; ++nPos)
        {
            int nCurValue = Player.me.mTaskValue.GetTaskValue(2062, nPos);
            if (taskId == nCurValue)
                Player.me.SetTaskValue(2062, nPos, 0);
        }

        for (int i = 1; i <= lstTrackTask.Count; i++)
        {
            if (lstTrackTask[i - 1] == taskId)
            {
                lstTrackTask.RemoveAt(i - 1);
                UIMain mui = UIManager.Instance.mUIMain;
                if (mui)
                    mui.UpdateTaskTack();
                return true;
            }
        }

        return false;
    }

    public void OnRefreshTask(int taskId, int referId, int param, bool isNewTask)
    {
        if (IsBeTracked(taskId))
        {
            if (param == 0)
            {
                RemoveTracedTask(taskId);
                Messenger<int>.Broadcast("Key_CompleteTask", referId);
            }

            GameMessage<MSG_TaskRefresh>.Call(new MSG_TaskRefresh { isNewTask = isNewTask, param = param, referId = referId, taskId = taskId });
        }
    }

    public void OnTaskTrack(int taskId)
    {
        if (!IsBeTracked(taskId))
        {
            AddTracedTask(taskId);
        }
    }

    // 获取玩家身上已经接取的任务
    public Dictionary<Int32, Task> GetPlayerTasks()
    {
        return dicPlayerTasks;
    }

    public List<int> GetPlayerTaskTracks()
    {
        return lstTrackTask;

    }

    //---------------------------------------------------------------
    //Sender
    //---------------------------------------------------------------

    public static void SendEnvCallBack(TaskManager.TASK_SUBPROTOCOL pro, int nDark)
    {
        try
        {
            var p = new Networking.TASKCALLBACK();
            p.ProtocolType = 164;
            p.wProtocol = (ushort)pro;
            p.nParam = nDark;
            p.wLength = 8;
            KgNetAgent.Instance.Send(p);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public static void SendAskAward(int taskId, int subTaskId)
    {
        try
        {
            var p = new Networking.TASKAWARD();
            p.ProtocolType = 164;
            p.wProtocol = (ushort)TaskManager.TASK_SUBPROTOCOL.emKPROTOCOL_ASKAWARD;
            p.nTaskID = taskId;
            p.nSubTaskIdx = subTaskId;
            p.nParam = 0;
            p.wLength = 16;
            KgNetAgent.Instance.Send(p);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public static void SendAward(int taskId, int subTaskId, int selIndx)
    {
        try
        {
            var p = new Networking.TASKAWARD();
            p.ProtocolType = 164;
            p.wProtocol = (ushort)TaskManager.TASK_SUBPROTOCOL.emKPROTOCOL_AWARD;
            p.nTaskID = taskId;
            p.nSubTaskIdx = subTaskId;
            p.nParam = selIndx;
            p.wLength = 16;
            KgNetAgent.Instance.Send(p);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public static void SendGeneralAward(int selectIdx)
    {
        try
        {
            var p = new Networking.TASKCALLBACK();
            p.ProtocolType = 164;
            p.wProtocol = (ushort)TaskManager.TASK_SUBPROTOCOL.emKPROTOCOL_GENERALAWARD;
            p.nParam = selectIdx;
            p.wLength = 8;
            KgNetAgent.Instance.Send(p);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public static void SendAccpet(int taskId, int subTaskId, int accept)
    {
        try
        {
            var p = new Networking.TASKAWARD();
            p.ProtocolType = 164;
            p.wProtocol = (ushort)TaskManager.TASK_SUBPROTOCOL.emKPROTOCOL_ACCEPT;
            p.nTaskID = taskId;
            p.nSubTaskIdx = subTaskId;
            p.nParam = accept;
            p.wLength = 16;
            KgNetAgent.Instance.Send(p);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public static string GetMapName(int mapId)
    {
        return MapManager.Instance.GetWorldNameFromID(mapId);
    }

    public int GetFinishedRefer(int taskId)
    {
        return Player.me.GetTaskValue(1000, taskId);
    }

    public int GetFinishedIdx(int taskId)
    {
        int entry = GetFinishedRefer(taskId);

        if (entry == 0)
            return -1;

        ReferData refer;
        if (dicReferDatas.TryGetValue(entry, out refer))
        {
            return refer.referIdx;
        }
        else
        {
            return dicTaskDatas[taskId].referIds.Count;
        }
    }

    // 检查当前任务有没有要用到某个NPC
    public int CheckTaskOnNpc(int npcTempId)
    {
        foreach (var kv in dicPlayerTasks)
        {
            if (kv.Value.CheckTaskOnNpc(npcTempId) == 1)
                return 1;
        }

        foreach (var kv in dicTaskDatas)
        {
            if (dicPlayerTasks.ContainsKey(kv.Key))
                continue;

            int finishIdx = GetFinishedIdx(kv.Value.id) + 1;
            int referId = 0;
            if (kv.Value.referIds.TryGetValue(finishIdx, out referId))
            {
                var refer = dicReferDatas[referId];

                if (refer.acceptNpcId == npcTempId)
                {
                    return 2;
                }
            }
        }

        return 0;
    }

    public bool CheckExclusiveDialogOnNpc(int npcTempId)
    {
        foreach (var kv in dicPlayerTasks)
        {
            if (kv.Value.CheckExclusiveDialog(npcTempId))
                return true;
        }

        return false;
    }

    public List<TaskTarget> GetCurTarget(int taskId)
    {
        Task task;
        if (dicPlayerTasks.TryGetValue(taskId, out task))
            return task.curTargets;
        else
            return null;
    }

    //-------------------------------------------------------------------------------
    // TaskGive玩意儿
    public ItemIndex itemIndexTask;
    public void OnUIClose(string uiName)
    {
        if (itemIndexTask.IsEmpty())
            return;

        itemIndexTask.Clear();
        AutoTask.StopTask();
    }

    static System.Action<bool, List<uint>> vq;

    public void OnTaskGiveItem(int nTaskId)
    {
        List<ItemIndex> itemListFilter = new List<ItemIndex>();

        ForeachTarget((target) =>
        {
            if (target is GiveItem && nTaskId == target.task.taskId)
            {
                GiveItem target_temp = target as GiveItem;
                itemListFilter.AddRange(target_temp.giveItems);
            }
        });

        UIManager.Instance.ShowPropSelBox(itemListFilter, delegate(bool isSelect, List<uint> itemsId)
        {
            if (isSelect)
                ProtocolFuns.GiveItem(itemsId);
            else
                ProtocolFuns.GiveItem(new List<uint>());
        });
    }


    //-------------------------------------------------------------------------------
    // FuncTypeComplete加速完成任务相关
    public void ForeachTarget(Action<TaskTarget> action)
    {
        if (action == null)
            return;

        for (int i = 0; i < lstTrackTask.Count; ++i)
        {
            int trackedTaskId = lstTrackTask[i];
            Task task = null;

            if (!dicPlayerTasks.TryGetValue(trackedTaskId, out task))
                continue;

            if (task.curTargets == null)
                continue;

            for (int j = 0; j < task.curTargets.Count; ++j)
            {
                action(task.curTargets[j]);
            }
        }
    }

    public void SetCompleteTarget(int funcId)
    {
        ForeachTarget((target) =>
        {
            if (target is RequireTaskValue)
            {
                RequireTaskValue target_temp = target as RequireTaskValue;
                target_temp.TryComplete(funcId);
            }
        });
    }
    //-------------------------------------------------------------------------------

    //获取当前MainTaskId
    public int GetCurMainTaskId()
    {
        for (int i = 0; i < lstTrackTask.Count; ++i)
        {
            int trackedTaskId = lstTrackTask[i];
            if (GetTaskType(trackedTaskId) == TaskManager.TASK_TYPE.emMain)
            {
                return trackedTaskId;
            }
    	}
        return 0;
    }

    public float GetTaskProgress(int taskId)
    {
        Task task = null;
        if (dicPlayerTasks.TryGetValue(taskId, out task))
        {
            float taskPercent = 100.0f / task.taskData.referIds.Count;
            float curPercent = taskPercent / task.subTaskData.lstSteps.Count;
            float hesitatePercent = 0;

            float subTaskPercent = task.curStep - 1 / task.subTaskData.lstSteps.Count;
            if (task.curStep > 0)
            {
                subTaskPercent = (task.curStep - 1) * curPercent;
            }
            else
            {
                subTaskPercent = (task.subTaskData.lstSteps.Count) * curPercent;
            }

            int indx = 0;
            foreach (var kv in task.taskData.referIds)
            {
                if (task.referId == kv.Value)
                {
                    indx = kv.Key;
                    break;
                }
            }
            if (indx > 0)
            {
                hesitatePercent = taskPercent * (indx - 1);
            }
            
            float totalPercent = hesitatePercent + subTaskPercent;
            if (task.curStep < 0 && Mathf.Abs(100.0f - totalPercent) < 0.1f)
            {
                totalPercent = 99.0f;
            }
            return totalPercent;
        }
        else
        {
            if (GetTaskType(taskId) == TaskManager.TASK_TYPE.emMain)
            {
                int curMainRefId = GetCurMainTaskId();
                if (taskId < curMainRefId)
                {
                    return 100.0f;
                }
            }
        }
        return 0.0f;
    }

    public float GetCurMainTaskProgress()
    {
        for (int i = 0; i < lstTrackTask.Count; ++i)
        {
            int trackedTaskId = lstTrackTask[i];
            if (GetTaskType(trackedTaskId) == TaskManager.TASK_TYPE.emMain)
            {
                return GetTaskProgress(trackedTaskId);
            }
        }
        return 0.0f;
    }

    public void Clear()
    {
        dicPlayerTasks.Clear();
        lstTrackTask.Clear();
    }

    const int MAX_TRACK_TASK = 20;

    protected bool IsBeTracked(int taskId)
    {
        return lstTrackTask.Contains(taskId);
    }

    private List<object> ReadParams(SecurityElement xml)
    {
        List<object> Params = new List<object>();
        foreach (SecurityElement ele in xml.Children)
        {
            string vStr = "Null";
            foreach (SecurityElement ele2 in ele.Children)
            {
                if (ele2.Tag == "Value")
                {
                    vStr = ele2.Text;
                }
            }
            Params.Add(vStr);
        }
        return Params;
    }


    // 加载子任务并缓存到dicSubTaskDatas中
    private bool LoadSubTask(int subTaskId, AssetBundle ab)
    {
        string refPath = string.Format(SubTaskAssetPath, subTaskId);
        UnityEngine.Object refAsset = ab.LoadAsset(refPath);
        if (refAsset)
        {
            string content = refAsset.ToString();
            SubTaskData subTaskData = ParseSubTaskData(subTaskId, content);
            dicSubTaskDatas.Add(subTaskId, subTaskData);
            return true;
        }

        return false;
    }

    private void ResourceReadyCallbackInOne(string path, string name, UnityEngine.Object obj, string customData)
    {
        AssetBundle ab = (obj as AssetBundle);
        LoadTaskConfig(ab);
    }

    // 加载配置
    private bool LoadTaskConfig(AssetBundle ab)
    {
        int taskSum = 0, subTaskSum = 0;
        for (int i = 1; i < (600); i++)
        {
            if (LoadTask(i, ab))
                taskSum++;
        }

        // 加载子任务
        for (int i = 1; i < (700); i++)
        {
            if (LoadSubTask(i, ab))
                subTaskSum++;
        }

        Debug.Log(string.Format("Task System Inited! {0} task(s) and {1} subtask(s) loaded!", taskSum, subTaskSum));
        return true;
    }

    private void LoadTaskConfigFromFile()
    {
        // 加载任务
        int taskSum = 0, subTaskSum = 0;
        for (int i = 1; i < (600); i++)
        {
            if (LoadTaskFromFile(i))
                taskSum++;
        }

        // 加载子任务
        for (int i = 1; i < (700); i++)
        {
            if (LoadSubTaskFromFile(i))
                subTaskSum++;
        }

        Debug.Log(string.Format("Task System Inited! {0} task(s) and {1} subtask(s) loaded!", taskSum, subTaskSum));
    }

    private bool LoadTaskFromFile(int taskId)
    {
        string taskPath = Path.Combine(Environment.CurrentDirectory, string.Format(TaskAssetPath, taskId)).Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        if (File.Exists(taskPath))
        {
            string content = File.ReadAllText(taskPath);
            TaskData taskData = ParseTaskData(taskId, content);
            dicTaskDatas.Add(taskId, taskData);
            return true;
        }

        return false;
    }

    // 加载子任务并缓存到dicSubTaskDatas中
    private bool LoadSubTaskFromFile(int subTaskId)
    {
        string subTaskPath = Path.Combine(Environment.CurrentDirectory, string.Format(SubTaskAssetPath, subTaskId)).Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        if (File.Exists(subTaskPath))
        {
            string content = File.ReadAllText(subTaskPath);
            SubTaskData subTaskData = ParseSubTaskData(subTaskId, content);
            dicSubTaskDatas.Add(subTaskId, subTaskData);
            return true;
        }

        return false;
    }

    // 加载任务并缓存到dicTaskDatas中
    private bool LoadTask(int taskId, AssetBundle ab)
    {
        string path = string.Format(TaskAssetPath, taskId);
        UnityEngine.Object refAsset = ab.LoadAsset(path);
        if (refAsset)
        {
            string content = refAsset.ToString();
            TaskData taskData = ParseTaskData(taskId, content);
            dicTaskDatas.Add(taskId, taskData);
            return true;
        }

        return false;
    }

    // 解析子任务
    private SubTaskData ParseSubTaskData(int subTaskId, string content)
    {
        SubTaskData subTaskData = new SubTaskData();

        Mono.Xml.SecurityParser securityParser = new Mono.Xml.SecurityParser();
        securityParser.LoadXml(content);
        SecurityElement xml = securityParser.ToXml();

        subTaskData.id = subTaskId;
        subTaskData.name = xml.Attribute("name");
        subTaskData.desc = xml.Attribute("desc");
        if (subTaskData.desc != null)
            subTaskData.desc = subTaskData.desc.Trim('\n');

        subTaskData.lstSteps = new List<TaskStep>();
        foreach (SecurityElement step in xml.Children)
        {
            if (step.Tag == "Attribute")
            {
                foreach (SecurityElement ele in step.Children)
                {
                    if (ele.Tag == "Dialog")
                    {
                        foreach (SecurityElement ele2 in ele.Children)
                        {
                            if (ele2.Tag == "End")
                            {
                                // 这边自定义描述的作为最终的提示，如果没有提示就采用通用奖励,这边如果为空，自动获取生成的
                                if (ele2.Text != null)
                                {
                                    // 自定义描述替换奖励模式要求
                                    subTaskData.prizeDesc = ele2.Text.Replace('[', '<').Replace(']', '>');
                                }
                                else
                                {
                                    subTaskData.prizeDesc = StringsMgr.GetString("TaskManager_0");
                                }
                            }
                        }
                    }
                }
            }
            else if (step.Tag == "Step")
            {
                TaskStep scrStep = new TaskStep();

                SecurityElement ele = (SecurityElement)step.Children[0];
                foreach (SecurityElement target in ele.Children)
                {
                    if (target.Tag == "Target")
                    {
                        scrStep.lstTargets = new List<TaskTarget>();

                        if (target.Children.Count > 0)
                        {
                            int nHaveSend2NewWorld = 0;
                            SecurityElement targetCtn = (SecurityElement)target.Children[0];
                            foreach (SecurityElement node in targetCtn.Children)
                            {
                                if (node.Tag == "Grid")
                                {
                                    string func = "TaskTarget";     // 默认值
                                    List<object> args = new List<object>();
                                    bool TargetOK = true;
                                    foreach (SecurityElement piece in node.Children)
                                    {
                                        if (piece.Tag == "Function")
                                        {
                                            func = piece.Text;

                                            // !!! 策划要求一个任务发一个任务中每步骤只能出现一个Send2NewWorld标签
                                            if (func == "Send2NewWorld")
                                            {
                                                if (nHaveSend2NewWorld == 0)
                                                    ++nHaveSend2NewWorld;
                                                else
                                                {
                                                    TargetOK = false;
                                                    break;
                                                }
                                            }
                                        }
                                        else if (piece.Tag == "Parameter")
                                            args = ReadParams(piece);
                                    }
                                    if (TargetOK)
                                    {
                                        Type t = Type.GetType(func);
                                        if (t != null)
                                        {
                                            TaskTarget handler = (TaskTarget)Activator.CreateInstance(t);
                                            handler.Init(args.ToArray());
                                            scrStep.lstTargets.Add(handler);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                subTaskData.lstSteps.Add(scrStep);
            }
        }

        return subTaskData;
    }

    // 解析任务
    private TaskData ParseTaskData(int taskId, string content)
    {
        TaskData taskData = new TaskData();

        Mono.Xml.SecurityParser securityParser = new Mono.Xml.SecurityParser();
        securityParser.LoadXml(content);
        SecurityElement xml = securityParser.ToXml();

        taskData.id = taskId;
        taskData.name = xml.Attribute("name");
        taskData.desc = xml.Attribute("desc");
        if (taskData.desc != null)
            taskData.desc = taskData.desc.Trim('\n');

        foreach (SecurityElement attribute in xml.Children)
        {
            if (attribute.Tag == "Attribute")
            {
                taskData.attributes = new Dictionary<string, string>();
                foreach (SecurityElement kvp in attribute.Children)
                    taskData.attributes[kvp.Tag] = kvp.Text;
            }
            else if (attribute.Tag == "Managed")
            {
                taskData.referIds = new Dictionary<int, int>();
                foreach (SecurityElement sub in attribute.Children)
                {
                    if (sub.Tag == "Sub")
                    {
                        int id = Convert.ToInt32(sub.Attribute("id"), 16);
                        int idx = taskData.referIds.Count + 1;
                        ReferData refer = new ReferData();
                        taskData.referIds[idx] = id;
                        refer.referId = id;
                        refer.referIdx = idx;
                        refer.taskId = taskId;
                        int refTaskId = Convert.ToInt32(sub.Attribute("refer"), 16);
                        refer.subTaskId = refTaskId;
                        refer.name = sub.Attribute("name");

                        refer.taskDesc = ParseRefSubDesc(sub.Attribute("describe"));

                        SecurityElement fixAward = (SecurityElement)sub.Children[0];

                        List<object> fixParams = ReadParams((SecurityElement)fixAward.Children[0]);
                        refer.acceptNpcId = Convert.ToInt32((string)fixParams[0]);
                        refer.fixAward = ParseTaskAward((string)fixParams[2]);
                        refer.replyNpcId = Convert.ToInt32((string)fixParams[10]);
                        refer.replyDesc = (string)fixParams[11];
                        refer.replyDynamicDesc = (string)fixParams[17];

                        dicReferDatas[id] = refer;
                    }
                }
            }
        }

        return taskData;
    }


    // 接收任务分组信息
    private bool ReciveTaskGroup(byte[] byteMsgData, int nOffset)
    {
        TASKGROUP_DATA ptbinfo = Protocol.Parse<TASKGROUP_DATA>(byteMsgData, nOffset);
        uint nTaskGroup = (uint)(ptbinfo.wTaskGroupID << 16);
        if (ptbinfo.byFirst > 0)
            Player.me.mTaskValue.ClearTaskValue((int)nTaskGroup, (int)nTaskGroup | 0x0000ffff);

        for (int i = ptbinfo.wTaskCount - 1; i >= 0; i--)
        {
            Player.me.mTaskValue.SetTaskValueEx((nTaskGroup | ptbinfo.atpPairs[i].wTaskID), ptbinfo.atpPairs[i].nValue);
        }

        return true;
    }

    void OnAddItem(uint id, byte byReason)
    {
        if (itemIndexTask.IsEmpty())
            return;

        Item item = ItemManager.instance.GetItemByID(id);
        if (item != null && item.index == itemIndexTask)
        {
            itemIndexTask.Clear();
            UIManager.Instance.CloseAllUI();
            AutoTask.PauseTask();
            AutoTask.PauseTask(true);
        }
    }

    // 任务模型表现配置
    public void LoadTaskModelDisplaySetting(byte[] bytes)
    {
        TabFileEx tabIns = new TabFileEx(bytes);

        for (int i = 3; i <= tabIns.rows; ++i)
        {
            

            TaskModelDisplayOnUIData taskModelOnUIData = new TaskModelDisplayOnUIData();

            taskModelOnUIData.Id = tabIns.GetInteger(i, "Id");

            int refreId = tabIns.GetInteger(i, "RefreId");
            int step = tabIns.GetInteger(i, "Step");
            

            // 播放模型时使用的数据
            taskModelOnUIData.ModelAbName = tabIns.GetString(i, "ModelAbName");
            taskModelOnUIData.ModelResName = tabIns.GetString(i, "ModelResName");
            taskModelOnUIData.TexDisplaySide = (UIAnchor.Side)tabIns.GetInteger(i, "TexDisplaySide");
            taskModelOnUIData.TexDisplayLocalPos = UIHelper.String2Vector3(tabIns.GetString(i, "TexDisplayLocalPos"));

            // 播放完毕后的贴图所在3DUI中的位置信息
            taskModelOnUIData.AnimEndSide = (UIAnchor.Side)tabIns.GetInteger(i, "AnimEndSide");
            taskModelOnUIData.AnimEndLocalPos = UIHelper.String2Vector3(tabIns.GetString(i, "AnimEndLocalPos"));

            // 提示
            taskModelOnUIData.Description = tabIns.GetString(i, "Description");

            // 表现过程中的触发
            taskModelOnUIData.TriggerOperate = tabIns.GetInteger(i, "TriggerOperate", 0);

            
            string[] animEvents = tabIns.GetString(i, "AnimEvent").Split(';');
            string[] effDatas =tabIns.GetString(i, "EffectData").Split(';');
            string[] durationTimes = tabIns.GetString(i, "DurationTime").Split(';');

            if (animEvents.Length != effDatas.Length || animEvents.Length != durationTimes.Length)
            {
                Debug.LogErrorFormat("task model event length is error.AnimEvent:{0},EffectData:{1},DurationTime:{2}",animEvents.Length,effDatas.Length,durationTimes.Length);
                continue;
            }

            taskModelOnUIData.mEventDatas = new List<TaskModelEventData>();
            for (int j = 0; j < animEvents.Length; j++)
            {
                TaskModelEventData data = new TaskModelEventData();
                data.AnimEvent = animEvents[j];
                data.DurationTime = Convert.ToSingle(durationTimes[j], System.Globalization.CultureInfo.InvariantCulture);
                string[] effs = effDatas[j].Split(',');
                if (effs.Length < 2)
                {
                    data.EffectAbName = data.EffectResName = "";
                }
                else
                {
                    data.EffectAbName = effs[0];
                    data.EffectResName = effs[1];
                }
                taskModelOnUIData.mEventDatas.Add(data);
            }

            int dataKey = (refreId << 8) | step;
            mTaskModelDatas[dataKey] = taskModelOnUIData;
           
        }
    }

    public void DoTaskModel(int refreId, int step)
    {
        int key = (refreId << 8) | step;
        TaskModelDisplayOnUIData data = null;
        if (!mTaskModelDatas.TryGetValue(key, out data))
        {
            return;
        }

        int taskValue = Player.me.GetTaskValue(TaskSectionSetting.FLY_EFFECT_GROUPID, TaskSectionSetting.FLY_EFFECT_TASKID);

        int isActived = taskValue & (1 << data.Id);
        if (isActived == 0)
        {
            UIManager.Instance.OpenUI("UITaskModelDisplay",new UITaskModelDisplayData(data));

            taskValue = taskValue | (1 << data.Id);

            Player.me.SetTaskValue(TaskSectionSetting.FLY_EFFECT_GROUPID, TaskSectionSetting.FLY_EFFECT_TASKID, taskValue);
        }
    }

    public void DoTaskModelFirst()
    {
        foreach (var singleData in mTaskModelDatas)
        {
            UIInfo uiInfo = UIManager.Instance.GetUIInfo("UITaskModelDisplay");
            if (uiInfo != null && uiInfo.mUIOpenState != eUIState.Closed)
            {
                break;
            }

            UIManager.Instance.OpenUI("UITaskModelDisplay", new UITaskModelDisplayData(singleData.Value));

            break;
        }
    }
}
