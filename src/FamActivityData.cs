/// <summary>
/// State of the family party (FamilyBoite.SetBaseInfo, shown by UIFamilyParty): time left, how
/// many joined, the tavern level, paid additions, right answers, dice state and the rewards.
/// </summary>
public class FamActivityData
{
    public int nLeftTime;
    public int nDrinkNum;
    public int nJoinNum;
    public int nJiuLouLv;
    public int nlx;
    public int nMoney;
    public int nExpRate;
    public int nRightNum;
    public int nDiceState;
}
