/// <summary>
/// Four options, Player, Npc, Pet and Info, numbered zero to three.
/// </summary>
public enum ePhtotoOption
{
    Player,
    Npc,
    Pet,
    Info,
}
