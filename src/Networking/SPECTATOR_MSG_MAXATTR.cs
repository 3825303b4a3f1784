namespace Networking
{
    /// <summary>
    /// Spectator message (s2c_spectator): the command (SPECTATOR_S2C_CMD), then the watched
    /// player's attribute values; a value of 0 leaves the local one unchanged.
    /// </summary>
    public class SPECTATOR_MSG_MAXATTR : KgProtocol
    {
        public byte nCmd;
        public int nCurrentLifeMax;
        public int nCurrentManaMax;
        public int nCurrentStamMax;
        public int nCurrentLife;
        public int nCurrentMana;
        public int nCurrentStam;
        public int nCurrentRunSpeed;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nCmd = pd.UnpackByte();
            nCurrentLifeMax = pd.UnpackInt();
            nCurrentManaMax = pd.UnpackInt();
            nCurrentStamMax = pd.UnpackInt();
            nCurrentLife = pd.UnpackInt();
            nCurrentMana = pd.UnpackInt();
            nCurrentStam = pd.UnpackInt();
            nCurrentRunSpeed = pd.UnpackInt();
        }
    }
}
