/*
 * Task target for reaching a level that only tracks a done flag restored from the saved task
 * value. Register does nothing. UnRegister runs from Load when the target is done and from Close,
 * and it stops the automatic main task of the owning task when there is one.
 */
using UnityEngine;

public class PlayerLevelUp : TaskTarget {


	protected int mLevel;
	protected string mDynamicDesc;
	protected string mStaticDesc;
	protected bool mDone;
	
	public override string GetTargetName()
	{
		return "PlayerLevelUp";
	}

	public override void Init(params object[] values)
	{
		mDone = false;
		mLevel = System.Convert.ToInt32((string)values[0]);
		mDynamicDesc = (string)values[1];
		mStaticDesc = (string)values[2];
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
		if (string.IsNullOrEmpty(mDynamicDesc))
            return "";
		
		return mDynamicDesc;
	}
	
	public override string GetStaticDesc()
	{
		if (string.IsNullOrEmpty(mStaticDesc))
            return "";
		
		return mStaticDesc;
	}
	
	public override void Close(string reason)
	{
		// Close skips base.Close and goes straight to UnRegister.
		UnRegister();
	}
	
	public override void Register()
	{
	}
	public override void UnRegister()
	{
		if (task != null)
			AutoTask.StopAutoMainTask(task.taskId);
	}
}
