namespace Networking
{
    /// <summary>
    /// Answer to putting the team on the team platform. The client reads only its head so far.
    /// </summary>
    public class TpmKgS2CTeamJoinResult : TpmKgProtocolHeader
    {
    }
}
