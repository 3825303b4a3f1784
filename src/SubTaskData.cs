using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The comment marks name as unused; lstSteps keeps the order of the steps.
/// </summary>
public struct SubTaskData
{
    public int id;		// 子任务ID
    public string name;	// skip这个设置没用的！子任务名字
    public string desc;	// 子任务描述
    public string prizeDesc;	// 子任务奖励描述
    public List<TaskStep> lstSteps; // 子任务步骤

}
