/// <summary>
/// Map ids of the special maps (the family map is 3001, where the world map cannot transmit).
/// </summary>
public enum eDungeonMapType
{
    DMT_FAMILY = 3001,
}
