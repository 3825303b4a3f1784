/// <summary>
/// Missile spawn styles, explicitly numbered one to five, with SKILL_MGS_NULL at zero.
/// </summary>
public enum eMissilesGenerateStyle
{
    SKILL_MGS_NULL = 0,
    SKILL_MGS_SAMETIME = 1,        //同时出现
    SKILL_MGS_ORDER = 2,        //顺序出现		
    SKILL_MGS_RANDONORDER = 3,        //随机顺序出现
    SKILL_MGS_RANDONSAME = 4,        //同一点随机出现
    SKILL_MGS_CENTEREXTENDLINE = 5,        //中心延长线出现
}
