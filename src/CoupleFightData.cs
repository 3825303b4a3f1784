/// <summary>
/// One row of the "couplefight" table: a couples' dungeon as UICoupleFight lists it.
/// </summary>
public class CoupleFightData
{
    public int id;
    public string tabName;
    public string name;
    public int needLevel;
    public int recommendBp;
    public int SweepNeedLevel;
}
