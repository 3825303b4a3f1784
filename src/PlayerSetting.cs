/*
 * Loads per-faction level tables, per-faction-and-route attribute ratios and mount display
 * settings from tab data into static dictionaries, and answers lookups from the rest of the game.
 * StartLoad drives the process: it reads up to twelve level tables named attrib_level_0 to
 * attrib_level_11, then the route and ride tables, and finally fills the five-element generation
 * and conquest tables. Each loader checks whether its store already holds data and refuses a
 * second load, and nothing here ever resets the state. Most lookups that find no entry return a
 * neutral value (0, null, a zero vector or a unit vector) instead of throwing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerSetting
{
    /// <summary>
    /// Keyed by the ResName column of the ride table and filled once by LoadRideSetting.
    /// </summary>
    protected static Dictionary<string, RIDE_SETTING> mDicRideSetting = new Dictionary<string, RIDE_SETTING>();
	/// <summary>
	/// Keyed by faction id, which is the attrib_level_ suffix. Each list is indexed by level: index
	/// 0 is an all-zero entry and each later entry holds running totals.
	/// </summary>
	protected static Dictionary<int,List<LevelData>> mDicLevelSetting = new Dictionary<int, List<LevelData>>();

    /// <summary>
    /// Shared by every faction. Each LoadAttribLevelSetting call overwrites it, so after StartLoad
    /// it holds the top level of whichever table loaded last, or 1 if that table failed its LEVEL
    /// check, unless SetMaxPlayerLevel changes it.
    /// </summary>
    protected static int mMaxPlayerLevel = 0;

    /// <summary>
    /// One level of a table after accumulation. Most fields are sums over every level up to this
    /// one, not the gain at this level.
    /// </summary>
    public struct LevelData
    {
        /// <summary>
        /// Copied straight from EXP_UPGRADE and not accumulated.
        /// </summary>
        public long nExp;
        public int dwPotential;           // 升级获得潜能数
        public int dwStrength;            // 毅力
        public int dwDexterity;           // 体力
        public int dwVitality;            //灵力
        public int dwEnergy;              //精力
        public int dwFightSkillPoint;     // 战斗技能点 额外获得战斗技能点数
        public int nLife;                 // 指定等级指定生命最大值
        public int nMana;                 // 指定等级指定魔法最大值
        public int nStamina;              // 指定等级指定体力最大值
        public int nLuck;                 // 指定等级指定幸运最大值
        public int dwGatherPoint;         // 指定等级生活点数
        public int dwMakePoint;           // 指定等级打造技能可用点数
        public int dwMakeExPoint;         // 指定等级修炼点数
        public int dwNrgPoint;            // 指定等级精炼点数
        public int nSpeedWalk;            // 指定等级行走速度
        public int nSpeedRun;             // 指定等级奔跑速度
        public int nMoveSpeedAddP;        // 指定等级跑步加成百分比
        /// <summary>
        /// Also stored per level without accumulation.
        /// </summary>
        public int nBaseExp;              //提供的基础经验

        //以下等级对应属性用结构体中的变量定义
        public int nAttackSpeed;      //攻速
        /// <summary>
        /// The loader never fills this field, so it stays 0. The same holds for nLuck,
        /// dwGatherPoint, dwMakeExPoint, dwNrgPoint, nSpeedWalk and nBaseAngerATK.
        /// </summary>
        public int nCastSpeed;       // 施法速度
		public int nAttackRate;//指定等级对应命中等级
        public int nDamagePhysics;//指定等级对应物理攻击
        public int nDamageMagic;//指定等级对应魔法攻击
        public int nDefence; // 防御力

        public int nBaseAngerATK;       //怒气值影响攻击力的基础值

        /// <summary>
        /// Indexed by the integer value of SERIES_TYPE. The loader allocates six slots and fills
        /// only the five element entries, so any other slot stays 0.
        /// </summary>
        public float[] fResist;				//抗性
        public float fResistConquer;		//相克附加抗性
		public float fResistBeConquer;		//被相克附加抗性
    }

	//坐骑设置
	public struct RIDE_SETTING
	{
		public string      szActionName;
		/// <summary>
		/// Two entries, read from HidePart1 and HidePart2; an empty column gives "".
		/// </summary>
		public string[]    aryHidePart;
		/// <summary>
		/// Set to Vector3.one when the Scale column is empty.
		/// </summary>
		public Vector3		scale;
		
		public Vector3 vecTitleOffset;
		/// <summary>
		/// Six slots indexed by (int)Job. Slot 0 is never read from the table and stays
		/// Vector3.zero.
		/// </summary>
		public Vector3[] vecTalkCameraOffsets;
	}

    //流派属性转化率
    protected static Dictionary<int, ROUTE_SETTING> mRouteSetting = new Dictionary<int, ROUTE_SETTING>();
    /// <summary>
    /// Per-stat multipliers looked up by faction and route. Each ratio defaults to -1 when its
    /// column is missing.
    /// </summary>
    public struct ROUTE_SETTING
    {
        public float fStrength2DamagePhysics;		//毅力 -> 物理攻击力
        public float fDexterity2AttackRate;			//体力 -> 命中
        public float fDexterity2Defence;			//体力 -> 防御
        public float fDexterity2DamagePhysics;		//体力 -> 物理攻击力
        public float fDexterity2AllResist;			//体力 -> 全抗性
        public float fVitality2Life;				//灵力 -> 生命
        public float fEnergy2Mana;					//精力 -> 气魔
        public float fEnergy2DamageMagic;			//精力 -> 魔法攻击
        public float fEnergy2AttackRate;			//精力 -> 命中
        public float fEnergy2DeadlyStrike;			//精力 -> 会心
        /// <summary>
        /// Four potential weights, in the order strength, dexterity, vitality, energy, each
        /// defaulting to 0.
        /// </summary>
        public float[] talentRatio;
    }

    // 五行相生相克表
    private static SERIES_TYPE[] g_nAccrueSeries = new SERIES_TYPE[(int)SERIES_TYPE.series_num];
    private static SERIES_TYPE[] g_nConquerSeries = new SERIES_TYPE[(int)SERIES_TYPE.series_num];
    private static SERIES_TYPE[] g_nAccruedSeries = new SERIES_TYPE[(int)SERIES_TYPE.series_num];
    private static SERIES_TYPE[] g_nConqueredSeries = new SERIES_TYPE[(int)SERIES_TYPE.series_num];

    /// <summary>
    /// Each table is indexed by the source element's integer value, so the row order here must
    /// match the SERIES_TYPE enum. Until StartLoad calls this, every entry holds the enum's default
    /// value, and g_IsAccrue and g_IsConquer compare against that default.
    /// </summary>
    private static void g_InitSeries()
    {
        // Row 0 maps every relation to series_none, so a none source never generates or conquers a
        // real element.
        g_nAccrueSeries[0] = SERIES_TYPE.series_none;
        g_nConquerSeries[0] = SERIES_TYPE.series_none;
        g_nAccruedSeries[0] = SERIES_TYPE.series_none;
        g_nConqueredSeries[0] = SERIES_TYPE.series_none;

        // Each row lists what the element generates, what it conquers, what generates it and what
        // conquers it. The conquest entries form a single five-step cycle, so for any two real
        // elements at most one conquers the other.
        g_nAccrueSeries[1] = SERIES_TYPE.series_water;   // 金生水
        g_nConquerSeries[1] = SERIES_TYPE.series_wood;   // 金克木
        g_nAccruedSeries[1] = SERIES_TYPE.series_earth;  //土生金
        g_nConqueredSeries[1] = SERIES_TYPE.series_fire;   //火克金

        g_nAccrueSeries[2] = SERIES_TYPE.series_fire;    // 木生火
        g_nConquerSeries[2] = SERIES_TYPE.series_earth;  // 木克土
        g_nAccruedSeries[2] = SERIES_TYPE.series_water;  //水生木
        g_nConqueredSeries[2] = SERIES_TYPE.series_metal;  //金克木

        g_nAccrueSeries[3] = SERIES_TYPE.series_wood;    // 水生木
        g_nConquerSeries[3] = SERIES_TYPE.series_fire;   // 水克火
        g_nAccruedSeries[3] = SERIES_TYPE.series_metal;  //金生水
        g_nConqueredSeries[3] = SERIES_TYPE.series_earth;  //土克水

        g_nAccrueSeries[4] = SERIES_TYPE.series_earth;   // 火生土
        g_nConquerSeries[4] = SERIES_TYPE.series_metal;  // 火克金
        g_nAccruedSeries[4] = SERIES_TYPE.series_wood;  //木生火
        g_nConqueredSeries[4] = SERIES_TYPE.series_water;  //水克火

        g_nAccrueSeries[5] = SERIES_TYPE.series_metal;   // 土生金
        g_nConquerSeries[5] = SERIES_TYPE.series_water;  // 土克水
        g_nAccruedSeries[5] = SERIES_TYPE.series_fire;  //火生土
        g_nConqueredSeries[5] = SERIES_TYPE.series_wood;  //木克土
    }

    /// <summary>
    /// The dictionary maps asset names to TextAssets. A missing key is skipped silently, so a
    /// faction with no attrib_level_ asset has no level list and its getters return 0. Calling this
    /// again leaves tables already loaded unchanged, since each loader logs an error and returns.
    /// </summary>
    public static void StartLoad(Dictionary<string,TextAsset> dataDic)
    {
        // 玩家等级设置
        string LevelKey = "";
        TextAsset tex = null;
        // Faction ids 0 through 11 are tried, and the loop index is passed on as the faction id.
        for (int i = 0; i < 12; i++)
        {
            LevelKey = string.Format("attrib_level_{0}", i);
            tex = null;
            if (dataDic.TryGetValue(LevelKey, out tex))
            {
                LoadAttribLevelSetting(i, tex.bytes);
            }
        }

        // 流派设置
        tex = null;
        if (dataDic.TryGetValue("attrib_route", out tex))
        {
            LoadRouteSetting(tex.bytes);
        }
        if (dataDic.TryGetValue("ride", out tex))
        {
            LoadRideSetting(tex.bytes);
        }

        // The element tables are filled last. g_IsConquer and GetLevelResist depend on them.
        g_InitSeries();
    }
	
	
    /// <summary>
    /// Builds the cumulative level list for one faction. From row index 2 onward, each row carries
    /// one level, starting at level 1 and rising by one per row.
    /// </summary>
    public static void LoadAttribLevelSetting(int factionId,byte[] tabData)
    {
        // Creates the empty list on first use so that the duplicate check below works per faction.
        if (!mDicLevelSetting.ContainsKey(factionId))
            mDicLevelSetting[factionId] = new List<LevelData>();
        List<LevelData> mLevelSetting = mDicLevelSetting[factionId];
        // A non-empty list means this faction is already loaded, so a second load is refused
        // rather than appended.
        if (mLevelSetting.Count > 0)
        {
            Debug.LogError("Reduplicated loading!!!");
            return;
        }
        // Reset before reading so that a table rejected below leaves the shared maximum at 1.
        mMaxPlayerLevel = 1;

        TabFileEx tabFile = new TabFileEx(tabData);
        int rowCount = tabFile.GetHeight();
        LevelData data;
        data = new LevelData();
        data.fResist = new float[6];
        // Level 0 is an all-zero entry with its own resist array, so level 1 adds to it like any
        // other level and the list index equals the level.
        mLevelSetting.Add(data);

        // The loop stops before GetHeight(), so the last row index read is GetHeight()-1.
        for (int i = 2; i < rowCount; ++i)
        {
            // 第0级新建了
            LevelData preData = mLevelSetting[mLevelSetting.Count - 1];
            // LEVEL must equal the next list index. A gap, a repeat or a missing column (default
            // -1) clears the whole list, so the faction has no levels and every getter for it hits
            // CheckValid's range error.
            int playerLevel = tabFile.GetInteger(i, "LEVEL", -1);
            if (playerLevel != mLevelSetting.Count)
            {
                Debug.LogError(string.Format("LoadAttribLevelSetting] LEVEL ({0}) not found!!!", mLevelSetting.Count));
                mLevelSetting.Clear();
                return;
            }

            // long.Parse throws FormatException on non-numeric text. That aborts the load and
            // leaves the levels already added in the list.
            string levelString = tabFile.GetString(i, "EXP_UPGRADE", "0");
            data.nExp = long.Parse(levelString);
            // Each stat is this row's value plus the previous level's total, so the list stores
            // running sums. Example: STRENGTH 5 at level 1 and 3 at level 2 give dwStrength 5 and
            // 8. A missing column adds -1 per level.
            data.dwPotential = tabFile.GetInteger(i, "POTENTIAL", -1);
            data.dwPotential += preData.dwPotential;
            data.dwStrength = tabFile.GetInteger(i, "STRENGTH", -1);
            data.dwStrength += preData.dwStrength;
            data.dwDexterity = tabFile.GetInteger(i, "DEXTERITY", -1);
            data.dwDexterity += preData.dwDexterity;
            data.dwVitality = tabFile.GetInteger(i, "VITALITY", -1);
            data.dwVitality += preData.dwVitality;
            data.dwEnergy = tabFile.GetInteger(i, "ENERGY", -1);
            data.dwEnergy += preData.dwEnergy;
            // Only this column defaults to 0, so a table without it keeps the total at 0 instead
            // of counting down.
            data.dwFightSkillPoint = tabFile.GetInteger(i, "FIGHT_SKILL_POINT", 0);
            data.dwFightSkillPoint += preData.dwFightSkillPoint;
            data.nLife = tabFile.GetInteger(i, "LIFE", -1);
            data.nLife += preData.nLife;
            data.nMana = tabFile.GetInteger(i, "MANA", -1);
            data.nMana += preData.nMana;
            data.nStamina = tabFile.GetInteger(i, "STAMINA", -1);
            data.nStamina += preData.nStamina;
            data.dwMakePoint = tabFile.GetInteger(i, "MAKE", -1);
            data.dwMakePoint += preData.dwMakePoint;
            data.nSpeedRun = tabFile.GetInteger(i, "SPEED_RUN", -1);
            data.nSpeedRun += preData.nSpeedRun;
            data.nMoveSpeedAddP = tabFile.GetInteger(i, "MOVESPEED_ADDP", -1);
            data.nMoveSpeedAddP += preData.nMoveSpeedAddP;
            // Not summed with preData, so each level keeps its own base award.
            data.nBaseExp = tabFile.GetInteger(i, "BASE_AWARD_EXP", -1);
            data.nDefence = tabFile.GetInteger(i, "DEFENCE", -1);
            data.nDefence += preData.nDefence;
            data.nAttackRate = tabFile.GetInteger(i, "ATTACK_RATE", -1);
            data.nAttackRate += preData.nAttackRate;
            data.nDamagePhysics = tabFile.GetInteger(i, "DAMAGE_PHYSICS", -1);
            data.nDamagePhysics += preData.nDamagePhysics;
            data.nDamageMagic = tabFile.GetInteger(i, "DAMAGE_MAGIC", -1);
            data.nDamageMagic += preData.nDamageMagic;
            data.nAttackSpeed = tabFile.GetInteger(i, "ATTACK_SPEED", -1);
            data.nAttackSpeed += preData.nAttackSpeed;

            // A new array per row is required. data is a struct copied into the list, but the
            // array is a reference, so reusing one array would make every stored level share and
            // overwrite the same resist values.
            data.fResist = new float[6];

            // The element resists accumulate the same way as the integer stats.
            data.fResist[(int)SERIES_TYPE.series_metal] = tabFile.GetFloat(i, "RESIST_METAL", -1);
            data.fResist[(int)SERIES_TYPE.series_metal] += preData.fResist[(int)SERIES_TYPE.series_metal];

            data.fResist[(int)SERIES_TYPE.series_wood] = tabFile.GetFloat(i, "RESIST_WOOD", -1);
            data.fResist[(int)SERIES_TYPE.series_wood] += preData.fResist[(int)SERIES_TYPE.series_wood];

            data.fResist[(int)SERIES_TYPE.series_water] = tabFile.GetFloat(i, "RESIST_WATER", -1);
            data.fResist[(int)SERIES_TYPE.series_water] += preData.fResist[(int)SERIES_TYPE.series_water];

            data.fResist[(int)SERIES_TYPE.series_fire] = tabFile.GetFloat(i, "RESIST_FIRE", -1);
            data.fResist[(int)SERIES_TYPE.series_fire] += preData.fResist[(int)SERIES_TYPE.series_fire];

            data.fResist[(int)SERIES_TYPE.series_earth] = tabFile.GetFloat(i, "RESIST_EARTH", -1);
            data.fResist[(int)SERIES_TYPE.series_earth] += preData.fResist[(int)SERIES_TYPE.series_earth];

            // The conquest bonuses also accumulate; GetLevelResist adds them on top of the element
            // resist.
            data.fResistConquer = tabFile.GetFloat(i, "RESIST_CONQUER", -1);
            data.fResistConquer += preData.fResistConquer;

            data.fResistBeConquer = tabFile.GetFloat(i, "RESIST_BE_CONQUER", -1);
            data.fResistBeConquer += preData.fResistBeConquer;

            mLevelSetting.Add(data);
        }

        // The highest valid level index for this faction, written into the field that all factions
        // share.
        mMaxPlayerLevel = mLevelSetting.Count - 1;
    }
	
	/// <summary>
	/// Reads one RIDE_SETTING per row, keyed by ResName. A non-empty store means it has already
	/// run, so nothing is read.
	/// </summary>
	public static void LoadRideSetting(byte[] tabData)
	{
		if(mDicRideSetting.Count > 0)
		{
			Debug.LogError("LoadRideSetting Reduplicated loading!!!");
			return;
		}
		
		TabFileEx tabFile 	= new TabFileEx(tabData);
        int rowCount        = tabFile.GetHeight();
        // Reads from row index 2 up to and including GetHeight().
        for (int curRow = 2; curRow <= rowCount; curRow++)
        {
			// A missing ResName gives "". Dictionary.Add throws on a duplicate key, so two rows
			// with the same or empty name stop the load partway through.
			string 		ResName 		= tabFile.GetString(curRow, "ResName","");
			
			RIDE_SETTING setting = new RIDE_SETTING();
			setting.szActionName	= tabFile.GetString(curRow, "ActionName","") ;
			string     ScaleStr	   	= tabFile.GetString(curRow, "Scale","") ;
			if(!string.IsNullOrEmpty(ScaleStr))
			{
				// Utils.VectorParse is only reached with non-empty text.
				setting.scale		= Utils.VectorParse(ScaleStr);
			}
			else
			{
				// A unit scale leaves a mount with no Scale entry unscaled.
				setting.scale		= Vector3.one;
			}
			
			setting.aryHidePart		= new string[2];
			for(int i = 0;i<setting.aryHidePart.Length;i++)
			{
				setting.aryHidePart[i] = tabFile.GetString(curRow, "HidePart"+(i+1),"") ;
			}

			string TitleOffsetString  = tabFile.GetString(curRow, "TitleOffSet","") ;
			if(!string.IsNullOrEmpty(TitleOffsetString))
			{
				setting.vecTitleOffset	= Utils.VectorParse(TitleOffsetString);
			}
			else
			{
				setting.vecTitleOffset	= Vector3.zero;
			}

			// Slot 0 is allocated but the loop starts at 1, so it keeps Vector3.zero. Columns
			// TalkCameraOffset1 to TalkCameraOffset5 fill slots 1 to 5.
			setting.vecTalkCameraOffsets = new Vector3[6];
			for(int i = 1;i<6;i++)
			{
				string TalkCameraOffset  = tabFile.GetString(curRow, "TalkCameraOffset"+i,"") ;
				if(!string.IsNullOrEmpty(TalkCameraOffset))
				{
					setting.vecTalkCameraOffsets[i]	= Utils.VectorParse(TalkCameraOffset);
				}
				else
				{
					setting.vecTalkCameraOffsets[i]	= Vector3.zero;
				}
			}
			
			mDicRideSetting.Add(ResName,setting);
		}

	}
	
	/// <summary>
	/// Returns null for an unknown mount, unlike the vector getters, which fall back to default
	/// vectors.
	/// </summary>
	public static string GetRideActionName(string resName)
	{
		if(!mDicRideSetting.ContainsKey(resName))
		{
			return null;
		}
		
		return mDicRideSetting[resName].szActionName;
	}

	/// <summary>
	/// An unknown mount gets a zero title offset.
	/// </summary>
	public static Vector3 GetRideTitleOffset(string resName)
	{
		if(!mDicRideSetting.ContainsKey(resName))
		{
			return Vector3.zero;
		}
		
		return mDicRideSetting[resName].vecTitleOffset;
	}
	
	/// <summary>
	/// An unknown mount returns Vector3.zero before any indexing. For a known mount, (int)job
	/// indexes the six-slot array directly, so the Job value must be 0 to 5 or an
	/// IndexOutOfRangeException is thrown.
	/// </summary>
	public static Vector3 GetRideTalkCameraOffset(string resName,Job job)
	{
		if(!mDicRideSetting.ContainsKey(resName))
		{
			return Vector3.zero;
		}
		
		return mDicRideSetting[resName].vecTalkCameraOffsets[(int)job];
	}

	/// <summary>
	/// An unknown mount gets unit scale, matching the load default.
	/// </summary>
	public static Vector3 GetRideScale(string resName)
	{
		if(!mDicRideSetting.ContainsKey(resName))
		{
			return Vector3.one;
		}
		
		return mDicRideSetting[resName].scale;
	}
	
    /// <summary>
    /// Fills mRouteSetting once, one entry per row, from row index 2 up to GetHeight()-1.
    /// </summary>
    public static void LoadRouteSetting(byte[] tabData)
    {
        if (mRouteSetting.Count > 0)
        {
            Debug.LogError("LoadRouteSetting Reduplicated loading!!!");
            return;
        }

        TabFileEx tabFile = new TabFileEx(tabData);
        int rowCount = tabFile.GetHeight();
        // A single struct is reused across rows. Its value fields are overwritten on each row and
        // the struct is copied when stored.
        ROUTE_SETTING routeSetting = new ROUTE_SETTING();

        for (int curRow = 2; curRow < rowCount; curRow++)
        {
            // Both ids are truncated to a byte, so a missing column (-1) becomes 255 and values
            // above 255 wrap.
            byte faction = (byte)(tabFile.GetInteger(curRow, "FACTION", -1));
            byte route = (byte)(tabFile.GetInteger(curRow, "ROUTE", -1));
            // The key packs faction into the low byte and route into the next byte: faction 3 and
            // route 2 give 3 + 512 = 515. Every route getter rebuilds the key the same way.
            int key = faction + (route << 8);

            routeSetting.fStrength2DamagePhysics = tabFile.GetFloat(curRow, "STRENGTH_2_DAMAGE_PHYSICS", -1f);
            routeSetting.fDexterity2AttackRate = tabFile.GetFloat(curRow, "DEXTERITY_2_ATTACK_RATE", -1f);
            routeSetting.fDexterity2Defence = tabFile.GetFloat(curRow, "DEXTERITY_2_DEFENCE", -1f);
            routeSetting.fDexterity2DamagePhysics = tabFile.GetFloat(curRow, "DEXTERITY_2_DAMAGE_PHYSICS", -1f);
            routeSetting.fDexterity2AllResist = tabFile.GetFloat(curRow, "DEXTERITY_2_ALLRESIST", -1f);
            routeSetting.fVitality2Life = tabFile.GetFloat(curRow, "VITALITY_2_LIFE", -1f);
            routeSetting.fEnergy2Mana = tabFile.GetFloat(curRow, "ENERGY_2_MANA", -1f);
            routeSetting.fEnergy2DamageMagic = tabFile.GetFloat(curRow, "ENERGY_2_DAMAGE_MAGIC", -1f);
            routeSetting.fEnergy2AttackRate = tabFile.GetFloat(curRow, "ENERGY_2_ATTACK_RATE", -1f);
            routeSetting.fEnergy2DeadlyStrike = tabFile.GetFloat(curRow, "ENERGY_2_DEADLYSTRIKE", -1f);
            // A fresh array per row keeps stored entries from sharing one talentRatio array
            // through the struct copy.
            routeSetting.talentRatio = new float[4];
            routeSetting.talentRatio[0] = tabFile.GetFloat(curRow, "POTENTIAL_STRENGTH", 0);
            routeSetting.talentRatio[1] = tabFile.GetFloat(curRow, "POTENTIAL_DEXTERITY", 0);
            routeSetting.talentRatio[2] = tabFile.GetFloat(curRow, "POTENTIAL_VITALITY", 0);
            routeSetting.talentRatio[3] = tabFile.GetFloat(curRow, "POTENTIAL_ENERGY", 0);
            // Indexer assignment, so a later row with the same faction and route replaces the
            // earlier one.
            mRouteSetting[key] = routeSetting;
        }
    }
	/// <summary>
	/// Shared guard for the level getters. An unknown faction fails silently and an out-of-range
	/// level logs an error; in both cases the caller returns 0.
	/// </summary>
	private static bool CheckValid(int playerLevel,int factionId)
    {
		if(!mDicLevelSetting.ContainsKey(factionId))
		{
			return false;
		}
        if (playerLevel < 0 || playerLevel >= mDicLevelSetting[factionId].Count)
        {
            Debug.LogError("playerLevel < 0 || playerLevel >= mLevelSetting.Count");
            return false;
        }
        return true;
    }

    /// 返回等级升级所需的经验数值
    public static long GetLevelExp(int playerLevel, int factionId)
    {
        // Every level getter follows this pattern: validate, then read the cumulative entry at
        // index playerLevel.
        if (!CheckValid(playerLevel, factionId))
            return 0;
			// The raw EXP_UPGRADE value for this level.
			return mDicLevelSetting[factionId][playerLevel].nExp;
    }

    /// 返回升级获得潜能数
    public static int GetLevelPotential(int playerLevel, int factionId)
    {
		if (!CheckValid(playerLevel, factionId))
            return 0;
			return mDicLevelSetting[factionId][playerLevel].dwPotential;
    }

    //返回毅力
    public static int GetLevelStrength(int playerLevel, int factionId)
    {
        if (!CheckValid(playerLevel, factionId))
            return 0;
        // Cumulative strength up to this level, counting level 0 as zero.
        return mDicLevelSetting[factionId][playerLevel].dwStrength;
    }

    //返回体力
    public static int GetLevelDexterity(int playerLevel, int factionId)
    {
        if (!CheckValid(playerLevel, factionId))
            return 0;
        return mDicLevelSetting[factionId][playerLevel].dwDexterity;
    }

    //返回灵力
    public static int GetLevelVitality(int playerLevel, int factionId)
    {
        if (!CheckValid(playerLevel, factionId))
            return 0;
        return mDicLevelSetting[factionId][playerLevel].dwVitality;
    }

    //返回精力
    public static int GetLevelEnergy(int playerLevel, int factionId)
    {
        if (!CheckValid(playerLevel, factionId))
            return 0;
        return mDicLevelSetting[factionId][playerLevel].dwEnergy;
    }
    /// 返回额外获得战斗技能点数
    public static int GetLevelFightSkillPoint(int playerLevel, int factionId)
    {
		if (!CheckValid(playerLevel, factionId))
            return 0;
			return mDicLevelSetting[factionId][playerLevel].dwFightSkillPoint;
    }

    /// 返回指定等级最大生命
    public static int GetLevelLife(int playerLevel, int factionId)
    {
		if (!CheckValid(playerLevel, factionId))
            return 0;
			// The sum of the LIFE column from level 1 to playerLevel.
			return mDicLevelSetting[factionId][playerLevel].nLife;
    }

    /// 返回指定等级最大魔法含量
    public static int GetLevelMana(int playerLevel, int factionId)
    {
		if (!CheckValid(playerLevel, factionId))
            return 0;
			return mDicLevelSetting[factionId][playerLevel].nMana;
    }

    /// 返回指定等级最大体力
    public static int GetLevelStamina(int playerLevel, int factionId)
    {
		if (!CheckValid(playerLevel, factionId))
            return 0;
			return mDicLevelSetting[factionId][playerLevel].nStamina;
    }
	 /// 返回指定等级最大跑速
    public static int GetLevelRunSpeed(int playerLevel, int factionId)
    {
		if (!CheckValid(playerLevel, factionId))
            return 0;
			return mDicLevelSetting[factionId][playerLevel].nSpeedRun;
    }
	    /// 返回升级获得打造点数
    public static int GetLevelMakePoint(int playerLevel, int factionId)
    {
		if (!CheckValid(playerLevel, factionId))
            return 0;
			return mDicLevelSetting[factionId][playerLevel].dwMakePoint;
    }


    // 返回指定等级的加速百分比
    public static int GetLevelMoveSpeedAddP(int playerLevel, int factionId)
    {
		if (!CheckValid(playerLevel, factionId))
            return 0;
			return mDicLevelSetting[factionId][playerLevel].nMoveSpeedAddP;
    }

    // 返回人物死亡提供的基础经验
    public static int GetLevelBaseExp(int playerLevel, int factionId)
    {
		if (!CheckValid(playerLevel, factionId))
            return 0;
			// A per-level value, not a sum, because the loader does not accumulate BASE_AWARD_EXP.
			return mDicLevelSetting[factionId][playerLevel].nBaseExp;
    }


    /// <summary>
    /// The shared maximum: either set by whichever faction table loaded last or by
    /// SetMaxPlayerLevel.
    /// </summary>
    public static int GetMaxPlayerLevel()
    {
        return mMaxPlayerLevel;
    }

    /// <summary>
    /// Rejects zero and negative values. The new value is not checked against any faction's list,
    /// so a level above a list's length makes that faction's getters return 0.
    /// </summary>
    public static bool SetMaxPlayerLevel(int maxLevel)
    {
        if (maxLevel <= 0)
            return false;

        mMaxPlayerLevel = maxLevel;
        return true;
    }

    // 返回指定等级提供的战斗技能点数
    public static int GetFightSkillPoint(int lv, int factionId)
    {
		// Reads the same cumulative dwFightSkillPoint as GetLevelFightSkillPoint.
		if (!CheckValid(lv, factionId))
            return 0;
			return mDicLevelSetting[factionId][lv].dwFightSkillPoint;
    }

    //返回指定等级攻击速度
    public static int GetLevelAttackSpeed(int lv, int factionId)
    {
		if (!CheckValid(lv, factionId))
            return 0;
			return mDicLevelSetting[factionId][lv].nAttackSpeed;
    }

    //返回指定等级物理攻击
    public static int GetLevelDamagePhysics(int lv, int factionId)
    {
		if (!CheckValid(lv, factionId))
            return 0;
			return mDicLevelSetting[factionId][lv].nDamagePhysics;
    }

    //返回指定等级魔法攻击
    public static int GetLevelDamageMagic(int lv, int factionId)
    {
		if (!CheckValid(lv, factionId))
            return 0;
			return mDicLevelSetting[factionId][lv].nDamageMagic;
    }

    //防御力
    public static int GetLevelDefence(int lv, int factionId)
    {
		if (!CheckValid(lv, factionId))
            return 0;
			return mDicLevelSetting[factionId][lv].nDefence;
    }

    // 返回指定等级对应命中等级
    public static int GetLevelAttackRate(int lv, int factionId)
    {
		if (!CheckValid(lv, factionId))
            return 0;
			return mDicLevelSetting[factionId][lv].nAttackRate;
    }
    // 内部属克检查
    private static bool g_InternalIsAccrueConquer(SERIES_TYPE[] pAccrueConquerTable, SERIES_TYPE nSrcSeries, SERIES_TYPE nDesSeries)
    {
        // Out-of-range values return false instead of indexing past the table.
        if (nSrcSeries < 0 || nSrcSeries >= SERIES_TYPE.series_num)
            return false;
        // True when the table entry for the source equals the target. With row 1 (metal) of the
        // conquer table holding wood, g_IsConquer(metal, wood) is true.
        return nDesSeries == pAccrueConquerTable[(int)nSrcSeries];
    }

    /// <summary>
    /// Whether the source element generates the target, according to g_nAccrueSeries.
    /// </summary>
    public static bool g_IsAccrue(SERIES_TYPE nSrcSeries, SERIES_TYPE nDesSeries)
    {
        return g_InternalIsAccrueConquer(g_nAccrueSeries, nSrcSeries, nDesSeries);
    }

    /// <summary>
    /// Whether the source element conquers the target, according to g_nConquerSeries.
    /// </summary>
    public static bool g_IsConquer(SERIES_TYPE nSrcSeries, SERIES_TYPE nDesSeries)
    {
        return g_InternalIsAccrueConquer(g_nConquerSeries, nSrcSeries, nDesSeries);
    }

    // 返回的是属性经验值 0~...
    public static int GetLevelResist(SERIES_TYPE eResistSeries, int nPlayerLevel,int factionId, SERIES_TYPE ePlayerSeries)
    {
		// Unlike CheckValid, this check and the range check below fail without logging.
		if(!mDicLevelSetting.ContainsKey(factionId))
		{
			return 0;
		}
		
		List<LevelData> mLevelSetting = mDicLevelSetting[factionId];
		
        // Both series must also lie within the enum range before they index the resist array or
        // the tables.
        if (nPlayerLevel < 0 || nPlayerLevel >= mLevelSetting.Count
            || eResistSeries < 0 || eResistSeries >= SERIES_TYPE.series_num
            || ePlayerSeries < 0 || ePlayerSeries >= SERIES_TYPE.series_num)
        {
            return 0;
        }
        // The base resist for the element at this level, adjusted below by the conquest bonuses.
        float nResist = mLevelSetting[nPlayerLevel].fResist[(int)eResistSeries];
        if (g_IsConquer(ePlayerSeries, eResistSeries))
        {
            // 我属性克别人 奖励
            nResist += mLevelSetting[nPlayerLevel].fResistConquer;
        }
        if (g_IsConquer(eResistSeries, ePlayerSeries))
        {
            // 别人属性克我 惩罚
            nResist += mLevelSetting[nPlayerLevel].fResistBeConquer;
        }
		
		// The cast truncates toward zero: a base of 10.7 plus a conquer bonus of 5.0 gives 15.7,
		// returned as 15.
		return (int)nResist;
    }

    // 毅力对物理攻击的效果
    public static float GetStrength2DamagePhysics(byte byFactionId, byte byRouteId, int nStrength)
    {
        // Each route getter rebuilds the LoadRouteSetting key and scales the stat by its ratio: a
        // ratio of 1.5 and strength 20 give 30. An unknown faction and route returns 0.
        int key = byFactionId + (byRouteId << 8);
        if (mRouteSetting.ContainsKey(key))
        {
            return mRouteSetting[key].fStrength2DamagePhysics * nStrength;
        }
        else
        {
            return 0;
        }
    }

    // 体力对命中的效果
    public static float GetDexterity2AttackRate(byte byFactionId, byte byRouteId, int nDexterity)
    {
        int key = byFactionId + (byRouteId << 8);
        if (mRouteSetting.ContainsKey(key))
        {
            return mRouteSetting[key].fDexterity2AttackRate * nDexterity;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Same pattern as above. A ratio left at its -1 default turns the result negative.
    /// </summary>
    public static float GetDexterity2Defence(byte byFactionId, byte byRouteId, int nDexterity)
    {
        int key = byFactionId + (byRouteId << 8);
        if (mRouteSetting.ContainsKey(key))
        {
            return mRouteSetting[key].fDexterity2Defence * nDexterity;
        }
        else
        {
            return 0;
        }
    }

    public static float GetDexterity2DamagePhysics(byte byFactionId, byte byRouteId, int nDexterity)
    {
        int key = byFactionId + (byRouteId << 8);
        if (mRouteSetting.ContainsKey(key))
        {
            return mRouteSetting[key].fDexterity2DamagePhysics * nDexterity;
        }
        else
        {
            return 0;
        }
    }

    public static float GetDexterity2AllResist(byte byFactionId, byte byRouteId, int nDexterity)
    {
        int key = byFactionId + (byRouteId << 8);
        if (mRouteSetting.ContainsKey(key))
        {
            return mRouteSetting[key].fDexterity2AllResist * nDexterity;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Scales vitality by this route's life ratio.
    /// </summary>
    public static float GetVitality2Life(byte byFactionId, byte byRouteId, int nVitality)
    {
        int key = byFactionId + (byRouteId << 8);
        if (mRouteSetting.ContainsKey(key))
        {
            return mRouteSetting[key].fVitality2Life * nVitality;
        }
        else
        {
            return 0;
        }
    }

    public static float GetEnergy2Mana(byte byFactionId, byte byRouteId, int nEnergy)
    {
        int key = byFactionId + (byRouteId << 8);
        if (mRouteSetting.ContainsKey(key))
        {
            return mRouteSetting[key].fEnergy2Mana * nEnergy;
        }
        else
        {
            return 0;
        }
    }

    public static float GetEnergy2DamageMagic(byte byFactionId, byte byRouteId, int nEnergy)
    {
        int key = byFactionId + (byRouteId << 8);
        if (mRouteSetting.ContainsKey(key))
        {
            return mRouteSetting[key].fEnergy2DamageMagic * nEnergy;
        }
        else
        {
            return 0;
        }
    }

    public static float GetEnergy2AttackRate(byte byFactionId, byte byRouteId, int nEnergy)
    {
        int key = byFactionId + (byRouteId << 8);
        if (mRouteSetting.ContainsKey(key))
        {
            return mRouteSetting[key].fEnergy2AttackRate * nEnergy;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Scales energy by this route's deadly-strike ratio.
    /// </summary>
    public static float GetEnergy2DeadlyStrike(byte byFactionId, byte byRouteId, int nEnergy)
    {
        int key = byFactionId + (byRouteId << 8);
        if (mRouteSetting.ContainsKey(key))
        {
            return mRouteSetting[key].fEnergy2DeadlyStrike * nEnergy;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Index 0 to 3 selects the POTENTIAL_STRENGTH, POTENTIAL_DEXTERITY, POTENTIAL_VITALITY or
    /// POTENTIAL_ENERGY weight. Any other index, or an unknown key, returns 0.
    /// </summary>
    public static float GetTalentRatio(byte byFactionId, byte byRouteId, int index)
    {
        int key = byFactionId + (byRouteId << 8);

        // ContainsKey is evaluated first, so talentRatio is only read for a stored entry.
        if (mRouteSetting.ContainsKey(key) && mRouteSetting[key].talentRatio.Length > index && index > -1)
        {
            return mRouteSetting[key].talentRatio[index];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Maps an element to a damage type. Water gives damage_cold and earth gives damage_light,
    /// while series_none and any other value fall back to damage_physics.
    /// </summary>
    public static DAMAGE_TYPE GetDamageType(SERIES_TYPE eSeriesType)
    {
        DAMAGE_TYPE ret;
        switch (eSeriesType)
        {
            case SERIES_TYPE.series_metal:
                ret = DAMAGE_TYPE.damage_gold;
                break;
            case SERIES_TYPE.series_wood:
                ret = DAMAGE_TYPE.damage_wood;
                break;
            case SERIES_TYPE.series_fire:
                ret = DAMAGE_TYPE.damage_fire;
                break;
            case SERIES_TYPE.series_water:
                ret = DAMAGE_TYPE.damage_cold;
                break;
            case SERIES_TYPE.series_earth:
                ret = DAMAGE_TYPE.damage_light;
                break;
            default:
                ret = DAMAGE_TYPE.damage_physics;
                break;
        }

        return ret;
    }
    /// <summary>
    /// The reverse mapping is not an exact inverse: damage_physics gives metal and damage_poison
    /// gives wood, while damage_gold and any unlisted type keep series_none.
    /// </summary>
    public static SERIES_TYPE GetSeriesType(DAMAGE_TYPE eType)
    {
        SERIES_TYPE ret = SERIES_TYPE.series_none;
        switch (eType)
        {
            case DAMAGE_TYPE.damage_physics:
                ret = SERIES_TYPE.series_metal;
                break;
            case DAMAGE_TYPE.damage_poison:
                ret = SERIES_TYPE.series_wood;
                break;
            case DAMAGE_TYPE.damage_cold:
                ret = SERIES_TYPE.series_water;
                break;
            case DAMAGE_TYPE.damage_fire:
                ret = SERIES_TYPE.series_fire;
                break;
            case DAMAGE_TYPE.damage_light:
                ret = SERIES_TYPE.series_earth;
                break;
        }

        return ret;
    }
}
