/*
 * Holds task target configuration records and flattens them into positional string parameter lists
 * for the daily task code. TaskTargetBase carries the shared fields. TaskTargetConfig and
 * TaskTargetProcessConfig add the fields for plain targets and timed process targets.
 * DailyTaskMgr.GetTargetParams switches on szTargetName and writes fields in a fixed order per
 * target type, using empty strings to hold unused positions. DailyTaskMgr.ReadTaskData loads the
 * daily task tables and registers the handler for the daily task accept box.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskTargetBase
{
    public int      nId             = 0;                  // 任务流程id
    public string   szName          = "";                 // 流程名称
    public int      nNpcId          = 0;                  // 寻路所需npc或者涉及的npcid
    public string   szTargetName    = "";                 // 目标名称
    public string   szMapArea       ="";                  // 作用区域名称
}

/// <summary>
/// GetTargetParams casts to this class for every target type except WithProcessAnim.
/// </summary>
public class TaskTargetConfig : TaskTargetBase
{
    public string   szMapName       = "";                 // 作用地图名称
    public int      nPosX           = 0;                  // 作用区域坐标
    public int      nPosY           = 0;                  // 同上
    public string   szItemId        = "";                 // 商品id
    public float    nItemDropPro    = 0;                  // 商品掉落概率
    public int      nNum            = 0;                  // 目标任务数量
    public string   szOption        = "";                 // 选项内容
    public string   szMsg           = "";                 // 消息内容
    public string   szStaticDesc    = "";                 // 静态描述
    public string   szDynamicDesc   = "";                 // 动态描述
    public string   szMission       = "";                 // 匹配任务id
    /// <summary>
    /// Defaults to 1 and is written as the tenth parameter of TalkWithNpc4MissionTeam.
    /// </summary>
    public int      nParam         = 1;                  // npc功能状态
    /// <summary>
    /// Has no initializer, so it is null unless set, and is then added as null to the
    /// TalkWithNpc4MissionTeam list.
    /// </summary>
    public string   szPos;                                // npc固定坐标
}

/// <summary>
/// Used only for WithProcessAnim targets; its description fields are its own and separate from
/// those of TaskTargetConfig.
/// </summary>
public class TaskTargetProcessConfig : TaskTargetBase
{
    public float    nIntervalTime   = 0;                  // 流程执行间隔
    public string   szProcessInfo   = "";                 // 流程内容
    public string   szSucMsg        = "";                 // 成功消息内容
    public string   szFailedMsg     = "";                 // 失败消息内容
    public string   szDynamicDesc   = "";                 // 动态描述
    public string   szStaticDesc    = "";                 // 静态描述
    public string   szCompleteDesc  = "";                 // 任务完成描述
    public int      nNeedCount      = 0;                  // 所需执行次数
    public string   szMeAnim        = "";                 // 自己的动作
    public string   szPos           = "";                 // 坐标点
    public string   szAnim          = "";                 // 动作
    public float    nReviveTime     = 0;                  // 复活时间
    public float    nAnimTime       = 0;                  // 过场动画时间
}

public class DailyTaskMgr
{
    /// <summary>
    /// Clears lstParams, which must not be null, and sets targetName to the target's szTargetName,
    /// then adds that type's values in order. A null target leaves an empty name and list, and an
    /// unknown name leaves the list empty. Each case casts to the subclass it expects, so a target
    /// of the wrong subclass throws InvalidCastException. Example: KillNpc with nNpcId 7 and nNum 3
    /// yields "7", area, "3", "", "", dynamic description, static description.
    /// </summary>
    public static void GetTargetParams(TaskTargetBase targetBase, out string targetName, List<string> lstParams)
    {
        targetName = "";
        lstParams.Clear();
        if (targetBase != null)
        {
            targetName = targetBase.szTargetName;
            switch (targetName)
            {
                case "KillNpc":
                    {
                        TaskTargetConfig config = (TaskTargetConfig)targetBase;
                        lstParams.Add(config.nNpcId.ToString());
                        lstParams.Add(config.szMapArea);
                        lstParams.Add(config.nNum.ToString());
                        // The two empty strings keep the descriptions at positions 6 and 7.
                        lstParams.Add("");
                        lstParams.Add("");
                        lstParams.Add(ParsePathFormat(config.szDynamicDesc));
                        lstParams.Add(config.szStaticDesc);
                        break;
                    }
                case "TalkWithNpc":
                    {
                        TaskTargetConfig config = (TaskTargetConfig)targetBase;
                        lstParams.Add(config.nNpcId.ToString());
                        lstParams.Add(config.szMapArea);
                        lstParams.Add(config.szOption.ToString());
                        // szMsg is written twice, at positions 4 and 5, and the descriptions
                        // follow with static before dynamic, the reverse of KillNpc.
                        lstParams.Add(config.szMsg.ToString());
                        lstParams.Add(config.szMsg.ToString());
                        lstParams.Add(config.szStaticDesc.ToString());
                        lstParams.Add(ParsePathFormat(config.szDynamicDesc));
                        break;
                    }
                case "WithProcessAnim":
                    {
                        TaskTargetProcessConfig config = (TaskTargetProcessConfig)targetBase;
                        lstParams.Add(config.nNpcId.ToString());
                        lstParams.Add(config.szMapArea);
                        lstParams.Add(config.nIntervalTime.ToString());
                        lstParams.Add(config.szProcessInfo);
                        lstParams.Add(config.szSucMsg);
                        lstParams.Add(config.szFailedMsg);
                        lstParams.Add("");
                        lstParams.Add(config.nNeedCount.ToString());
                        lstParams.Add(config.szDynamicDesc);
                        // Here the static description is the one passed through ParsePathFormat
                        // and comes last, after the raw dynamic description; position 7 is an
                        // empty placeholder.
                        lstParams.Add(ParsePathFormat(config.szStaticDesc));
                        break;
                    }
                case "TargetKillNpc4Item":
                    {
                        TaskTargetConfig config = (TaskTargetConfig)targetBase;
                        lstParams.Add(config.nNpcId.ToString());
                        lstParams.Add(config.szMapArea);
                        lstParams.Add(config.szItemId);
                        lstParams.Add(config.nItemDropPro.ToString());
                        lstParams.Add(config.nNum.ToString());
                        // Positions 6 and 7 are fixed to "1" and "0".
                        lstParams.Add("1");
                        lstParams.Add("0");
                        lstParams.Add(ParsePathFormat(config.szDynamicDesc));
                        lstParams.Add(config.szStaticDesc);
                        break;
                    }
                case "GiveItem":
                    {
                        TaskTargetConfig config = (TaskTargetConfig)targetBase;
                        lstParams.Add(config.nNpcId.ToString());
                        lstParams.Add(config.szMapArea);
                        lstParams.Add("");
                        lstParams.Add(config.szMsg);
                        lstParams.Add("");
                        lstParams.Add(config.szItemId);
                        lstParams.Add(config.szStaticDesc);
                        lstParams.Add(ParsePathFormat(config.szDynamicDesc));
                        break;
                    }
                // No npc id is written; the list starts with the map area, and three empty strings
                // separate the static description from the mission, npc state and position.
                case "TalkWithNpc4MissionTeam":
                    {
                        TaskTargetConfig config = (TaskTargetConfig)targetBase;
                        lstParams.Add(config.szMapArea);
                        lstParams.Add(config.szOption);
                        lstParams.Add(config.szMsg);
                        lstParams.Add(config.szMsg);
                        lstParams.Add(config.szStaticDesc);
                        lstParams.Add("");
                        lstParams.Add("");
                        lstParams.Add("");
                        lstParams.Add(config.szMission);
                        lstParams.Add(config.nParam.ToString());
                        lstParams.Add(config.szPos);
                        break;
                    }
                case "TargetFamilyReward":
                    {
                        TaskTargetConfig config = (TaskTargetConfig)targetBase;
                        lstParams.Add(config.szStaticDesc);
                        lstParams.Add(ParsePathFormat(config.szDynamicDesc));
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Swaps every '&lt;' for '[' and every '&gt;' for ']', so "&lt;b&gt;" becomes "[b]"; null
    /// gives null.
    /// </summary>
    public static string ParsePathFormat(string str)
    {
        return str?.Replace('<', '[').Replace('>', ']');
    }

    /// <summary>
    /// Loads the task and subtask tables, plus subtask step tables where present, for each daily
    /// task set. It then registers OnAcceptDailyTaskConfirm under the key that
    /// TaskProxy.MsgBoxAcceptDailyTask uses.
    /// </summary>
    public static void ReadTaskData()
    {
        DailyWuhuiguTask.Instance.ReadTask();
        DailyWuhuiguTask.Instance.ReadSubTask();
        DailyFamilyTask.Instance.ReadTask();
        DailyFamilyTask.Instance.ReadSubTask();
        DailyTask.Instance.ReadTask();
        DailyTask.Instance.ReadSubTask();
        DailyTask.Instance.ReadSubTaskStep();
        DailyTask_two.Instance.ReadTask();
        DailyTask_two.Instance.ReadSubTask();
        DailyTask_two.Instance.ReadSubTaskStep();
		DailyTask_Famlily.Instance.ReadTask();
		DailyTask_Famlily.Instance.ReadSubTask();
		DailyTask_Famlily.Instance.ReadSubTaskStep();
        DailyTaskTeam.Instance.ReadTask();
        DailyTaskTeam.Instance.ReadSubTask();
        DailyTaskTeam.Instance.ReadSubTaskStep();
        UIManager.Instance.AddMessageBoxListener("Key_AccpetDailyTask", OnAcceptDailyTaskConfirm);
    }
    /// <summary>
    /// Only a true result sends the accept request; false sends nothing.
    /// </summary>
    public static void OnAcceptDailyTaskConfirm(bool isOk)
    {
        if (isOk)
        {
            Networking.RemoteProcedureCall.CallServerScript("DailyTaskCmd", new object[] { "AcceptFenjin" });
        }
    }
}
