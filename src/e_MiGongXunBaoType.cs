/// <summary>
/// Task ids of the maze's task group (4458) beside ActMiGongXunBaoMgr's: a new world record.
/// </summary>
public enum e_MiGongXunBaoType
{
    Type_WorldMsg = 6,
}
