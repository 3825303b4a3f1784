/*
 * Reads table data into static lookups for NPC templates, monster rows, gold grades, model and
 * camera settings, camp relations and name colours. It also builds NpcTemplate objects, whose
 * level-based combat stats come from a Lua function. A name colour is found in two steps: the camp
 * relation and NPC kind give a name id, and that id with the NPC's gold type picks the colour.
 * ObjManager holds scene-object templates and the live objects keyed by server id, and it creates
 * or tears down each object's effect or drop message. A fixed-update countdown removes objects
 * that are out of range and places light effects on the ground. The Init and Load methods must run
 * before their matching getters return anything.
 */
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using GalmeNo;


    /// <summary>
    /// Npc相关逻辑框架
    /// </summary>
    public class NpcSetting
    {
        /// <summary>
        /// Maps an NPC template id to its row in tabNpcFile; 0 means not registered, so only ids 1
        /// to 65534 can be stored.
        /// </summary>
        public static int[] arrTemplateRowId = new int[65535];

        // 根据id快速索引小怪属性//Monster.ini(Server\data\serverdata
        public static int[] templateRowIDInMonsterAttr = new int[65535];

        // 根据id快速索引
        public static TabFileEx tabNpcFile = null;

        /// <summary>
        /// Keyed by (camp relation &lt;&lt; 16) | NPC kind, the same packing that
        /// LoadNpcRelationInfo and GetNpcNameColor both build; e.g. relation 2, kind 3 gives
        /// 131075.
        /// </summary>
        private static Dictionary<int, NpcRelationInfo> npcRelationInfo =
            new Dictionary<int, NpcRelationInfo>();

        /// <summary>
        /// Keyed by GameDefine.MakeInt(name id, gold type); filled by LoadNpcNameColor and read by
        /// GetNpcNameColor after a relation lookup.
        /// </summary>
        private static Dictionary<int, NpcNameColor> npcNameColor =
            new Dictionary<int, NpcNameColor>();

        private static Dictionary<int, NpcGoldTemplateInfo> npcGoldTemplateInfo =
            new Dictionary<int, NpcGoldTemplateInfo>();

        /// <summary>
        /// Keyed by the CharacterName column; a later row with the same name replaces the earlier
        /// one.
        /// </summary>
        private static Dictionary<string, NpcTypeInfo> npcTypeInfo =
            new Dictionary<string, NpcTypeInfo>();

        /// <summary>
        /// The table is kept in tabNpcFile because LoadNpcTemplateData reads columns from it on
        /// demand, using the row numbers recorded here.
        /// </summary>
        public static void InitNpcData(byte[] tabData)
        {
            tabNpcFile = new TabFileEx(tabData);

            int max_height = tabNpcFile.GetHeight();
            int nTemplateId = 0;
            // Rows start at 2, so row 1 is never treated as an NPC.
            for (int row = 2; row <= max_height; row++)
            {
                string sz_desc;
                try
                {
                    sz_desc = tabNpcFile.GetString(row, "Desc", "");

                    nTemplateId = tabNpcFile.GetInteger(row, "Id", 0);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }

                // Ids outside 1 to 65534 are logged and not indexed, so IsContainTemplateId
                // reports them as absent; a duplicate id keeps the last row seen.
                if (nTemplateId <= 0 || nTemplateId >= 65535)
                {
                    Debug.LogError("NpcTemplateId <=0");
                }

                if ((nTemplateId > 0) && (nTemplateId < 65535))
                {
                    arrTemplateRowId[nTemplateId] = row;
                }
            }
        }

        // 用于快速索引小怪数据(Monster.ini)
        public static void InitMonsterAttrData(byte[] tabData)
        {
            TabFileEx tabMonsterFile = new TabFileEx(tabData);
            int max_height = tabMonsterFile.GetHeight();
            int monsterTemplateId = 0;
            // Monster rows start at 3, one later than the NPC table; a duplicate MonsterID keeps
            // the last row.
            for (int row = 3; row <= max_height; row++)
            {
                monsterTemplateId = tabMonsterFile.GetInteger(row, "MonsterID", 0);

                if (monsterTemplateId <= 0 || monsterTemplateId >= 65535)
                {
                    Debug.LogError("MonsterTemplateId <=0");
                }

                if ((monsterTemplateId > 0) && (monsterTemplateId < 65535))
                {
                    templateRowIDInMonsterAttr[monsterTemplateId] = row;
                }
            }
        }

        /// <summary>
        /// An unregistered id still holds the array default 0, which fails the &gt;= 2 test, so
        /// GetHeight is reached only for ids that InitNpcData actually set.
        /// </summary>
        public static bool IsContainTemplateId(int templateId)
        {
            if (templateId >= 0 && templateId < 65535 && arrTemplateRowId[templateId] >= 2 &&
                arrTemplateRowId[templateId] <= tabNpcFile.GetHeight())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a fresh template on each call; returns null for ids not indexed by InitNpcData.
        /// </summary>
        public static NpcTemplate LoadNpcTemplateData(int templateId)
        {
            if (!IsContainTemplateId(templateId))
                return null;

            // Only the display and behaviour columns are filled here; level, series and the combat
            // stats stay at their defaults until the caller sets them and calls InitNpcLevelData.
            NpcTemplate pTemp = new NpcTemplate();
            int nLine = arrTemplateRowId[templateId];



            pTemp.szName = tabNpcFile.GetString(nLine, "Name", "");



            pTemp.byKind = (byte) tabNpcFile.GetInteger(nLine, "Kind", 0);

            pTemp.nNoBoss = tabNpcFile.GetInteger(nLine, "NoBoss", 0);

            pTemp.nHitFlyLevel = tabNpcFile.GetInteger(nLine, "HitFlyLevel", 0);

            pTemp.nInjureActionLevel = tabNpcFile.GetInteger(nLine, "InjureActionLevel", 0);



            pTemp.npcDes = tabNpcFile.GetString(nLine, "Desc", "");

            // 称号
            pTemp.npcTitle = tabNpcFile.GetString(nLine, "Title", "");

            pTemp.res = tabNpcFile.GetString(nLine, "NpcResType", "");

            // Missing speed columns fall back to 5 for walking and 10 for running.
            pTemp.nWalkSpeed = tabNpcFile.GetInteger(nLine, "WalkSpeed", 5);

            pTemp.nRunSpeed = tabNpcFile.GetInteger(nLine, "RunSpeed", 10);

            pTemp.szSkillParam = tabNpcFile.GetString(nLine, "SkillParam", "");

            pTemp.szPropParam = tabNpcFile.GetString(nLine, "PropParam", "");

            pTemp.szPortrait = tabNpcFile.GetString(nLine, "Portrait", "");

            pTemp.talkAudioResName = tabNpcFile.GetString(nLine, "AudioResName", "");

            // Idle counts as true only for exactly 1, while the flags below treat any nonzero
            // value as true.
            pTemp.bPlayIdleState = tabNpcFile.GetInteger(nLine, "Idle", 0) == 1;
            pTemp.szClassName = tabNpcFile.GetString(nLine, "ClassName", "");

            pTemp.szTipsTitle = tabNpcFile.GetString(nLine, "TipsTitle", "");

            pTemp.szTipsShowName = tabNpcFile.GetString(nLine, "TipsShowName", "");

            pTemp.szDialogIcon = tabNpcFile.GetString(nLine, "DialogIcon", "");

            pTemp.szDialogName = tabNpcFile.GetString(nLine, "DialogName", "");

            pTemp.nShadowScale = tabNpcFile.GetFloat(nLine, "ShadowScale", 0.0f);

            pTemp.szHeadPic = tabNpcFile.GetString(nLine, "HeadPic", "");

            pTemp.bIsCollection = tabNpcFile.GetInteger(nLine, "IsCollection", 0) != 0;

            pTemp.bIsEmptyNpc = tabNpcFile.GetInteger(nLine, "IsEmptyNpc", 0) != 0;

            pTemp.bIsHideName = tabNpcFile.GetInteger(nLine, "IsHideName", 0) != 0;

            pTemp.bIsHideBlood = tabNpcFile.GetInteger(nLine, "IsHideBlood", 0) != 0;

            return pTemp;
        }

        /// <summary>
        /// Fills npcGoldTemplateInfo keyed by Id; rows with Id &lt;= 0 are skipped, and a repeated
        /// Id replaces the earlier entry.
        /// </summary>
        public static void LoadNpcGoldTemplate(byte[] tabData)
        {
            TabFileEx tabFile = new TabFileEx(tabData);
            int id = 0;
            for (int row = 2; row <= tabFile.rows; row++)
            {
                id = tabFile.GetInteger(row, "Id", 0);
                if (id <= 0)
                {
                    continue;
                }

                int skillId = tabFile.GetInteger(row, "SkillId");

                NpcGoldTemplateInfo info = new NpcGoldTemplateInfo();
                // Storing the new object before setting its fields is fine because the dictionary
                // holds the same reference.
                npcGoldTemplateInfo[id] = info;
                info.mExp = tabFile.GetInteger(row, "Exp");
                info.mLife = tabFile.GetInteger(row, "Life");
                // These columns default to 1 when absent; the others use the two-argument
                // overload's default.
                info.mLifeReplenish = tabFile.GetInteger(row, "LifeReplenish", 1);
                info.mAttackRating = tabFile.GetInteger(row, "AttackRating", 1);
                info.mDefense = tabFile.GetInteger(row, "Defense", 1);
                info.mMinDamage = tabFile.GetInteger(row, "MinDamage", 1);
                info.mMaxDamage = tabFile.GetInteger(row, "MaxDamage", 1);
                info.mTreasure = tabFile.GetInteger(row, "Treasure");
                info.mWalkSpeed = tabFile.GetInteger(row, "WalkSpeed");
                info.mRunSpeed = tabFile.GetInteger(row, "RunSpeed");
                info.mAttackSpeed = tabFile.GetInteger(row, "AttackSpeed");
                info.mCastSpeed = tabFile.GetInteger(row, "CastSpeed");
                info.mSkill5ID = skillId;
                info.mSkill5Level = tabFile.GetInteger(row, "SkillLevel");
                info.mFireResist = tabFile.GetInteger(row, "FireResist");
                info.mColdResist = tabFile.GetInteger(row, "ColdResist");
                info.mLightingResist = tabFile.GetInteger(row, "LightingResist");
                info.mPoisonResist = tabFile.GetInteger(row, "PoisonResist");
                info.mPhycicsResist = tabFile.GetInteger(row, "PhycicsResist");
                info.mGouHuoDrop = tabFile.GetInteger(row, "GouHuoDrop");
                info.mBloodType = tabFile.GetInteger(row, "BloodType");
                info.mName = tabFile.GetString(row, "Name");
                // The Color text is turned into a quality value by ItemManager rather than kept as
                // a string.
                info.mColor = ItemManager.GetPropQuality(tabFile.GetString(row, "Color"));
            }
        }

        public static void LoadNpcTypeInfo(byte[] tabData)
        {
            TabFileEx tabFile = new TabFileEx(tabData);
            int rows = tabFile.GetHeight();
            for (int i = 2; i <= rows; ++i)
            {
                NpcTypeInfo info = new NpcTypeInfo();
                string npcType = tabFile.GetString(i, "CharacterName", "");
                info.resName = tabFile.GetString(i, "ResName", "");
                info.sfx = tabFile.GetString(i, "Sfx", "");
                info.skill = tabFile.GetString(i, "Skill", "");
                info.vfx = tabFile.GetString(i, "Vfx", "");
                info.scaleX = tabFile.GetFloat(i, "ScaleX", 1.0f);
                info.scaleY = tabFile.GetFloat(i, "ScaleY", 1.0f);
                info.scaleZ = tabFile.GetFloat(i, "ScaleZ", 1.0f);
                // The camera and name-offset columns are text vectors parsed by Utils.VectorParse;
                // each default string is parsed the same way when the column is missing.
                string str = tabFile.GetString(i, "CameraPos", "(0,2,7.3)");
                info.camPos = Utils.VectorParse(str);
                str = tabFile.GetString(i, "CameraRotate", "(0,180,0)");
                info.camRot = Utils.VectorParse(str);
                info.camField = tabFile.GetFloat(i, "fieldview", 20);
                string npcNameOffest = tabFile.GetString(i,"NpcNameOffest", "(0,0,0)");
                info.npcNameOffest = Utils.VectorParse(npcNameOffest);
                npcTypeInfo[npcType] = info;
            }
        }

        public static void LoadNpcRelationInfo(byte[] tabData)
        {
            TabFileEx tabFile = new TabFileEx(tabData);
            for (int i = 2; i <= tabFile.rows; ++i)
            {
                NpcRelationInfo info = new NpcRelationInfo();
                int camp = tabFile.GetInteger(i, "CampRelation");
                int kind = tabFile.GetInteger(i, "NpcKind");
                info.mNameId = tabFile.GetInteger(i, "NameId");
                info.mDes = tabFile.GetString(i, "Desc");
                // Kind fills the low 16 bits and camp the bits above, e.g. camp 1, kind 5 gives
                // 65541; keys stay distinct only while kind is between 0 and 65535.
                int key = ((camp << 16) | kind);
                npcRelationInfo[key] = info;
            }
        }

        public static void LoadNpcNameColor(byte[] tabData)
        {
            TabFileEx tabFile = new TabFileEx(tabData);
            for (int i = 2; i <= tabFile.rows; ++i)
            {
                NpcNameColor info = new NpcNameColor();
                int nameId = tabFile.GetInteger(i, "NameId");
                int goldType = tabFile.GetInteger(i, "GoldType");
                info.mNormalColor = tabFile.GetString(i, "NormalColor");
                info.mFightColor = tabFile.GetString(i, "FightColor");
                // The key pairs a name id from the relation table with a gold type, which is the
                // second lookup GetNpcNameColor performs.
                int key = GameDefine.MakeInt(nameId, goldType);
                npcNameColor[key] = info;
            }
        }

        /// <summary>
        /// Uses the local player's NPC as the viewer.
        /// </summary>
        public static string GetNpcNameColor(Npc target, bool isFight = false)
        {
            return GetNpcNameColor(Player.me.GetNpc(), target, isFight);
        }

        /// <summary>
        /// Returns a colour in brackets, such as "[ffffff]"; white is used when either NPC is null
        /// or when either lookup finds no entry.
        /// </summary>
        public static string GetNpcNameColor(Npc self, Npc target, bool isFight = false)
        {
            string strColor = "ffffff";
            if (self != null && target != null)
            {
                // When the viewer is the local player, its own NPC and its own pets always show in
                // white, skipping the relation tables.
                if (Player.me.GetNpc() == self
                    && (self == target || (target.kind == NpcKind.Pet && self.id == PlayerManager.Instance.SearchInPlayerID(target.ownerId))))
                {
                    return string.Format("[{0}]", strColor);
                }

                CampRelation.CampRelatonType eRelation =
                    GalmeNo.CampManager.Instance.DetermineCampRelation(self, target);
                // Must pack the key the same way as LoadNpcRelationInfo, or no entry will ever
                // match.
                int key = (((int) eRelation << 16) | ((int) target.kind));
                NpcRelationInfo relationInfo = null;
                if (npcRelationInfo.TryGetValue(key, out relationInfo))
                {
                    // The relation entry supplies only a name id; the actual colour depends on
                    // that id combined with the target's gold type.
                    key = GameDefine.MakeInt(relationInfo.mNameId, target.npcGold.GetGoldType());
                    NpcNameColor goldInfo = null;
                    if (npcNameColor.TryGetValue(key, out goldInfo))
                    {
                        // isFight picks between the two colour columns of the same row.
                        strColor = isFight ? goldInfo.mFightColor : goldInfo.mNormalColor;
                    }
                }
            }

            return string.Format("[{0}]", strColor);
        }

        /// <summary>
        /// Returns null for gold types that LoadNpcGoldTemplate never stored.
        /// </summary>
        public static NpcGoldTemplateInfo GetNpcGoldTemplateInfo(int type)
        {
            if (npcGoldTemplateInfo.ContainsKey(type))
            {
                return npcGoldTemplateInfo[type];
            }

            return null;
        }

        public static NpcGoldTemplateInfo GetNpcGoldTemplateInfo(NpcGold gold)
        {
            if (gold != null)
            {
                return GetNpcGoldTemplateInfo(gold.GetGoldType());
            }

            return null;
        }

        /// <summary>
        /// The null check is needed because Dictionary lookups throw ArgumentNullException on a
        /// null key.
        /// </summary>
        public static NpcTypeInfo GetNpcTypeInfo(string npcType)
        {
            if (npcType == null)
            {
                return null;
            }

            string type = npcType;
            if (npcTypeInfo.ContainsKey(type))
            {
                return npcTypeInfo[type];
            }

            return null;
        }
    }


/// <summary>
/// Npc模板
/// </summary>
public class NpcTemplate : System.ICloneable
{
    public string szName;               // 名称
    public string res;                  // 资源名
    public int nWalkSpeed;              // 行走速度
    public int nRunSpeed;               // 跑步速度
    public long nLifeMax;                // 最大生命值
    public int nDefend;                 // 防御值
    public int nAttackRating;           // 攻击等级
    public int nLevel;					// 等级

    public SERIES_TYPE eSeries;         // 五行属性
    public int nFireResist;             // 火抗性
    public int nColdResist;             // 冰冻抗

    public int nLightResist;            // 电抗性
    public int nGoldResist;             // 金抗性
    public int nWoodResist;             // 木抗性

    public int nGoldDamageBase;         // 金基础伤害
    public int nWoodDamageBase;         // 木基础伤害

    public int nColdDamageBase;         // 寒冷基础伤害
    public int nFireDamageBase;         // 火焰基础伤害。（注：使用Random值）
    public int nLightDamageBase;        // 闪电基础伤害
    public MagicAttrib sPhysicDamage;   // 近身攻击力

    public byte byKind;					// NpcKind
    public string npcTitle;				// 称号
    public string npcDes;               // NPC说明

    public int nVersionID;              // 版本ID

    public string szPortrait;			// 头像

    public string talkAudioResName;		// 语音

    public bool bPlayIdleState;			// 默认是否播放待机

    //Npc做成prefab挂的脚本类名，默认为空，为空不用脚本对象
    public string szClassName;			// 类名

    //脚本Npc字段
    public string szAiParam;			// 脚本Ai字段

    public string szSkillParam;			// 脚本技能字段

    public string szPropParam;			// 脚本属性字段

    public string szTipsTitle;			// 状态界面称号   手动配置.tab文本内容

    public string szTipsShowName;

    public string szDialogIcon;			// 对话栏头像

    public string szDialogName;			// 对话栏称号

    public float nShadowScale;			// 阴影大小

    public string szHeadPic;			// 头像

    public bool bIsCollection;			// 是否为采集NPC

    public bool bIsEmptyNpc;			// 是否为空白NPC

    public bool bIsHideName;			// 是否隐藏名字

    public bool bIsHideBlood;			// 是否隐藏血条

    public int nInjureActionLevel;      // 受击表现（受击时会发生移动，伤害超过这个阈值后，不移动）

    public int nHitFlyLevel;            // 受击表现（受击时会发生移动，伤害超过这个阈值后，不移动）
    public int nNoBoss;                 // 不显示Boss血条

    /// <summary>
    /// Shallow copy: value fields are duplicated, and reference fields still point to the same
    /// objects as the source.
    /// </summary>
    public System.Object Clone()
    {
        return base.MemberwiseClone();
    }

    // 初始化Npc可读写数据
    public bool InitNpcLevelData()
    {
        // 生命值
        nLifeMax = GetNpcLevelDataFromScript("Life");

        // 防御值
        nDefend = (int)GetNpcLevelDataFromScript("Defense");

        // 攻击等级
        nAttackRating =(int) GetNpcLevelDataFromScript("AR");

        // 火抗性
        nFireResist =(int) GetNpcLevelDataFromScript("FireResist");

        // 冰冻抗性
        nColdResist =(int) GetNpcLevelDataFromScript("ColdResist");

        // 闪电抗性
        nLightResist =(int) GetNpcLevelDataFromScript("LightResist");

        // 木抗性
        nWoodResist =(int) GetNpcLevelDataFromScript("WoodResist");

        // 金抗性
        nGoldResist =(int) GetNpcLevelDataFromScript("GoldResist");


        // 金伤害
        nGoldDamageBase =(int) GetNpcLevelDataFromScript("GoldDamageBase");

        // 木伤害
        nWoodDamageBase = (int)GetNpcLevelDataFromScript("WoodDamageBase");

        // 冰伤害
        nColdDamageBase = (int)GetNpcLevelDataFromScript("ColdDamageBase");

        // 火伤害
        nFireDamageBase = (int)GetNpcLevelDataFromScript("FireDamageBase");

        // 闪电伤害
        nLightDamageBase = (int)GetNpcLevelDataFromScript("LightingDamageBase");


        // 物理攻击
        int physicDamageMin = (int)GetNpcLevelDataFromScript("MinDamage");
        // Each stat is a separate Lua call, 15 in all, and every long result is cast to int except
        // Life.
        int physicDamageMax = (int)GetNpcLevelDataFromScript("MaxDamage");
        // Minimum and maximum physical damage go into one MagicAttrib, with magic_invalid as its
        // type and 0 in the middle slot.
        sPhysicDamage = new MagicAttrib(MAGIC_ATTRIB.magic_invalid, physicDamageMin, 0, physicDamageMax); // 普通物理伤害，闪避后会转换为近身伤害。

        // Always reports success; a failing Lua call is not detected here.
        return true;
    }

    /// <summary>
    /// Defaults to true and is not read or set in the shown code.
    /// </summary>
    public bool bHasGiddiness = true;//在没有人员休闲状态下是否会出现走动等状态

    /// <summary>
    /// Builds a four-slot Lua table with only slot 3 set to szPropParam, then calls
    /// Npc.GetLevelData with the stat name, series and level, so eSeries, nLevel and szPropParam
    /// must be set first.
    /// </summary>
    public long GetNpcLevelDataFromScript(string dataName)
    {
        LuaTable colorTable = LuaScriptMgr.Instance.NewLuaTable();
        colorTable[1] = "";
        colorTable[2] = "";
        colorTable[3] = szPropParam;
        colorTable[4] = "";

        long nValue = LuaScriptMgr.Instance.CallTableFunction<long>("Npc", "GetLevelData", "default", dataName,
            (int) eSeries, nLevel, colorTable); //脚本里面方法判断

        return nValue;
    }
}
/// <summary>
/// 场景物件数据和表现层
/// </summary>
public class Obj
{
    /// <summary>
    /// Server-assigned id; it is also the key in ObjManager.dicObjs and the item id in drop
    /// messages.
    /// </summary>
    public int id;                                  // 服务器传过来的
    public int dataId;                              // 物件模板ID
    public ObjData data;
    public ObjManager.KITEMINFO itemInfo;
    public int belongId;

    /// <summary>
    /// Holds the int belong time from KITEMINFO as a float; nothing in the shown code counts it
    /// down.
    /// </summary>
    public float belongTime;
    public bool onlyBelongPick;

    public float posX;
    public float posZ;
    public VisualEffect effect;
    public Quaternion direction;                    // 方向

    /// <summary>
    /// Cleared after the light effect is first placed, so the ground raycast runs at most once per
    /// object.
    /// </summary>
    private bool needFixHeight = true;

    /// <summary>
    /// Stores position and item info, looks up the template into data, then sets ownership;
    /// bOnleBelongPick counts as true only when it equals 1.
    /// </summary>
    public void Init(int id, int dataId, int dir, float posX, float posZ, ref ObjManager.KITEMINFO info)
    {
        this.id = id;
        this.dataId = dataId;
        SetDirection(dir);
        this.posX = posX;
        this.posZ = posZ;
        this.itemInfo = info;
        LoadFromTemplate(dataId);
        SetBelongInfo(info.nBelongPlayer, info.nBelongTime, info.bOnleBelongPick == 1 ? true : false);
    }

    public void SetBelongInfo(int belongPlayer, float belongTime, bool onlyBelongPick)
    {
        belongId = belongPlayer;
        this.belongTime = belongTime;
        this.onlyBelongPick = onlyBelongPick;
    }

    /// <summary>
    /// If the template is missing, data stays null; ObjManager.Add checks for the template before
    /// creating an Obj, so objects made there always have data.
    /// </summary>
    private bool LoadFromTemplate(int dataId)
    {
        if (!ObjManager.Instance.TryGetObjData(dataId, out data))
            return false;

        return true;
    }

    private void SetDirection(int dir)
    {
        direction = GameUtils.ServerToUnityDirection(dir);
    }

    /// <summary>
    /// Called only from ObjManager.CheckBalance, so a light effect starts playing on the first
    /// two-second tick after the map has loaded.
    /// </summary>
    public void Update()
    {
        // Skips placement while the map is loading, because the scene colliders used by the
        // raycast may not exist yet; needFixHeight stays true so it retries later.
        if (LevelManager.isLoadingMap)
        {
            return;
        }

        if (!needFixHeight)
        {
            return;
        }

        if (data.kind == ObjKind.emLight)
        {
            if (effect != null)
            {
                Vector3 playPos = new Vector3(posX, 0f, posZ);
                RaycastHit hit;
                // Casts down from 1000 units above the object for 1005 units, reaching 5 below y =
                // 0; a hit lifts the effect 0.1 above the ground, and a miss plays it at height 0.
                if (Physics.Raycast(playPos + Vector3.up * 1000, Vector3.down,
                    out hit, 1005f, LayerMasks.Scene))
                {
                    playPos = hit.point + Vector3.up * 0.1f;
                }

                effect.PlayAt(playPos, direction);
                needFixHeight = false;
            }
        }
    }

    /// <summary>
    /// Light objects get a looping effect that is only created here, not played; Update places it
    /// later. Every other kind posts an addDrop message built from the item info.
    /// </summary>
    public void BuildRes()
    {
        if (data.kind == ObjKind.emLight)
        {
            if (!string.IsNullOrEmpty(data.effectName))
            {
                effect = ResourceManager<GameObject, VisualEffectManager>.GetInstance().
                    CreateVisualEffect(data.effectAssetBundleName, data.effectName,
                        VisualEffectGroup.Normal, null);
                if (effect != null)
                {
                    VfxDesc desc = new VfxDesc
                    {
                        bindActive = false,
                        bindRotate = false,
                        loop = true
                    };
                    effect.SetDesc(desc);
                }
            }
        }
        else
        {
            MSG_ObjDrop msg = new MSG_ObjDrop
            {
                dropType = MSG_ObjDrop.DropType.addDrop,
                actorPickup = null,
                dropPos = new Vector3(posX, 0, posZ),
                itemDefId = dataId,
                itemServerId = id,
                nBelongPlayer = belongId,
                displayName = itemInfo.szName,
                displayColor = itemInfo.dwNameColor,
            };
            GameMessage<MSG_ObjDrop>.Call(msg);
        }
    }

    /// <summary>
    /// Stops a light's effect, or posts removeDrop for other kinds; actor is the picker-up, and the
    /// manager passes null when it removes objects itself.
    /// </summary>
    public void DestroyRes(Actor actor)
    {
        if (data.kind == ObjKind.emLight)
        {
            if (effect != null)
            {
                effect.Stop();
            }
        }
        else
        {
            MSG_ObjDrop msg = new MSG_ObjDrop
            {
                dropType = MSG_ObjDrop.DropType.removeDrop,
                dropPos = Vector3.zero,
                itemServerId = id,
                nBelongPlayer = belongId,
                itemDefId = -1,
                actorPickup = actor
            };
            GameMessage<MSG_ObjDrop>.Call(msg);
        }
    }
}

public class ObjManager
{
    public struct KITEMINFO
    {
        public int nItemId;
        public int nCount;
        public uint dwNameColor;
        public int nMovieFlag;
        public int nSoundFlag;
        public int nBelongPlayer;
        public int nBelongTime;
        public int bOnleBelongPick;
        public string szName;
    }

    /// <summary>
    /// Templates keyed by DataID, filled once by Init; the first row for a DataID wins.
    /// </summary>
    public Dictionary<int, ObjData> dicObjDatas = new Dictionary<int, ObjData>();

    /// <summary>
    /// Live scene objects keyed by server id.
    /// </summary>
    public Dictionary<int, Obj> dicObjs = new Dictionary<int, Obj>();

    protected static ObjManager mInstance = null;

    public static ObjManager Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new ObjManager();
            return mInstance;
        }
    }

    /// <summary>
    /// Seconds left until the next CheckBalance; FixedUpdate counts it down and resets it to 2.
    /// </summary>
    public float startTime = 2.0f;//起始时校验

    //校对脏物件队列
    List<int> mDelayRemove = new List<int>();

    /// <summary>
    /// Rows whose Kind text is not one of the 14 mapped names are skipped, and so are repeated
    /// DataIDs.
    /// </summary>
    public void Init(byte[] tabData)
    {
        //初始化物件类型
        Dictionary<string,ObjKind> kindInfo =new Dictionary<string, ObjKind>();
        kindInfo["MapObj"] =ObjKind.emMapObj;
        kindInfo["Body"] =ObjKind.emBody;
        kindInfo["Box"] =ObjKind.emBox;
        kindInfo["Item"] =ObjKind.emItem;
        kindInfo["Money"] =ObjKind.emMoney;
        kindInfo["LoopSound"] =ObjKind.emLoopSound;
        kindInfo["RandSound"] =ObjKind.emRandSound;
        kindInfo["Light"] =ObjKind.emLight;
        kindInfo["Door"] =ObjKind.emDoor;
        kindInfo["Trap"] =ObjKind.emTrap;
        kindInfo["Prop"] =ObjKind.emProp;
        kindInfo["Obstacle"] =ObjKind.emObstacle;
        kindInfo["Plants"] =ObjKind.emPlants;
        kindInfo["Buildings"] =ObjKind.emBuilding;
        //读表...
        TabFileEx tabFile = new TabFileEx(tabData);
        int maxRow = tabFile.GetHeight();
        for (int i = 2; i <= maxRow; ++i)
        {
            int datID = tabFile.GetInteger(i, "DataID", 0);
            if (dicObjDatas.ContainsKey(datID))
                continue;
            string kindStr = tabFile.GetString(i, "Name", "");
            string kindIdStr = tabFile.GetString(i, "Kind", "");
            if(!kindInfo.ContainsKey(kindIdStr))
                continue;
            // LifeTime is divided by 18, e.g. a stored 36 becomes 2.0.
            ObjData data = new ObjData
            {
                name = kindStr,
                kind = kindInfo[kindIdStr],
                lifeTime = tabFile.GetInteger(i, "LifeTime", 0) / 18f,
                className = tabFile.GetString(i, "ClassName", ""),
                totalDir = tabFile.GetInteger(i, "ImageTotalDir", 1),
                curDir = tabFile.GetInteger(i, "ImageCurDir", 0),
                DropFile = tabFile.GetString(i, "DropAniName", ""),
				effectAssetBundleName = tabFile.GetString(i, "EffectAssetBundleName", ""),
				effectName = tabFile.GetString(i, "EffectName", "")
            };

            dicObjDatas.Add(datID, data);
        }
    }
	
	public bool TryGetObjData(int dataId, out ObjData data)
	{
		return dicObjDatas.TryGetValue(dataId, out data);
	}
	
    public Obj GetObj(int id)
    {
        if (dicObjs.ContainsKey(id))
            return dicObjs[id];
        return null;
    }

    /// <summary>
    /// An id that is already present returns the existing object unchanged, ignoring the new
    /// arguments; an unknown dataId is logged and returns null.
    /// </summary>
    public Obj Add(int id, int dataId, int state, int dir, float posX, float posZ, int itemCnt, int itemId, ref KITEMINFO info)
    {
        if (dicObjs.ContainsKey(id))
            return dicObjs[id];

        if (!dicObjDatas.ContainsKey(dataId))
        {
            Debug.LogError("ObjDataId not found: " + dataId);
            return null;
        }

        Obj obj = AddData(id, dataId, dir, posX, posZ, ref info);

        dicObjs.Add(id, obj);

        return obj;
    }

    /// <summary>
    /// BuildRes runs right after Init, so the effect or drop message exists as soon as the object
    /// is added.
    /// </summary>
    private Obj AddData(int id, int dataId, int dir, float posX, float posZ, ref KITEMINFO info)
    {
        Obj obj = new Obj();
        obj.Init(id, dataId, dir, posX, posZ, ref info);

        obj.BuildRes();

        return obj;
    }

    /// <summary>
    /// Tears down the visuals before removing the entry; unknown ids do nothing.
    /// </summary>
    public void Remove(int id, Actor actor = null)
    {
        Obj obj = dicObjs.GetValue(id);
        if (obj != null)
        {
            obj.DestroyRes(actor);
            dicObjs.Remove(id);
        }
    }

    /// <summary>
    /// Calls DestroyRes on every object with no picker-up, then empties the dictionary.
    /// </summary>
    public void RemoveAll()
    {
        foreach (var kvp in dicObjs)
        {
            kvp.Value.DestroyRes(null);
        }
        dicObjs.Clear();
    }

    /// <summary>
    /// Returns the first item or money object, in dictionary order, that is unowned or owned by the
    /// local player and has a drop description with an item.
    /// </summary>
    public Obj GetNearItemObj(Vector3 vecCenter)
    {
        foreach (var kvp in dicObjs)
        {
            Obj obj = kvp.Value;
            if (!((obj.data.kind == ObjKind.emItem) || (obj.data.kind == ObjKind.emMoney)))
                continue;
            if (!(obj.belongId <= 0 || obj.belongId == Player.me.nId) )
                continue;
            PickupManager.DropDesc desc = PickupManager.GetInstance().GetDropDesc(obj.id);
            if (desc == null || desc.dropItem == null)
                continue;

            if (obj.data.kind == ObjKind.emItem)
            {
                // For item drops, scans every bag cell, where 0 means empty; a same-named stack
                // that is at its stack limit, or whose info is not BASICPROP_OTHER, shows the
                // bag-full notice, but the object is still returned.
                ItemRoom bag = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
                for (int j = 0; j < bag.maxHeight; ++j)
                {
                    for (int i = 0; i < bag.maxWidth; ++i)
                    {
                        uint id = bag.GetCell(i, j);
                        if (id > 0)
                        {
                            Item item = ItemManager.instance.GetItemByID(id);
                            if(item != null && item.info.szName == obj.itemInfo.szName)
                            {
                                ItemSetting.BASICPROP_OTHER other = item.info as ItemSetting.BASICPROP_OTHER;
                                if(other == null || item.count >= other.nStackMax)
                                {
                                    UIMyBag.BagIsFilled();
                                }
                            }
                        }
                    }
                }
            }

            return obj;
        }

        return null;
    }

    /// <summary>
    /// When the countdown reaches zero it is reset to exactly 2, dropping any leftover, so the
    /// check runs about every 2 seconds.
    /// </summary>
    public void FixedUpdate()
    {
        startTime -= Time.fixedDeltaTime;
        if (startTime <= 0)
        {
            CheckBalance();
            startTime = 2;
        }
    }

    /// <summary>
    /// Measures the distance on the ground plane (x and z) from the local player's NPC to each
    /// object; objects beyond CORRECT_SYNC_RANGE are queued, and Update still runs on them in this
    /// pass.
    /// </summary>
    protected void CheckBalance()
    {
        mDelayRemove.Clear();
        foreach (var kvp in dicObjs)
        {
            Vector3 pos = Player.me.GetNpc().GetPosition();
            Vector2 player = new Vector2(pos.x, pos.z);
            Vector2 server = new Vector2(kvp.Value.posX, kvp.Value.posZ);
            if (Vector2.Distance(player, server) > GameDefine.CORRECT_SYNC_RANGE)
            {
                mDelayRemove.Add(kvp.Key);
            }

            kvp.Value.Update();
        }

        // Removal happens after the loop, because removing from dicObjs during its foreach would
        // throw InvalidOperationException.
        foreach (var key in mDelayRemove)
        {
            int npcId = key;
            Remove(npcId);
        }
    }
}
