/// <summary>
/// Ids of the client's sub-protocol packets to the game server (the ProtocolType byte). The server
/// takes each under the id it answers with (see S2CProto).
/// </summary>
public enum PROTOCOL_TYPE
{
    eProtocolTypeAdventure = Networking.S2CProto.s2c_adventure,
}
