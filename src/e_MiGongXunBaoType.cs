/// <summary>
/// Task ids of the maze's task group (4458) beside those of ActMiGongXunBaoMgr: the one that
/// changes when a new world record comes (README: agreed numbers).
/// </summary>
public enum e_MiGongXunBaoType
{
    Type_WorldMsg = 6,
}
