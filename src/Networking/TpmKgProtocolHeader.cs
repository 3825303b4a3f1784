using System;

namespace Networking
{
    /// <summary>
    /// Head of a team platform message: which message it is (TeamplatformMsgId).
    /// </summary>
    public class TpmKgProtocolHeader : KgProtocol
    {
        public int nSubProtocol;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nSubProtocol = pd.UnpackInt();
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nSubProtocol);
        }
    }
}
