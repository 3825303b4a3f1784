namespace Networking
{
    /// <summary>
    /// The local player casts a skill toward a point.
    /// </summary>
    public class NPC_SKILL_COMMAND : KgProtocol
    {
        public int nSkillID;
        public int nMpsX;
        public int nMpsY;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nSkillID);
            pe.Pack(nMpsX);
            pe.Pack(nMpsY);
        }
    }
}
