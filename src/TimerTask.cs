/*
 * A countdown target. Start sets the remaining count to the configured total, and Load restores it
 * from the stored slot. The target is done at zero or below, and the code shown here never
 * decrements the count. The descriptions show the remaining count divided by 18 as a localized
 * day, hour or minute string.
 */
using System;

# region TimerTask
public class TimerTask : TaskTarget
{
	public override string GetTargetName()
	{
		return "TimerTask";
	}
	public override void Init(params object[] values)
	{
		mTotalSec = Convert.ToInt32((string)values[0]);
		// values[1] and values[2] are not read.
		mStaticDesc = (string)values[3];
	}
	public override void Start()
	{
		mRestFrame = mTotalSec;
	}
	public override int Load(int groupId, int startTaskId)
	{
		mRestFrame = Player.me.GetTaskValue(groupId, startTaskId);
		return 1;
	}
	public override bool IsDone()
	{
		return mRestFrame <= 0;
	}
	public override string GetDesc()
	{
		return StringsMgr.GetString("TaskTarget_0") + GetTimeStr(mRestFrame / 18) + "[-]";
	}
	public override string GetStaticDesc()
	{
		return mStaticDesc + "\n" + GetDesc();
	}
	/// <summary>
	/// Picks the two largest units: 3725 gives 62 min, then 1 h, 0 days, so the result is
	/// TaskTarget_2 formatted with 1 and 2.
	/// </summary>
	private string GetTimeStr(int nSec)
	{
		int nMin = nSec / 60;
		int nHour = nMin / 60;
		int nDay = nHour / 24;
		nSec %= 60;
		nMin %= 60;
		nHour %= 24;
		if (nDay > 0)
		{
			return string.Format(StringsMgr.GetString("TaskTarget_1"), nDay, nHour);
		}
		if (nHour > 0)
		{
			return string.Format(StringsMgr.GetString("TaskTarget_2"), nHour, nMin);
		}
		return string.Format(StringsMgr.GetString("TaskTarget_3"), nMin, nSec);
	}

	protected int mTotalSec;
	protected int mRestFrame;
	protected string mStaticDesc;
}
#endregion
