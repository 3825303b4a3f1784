/// <summary>
/// Fixed magic attribute codes that lie beyond the named MAGIC_ATTRIB members. The NPC state codes
/// come in blocks of ten, one a state, the first beginning at MAGIC_NPCSTATE_STUN
/// (MagicDesc names 513.. "state_hurt_attack" ..).
/// </summary>
public enum MAGIC_DEFINE
{
    MAGIC_NPCSTATE_STUN = 513,
}
