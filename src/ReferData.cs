/*
 * Value struct linking a task and subtask to accepting and replying NPCs, reply texts, a TaskDesc
 * and fixed awards.
 */
using System.Collections.Generic;
using UnityEngine;

public struct ReferData
{
    public int referId;
    public int referIdx;
    public int taskId;
    public int subTaskId;
    public int acceptNpcId;
    public int replyNpcId;
    public string replyDesc;
    public string replyDynamicDesc;
    public string name;
    public TaskDesc taskDesc;
    public List<TaskAward> fixAward; // 以后可扩展成动态奖励(按玩家临时数据计算，如经验*系数之类，物品数量*系数){type值与动态类型队列同}
}
