/*
 * A task target that is finished once the stored task value at the given slot is positive. Init
 * reads the group and task ids, the two descriptions and two optional extension numbers. Load
 * decides from the stored value whether the target is still open: open targets are registered,
 * finished ones unregistered. Registration hands an auto-task entry to AutoTask only when the
 * force flag is positive, and UnRegister or Close stop the auto main task. TryComplete writes 1
 * into the configured task slot when a matching extension id arrives.
 */
using System;

public class RequireTaskValue : TaskTarget
{
	public override string GetTargetName()
	{
		return "RequireTaskValue";
	}

	/// <summary>
	/// values: taskgroupid, taskid, pathstep, gotonpc, dynamicdesc, staticdesc,
	/// extend(extendfuncid,extendforcetask)
	/// </summary>
	public override void Init(params object[] values)
	{
		// values[2] and values[3] are not read here.
		mTaskGroupId = Convert.ToInt32((string)values[0]);
		mTaskId = Convert.ToInt32((string)values[1]);
		mDynamicDesc = (string)values[4];
		mStaticDesc = (string)values[5];
		string strValue = (string)values[6];
		// int.TryParse leaves 0 on text that is not a number, and 0 keeps TryComplete from ever
		// matching.
		int.TryParse(strValue, out mExtendFuncId);
		strValue = (string)values[7];
		int.TryParse(strValue, out mExtendForceTask);
	}
	public override int Load(int groupId, int startTaskId)
	{
		// Any positive stored value counts as done; the return of 1 matches the single slot read,
		// whereas TalkWithNpc4MissionTeam reads two slots and returns 2.
		mDone = Player.me.GetTaskValue(groupId, startTaskId) > 0;
		if (!IsDone())
		{
			Register();
		}
		else
		{
			UnRegister();
		}
		return 1;
	}
	public override void Start()
	{
		mDone = false;
		Register();
	}
	public override bool IsDone()
	{
		return mDone;
	}
	public override string GetDesc()
	{
		return mDynamicDesc;
	}
	public override string GetStaticDesc()
	{
		return mStaticDesc;
	}
	public void TryComplete(int funcId)
	{
		// Both checks are needed so that a funcId of 0 cannot match an unset mExtendFuncId of 0.
		if (mExtendFuncId > 0 && mExtendFuncId == funcId)
		{
			Player.me.SetTaskValue(mTaskGroupId, mTaskId, 1);
		}
	}
	public override void Close(string reason)
	{
		base.Close(reason);
		UnRegister();
	}
	public override void Register()
	{
		// Without a positive force flag this target adds nothing when registered.
		if (mExtendForceTask > 0)
		{
			AutoTaskInfo info = new AutoTaskInfo(GetDesc(),
												GetTargetName(),
												task.taskId,
												task.curStep);
            AutoTask.OnDoTask(info);
		}
	}
	public override void UnRegister()
	{
		if (task != null)
		{
			AutoTask.StopAutoMainTask(task.taskId);
		}
	}

	protected int mTaskGroupId = 0;
	protected int mTaskId = 0;
	protected string mStaticDesc;
	protected string mDynamicDesc;
	protected int mExtendFuncId = 0;
	protected int mExtendForceTask = 0;
	protected bool mDone = false;
}
