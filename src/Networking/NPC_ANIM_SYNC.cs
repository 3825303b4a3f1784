namespace Networking
{
    /// <summary>
    /// An NPC plays an animation for some frames, maybe breaking what it does and hiding its weapon.
    /// </summary>
    public class NPC_ANIM_SYNC : KgProtocol
    {
        public uint ID;
        public string szAnim;
        public int nFrame;
        public byte bBreak;
        public int bNeedHideWeapon;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            ID = pd.UnpackUInt();
            szAnim = pd.UnpackString(32, true);
            nFrame = pd.UnpackInt();
            bBreak = pd.UnpackByte();
            bNeedHideWeapon = pd.UnpackInt();
        }
    }
}
