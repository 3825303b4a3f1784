public struct ActivityTab
{
    public int tabId;
    public string tabName;
}

public struct ActivityTitleData
{
    public string titleName;
    public string titleSp;
}

public struct ActivityValue
{
    public int id;
    public int value;
    public ItemIndex itemIndex;
}

public struct AnimInfo
{
    public int animId;
    public string varMap;
    public int posX;
    public int posY;
}

public struct AskAwardLinkInfo
{
    public int taskId;
    public int referId;
}

public struct BuyBuffData
{
    public string buffName;
    public string buffDesc;
    public int buffType;
    public int buffId;
    public int curBuffCount;
    public int maxBuffCount;
    public eCurrencyType costType;
    public int cost;
}

public struct BuyTimesData
{
    public eCurrencyType costType;
    public int cost;
    public int times;
}

public struct BuyVipData
{
    public int vipLevel;
    public int count;
}

#if DUPLICATE_DEFINITION // the same struct stands in CastLink.cs, beside the link that fills it
public struct CastLinkInfo
{
    public int skillId;
    public string varMap;
    public int posX;
    public int posY;
}
#endif

/// <summary>
/// Points into a shared byte buffer rather than holding its own copy. Records start at
/// initialOffset. A byte count caps the list at 255 entries.
/// </summary>
public struct CharactersListData
{
    public byte[] raw;
    public int initialOffset;
    public byte count;
}

public struct CheFuData
{
    public int nTemplateId;
    public string szName;
    public int mapId;
    public int posX;
    public int posY;
}

public struct ChuanSongFuData
{
    public string name;
    public int mapId;
    public int posX;
    public int posY;
}

public struct CommonMaterialData
{
    public eRewardType materialType;
    public ItemIndex itemIndex;
    public int materialNum;
}

public struct FamilyBankDonate
{
    public int mCurrentCount;
    public int mMoneyCost;
}

public struct FamilyBattleProgressInfo
{
    public string mCamp;
    public string mFlagOwner;
    public int mFlagHp;
    public int mScore;
    public float mEndTime;
}

public struct FamilyTransmitInfo
{
    public int mTransmitLevel;
    public int mTransmitedLevel;
    public int mLevelDifference;
    public string mSprite;
    public float mTransmitTime;
    public float mTransmitCD;
}

public struct FightSkillDefine
{
    /// <summary>
    /// Fixed limits for fight skills. The top skill id, 65535, is the largest value a 16-bit
    /// unsigned field can hold.
    /// </summary>
    public const int FIGHTSKILL_MAXSKILLCOUNT = 5000;
    public const int FIGHTSKILL_MAXLEVEL = 64;
    public const int FIGHTSKILL_SKILLCLASSNAMEMAXLEN = 100;
    public const int FIGHTSKILL_MAXACTIVESKILL = 4000;
    public const int FIGHTSKILL_MAXSKILLID = 65535;
    public const int MISSILE_CHAINLIGHTTING_MAXCOLCOUNT = 10;
    public const int MISSILE_SHAREDAMAGE_MAXCOLCOUNT = 12;
    public const int MAGIC_INVALID = 0;
    /// <summary>
    /// Number of magic values per entry. MAGIC_INVALID, 0, marks an empty one.
    /// </summary>
    public const int MAGIC_VALUE_NUM = 3;
}

/// <summary>
/// This is a struct, so copying it copies the two Item references. Both copies then point at the
/// same gem and equipment.
/// </summary>
public struct GemAndEquipment
{
    public Item mGem;
    public Item mEquip;
}

public struct GemLevelAndLimit
{
    public int mLimitLevel;
    public int mGemLevel;
}

public struct GuiderData
{
    /// <summary>
    /// The type is stored as a byte, so it ranges from 0 to 255.
    /// </summary>
    public byte tp;
    public float maxDistance;
    public int param0;
    public int param1;
}

public struct HourAndMin
{
    public int mHour;
    public int mMin;
}

/// <summary>
/// Per-state visual settings. ePosType chooses where the effect is placed, and assetBundleName with
/// szEffectName locate the asset.
/// </summary>
public struct KSTATEEFFECT_DATA
{
    public int nId;
    public KE_STATEEFFECT_POSTYPE ePosType;
    public int nLayer;
    public bool bBuff;
    public string assetBundleName;
    public string szEffectName;
    public string szIconName;
    public string szTipMsg;
    public float fScale;
    public float fHeightOffset;
    public int nDrawProp;
    public int nShowLevel;
    public int nShowTime;
    public bool bAttach;
    public string szBoneName;
    public bool bOptimized;
}

public struct LinkInfo
{
    public string szFlag;
    public string szInfo;
}
