/*
 * Four concrete daily-task kinds, each a lazily created singleton that only supplies the constants
 * DailyTaskBase needs. These are the display-name string key, the main and sub task ids, the task
 * type, the player task-value group, and the slot range that holds the randomly chosen steps.
 */
using UnityEngine;

/// <summary>
/// 日常任务
/// 单项类型=>3小类任务=>N目标群
/// </summary>
public class DailyTask : DailyTaskBase
{
    /// <summary>
    /// Each subclass declares its own static instance, so the four singletons are independent
    /// objects.
    /// </summary>
    protected static DailyTask mInstance;

    public static DailyTask Instance
    {
        get
        {
            if (null == mInstance)
            {
                mInstance = new DailyTask();
            }
            return mInstance;
        }
    }

    public override string TASK_NAME { get { return StringsMgr.GetString("DailyTask_0"); } }
    /// <summary>
    /// TASK_SUB_ID is the refer id that GetRandomSubTaskData recognises as the composite sub-task.
    /// </summary>
    public override int TASK_MAIN_ID { get { return 60001; } }
    public override int TASK_SUB_ID { get {  return 60002; } }
    public override TaskManager.TASK_TYPE TASK_TYPE { get { return TaskManager.TASK_TYPE.emDaily; } }
    /// <summary>
    /// Task-value group read by GetRandomSubTaskData at slots 10 through 19, that is ten slots,
    /// each holding one step's group task id.
    /// </summary>
    public override int TASK_GROUP_ID { get { return 1984; } }
    /// <summary>
    /// Begin and end are both inclusive.
    /// </summary>
    public override int TASK_STEP_RAND_STEP_BEGIN { get { return 10; } }
    public override int TASK_STEP_RAND_STEP_END { get { return 19; } }
}

/// <summary>
/// 战场任务
/// </summary>
public class DailyTask_two : DailyTaskBase
{
	protected static DailyTask_two mInstance;

	public static DailyTask_two Instance
	{
		get
		{
			if (null == mInstance)
			{
				mInstance = new DailyTask_two();
			}
			return mInstance;
		}
	}
	
	public override string TASK_NAME { get { return StringsMgr.GetString("DailyTask_0"); } }
	/// <summary>
	/// Uses the same name key as DailyTask, but its own ids, type and group 1983.
	/// </summary>
	public override int TASK_MAIN_ID { get { return 120001; } }
	public override int TASK_SUB_ID { get {  return 120002; } }
	public override TaskManager.TASK_TYPE TASK_TYPE { get { return TaskManager.TASK_TYPE.emFenjin; } }
	public override int TASK_GROUP_ID { get { return 1983; } }
	public override int TASK_STEP_RAND_STEP_BEGIN { get { return 10; } }
	public override int TASK_STEP_RAND_STEP_END { get { return 19; } }
}

/// <summary>
/// Team variant, with the same 10-to-19 slot range as the others.
/// </summary>
public class DailyTaskTeam : DailyTaskBase
{
	protected static DailyTaskTeam mInstance;
	
	public static DailyTaskTeam Instance
	{
		get
		{
			if (null == mInstance)
			{
				mInstance = new DailyTaskTeam();
			}
			return mInstance;
		}
	}
	
	/// <summary>
	/// Uses name key DailyTask_1; group 4412 holds this kind's step slots.
	/// </summary>
	public override string TASK_NAME { get { return StringsMgr.GetString("DailyTask_1"); } }
	public override int TASK_MAIN_ID { get { return 110000; } }
	public override int TASK_SUB_ID { get {  return 110001; } }
	public override TaskManager.TASK_TYPE TASK_TYPE { get { return TaskManager.TASK_TYPE.emTeam; } }
	public override int TASK_GROUP_ID { get { return 4412; } }
	public override int TASK_STEP_RAND_STEP_BEGIN { get { return 10; } }
	public override int TASK_STEP_RAND_STEP_END { get { return 19; } }
}

/// <summary>
/// 家族任务
/// </summary>
public class DailyTask_Famlily : DailyTaskBase
{
	protected static DailyTask_Famlily mInstance;

	public static DailyTask_Famlily Instance
	{
		get
		{
			if (null == mInstance)
			{
				mInstance = new DailyTask_Famlily();
			}
			return mInstance;
		}
	}

	public override string TASK_NAME { get { return StringsMgr.GetString("DailyTask_2"); } }
	/// <summary>
	/// Separate from DailyFamilyTask, whose main id is 70001; this kind uses 130001 and group 4437.
	/// </summary>
	public override int TASK_MAIN_ID { get { return 130001; } }
	public override int TASK_SUB_ID { get {  return 130002; } }
	public override TaskManager.TASK_TYPE TASK_TYPE { get { return TaskManager.TASK_TYPE.emFamilyDaily; } }
	public override int TASK_GROUP_ID { get { return 4437; } }
	public override int TASK_STEP_RAND_STEP_BEGIN { get { return 10; } }
	public override int TASK_STEP_RAND_STEP_END { get { return 19; } }
}
