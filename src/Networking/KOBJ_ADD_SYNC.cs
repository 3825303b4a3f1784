namespace Networking
{
    /// <summary>
    /// An object (dropped item) appearing on the ground (s2c_objadd): its id, table id, state,
    /// direction, server position, the item it holds, its owner and a 32-byte name.
    /// </summary>
    public class KOBJ_ADD_SYNC : KgProtocol
    {
        public int nID;
        public int nDataID;
        public byte byState;
        public byte byDir;
        public int nXpos;
        public int nYpos;
        public int nItemID;
        public int nItemCount;
        public uint dwNameColor;
        public int nBelongPlayer;
        public int nBelongTime;
        // 1 sound, 2 movie, 4 only the owner may pick it up.
        public byte byFlag;
        public string szName;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nID = pd.UnpackInt();
            nDataID = pd.UnpackInt();
            byState = pd.UnpackByte();
            byDir = pd.UnpackByte();
            nXpos = pd.UnpackInt();
            nYpos = pd.UnpackInt();
            nItemID = pd.UnpackInt();
            nItemCount = pd.UnpackInt();
            dwNameColor = pd.UnpackUInt();
            nBelongPlayer = pd.UnpackInt();
            nBelongTime = pd.UnpackInt();
            byFlag = pd.UnpackByte();
            szName = pd.UnpackString(32);
        }
    }
}
