/// <summary>
/// A reward for finishing the guild bounty (FinishedReward table:
/// type,genre,detailType,particular,level,count).
/// </summary>
public class FamilyBountyFinishReward
{
    public int rewardItemType;
    public int rewardItemGenre;
    public int rewardItemDetailType;
    public int rewardParticular;
    public int rewardItemLevel;
    public int rewardItemCount;
}
