/// <summary>
/// 新手引导怪圈类型
/// </summary>
public enum eNewBieGuideCircleType
{
    /// <summary>
    /// 什么也不画
    /// </summary>
    None = -1,
    /// <summary>
    /// 画怪圈
    /// </summary>
    Circle = 0,
    /// <summary>
    /// 画矩形
    /// </summary>
    Box,
    /// <summary>
    /// 显示手指
    /// </summary>
    Figer,
    /// <summary>
    /// 显示翻转手指
    /// </summary>
    FlipFiger,
}
