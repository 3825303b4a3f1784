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

/// <summary>
/// The gems the synthesis panels show, read from the gemShowData table (TableMgr hands its bytes
/// to Load): one row a gem, its item index and name.
/// </summary>
public class GemManager
{
    public static readonly GemManager Instance = new GemManager();

    public System.Collections.Generic.List<GemShowData> mGemShowDataList = new System.Collections.Generic.List<GemShowData>();

    public void Load(byte[] data)
    {
        mGemShowDataList.Clear();
        TabFileEx tabFile = new TabFileEx(data);
        int rows = tabFile.GetHeight();
        // Row 1 holds the column names.
        for (int i = 2; i <= rows; ++i)
        {
            GemShowData gem = new GemShowData();
            gem.Index.nGenre = tabFile.GetInteger(i, "Genre", 0);
            gem.Index.nDetailType = tabFile.GetInteger(i, "DetailType", 0);
            gem.Index.nParticular = tabFile.GetInteger(i, "Particular", 0);
            gem.Index.nLevel = tabFile.GetInteger(i, "Level", 0);
            gem.Name = tabFile.GetString(i, "Name", "");
            mGemShowDataList.Add(gem);
        }
    }

    /// <summary>
    /// The name of the gem of that genre, detail type and particular (any level); empty if none.
    /// </summary>
    public string GetGemNameByGDP(ItemIndex id)
    {
        foreach (GemShowData gem in mGemShowDataList)
        {
            if (gem.Index.nGenre == id.nGenre && gem.Index.nDetailType == id.nDetailType && gem.Index.nParticular == id.nParticular)
                return gem.Name;
        }
        return string.Empty;
    }

    /// <summary>
    /// The script's word that a shop's goods changed: an open gem panel asks for the market prices again.
    /// </summary>
    public static void UpdateShopGemInfo(int shopID)
    {
        GameMessage<string>.Call(shopID.ToString());
    }
}
