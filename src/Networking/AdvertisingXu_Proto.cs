/*
 * Defines the adventure-record messages. A header class writes and reads a one-byte command after
 * the base protocol fields. A client request carries the page number it wants. A server reply
 * reads the page number, the page total, a record count and then that many strings. Each subclass
 * calls its base first, so the command byte always comes before the subclass's own fields.
 */
namespace Networking
{
	// 奇遇协议的基类
	public class ADVENTURE_PROTO_CS_HEADER : VariableLengthKgProtocol
	{
		public byte nCmd;

		// 编码
		protected override void Encode(PacketEncoder pe)
		{
			base.Encode(pe);
			pe.Pack(nCmd);
		}

		// 解码
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			nCmd = pd.UnpackByte();
		}
	}

	// C2S
	// 主动请求奇遇记录
	public class ADVENTURE_PROTO_CS_RECORDLIST : ADVENTURE_PROTO_CS_HEADER
	{
		public byte byPageNo;	// 查看第几页

		// 编码
		protected override void Encode(PacketEncoder pe)
		{
			base.Encode(pe);
			pe.Pack(byPageNo);
		}

		// 解码
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			byPageNo = pd.UnpackByte();
		}
	}

	// S2C,用于统计的数据包
	public class ADVENTURE_RECORD_PROTOCOL
	{
		public string szRecord; // 记录
		// 解码
		public void Decode(PacketDecoder pd)
		{
			szRecord = pd.UnpackString(128, true);
		}
	}

	// 同步
	public class ADVENTURE_PROTO_S2C_SYNRECORDLIST : ADVENTURE_PROTO_CS_HEADER
	{
		public byte byPageNo;		// 发送了第几页
		public byte byPageCount;	// 出发送的总页数
		public byte byCount;		// 奇遇记录个数
		public string[] anRecord; // 这页中的所有记录

		// 解码
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			byPageNo = pd.UnpackByte();
			byPageCount = pd.UnpackByte();
			byCount = pd.UnpackByte();

			// The array is sized from the count byte, so it holds 0 to 255 records. A count of 0
			// gives an empty array and reads no strings.
			anRecord = new string[byCount];
			for (int i = 0; i < byCount; i++)
			{
				// Each record is read with a limit of 128, the same as ADVENTURE_RECORD_PROTOCOL
				// uses.
				anRecord[i] = pd.UnpackString(128, true);
			}
		}
	}
}
