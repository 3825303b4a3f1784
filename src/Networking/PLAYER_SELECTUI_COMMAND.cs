using System;

namespace Networking
{
    /// <summary>
    /// Answer to a select dialog or face talk: the chosen option, -1 to end the talk.
    /// </summary>
    public class PLAYER_SELECTUI_COMMAND : KgProtocol
    {
        public int nSelectIndex;
        public int nSelectType;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nSelectIndex = pd.UnpackInt();
            nSelectType = pd.UnpackInt();
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nSelectIndex);
            pe.Pack(nSelectType);
        }
    }
}
