using System.Collections.Generic;

/// <summary>
/// One row of the "couplefightlaward" table: the rewards a couples' dungeon shows. Each reward's
/// lstParams holds genre, detail type, particular, level and count, in that order.
/// </summary>
public class CoupleFightAward
{
    public int id;
    public List<RewardData> awardList = new List<RewardData>();
}
