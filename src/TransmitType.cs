/// <summary>
/// The two success values differ only in whether a point was the target.
/// </summary>
public enum TransmitType
{
    ConditionNotEnough,//条件不足
    CanTransmit,//非点（已经成功传送）
    CanTransmited//点（成功传送）
}
