/// <summary>
/// Family party values that changed (FamilyBoite.SetParamChange / SetDrinkNum): players joined,
/// paid additions and right answers, as text; a value that did not change is null.
/// </summary>
public class ParamChangeFam
{
    public string playernum;
    public string rate;
    public string rightnum;
}
