namespace Networking
{
    /// <summary>
    /// An object leaving the ground (s2c_objremove), and the player who picked it up.
    /// </summary>
    public class KOBJ_REMOVE_SYNC : KgProtocol
    {
        public int nID;
        public int nPlayerId;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nID = pd.UnpackInt();
            nPlayerId = pd.UnpackInt();
        }
    }
}
