namespace Networking
{
    /// <summary>
    /// Regular sync of the local player's life, mana and stamina.
    /// </summary>
    public class CURPLAYER_NORMAL_SYNC : KgProtocol
    {
        public uint dwLife;
        public ushort wMana;
        public ushort wStamina;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwLife = pd.UnpackUInt();
            wMana = pd.UnpackUShort();
            wStamina = pd.UnpackUShort();
        }
    }
}
