/*
 * Loads two lookup tables from tab data: task type templates keyed by type id, and teaching task
 * entries keyed by main task id. Both are served through a lazily created single instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskTypeTemplate
{
    public int nTypeID;
    public string szTag;
    public string szComment;
    public string szTypeName;
    public int nOrder;
    public string colorStr;
    public string szTagIcon;
}

public class TeachTaskInfo
{
    public int nId;
    public int nSort;
}

public class TaskTypeSetting 
{
    private Dictionary<int, TaskTypeTemplate> type2Template = new Dictionary<int, TaskTypeTemplate>();
    private Dictionary<int, TeachTaskInfo> mTeachTaskInfo = new Dictionary<int, TeachTaskInfo>();
    protected static TaskTypeSetting mInstance;
    public static TaskTypeSetting Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new TaskTypeSetting();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Reads rows from 2 on, passing 100 as the default for Order and "FFFFFFFF" for TextColor. A
    /// repeated ID makes Dictionary.Add throw, which stops the load.
    /// </summary>
    public void LoadTaskType(byte[] data)
    {
        TabFileEx tab = new TabFileEx( data );
        int rows = tab.GetHeight();
        for (int row = 2; row <= rows; ++row)
        {
            TaskTypeTemplate type = new TaskTypeTemplate();
            type.nTypeID    = tab.GetInteger(row, "ID", 0);
            type.szTag      = tab.GetString(row, "Tag");
            type.szComment  = tab.GetString(row, "Comment");
            type.szTypeName = tab.GetString(row, "TypeName");
            type.nOrder     = tab.GetInteger(row, "Order", 100);
            string colorStr = tab.GetString(row, "TextColor", "FFFFFFFF");
            type.colorStr   = colorStr;
            type.szTagIcon  = tab.GetString(row, "TagIcon","");
            type2Template.Add(type.nTypeID, type);
        }
    }

    /// <summary>
    /// Returns null for a type id that was not loaded.
    /// </summary>
    public TaskTypeTemplate Get(int typeID)
    {
        TaskTypeTemplate type = null;
        type2Template.TryGetValue(typeID, out type);
        return type;
    }

    /// <summary>
    /// Starts at row 3, one row later than LoadTaskType. Entries are keyed by nMainId, so a
    /// repeated id throws, and a row whose nMainId reads as the default 0 takes key 0.
    /// </summary>
    public void LoadTeachTaskInfo(byte[] data)
    {
        TabFileEx tab = new TabFileEx(data);
        int rows = tab.GetHeight();
        for (int row = 3; row <= rows; ++row)
        {
            TeachTaskInfo type = new TeachTaskInfo();
            type.nSort = tab.GetInteger(row, "Order", 0);
            type.nId = tab.GetInteger(row, "nMainId", 0);
            mTeachTaskInfo.Add(type.nId, type);
        }
    }
	/// <summary>
	/// 根据任务id获取教学任务信息
	/// </summary>
    public TeachTaskInfo GetTeachTaskInfo(int taskId)
    {
        if (mTeachTaskInfo.ContainsKey(taskId))
        {
            return mTeachTaskInfo[taskId];
        }

        return null;
    }
    
}
