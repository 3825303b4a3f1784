/// <summary>
/// Message codes of player state requests the client sends.
/// </summary>
public enum EMPLAYERSTATE
{
    emPLAYERSTATE_TITLE = 0xA5,
}
