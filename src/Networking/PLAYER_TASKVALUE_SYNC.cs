namespace Networking
{
    /// <summary>
    /// One task value of the player, from the server (s2c_syncplayertaskvalue) and to it
    /// (ProtocolEnum.PlayerTaskValueSync).
    /// </summary>
    public class PLAYER_TASKVALUE_SYNC : KgProtocol
    {
        public uint dwTaskID;
        public int nTaskValue;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(dwTaskID);
            pe.Pack(nTaskValue);
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwTaskID = pd.UnpackUInt();
            nTaskValue = pd.UnpackInt();
        }
    }
}
