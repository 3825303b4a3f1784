/*
 * Defines the in-game shop messages on a header carrying a one-byte command. The client sends a
 * ware-list request and a purchase. The server answers with a ware list, a buy failure or a buy
 * success. The ware list reads a count and then that many ware records. Each ware record nests a
 * purchase-condition record and a discount record, read in place in a fixed order.
 */
using System;
using System.Runtime.InteropServices;

namespace Networking
{
	// 商城打折
	public class IB_DISCOUNT
	{
		public IBSHOP_DISCOUNTTYPE					emDiscountType;
		public Int32								nDiscount;

		public void Clear()
		{
			nDiscount = 0;
			emDiscountType = IBSHOP_DISCOUNTTYPE.emKIBSHOP_DISCOUNTTYPE_AMOUNT; // 设为一个合法的值
		}

		public void Decode(PacketDecoder pd)
		{
			// The int is cast to the enum without a range check, so a number the enum does not
			// define is kept as is.
			emDiscountType = (IBSHOP_DISCOUNTTYPE)pd.UnpackInt();
			nDiscount = pd.UnpackInt();
		}
	}

	// 购买条件
	public class IB_CONDITION
	{
		public IBSHOP_CONDITIONTYPE					emConditionType;
		public Int32								nParam1;
		public Int32								nParam2;
		public Int32								nParam3;

		public void Decode(PacketDecoder pd)
		{
			// The condition is four 4-byte ints: the type and three parameters, whose meaning
			// depends on the type.
			emConditionType = (IBSHOP_CONDITIONTYPE)pd.UnpackInt();
			nParam1 = pd.UnpackInt();
			nParam2 = pd.UnpackInt();
			nParam3 = pd.UnpackInt();
		}
	}

	// 商城物品
	public class IB_WARE_PROTOCOL
	{
		/// <summary>
		/// MarshalAs affects only marshaling to unmanaged code. Decode reads the name itself with
		/// the same 32 limit.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public
		string										szName; 					// 物品名字
		public Int32  								byGenre;                    // 类型
		public Int32  								nDetailType;                // 细类
		public Int32  								nParticular;                // 特殊值
		public Byte   								byLevel;                    // 级别
		public Byte   								bySeries;                   // 五行
		public IB_CONDITION                 		sConditon;                  // 购买条件
		public IB_DISCOUNT                  		sDiscount;                  // 全局折扣信息
		public Int32                        		nWareID;                    // 物品在商城的唯一ID
		public Byte                         		byWareType;                 // 商品分类
		public Byte                         		byCurrencyType;             // 货币类型
		public Int32                        		nOrgPrice;                  // 原价
		public Int32                        		nCurPrice;                  // 折扣后的价格。 0无折扣, （根据nCurPrice 和nOrgPrice的大小，客户端自己判断是不是打折商品）
		public Int32								nLeftDay;					// 剩余的天数（设为0的时候，表示天数为0）
		public Int32								nBindType;					// 物品的绑定类型：0=非绑定，1=绑定，2=拾取后绑定，3=装备后绑定
		public Int16								wPersonalLeftCount;			// 个人库存
		public Int16								wPersonalMaxCount;			// 个人库存最大值
		public Int64								nPersonalNextFreshTime;		// 下次个人库存更新的时间
		public Int16                        		wLeftCount;                 // 公共库存
		public Int16                        		wMaxCount;                  // 公共库存最大值
		public Int64								nNextFreshTime;				// 下次公共库存更新的时间
		public Int16								wDiscountCount;				// 打折前库存
		public Int64								timeSaleClose;				// 离下次开售的时间差
		public Int64								timeDiscClose;				// 离折扣失效的时间差
		public UInt16                               wFlag;                       // TagIBCommodityFlag
		// 物品的具体信息
		public ITEM_TIMEOUTTYPE                emType;						// 物品过期类型： 0=无限制，1=时间，2=创建后时间，3=绑定后时间，4=装备后时间，5=拾取后时间，6=从时间列表中取
		public UInt32                        dwTimeout;					// 物品超时时间值（预先需要得知绝对时间）

		// 解包
		public void Decode(PacketDecoder pd)
		{
			szName = pd.UnpackString(32,true);

			// One 32-bit value carries genre, detail type and particular. GetLowBit is called with
			// widths 8, 12 and 12 (32 bits in total) on the same variable passed by ref, so the
			// order of the three calls decides which field gets which bits.
			Int32 byTemp = pd.UnpackInt();
			byGenre = Utils.GetLowBit(ref byTemp, 8);
            nDetailType = Utils.GetLowBit(ref byTemp, 12);
			nParticular = Utils.GetLowBit(ref byTemp, 12);
			byLevel = pd.UnpackByte();
			bySeries = pd.UnpackByte();
			// The condition and discount objects are created fresh on each decode and read their
			// fields in place, between the series byte and the ware id.
			sConditon = new IB_CONDITION();
			sConditon.Decode(pd);
			sDiscount = new IB_DISCOUNT();
			sDiscount.Decode(pd);

			nWareID = pd.UnpackInt();
			byWareType = pd.UnpackByte();
			byCurrencyType = pd.UnpackByte();

			nOrgPrice = pd.UnpackInt();
			nCurPrice = pd.UnpackInt();
			nLeftDay = pd.UnpackInt();
			nBindType = pd.UnpackInt();

			// The personal and public stock each read as two 16-bit counts followed by a 64-bit
			// refresh time.
			wPersonalLeftCount = pd.UnpackShort();
			wPersonalMaxCount = pd.UnpackShort();
			nPersonalNextFreshTime = pd.UnpackInt64();

			wLeftCount = pd.UnpackShort();
			wMaxCount = pd.UnpackShort();
			nNextFreshTime = pd.UnpackInt64();

			wDiscountCount = pd.UnpackShort();

			timeSaleClose = pd.UnpackInt64();
			timeDiscClose = pd.UnpackInt64();

			// The value is ORed into wFlag instead of assigned. On a new object wFlag starts at 0,
			// so it ends up equal to the value read.
			wFlag |= pd.UnpackUShort();
			// timeout info
				emType = (ITEM_TIMEOUTTYPE)pd.UnpackInt();
				// The timeout type and its value are the last fields of a ware record. The next
				// ware in the list starts right after them.
				dwTimeout = pd.UnpackUInt();
		}
	}

	// 所有的商城协议的基类
	public class IBSHOP_PROTO_CS_HEADER : VariableLengthKgProtocol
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
	
	// 请求商城物品列表
	public class IBSHOP_C2S_GETWARELIST : IBSHOP_PROTO_CS_HEADER
	{
		public byte byZoneType;
		public byte byWareType;
		public byte byWantCount;
		public int nFirstID;
		public int nParam;

		protected override void Encode(PacketEncoder pe)
		{
			base.Encode(pe);
			// The wire order is the three bytes (zone, ware type, wanted count) followed by the
			// two 4-byte ints.
			pe.Pack(byZoneType);
			pe.Pack(byWareType);
			pe.Pack(byWantCount);
			pe.Pack(nFirstID);
			pe.Pack(nParam);
		}
	}

	// 收到商城物品列表
	public class IBSHOP_S2C_SYNWARELIST : IBSHOP_PROTO_CS_HEADER
	{
		public byte byZoneType;
		public byte byWareType;
		public byte byCount;
		public int nParam;
		public IB_WARE_PROTOCOL[] 	anWare;

		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			byZoneType = pd.UnpackByte();
			byWareType = pd.UnpackByte();
			byCount = pd.UnpackByte();
			// nParam is read after the count and before the wares, unlike in the request, where it
			// is sent last.
			nParam = pd.UnpackInt();

			// The array holds 0 to 255 wares, each decoded in full before the next one starts.
			anWare = new IB_WARE_PROTOCOL[byCount];
			for (int i = 0; i < byCount; i++)
			{
				anWare[i] = new IB_WARE_PROTOCOL();
				anWare[i].Decode(pd);
			}
		}
	}

	// 购买的物品
	public class IBSHOP_CARTITEM
	{
		// 打包
		public void Encode( PacketEncoder pe )
		{
			// Each cart entry takes 6 bytes: a 4-byte id then a 2-byte count.
			pe.Pack(nID);
			pe.Pack(wCount);
		}

		public Int32                     nID;   // 编号
		public UInt16                    wCount;// 数量
	}

	// 购买物品
	public class IBSHOP_C2S_BUY : IBSHOP_PROTO_CS_HEADER
	{
		public byte                      byCount;                // 不同商品的个数
		public byte                      byCurrencyType;         // 货币类型
		public int                       nAmount;                // 总价格
		public IBSHOP_CARTITEM[] 		 aItem;					// 每个商品列表

		protected override void Encode( PacketEncoder pe )
		{
			base.Encode(pe);
			pe.Pack(byCount);
			pe.Pack(byCurrencyType);
			pe.Pack(nAmount);
			// The loop runs to byCount, not to aItem.Length. aItem must hold at least byCount
			// entries or indexing throws, and any entries beyond byCount are not sent.
			for (int i = 0; i < byCount; i++)
			{
				aItem[i].Encode(pe);
			}
		}
	}

	//发给客户端购买失败的原因
	public class IBSHOP_S2C_BUYFAILURE : IBSHOP_PROTO_CS_HEADER
	{
		public byte byError;						// 错误码
		public int	nParam;							// nParam的意义取决于错误类型，例如：商品被抢购完的时候带上商品剩余数量，买东西的时候钱不够带上钱数
		public int nWareID;							// 出错的商品ID

		// 解包
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			byError = pd.UnpackByte();
			nParam = pd.UnpackInt();
			nWareID = pd.UnpackInt();
		}
	}

	//发给客户端购买成功的反馈
	public class IBSHOP_S2C_BUYSUCCESS : IBSHOP_PROTO_CS_HEADER
	{
		public int nWareID;
		public short nPersonalLeftCount;
		public long nPersonalNextRefreshTime;
		public short nLeftCount;
		public short nBuyCount;
		public long nNextRefreshTime;

		// 解包
		protected override void Decode(PacketDecoder pd)
		{
			base.Decode(pd);
			// The personal stock and its refresh time come first, then the public stock, the
			// bought count and the public refresh time.
			nWareID = pd.UnpackInt();
			nPersonalLeftCount = pd.UnpackShort();
			nPersonalNextRefreshTime = pd.UnpackInt64();
			nLeftCount = pd.UnpackShort();
			nBuyCount = pd.UnpackShort();
			nNextRefreshTime = pd.UnpackInt64();
		}
	}
}
