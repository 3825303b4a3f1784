/// <summary>
/// Ids of the life skills whose experience comes from their own column of a skill's level table
/// (LifeSkill.LoadSkillExp). The columns stand in the order exp_jiagong, exp_wuqi, exp_fangju,
/// exp_yaoji, exp_shoushi, exp_gongyi, taken here as skills 1 to 6; skill 1 (processing) reads
/// exp_jiagong, as any other id does.
/// </summary>
public enum eFightSkill
{
    BaoZhi = 2,     // weapons (exp_wuqi)
    BuShu = 3,      // armour (exp_fangju)
    LianDan = 4,    // potions (exp_yaoji)
    CaiJi = 5,      // ornaments (exp_shoushi)
    JiaoFei = 6,    // crafts (exp_gongyi)
}
