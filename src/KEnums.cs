/// <summary>
/// Declares enumerations for equipment, bag, repository and chest positions, fight skills, item
/// requirements and timeouts, NPC relations, PK flags and subprotocols, state effects and
/// wardrobes. The position enums run from 0 and end with a NUM member equal to their slot count.
/// The internal enums are visible only inside their assembly.
/// </summary>
internal enum KE_CLOTHESCHEST_POSITION
{
    emCLOTHESCHEST1 = 0,
    emCLOTHESCHEST2 = 1,
    emCLOTHESCHEST3 = 2,
    emCLOTHESCHEST4 = 3,
    emCLOTHESCHEST5 = 4,
    NUM = 5,
}

public enum KE_EQUIPEX_POSITION
{
    HEAD = 0,
    BODY = 1,
    BELT = 2,
    WEAPON = 3,
    FOOT = 4,
    CUFF = 5,
    AMULET = 6,
    RING = 7,
    NECKLACE = 8,
    PENDANT = 9,
    NUM = 10,
}

internal enum KE_EXTBAG_POSITION
{
    BAG1 = 0,
    BAG2 = 1,
    BAG3 = 2,
    NUM = 3,
}

internal enum KE_EXTREP_POSITION
{
    REP1 = 0,
    REP2 = 1,
    REP3 = 2,
    REP4 = 3,
    REP5 = 4,
    NUM = 5,
}

public enum KE_FIGHTSKILL_KIND
{
    emKNPCFIGHTSKILLKIND_NONE = 0,
    emKNPCFIGHTSKILLKIND_NEGATIVE = 1,
    emKNPCFIGHTSKILLKIND_POSITIVE = 2,
    emKNPCFIGHTSKILLKIND_DOMAINENABLE = 4,
    emKNPCFIGHTSKILLKIND_NOCLEARDWHENENTERBATTLE = 8,
    /// <summary>
    /// The other kinds are 1, 2, 4 and 8, single bits that can be combined with |. ALL is 16777215,
    /// the low 24 bits set, so it includes each of them. With no Flags attribute, ToString on a
    /// combination prints the number.
    /// </summary>
    emKNPCFIGHTSKILLKIND_ALL = 16777215,
}

public enum KE_ITEM_REQUIREMENT
{
    emEQUIP_REQ_NONE = 0,
    emEQUIP_REQ_ROUTE = 1,
    emEQUIP_REQ_TIRE = 2,
    emEQUIP_REQ_FORCE = 3,
    emEQUIP_REQ_AGILITY = 4,
    emEQUIP_REQ_LEVEL = 5,
    emEQUIP_REQ_FACTION = 6,
    emEQUIP_REQ_SERIES = 7,
    emEQUIP_REQ_SEX = 8,
}

public enum KE_ITEM_TIMEOUTTYPE
{
    emKITEM_TIMEOUTTYPE_ABSOLUTE = 0,
    emKITEM_TIMEOUTTYPE_RELATIVE = 1,
    emKITEM_TIMEOUTTYPE_COUNT = 2,
}

public enum KE_NPC_RELATION
{
    emKNPC_RELATION_SELF = 0,
    emKNPC_RELATION_OBJ = 1,
    emKNPC_RELATION_NPC = 2,
    emKNPC_RELATION_PARTNER = 3,
    emKNPC_RELATION_PLAYER = 4,
    emKNPC_RELATION_HIDE = 5,
    emKNPC_RELATION_FREEZE = 6,
    emKNPC_RELATION_DEAD = 7,
    emKNPC_RELATION_TEAM = 8,
    emKNPC_RELATION_CAMP = 9,
    emKNPC_RELATION_WHITE = 10,
    emKNPC_RELATION_FRIEND = 11,
    emKNPC_RELATION_FAMILY = 12,
    emKNPC_RELATION_TONG = 13,
    emKNPC_RELATION_UNION = 14,
    emKNPC_RELATION_ENEMY = 15,
    emKNPC_RELATION_NUM = 16,
}

public enum KE_PK_NORMAL_PKFLAG
{
    emKPK_STATE_PRACTISE = 0,
    emKPK_STATE_CAMP = 1,
    emKPK_STATE_TONG = 2,
    emKPK_STATE_BUTCHER = 3,
    emKPK_STATE_FIGHT = 4,
    /// <summary>
    /// PROCHANGE_END shares 4 with emKPK_STATE_FIGHT, so a switch cannot label both, and ToString
    /// on 4 may return either name.
    /// </summary>
    emKPK_STATE_PROCHANGE_END = 4,
    emKPK_STATE_UNION = 5,
    emKPK_NOMAIL_STATE_NUM = 6,
}

internal enum KE_PK_SUBPROTOCOL
{
    emKPK_SUBPROTOCOL_S2C_ENMITY_STATE = 0,
    emKPK_SUBPROTOCOL_S2C_EXERCISE_STATE = 1,
    emKPK_SUBPROTOCOL_S2C_NORMAL_FLAG = 2,
    emKPK_SUBPROTOCOL_S2C_EXERCISE_INVITE_EXECUTE = 3,
    /// <summary>
    /// Names below this boundary are S2C and those above are C2S, so comparing a value with 128
    /// tells its direction.
    /// </summary>
    emKPK_SUBPROTOCOL_BOUNDARY = 128,
    emKPK_SUBPROTOCOL_C2S_CHANGE_FLAG = 129,
    emKPK_SUBPROTOCOL_C2S_EXERCISE_INVITE = 130,
    emKPK_SUBPROTOCOL_C2S_EXERCISE_REPLYINVITE = 131,
    emKPK_SUBPROTOCOL_C2S_ENMITY_APPLY = 132,
}

public enum KE_SKILL_FORM
{
    Melee_AttackWithBlur = 1,
    Melee_Jump = 2,
    Melee_JumpAndAttack = 3,
    Melee_RunAndAttack = 4,
    Melee_ManyAttack = 5,
    Melee_MovePos = 6,
    Melee_CallNpc = 7,
    Melee_Sit = 8,
    Melee_Horse = 9,
    Melle_RushAttack = 10,
    Melle_RunAttackMany = 11,
    Melle_Pickup = 12,
    Melle_Sit = 13,
    Melle_JumpBack = 14,
    Melee_MoveAndAttack = 15,
    Melle_Dodge = 16,
    /// <summary>
    /// Three groups overlap from here: the Melee and Melle values 1 to 16, the MF values 0 to 7 and
    /// the ISF values 0 and 1. So 1 is at once Melee_AttackWithBlur, emKSKILL_MF_LINE and
    /// emSKILL_ISF_FORCE, and the value alone cannot say which group is meant.
    /// </summary>
    emKSKILL_MF_FIXED = 0,
    emKSKILL_MF_LINE = 1,
    emKSKILL_MF_WALL = 2,
    emKSKILL_MF_SPREAD = 3,
    emKSKILL_MF_CIRCLE = 4,
    emKSKILL_MF_ZONESQUARE = 5,
    emKSKILL_MF_ZONEROUND = 6,
    emKSKILL_MF_NUM = 7,
    emSKILL_ISF_NORMAL = 0,
    emSKILL_ISF_FORCE = 1,
}

public enum KE_SKILL_STARTPOS
{
    /// <summary>
    /// Starting at 1 leaves the default value 0 unnamed; emKSKILL_STARTPOS_NUM, 4, is one past the
    /// last position.
    /// </summary>
    emKSKILL_STARTPOS_PARENT = 1,
    emKSKILL_STARTPOS_TARGET = 2,
    emKSKILL_STARTPOS_NPC = 3,
    emKSKILL_STARTPOS_NUM = 4,
}

public enum KE_SKILL_TYPE
{
    emKSKILL_TYPE_NONE = 0,
    emKSKILL_TYPE_MELEE = 1,
    emKSKILL_TYPE_INSTANTSINGLE = 2,
    emKSKILL_TYPE_PASSIVITYSTATE = 3,
    emKSKILL_TYPE_INSTANTMISSILE = 4,
    emKSKILL_TYPE_MISSILE = 5,
    emKSKILL_TYPE_LIGHTNING_CHAIN = 6,
    emKSKILL_TYPE_RELATION = 7,
    emKSKILL_TYPE_SHARE_DAMAGE = 8,
    emKSKILL_TYPE_NUM = 9,
}

public enum KE_STATEEFFECT_POSTYPE
{
    /// <summary>
    /// This is the type of KSTATEEFFECT_DATA.ePosType, so None at 0 is what that field holds in a
    /// default-initialized struct.
    /// </summary>
    emSTATEEFFECT_POSTYPE_None = 0,
    emSTATEEFFECT_POSTYPE_Head = 1,
    emSTATEEFFECT_POSTYPE_Body = 2,
    emSTATEEFFECT_POSTYPE_Foot = 3,
    emSTATEEFFECT_POSTYPE_Ground = 4,
    emSTATEEFFECT_POSTYPE_MiniMap = 5,
    emSTATEEFFECT_POSTYPE_Bloom = 6,
    emSTATEEFFECT_POSTYPE_MotionBlur = 7,
    emSTATEEFFECT_POSTYPE_EquipEffect = 8,
    emSTATEEFFECT_POSTYPE_Num = 9,
}

public enum KE_STATE_REPLACETYPE
{
    emKEREPLACETYPE_NONE = 0,
    emKEREPLACETYPE_FORCE = 1,
    emKEREPLACETYPE_LEVEL = 2,
    emKEREPLACETYPE_TIME = 3,
    emKEREPLACETYPE_RELATION = 4,
    emKEREPLACETYPE_MAGICVALUE = 5,
    emKEREPLACETYPE_FIRSTREC = 6,
    emKEREPLACETYPE_SUPERPOSE = 7,
    emKEREPLACETYPE_NUM = 8,
}

public enum KE_WardrobeReqActiveType
{
    /// <summary>
    /// No count member ends this enum: None is 0 and the request types run from 1 to 12.
    /// </summary>
    emWardrobe_ReqType_None = 0,
    emWardrobe_ReqType1 = 1,
    emWardrobe_ReqType2 = 2,
    emWardrobe_ReqType3 = 3,
    emWardrobe_ReqType4 = 4,
    emWardrobe_ReqType5 = 5,
    emWardrobe_ReqType6 = 6,
    emWardrobe_ReqType7 = 7,
    emWardrobe_ReqType8 = 8,
    emWardrobe_ReqType9 = 9,
    emWardrobe_ReqType10 = 10,
    emWardrobe_ReqType11 = 11,
    emWardrobe_ReqType12 = 12,
}

public enum KE_WardrobeType
{
    emWARDROBE_CLOTHES = 0,
    emWARDROBE_HAIR = 1,
    emWARDROBE_HORSE = 2,
    emWARDROBE_WEAPON = 3,
    emWARDROBE_BACK = 4,
    emWARDROBE_MASK = 5,
    emWARDROBE_TYPE_COUNT = 6,
}
