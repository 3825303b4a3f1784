using System;

namespace Networking
{
    /// <summary>
    /// Short regular sync of an NPC: position, direction, camp and what it is doing.
    /// </summary>
    public class NPC_NORMAL_SYNC_MINI : KgProtocol
    {
        public uint dwId;
        public int MapX;
        public int MapY;
        public byte byDir;
        public byte byCamp;
        public int AlliedCamp;
        public byte byFightState;    // NpcFightState
        public byte byDoing;    // NPC_DOING

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwId = pd.UnpackUInt();
            MapX = pd.UnpackInt();
            MapY = pd.UnpackInt();
            byDir = pd.UnpackByte();
            byCamp = pd.UnpackByte();
            AlliedCamp = pd.UnpackInt();
            byFightState = pd.UnpackByte();
            byDoing = pd.UnpackByte();
        }
    }
}
