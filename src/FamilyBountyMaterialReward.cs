/// <summary>
/// A currency reward of a guild bounty task ("type,count" in the task pool's TaskReward).
/// </summary>
public class FamilyBountyMaterialReward
{
    public int type;    // eRewardType
    public int count;
}
