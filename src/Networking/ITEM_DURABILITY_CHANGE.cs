using System;

namespace Networking
{
    /// <summary>
    /// Durability of an item that changed, with its current maximum.
    /// </summary>
    public class ITEM_DURABILITY_CHANGE : KgProtocol
    {
        public uint uiItemID;
        public int nCurDur;
        public int nCurMaxDur;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            uiItemID = pd.UnpackUInt();
            nCurDur = pd.UnpackInt();
            nCurMaxDur = pd.UnpackInt();
        }
    }
}
