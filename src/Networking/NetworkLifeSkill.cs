/*
 * Life-skill messages. The server messages share LIFESKILL_PROTOCOL_BASE, which reads a ushort
 * wProtocol right after the base header, and each subclass then reads its own int fields after it.
 * PLAYER_DO_RECIPE is the outgoing request. It derives from KgProtocol directly, so it carries no
 * wProtocol field and only encodes.
 */
using Engine.Network;

namespace Networking
{
    public class LIFESKILL_PROTOCOL_BASE : VariableLengthKgProtocol
    {
        /// <summary>
        /// Read before any subclass field, because every subclass Decode calls this Decode first. A
        /// LIFESKILL_ADDSKILL body is therefore wProtocol, then skillId, skillLevel and skillExp.
        /// </summary>
        public ushort wProtocol;
        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            wProtocol = pd.UnpackUShort();
        }
    }
    public class LIFESKILL_ADDSKILL : LIFESKILL_PROTOCOL_BASE
    {
        public int skillId;
        public int skillLevel;
        public int skillExp;
        /// <summary>
        /// All three values are read as 4-byte signed ints, in declared order.
        /// </summary>
        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            skillId = pd.UnpackInt();
            skillLevel = pd.UnpackInt();
            skillExp = pd.UnpackInt();
        }
    }
    public class LIFESKILL_DELSKILL : LIFESKILL_PROTOCOL_BASE
    {
        public int skillId;
        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            skillId = pd.UnpackInt();
        }
    }
    public class LIFESKILL_SETSKILLLEVEL : LIFESKILL_PROTOCOL_BASE
    {
        public int skillId;
        public int level;
        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            skillId = pd.UnpackInt();
            level = pd.UnpackInt();
        }
    }
    public class LIFESKILL_SETSKILLEXP : LIFESKILL_PROTOCOL_BASE
    {
        public int skillId;
        public int exp;
        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            skillId = pd.UnpackInt();
            exp = pd.UnpackInt();
        }
    }
    public class LIFESKILL_ADDRECIPE : LIFESKILL_PROTOCOL_BASE
    {
        public int recipeId;
        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            recipeId = pd.UnpackInt();
        }
    }
    public class LIFESKILL_DELRECIPE : LIFESKILL_PROTOCOL_BASE
    {
        public int recipeId;
        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            recipeId = pd.UnpackInt();
        }
    }
    public class LIFESKILL_PRODUCE_RESULT : LIFESKILL_PROTOCOL_BASE
    {
        public int recipeId;
        public int ret;
        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            recipeId = pd.UnpackInt();
            // Read as a signed 4-byte int, after recipeId.
            ret = pd.UnpackInt();
        }
    }
    //生活技能C2S
    public class PLAYER_DO_RECIPE : KgProtocol
    {
        public ushort wRecipeId;
        /// <summary>
        /// Packed after wRecipeId as a second 2-byte value, giving a 4-byte body after the base
        /// fields.
        /// </summary>
        public ushort nResev;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(wRecipeId);
            pe.Pack(nResev);
        }
    }
}
