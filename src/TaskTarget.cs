/*
 * Base task target whose lifecycle hooks do nothing. Subclasses parse Init values, restore state
 * in Load or reset it in Start, and report IsDone. They use Register and UnRegister to attach and
 * detach their effects.
 */
using UnityEngine;

public class TaskTarget {


    public Task task;

    public virtual string GetTargetName()
    {
        return "TaskTarget";
    }

    public virtual void Init(params object[] values)
    {

    }

    public virtual int Load(int groupId, int startTaskId)
    {
        return 1;
    }

    public virtual void Start()
    {
    }

    public virtual bool IsDone()
    {
        return false;
    }

    public virtual string GetDesc()
    {
        return "TaskTarget Desc";
    }

    public virtual string GetStaticDesc()
    {
        return "TaskTarget StaticDesc";
    }

    public virtual void Close(string reason)
    {
    }

    public virtual void Register()
    {
    }

    /// <summary>
    /// 任务生命周期结束(如要移除npc菜单显示)
    /// </summary>
    public virtual void UnRegister()
    {
    }

}
