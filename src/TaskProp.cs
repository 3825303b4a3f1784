/*
 * Holds per-task and per-group task properties loaded from a tab-separated table. TaskSetting is a
 * lazily created singleton. LoadTaskDef turns each row into a TaskProp with client and sync flags.
 * A row is stored either under its group id or under every task key in its id range, where a key
 * is the group shifted left 16 bits ORed with the task id. GetTaskProp looks up the full key first
 * and falls back to the group stored in the key's upper 16 bits. TaskID describes an inclusive id
 * range with comparison operators.
 */
using System.Collections.Generic;

/// <summary>
/// An inclusive id range; the single-id constructor makes first and last equal.
/// </summary>
public class TaskID {
    public uint mIdFirst;
    public uint mIdLast;

    public TaskID(uint id)
    {
        mIdFirst = mIdLast = id;
    }
    public TaskID(uint idFirst, uint idLast)
    {
        mIdFirst    = idFirst;
        mIdLast     = idLast;
    }
    
    /// <summary>
    /// Membership test: TaskID(10,20) == 15 is true, and TaskID(10,20) == 21 is false.
    /// </summary>
    public static bool operator== (TaskID lhs, uint rhs)
    {
        return (rhs >= lhs.mIdFirst && rhs <= lhs.mIdLast);
    }
    public static bool operator!= (TaskID lhs, uint rhs)
    {
        return !(lhs == rhs);
    }
    /// <summary>
    /// Compares lhs's first id with rhs's last id, so for overlapping ranges such as (1,5) and
    /// (3,8) lhs &lt; rhs is true.
    /// </summary>
    public static bool operator< (TaskID lhs, TaskID rhs)
    {
        return lhs.mIdFirst < rhs.mIdLast;
    }
    public static bool operator> (TaskID lhs, TaskID rhs)
    {
        return lhs.mIdFirst > rhs.mIdLast;
    }
}
public class TaskProp
{
    public enum TaskFlag
    {
        flagSync    = 1 << 0,
        flagClent   = 1 << 1,
    }

    public uint     mFlag;         // flags
    public uint     mDateSec;      // data
    /// <summary>
    /// LoadTaskDef sets this to 1 for every loaded entry; it stays 0 on a freshly constructed prop.
    /// </summary>
    public int		mDefFlag;      // default flag int

    public TaskProp()
    {
        mFlag       = 0;
        mDateSec    = 0;
        mDefFlag    = 0;
    }
    /// <summary>
    /// mDefFlag is not considered.
    /// </summary>
    public bool IsEmpty()
    {
        return (mFlag == 0) && (mDateSec == 0);
    }
}

public class TaskSetting
{
    public HashSet<TaskID>      mSetTaskSync        = new HashSet<TaskID>();
    public HashSet<uint>        mSetTaskGroupSync   = new HashSet<uint>();

    public Dictionary<uint, TaskProp> mDicIDProp       = new Dictionary<uint, TaskProp>();
    public Dictionary<uint, TaskProp> mDicGroupIDProp  = new Dictionary<uint, TaskProp>();

    protected static TaskSetting mInstance;
    
    public static TaskSetting Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new TaskSetting();
            }
            return mInstance;
        }
    }
    

    public void LoadTaskDef(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        int maxLines = file.GetHeight();
        int clientFlag = 0;

        // Rows from 3 up to and including GetHeight() are read; earlier rows are skipped.
        for(int i = 3; i <= maxLines; ++i) 
        {
            int nGroupId  = file.GetInteger(i, "TASK_GROUP", 0);
			int nTaskIdFirst = file.GetInteger(i, "TASK_ID_FIRST", 0);
			int nTaskIdLast = file.GetInteger(i, "TASK_ID_LAST", 0);
            TaskProp prop = new TaskProp();
			clientFlag = file.GetInteger(i, "CLIENT_FLAG", 0);
			// A flag is set only when the column is exactly 1.
			if(clientFlag == 1)
            {
                prop.mFlag |= (uint)TaskProp.TaskFlag.flagClent;            
			}
			
            clientFlag = file.GetInteger(i, "SYNC_FLAG", 0);
			if(clientFlag == 1)
            {
                prop.mFlag |= (uint)TaskProp.TaskFlag.flagSync;            
			}
            prop.mDefFlag = 1;
			// A zero first id makes the row a whole-group entry.
			if (nTaskIdFirst == 0)
			{
                mDicGroupIDProp[(uint)nGroupId]= prop;
			}
			else if (nTaskIdFirst != 0)
			{
				// A zero last id means a single task id.
				if (nTaskIdLast == 0)
				{
					nTaskIdLast = nTaskIdFirst;
				}
                // Group 2 with ids 5..7 gives keys 0x20005..0x20007, all mapped to the same
                // TaskProp instance.
                nGroupId <<= 16;
                nTaskIdFirst |= nGroupId;
                nTaskIdLast |= nGroupId;
				// If last is below first, no keys are added.
				for(int iKey = nTaskIdFirst; iKey <= nTaskIdLast;++iKey)
				{
                    mDicIDProp[(uint)iKey] = prop;
				}
			}
		}
        
    }
    public TaskProp GetTaskProp(uint taskId)
    {
        TaskProp prop;
        if (!mDicIDProp.TryGetValue(taskId, out prop))
        {
            // Key 0x20005 falls back to group 2; prop stays null when neither dictionary has an
            // entry.
            mDicGroupIDProp.TryGetValue((taskId >> 16) & 0xffff, out prop);
        }
        return prop;        
    }
}
