namespace Engine.Network
{
    /// <summary>
    /// Ids of packets the client sends to the game server that have a name here.
    /// </summary>
    public enum EMNETPROTOCOLTYPE
    {
        C2S_SELLITEM = 97,
    }
}
