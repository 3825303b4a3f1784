/*
 * Defines the fight-skill extension messages exchanged with the server, as subclasses of one
 * header class. Every message starts with the KgProtocol fields, then wLength and wProtocol. Each
 * subclass calls the base method before reading or writing its own fields, so field order in code
 * is the byte order on the wire. Most subclasses only decode server messages.
 * KfightskillKgAddSkillPoint only encodes a client request. The base class itself is sent for
 * header-only requests, and is also parsed first to learn which subclass a packet holds.
 */
using Networking;

namespace Networking
{
    /// <summary>
    /// The common header of every fight-skill message; it doubles as the full body of requests that
    /// carry no payload.
    /// </summary>
    public class KfightskillKgProtocolBase : KgProtocol
    {
        /// <summary>
        /// Senders set this to the byte size of the header plus payload, for example 4 for a
        /// header-only request.
        /// </summary>
        public ushort wLength;
        /// <summary>
        /// Holds a KE_FIGHTSKILL_PROTOCOL value; the receiving dispatcher switches on it to pick
        /// which subclass to parse.
        /// </summary>
        public ushort wProtocol;
        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(wLength);
            pe.Pack(wProtocol);
        }
        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            wLength = pd.UnpackUShort();
            wProtocol = pd.UnpackUShort();
        }
    }

    /// <summary>
    /// Carries two single bytes after the header; the handler reads byType as a
    /// KE_FIGHTSKILL_RESULT value.
    /// </summary>
    class KfightskillResult : KfightskillKgProtocolBase
    {
        public byte byType; //KE_FIGHTSKILL_RESULT
        public byte byResult; //Êó=0, ³É¹¦=1, Ê§°Ü=2, ÐèÒª°²È«Âë=3
        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            byType = pd.UnpackByte();
            byResult = pd.UnpackByte();
        }
    }

    class KfightskillSetSkillCD : KfightskillKgProtocolBase
    {
        public int nSkillId;    //¼¼ÄÜID
        /// <summary>
        /// Handed unchanged to the skill list's DecreaseSkillCD together with nSkillId.
        /// </summary>
        public uint dwDecreaseCD;  //¼ÓËÙµÄCDÂÊ
        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nSkillId = pd.UnpackInt();
            dwDecreaseCD = pd.UnpackUInt();
        }
    }

    /// <summary>
    /// Announces a skill added to the local player; the payload is four ints followed by one uint.
    /// </summary>
    class KfightskillKgAddskill : KfightskillKgProtocolBase
    {
        public int nSkillId;
        public int nSkillLevel;
        public int nSkillExp;
        public uint nSlot;
        public bool bTemp;
        public uint dwNextCastTime;
        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nSkillId = pd.UnpackInt();
            nSkillLevel = pd.UnpackInt();
            nSkillExp = pd.UnpackInt();
            // One packed int holds two values: the slot in the low 31 bits and the temp flag in
            // the next bit. Both are read from packedSlot by ref in this order, slot first.
            int packedSlot = pd.UnpackInt();
            // packedSlot is passed by ref, so the second call works on whatever the first call
            // left in it; swapping these two lines would change which bits end up in each field.
            nSlot = (uint)Utils.GetLowBit(ref packedSlot, 31);
            bTemp = Utils.GetLowBit(ref packedSlot, 1) == 1;
            // Read after the packed slot int, so it must stay last to match the sender's order.
            dwNextCastTime = pd.UnpackUInt();
        }
    }

    class KfightskillKgSkillPoint : KfightskillKgProtocolBase
    {
        public int skillPoint;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            skillPoint = pd.UnpackInt();
        }
    }
    
    class KfightskillKgSetSkillLevel : KfightskillKgProtocolBase
    {
        public int skillId;
        public int skillLevel;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            skillId = pd.UnpackInt();
            skillLevel = pd.UnpackInt();
        }
    }

    /// <summary>
    /// Encode-only request: routeId, then skillId, after the header. The sender sets wLength to 12
    /// to cover them.
    /// </summary>
    class KfightskillKgAddSkillPoint : KfightskillKgProtocolBase
    {
        public int routeId;
        public int skillId;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(routeId);
            pe.Pack(skillId);
        }
    }

    class KfightskillKgDelSkill : KfightskillKgProtocolBase
    {
        public int skillId;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            skillId = pd.UnpackInt();
        }
    }

    /// <summary>
    /// The coordinates are in server units and are converted to Unity space by the handler. A
    /// negative nDesX marks that nDesY holds a plain int parameter rather than a destination Y.
    /// </summary>
    public class KfightskillKgCreateMissile : KfightskillKgProtocolBase
    {
        public uint dwLauncherId;
        public uint dwMissileId;
        public int nSkillId;
        public int nSkillLevel;
        public int nSrcX;
        public int nSrcY;
        public int nDesX;
        public int nDesY;
        public int nDir;
        public int nWaitTime;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwLauncherId = pd.UnpackUInt();
            dwMissileId = pd.UnpackUInt();
            nSkillId = pd.UnpackInt();
            nSkillLevel = pd.UnpackInt();
            nSrcX = pd.UnpackInt();
            nSrcY = pd.UnpackInt();
            nDesX = pd.UnpackInt();
            nDesY = pd.UnpackInt();
            nDir = pd.UnpackInt();
            nWaitTime = pd.UnpackInt();
        }
    }


    /// <summary>
    /// A fuller missile state than KfightskillKgCreateMissile, with no destination point. Every
    /// field is four bytes except CurrentCamp and btPKFlag, which are one byte each, so the read
    /// widths must match the sender exactly.
    /// </summary>
    public class KfightskillKgSyncMissile : KfightskillKgProtocolBase
    {
        public uint dwLauncherId;
        public uint dwMissileId;
        public int nSkillId;
        public int nSkillLevel;
        public int nSrcX;
        public int nSrcY;
        public int nDir;
        public int nWaitTime;
        public int nCurrentLife;
        public byte CurrentCamp;
        public int nCurrentDeadlyStrike;
        public int nPowerAdditionWhenCol;
        public int nPowerAdditionMaxLimit;
        public int nRangeAdditionWhenCol;
        public int nRangeAdditionMaxLimit;
        public int nLauncherSrcPX;
        public int nLauncherSrcPY;
        public byte btPKFlag;
        public int nSpeed;
        public bool bCollideVanish;
        public int nCollideRange;
        public int nDamageRange;
        public uint dwFollowNpcID;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwLauncherId = pd.UnpackUInt();
            dwMissileId = pd.UnpackUInt();
            nSkillId = pd.UnpackInt();
            nSkillLevel = pd.UnpackInt();
            nSrcX = pd.UnpackInt();
            nSrcY = pd.UnpackInt();
            nDir = pd.UnpackInt();
            nWaitTime = pd.UnpackInt();
            nCurrentLife = pd.UnpackInt();
            CurrentCamp = pd.UnpackByte();
            nCurrentDeadlyStrike = pd.UnpackInt();
            nPowerAdditionWhenCol = pd.UnpackInt();
            nPowerAdditionMaxLimit = pd.UnpackInt();
            nRangeAdditionWhenCol = pd.UnpackInt();
            nRangeAdditionMaxLimit = pd.UnpackInt();
            nLauncherSrcPX = pd.UnpackInt();
            nLauncherSrcPY = pd.UnpackInt();
            btPKFlag = pd.UnpackByte();
            nSpeed = pd.UnpackInt();
            // The flag occupies a full int on the wire; any nonzero value means true.
            bCollideVanish = (pd.UnpackInt() != 0);
            nCollideRange = pd.UnpackInt();
            nDamageRange = pd.UnpackInt();
            dwFollowNpcID = pd.UnpackUInt();
        }
    }
}
