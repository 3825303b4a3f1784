/// <summary>
/// Eleven equip parts from Helm to Headdress; Max equals eleven.
/// </summary>
public enum ePlayerActorEquipPart
{
    Helm,
    Body,
    Weapon,
    Horse,
    Foot,
    Belt,
    Back,
    Mask,
    Coat,
    Pants,
    Headdress,
    Max,
}
