namespace Networking
{
    /// <summary>
    /// An NPC casts a skill at a level toward a point.
    /// </summary>
    public class NPC_SKILL_SYNC : KgProtocol
    {
        public uint ID;
        public uint dwSkillID;
        public byte bySkillLevel;
        public int nMpsX;
        public int nMpsY;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            ID = pd.UnpackUInt();
            dwSkillID = pd.UnpackUInt();
            bySkillLevel = pd.UnpackByte();
            nMpsX = pd.UnpackInt();
            nMpsY = pd.UnpackInt();
        }
    }
}
