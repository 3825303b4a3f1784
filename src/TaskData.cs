using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// referIds maps each refer id to its row index, which is ReferData.referIdx.
/// </summary>
public struct TaskData
{
    public int id;	// 任务ID
    public string name; // 与客户端任务系统中的重名，请注意区分
    public string desc;	// 任务描述

    public Dictionary<string, string> attributes; // 2013-8-16 已经无用
    // referId -> referIdx(即行号)
    public Dictionary<int, int> referIds;
}
