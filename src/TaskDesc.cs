/*
 * Holds a main dialogue text and a list of step dialogue texts.
 */
using System.Collections.Generic;
using UnityEngine;

public struct TaskDesc
{
    public string mainDesc; // 主对话
    public List<string> lstStepsDesc;// 子任务步骤对话列表
}
