/// <summary>
/// Which function each investment fund is: client index 8 is the mount fund, 9 the god weapon fund
/// and 10 the god equipment fund (GrandceremonySettings.GetClientIndex).
/// </summary>
public static class ConfigMgr
{
    public const eFunctionType FT_NEW_JJFUND = eFunctionType.MountFund;
    public const eFunctionType FT_NEW_ZYFUND = eFunctionType.GodWeaponFund;
    public const eFunctionType FT_NEW_ZCFUND = eFunctionType.GodEquipFund;
}
