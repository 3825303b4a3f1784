/// <summary>
/// An item reward of a guild bounty task ("type,genre,detailType,particular,level,count" in the task
/// pool's TaskReward).
/// </summary>
public class FamilyBountyItemReward
{
    public int type;
    public int genre;
    public int detailType;
    public int particular;
    public int level;
    public int count;
}
