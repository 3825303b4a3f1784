using System;
using System.Collections.Generic;
using System.Reflection;
using LuaInterface;

/// <summary>
/// The item tables. TableMgr hands every item and equipment table to Load (by its name) and the
/// resource name table to LoadResNameToId; the rest of the client asks here for an item's data by
/// its index (genre, detail type, particular, level) and for the equipment tables' costs and
/// values. A row's columns are named after the fields they fill; a list column holds its numbers
/// separated by ',' (a BPT_RANGE column holds "min,max").
/// </summary>
public class ItemSetting
{
    public struct BPT_RANGE
    {
        public int nMin;
        public int nMax;
    }

    /// <summary>One attribute of an item: its magic attribute, its value ranges and its growth row.</summary>
    public class BPT_ATTR
    {
        public int nAttrib;
        public BPT_RANGE[] aryRange;
        public int growID;
    }

    /// <summary>One requirement to use an equipment (level, faction...).</summary>
    public struct BPT_EQUIP_REQATTR
    {
        public KE_ITEM_REQUIREMENT eType;
        public int nValue;
    }

    /// <summary>The data every item has.</summary>
    public class BASICPROP_BASEDATA
    {
        public int nItemGenre;
        public int nDetailType;
        public int nParticular;
        public int nLevel;
        public string szName;
        public string szKind;
        public string szClass;
        public string szIntro;
        public string szIconImage;
        public PropQuality mPropQuality;
        public int nPrice;
        public int nEnhanceLimit;
        /// <summary>The currency and amount it is bought with.</summary>
        public eCurrencyType reqCurrencyType;
        public int reqCurrencyNum;
        public int[] aryExtParam;
        /// <summary>The recipes that make this item (filled by LifeSkillManager).</summary>
        public LinkedList<Recipe> ProduceRecipes;
    }

    public class BASICPROP_EQUIPMENT : BASICPROP_BASEDATA
    {
        public BPT_EQUIP_REQATTR[] aryReq;
        public BPT_ATTR[] aryBasic;
        public BPT_ATTR[] aryEnh;
        public BPT_RANGE slotNum;
        public int nRATypeID;
        public int nRALevelID;
        public int nRANumLimit;
        public string szSkillDec;
        /// <summary>The model resource names for a male and a female player.</summary>
        public string szResMale;
        public string szResFemale;
        /// <summary>
        /// The two currencies given back when the equipment is recycled: rows of (currency type,
        /// amount), a type of -1 for none.
        /// </summary>
        public int[,] aryEquipRecoverCurrency = { { -1, 0 }, { -1, 0 } };
        /// <summary>The material the equipment is made from, if any.</summary>
        public CommonMaterialData? StuffMaterial;
    }

    /// <summary>Equipment of a suite (goldequip, greenequip).</summary>
    public class BASICPROP_EQUIP_SUITE : BASICPROP_EQUIPMENT
    {
        public int nSuiteID;
    }

    public class BASICPROP_OTHER : BASICPROP_BASEDATA
    {
        public int nReqLevel;
        public int nStackMax;
        public int nCDType;
    }

    public class BASICPROP_GEM : BASICPROP_OTHER
    {
        public int[] arySlotEquipPos;
        public bool bOnlyOne;
        public string szHelp;
    }

    /// <summary>One bonus of a suite: worn pieces needed, attribute and its values.</summary>
    public class SUITE_ATTR
    {
        public int nNum;
        public MAGIC_ATTRIB nAttrib;
        public int[] aryValue;
    }

    public class BASICPROP_SUITEINFO
    {
        public int nSuiteID;
        public string szName;
        public SUITE_ATTR[] arySuite;
        public List<ItemIndex> aryParts = new List<ItemIndex>();
    }

    /// <summary>Raising an equipment's star: success rate, materials and the stars kept on failure.</summary>
    public class EquipStarInfo
    {
        public int mSuccessRate;
        public int mFailureMinStar;
        public int mFailureMaxStar;
        public int mNeedBindMoneyNum;
        public List<CommonMaterialData> mMaterials = new List<CommonMaterialData>();
        public List<CommonMaterialData> mCycleMaterials = new List<CommonMaterialData>();
    }

    static readonly Dictionary<ItemIndex, BASICPROP_BASEDATA> sItems = new Dictionary<ItemIndex, BASICPROP_BASEDATA>();
    static readonly Dictionary<int, BASICPROP_SUITEINFO> sSuites = new Dictionary<int, BASICPROP_SUITEINFO>();
    static readonly Dictionary<int, int> sCDTimes = new Dictionary<int, int>();
    static readonly Dictionary<string, int> sBatchUse = new Dictionary<string, int>();
    static readonly Dictionary<int, List<int>> sLvlDiff = new Dictionary<int, List<int>>();
    static readonly Dictionary<long, BPT_RANGE> sGrowth = new Dictionary<long, BPT_RANGE>();
    static readonly Dictionary<long, EquipStarInfo> sStars = new Dictionary<long, EquipStarInfo>();
    static readonly Dictionary<long, int> sRefineCost = new Dictionary<long, int>();
    static readonly Dictionary<long, List<CommonMaterialData>> sSlotCost = new Dictionary<long, List<CommonMaterialData>>();
    static readonly Dictionary<ItemIndex, List<CommonMaterialData>> sGemCost = new Dictionary<ItemIndex, List<CommonMaterialData>>();
    static readonly Dictionary<ItemIndex, int> sGemLvlLimit = new Dictionary<ItemIndex, int>();
    static readonly SortedDictionary<int, int> sGemLvlByPlayer = new SortedDictionary<int, int>();
    static readonly SortedDictionary<int, List<CommonMaterialData>> sRepairCost = new SortedDictionary<int, List<CommonMaterialData>>();
    static readonly Dictionary<long, BPT_RANGE> sInherit = new Dictionary<long, BPT_RANGE>();
    static readonly Dictionary<int, WrapItemShowData> sWrapShow = new Dictionary<int, WrapItemShowData>();
    static readonly Dictionary<string, int> sResName2Id = new Dictionary<string, int>();
    static readonly Dictionary<long, string[]> sResId2Names = new Dictionary<long, string[]>();

    static long Key(int a, int b) { return ((long)a << 32) | (uint)b; }

    /// <summary>
    /// Reads one item table (the name tells which) into the lookups.
    /// </summary>
    public static void Load(string name, byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        int height = file.GetHeight();
        // Data rows start at row 3 and the height is inclusive, as in the other tables.
        for (int i = 3; i <= height; i++)
        {
            switch (name)
            {
                case "meleeweapon": case "rangeweapon": case "armor": case "amulet": case "belt": case "boots":
                case "cuff": case "helm": case "necklace": case "pendant": case "ring": case "mask": case "chop":
                case "mantle": case "horse":
                    AddItem(ReadRow<BASICPROP_EQUIPMENT>(file, i));
                    break;
                case "goldequip": case "greenequip":
                    BASICPROP_EQUIP_SUITE suite = ReadRow<BASICPROP_EQUIP_SUITE>(file, i);
                    AddItem(suite);
                    GetOrAddSuite(suite.nSuiteID).aryParts.Add(IndexOf(suite));
                    break;
                case "goldinfo": case "greeninfo":
                    BASICPROP_SUITEINFO info = GetOrAddSuite(file.GetInteger(i, "nSuiteID", 0));
                    info.szName = file.GetString(i, "szName", "");
                    List<SUITE_ATTR> attrs = new List<SUITE_ATTR>();
                    // Bonus n: worn pieces nNum{n}, attribute nAttrib{n}, values aryValue{n}.
                    for (int n = 1; file.GetInteger(i, "nNum" + n, 0) > 0; n++)
                    {
                        attrs.Add(new SUITE_ATTR
                        {
                            nNum = file.GetInteger(i, "nNum" + n, 0),
                            nAttrib = (MAGIC_ATTRIB)file.GetInteger(i, "nAttrib" + n, 0),
                            aryValue = ParseInts(file.GetString(i, "aryValue" + n, "")),
                        });
                    }
                    info.arySuite = attrs.ToArray();
                    break;
                case "gem":
                    AddItem(ReadRow<BASICPROP_GEM>(file, i));
                    break;
                case "scriptitem": case "medicine": case "skillitem": case "token": case "book": case "zhen":
                case "signet": case "taskquest":
                    AddItem(ReadRow<BASICPROP_OTHER>(file, i));
                    break;
                case "cdtype":
                    sCDTimes[file.GetInteger(i, "nCDType", 0)] = file.GetInteger(i, "nTime", 0);
                    break;
                case "batchuse":
                    sBatchUse[file.GetString(i, "szClass", "")] = file.GetInteger(i, "nCount", 0);
                    break;
                case "equiplvldiff":
                    sLvlDiff[file.GetInteger(i, "nLevel", 0)] = new List<int>(ParseInts(file.GetString(i, "aryLevel", "")));
                    break;
                case "attribgrow":
                    sGrowth[Key(file.GetInteger(i, "growID", 0), file.GetInteger(i, "nLevel", 0))] = ParseRange(file.GetString(i, "range", ""));
                    break;
                case "enhanceinfo":
                    sStars[Key(file.GetInteger(i, "nDetailType", 0), file.GetInteger(i, "nStar", 0))] = new EquipStarInfo
                    {
                        mSuccessRate = file.GetInteger(i, "mSuccessRate", 0),
                        mFailureMinStar = file.GetInteger(i, "mFailureMinStar", 0),
                        mFailureMaxStar = file.GetInteger(i, "mFailureMaxStar", 0),
                        mNeedBindMoneyNum = file.GetInteger(i, "mNeedBindMoneyNum", 0),
                        mMaterials = ParseMaterials(file.GetString(i, "mMaterials", "")),
                        mCycleMaterials = ParseMaterials(file.GetString(i, "mCycleMaterials", "")),
                    };
                    break;
                case "succinctinfo":
                    sRefineCost[Key(file.GetInteger(i, "nLevel", 0), file.GetInteger(i, "nDiff", 0))] = file.GetInteger(i, "nCost", 0);
                    break;
                case "opensketcost":
                    sSlotCost[Key(file.GetInteger(i, "nLevel", 0), file.GetInteger(i, "nSlot", 0))] = ParseMaterials(file.GetString(i, "cost", ""));
                    break;
                case "gemuplevelcost":
                    ItemIndex gem;
                    if (ItemIndex.TryGetItemIndex(file.GetString(i, "gem", ""), out gem))
                    {
                        sGemCost[gem] = ParseMaterials(file.GetString(i, "cost", ""));
                        sGemLvlLimit[gem] = file.GetInteger(i, "nReqLevel", 0);
                    }
                    sGemLvlByPlayer[file.GetInteger(i, "nPlayerLevel", 0)] = file.GetInteger(i, "nGemLevel", 0);
                    break;
                case "repairequip":
                    sRepairCost[file.GetInteger(i, "nLevel", 0)] = ParseMaterials(file.GetString(i, "cost", ""));
                    break;
                case "equipinherit":
                    sInherit[Key(file.GetInteger(i, "nDetailType", 0), file.GetInteger(i, "nEnhance", 0))] = ParseRange(file.GetString(i, "range", ""));
                    break;
                case "warpitemshow":
                    WrapItemShowData show = new WrapItemShowData
                    {
                        WrapTypeId = file.GetInteger(i, "WrapTypeId", 0),
                        NeedCount = file.GetInteger(i, "NeedCount", 0),
                        AbName = file.GetString(i, "AbName", ""),
                        ResName = file.GetString(i, "ResName", ""),
                        Fieldofview = file.GetFloat(i, "Fieldofview", 0),
                    };
                    sWrapShow[show.WrapTypeId] = show;
                    break;
            }
        }
    }

    static void AddItem(BASICPROP_BASEDATA info)
    {
        sItems[IndexOf(info)] = info;
    }

    static ItemIndex IndexOf(BASICPROP_BASEDATA info)
    {
        return ItemIndex.CreateNew(info.nItemGenre, info.nDetailType, info.nParticular, info.nLevel);
    }

    static BASICPROP_SUITEINFO GetOrAddSuite(int id)
    {
        BASICPROP_SUITEINFO info;
        if (!sSuites.TryGetValue(id, out info))
        {
            info = new BASICPROP_SUITEINFO { nSuiteID = id, arySuite = new SUITE_ATTR[0] };
            sSuites[id] = info;
        }
        return info;
    }

    /// <summary>
    /// Fills the row's object from the columns named after its fields: numbers, text, flags, lists
    /// of numbers, ranges, requirements ("type,value;...") and attributes ("attrib,min,max,growID;...").
    /// </summary>
    static T ReadRow<T>(TabFileEx file, int row) where T : new()
    {
        T obj = new T();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            string s = file.GetString(row, f.Name, "");
            Type t = f.FieldType;
            // An empty text column is an empty text, an empty list column an empty list (the
            // callers compare szClass and walk aryEnh and the like).
            if (t == typeof(string)) f.SetValue(obj, s);
            else if (string.IsNullOrEmpty(s) && t.IsArray && t.GetArrayRank() == 1) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
            else if (string.IsNullOrEmpty(s)) continue;
            else if (t == typeof(int)) f.SetValue(obj, ParseInt(s));
            else if (t == typeof(bool)) f.SetValue(obj, ParseInt(s) != 0);
            else if (t.IsEnum) f.SetValue(obj, Enum.ToObject(t, ParseInt(s)));
            else if (t == typeof(int[])) f.SetValue(obj, ParseInts(s));
            else if (t == typeof(BPT_RANGE)) f.SetValue(obj, ParseRange(s));
            else if (t == typeof(CommonMaterialData?)) f.SetValue(obj, (CommonMaterialData?)ParseCommonMaterialData(s.Split(',')));
            else if (t == typeof(BPT_EQUIP_REQATTR[]))
            {
                List<BPT_EQUIP_REQATTR> reqs = new List<BPT_EQUIP_REQATTR>();
                foreach (string part in s.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int[] v = ParseInts(part);
                    if (v.Length >= 2) reqs.Add(new BPT_EQUIP_REQATTR { eType = (KE_ITEM_REQUIREMENT)v[0], nValue = v[1] });
                }
                f.SetValue(obj, reqs.ToArray());
            }
            else if (t == typeof(BPT_ATTR[]))
            {
                List<BPT_ATTR> attrs = new List<BPT_ATTR>();
                foreach (string part in s.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int[] v = ParseInts(part);
                    if (v.Length < 3) continue;
                    attrs.Add(new BPT_ATTR { nAttrib = v[0], aryRange = new[] { new BPT_RANGE { nMin = v[1], nMax = v[2] } }, growID = v.Length > 3 ? v[3] : 0 });
                }
                f.SetValue(obj, attrs.ToArray());
            }
            else if (t == typeof(int[,]))
            {
                string[] rows = s.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                int[,] grid = new int[Math.Max(2, rows.Length), 2];
                for (int r = 0; r < grid.GetLength(0); r++)
                {
                    int[] v = r < rows.Length ? ParseInts(rows[r]) : new int[0];
                    grid[r, 0] = v.Length > 0 ? v[0] : -1;
                    grid[r, 1] = v.Length > 1 ? v[1] : 0;
                }
                f.SetValue(obj, grid);
            }
        }
        return obj;
    }

    static int ParseInt(string s)
    {
        int v;
        int.TryParse(s.Trim(), out v);
        return v;
    }

    static int[] ParseInts(string s)
    {
        if (string.IsNullOrEmpty(s)) return new int[0];
        string[] parts = s.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        int[] v = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++) v[i] = ParseInt(parts[i]);
        return v;
    }

    static BPT_RANGE ParseRange(string s)
    {
        int[] v = ParseInts(s);
        return new BPT_RANGE { nMin = v.Length > 0 ? v[0] : 0, nMax = v.Length > 1 ? v[1] : (v.Length > 0 ? v[0] : 0) };
    }

    /// <summary>Materials "type,...;type,..." as ParseCommonMaterialData reads each.</summary>
    public static List<CommonMaterialData> ParseMaterials(string s)
    {
        List<CommonMaterialData> list = new List<CommonMaterialData>();
        foreach (string part in s.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            list.Add(ParseCommonMaterialData(part.Split(',')));
        }
        return list;
    }

    /// <summary>
    /// The data of the item of this index, as T (null when there is none or it is of another kind).
    /// </summary>
    public static T Get<T>(ItemIndex index) where T : BASICPROP_BASEDATA
    {
        BASICPROP_BASEDATA info;
        sItems.TryGetValue(index, out info);
        return info as T;
    }

    /// <summary>A new item (not the player's) of this index.</summary>
    public static Item CreateItem(ItemIndex itemIndex)
    {
        return Item.CreateItem(itemIndex);
    }

    /// <summary>
    /// A reward or cost: "type,num" for money, "type,genre,detail,particular,level,num" for an item
    /// (type is an eRewardType).
    /// </summary>
    public static CommonMaterialData ParseCommonMaterialData(string[] data)
    {
        CommonMaterialData m = new CommonMaterialData();
        if (data == null || data.Length == 0) return m;
        m.materialType = (eRewardType)ParseInt(data[0]);
        if (m.materialType == eRewardType.REWARD_Type_Item)
        {
            if (data.Length >= 5) m.itemIndex = ItemIndex.CreateNew(ParseInt(data[1]), ParseInt(data[2]), ParseInt(data[3]), ParseInt(data[4]));
            m.materialNum = data.Length >= 6 ? ParseInt(data[5]) : 1;
        }
        else if (data.Length >= 2)
        {
            m.materialNum = ParseInt(data[1]);
        }
        return m;
    }

    /// <summary>An item and its number: "genre,detail,particular,level,num".</summary>
    public static CommonMaterialData ParseCommonItemData(string[] data)
    {
        CommonMaterialData m = new CommonMaterialData();
        m.materialType = eRewardType.REWARD_Type_Item;
        if (data != null && data.Length >= 4)
        {
            m.itemIndex = ItemIndex.CreateNew(ParseInt(data[0]), ParseInt(data[1]), ParseInt(data[2]), ParseInt(data[3]));
            m.materialNum = data.Length >= 5 ? ParseInt(data[4]) : 1;
        }
        return m;
    }

    /// <summary>The same as ParseCommonMaterialData, from a Lua array {type, ...}.</summary>
    public static CommonMaterialData ParseItemByLua(LuaTable table)
    {
        if (table == null) return new CommonMaterialData();
        string[] data = new string[table.Count];
        for (int i = 0; i < data.Length; i++)
        {
            object v = table[i + 1];
            data[i] = v == null ? "0" : Convert.ToInt32(v).ToString();
        }
        return ParseCommonMaterialData(data);
    }

    /// <summary>The cooldown (seconds) of a cooldown type.</summary>
    public static int GetCDTime(int cdType)
    {
        int t;
        return sCDTimes.TryGetValue(cdType, out t) ? t : 0;
    }

    /// <summary>
    /// How many items of this class (szClass) one batch use may take at most; 0 when the class
    /// cannot be used in batches.
    /// </summary>
    public static int GetBatchUseCnt(string szClass)
    {
        int n;
        return szClass != null && sBatchUse.TryGetValue(szClass, out n) ? n : 0;
    }

    public static BASICPROP_SUITEINFO GetSuiteInfo(int id)
    {
        BASICPROP_SUITEINFO info;
        sSuites.TryGetValue(id, out info);
        return info;
    }

    /// <summary>The pieces of a suite.</summary>
    public static List<ItemIndex> GetSuiteList(int id)
    {
        BASICPROP_SUITEINFO info = GetSuiteInfo(id);
        return info == null ? new List<ItemIndex>() : info.aryParts;
    }

    /// <summary>The level steps of equipment of this level.</summary>
    public static List<int> GetEquipLvlDiff(int equipLevel)
    {
        List<int> list;
        return sLvlDiff.TryGetValue(equipLevel, out list) ? list : new List<int>();
    }

    /// <summary>The bonus of a growth row at a growth (enhance) level.</summary>
    public static BPT_RANGE GetGrowthValue(int id, int growthLevel)
    {
        BPT_RANGE r;
        sGrowth.TryGetValue(Key(id, growthLevel), out r);
        return r;
    }

    /// <summary>Raising equipment of this detail type (part) to this star level; null past the top.</summary>
    public static EquipStarInfo GetEquipStarInfo(int detailType, int star)
    {
        EquipStarInfo info;
        sStars.TryGetValue(Key(detailType, star), out info);
        return info;
    }

    /// <summary>The cost to refine an attribute of this level on equipment levelDiff levels away from it.</summary>
    public static int GetEquipRefineCost(int attribLevel, int levelDiff)
    {
        int c;
        return sRefineCost.TryGetValue(Key(attribLevel, levelDiff), out c) ? c : 0;
    }

    /// <summary>The cost to open gem slot number slot (from 1) of equipment of this level.</summary>
    public static List<CommonMaterialData> GetEquipOpenSlotCost(int equipLevel, int slot)
    {
        List<CommonMaterialData> list;
        return sSlotCost.TryGetValue(Key(equipLevel, slot), out list) ? list : new List<CommonMaterialData>();
    }

    public static List<CommonMaterialData> GetGemUpgradeCost(ItemIndex index)
    {
        List<CommonMaterialData> list;
        return sGemCost.TryGetValue(index, out list) ? list : new List<CommonMaterialData>();
    }

    public static int GetGemUpgradeLvlLimit(ItemIndex index)
    {
        int l;
        return sGemLvlLimit.TryGetValue(index, out l) ? l : 0;
    }

    /// <summary>The highest gem level a player of this level may use.</summary>
    public static int GetGemLevelByPlayerLevel(int level)
    {
        int gemLevel = 0;
        foreach (KeyValuePair<int, int> kv in sGemLvlByPlayer)
        {
            if (kv.Key > level) break;
            gemLevel = kv.Value;
        }
        return gemLevel;
    }

    /// <summary>The cost to repair an equipment of this level (the row of the highest level not above it).</summary>
    public static List<CommonMaterialData> GetEquipRepairCost(int level, Item equip)
    {
        List<CommonMaterialData> cost = new List<CommonMaterialData>();
        foreach (KeyValuePair<int, List<CommonMaterialData>> kv in sRepairCost)
        {
            if (kv.Key > level) break;
            cost = kv.Value;
        }
        return cost;
    }

    /// <summary>What equipment of this detail type and enhance level hands on when inherited.</summary>
    public static BPT_RANGE GetEquipInheritInfo(int detailType, int enhance)
    {
        BPT_RANGE r;
        sInherit.TryGetValue(Key(detailType, enhance), out r);
        return r;
    }

    public static WrapItemShowData GetWrapItemShowData(int itemIndex)
    {
        WrapItemShowData d;
        sWrapShow.TryGetValue(itemIndex, out d);
        return d;
    }

    /// <summary>
    /// The gem that goes into this equipment: of the gems whose slot positions hold the equipment's
    /// detail type, the one of the lowest level (an empty index when there is none).
    /// </summary>
    public static ItemIndex GetEquipGem(Item equip)
    {
        BASICPROP_GEM found = null;
        foreach (BASICPROP_BASEDATA info in sItems.Values)
        {
            BASICPROP_GEM gem = info as BASICPROP_GEM;
            if (gem != null && gem.arySlotEquipPos != null && Array.IndexOf(gem.arySlotEquipPos, equip.index.nDetailType) >= 0
                && (found == null || gem.nLevel < found.nLevel))
            {
                found = gem;
            }
        }
        return found == null ? new ItemIndex() : IndexOf(found);
    }

    /// <summary>How much of its recycle currency number mwc (0 or 1) an equipment gives back.</summary>
    public static int GetEquipSellPrice(BASICPROP_EQUIPMENT equip, int mwc)
    {
        if (equip == null || mwc < 0 || mwc >= equip.aryEquipRecoverCurrency.GetLength(0)) return 0;
        return equip.aryEquipRecoverCurrency[mwc, 1];
    }

    /// <summary>
    /// The resource name table ("resnameid"): rows of id, equipment part, the male and the female
    /// resource name (a first column that is not a number is a header). Names look up ids, and an
    /// id of a part looks up its name for a sex.
    /// </summary>
    public static void LoadResNameToId(List<string[]> nameIdPairs)
    {
        foreach (string[] row in nameIdPairs)
        {
            int id;
            if (row.Length < 3 || !int.TryParse(row[0].Trim(), out id)) continue;
            int part = ParseInt(row[1]);
            string male = row[2].Trim();
            string female = row.Length > 3 ? row[3].Trim() : male;
            sResId2Names[Key(part, id)] = new string[] { male, female };
            if (male.Length > 0) sResName2Id[male] = id;
            if (female.Length > 0) sResName2Id[female] = id;
        }
    }

    public static int ResName2Id(string resName)
    {
        int id;
        return resName != null && sResName2Id.TryGetValue(resName, out id) ? id : 0;
    }

    /// <summary>The resource name of an id of an equipment part for a sex (1 male).</summary>
    public static string ResId2Name(int resId, int sex, int part)
    {
        string[] names;
        if (!sResId2Names.TryGetValue(Key(part, resId), out names)) return "";
        string name = sex == 1 ? names[0] : names[1];
        return string.IsNullOrEmpty(name) ? (sex == 1 ? names[1] : names[0]) : name;
    }

    /// <summary>The sex of a faction's characters (the faction2sex table).</summary>
    public static int GetSexByFaction(int faction)
    {
        return FactionSetting.Instance.Faction2Sex(faction);
    }
}
