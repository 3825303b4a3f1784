namespace Proto
{
    /// <summary>
    /// Rank tier (段位) of a ranking entry, as the server sends it; the client only passes it on to
    /// the activity script.
    /// </summary>
    public class PbDunwei
    {
    }
}
