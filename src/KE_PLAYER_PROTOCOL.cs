/// <summary>
/// Sub-protocols (wProtocol) of the player extend messages; the server sends them under
/// s2c_synplayer_extend; the client's requests go under ProtocolEnum.PlayerExtend.
/// </summary>
public enum KE_PLAYER_PROTOCOL
{
    emPLAYER_S2C_REMAINPOTENTIAL = 1,
    emPLAYER_S2C_NPC_HONOR_LEVEL,
    emPLAYER_S2C_NPC_MOVE_AREA,
    emPLAYER_S2C_WARDROBE,
    emPLAYER_S2C_AUTOCASTSKILL,
    emPLAYER_S2C_CARD,
    emPLAYER_S2C_PET,
    emPLAYER_S2C_NPCBITSFLOT,
    emPLAYER_S2C_PKINFO,
    emPLAYER_S2C_FIGHTSOUL,
    emPLAYER_S2C_RUNEEX,
    emPLAYER_C2S_WARDROBE,
}
