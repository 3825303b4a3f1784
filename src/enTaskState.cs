
/// <summary>
/// Implicit from ets_none = 0, so order sets the state numbers.
/// </summary>
public enum enTaskState
{
    ets_none = 0,//未知状态
    ets_accepted,//已接
    ets_completed,//已完成、未提交
    ets_over,//已提交
    ets_canaccept,//可接
    ets_will_accept,//将接
}
