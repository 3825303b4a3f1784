
/*
 * A family-reward target with only descriptions and a stored done flag. Load reads the flag,
 * Register hooks nothing, and closing or unregistering stops the auto main task for the owning
 * task.
 */
# region TargetFamilyReward

public class TargetFamilyReward : TaskTarget
{
	public override string GetTargetName()
	{
		return "TargetFamilyReward";
	}
	/// <summary>
	/// values: staticdesc, dynamicdesc
	/// </summary>
	public override void Init(params object[] values)
	{
		mStaticDesc = (string)values[0];
		mDynamicDesc = (string)values[1];
	}
	public override int Load(int groupId, int startTaskId)
	{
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
	public override void Close(string reason)
	{
		base.Close(reason);
		UnRegister();
	}
	/// <summary>
	/// Load and Start still call this for open targets, so registration has no effect here.
	/// </summary>
	public override void Register()
	{
		
	}
	public override void UnRegister()
	{
		if (task != null)
		{
			AutoTask.StopAutoMainTask(task.taskId);
		}
	}

	// 静态名字，dynamic
	protected string mStaticDesc;
	protected string mDynamicDesc;
	protected bool mDone = false;
}
#endregion
