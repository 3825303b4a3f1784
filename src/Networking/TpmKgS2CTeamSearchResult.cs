namespace Networking
{
    /// <summary>
    /// Teams found on the team platform. The client reads only its head so far.
    /// </summary>
    public class TpmKgS2CTeamSearchResult : TpmKgProtocolHeader
    {
    }
}
