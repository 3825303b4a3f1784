/*
 * Defines NPC and player messages on the fixed-size KgProtocol base: a jump command that both
 * encodes and decodes, a jump sync from the server, a PK value sync, and an interaction query
 * whose result carries the target's name, family, ids, level and small attributes. Each message
 * reads or writes its fields right after the base fields.
 */
using System;

namespace Networking
{
	public class NPC_JUMP_COMMAND : KgProtocol
	{

		/// <summary>
		/// 跳向的X坐标
		/// </summary>
		public Int32 nMpsX;

		/// <summary>
		/// 跳向的Y坐标
		/// </summary>
		public Int32 nMpsY;

		/// <summary>
		/// 飞行时间（单位：帧）
		/// </summary>
		public Int32 nTimeFrame;

		/// <summary>
		/// 为D逻辑提供的参数
		/// </summary>
		public UInt32 Reserved;

		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			// The coordinates, flight frames and reserved value are each 4 bytes, 16 bytes after
			// the base, in the same order for encode and decode.
			nMpsX = pd.UnpackInt();
			nMpsY = pd.UnpackInt();
			nTimeFrame = pd.UnpackInt();
			Reserved = pd.UnpackUInt();
		}

		protected override void Encode(PacketEncoder pe)
		{
			base.Encode(pe);
			pe.Pack(nMpsX);
			pe.Pack(nMpsY);
			pe.Pack(nTimeFrame);
			pe.Pack(Reserved);
		}

	}

	public class NPC_JUMP_SYNC : KgProtocol
	{

		/// <summary>
		/// 跳的目标X坐标
		/// </summary>
		public Int32 nMpsX;

		/// <summary>
		/// 跳的目标Y坐标
		/// </summary>
		public Int32 nMpsY;

		/// <summary>
		/// NPC ID
		/// </summary>		
		public UInt32 ID;

		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			// Y is read before X here, unlike the field order and the jump command, so the wire
			// order for this message is Y, X, then the NPC id.
			nMpsY = pd.UnpackInt();
			nMpsX = pd.UnpackInt();
			ID = pd.UnpackUInt();
		}
	}

	public class S2C_PKVALUE_SYNC : KgProtocol
	{
		public Int32 nPKValue;
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			nPKValue = pd.UnpackInt();
		}
	}

	public class KQueryInteractionInfo : KgProtocol
	{
		public string szTargetName;
		protected override void Encode(PacketEncoder pe)
		{
			base.Encode(pe);
			// The name takes a fixed 32-wide slot, the same width the result uses for names.
			pe.PackFixedSizeString(szTargetName, 32);
		}
	}

	public class KQueryInteractionInfoResult : KgProtocol
	{
		public string szTargetPlayer;
		public string szFamilyName;
		public Int32 nPlayerId;
		public Int32 nTeamId;
		public Int32 nLevel;
		public UInt32 dwFamilyId;
		public byte byCampId;
		public byte byFactionId;
		public byte byAbilityTitle;

		protected override void Decode (PacketDecoder pd)
		{
			base.Decode(pd);
			// The two names are read with a limit of 32 each. They are followed by three 4-byte
			// ints, a 4-byte uint and three single bytes.
			szTargetPlayer = pd.UnpackString(32,true);
			szFamilyName = pd.UnpackString(32,true);
			nPlayerId = pd.UnpackInt();
			nTeamId = pd.UnpackInt();
			nLevel = pd.UnpackInt();
			dwFamilyId = pd.UnpackUInt();
			byCampId = pd.UnpackByte();
			byFactionId = pd.UnpackByte();
			byAbilityTitle = pd.UnpackByte();
		}
	}
}
