
/// <summary>
/// Auto path target kinds: none, a position, or an NPC.
/// </summary>
public enum eAutoPathTargetType
{
    none = 0,
    pos = 1,
    npc = 2,
}
