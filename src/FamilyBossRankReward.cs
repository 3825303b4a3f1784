using System.Collections.Generic;

/// <summary>
/// What one rank of the family boss damage list is given: items by genre, detail type,
/// particular and level, and how many.
/// </summary>
public class FamilyBossRankReward
{
    public class RewardItem
    {
        public int genre;
        public int detailType;
        public int particular;
        public int level;
        public int count;
    }

    public int rank;
    public List<RewardItem> items = new List<RewardItem>();
}
