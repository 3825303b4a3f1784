using ManyMgrs;
using UnityEngine;

public struct MSG_GemLevelIndex
{
    public int gemIndex;
}
public struct MSG_GemTitleColorSet
{
    public string mToggleName;
}

public struct MagicItem
{
    /// <summary>
    /// op picks how value is applied: add, multiply or set. A default MagicItem has op NONE, which
    /// is 0.
    /// </summary>
    public enum ENHANTMAGIC_OP
    {
        emKENCHANTMAGICOP_NONE = 0,
        emKENCHANTMAGICOP_ADD,
        emKENCHANTMAGICOP_MUL,
        emKENCHANTMAGICOP_SET,
    };
    public ENHANTMAGIC_OP op;
    public int value;
}

/// <summary>
/// MA_Count is 11, the number of attributes from 0. MA_Unknown is -1 and lies outside that range.
/// </summary>
public enum MagicAttribute
{
    MA_Unknown = -1,

    //四维属性
    MA_Life = 0, // 生命
    MA_Attack = 1, // 攻击
    MA_Defense = 2, // 防御
    MA_Critical = 3, // 暴击
    MA_AntiCritical = 4, // 韧性
    MA_Hit = 5, // 命中
    MA_Dodge = 6, //闪避
    MA_Strike = 7, // 破击
    MA_AntiStrike = 8, // 破击抵抗
    MA_ShieldRecover = 9, // 护盾回复
    MA_ShieldCD = 10, // 护盾冷却时间
    MA_Count, // 属性数目
};
