/// <summary>
/// One task of the family's current bounty as the server tracks it: which task of the pool
/// (FamilyBountySetting) and how far it has come.
/// </summary>
public class FamilyBountyTaskData
{
    public int id;
    public int curValue;
    public int maxValue;
}
