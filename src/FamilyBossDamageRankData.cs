/// <summary>
/// One line of a guild boss damage ranking: a family (or a member of one's own family) and the
/// damage it dealt. The list position gives the rank.
/// </summary>
public class FamilyBossDamageRankData
{
    public string name;
    public long damage;
}
