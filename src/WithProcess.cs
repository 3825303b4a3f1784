/*
 * Counter-based NPC dialog targets. While open, each one adds an exclusive dialog for one NPC
 * template to the owning task and removes it on Close. Each is done once the stored count reaches
 * the needed count. WithProcess and WithProcessAnim return the static text from GetDesc and format
 * the dynamic text with the count in GetStaticDesc, while WithProcessStatic does the reverse. Only
 * the Anim and Static variants also stop the auto main task when unregistering.
 */
using System;

# region 与NPC对话,针对一个NPC有多个任务的情况
public class WithProcess : TaskTarget
{
	public override string GetTargetName()
	{
		return "WithProcess";
	}
	public override void Init(params object[] values)
	{
		mNpcTempId = Convert.ToInt32((string)values[0]);
		mMapId = Convert.ToInt32((string)values[1]);
		// values[2] to values[6] are not read.
		mNeedCount = Convert.ToInt32((string)values[7]);
        mDynamicDesc = (string)values[8];
        mStaticDesc = (string)values[9];
	}
	public override int Load(int groupId, int startTaskId)
	{
		mCount = Player.me.GetTaskValue(groupId, startTaskId);
		// Load only registers open targets and does not unregister finished ones.
		if (!IsDone())
		{
			Register();
		}
		return 1;
	}
	public override void Start()
	{
		base.Start();
	}

	public override bool IsDone()
	{
		// A need of 3 with a count of 2 stays open; a need of 0 is done even with a count of 0.
		return mCount >= mNeedCount;
	}

	public override void Close(string reason)
	{
		// base.Close is not called here.
		UnRegister();
	}

	public override string GetDesc()
	{
		return mStaticDesc;
	}

	public override string GetStaticDesc()
	{
        // "Talk" with count 1 and need 3 gives "Talk[1/3]".
        return string.Format("{0}[{1}/{2}]", mDynamicDesc, mCount, mNeedCount);
	}

	public override void Register()
	{
		task.AddExclusiveDialog(mNpcTempId);
	}
	public override void UnRegister()
	{
		// Unlike the two variants below, this does not stop the auto main task.
		task.RemoveExclusiveDialog(mNpcTempId);
	}

	protected int mNpcTempId = 0;
	protected string mNpcName;
	protected int mMapId = 0;
	protected string mMapName;
	protected int mCount = 0;
	protected int mNeedCount = 0;

    protected string mDynamicDesc;
    protected string mStaticDesc;
}
#endregion

#region 与NPC交互，npc播放指定动作
/// <summary>
/// Same counting and dialog handling as WithProcess, but unregistering also stops the auto main
/// task.
/// </summary>
public class WithProcessAnim : TaskTarget
{
	public override string GetTargetName()
	{
		return "WithProcessAnim";
	}
	public override void Init(params object[] values)
	{
		mNpcTempId = Convert.ToInt32((string)values[0]);
		szMapArea = (string)values[1];
		mNeedCount = Convert.ToInt32((string)values[7]);
		mDynamicDesc = (string)values[8];
		mStaticDesc = (string)values[9];
	}
	public override int Load(int groupId, int startTaskId)
	{
		mCount = Player.me.GetTaskValue(groupId, startTaskId);
		if (!IsDone())
		{
			Register();
		}
		return 1;
	}
	public override void Start()
	{
		base.Start();
	}

	public override bool IsDone()
	{
		return mCount >= mNeedCount;
	}

	public override void Close(string reason)
	{
		UnRegister();
	}

	public override string GetDesc()
	{
		return mStaticDesc;
	}

	public override string GetStaticDesc()
	{
        return string.Format("{0}[{1}/{2}]", mDynamicDesc, mCount, mNeedCount);
	}

	public override void Register()
	{
		task.AddExclusiveDialog(mNpcTempId);
	}
	public override void UnRegister()
	{
		task.RemoveExclusiveDialog(mNpcTempId);
		if (task != null)
		{
			AutoTask.StopAutoMainTask(task.taskId);
		}
	}

	protected int mNpcTempId = 0;
	protected string mNpcName;
	protected string szMapArea;
	protected string mMapName;
	protected int mCount = 0;
	protected int mNeedCount = 0;

	protected string mDynamicDesc;
	protected string mStaticDesc;
	protected bool mIsBroadAnim;
	protected string mAnim;
}
#endregion

#region 与NPC保持对话指定时间
/// <summary>
/// Same counting and dialog registration, with the description texts used as named.
/// </summary>
public class WithProcessStatic : TaskTarget
{
	public override string GetTargetName()
	{
		return "WithProcessStatic";
	}
	public override void Init(params object[] values)
	{
		// Start is empty, so the count is only set here and in Load.
		mCount = 0;
		mNpcTempId = Convert.ToInt32((string)values[0]);
		mNeedCount = Convert.ToInt32((string)values[7]);
		mDynamicDesc = (string)values[8];
		mStaticDesc = (string)values[9];
	}
	public override int Load(int groupId, int startTaskId)
	{
		mCount = Player.me.GetTaskValue(groupId, startTaskId);
		if (!IsDone())
		{
			Register();
		}
		return 1;
	}
	public override void Start()
	{
	}

	public override bool IsDone()
	{
		return mCount >= mNeedCount;
	}

	public override void Close(string reason)
	{
		UnRegister();
	}

	public override string GetDesc()
	{
		return mDynamicDesc;
	}

	public override string GetStaticDesc()
	{
		// The configured static text followed by "[count/need]".
		return string.Format("{0}[{1}/{2}]", mStaticDesc, mCount, mNeedCount);
	}

	public override void Register()
	{
		task.AddExclusiveDialog(mNpcTempId);
	}
	public override void UnRegister()
	{
		task.RemoveExclusiveDialog(mNpcTempId);
		if (task != null)
		{
			AutoTask.StopAutoMainTask(task.taskId);
		}
	}

	protected int mNpcTempId = 0;
	protected string mNpcName;
	protected string szMapArea;
	protected string mMapName;
	protected int mIntervalTime = 0;
	protected string mProcessInfo;
	protected string mSucMsg;
	protected string mFailedMsg;
	protected int mCount = 0;
	protected int mNeedCount = 0;
	protected string mDynamicDesc;
	protected string mStaticDesc;
}
#endregion
