/*
 * Reuses the stored-value completion rule from RequireTaskValue but reads a shorter value list and
 * shows progress against a needed value in its static description.
 */
using System;

public class RequireTaskValueEx : RequireTaskValue
{
	public override string GetTargetName()
	{
		return "RequireTaskValueEx";
	}
	/// <summary>
	/// values: taskgroupid, taskid, neadValue, dynamicdesc, staticdesc
	/// </summary>
	public override void Init(params object[] values)
	{
		mTaskGroupId = Convert.ToInt32((string)values[0]);
		mTaskId = Convert.ToInt32((string)values[1]);
		// mNeedValue only feeds the description; IsDone still treats any positive value as done,
		// and the extension fields stay 0, so Register adds nothing.
		mNeedValue = Convert.ToInt32((string)values[2]);
		mDynamicDesc = (string)values[3];
		mStaticDesc = (string)values[4];
	}
	public override string GetStaticDesc()
	{
		int value = Player.me.GetTaskValue(mTaskGroupId, mTaskId);
		// mStaticDesc is used as a format string: with "{0}/{1}", a stored value of 2 and a need
		// of 5, the result is "2/5".
		return string.Format(mStaticDesc, value, mNeedValue);
	}

	protected int mNeedValue;
}
