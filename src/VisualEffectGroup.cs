/// <summary>
/// Group a visual effect plays in. None and Normal are always played; each group above Normal has
/// a cap on effects playing at once, is hidden when battle effects are turned off, and hides the
/// effect's partial node.
/// </summary>
public enum VisualEffectGroup
{
    None,
    Normal,
    // The local player's own effects.
    Player,
    Skill,
    Npc,
    // Other players', drops' and missiles' effects.
    Other,
    UI,
}
