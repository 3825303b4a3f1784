/// <summary>
/// Boss伤害统计数据
/// </summary>
public class BossDamageRankData
{
    /// <summary>
    /// 排名
    /// </summary>
    public int Rank;
    /// <summary>
    /// 名字
    /// </summary>
    public string Name;
    /// <summary>
    /// 伤害值
    /// </summary>
    public long Damage;
    /// <summary>
    /// 玩家ID
    /// </summary>
    public int AttackPlayerId;
}
