/// <summary>
/// One piece of the player's wardrobe as the server keeps it: its level, whether it is active or
/// expired, when it runs out and the colors it was dyed.
/// </summary>
public class WardrobeItem
{
    public enum StatusType
    {
        emWARDROBE_STATUS_UNACTIVE = 0,
        emWARDROBE_STATUS_ACTIVE = 1,
        emWARDROBE_STATUS_EXPIRED = 2,
    }

    public uint id;
    public KE_WardrobeType mType;
    public byte byLevel;
    public StatusType status;
    public byte byTimeoutType;
    // When it runs out, in seconds; 0 for never.
    public long timeOut;
    public uint colorScheme;
    public uint colorScheme2;

    /// <summary>
    /// The piece's name in the wardrobe table.
    /// </summary>
    public string strName
    {
        get
        {
            WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData(mType, id);
            return data != null ? data.strName : string.Empty;
        }
    }

    public int GetLevel()
    {
        return byLevel;
    }

    public StatusType GetStatus()
    {
        return status;
    }

    public uint GetColorScheme()
    {
        return colorScheme;
    }

    public uint GetColorScheme2()
    {
        return colorScheme2;
    }

    /// <summary>
    /// The model resource of the piece for a male (sex 1) or female player, 0 when the wardrobe
    /// table does not know it.
    /// </summary>
    public int GetResourceID(int sex)
    {
        WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData(mType, id);
        if (data == null)
        {
            return 0;
        }
        return ItemSetting.ResName2Id(sex == 1 ? data.szResMale : data.szResFemale);
    }
}
