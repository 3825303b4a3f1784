namespace Networking
{
    /// <summary>
    /// What to look for on the team platform: players of a faction, level and target (-1 any),
    /// one page of them.
    /// </summary>
    public class tagTPM_Search_Player
    {
        public int nFaction;
        public int nLevel;
        public int nPage;
        public int nTarget;

        public void Encode(PacketEncoder pe)
        {
            pe.Pack(nFaction);
            pe.Pack(nLevel);
            pe.Pack(nPage);
            pe.Pack(nTarget);
        }
    }
}
