
/// <summary>
/// Defense and Attack groups between None at 0 and Count at 3.
/// </summary>
public enum eEquipGroupType
{
    None = 0,
    Defense,
    Attack,
    Count,
}
