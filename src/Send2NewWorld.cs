
/*
 * A target that IsDone always reports as finished, whatever Init, Load or Start set. Its
 * descriptions are fixed placeholder text, and none of the map, position or count fields feed the
 * result.
 */
# region 直接传送
public class Send2NewWorld : TaskTarget
{
    public override string GetTargetName()
	{
		return "Send2NewWorld";
	}

	public override void Init(params object[] values)
	{
	}
	public override int Load(int groupId, int startTaskId)
	{
		mDone = Player.me.GetTaskValue(groupId, startTaskId) > 0;
		return 1;
	}
	public override void Start()
	{
		// Start resets only the counter.
		mCount = 0;
	}

	public override bool IsDone()
	{
		// 自动做任务时会自动传送到位置对应地图，然后在TargetSend2Map中会判断到位置后自动结束目标
		// 故此处不自动传送，玩家手动触发时再传送
		return true;
	}
	public override string GetDesc()
	{
		return "TaskTarget Desc";
	}
	public override string GetStaticDesc()
	{
		return "TaskTarget StaticDesc";
	}

	protected int mMapId = 0;
	protected int mPosX = 0;
	protected int mPosY = 0;
	protected int mTotalTimes = 0;
	protected int mCount = 0;
	protected bool mDone = false;
}
#endregion
