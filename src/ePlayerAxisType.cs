/// <summary>
/// Two axes, AxisA and AxisB, with Max equal to two.
/// </summary>
public enum ePlayerAxisType
{
    AxisA = 0,
    AxisB,
    Max,
}
