using Networking;

namespace Relations
{
    /// <summary>
    /// The relations of one type, in full (at log-in, after START_SYNCRELATION, and when one is
    /// made): type, whose relation (nRole), the count, then each KRelationInfo.
    /// </summary>
    public class KRELATION_PROTO_S2C_SYNCRELATION : KRELATION_CS_HEADER
    {
        public byte nType;
        public byte nRole;
        public ushort wCount;
        public KRelationInfo[] arryInfo;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nType = pd.UnpackByte();
            nRole = pd.UnpackByte();
            wCount = pd.UnpackUShort();
            arryInfo = new KRelationInfo[wCount];
            for (int i = 0; i < wCount; i++)
            {
                arryInfo[i] = new KRelationInfo
                {
                    szRelation = pd.UnpackString(32, true),
                    byFaction = pd.UnpackByte(),
                    wLevel = pd.UnpackUShort(),
                    byTitle = pd.UnpackByte(),
                    nOnline = pd.UnpackByte(),
                    szKinName = pd.UnpackString(32, true),
                };
            }
        }
    }

    /// <summary>The other side ended a relation: its type and the name it was kept under.</summary>
    public class KRELATION_PROTO_S2C_DELRELATION : KRELATION_CS_HEADER
    {
        public byte nType;
        public string szRelation;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nType = pd.UnpackByte();
            szRelation = pd.UnpackString(32, true);
        }
    }
}
