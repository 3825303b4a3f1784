/// <summary>
/// Declares plain game enumerations with no behaviour. Several reserve -1 for an unknown value.
/// Several end with a Count or num member one past the highest other value, which can size arrays.
/// Enums starting at 1 leave their default value, 0, without a name.
/// </summary>
public enum AchiveState
{
    e_NoGet = 0,
    e_CanGet = 1,
    e_HasGet = 2,
}

public enum AwardMagicType
{
    UpStar = 0,
    Gem = 1,
    UpStarEffect = 2,
}

public enum AwardType
{
    None = 0,
    Award = 1,
}

public enum BagType
{
    T_Normal = 0,
    T_Destiny = 1,
    T_Stone = 2,
}

public enum CamShakeType
{
    None = 0,
    Always = 1,
    Hit = 2,
}

public enum CarnivalTaskType
{
    No = 0,
    Carnival_Type_Level = 1,
    Carnival_Type_Team = 2,
    Carnival_Type_tongban = 3,
    Carnival_Type_duanzao = 4,
    Carnival_Type_jinggong = 5,
    Carnival_Type_caifeng = 6,
    Carnival_Type_zhiyao = 7,
    Carnival_Type_Make_onep = 8,
    Carnival_Type_Pk = 9,
    Carnival_Type_juanxian = 10,
    Carnival_Type_juhui = 11,
    Carnival_Type_putongcangbaotu = 12,
    Carnival_Type_gaojicangbaotu = 13,
    Carnival_Type_dati = 14,
    Carnival_Type_qianghua = 15,
    Carnival_Type_xiangqian = 16,
    Carnival_Type_xilian = 17,
    Carnival_Type_tongbanjineng = 18,
    Carnival_Type_tongbanfangsheng = 19,
    Carnival_Type_chuangong = 20,
    Carnival_Type_shouwei = 21,
    Carnival_Type_juhui1 = 22,
    Carnival_Type_meilizhi = 23,
    Carnival_Type_touxian = 24,
    Carnival_Type_Make_zhuangbei = 25,
    Carnival_Type_Make_yaoping = 26,
    Carnival_Type_xiuli = 27,
    Carnival_Type_cangbaotu = 28,
    Carnival_Type_xiuwei = 29,
    Carnival_Type_choujaing = 30,
    Carnival_Type_tongbanxilian = 31,
}

public enum CoupleDivorceType
{
    /// <summary>
    /// Starting at 1 leaves default(CoupleDivorceType), 0, without a member name; the same holds
    /// for CoupleType below.
    /// </summary>
    emType_Free = 1,
    emType_Force = 2,
}

public enum CoupleType
{
    emType_Player = 1,
    emType_RightHand = 2,
}

public enum DAMAGE_TYPE
{
    damage_physics = 0,
    damage_gold = 1,
    damage_wood = 2,
    damage_cold = 3,
    damage_fire = 4,
    damage_light = 5,
    damage_poison = 6,
    damage_magic = 7,
    damage_return = 8,
    /// <summary>
    /// damage_num is 9, one past damage_return, so it counts the nine kinds 0 to 8 and is not a
    /// kind itself.
    /// </summary>
    damage_num = 9,
}

public enum DisType
{
    Exception = 0,
    Disconnect = 1,
}

public enum DngTaskInfoType
{
    emType_None = 0,
    emType_Normal = 1,
    emType_TitleContent = 2,
    emType_AwardItems = 3,
    emType_TitleNum = 4,
    /// <summary>
    /// emType_Count is 5 and counts emType_None too, so it covers values 0 to 4.
    /// </summary>
    emType_Count = 5,
}

public enum DynAtlasType
{
    OftenUse = 0,
    Once = 1,
}

public enum ELevelType
{
    Login = 0,
    Battle = 1,
    MainCity = 2,
    PlayerShow = 3,
    Teach = 4,
}

public enum ETempRedType
{
    eTimeShopWeal = 1,
    eTimeRechargeWeal = 2,
    eDayRecharge = 3,
    eLtdRecharge = 4,
    eContinueRecharge = 5,
    eBattlePoint = 6,
    eShenYi = 7,
    eShenBing = 8,
    ePetBp = 9,
    eEquipEnhance = 10,
    eGemEnhance = 11,
    eCardEnhance = 12,
    eRechargeEnhance = 13,
    eGoldSilverTower = 14,
}

public enum EquipGemSlotState
{
    Close = 0,
    Lock = 1,
    Open = 2,
}

internal enum EquipPassiveSkill
{
    /// <summary>
    /// With Unknown at -1, EPS_First stays at 0 and can index an array sized by EPS_Count, here one
    /// slot.
    /// </summary>
    EPS_Unknown = -1,
    EPS_First = 0,
    EPS_Count = 1,
}

public enum EquipSkill
{
    ES_Unknown = -1,
    ES_First = 0,
    ES_Second = 1,
    ES_Third = 2,
    ES_Fourth = 3,
    ES_Count = 4,
}

public enum EquipTalent
{
    ET_Unknown = -1,
    ET_First = 0,
    ET_Second = 1,
    ET_Third = 2,
    ET_Fourth = 3,
    ET_Fifth = 4,
    ET_Count = 5,
}

public enum EquipmentPosition
{
    EP_Unknown = -1,
    EP_Weapon = 0,
    EP_Clothes = 1,
    EP_Pants = 2,
    EP_Shoe = 3,
    EP_Cuff = 4,
    EP_Belt = 5,
    EP_Jewellery = 6,
    EP_Wrap = 7,
    /// <summary>
    /// EP_Count is 8, covering EP_Weapon at 0 through EP_Wrap at 7 and leaving out EP_Unknown.
    /// </summary>
    EP_Count = 8,
}

public enum Error
{
    Err_Unknown = -1,
    /// <summary>
    /// Err_Failed is 0, the default, so an Error that was never set reads as a failure rather than
    /// Err_Ok.
    /// </summary>
    Err_Failed = 0,
    Err_Ok = 1,
    Err_LevelLimitation = 2,
    Err_VipLevelLimitation = 3,
    Err_JobLimitation = 4,
    /// <summary>
    /// Err_Max is 5 but members up to 23 follow it, so it does not bound the range of codes.
    /// </summary>
    Err_Max = 5,
    Err_NotEnouthSpace = 6,
    Err_NotEnoughMoney = 7,
    Err_NotEnoughGoldMoney = 8,
    Err_NotEnoughMaterial = 9,
    Err_NotEnoughCount = 10,
    Err_NotOwner = 11,
    Err_NotExist = 12,
    Err_Used = 13,
    Err_Repetition = 14,
    Err_Invalid = 15,
    Err_Double = 16,
    Err_NoFee = 17,
    Err_Cannot = 18,
    Err_NotOpen = 19,
    Err_ColdDown = 20,
    Err_HaveThis = 21,
    Err_PermissionLimitation = 22,
    Err_NotEnoughRes = 23,
}

public enum FamilyBossRankType
{
    FAMILY = 0,
    PERSONAL = 1,
}

public enum FightModeType
{
    Unknown = -1,
    Peace = 0,
    Camp = 1,
    Alliance = 2,
    Team = 3,
    Tong = 4,
    Butcher = 5,
    /// <summary>
    /// Count is 6, one past Butcher, and leaves out Unknown at -1.
    /// </summary>
    Count = 6,
}

public enum GoldMoneyTarget
{
    T_Unknown = -1,
    T_BuyVitality = 0,
    T_BuyMoney = 1,
    T_BuyArenaPoint = 2,
    T_BuyFriend = 3,
    T_BuySpar = 4,
    T_BuySingleBoss = 5,
    T_BuyMultiBoss = 6,
    T_BuyProtectAthena = 7,
    T_BuyEighteen = 8,
    T_BuyNormDungeon = 9,
    T_BuyHardDungeon = 10,
    T_BuyEricDungeon = 11,
    T_BuyBagSlot = 12,
    T_BuyMoneyDungeon = 13,
    T_BuyWorship = 14,
    T_BuyEnergy = 15,
    T_BuyVigor = 16,
    T_BuyGuildBattle = 17,
    /// <summary>
    /// T_Count is 18, counting T_BuyVitality through T_BuyGuildBattle but not T_Unknown.
    /// </summary>
    T_Count = 18,
}

public enum GoldMoneyUseType
{
    GMUT_Unknown = 0,
    GMUT_BuyBagNum = 1,
    GMUT_BuyEnergy = 2,
    GMUT_BuyArenaOCount = 3,
    /// <summary>
    /// Unlike GoldMoneyTarget, Unknown here is 0, so GMUT_Count of 4 counts it as well.
    /// </summary>
    GMUT_Count = 4,
}

public enum HardWareLevel
{
    Low = 0,
    Normal = 1,
    High = 2,
}

public enum HeadType
{
    MultiKill = 0,
    /// <summary>
    /// None is 255, the largest value a byte holds, so it survives a cast to byte.
    /// </summary>
    None = 255,
}

public enum Job
{
    J_Unknown = 0,
    /// <summary>
    /// MIN shares value 0 with J_Unknown, so ToString or Enum.GetName on 0 may return either name.
    /// </summary>
    MIN = J_Unknown,      // 任意职业
    J_QiJue = 1,
    J_TianYa = 2,
    J_Annie = 3,
    J_GreyFoss = 4,
    J_Darius = 5,
    /// <summary>
    /// J_Count is 6 and includes J_Unknown, so job values run from 0 to 5.
    /// </summary>
    J_Count = 6,
}

public enum JumpLimitMsgType
{
    Ok = 0,
    NoLearn = 1,
    LimitedForCD = 2,
    Limited = 3,
    LimitedByMap = 4,
}

public enum LeadType
{
    LeadType_Activiy = 1,
    LeadType_LifeSkill = 2,
    LeadType_EquipDevelop = 3,
    LeadType_Pet = 4,
    LeadType_MeiLi = 5,
    LeadType_TouXian = 6,
    LeadType_JiaZhu = 7,
    LeadType_Card = 8,
    LeadType_Weapon = 9,
    LeadType_Wing = 10,
}

public enum LoginType
{
    UILogin = 0,
    ServerLst = 1,
    Reconnect = 2,
}

public enum LuaEnumType
{
    AAA = 1,
    BBB = 2,
    CCC = 3,
    DDD = 4,
}
