/*
 * Message classes for money, coin, selling, enhancing and breaking up items. Each class either
 * reads its fields from a PacketDecoder or writes them to a PacketEncoder, and always calls the
 * base method first, so its own fields follow whatever the base class handles. The order of calls
 * in each Decode or Encode is the wire order. Fields can't be reordered or resized unless the
 * other side makes the same change.
 */
using Engine.Network;
using Engine;

namespace Networking
{
    public class PLAYER_MONEY_SYNC : KgProtocol
    {
        public uint dwCash;					
        public uint dwSave;					

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwCash = pd.UnpackUInt();
            dwSave = pd.UnpackUInt();
        }
    }

    public class ITEM_JBCOIN_SYC : KgProtocol
    {
        public int nCoinChange;				//+ -
        public int nCoinTotal;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nCoinChange = pd.UnpackInt();
            nCoinTotal = pd.UnpackInt();
        }
    }

    public class PLAYER_SELL_ITEM_SYNC : KgProtocol
    {
        public uint dwId;
	    public ushort wCount;

        public PLAYER_SELL_ITEM_SYNC()
        {
            // The message type is fixed at construction, so a caller only fills dwId and wCount
            // before sending. It is the only class in this file that sets ProtocolType itself.
            ProtocolType = (byte)EMNETPROTOCOLTYPE.C2S_SELLITEM;
        }
        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            // Wire layout after the base fields: a 4-byte id, then a 2-byte count.
            pe.Pack(dwId);
            pe.Pack(wCount);
        }
    }

    public class ITEM_ENHANCE_APPLY_SYNC : VariableLengthKgProtocol
    {
        public byte byMode;					
        public uint dwEquipId;				
        public uint adwEquipIdEx1;			
        public uint adwEquipIdEx2;
        public byte byMoneyType;			
        public byte byItemCount;			
        public byte byParam;
        /// <summary>
        /// Holds the item ids sent after the fixed fields. Encode reads byItemCount entries from
        /// it, so when it is set it needs at least that many elements.
        /// </summary>
        public uint[] adwItemId = null;		

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(byMode);
            pe.Pack(dwEquipId);
            pe.Pack(adwEquipIdEx1);
            pe.Pack(adwEquipIdEx2);
            pe.Pack(byMoneyType);
            pe.Pack(byItemCount);
            pe.Pack(byParam);
            // When adwItemId is null, byItemCount is still packed but no ids follow it. With
            // byItemCount = 3 and a three-element array, three uints are appended after byParam.
            if (null != adwItemId)
            {
                for (int i = 0; i < byItemCount; ++i)
                {
                    pe.Pack(adwItemId[i]);
                }
            }
        }
    }

    public class ITEM_BREAKUP_APPLY_SYNC : VariableLengthKgProtocol
    {
        public byte byItemCount;
        public uint[] adwItemId = null;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(byItemCount);
            // Same rule as the enhance request: the count is always packed, and the ids only when
            // the array is set.
            if (null != adwItemId)
            {
                for (int i = 0; i < byItemCount; ++i)
                {
                    pe.Pack(adwItemId[i]);
                }
            }
        }
    }

    public class ITEM_ENHANCE_RESULT_SYNC : KgProtocol
    {
        public byte byMode;
        public byte byResult;           //0 failed 1 success

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            byMode = pd.UnpackByte();
            byResult = pd.UnpackByte();
        }
    }

    public class ITEM_S2C_BREAKUP_RESULT_SYNC : KgProtocol //拆分结果
    {
        public byte byResult;           //0 failed 1 success

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            byResult = pd.UnpackByte();
        }
    }
}
