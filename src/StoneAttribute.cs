
/// <summary>
/// Starts at 1, so a default 0 matches no attribute.
/// </summary>
public enum StoneAttribute
{
    SA_ICE = 1, // 冰
    SA_FLAME = 2, // 火
    SA_BOLT = 3, // 雷
    SA_SOUL = 4, // 魂
}
