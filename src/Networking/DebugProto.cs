namespace Networking
{
    /// <summary>
    /// A debug (GM) command sent to the game server, and the formatted message it answers with
    /// (s2c_format_msg): the variable-length head, then the text filling the rest of the packet.
    /// The sender ends the text with its own terminator.
    /// </summary>
    public class DebugProto : VariableLengthKgProtocol
    {
        public string Msg;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.PackCStyleString(Msg, false);
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            Msg = pd.UnpackString(ProtocolSize - sizeof(ushort));
        }
    }
}
