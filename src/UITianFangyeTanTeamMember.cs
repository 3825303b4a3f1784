/// <summary>
/// A team member shown in a row of the Tianfang Yetan result (UITianFangYeTanTeam): name, level and
/// job (faction).
/// </summary>
public class UITianFangyeTanTeamMember
{
    public string name;
    public int level;
    public int job;
}
