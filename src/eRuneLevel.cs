/// <summary>
/// 魂文级别
/// </summary>
public enum eRuneLevel
{
    None    =   0,  //空
    General =   1,  //一般
    Advance =   2,  // 高级
    Count   =   3,
}
