/*
 * Title records exchanged with the server. TITLE_CORE_DATA_PROTOCOL reads and writes the genre,
 * detail type, level, parameter and 64-bit end time. TITLE_CORE_DATA_ID_PROTOCOL adds an NPC id
 * when decoding.
 */
using Engine;
using Engine.Network;

namespace Networking
{
    public class TITLE_CORE_DATA_PROTOCOL : SubVariableLengthKgProtocol//称号的核心协议
    {
        public byte byTitleGenre;		                //称号大类
        public byte byTitleDetailType;		            //称号小类
        public byte byTitleLevel;                        //称号等级
        public uint dwTitleParam;		                //称号参数(比如是某个人的荣誉称号的话，这个则是对应人ID，帮会荣誉称号对应帮会ID)
        public long tTitleEndTime;                        //称号结束时间
        public byte byTitleStatus;		                //激活状态
        public byte byAutoActive;		                //是否自动激活

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);

            byTitleGenre = pd.UnpackByte();
            byTitleDetailType = pd.UnpackByte();
            byTitleLevel = pd.UnpackByte();
            dwTitleParam = pd.UnpackUInt();
            tTitleEndTime = pd.UnpackInt64();
            // Status and auto-activate share one byte. GetLowBit takes 4 bits for the status and
            // then 1 bit for the auto flag, in that order, from the same bitDecoder.
            int bitDecoder = pd.UnpackByte();
            byTitleStatus = (byte)Utils.GetLowBit(ref bitDecoder, 4);
            byAutoActive = (byte)Utils.GetLowBit(ref bitDecoder, 1);
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(byTitleGenre);
            pe.Pack(byTitleDetailType);
            pe.Pack(byTitleLevel);
            pe.Pack(dwTitleParam);
            pe.Pack(tTitleEndTime);
            // Encode writes byTitleStatus as a whole byte; byAutoActive is not written.
            pe.Pack(byTitleStatus);
        }
    }

    public class TITLE_CORE_DATA_ID_PROTOCOL : TITLE_CORE_DATA_PROTOCOL//称号的扩展协议
    {
        public uint dwNpcId;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // Read after every core field. Encode is inherited unchanged, so dwNpcId is not
            // written.
            dwNpcId = pd.UnpackUInt();
        }
    }
}
