/*
 * Defines wardrobe messages on the player protocol base. The base adds a sync-type byte and a
 * wardrobe-type byte. The ID message adds a uint id, and the coloration, timeout and level
 * messages build on it. The all-clothes sync message extends the base directly. Each override
 * calls its base first, so the layouts nest: a coloration message is the player base fields, the
 * two type bytes, the id, then the two colors.
 */
namespace Networking
{
	/* 衣柜协议基类(生成60的包) */
	public class WARDROBE_PROTOCOL_BASE : PLAYER_PROTOCOL_BASE
	{
		public byte bySynType;
		public byte byWardrobeType;

		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			// Sync type is read before wardrobe type, and Encode writes them in the same order.
			bySynType = pd.UnpackByte();
			byWardrobeType = pd.UnpackByte();
		}

		protected override void Encode(PacketEncoder pe)
		{
			base.Encode(pe);
			pe.Pack(bySynType);
			pe.Pack(byWardrobeType);
		}
	};

	/* 装备衣服,卸下衣服(生成64的包) */
	/* 切换衣橱(生成66的包) */
	public class WARDROBE_PROTOCOL_ID : WARDROBE_PROTOCOL_BASE
	{
		public uint dwId;

		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			dwId = pd.UnpackUInt();
		}
		protected override void Encode(PacketEncoder pe)
		{
			base.Encode(pe);
			pe.Pack(dwId);
		}
	};

	/* 衣服染色(生成62的包) */
	public class WARDROBE_PROTOCOL_COLORATION : WARDROBE_PROTOCOL_ID
	{
		/// <summary>
		/// Each color is a 4-byte value, one for the first part and one for the second.
		/// </summary>
		public uint dwColor;
		public uint dwColor2; //部件2
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			dwColor = pd.UnpackUInt();
			dwColor2 = pd.UnpackUInt();
		}
		protected override void Encode(PacketEncoder pe)
		{
			base.Encode(pe);
			pe.Pack(dwColor);
			pe.Pack(dwColor2);
		}
	};

	/* 衣服时限变动(生成73的包) */
	public class WARDROBE_PROTOCOL_TIMEOUT : WARDROBE_PROTOCOL_ID
	{
		public byte byTimeoutType;
		public uint dwTimeout;

		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			// A one-byte timeout type comes before the 4-byte timeout value.
			byTimeoutType = pd.UnpackByte();
			dwTimeout = pd.UnpackUInt();
		}
		protected override void Encode(PacketEncoder pe)
		{
			base.Encode(pe);
			pe.Pack(byTimeoutType);
			pe.Pack(dwTimeout);
		}
	};

	public class KWARDROBE_PROTOCOL_LEVEL : WARDROBE_PROTOCOL_ID
	{
		/// <summary>
		/// Only Decode is overridden, so encoding this message uses the ID message's Encode and
		/// writes no level byte.
		/// </summary>
		public byte byLevel;

		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			byLevel = pd.UnpackByte();
		}
	};

	/* 同步所有衣服(生成74的包) */
	public class WARDROBE_PROTOCOL_ITEM : WARDROBE_PROTOCOL_BASE
	{
		/// <summary>
		/// The id is declared here rather than inherited, yet it sits at the same spot, right after
		/// the two type bytes. Then come three bytes and three 4-byte values.
		/// </summary>
		public uint dwId;
		public byte byLevel;			/* 衣服等级 */
		public byte byStatus;
		public byte byTimeoutType;		/* 衣服超时类型 */
		public uint dwTimeout;			/* 超时时间（以秒为单位） */
		public uint dwChangeColorScheme;	/* 部件1 */
		public uint dwChangeColorScheme2;	/* 部件2 */
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			dwId = pd.UnpackUInt();
			byLevel = pd.UnpackByte();
			byStatus = pd.UnpackByte();
			byTimeoutType = pd.UnpackByte();
			dwTimeout = pd.UnpackUInt();
			dwChangeColorScheme = pd.UnpackUInt();
			dwChangeColorScheme2 = pd.UnpackUInt();
		}
	};
}
