/*
 * Decodes a changed-appearance record for one NPC id. Decode lets the KgProtocol base read its
 * header and then hands the rest to DecodeBody, which fills hair, eleven equipment resource ids
 * and two packed colour schemes in wire order. DecodeBody is public, so a caller whose decoder is
 * already past the header can fill an instance from the body alone.
 */
using System;

namespace Networking
{
    /// <summary>
    /// Appearance of a player that changed.
    /// </summary>
    public class PLAYER_FEATURE_SYNC : KgProtocol
    {
        public uint dwNpcID;
        public byte byBaseHairId;    // 基础发型
        public uint dwBaseHairColorScheme;    // 基础发色
        public ushort wHelmResId;
        public ushort wArmorResId;
        public ushort wWeaponResId;
        public ushort wHorseResId;
        public ushort wFootResId;
        public ushort wBeltResId;
        public ushort wBackResId;
        public ushort wMaskResId;
        public ushort wCoatResId;
        public ushort wPantsResId;
        public ushort wHeaddressResId;
        public uint dwArmorColorScheme;    // 身甲<<16 + 手甲<<8 + 足甲
        public uint dwArmorColorScheme2;    // 头饰<<24 + 背饰<<16 + 腰饰<<8 + 面饰

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            DecodeBody(pd);
        }

        /// <summary>
        /// Starts at the NPC id and reads no header. Each field must match the sender's order and
        /// width exactly, or every later field is misread.
        /// </summary>
        public void DecodeBody(PacketDecoder pd)
        {
            dwNpcID = pd.UnpackUInt();
            byBaseHairId = pd.UnpackByte();
            dwBaseHairColorScheme = pd.UnpackUInt();
            wHelmResId = pd.UnpackUShort();
            wArmorResId = pd.UnpackUShort();
            wWeaponResId = pd.UnpackUShort();
            wHorseResId = pd.UnpackUShort();
            wFootResId = pd.UnpackUShort();
            wBeltResId = pd.UnpackUShort();
            wBackResId = pd.UnpackUShort();
            wMaskResId = pd.UnpackUShort();
            wCoatResId = pd.UnpackUShort();
            wPantsResId = pd.UnpackUShort();
            wHeaddressResId = pd.UnpackUShort();
            dwArmorColorScheme = pd.UnpackUInt();
            dwArmorColorScheme2 = pd.UnpackUInt();
        }
    }
}
