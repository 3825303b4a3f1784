/*
 * Message classes for the login and character flow. Each extends KgProtocol and writes or reads
 * its fields right after the type byte that the base Encode or Decode handles. The order inside
 * Encode and Decode is the wire order, which can differ from the order of declaration. Fixed-size
 * parts get explicit lengths: the 8-byte GUID tail, the reserve blocks in ACCOUNT_BEGIN and the
 * fixed-width strings in NEW_PLAYER_COMMAND.
 */
using System;
using System.Text;

namespace Networking
{
    /// <summary>
    /// Has no type byte of its own; Encode and Decode only write or read the four parts in order.
    /// </summary>
    public class KgGuid
    {
        public uint Data1;
        public ushort Data2;
        public ushort Data3;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Data4;
        public KgGuid()
        {
            // Decode replaces this array with one holding the 8 bytes it reads.
            Data4 = new byte[8];
        }

        public void Encode(PacketEncoder pe)
        {
            pe.Pack(this.Data1);
            pe.Pack(this.Data2);
            pe.Pack(this.Data3);
            // Data4 is written in full, so it must hold 8 bytes for Decode to read it back in
            // step.
            pe.Pack(this.Data4, -1);
        }
        public void Decode(PacketDecoder pd)
        {
            Data1 = pd.UnpackUInt();
            Data2 = pd.UnpackUShort();
            Data3 = pd.UnpackUShort();
            Data4 = pd.UnpackByteArray(8);
        }
    }

    /// <summary>
    /// Only Decode is overridden, so serializing this class writes just the type byte.
    /// </summary>
    public class ACCOUNT_BEGIN : KgProtocol
    {
        public byte Mode;
        private readonly ushort Reserve1_Size = 6;
        public byte[] Reserve1; // 6
        public UInt32 ClientKey;
        private readonly ushort Reserve2_Size = 21;
        private readonly ushort Reserve3_Size = 5;
        public byte[] Reserve3; // 5
        public UInt32 ServerKey;
        public byte[] Reserve2; // 21

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            Mode = pd.UnpackByte();
            // Wire order: type, Mode, 6 reserve bytes, ClientKey, 5 reserve bytes, ServerKey, then
            // 21 reserve bytes.
            Reserve1 = pd.UnpackByteArray(this.Reserve1_Size);
            ClientKey = pd.UnpackUInt();
            Reserve3 = pd.UnpackByteArray(this.Reserve3_Size);
            ServerKey = pd.UnpackUInt();
            Reserve2 = pd.UnpackByteArray(this.Reserve2_Size);
        }
    }

    /// <summary>
    /// ProtocolType is not set here, so the sender must set it. Every string must be non-null,
    /// since its Length is read.
    /// </summary>
    public class LoginAccountInfo : KgProtocol
    {
        public string Channel;
        public string Token;
        public string AppKey;
        public string UserId;
        public string Version;
        public string SdkVersion;
        public string DeviceId;
        public string GameChannel;
        public string RechargeChannel;
        public string Account;
        public string ExtraData;
        public int BishopProtocolVersion;
        public int GameServerProtocolVersion;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            // All eleven lengths come first, then both version numbers, then the eleven byte
            // blocks in the same order, so a reader has the lengths before the bodies.
            pe.Pack(Channel.Length);
            pe.Pack(Token.Length);
            pe.Pack(AppKey.Length);
            pe.Pack(UserId.Length);
            pe.Pack(Version.Length);
            pe.Pack(SdkVersion.Length);
            pe.Pack(DeviceId.Length);
            pe.Pack(GameChannel.Length);
            pe.Pack(RechargeChannel.Length);
            pe.Pack(Account.Length);
            pe.Pack(ExtraData.Length);
            // The game-server version is written before the Bishop version, the reverse of their
            // declaration order.
            pe.Pack(GameServerProtocolVersion);
            pe.Pack(BishopProtocolVersion);

            pe.Pack(Encoding.UTF8.GetBytes(Channel), -1);
            pe.Pack(Encoding.UTF8.GetBytes(Token), -1);
            pe.Pack(Encoding.UTF8.GetBytes(AppKey), -1);
            pe.Pack(Encoding.UTF8.GetBytes(UserId), -1);
            pe.Pack(Encoding.UTF8.GetBytes(Version), -1);
            pe.Pack(Encoding.UTF8.GetBytes(SdkVersion), -1);
            pe.Pack(Encoding.UTF8.GetBytes(DeviceId), -1);
            pe.Pack(Encoding.UTF8.GetBytes(GameChannel), -1);
            pe.Pack(Encoding.UTF8.GetBytes(RechargeChannel), -1);
            pe.Pack(Encoding.UTF8.GetBytes(Account), -1);
            pe.Pack(Encoding.UTF8.GetBytes(ExtraData), -1);

        }
    }

    public class NEW_PLAYER_COMMAND : KgProtocol
    {
        public byte byRoleNo;
        public byte bySeries;
        public ushort wNativePlaceId;
        public ushort wFaceResId;
        public byte byBaseHairId;
        public uint dwBaseHairColor;
        public byte byBaseFeatureId;
        public byte byEyeColor;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 21)]
        public string equips;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szRoleName;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 7)]
        public string szVerifyCode;
        public byte byProfession;
        public sbyte sbCmap;
        public NEW_PLAYER_COMMAND()
        {
            // Type 33 and empty strings are set here, so encoding works even if the caller fills
            // only some fields.
            base.ProtocolType = 33;
            equips = "";
            szRoleName = "";
            szVerifyCode = "";
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(this.byRoleNo);
            pe.Pack(this.bySeries);
            pe.Pack(this.wNativePlaceId);
            pe.Pack(this.wFaceResId);
            pe.Pack(this.byBaseHairId);
            pe.Pack(this.dwBaseHairColor);
            pe.Pack(this.byBaseFeatureId);
            pe.Pack(this.byEyeColor);
            // The fixed widths 21, 32 and 7 match the SizeConst marshaling hints on the fields.
            pe.PackFixedSizeString(equips,21);
            pe.PackFixedSizeString(szRoleName, 32);
            pe.PackFixedSizeString(szVerifyCode, 7);
            pe.Pack(this.byProfession);
            // Widened to short before packing, which keeps the sign: -1 stays -1 instead of
            // becoming 255.
            pe.Pack((short)sbCmap);

        }
    }

    /// <summary>
    /// Encodes only the type byte and AuraSkill; ProtocolType is left to the sender.
    /// </summary>
    public class SKILL_CHANGEAURASKILL_COMMAND : KgProtocol
    {
        public Int32 AuraSkill;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(AuraSkill);
        }
    }
}
