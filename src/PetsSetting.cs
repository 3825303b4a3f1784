/*
 * Loads a set of tab-separated pet configuration tables into static collections and answers
 * lookups against them. StartLoad is the entry point: it walks a fixed list of table names, takes
 * each TextAsset from the supplied map and hands it to a private loader. Each loader parses rows
 * through TabFileEx and fills one static dictionary, list or single instance. The public getters
 * read those collections by key lookup or linear scan, and return null, -1, 1 or an empty string
 * when nothing matches, so they give results only after StartLoad has run. A few getters combine
 * tables: GetTotalMagic merges a template's base attributes with the Petgivemaster row for its
 * name group and level, and GetAllMagic gathers magic names from the aptitude and potency tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Every method and collection here is static, so all callers share one copy of the loaded tables.
/// </summary>
public class PetsSetting
{
    /// <summary>
    /// Size of each name group's block of task ids in GetTaskId; this is a mutable public static,
    /// so changing it shifts every id GetTaskId returns.
    /// </summary>
    public static int PetFlag_SlotCount = 6;//符印栏格数,客户端暂定6
    public static int PetFlag_TaskGroupId = 4453;//任务组号暂定
    #region 获取时装信息

    /// <summary>
    /// Scans the Petgivemaster rows in file order and returns the first whose name group and level
    /// both match. Returns null when none does, which includes every call made before
    /// LoadPetGiveMaster has run.
    /// </summary>
    public static GiveMasterInfo GetMasterInfo(int nNameGroup, int nLevel)
    {
        for (int i = 0; i < listGiveMater.Count; i++)
        {
            if (listGiveMater[i].nNameGroup == nNameGroup && listGiveMater[i].nLevel == nLevel)
            {
                return listGiveMater[i];
            }
        }

        return null;
    }

    #endregion

    #region 属性

    /// <summary>
    /// Builds the attribute list for a pet template at a given level: first the template's own
    /// Magic columns, then the Petgivemaster row for the template's name group and that level. The
    /// template id must exist in FightPetSetting, because pet is dereferenced at once.
    /// </summary>
    public static List<MagicAttrib> GetTotalMagic(int petTempleId, int level)
    {
        PetsData pet = GetDicPetBaseDataById((uint)petTempleId);
        List<MagicAttrib> magicList = new List<MagicAttrib>();

        //基础
        for (int i = 0; i < pet.basicMasterInfo.mMagicList.Length; i++)
        {
            MagicAttrib mgObj = pet.basicMasterInfo.mMagicList[i];
            // Each base entry is rebuilt from its type and three values, so the sums below are
            // written into newly constructed entries.
            MagicAttrib newObj = new MagicAttrib(mgObj.attribType, mgObj.value[0], mgObj.value[1], mgObj.value[2]);
            magicList.Add(newObj);
        }

        //增加
        GiveMasterInfo curInfo = GetMasterInfo(pet.nNameGroup, level);
        // A level with no Petgivemaster row leaves the base attributes as they are; this is not
        // treated as an error.
        if (curInfo != null)
        {
            for (int i = 0; i < curInfo.mMagicList.Length; i++)
            {
                bool merged = false;
                for (int j = 0; j < magicList.Count; j++)
                {
                    // Attributes whose type is already in the list are summed field by field. For
                    // example, base lifemax values (100,0,0) plus a level row of (20,0,0) give
                    // (120,0,0). The break means only the first entry of that type is updated.
                    if (magicList[j].attribType == curInfo.mMagicList[i].attribType)
                    {
                        magicList[j].value[0] += curInfo.mMagicList[i].value[0];
                        magicList[j].value[1] += curInfo.mMagicList[i].value[1];
                        magicList[j].value[2] += curInfo.mMagicList[i].value[2];
                        merged = true;
                        break;
                    }
                }

                if (merged == false)
                {
                    // A type the base list lacks is appended exactly as the Petgivemaster row
                    // holds it, after all base entries.
                    magicList.Add(curInfo.mMagicList[i]);
                }
            }
        }

        return magicList;
    }

    /// <summary>
    /// One PetItemCount row, keyed by CountGroup in _dicPetItemCount.
    /// </summary>
    public class PetItemCount
    {
        public int CountGroup;
        public int maxCount;
        public int cleanType;
    }

    /// <summary>
    /// One PetItemCountInfo row; many rows may share a CountGroup or an item type, so they are kept
    /// in a list in file order.
    /// </summary>
    public class PetItemInfo
    {
        public int CountGroup;
        public ItemIndex mItemIndex;
        public int nItemType;
        public int nRaceNeed;
        public int nValue;
        public int nLevelNeed;
    }

    /// <summary>
    /// Builds a fresh array on every read, with one display name for each attType position. Each
    /// name is fetched from StringsMgr with the key PetsSetting_Magic_ followed by the index;
    /// position 2, for example, uses PetsSetting_Magic_2. Keys come from the position and not from
    /// the type string, so repeated type strings still get separate names.
    /// </summary>
    public static string[] attName
    {
        get
        {
            string[] names = new string[attType.Length];
            for (int i = 0; i < names.Length; ++i)
            {
                names[i] = StringsMgr.GetString(string.Format("PetsSetting_Magic_{0}", i));
            }
            return names;
        }
    }

    /// <summary>
    /// attName picks its string key by position in this array, so reordering or inserting entries
    /// changes which name each type shows.
    /// </summary>
    public static string[] attType = new string[]
    {
        "addseriesdamage_v",//增加伤害值
		"lifemax_v",//增加生命值
		"attackratingenhance_v",//增加命中率
		"adddefense_v",//增加伤害抵御值
		"deadlystrikeenhance_r",//增加暴击率
		"defencedeadlystrike",//韧性
		"damage_all_resist",//所有伤害抵挡
		"damage_all_resist",
		"damage_all_resist",
		"damage_all_resist",
		"damage_all_resist"
    };

    /// <summary>
    /// A max/min pair. The two-argument constructor takes the maximum first, and the loaders pass
    /// the upper column value first to match.
    /// </summary>
    public class Limit
    {
        public int maxLimit;
        public int minLimit;

        public Limit()
        {
            minLimit = 0;
            maxLimit = 0;
        }

        public Limit(int max, int min)
        {
            maxLimit = max;
            minLimit = min;
        }
    }


    public class PotentialAttribute
    {
        public int nId;
        public string attributeName;
        public int nValue;
    }

    #endregion

    #region 潜能数值

    /// <summary>
    /// Four potency values for one level, keyed by that level in _dicPetBasePotency.
    /// </summary>
    public class PetBasePotency
    {
        public int level;
        public int[] potencyList = new int[4];
    }

    private static Dictionary<int, PetBasePotency> _dicPetBasePotency = new Dictionary<int, PetBasePotency>();

    /// <summary>
    /// Returns the row for exactly this level, or null; there is no fallback to a nearby level.
    /// </summary>
    public static PetBasePotency GetPetBasePotencyByLv(int lv)
    {
        if (_dicPetBasePotency.ContainsKey(lv))
        {
            return _dicPetBasePotency[lv];
        }

        return null;
    }

    #endregion

    #region 时装物品数量

    private static Dictionary<int, PetItemCount> _dicPetItemCount = new Dictionary<int, PetItemCount>();

    private static List<PetItemInfo> lisPetItemCountInfo = new List<PetItemInfo>();

    /// <summary>
    /// Returns a new list of every PetItemCountInfo row with this item type, in file order. The
    /// list is empty when nothing matches or nothing is loaded.
    /// </summary>
    public static List<PetItemInfo> GetPetItemInfoListByType(int itemType)
    {
        List<PetItemInfo> petItemList = new List<PetItemInfo>();

        for (int i = 0; i < lisPetItemCountInfo.Count; i++)
        {
            if (lisPetItemCountInfo[i].nItemType == itemType)
            {
                petItemList.Add(lisPetItemCountInfo[i]);
            }
        }

        return petItemList;
    }

    /// <summary>
    /// Uses the same type filter as the one-argument overload, and also keeps only rows whose
    /// RaceNeed equals raceId or is 0. A 0 in the table therefore makes an item match every race.
    /// </summary>
    public static List<PetItemInfo> GetPetItemInfoListByType(int itemType, int raceId)
    {
        List<PetItemInfo> petItemList = new List<PetItemInfo>();
        for (int i = 0; i < lisPetItemCountInfo.Count; i++)
        {
            if (lisPetItemCountInfo[i].nItemType == itemType)
            {
                if (lisPetItemCountInfo[i].nRaceNeed == raceId || lisPetItemCountInfo[i].nRaceNeed == 0)
                {
                    petItemList.Add(lisPetItemCountInfo[i]);
                }
            }
        }

        return petItemList;
    }

    /// <summary>
    /// Uses the level table only to test existence: returns curLevel + 1 when that level has a
    /// PetLevelInfo row, and -1 otherwise. With levels 1 to 50 listed, 49 gives 50 and 50 gives -1.
    /// </summary>
    public static int GetPetNextLevel(int curLevel)
    {
        if (_dicPetLevelInfo.ContainsKey(curLevel + 1))
        {
            return curLevel + 1;
        }

        return -1;
    }

    /// <summary>
    /// Returns null when the group has no PetItemCount row.
    /// </summary>
    public static PetItemCount GetPetItemCountByGroupId(int groupid)
    {
        if (_dicPetItemCount.ContainsKey(groupid))
        {
            return _dicPetItemCount[groupid];
        }

        return null;
    }
    #endregion

    #region 属性池

    /// <summary>
    /// Gathers magic names from both allotment tables. Every aptitude entry is appended in table
    /// order; each potency entry is then appended only if its name is not yet in the list. With
    /// aptitude names [a, b] and potency names [b, c], the result is [a, b, c].
    /// </summary>
    public static List<String> GetAllMagic()
    {
        List<String> magicList = new List<String>();

        List<AptitudeDefine> listAptitude = PetsSetting.GetAptitudeDefine();
        for (int i = 0; i < listAptitude.Count; i++)
        {
            for (int j = 0; j < listAptitude[i].mAptitudeMagicList.Count; j++)
            {
                MagicDefine tmpMagic = listAptitude[i].mAptitudeMagicList[j];
                magicList.Add(tmpMagic.strMagic);
            }
        }

        List<PotencyDefine> listPotenct = PetsSetting.GetPotencyDefine();
        for (int i = 0; i < listPotenct.Count; i++)
        {
            for (int j = 0; j < listPotenct[i].mPotencyMagicList.Count; j++)
            {
                MagicDefine magic = listPotenct[i].mPotencyMagicList[j];
                // Contains is a linear scan over the growing list, so this step costs roughly the
                // square of the entry count.
                if (!magicList.Contains(magic.strMagic))
                {
                    magicList.Add(magic.strMagic);
                }
            }
        }

        return magicList;
    }

    #endregion

    #region 宠物基础数据

    /// <summary>
    /// 宠物基础数据存放结构.
    /// </summary>
    public class PetsData : System.IComparable
    {
        /// <summary>
        /// Key in _dicPetBaseData, read from PetId; an empty cell gives -1.
        /// </summary>
        public int nId;
        public string petName;
        public string petDesc;

        /// <summary>
        /// Holds a single element, filled from the GrowUpperLimit and GrowLowerLimit columns.
        /// </summary>
        public Limit[] growUpperLimit = new Limit[1];
        /// <summary>
        /// Six entries; index j holds Aptitude(j+1)UL as its max and Aptitude(j+1)LL as its min.
        /// </summary>
        public Limit[] aptitudeLimit = new Limit[6];

        public int npcID;
        /// <summary>
        /// Sums the four PotencyAllot values; an allotment of 3,2,1,0 gives 6. Slots the table
        /// leaves out count as 0.
        /// </summary>
        public int GetTotleAllot()
        {
            int total = 0;
            for (int i = 0; i < PotencyAllot.Length; i++)
            {
                total += PotencyAllot[i];
            }

            return total;
        }

        /// <summary>
        /// Holds up to four integers from the comma-separated PotencyAllot column, in column order.
        /// </summary>
        public int[] PotencyAllot = new int[4];
        public int sophisticationCount;
        public ItemIndex sophisticationItem;
        public string iconName;
        public int raceId;
        public string color;
        public PropQuality qlt;

        public bool IsGodPet;
        public int nDevelopLevel;
        public int nDevelopChance;
        public int nDevelopTo;
        public int nNomalAttack;
        public int nRaceSkillID;
        public int nFightPower;
        public int nLifeTimeCost;
        public int nFightLevel;

        /// <summary>
        /// The loader replaces this default with a Limit built from the skill count columns.
        /// </summary>
        public Limit skillCountLimit = new Limit();
        public int skillGridOpenCount;
        public int nSkillGroup;
        public int nBookRank;

        //需要宠物修正表
        public int sophistiNeedLevel;

        //基础身份属性
        public GiveMasterInfo basicMasterInfo;

        public string getway;

        /// <summary>
        /// Key that GetTotalMagic passes to GetMasterInfo, together with a level, to find this
        /// template's Petgivemaster bonuses.
        /// </summary>
        public int nNameGroup;
        public int nNameGroupItemCount;

        /// <summary>
        /// Orders templates by nBookRank alone, ascending, and equal ranks compare as 0. List.Sort
        /// is not stable, so templates with the same rank may come out in any order. A non-PetsData
        /// argument makes the cast throw; that exception is rethrown as a new Exception carrying
        /// the caught exception's InnerException.
        /// </summary>
        public int CompareTo(object obj)
        {
            int ret = 0;

            try
            {
                PetsData rPetsTemplate = (PetsData)obj;

                if (nBookRank > rPetsTemplate.nBookRank)
                {
                    ret = 1;
                }
                else if (nBookRank < rPetsTemplate.nBookRank)
                {
                    ret = -1;
                }

                return ret;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("比較異常", ex.InnerException);
            }
        }

        /// <summary>
        /// Set from the Hide column, and true when that cell holds a value above 0.
        /// GetAllNotHidePets keeps only templates where it is true.
        /// </summary>
        public bool handBookShow;//手册是否显示
    }

    //保存所有PetTemplate表的实例对象, 用Dictionary存储
    private static Dictionary<System.Int32, PetsData> _dicPetBaseData = new Dictionary<int, PetsData>();

    /// <summary>
    /// Returns the live dictionary rather than a copy, so any change a caller makes is seen by
    /// every other getter here.
    /// </summary>
    public static Dictionary<int, PetsData> GetAllPetSetting()
    {
        return _dicPetBaseData;
    }

    /// <summary>
    /// Collects the templates with handBookShow set and sorts them through PetsData.CompareTo,
    /// which gives ascending nBookRank.
    /// </summary>
    public static List<PetsData> GetAllNotHidePets()
    {
        List<PetsData> templateList = new List<PetsData>();

        foreach (var item in _dicPetBaseData)
        {
            if (item.Value.handBookShow)
            {
                templateList.Add(item.Value);
            }
        }

        templateList.Sort();

        return templateList;
    }

    /// <summary>
    /// The uint id is cast to int for the lookup, so in an unchecked context ids above int.MaxValue
    /// wrap to negative keys and are not found. Returns null when the id is absent.
    /// </summary>
    public static PetsSetting.PetsData GetDicPetBaseDataById(uint id)
    {
        if (_dicPetBaseData.ContainsKey((int)id))
        {
            return _dicPetBaseData[(int)id];
        }
        return null;

    }

    #endregion

    #region 潜能分配

    /// <summary>
    /// One entry per potency slot. mIndex and itemNum hold the slot's item cost, and
    /// mPotencyMagicList holds the magic names and numbers tied to the slot.
    /// </summary>
    public class PotencyDefine
    {
        public ItemIndex mIndex;
        public int itemNum;
        public List<MagicDefine> mPotencyMagicList = new List<MagicDefine>();
    }

    /// <summary>
    /// 读取PotecyAllotDefine表
    /// </summary>
    private static List<PotencyDefine> listPotecyDefine = new List<PotencyDefine>();

    /// <summary>
    /// Returns the live list; index i holds the slot read from column PotencyRelevance(i+1).
    /// </summary>
    public static List<PotencyDefine> GetPotencyDefine()
    {
        return listPotecyDefine;
    }

    #endregion

    #region 资质分配

    /// <summary>
    /// 读取AptitudeDefine表
    /// </summary>
    public class AptitudeDefine
    {
        /// <summary>
        /// Holds every entry of one AptitudeRelevance column, one for each row whose cell is not
        /// empty.
        /// </summary>
        public List<MagicDefine> mAptitudeMagicList = new List<MagicDefine>();
    }

    private static List<AptitudeDefine> listAptitudeDefine = new List<AptitudeDefine>();

    /// <summary>
    /// Returns the live list, filled by LoadAptitudeDefine with one entry per AptitudeRelevance
    /// column in column order.
    /// </summary>
    public static List<AptitudeDefine> GetAptitudeDefine()
    {
        return listAptitudeDefine;
    }

    #endregion

    #region 技能配置信息
    /// <summary>
    /// One PetSkillSet row, keyed by skillId in _dicPetSkillSetData.
    /// </summary>
    public class PetSkillSet
    {
        public int skillId;
        public int skillType;

        public ItemIndex mLearnItem;
        public int nLearnable;
        public int rankValue;
        public int highLevel;
        /// <summary>
        /// Skill ids from the MutexID column; the set drops any id that repeats.
        /// </summary>
        public HashSet<int> mutextId = new HashSet<int>();
    }

    /// <summary>
    /// Returns null for an id not in PetSkillSet.
    /// </summary>
    public static PetSkillSet GetPetSkillSetData(int id)
    {
        if (_dicPetSkillSetData.ContainsKey(id))
        {
            return _dicPetSkillSetData[id];
        }

        return null;
    }

    //保存所有PetSkillSetTemplate表的实例对象, 用Dictionary存储
    private static Dictionary<int, PetSkillSet> _dicPetSkillSetData = new Dictionary<int, PetSkillSet>();

    #endregion

    #region 升级随机表

    /// <summary>
    /// Returns the NeedExp of the given level from PetLevelInfo; a level not in the table gives 1
    /// rather than 0.
    /// </summary>
    public static long GetPetNeedExpByLevel(int level)
    {
        if (_dicPetLevelInfo.ContainsKey(level))
        {
            return _dicPetLevelInfo[level];
        }

        return 1;
    }

    #endregion

    #region 种族名称表
    public class PetRace
    {
        public int nId;
        public string raceName;
        public string iconName;
    }

    /// <summary>
    /// Returns null for a race id not in FightPetRace.
    /// </summary>
    public static PetRace GetRaceDataById(int id)
    {
        if (_dicRaceData.ContainsKey(id))
        {
            return _dicRaceData[id];
        }

        return null;
    }

    //保存所有PetRaceTemplate表的实例对象, 用Dictionary存储
    private static Dictionary<int, PetRace> _dicRaceData = new Dictionary<int, PetRace>();

    #endregion

    #region 宠物战斗系数配置表

    /// <summary>
    /// Coefficients, names and item costs from the FightPetDefine table; only one instance is kept,
    /// in mFightPetDefineData.
    /// </summary>
    public class FightPetDefine
    {
        public float AptitudeFightPower;
        public float AptitudeLimitFightPower;
        public float LevelFightPower;
        public float GrowFightPower;
        public int BasicLife;
        public ItemIndex SkillLockItem;
        public ItemIndex SophisticationCostItem;
        public List<int> SkillLockItemCost = new List<int>();

        /// <summary>
        /// The array sizes fix how many columns the loader reads: Aptitude1Name to Aptitude6Name,
        /// Potency1Name to Potency4Name, and Zone1OpenLevel to Zone3OpenLevel.
        /// </summary>
        public string[] listAptitudeName = new string[6];
        public string[] PotencyName = new string[4];

        public int[] ZoneOpenLv = new int[3];
    }

    /// <summary>
    /// Stays null until FightPetDefine loads; when the table has several data rows, the last one is
    /// kept.
    /// </summary>
    public static FightPetDefine mFightPetDefineData = null;

    #endregion

    #region 技能组
    /// <summary>
    /// Maps each group to its skill ids, in PetSkillGroup row order.
    /// </summary>
    private static Dictionary<int, List<int>> _skillGroup = new Dictionary<int, List<int>>();

    /// <summary>
    /// Returns the live list for the group, or null when the group is unknown.
    /// </summary>
    public static List<int> GetSkillIdByGroup(int groupId)
    {
        if (_skillGroup.ContainsKey(groupId))
        {
            return _skillGroup[groupId];
        }

        return null;
    }

    /// <summary>
    /// Copies into a new dictionary only the skills whose Learnable value is exactly 1.
    /// </summary>
    public static Dictionary<int, PetsSetting.PetSkillSet> GetLearnableSkillSet()
    {
        Dictionary<int, PetsSetting.PetSkillSet> dic = new Dictionary<int, PetsSetting.PetSkillSet>();
        foreach (KeyValuePair<int, PetsSetting.PetSkillSet> item in _dicPetSkillSetData)
        {
            if (item.Value.nLearnable == 1)
            {
                dic.Add(item.Key, item.Value);
            }
        }
        return dic;
    }

    /// <summary>
    /// Orders the given skills by rank. All rank values are collected and sorted through
    /// Global.PopSort; then, for each value in that order, every skill with that rank is added
    /// once. The ranking lives only in insertion order, so callers must enumerate the result rather
    /// than look keys up. With ranks 5, 3, 5, the sorted list holds 5 twice, and the second pass
    /// over 5 adds nothing because ContainsKey skips keys already placed.
    /// </summary>
    public static Dictionary<int, PetsSetting.PetSkillSet> GetSortSkillSetDic(Dictionary<int, PetsSetting.PetSkillSet> skillInfo)
    {
        List<int> rankValueList = new List<int>();
        foreach (KeyValuePair<int, PetsSetting.PetSkillSet> item in skillInfo)
        {
            rankValueList.Add(item.Value.rankValue);
        }

        rankValueList = Global.PopSort(rankValueList, false);
        Dictionary<int, PetsSetting.PetSkillSet> temDic = new Dictionary<int, PetsSetting.PetSkillSet>();
        for (int i = 0; i < rankValueList.Count; i++)
        {
            foreach (KeyValuePair<int, PetsSetting.PetSkillSet> item in skillInfo)
            {
                if (item.Value.rankValue == rankValueList[i] && !temDic.ContainsKey(item.Key))
                {
                    temDic.Add(item.Key, item.Value);
                }
            }
        }

        return temDic;
    }

    /// <summary>
    /// Returns the learnable skills whose HighLevel is exactly 1.
    /// </summary>
    public static Dictionary<int, PetsSetting.PetSkillSet> GetHighLevelSkillSet()
    {
        Dictionary<int, PetsSetting.PetSkillSet> dic = new Dictionary<int, PetsSetting.PetSkillSet>();
        Dictionary<int, PetsSetting.PetSkillSet> tem = GetLearnableSkillSet();

        foreach (KeyValuePair<int, PetsSetting.PetSkillSet> item in tem)
        {
            if (item.Value.highLevel == 1)
            {
                dic.Add(item.Key, item.Value);
            }
        }

        return dic;
    }

    /// <summary>
    /// Returns the learnable skills whose HighLevel is below 1, which includes the loader's default
    /// of 0 for an empty cell. A value above 1 falls in neither this set nor GetHighLevelSkillSet.
    /// </summary>
    public static Dictionary<int, PetsSetting.PetSkillSet> GetLowLevelSkillSet()
    {
        Dictionary<int, PetsSetting.PetSkillSet> dic = new Dictionary<int, PetsSetting.PetSkillSet>();
        Dictionary<int, PetsSetting.PetSkillSet> tem = GetLearnableSkillSet();

        foreach (KeyValuePair<int, PetsSetting.PetSkillSet> item in tem)
        {
            if (item.Value.highLevel < 1)
            {

                dic.Add(item.Key, item.Value);
            }
        }

        return dic;
    }

    #endregion

    #region 技能描述
    private static Dictionary<int, string> dicSkillDesc = new Dictionary<int, string>();

    /// <summary>
    /// Returns an empty string, not null, for an unknown id.
    /// </summary>
    public static string GetSkillDesc(int id)
    {
        if (dicSkillDesc.ContainsKey(id))
        {
            return dicSkillDesc[id];
        }

        return "";
    }

    #endregion

    /// <summary>
    /// 数据初始化函数.
    /// </summary>
    public static void StartLoad(Dictionary<string, UnityEngine.TextAsset> dataDic)
    {
        // Tables are processed in this order. The loop stops at the first name missing from
        // dataDic, so the tables before it are already filled and every table after it stays
        // unloaded. For example, if PetLevelInfo is missing, PetSkillGroup through Petweapon are
        // skipped.
        string[] tableStr = {
		    "AptitudeDefine",   //资质分配表
		    "FightPetDefine",
		    "FightPetRace",  //种族名称表
		    "FightPetSetting",   //宠物配置
		    "PetBasePotency",   //宠物潜能基础属性
		    "PetItemCount",   //宠物获取任务的物品信息
		    "PetItemCountInfo",   //宠物扩展栏任务物品信息
		    "PetLevelInfo",   //宠物飞升经验信息
		    "PetSkillGroup",  //宠物技能组
		    "PetSkillSet",    //宠物技能设置
		    "PotencyDefine",    //潜能分配表
            "PetWords",
            "PetDelete",
            "LotteryPool",
            "LotteryDefine",
            "Petgivemaster",
            "PetSkillDesc",
            "PetFlag", "PetFlagSkill","Petweapon"
        };

        foreach (var item in tableStr)
        {
            TextAsset text = null;

            // A missing table ends the whole load with a plain return; no error is raised or
            // logged.
            if (!dataDic.TryGetValue(item, out text))
            {
                return;
            }

            // Each loader rebuilds its own collection from the asset. Loaders that clear their
            // collection first will replace its contents if StartLoad runs again.
            switch (item)
            {
                case "FightPetSetting":
                    LoadFightPetSetting(text);
                    break;
                case "FightPetRace":
                    LoadRaceName(text);
                    break;
                case "AptitudeDefine":
                    LoadAptitudeDefine(text);
                    break;
                case "FightPetDefine":
                    LoadFightPetDefine(text);
                    break;
                case "PetBasePotency":
                    LoadPetBasePotency(text);
                    break;
                case "PetItemCount":
                    LoadPetItemCount(text);
                    break;
                case "PetItemCountInfo":
                    LoadPetItemCountInfo(text);
                    break;
                case "PetLevelInfo":
                    LoadLevelInfo(text);
                    break;
                case "PetSkillGroup":
                    LoadSkillIDByGroupID(text);
                    break;
                case "PetSkillSet":
                    LoadSkill(text);
                    break;
                case "PotencyDefine":
                    LoadPotencyDefine(text);
                    break;
                case "PetWords":
                    LoadPetWords(text);
                    break;
                case "PetDelete":
                    LoadPetDelete(text);
                    break;
                case "LotteryPool":
                    LoadLotteryPoolData(text);
                    break;
                case "LotteryDefine":
                    LoadLotteryDefine(text);
                    break;
                case "Petgivemaster":
                    LoadPetGiveMaster(text);
                    break;
                case "PetSkillDesc":
                    LoadPetSkillDesc(text);
                    break;
                case "PetFlag":
                    LoadPetFlag(text);
                    break;
                case "PetFlagSkill":
                    LoadPetFlagSkill(text);
                    break;
                case "Petweapon":
                    LoadPetWeapon(text);
                    break;
            }
        }

    }

    #region 技能描述
    /// <summary>
    /// Data rows start at row 2, and each Id maps to its Desc; the other columns are not read. A
    /// repeated Id makes Dictionary.Add throw, which also aborts the remaining StartLoad tables.
    /// </summary>
    private static bool LoadPetSkillDesc(TextAsset txtAsset)
    {
        TabFileEx rTabFile = new TabFileEx(txtAsset.bytes);

        int rows = rTabFile.GetHeight();

        dicSkillDesc.Clear();
        for (int i = 2; i <= rows; i++)
        {
            //Id	Desc	Animation	Value
            int nId = rTabFile.GetInteger(i, "Id");
            string desc = rTabFile.GetString(i, "Desc");

            dicSkillDesc.Add(nId, desc);
        }

        return true;
    }

    #endregion

    #region 宠物获取途径

    /// <summary>
    /// Attribute bonuses and a battle point for one name group at one level. LoadFightPetSetting
    /// also builds one of these per template to hold that template's base attributes.
    /// </summary>
    public class GiveMasterInfo
    {
        public int nNameGroup;
        public int nLevel;

        public MagicAttrib[] mMagicList;
        public int nBattlePoint;
    };

    /// <summary>
    /// Scanned linearly by GetMasterInfo; several rows may share a name group and are told apart by
    /// level.
    /// </summary>
    static List<GiveMasterInfo> listGiveMater = new List<GiveMasterInfo>();

    /// <summary>
    /// Data rows start at row 3. Each row gives up to five attributes, read from the MagicNName and
    /// MagicNValue1 to MagicNValue3 columns. The first empty name ends the attribute list for that
    /// row, so a name in Magic4Name after an empty Magic3Name is never read.
    /// </summary>
    private static bool LoadPetGiveMaster(TextAsset txtAsset)
    {

        TabFileEx rTabFile = new TabFileEx(txtAsset.bytes);

        int rows = rTabFile.GetHeight();

        listGiveMater.Clear();
        for (int i = 3; i <= rows; i++)
        {
            PetsSetting.GiveMasterInfo info = new PetsSetting.GiveMasterInfo();

            List<MagicAttrib> listMagic = new List<MagicAttrib>();
            for (int j = 1; j <= 5; j++)
            {
                string cd_magic_name = string.Format("Magic{0}Name", j);

                string strName = rTabFile.GetString(i, cd_magic_name);
                if (string.IsNullOrEmpty(strName))
                {
                    break;
                }

                int value;
                MagicAttrib magic = new MagicAttrib();
                // The magic name from the table is turned into an attribute id by
                // MagicDesc.GetIdFormString.
                magic.attribType = MagicDesc.GetIdFormString(strName);
                magic.value = new int[3];

                for (int m = 1; m <= 3; m++)
                {
                    string cd_magic_value = string.Format("Magic{0}Value{1}", j, m);

                    value = rTabFile.GetInteger(i, cd_magic_value);
                    magic.value[m - 1] = value;
                }

                listMagic.Add(magic);
            }

            info.nLevel = rTabFile.GetInteger(i, "Level");
            info.nNameGroup = rTabFile.GetInteger(i, "Namegroup");

            info.mMagicList = listMagic.ToArray();

            info.nBattlePoint = rTabFile.GetInteger(i, "FightPower");

            listGiveMater.Add(info);
        }

        return true;
    }

    #endregion

    #region 删除表
    /// <summary>
    /// 宠物删除类
    /// </summary>
    public class PetDelete
    {
        /// <summary>
        /// Colour and level together identify a row for GetPetDelete.
        /// </summary>
        public string color;
        public int level;
        public float returnBookRate;
        /// <summary>
        /// Items handed back when a pet of this colour and level is deleted, parsed from
        /// ReturnItem.
        /// </summary>
        public List<CommonMaterialData> itemList = new List<CommonMaterialData>();
    }

    private static List<PetDelete> _lisPetDelete = new List<PetDelete>();

    /// <summary>
    /// Data rows start at row 3. ReturnItem holds semicolon-separated entries, and each entry is a
    /// comma-separated list passed to ItemSetting.ParseCommonItemData. For example, "A;B;" yields
    /// two items, and the empty part after the last semicolon is skipped.
    /// </summary>
    private static bool LoadPetDelete(TextAsset txtAsset)
    {
        TabFileEx tabFile = new TabFileEx(txtAsset.bytes);

        int rows = tabFile.GetHeight();

        _lisPetDelete.Clear();

        for (int i = 3; i <= rows; i++)
        {
            PetDelete petDelete = new PetDelete();
            petDelete.color = tabFile.GetString(i, "Colour", "");
            petDelete.level = tabFile.GetInteger(i, "Level", 0);
            petDelete.returnBookRate = tabFile.GetFloat(i, "ReturnBookProbability", 0);

            string tempString = tabFile.GetString(i, "ReturnItem", "");

            if (tempString != "")
            {
                string[] tp1 = tempString.Split(';');
                for (int j = 0; j < tp1.Length; j++)
                {
                    if (!string.IsNullOrEmpty(tp1[j]))
                    {
                        CommonMaterialData itemObj = ItemSetting.ParseCommonItemData(tp1[j].Split(','));
                        petDelete.itemList.Add(itemObj);
                    }
                }
            }

            _lisPetDelete.Add(petDelete);
        }

        return true;
    }

    /// <summary>
    /// 获取宠物删除信息
    /// </summary>
    public static PetDelete GetPetDelete(string color, int level)
    {
        // Returns the first row matching both the colour, compared as an exact string, and the
        // level; returns null otherwise.
        for (int i = 0; i < _lisPetDelete.Count; i++)
        {
            if (_lisPetDelete[i].color == color && _lisPetDelete[i].level == level)
            {
                return _lisPetDelete[i];
            }
        }

        return null;
    }
    #endregion

    #region 宠物提示语表
    /// <summary>
    /// Prompt lines from PetWords in file order, one for each row from row 2. Empty cells are kept
    /// as empty strings.
    /// </summary>
    private static List<string> _lisPetWords = new List<string>();

    private static bool LoadPetWords(TextAsset txtAsset)
    {
        TabFileEx tabFile = new TabFileEx(txtAsset.bytes);

        int rows = tabFile.GetHeight();

        _lisPetWords.Clear();

        for (int i = 2; i <= rows; i++)
        {
            string tempString = tabFile.GetString(i, "Words", "");
            _lisPetWords.Add(tempString);
        }

        return true;
    }

    /// <summary>
    /// Returns the live list.
    /// </summary>
    public static List<string> GetPetWords()
    {
        return _lisPetWords;
    }

    #endregion

    #region 宠物抽奖相关

    /// <summary>
    /// Lottery configuration. It holds currency type and cost pairs for single and ten draws of
    /// both lottery types, free-draw cooldowns, voucher items, and basic reward items with their
    /// counts.
    /// </summary>
    public class LotteryDefine
    {
        public eCurrencyType mLotteryType1Expend;
        public int mLotteryType1Cost;
        public eCurrencyType mLotteryType2Expand;
        public int mLotteryType2Cost;
        public eCurrencyType mLotteryType1TenExpand;
        public int mLotteryType1TenCost;
        public eCurrencyType mLotteryType2TenExpand;
        public int mLotteryType2TenCost;
        public int mLotteryType1FreeCD;
        public int mLotteryType2FreeCD;
        public ItemIndex mLotteryType1VouccherOne;
        public ItemIndex mLotteryType2VouccherOne;
        public ItemIndex mLotteryType1VoucherTen;
        public ItemIndex mLotteryType2VoucherTen;
        public ItemIndex mLotteryType1BasicItem;
        public int mLotteryType1BasicItemCount;
        public ItemIndex mLotteryType2BasicItem;
        public int mLotteryType2BasicItemCount;
        public int mLotteryType1TenBasicItemCount;
        public int mLotteryType2TenBasicItemCount;
    }

    /// <summary>
    /// Null until LotteryDefine loads; the loop creates a new instance for each row, so with
    /// several rows the last one wins.
    /// </summary>
    public static LotteryDefine mLotteryDefineData = null;

    /// <summary>
    /// One entry of a lottery pool: the reward (a pet or an item with a count), its weight value,
    /// display flags, and the screen positions used for it.
    /// </summary>
    public class LotteryPoolData
    {
        public int mID;
        public int mLotteryType;
        public bool mIsPet;
        public int mPetID;
        public ItemIndex mItemGDPL;
        public int mCount;
        public int mProbability;
        public int mEffect;
        public bool mIsShow;
        public bool mIsNoticeWords;
        public string mNoticeWords;
        public Vector3 mBackgroundPos;
        /// <summary>
        /// Ten slots each. The loader fills them from the start, and slots it does not reach stay
        /// at the default zero vector.
        /// </summary>
        public Vector3[] mFromPos = new Vector3[10];
        public Vector3[] mToPos = new Vector3[10];
        public Vector3 mOneFromPos;
        public Vector3 mOneToPos;
    }

    /// <summary>
    /// Pool entries grouped by LotteryType; a row with no LotteryType cell goes under -1.
    /// </summary>
    private static Dictionary<int, List<LotteryPoolData>> mLotterPool = new Dictionary<int, List<LotteryPoolData>>();

    /// <summary>
    /// Data rows start at row 3; `i &lt; rows + 1` gives the same bound as `&lt;= rows`. Each
    /// expend column must hold "currencyId,cost": an empty cell splits to a single element, and
    /// reading data[1] then throws.
    /// </summary>
    private static void LoadLotteryDefine(TextAsset rTxtAsset)
    {
        TabFileEx rTabFile = new TabFileEx(rTxtAsset.bytes);

        for (int i = 3; i < rTabFile.rows + 1; ++i)
        {
            mLotteryDefineData = new LotteryDefine();

            string[] data = rTabFile.GetString(i, "LotteryType1Expend", "").Split(',');
            mLotteryDefineData.mLotteryType1Expend = (eCurrencyType)(int.Parse(data[0]));
            mLotteryDefineData.mLotteryType1Cost = int.Parse(data[1]);

            data = rTabFile.GetString(i, "LotteryType2Expand", "").Split(',');
            mLotteryDefineData.mLotteryType2Expand = (eCurrencyType)(int.Parse(data[0]));
            mLotteryDefineData.mLotteryType2Cost = int.Parse(data[1]);

            data = rTabFile.GetString(i, "LotteryType1TenExpend", "").Split(',');
            mLotteryDefineData.mLotteryType1TenExpand = (eCurrencyType)(int.Parse(data[0]));
            mLotteryDefineData.mLotteryType1TenCost = int.Parse(data[1]);

            data = rTabFile.GetString(i, "LotteryType2TenExpand", "").Split(',');
            mLotteryDefineData.mLotteryType2TenExpand = (eCurrencyType)(int.Parse(data[0]));
            mLotteryDefineData.mLotteryType2TenCost = int.Parse(data[1]);

            mLotteryDefineData.mLotteryType1FreeCD = rTabFile.GetInteger(i, "LotteryType1FreeCD", 0);
            mLotteryDefineData.mLotteryType2FreeCD = rTabFile.GetInteger(i, "LotteryType2FreeCD", 0);

            mLotteryDefineData.mLotteryType1VouccherOne = SwitchItemIndex(rTabFile.GetString(i, "LotteryType1VouccherOne", ""));
            mLotteryDefineData.mLotteryType2VouccherOne = SwitchItemIndex(rTabFile.GetString(i, "LotteryType2VouccherOne", ""));
            mLotteryDefineData.mLotteryType1VoucherTen = SwitchItemIndex(rTabFile.GetString(i, "LotteryType1VoucherTen", ""));
            mLotteryDefineData.mLotteryType2VoucherTen = SwitchItemIndex(rTabFile.GetString(i, "LotteryType2VoucherTen", ""));

            mLotteryDefineData.mLotteryType1BasicItem = SwitchItemIndex(rTabFile.GetString(i, "LotteryType1BasicItem", ""));
            mLotteryDefineData.mLotteryType2BasicItem = SwitchItemIndex(rTabFile.GetString(i, "LotteryType2BasicItem", ""));
            mLotteryDefineData.mLotteryType1BasicItemCount = rTabFile.GetInteger(i, "LotteryType1BasicItemCount", 0);
            mLotteryDefineData.mLotteryType2BasicItemCount = rTabFile.GetInteger(i, "LotteryType2BasicItemCount", 0);
            mLotteryDefineData.mLotteryType2TenBasicItemCount = rTabFile.GetInteger(i, "LotteryType2TenBasicItemCount", 0);
            mLotteryDefineData.mLotteryType1TenBasicItemCount = rTabFile.GetInteger(i, "LotteryType1TenBasicItemCount", 0);
        }
    }

    /// <summary>
    /// Parses a comma-separated item index of four parts. Fewer than four parts, including an empty
    /// cell, gives an index built from four zeros instead of failing. Parts beyond the fourth are
    /// ignored, and a non-numeric part makes int.Parse throw.
    /// </summary>
    private static ItemIndex SwitchItemIndex(string rItemIndexString)
    {
        string[] data = rItemIndexString.Split(',');

        if (data.Length < 4)
        {
            return ItemIndex.CreateNew(0, 0, 0, 0);
        }

        return ItemIndex.CreateNew(int.Parse(data[0]), int.Parse(data[1]), int.Parse(data[2]), int.Parse(data[3]));
    }

    /// <summary>
    /// Data rows start at row 3. Each row is appended to the list for its LotteryType, and that
    /// list is created on first use, so entries keep file order within a type.
    /// </summary>
    private static void LoadLotteryPoolData(TextAsset rTxtAsset)
    {
        TabFileEx rTabFile = new TabFileEx(rTxtAsset.bytes);

        for (int i = 3; i < rTabFile.rows + 1; ++i)
        {
            LotteryPoolData rData = new LotteryPoolData();

            rData.mID = rTabFile.GetInteger(i, "mID", 0);
            rData.mLotteryType = rTabFile.GetInteger(i, "LotteryType", -1);
            // Convert.ToBoolean treats any nonzero integer as true, so IsPet 2 counts the same as
            // 1.
            rData.mIsPet = System.Convert.ToBoolean(rTabFile.GetInteger(i, "IsPet", 0));
            rData.mPetID = rTabFile.GetInteger(i, "PetID", 0);
            string[] data = rTabFile.GetString(i, "GDPL", "").Split(',');

            // When GDPL has fewer than four parts, mItemGDPL is left unassigned.
            if (data.Length >= 4)
            {
                rData.mItemGDPL = ItemIndex.CreateNew(int.Parse(data[0]), int.Parse(data[1]), int.Parse(data[2]), int.Parse(data[3]));
            }

            rData.mCount = rTabFile.GetInteger(i, "Count", 0);
            rData.mProbability = rTabFile.GetInteger(i, "Probability", 0);
            rData.mEffect = rTabFile.GetInteger(i, "Effect", 0);

            rData.mIsShow = System.Convert.ToBoolean(rTabFile.GetInteger(i, "IsShow", 0));
            rData.mIsNoticeWords = System.Convert.ToBoolean(rTabFile.GetInteger(i, "IsNoticeWords", 0));
            rData.mNoticeWords = rTabFile.GetString(i, "NoticeWords", "");

            rData.mBackgroundPos = UIHelper.String2Vector2(rTabFile.GetString(i, "BackgroundPos", ""));
            // FromPos lists positions separated by '='. More than ten parts overrun the fixed
            // array and throw IndexOutOfRangeException; fewer leave the remaining slots at zero.
            string[] fdata = rTabFile.GetString(i, "FromPos", "").Split('=');

            for (int j = 0; j < fdata.Length; ++j)
            {
                rData.mFromPos[j] = UIHelper.String2Vector3(fdata[j]);
            }

            // ToPos follows the same '='-separated, ten-slot rule as FromPos.
            string[] tdata = rTabFile.GetString(i, "ToPos", "").Split('=');

            for (int j = 0; j < tdata.Length; ++j)
            {
                rData.mToPos[j] = UIHelper.String2Vector3(tdata[j]);
            }
            rData.mOneFromPos = UIHelper.String2Vector3(rTabFile.GetString(i, "OneFromPos", ""));
            rData.mOneToPos = UIHelper.String2Vector3(rTabFile.GetString(i, "OneToPos", ""));

            if (mLotterPool.ContainsKey(rData.mLotteryType))
            {
                mLotterPool[rData.mLotteryType].Add(rData);
            }
            else
            {
                List<LotteryPoolData> rList = new List<LotteryPoolData>();
                rList.Add(rData);
                mLotterPool.Add(rData.mLotteryType, rList);
            }
        }
    }
    /// <summary>
    /// Scans every pool and returns the first entry with this pet id. If one pet appears in several
    /// pools, the entry returned depends on dictionary enumeration order. Item entries keep mPetID
    /// 0, so asking for 0 can return an item entry.
    /// </summary>
    public static LotteryPoolData GetLotteryDataByPetId(int ID)
    {
        foreach (var i in mLotterPool)
        {
            for (int j = 0; j < i.Value.Count; j++)
            {
                if (i.Value[j].mPetID == ID)
                {
                    return i.Value[j];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same scan as GetLotteryDataByPetId, but by mID; if an id repeats, the first entry found is
    /// returned.
    /// </summary>
    public static LotteryPoolData GetLotteryDataByID(int ID)
    {
        foreach (var i in mLotterPool)
        {
            for (int j = 0; j < i.Value.Count; j++)
            {
                if (i.Value[j].mID == ID)
                {
                    return i.Value[j];
                }
            }
        }
        return null;
    }

    #endregion


    #region private methord

    /// <summary>
    /// Builds one PetsData per data row, from row 3, keyed by PetId. A repeated PetId makes
    /// Dictionary.Add throw; that stops StartLoad and leaves the dictionary only partly filled.
    /// </summary>
    private static bool LoadFightPetSetting(TextAsset txtAsset)
    {
        TabFileEx tabFile = new TabFileEx(txtAsset.bytes);

        int rows = tabFile.GetHeight();
        _dicPetBaseData.Clear();

        for (int i = 3; i <= rows; i++)
        {
            PetsSetting.PetsData petData = new PetsSetting.PetsData();

            petData.nId = tabFile.GetInteger(i, "PetId", -1);
            petData.petName = tabFile.GetString(i, "Name", "");
            petData.npcID = tabFile.GetInteger(i, "NpcID", -1);
            petData.sophisticationCount = tabFile.GetInteger(i, "SophisticationCost", 1);
            // Sophisticationitem has no default and is parsed with no length check, so every row
            // must give four comma-separated integers there.
            string[] itemId = tabFile.GetString(i, "Sophisticationitem").Split(',');
            petData.sophisticationItem = ItemIndex.CreateNew(int.Parse(itemId[0]), int.Parse(itemId[1]), int.Parse(itemId[2]), int.Parse(itemId[3]));
            petData.petDesc = tabFile.GetString(i, "desc", "");
            petData.iconName = tabFile.GetString(i, "Icon", "");
            petData.raceId = tabFile.GetInteger(i, "Race", -1);
            petData.color = tabFile.GetString(i, "Colour", "");
            // The quality is derived from the colour string through ItemManager.GetPropQuality.
            petData.qlt = ItemManager.GetPropQuality(petData.color);
            // An empty IsGodPet cell gives -1, which counts as not a god pet, the same as 0.
            petData.IsGodPet = tabFile.GetInteger(i, "IsGodPet", -1) > 0;//如果是传奇宠物
            petData.nDevelopLevel = tabFile.GetInteger(i, "IsDevelopTwice", 0);//是否可以一转二
            petData.nDevelopChance = tabFile.GetInteger(i, "DevelopChance", -1);//一转二成功率
            petData.nDevelopTo = tabFile.GetInteger(i, "DevelopTo", -1);//一转二成功后变成的宠物id
            petData.nNomalAttack = tabFile.GetInteger(i, "NomalAttack", -1);//大招技能id
            petData.nRaceSkillID = tabFile.GetInteger(i, "RaceSkill", -1);//小招技能id
            petData.nFightPower = tabFile.GetInteger(i, "FightPower", -1);//一个宠物初始战力
            petData.nLifeTimeCost = tabFile.GetInteger(i, "LifeTimeCost", -1);//一个宠物飞升遥寿消耗点
            petData.nFightLevel = tabFile.GetInteger(i, "FightLevelNeed", -1);//降生需求等级

            petData.skillGridOpenCount = tabFile.GetInteger(i, "SkillGridOpen", -1);

            #region 通用物品获取数量,潜能
            petData.sophistiNeedLevel = tabFile.GetInteger(i, "Sophisticationneedlevel", -1);
            // Namegroup is read with no default; this value is the key GetTotalMagic passes to
            // GetMasterInfo.
            petData.nNameGroup = tabFile.GetInteger(i, "Namegroup");
            petData.nNameGroupItemCount = tabFile.GetInteger(i, "NameItemcount");
            #endregion

            petData.getway = tabFile.GetString(i, "getway", "");

            #region 身份属性

            // Parses attributes the same way as LoadPetGiveMaster, up to five and stopping at the
            // first empty name, but from this table's own Magic columns. The result is the
            // template's base attribute set that GetTotalMagic starts from.
            PetsSetting.GiveMasterInfo info = new PetsSetting.GiveMasterInfo();

            List<MagicAttrib> listMagic = new List<MagicAttrib>();
            for (int j = 1; j <= 5; j++)
            {
                string cd_magic_name = string.Format("Magic{0}Name", j);

                string strName = tabFile.GetString(i, cd_magic_name);
                if (string.IsNullOrEmpty(strName))
                {
                    break;
                }

                int value;
                MagicAttrib magic = new MagicAttrib();
                magic.attribType = MagicDesc.GetIdFormString(strName);
                magic.value = new int[3];

                for (int m = 1; m <= 3; m++)
                {
                    string cd_magic_value = string.Format("Magic{0}Value{1}", j, m);

                    value = tabFile.GetInteger(i, cd_magic_value);
                    magic.value[m - 1] = value;
                }

                listMagic.Add(magic);
            }

            info.nLevel = tabFile.GetInteger(i, "Level", -1);
            info.nNameGroup = tabFile.GetInteger(i, "Namegroup");

            info.mMagicList = listMagic.ToArray();

            info.nBattlePoint = tabFile.GetInteger(i, "MasterBattlePoint");

            petData.basicMasterInfo = info;
            #endregion

            #region 潜能

            // An empty cell splits to a single empty string, and int.Parse then throws, so every
            // row needs at least one value. Values past the fourth are ignored, and slots left out
            // stay 0; "5,3" gives 5,3,0,0.
            string potencyStr = tabFile.GetString(i, "PotencyAllot", "");
            string[] potencyNum = potencyStr.Split(',');

            for (int j = 0; j < petData.PotencyAllot.Length && j < potencyNum.Length; j++)
            {
                petData.PotencyAllot[j] = int.Parse(potencyNum[j]);
            }

            #endregion

            #region 上限
            // growUpperLimit has one slot, so the grow columns are read once; the upper value goes
            // first because Limit takes the max first.
            for (int j = 0; j < petData.growUpperLimit.Length; j++)
            {
                int GrowUpperLimit = tabFile.GetInteger(i, "GrowUpperLimit", -1);
                int GrowLowerLimit = tabFile.GetInteger(i, "GrowLowerLimit", -1);

                Limit temptLimit = new Limit(GrowUpperLimit, GrowLowerLimit);
                petData.growUpperLimit[j] = temptLimit;
            }


            // For j = 0 the columns are Aptitude1LL and Aptitude1UL. UL is passed first because
            // Limit's constructor takes the max first, and a missing cell gives -1.
            for (int j = 0; j < petData.aptitudeLimit.Length; j++)
            {
                int LL = tabFile.GetInteger(i, "Aptitude" + (j + 1) + "LL", -1);
                int UL = tabFile.GetInteger(i, "Aptitude" + (j + 1) + "UL", -1);

                Limit temptLimit = new Limit(UL, LL);
                petData.aptitudeLimit[j] = temptLimit;
            }
            #endregion

            //技能数量
            int LLS = tabFile.GetInteger(i, "SkillCountUL", -1);
            int ULS = tabFile.GetInteger(i, "SkillCountLL", -1);

            // The SkillCountUL value becomes the maximum and the SkillCountLL value the minimum.
            var t = new Limit(LLS, ULS);
            petData.skillCountLimit = t;

            // A Hide value above 0 sets handBookShow; an empty cell gives 0, so that template is
            // left out of GetAllNotHidePets.
            int hand = tabFile.GetInteger(i, "Hide", 0);
            petData.handBookShow = hand > 0;

            petData.nSkillGroup = tabFile.GetInteger(i, "SkillGroup", -1);

            // BookRank defaults to 0 and is the only key PetsData.CompareTo uses.
            petData.nBookRank = tabFile.GetInteger(i, "BookRank", 0);

            _dicPetBaseData.Add(petData.nId, petData);
        }

        return true;
    }

    #region 种族
    /// <summary>
    /// Race rows start at row 2 and are keyed by RaceID. A repeated id, or two rows without an id
    /// (both -1), makes Add throw.
    /// </summary>
    private static bool LoadRaceName(TextAsset txtAsset)
    {
        TabFileEx tabFile = new TabFileEx(txtAsset.bytes);

        int rows = tabFile.GetHeight();
        _dicRaceData.Clear();

        for (int i = 2; i <= rows; i++)
        {
            PetsSetting.PetRace race = new PetsSetting.PetRace();

            race.nId = tabFile.GetInteger(i, "RaceID", -1);
            race.raceName = tabFile.GetString(i, "RaceName", "");
            race.iconName = tabFile.GetString(i, "RaceIcon", "");

            _dicRaceData.Add(race.nId, race);
        }

        return true;
    }
    #endregion

    #region 宠物资质表

    /// <summary>
    /// Builds one AptitudeDefine for each of the six columns AptitudeRelevance1 to
    /// AptitudeRelevance6, scanning every data row from row 2 for each column. The outer loop runs
    /// over columns, so each entry collects one column from top to bottom.
    /// </summary>
    private static bool LoadAptitudeDefine(TextAsset txtAsset)
    {
        TabFileEx tableFile = new TabFileEx(txtAsset.bytes);
        int rows = tableFile.GetHeight();

        //分配资质
        for (int i = 0; i < 6; i++)
        {
            #region 分配所选资质
            PetsSetting.AptitudeDefine apDef = new PetsSetting.AptitudeDefine();
            for (int j = 2; j <= rows; j++)
            {
                MagicDefine mDef = new MagicDefine();
                string apStr = tableFile.GetString(j, "AptitudeRelevance" + (i + 1), "");
                // Empty cells are skipped, so each column can list a different number of entries.
                if (apStr == "")
                {
                    continue;
                }
                string[] apArray = apStr.Split(',');
                mDef.strMagic = apArray[0];
                // Each non-empty cell must be "magicName,number"; without the comma, apArray[1]
                // throws. The invariant culture makes "1.5" parse the same way on every system
                // locale.
                mDef.nNum = float.Parse(apArray[1], System.Globalization.CultureInfo.InvariantCulture);
                apDef.mAptitudeMagicList.Add(mDef);
            }
            listAptitudeDefine.Add(apDef);
            #endregion
        }
        return true;
    }

    #endregion

    #region 分配潜能表

    /// <summary>
    /// Follows the same column-by-column scan as the aptitude loader, for the four PotencyRelevance
    /// columns, and also records an item cost per slot. Every row with a non-empty cell in the
    /// column overwrites mIndex and itemNum, so the slot ends with the cost from the last such row.
    /// </summary>
    private static bool LoadPotencyDefine(TextAsset txtAsset)
    {
        TabFileEx tableFile = new TabFileEx(txtAsset.bytes);

        int rows = tableFile.GetHeight();
        //分配潜能
        listPotecyDefine.Clear();
        for (int i = 0; i < 4; i++)
        {
            #region 分配所选潜能
            PotencyDefine apDef = new PotencyDefine();
            for (int j = 2; j <= rows; j++)
            {
                MagicDefine mDef = new MagicDefine();
                string apStr = tableFile.GetString(j, "PotencyRelevance" + (i + 1), "");
                if (apStr == "")
                {
                    continue;
                }
                string[] apArray = apStr.Split(',');
                mDef.strMagic = apArray[0];
                mDef.nNum = float.Parse(apArray[1], System.Globalization.CultureInfo.InvariantCulture);

                string[] itemIndex = tableFile.GetString(j, "Item", "").Split(',');

                // mIndex is only overwritten when Item has four parts; a shorter Item cell leaves
                // the value from an earlier row.
                if (itemIndex.Length >= 4)
                {
                    ItemIndex item = ItemIndex.CreateNew(int.Parse(itemIndex[0]), int.Parse(itemIndex[1]), int.Parse(itemIndex[2]), int.Parse(itemIndex[3]));
                    apDef.mIndex = item;
                }

                // ItemNum defaults to 1 when the cell is empty.
                apDef.itemNum = tableFile.GetInteger(j, "ItemNum", 1);

                apDef.mPotencyMagicList.Add(mDef);
            }
            listPotecyDefine.Add(apDef);
            #endregion
        }
        return true;
    }

    #endregion

    #region 宠物战斗系数

    /// <summary>
    /// Each data row from row 2 builds a complete FightPetDefine and replaces mFightPetDefineData,
    /// so the last row is the one kept.
    /// </summary>
    private static bool LoadFightPetDefine(TextAsset txtAsset)
    {
        TabFileEx tableFile = new TabFileEx(txtAsset.bytes);
        int rows = tableFile.GetHeight();

        for (int i = 2; i <= rows; i++)
        {
            PetsSetting.FightPetDefine data = new PetsSetting.FightPetDefine();
            data.AptitudeFightPower = tableFile.GetFloat(i, "AptitudeFightPower", 0);

            data.AptitudeLimitFightPower = tableFile.GetFloat(i, "AptitudeLimitFightPower", 0);

            data.LevelFightPower = tableFile.GetFloat(i, "LevelFightPower", 0);

            data.GrowFightPower = tableFile.GetFloat(i, "GrowFightPower", 0);

            data.BasicLife = tableFile.GetInteger(i, "BasicLife", 0);

            for (int j = 0; j < data.listAptitudeName.Length; j++)
            {
                data.listAptitudeName[j] = tableFile.GetString(i, "Aptitude" + (j + 1) + "Name", "");
            }

            for (int j = 0; j < data.PotencyName.Length; j++)
            {
                data.PotencyName[j] = tableFile.GetString(i, "Potency" + (j + 1) + "Name", "");
            }

            for (int j = 0; j < data.ZoneOpenLv.Length; j++)
            {
                data.ZoneOpenLv[j] = tableFile.GetInteger(i, "Zone" + (j + 1) + "OpenLevel", 0);
            }

            string[] itemIndex = tableFile.GetString(i, "SophisticationCostItem", "").Split(',');

            // A cost item with fewer than four parts leaves SophisticationCostItem unassigned.
            if (itemIndex.Length >= 4)
            {
                data.SophisticationCostItem = ItemIndex.CreateNew(int.Parse(itemIndex[0]), int.Parse(itemIndex[1]), int.Parse(itemIndex[2]), int.Parse(itemIndex[3]));
            }

            string[] SkillItemIndex = tableFile.GetString(i, "SkillLockItem", "").Split(',');

            if (SkillItemIndex.Length >= 4)
            {
                data.SkillLockItem = ItemIndex.CreateNew(int.Parse(SkillItemIndex[0]), int.Parse(SkillItemIndex[1]), int.Parse(SkillItemIndex[2]), int.Parse(SkillItemIndex[3]));
            }

            // SkillLockItemCost must be a non-empty comma-separated list of integers; an empty
            // cell splits to one empty string, and int.Parse then throws. The values keep column
            // order.
            string[] SkillItemLockCost = tableFile.GetString(i, "SkillLockItemCost", "").Split(',');

            for (int j = 0; j < SkillItemLockCost.Length; j++)
            {
                data.SkillLockItemCost.Add(int.Parse(SkillItemLockCost[j]));
            }

            mFightPetDefineData = data;
        }

        return true;
    }
    #endregion

    #region 宠物潜能基础数值配置表

    /// <summary>
    /// Data rows start at row 2 and are keyed by Level; Potency1 to Potency4 default to 0. A
    /// repeated level makes Add throw.
    /// </summary>
    private static bool LoadPetBasePotency(TextAsset txtAsset)
    {
        TabFileEx tableFile = new TabFileEx(txtAsset.bytes);
        int rows = tableFile.GetHeight();

        _dicPetBasePotency.Clear();

        for (int i = 2; i <= rows; i++)
        {
            PetsSetting.PetBasePotency basePotency = new PetsSetting.PetBasePotency();
            basePotency.level = tableFile.GetInteger(i, "Level", 0);

            for (int j = 0; j < basePotency.potencyList.Length; j++)
            {
                basePotency.potencyList[j] = tableFile.GetInteger(i, "Potency" + (j + 1), 0);
            }

            _dicPetBasePotency.Add(basePotency.level, basePotency);
        }

        return true;
    }
    #endregion

    #region 获取宠物任务物品获取信息

    /// <summary>
    /// Data rows start at row 2 and are keyed by CountGroup, so each group may appear only once.
    /// </summary>
    private static bool LoadPetItemCount(TextAsset txtAsset)
    {
        TabFileEx tableFile = new TabFileEx(txtAsset.bytes);
        int rows = tableFile.GetHeight();

        _dicPetItemCount.Clear();

        for (int i = 2; i <= rows; i++)
        {
            PetItemCount petItemCount = new PetItemCount();

            petItemCount.CountGroup = tableFile.GetInteger(i, "CountGroup", 0);
            petItemCount.maxCount = tableFile.GetInteger(i, "CountValue", 0);
            petItemCount.cleanType = tableFile.GetInteger(i, "CleanType", 0);

            _dicPetItemCount.Add(petItemCount.CountGroup, petItemCount);
        }

        return true;
    }

    /// <summary>
    /// Data rows start at row 2. Rows go into a list because many may share a CountGroup or an item
    /// type. An ItemID with fewer than four parts leaves mItemIndex unassigned.
    /// </summary>
    private static bool LoadPetItemCountInfo(TextAsset txtAsset)
    {
        TabFileEx tableFile = new TabFileEx(txtAsset.bytes);

        int rows = tableFile.GetHeight();
        lisPetItemCountInfo.Clear();

        for (int i = 2; i <= rows; i++)
        {
            PetItemInfo petItemInfo = new PetItemInfo();

            petItemInfo.CountGroup = tableFile.GetInteger(i, "CountGroup", 0);

            string[] itemIndex = tableFile.GetString(i, "ItemID", "").Split(',');
            if (itemIndex.Length >= 4)
            {
                petItemInfo.mItemIndex = ItemIndex.CreateNew(int.Parse(itemIndex[0]), int.Parse(itemIndex[1]), int.Parse(itemIndex[2]), int.Parse(itemIndex[3]));
            }

            petItemInfo.nItemType = tableFile.GetInteger(i, "ItemType", 0);
            petItemInfo.nRaceNeed = tableFile.GetInteger(i, "RaceNeed", 0);
            petItemInfo.nValue = tableFile.GetInteger(i, "Value", 0);
            petItemInfo.nLevelNeed = tableFile.GetInteger(i, "LevelNeed", 0);

            lisPetItemCountInfo.Add(petItemInfo);
        }

        return true;
    }

    #endregion

    #region 技能分组表
    /// <summary>
    /// Data rows start at row 3. Each row appends its SkillID to its group's list, so a group's
    /// skills keep row order; empty cells give -1.
    /// </summary>
    private static bool LoadSkillIDByGroupID(TextAsset txtAsset)
    {
        TabFileEx tableFile = new TabFileEx(txtAsset.bytes);
        int rows = tableFile.GetHeight();

        _skillGroup.Clear();

        for (int i = 3; i <= rows; i++)
        {
            int GroupID = tableFile.GetInteger(i, "GroupID", -1);
            int SkillID = tableFile.GetInteger(i, "SkillID", -1);

            if (_skillGroup.ContainsKey(GroupID))
            {
                _skillGroup[GroupID].Add(SkillID);
            }
            else
            {
                List<int> skils = new List<int>();
                skils.Add(SkillID);

                _skillGroup.Add(GroupID, skils);
            }
        }

        return true;
    }
    #endregion

    #region 升级表
    /// <summary>
    /// Maps each level to the experience it needs; GetPetNeedExpByLevel and GetPetNextLevel read
    /// it.
    /// </summary>
    private static Dictionary<int, long> _dicPetLevelInfo = new Dictionary<int, long>();

    /// <summary>
    /// Data rows start at row 2. NeedExp is read as a long through GetLongValue, and a repeated
    /// Level makes Add throw.
    /// </summary>
    private static bool LoadLevelInfo(TextAsset txtAsset)
    {
        TabFileEx petLevelInfoTab = new TabFileEx(txtAsset.bytes);

        int rows = petLevelInfoTab.GetHeight();
        _dicPetLevelInfo.Clear();

        for (int i = 2; i <= rows; i++)
        {
            int level = petLevelInfoTab.GetInteger(i, "Level", 0);
            long Exp = petLevelInfoTab.GetLongValue(i, "NeedExp", 0);
            _dicPetLevelInfo.Add(level, Exp);
        }

        return true;
    }
    #endregion

    #region 技能设置 
    /// <summary>
    /// Data rows start at row 2 and are keyed by SkillID. An empty SkillID cell gives -1, so two
    /// such rows collide in Add.
    /// </summary>
    private static bool LoadSkill(TextAsset txtAsset)
    {
        TabFileEx tableFile = new TabFileEx(txtAsset.bytes);
        int rows = tableFile.GetHeight();

        _dicPetSkillSetData.Clear();

        //由第二行开始读取
        for (int i = 2; i <= rows; i++)
        {
            PetsSetting.PetSkillSet data = new PetsSetting.PetSkillSet();
            data.skillId = tableFile.GetInteger(i, "SkillID", -1);
            data.skillType = tableFile.GetInteger(i, "SkillType", -1);

            //互斥表
            string mutext = tableFile.GetString(i, "MutexID", "");
            // Every part of MutexID must parse as an int, so a trailing comma throws; repeated ids
            // collapse in the HashSet.
            if (!string.IsNullOrEmpty(mutext))
            {
                string[] sub = mutext.Split(',');
                foreach (var id in sub)
                {
                    int xx = int.Parse(id);
                    data.mutextId.Add(xx);
                }
            }

            //消耗道具
            string[] itemIndex = tableFile.GetString(i, "LearnItem", "").Split(',');
            if (itemIndex.Length >= 4)
            {
                data.mLearnItem = ItemIndex.CreateNew(int.Parse(itemIndex[0]), int.Parse(itemIndex[1]), int.Parse(itemIndex[2]), int.Parse(itemIndex[3]));
            }

            //是否分解学习
            data.nLearnable = tableFile.GetInteger(i, "Learnable", 0);

            //高级或基础技能
            data.highLevel = tableFile.GetInteger(i, "HighLevel", 0);

            data.rankValue = tableFile.GetInteger(i, "RankValue", 0);

            _dicPetSkillSetData.Add(data.skillId, data);
        }

        return true;
    }
    #endregion
    #endregion


    #region 符印系统
    #region 符印技能
    /// <summary>
    /// A skill tied to a name group that becomes available at a required flag level, with the id of
    /// its effect skill.
    /// </summary>
    public class PetFlagSkill : System.IComparable
    {
        public int nNameGroup;
        public int nFlagLevelNeed;
        public int nSkillID;
        public int nEffectSkillID;

        /// <summary>
        /// Orders by nFlagLevelNeed ascending, and equal levels compare as 0. Casting and error
        /// handling match PetsData.CompareTo.
        /// </summary>
        public int CompareTo(object obj)
        {
            int ret = 0;
            try
            {
                PetFlagSkill other = (PetFlagSkill)obj;

                if (nFlagLevelNeed > other.nFlagLevelNeed)
                {
                    ret = 1;
                }
                else if (nFlagLevelNeed < other.nFlagLevelNeed)
                {
                    ret = -1;
                }

                return ret;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("比較異常", ex.InnerException);
            }
        }
    }

    static List<PetFlagSkill> listPetFlagSkill = new List<PetFlagSkill>();

    /// <summary>
    /// 获取符印技能列表
    /// </summary>
    public static List<PetFlagSkill> GetFlagSkillList(int groupId)
    {
        // Filters by name group into a new list and sorts it so the lowest required flag level
        // comes first; an unknown group gives an empty list.
        List<PetFlagSkill> flagSkills = new List<PetFlagSkill>();
        for (int i = 0; i < listPetFlagSkill.Count; i++)
        {
            if (listPetFlagSkill[i].nNameGroup == groupId)
            {
                flagSkills.Add(listPetFlagSkill[i]);
            }
        }

        flagSkills.Sort();
        return flagSkills;

    }

    #endregion

    #region 符印

    /// <summary>
    /// 符印类
    /// </summary>
    public class PetFlag
    {
        /// <summary>
        /// Key in dicPetFlag, read from FlagID.
        /// </summary>
        public int nFlagId;
        public int nFlagType;
        public int nFlagLevel;
        /// <summary>
        /// Only the last non-empty semicolon entry of CostItem ends up here; it stays null when the
        /// cell is empty.
        /// </summary>
        public CommonMaterialData mCostItem;
        public int nPetFightPower;
        public int nMasterFightPower;
        public int nLevelUpTo;
        public int nNeedValue;
        public List<MagicAttrib> listPetMagic = new List<MagicAttrib>();//宠物属性
        public List<MagicAttrib> listMasterMagic = new List<MagicAttrib>();//人物属性
    }

    /// <summary>
    /// Maps each FlagID to its flag; filled by LoadPetFlag and enumerated by GetFlagListInBag.
    /// </summary>
    static Dictionary<int, PetFlag> dicPetFlag = new Dictionary<int, PetFlag>();

    /// <summary>
    /// 获取符印相信信息
    /// </summary>
    public static PetFlag GetPetFlagById(int id)
    {
        // Returns null for an unknown flag id.
        if (dicPetFlag.ContainsKey(id))
        {
            return dicPetFlag[id];
        }

        return null;
    }
    #endregion

    #region 神兵表

    /// <summary>
    /// 神兵
    /// </summary>
    public class PetWeapon
    {
        /// <summary>
        /// Together with nWeaponLevel, this identifies a row for GetPetWeaponByGroupAndLv.
        /// </summary>
        public int nNameGroup;
        public int nWeaponLevel;
        public string mIcon;
        public string mNameColor;
        public int nMasterPoint;
        public int nPetPoint;
        /// <summary>
        /// Only the last non-empty semicolon entry of LevelUpCost ends up here.
        /// </summary>
        public CommonMaterialData mLevelUpCost;
        public string weaponName;//神兵名

        public int nPetFightPower;//宠物战力加成

        public int nMasterFightPower;//人物战力加成

        public List<MagicAttrib> listPetMagic = new List<MagicAttrib>();//宠物属性
        public List<MagicAttrib> listMasterMagic = new List<MagicAttrib>();//人物属性
    }

    /// <summary>
    /// Weapon rows in file order, scanned linearly by group and level.
    /// </summary>
    static List<PetWeapon> listPetWeapon = new List<PetWeapon>();

    /// <summary>
    /// 通过group与nwpnLevel获取服饰信息
    /// </summary>
    public static PetWeapon GetPetWeaponByGroupAndLv(int nGroup, int lv)
    {
        // Returns the first row matching both the group and the level, or null.
        for (int i = 0; i < listPetWeapon.Count; i++)
        {
            if (listPetWeapon[i].nNameGroup == nGroup && listPetWeapon[i].nWeaponLevel == lv)
            {
                return listPetWeapon[i];
            }
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Data rows start at row 2 and are keyed by FlagID, so a repeated id throws. Three pet and
    /// three master attributes are added to every flag, even when their name cells are empty. Pet
    /// attribute names come from PetMagicNName, while their values come from the MagicNValue1 to
    /// MagicNValue3 columns.
    /// </summary>
    private static bool LoadPetFlag(TextAsset txtAsset)
    {
        TabFileEx tableFile = new TabFileEx(txtAsset.bytes);
        int rows = tableFile.GetHeight();
        dicPetFlag.Clear();

        for (int i = 2; i <= rows; i++)
        {
            PetFlag data = new PetFlag();

            //nFlagID
            data.nFlagId = tableFile.GetInteger(i, "FlagID");
            //nFlagType
            data.nFlagType = tableFile.GetInteger(i, "FlagType");
            //nFlagLevel
            data.nFlagLevel = tableFile.GetInteger(i, "FlagLevel");

            string costitem = tableFile.GetString(i, "CostItem");
            if (!string.IsNullOrEmpty(costitem))
            {
                // Each non-empty entry is parsed and assigned in turn, so each assignment replaces
                // the previous one; "A;B" leaves B.
                string[] itemArray = costitem.Split(';');
                for (int j = 0; j < itemArray.Length; j++)
                {
                    if (!string.IsNullOrEmpty(itemArray[j]))
                    {
                        data.mCostItem = ItemSetting.ParseCommonItemData(itemArray[j].Split(','));
                    }
                }
            }

            //宠物属性
            for (int j = 1; j <= 3; j++)
            {
                string strName = tableFile.GetString(i, string.Format("PetMagic{0}Name", j));
                int nVal1 = tableFile.GetInteger(i, string.Format("Magic{0}Value1", j));
                int nVal2 = tableFile.GetInteger(i, string.Format("Magic{0}Value2", j));
                int nVal3 = tableFile.GetInteger(i, string.Format("Magic{0}Value3", j));
                MagicAttrib petmagic = new MagicAttrib(MagicDesc.GetIdFormString(strName), nVal1, nVal2, nVal3);
                data.listPetMagic.Add(petmagic);
            }

            //人物属性
            for (int j = 1; j <= 3; j++)
            {
                string strName = tableFile.GetString(i, string.Format("MasterMagic{0}Name", j));
                int nVal1 = tableFile.GetInteger(i, string.Format("MasterMagic{0}Value1", j));
                int nVal2 = tableFile.GetInteger(i, string.Format("MasterMagic{0}Value2", j));
                int nVal3 = tableFile.GetInteger(i, string.Format("MasterMagic{0}Value3", j));
                MagicAttrib petmagic = new MagicAttrib(MagicDesc.GetIdFormString(strName), nVal1, nVal2, nVal3);
                data.listMasterMagic.Add(petmagic);
            }

            //nPetFightPower
            data.nPetFightPower = tableFile.GetInteger(i, "PetFightPower");
            //nMasterFightPower
            data.nMasterFightPower = tableFile.GetInteger(i, "MasterFightPower");
            //nLevelUpTo
            data.nLevelUpTo = tableFile.GetInteger(i, "LevelUpTo");
            //NeedValue
            data.nNeedValue = tableFile.GetInteger(i, "NeedValue");

            dicPetFlag.Add(data.nFlagId, data);
        }

        return true;
    }

    /// <summary>
    /// Parses Petweapon rows the same way LoadPetFlag parses flags, with three pet and three master
    /// attributes per row. Rows are kept in a list in file order rather than keyed, so repeated
    /// group and level pairs do not throw, and GetPetWeaponByGroupAndLv returns the first.
    /// </summary>
    private static bool LoadPetWeapon(TextAsset txtAsset)
    {
        TabFileEx tableFile = new TabFileEx(txtAsset.bytes);
        int rows = tableFile.GetHeight();
        listPetWeapon.Clear();

        for (int i = 2; i <= rows; i++)
        {
            PetWeapon data = new PetWeapon();

            data.nNameGroup = tableFile.GetInteger(i, "NamegroupID");

            data.nWeaponLevel = tableFile.GetInteger(i, "WeaponLevel");
            data.mIcon = tableFile.GetString(i, "Icon");
            data.mNameColor = tableFile.GetString(i, "NameColor");
            data.nMasterPoint = tableFile.GetInteger(i, "Masterpoint");
            data.nPetPoint = tableFile.GetInteger(i, "Petpoint");

            string costitem = tableFile.GetString(i, "LevelUpCost");
            if (!string.IsNullOrEmpty(costitem))
            {
                string[] itemArray = costitem.Split(';');
                for (int j = 0; j < itemArray.Length; j++)
                {
                    if (!string.IsNullOrEmpty(itemArray[j]))
                    {
                        data.mLevelUpCost = ItemSetting.ParseCommonItemData(itemArray[j].Split(','));
                    }
                }
            }

            //宠物属性
            for (int j = 1; j <= 3; j++)
            {
                string strName = tableFile.GetString(i, string.Format("PetMagic{0}Name", j));
                int nVal1 = tableFile.GetInteger(i, string.Format("Magic{0}Value1", j));
                int nVal2 = tableFile.GetInteger(i, string.Format("Magic{0}Value2", j));
                int nVal3 = tableFile.GetInteger(i, string.Format("Magic{0}Value3", j));
                MagicAttrib petmagic = new MagicAttrib(MagicDesc.GetIdFormString(strName), nVal1, nVal2, nVal3);
                data.listPetMagic.Add(petmagic);
            }

            //人物属性
            for (int j = 1; j <= 3; j++)
            {
                string strName = tableFile.GetString(i, string.Format("MasterMagic{0}Name", j));
                int nVal1 = tableFile.GetInteger(i, string.Format("MasterMagic{0}Value1", j));
                int nVal2 = tableFile.GetInteger(i, string.Format("MasterMagic{0}Value2", j));
                int nVal3 = tableFile.GetInteger(i, string.Format("MasterMagic{0}Value3", j));
                MagicAttrib petmagic = new MagicAttrib(MagicDesc.GetIdFormString(strName), nVal1, nVal2, nVal3);
                data.listMasterMagic.Add(petmagic);
            }


            data.nPetFightPower = tableFile.GetInteger(i, "PetFightPower");
            data.nMasterFightPower = tableFile.GetInteger(i, "MasterFightPower");

            data.weaponName = tableFile.GetString(i, "Name");

            listPetWeapon.Add(data);
        }

        return true;
    }

    /// <summary>
    /// Data rows start at row 2 and are kept in file order; GetFlagSkillList filters and sorts them
    /// when read.
    /// </summary>
    private static bool LoadPetFlagSkill(TextAsset txtAsset)
    {

        TabFileEx tableFile = new TabFileEx(txtAsset.bytes);
        int rows = tableFile.GetHeight();
        listPetFlagSkill.Clear();

        for (int i = 2; i <= rows; i++)
        {
            PetFlagSkill data = new PetFlagSkill();

            data.nNameGroup = tableFile.GetInteger(i, "NamegroupID");

            data.nFlagLevelNeed = tableFile.GetInteger(i, "FlagLevelNeed");

            data.nSkillID = tableFile.GetInteger(i, "SkillID");

            data.nEffectSkillID = tableFile.GetInteger(i, "EffectSkillID");

            listPetFlagSkill.Add(data);
        }

        return true;
    }

    /// <summary>
    /// Gives each name group a block of PetFlag_SlotCount task ids, with groups counted from 1.
    /// With 6 slots, group 1 slot 0 gives 0 and group 3 slot 2 gives 12 + 2 = 14. Slots are not
    /// range-checked, so a slot of 6 or more lands in the next group's block.
    /// </summary>
    public static int GetTaskId(int nNameGroup, int nFlagSlotId)
    {
        return (nNameGroup - 1) * PetFlag_SlotCount + nFlagSlotId;
    }

    /// <summary>
    /// 取得格子中符印列表
    /// </summary>
    public static List<PetFlag> GetFlagListInBag(int flagType)
    {
        // Keeps flags of the requested type whose CostItem is in the bag with a count above 0.
        // Every flag of that type must have a CostItem, since its itemIndex is read for each one.
        // The result follows dictionary enumeration order and is not sorted.
        List<PetFlag> mPetFlagList = new List<PetFlag>();
        foreach (var petflag in dicPetFlag)
        {
            if (petflag.Value.nFlagType == flagType && ItemManager.instance.GetItemNumInBag(petflag.Value.mCostItem.itemIndex) > 0)
            {
                mPetFlagList.Add(petflag.Value);
            }
        }
        return mPetFlagList;
    }

    #endregion
}
