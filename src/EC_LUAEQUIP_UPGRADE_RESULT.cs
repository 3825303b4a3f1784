/// <summary>
/// Result of a god equipment upgrade as Lua hands it back (GodEquipmentManager.S2CGodEquipmentUpGrade):
/// 0 when it succeeded, else why it failed.
/// </summary>
public enum EC_LUAEQUIP_UPGRADE_RESULT
{
    EC_LUAEQUIP_RESULT_SUCCESS = 0,
    EC_LUAEQUIP_RESULT_LACK_MONEY,      // 货币不足
}
