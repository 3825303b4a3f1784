/// <summary>
/// Settlement kinds 1 to 3, bracketed by None at 0 and emType_Num at 4.
/// </summary>
public enum SettlementType
{
    emType_None = 0,
    emType_MaterialItem = 1,
    emType_MaterialRes = 2,
    emType_CoupleFightItem = 3,
    emType_Num = 4,
}
