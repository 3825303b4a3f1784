namespace Networking
{
    /// <summary>
    /// Something the player's client did on its own that the server must know, such as a jump
    /// the newbie guide starts: the action (enumC2S_DO_ACTION), the control that caused it
    /// (enumKCLIENT_CONTROLL_TYPE), a function type and the physical state after it (a
    /// CByteStream), with a 2-byte length.
    /// </summary>
    public class KPlayerNoticeClientToDoCmd : VariableLengthKgProtocol
    {
        public byte type_;
        public byte controlType_;
        public byte functype;
        public byte[] phyStateParam_;

        public KPlayerNoticeClientToDoCmd()
        {
            ProtocolType = (byte)ProtocolEnum.PlayerDoCmd;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(type_);
            pe.Pack(controlType_);
            pe.Pack(functype);
            int length = phyStateParam_ != null ? phyStateParam_.Length : 0;
            pe.Pack((ushort)length);
            if (length > 0)
            {
                pe.Pack(phyStateParam_);
            }
        }
    }
}
