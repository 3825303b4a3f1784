/*
 * Defines the auction-house messages on a shared header that carries a one-byte command. The
 * goods-list request, the bid and the buyout only encode. The goods list, the result and the
 * new-goods notice only decode. The goods list reads a count and then that many item records, each
 * decoding its own fields in a fixed order. Goods are identified by a GUID written as a fixed
 * 39-wide string, matching the width used when GUIDs are decoded.
 */
using System;

namespace Networking
{
	public class AUCTION_PROTO_CS_HEADER : VariableLengthKgProtocol
	{
		public byte nCmd;
		protected override void Encode(PacketEncoder pe)
		{
			base.Encode(pe);
			pe.Pack(nCmd);
		}

		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			nCmd = pd.UnpackByte();
		}
	}

	/// <summary>
	/// The class only overrides Encode, so decoding it would read just the header's command byte.
	/// </summary>
	public class AUCTION_PROTO_C2S_GETGOODLIST : AUCTION_PROTO_CS_HEADER
	{
		public byte nZoneType;
		public byte nGoodType;
		public byte wantCount;

		protected override void Encode(PacketEncoder pe)
		{
			base.Encode(pe);
			pe.Pack(nZoneType);
			pe.Pack(nGoodType);
			// wantCount goes last, after the zone and goods type bytes.
			pe.Pack(wantCount);
		}
	}

	public class AUCTION_PROTO_C2S_COMPETEPRICE : AUCTION_PROTO_CS_HEADER
	{
		public string szGuid;
		public int nPrice;

		protected override void Encode(PacketEncoder pe)
		{
			base.Encode(pe);
			// The GUID takes a fixed 39-wide slot, then the 4-byte price follows.
			pe.PackFixedSizeString(szGuid, 39);
			pe.Pack(nPrice);
		}
	}


	public class AUCTION_PROTO_C2S_ONETIMEPRICE : AUCTION_PROTO_CS_HEADER
	{
		public string szGuid;

		protected override void Encode(PacketEncoder pe)
		{
			base.Encode(pe);
			pe.PackFixedSizeString(szGuid, 39);
		}
	}

	// 拍卖物品信息
	public class AUCTION_ITEM_PROTOCOL
	{
		public Int32 nGoodId;				// 在拍卖行里的唯一ID
		public string szGuid;				// 物品全局唯一ID
		public Int32 nBeneficPrice;		// 一口价
		public Int32 nShowTime;			// 拍卖时间
		public Int32 nSellTime;			// 竞标剩余时间
		public byte byCurrencyType;			// 货币类型
		public byte byFlag;					// 状态位
		public Int32 nBasePrice;			// 起拍价
		public Int32 nCompetePrice;		// 当前竞拍价
		public string szCompetePlayer;		// 竞标者名字

		
		// 解包
		public void Decode(PacketDecoder pd)
		{
			nGoodId = pd.UnpackInt();
			szGuid = pd.UnpackString(39, true);
			nBeneficPrice = pd.UnpackInt();
			nShowTime = pd.UnpackInt();
			nSellTime = pd.UnpackInt();
			byCurrencyType = pd.UnpackByte();
			byFlag = pd.UnpackByte();
			nBasePrice = pd.UnpackInt();
			nCompetePrice = pd.UnpackInt();
			// The bidder name is read with a limit of 32, while the GUID uses 39.
			szCompetePlayer = pd.UnpackString(32, true);
		}
	}

	public class AUCTION_S2C_SYNGOODLIST : AUCTION_PROTO_CS_HEADER
	{

		public byte nZoneType;
		public byte nGoodType;
		public byte byCount;
		public AUCTION_ITEM_PROTOCOL[] anItem;

		
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			nZoneType = pd.UnpackByte();
			nGoodType = pd.UnpackByte();
			byCount = pd.UnpackByte();

			// The array holds 0 to 255 entries. A fresh item object is made for each entry and
			// reads its fields straight from the shared decoder.
			anItem = new AUCTION_ITEM_PROTOCOL[byCount];
			for (int i = 0; i < byCount; i++)
			{
				anItem[i] = new AUCTION_ITEM_PROTOCOL();
				anItem[i].Decode(pd);
			}
		}
	}

	internal class AUCTION_PROTO_S2C_RESULT : AUCTION_PROTO_CS_HEADER
	{
		public byte byResult;
		public string szGuid;
		public int nBeneficPrice;
		public int nPrice;
		public byte byFlag;
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			// The result code comes before the GUID and the two prices. byFlag is the last byte.
			byResult = pd.UnpackByte();
			szGuid = pd.UnpackString(39, true);
			nBeneficPrice = pd.UnpackInt();
			nPrice = pd.UnpackInt();
			byFlag = pd.UnpackByte();
		}
	}

	internal class AUCTION_PROTO_S2C_NEW : AUCTION_PROTO_CS_HEADER
	{
		public byte nZoneType;
		public byte nGoodType;

		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			nZoneType = pd.UnpackByte();
			nGoodType = pd.UnpackByte();
		}
	}

}
