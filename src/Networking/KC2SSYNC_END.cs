namespace Networking
{
    /// <summary>
    /// End of the player sync after log-in (s2c_syncplayerend), a bare protocol id; the client
    /// sends the same packet back as protocol 67 to confirm it.
    /// </summary>
    public class KC2SSYNC_END : KgProtocol
    {
    }
}
