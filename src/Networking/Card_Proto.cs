/*
 * Decodes card messages from the server. The base reads a sub-protocol number and a sync-type
 * byte. Subclasses then append a uint id, plus a level byte for the data and level messages, which
 * share the same layout.
 */
namespace Networking
{
	public class CARD_PROTOCOL_BASE : VariableLengthKgProtocol
	{
		public ushort bySubProtocol;
		public byte bySynType;
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			// The sub-protocol is read as an unsigned 16-bit value, so the sync-type byte starts
			// two bytes after the base fields.
			bySubProtocol = pd.UnpackUShort();
			bySynType = pd.UnpackByte();
		}
	}

	/*
	* 同步卡牌
	*/
	public class CARD_PROTOCOL_DATA : CARD_PROTOCOL_BASE
	{
		public uint dwId;
		public byte byLevel;
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			dwId = pd.UnpackUInt();
			byLevel = pd.UnpackByte();
		}
	}

	/*
	* 卡牌升级
	* byLevel是激活之后使用的等级
	*/
	public class CARD_PROTOCOL_LEVEL : CARD_PROTOCOL_BASE
	{
		public uint dwId;
		public byte byLevel;
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			dwId = pd.UnpackUInt();
			byLevel = pd.UnpackByte();
		}
	}

	/*
	* 激活卡牌-这个方法应该用来激活卡牌槽的
	*/
	public class CARD_PROTOCOL_ACTIVATION : CARD_PROTOCOL_BASE
	{
		public uint dwId;
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			dwId = pd.UnpackUInt();
		}
	}
}
