using System;

/// <summary>
/// Fixed-size record read from server bytes; SetValue fills only some fields and leaves the rest at
/// their defaults.
/// </summary>
public struct RoleBaseInfo
{
    public const Int32 DataSize = 85;

    public Int32 RoleIndex;
    public string roleName;
    public byte gender;
    public byte series;
    public UInt16 level;
    public byte faction;
    public byte riding;				// 不从Player的巡航参数(CURSOR_TYPE_NAVIGATION)中取得，此处赋值便于显示
    public UInt16 wHelmResId;
    public UInt16 wArmorResId;
    public UInt16 wWeaponResId;
    public UInt16 wHorseResId;          // 仅当 m_RoidingState == ROIDING_STATE_RIDER 都有效
    public UInt16 wBackResId;           // 背饰
    public UInt16 wFootResId;           // 版本1.1 增加底饰资源号
    public UInt16 wHeaddressResId;      // 版本1.1 增加头饰资源号
    public UInt16 wBeltResId;           // 版本1.1 增加腰饰资源号
    public UInt16 wMaskResId;           // 版本1.1 增加面饰资源号
    public UInt16 wCoatResId;           // 版本1.1 增加手饰资源号
    public UInt16 wPantsResId;          // 版本1.1 增加足饰资源号
    public UInt16 wFaceResId;           // 版本1.4 增加脸饰资源号
    public UInt16 wFaceChangeResId;     // 版本1.4 增加变身脸部模型资源号
    public uint dwArmorColorScheme;   // 增加盔甲颜色 内容为：身甲<<16 + 手甲<<8 + 足甲
    public uint dwArmorColorScheme2; // 版本1.1 增加盔甲颜色 内容为：头饰<<24 + 背饰<<16 + 腰饰<<8 + 面饰
    public byte byEyeColor;            // 眼睛的颜色
    public byte byBaseFeatureId;        // 版本1.1 增加基础容貌型号
    public byte byBaseHairId;           // 版本1.1 增加基础发型型号
    public uint dwBaseHairColorScheme; // 版本1.1 增加基础发型颜色
    public byte byFeatureState;       // 版本1.1 增加面部特征状态
    public UInt32 dwTemplateId;         // 版本1.9 魔宠改次数限制为，->可变模板ID,魔宠改次数限制
    public byte byCampId;                  // 阵营，玩家专属

    public void SetValue(byte[] raw, Int32 offset)
    {
        // The name takes a fixed 32-byte slot, so the following fields start at offset + 32.
        roleName = Utils.Trim(EncodeServer.GetString(raw, offset, 32));
        offset += 32;
        gender = raw[offset++];
        series = raw[offset++];
        level = BitConverter.ToUInt16(raw, offset);
        offset += 2;
        faction = raw[offset++];
        // Skips three bytes after faction without reading them, so wArmorResId starts 40 bytes
        // past the start offset.
        offset += 3;
        wArmorResId = BitConverter.ToUInt16(raw, offset);
        offset += 2;
        wWeaponResId = BitConverter.ToUInt16(raw, offset);
        // Jumps 42 bytes past the weapon id's start, so byCampId is the byte 84 bytes in, the last
        // of DataSize (85).
        offset += 42;
        byCampId = raw[offset];
    }
}
