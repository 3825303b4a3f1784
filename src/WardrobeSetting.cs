/*
 * Loads wardrobe configuration tables from text assets into static dictionaries and lists, then
 * answers UI queries about them: entries per wardrobe type, star-upgrade data by magic type and
 * level, dye tiers, accessory skill displays and condition description templates. StartLoad must
 * run before any query, because every lookup reads the static state it fills. The key lookups
 * return null or an empty string when a table or key is missing. canActiveAndStarUp drives the
 * readiness check: for unowned entries it calls wardItemCanActive, which tests each condition
 * through GetNumString, and for owned entries it calls wardItemCanUpgrade, which compares bag
 * counts with the next level's cost. GetAdditionDescString fills a condition's template for
 * display, and Sort orders a type's entries using the player's owned and equipped items.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Purely static: every member and every loaded table is static, so all callers share one copy of
/// the data.
/// </summary>
public class WardrobeSetting
{
    /// <summary>
    /// Maps a condition type number to its format template. LoadActiveDesc fills it from the
    /// "conditionDesc" table and GetActiveDescByType reads it.
    /// </summary>
    private static Dictionary<int, string> mDicActiveDesc = new Dictionary<int, string>();

    // conditon1:等级   2:战斗力    3:按钮方式激活   4:礼金 5:某个时装激活  6:外观收集度要求   7:解锁    8:解锁其它外观 9:神翼等级  10:神兵等级  11:道袍等级  12:披风等级
    public static string GetAdditionDescString(KWardrobeReqActiveCond activeCond)
    {
        // A missing type or a blank Desc gives an empty template, which stops here so no case
        // formats without a template.
        string strDesc = GetActiveDescByType((int)activeCond.eType);
        if (strDesc.Equals(""))
            return "";
        switch (activeCond.eType)
        {
            case KE_WardrobeReqActiveType.emWardrobe_ReqType1: //"达到等级：{0}级";
                return string.Format(strDesc, activeCond.nValue);
            case KE_WardrobeReqActiveType.emWardrobe_ReqType2: // "战斗力到达：{0}";
                return string.Format(strDesc, activeCond.nValue);
            case KE_WardrobeReqActiveType.emWardrobe_ReqType3:  //消耗道具激活 
                {
                    // For this type the value is comma-separated: four integers build the
                    // ItemIndex and the fifth is the required count. With fewer than five parts
                    // the case breaks out and the method returns "".
                    string[] itemParams = activeCond.nValue.Split(',');
                    if (itemParams.Length >= 5)
                    {
                        ItemIndex itemIndex = ItemIndex.CreateNew(System.Int32.Parse(itemParams[0]), System.Int32.Parse(itemParams[1]), System.Int32.Parse(itemParams[2]), System.Int32.Parse(itemParams[3]));
                        Item item = Item.CreateItem(itemIndex);
                        string strItemName = ItemManager.GetColorStr(item.info.szName, item.info.mPropQuality);
                        int cost = System.Int32.Parse(itemParams[4]);
                        // The coloured name and the count are concatenated into a single format
                        // argument, so a cost of 5 appears as the name followed directly by 5,
                        // with no separator.
                        return string.Format(strDesc, strItemName + cost); 
                    }
                }
                break;
            case KE_WardrobeReqActiveType.emWardrobe_ReqType4:    //扣除礼金数量
                return string.Format(strDesc, activeCond.nValue);
            case KE_WardrobeReqActiveType.emWardrobe_ReqType5:  //解锁某个时装激活
                {
                    // The value holds another wardrobe entry id. GetWardDataById looks that id up
                    // across all loaded types and returns null for an unknown id.
                    int id = System.Int32.Parse(activeCond.nValue);
                    return string.Format(strDesc, GetWardDataById((uint)id).strName);
                }
            case KE_WardrobeReqActiveType.emWardrobe_ReqType6: 
                return string.Format(strDesc, activeCond.nValue);
            case KE_WardrobeReqActiveType.emWardrobe_ReqType7:  
                return string.Format(strDesc, activeCond.nValue);
            case KE_WardrobeReqActiveType.emWardrobe_ReqType8: 
                return string.Format(strDesc, activeCond.nValue); 
            case KE_WardrobeReqActiveType.emWardrobe_ReqType9:  
                return string.Format(strDesc, activeCond.nValue);
            case KE_WardrobeReqActiveType.emWardrobe_ReqType10: 
                return string.Format(strDesc, activeCond.nValue);
            case KE_WardrobeReqActiveType.emWardrobe_ReqType11:  
                return string.Format(strDesc, activeCond.nValue);
            case KE_WardrobeReqActiveType.emWardrobe_ReqType12:  
                return string.Format(strDesc, activeCond.nValue);
        }
        // Reached for type 3 with too few fields and for any type without a case, such as None.
        return "";
    }

    /// <summary>
    /// Returns true only when every slot whose type is not None gets "true" back from GetNumString.
    /// An entry whose slots are all None counts as activatable. GetNumString never returns "true"
    /// for types 6, 7 and 8, so an entry that uses any of them never passes here.
    /// </summary>
    public static bool wardItemCanActive(KWardrobeData wardData)
    {
        for (int j = 0; j < wardData.sReqActiveCond.Length; j++)
        {
            if (wardData.sReqActiveCond[j].eType != KE_WardrobeReqActiveType.emWardrobe_ReqType_None)
            {
                string numberDesc = GetNumString(wardData.sReqActiveCond[j]);
                if (!numberDesc.Equals("true"))
                {
                    return false;
                }
            }
        }
        return true;
    }
    
    // 达成条件后,升星是否可用
    public static bool wardItemCanUpgrade(KWardrobeData wardData,  KE_WardrobeType seletType)
    {
        // Upgrading needs four things: the CanBeUpStar flag, ownership in the seletType wardrobe,
        // a magic row for the next level, and enough of that row's material in the bag.
        if (!wardData.CanBeUpStar)
        {
            return false;
        }
        WardrobeBase mBase = Player.me.mWardrobe.GetWardrobe((byte)seletType);
        WardrobeItem item = mBase.GetItem((uint)wardData.nId);
        if (item == null)
        {
            return false;
        }
        // The next level is cast to byte to match the byte keys of mDicMagicSection. For example,
        // owned level 2 looks up level 3, and a missing row means no upgrade is possible.
        KWardrobeMagicData magicData = GetMagicData(wardData.nMagicType, (byte)(item.GetLevel() + 1));
        if (magicData == null)
        {
            return false;
        }
        int maxCount = ItemManager.instance.GetItemNumInBag(magicData.mCostItem.itemIndex);
        if (maxCount < magicData.mCostItem.materialNum)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Maps a wardrobe type to the function id that OpenSystemManager checks. Any type without a
    /// case falls back to the body function.
    /// </summary>
    private static eFunctionType GetFuncType(KE_WardrobeType mType)
    {
        switch (mType)
        {
            case KE_WardrobeType.emWARDROBE_CLOTHES:
                return eFunctionType.eFuncType_Wardbody;
            case KE_WardrobeType.emWARDROBE_HORSE:
                return eFunctionType.eFuncType_Wardhorse;
            case KE_WardrobeType.emWARDROBE_WEAPON:
                return eFunctionType.eFuncType_Wardweapon;
            case KE_WardrobeType.emWARDROBE_BACK:
                return eFunctionType.eFuncType_Wardback;
            case KE_WardrobeType.emWARDROBE_HAIR:
                return eFunctionType.eFuncType_Wardhair;
        }
        return eFunctionType.eFuncType_Wardbody;
    }

    /// <summary>
    /// Returns true at the first entry for the player's job that is either activatable (not owned)
    /// or upgradable (owned). It returns false when there is no NPC, the system is not opened, or
    /// the type's table was never loaded.
    /// </summary>
    public static bool canActiveAndStarUp(KE_WardrobeType mType = KE_WardrobeType.emWARDROBE_CLOTHES)
    {
        if(Player.me.GetNpc() == null)
        {
            return false;
        }
        if (!OpenSystemManager.Instance.IsOpened(GetFuncType(mType)))
        {
            return false;
        }

        Dictionary<uint, WardrobeItem> mDicWardrobeItems = Player.me.mWardrobe.GetWardrobe((byte)mType).mDicWardrobeItems;
        // GetWardrobeByJob returns null for a type that was never loaded, which is what the
        // following null check guards.
        Dictionary<uint, KWardrobeData> dicWardrobeData = GetWardrobeByJob(mType,(int)Player.me.GetNpc().job);
        if (dicWardrobeData != null)
        {
            foreach (KeyValuePair<uint, KWardrobeData> dataKV in dicWardrobeData)
            {
                uint id = dataKV.Key;
                KWardrobeData wardrobeData = dataKV.Value;
                if (wardrobeData.sReqActiveCond.Length > 0)
                {
                    //没有解锁
                    if (!mDicWardrobeItems.ContainsKey(id))
                    {
                        // For an entry not yet owned, only activation is considered; upgrading
                        // applies only to owned entries.
                        if (wardItemCanActive(dataKV.Value))
                            return true;
                        else
                            continue;
                    }
                    else
                    {
                        if (wardItemCanUpgrade(dataKV.Value, mType))
                            return true;
                    }
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Returns the literal "true" when the condition is met. Otherwise it returns the
    /// [ff0000]...[-] colour markup around a value: the player's current value for types 1 to 4,
    /// "0" for type 5, and the required value for types 6 and 9 to 12. Types 7 and 8 always return
    /// "0", type 6 always returns its value, and None or an unlisted type returns "true".
    /// </summary>
    public static string GetNumString(KWardrobeReqActiveCond activeCond)
    {
        switch (activeCond.eType)
        {
            case KE_WardrobeReqActiveType.emWardrobe_ReqType1:
                if (Player.me.GetLevel() < int.Parse(activeCond.nValue))
                    return string.Format("[ff0000]{0}[-]", Player.me.GetLevel());
                break;
            case KE_WardrobeReqActiveType.emWardrobe_ReqType2:
                if (Player.me.curBattlePoint < int.Parse(activeCond.nValue))
                    return string.Format("[ff0000]{0}[-]", UIHelper.NormalizeCountFor6(Player.me.curBattlePoint));
                break;
            case KE_WardrobeReqActiveType.emWardrobe_ReqType3:
                {
                    // Uses the same five-field layout as in GetAdditionDescString. With fewer than
                    // five parts the condition counts as met.
                    string[] itemParams = activeCond.nValue.Split(',');
                    if (itemParams.Length >= 5)
                    {
                        ItemIndex itemIndex = ItemIndex.CreateNew(System.Int32.Parse(itemParams[0]), System.Int32.Parse(itemParams[1]), System.Int32.Parse(itemParams[2]), System.Int32.Parse(itemParams[3]));
                        int itemCount = ItemManager.instance.GetItemNumInBag(itemIndex);
                        int cost = System.Int32.Parse(itemParams[4]);
                        if (itemCount < cost)
                            return string.Format("[ff0000]{0}[-]", itemCount);
                    }
                }
                break;
            case KE_WardrobeReqActiveType.emWardrobe_ReqType4:
                if (Player.me.cashMoney < int.Parse(activeCond.nValue))
                    return string.Format("[ff0000]{0}[-]", UIHelper.NormalizeCountFor6(Player.me.cashMoney));
                break;
            case KE_WardrobeReqActiveType.emWardrobe_ReqType5:
                {
                    int id = System.Int32.Parse(activeCond.nValue);
                    // Ownership of the required entry is checked in the clothes wardrobe, whatever
                    // type the entry being tested belongs to.
                    Dictionary<uint, WardrobeItem> mDicWardrobeItems = Player.me.mWardrobe.GetWardrobe((byte)KE_WardrobeType.emWARDROBE_CLOTHES).mDicWardrobeItems;
                    if (!mDicWardrobeItems.ContainsKey((uint)id))
                        return string.Format("[ff0000]{0}[-]", "0");
                }
                break;
            case KE_WardrobeReqActiveType.emWardrobe_ReqType6:
                return string.Format("[ff0000]{0}[-]", activeCond.nValue);
            case KE_WardrobeReqActiveType.emWardrobe_ReqType7:
                return string.Format("[ff0000]{0}[-]", "0");
            case KE_WardrobeReqActiveType.emWardrobe_ReqType8:
                return string.Format("[ff0000]{0}[-]", "0");
            case KE_WardrobeReqActiveType.emWardrobe_ReqType9:
                {
                    int curWingLevel = WingManager.Instance.GetLevel();
                    int step;
                    // The level becomes a stage by ceiling division by ten: level 20 gives 2,
                    // level 25 gives 2+1=3, and level 0 gives 0. The stage is then compared with
                    // the required value.
                    if (curWingLevel % 10 == 0)
                    {
                        step = curWingLevel / 10;
                    }
                    else
                    {
                        step = curWingLevel / 10 + 1;
                    }

                    if (step < int.Parse(activeCond.nValue))
                    {
                        return string.Format("[FF0000]{0}[-]", activeCond.nValue);
                    }
                    break;
                }
            // Same stage rounding as type 9, applied to the GodWeaponManager level.
            case KE_WardrobeReqActiveType.emWardrobe_ReqType10:
                {
                    int curLevel = GodWeaponManager.Instance.GetLevel();
                    int step;
                    if (curLevel % 10 == 0)
                    {
                        step = curLevel / 10;
                    }
                    else
                    {
                        step = curLevel / 10 + 1;
                    }

                    if (step < int.Parse(activeCond.nValue))
                    {
                        return string.Format("[FF0000]{0}[-]", activeCond.nValue);

                    }
                    break;
                }
            // Same stage rounding, applied to the GodEquipmentManager level.
            case KE_WardrobeReqActiveType.emWardrobe_ReqType11:
                {
                    int curLevel = Singleton<GodEquipmentManager>.Instance.GetGodEquipmentLvl();
                    int step;
                    if (curLevel % 10 == 0)
                    {
                        step = curLevel / 10;
                    }
                    else
                    {
                        step = curLevel / 10 + 1;
                    }

                    if (step < int.Parse(activeCond.nValue))
                    {
                        return string.Format("[FF0000]{0}[-]", activeCond.nValue);

                    }
                    break;
                }
            // Same stage rounding, applied to the GodRideManager level.
            case KE_WardrobeReqActiveType.emWardrobe_ReqType12:
                {
                    int curLevel = Singleton<GodRideManager>.Instance.GetGodRideLvl();
                    int step;
                    if (curLevel % 10 == 0)
                    {
                        step = curLevel / 10;
                    }
                    else
                    {
                        step = curLevel / 10 + 1;
                    }

                    if (step < int.Parse(activeCond.nValue))
                    {
                        return string.Format("[FF0000]{0}[-]", activeCond.nValue);

                    }
                    break;
                }
        }
        return "true";
    }

    /// <summary>
    /// 获取染色阶级
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static Coloration GetColorationByValue(float value)
    {
        // Treats the list from AsList as thresholds in ascending colorValue order, and needs at
        // least one entry for the index below. A value under the first threshold gives the first
        // tier, and any value of 1 or more gives the last tier.
        List<Coloration> coloration = _mDicColoration.AsList();

        if (value < coloration[0].colorValue)
        {
            return coloration[0];
        }

        if (value >= 1)
        {
            return coloration[coloration.Count - 1];
        }

        // A value in [threshold i, threshold i+1) returns the tier at i+1. With thresholds 0.2,
        // 0.5 and 0.8, the value 0.3 returns the 0.5 tier. A value from the last threshold up to
        // just below 1 matches no pair and reaches the null return.
        for (int i = 0; i < coloration.Count; i++)
        {
            if (i + 1 < coloration.Count && value >= coloration[i].colorValue && value < coloration[i + 1].colorValue)
            {
                return coloration[i + 1];
            }
        }

        return null;
    }
    
    //获取星级icon
    public static string GetStarName(int lv)
    {
        // Levels map to icons in bands of five: 0–5 gives crown_1 and 21–25 gives crown_5.
        // Negative levels and levels above 25 fall back to crown_1.
        if (lv >= 0 && lv <= 5)
        {
            return "crown_1";
        }
        if (lv >= 6 && lv <= 10)
        {
            return "crown_2";
        }
        if (lv >= 11 && lv <= 15)
        {
            return "crown_3";
        }
        if (lv >= 16 && lv <= 20)
        {
            return "crown_4";
        }
        if (lv >= 21 && lv <= 25)
        {
            return "crown_5";
        }
        return "crown_1";
    }

    // 饰品技能专用
    private static List<KWardrobeskillShowData> _listWardrobeSkill = new List<KWardrobeskillShowData>();
    //饰品技能 根据类型(饰品1,饰品2,饰品3)取出数据
    public static List<KWardrobeskillShowData> GetSkillDataByMagicType(int magicType)
    {
        // Keeps entries in the order they were loaded from the skill table.
        List<KWardrobeskillShowData> list = new List<KWardrobeskillShowData>();
        for (int i = 0; i < _listWardrobeSkill.Count; i++)
        {
            if (_listWardrobeSkill[i].nMagicType == magicType)
            {
                list.Add(_listWardrobeSkill[i]);
            }
        }
        return list;
    }
    //饰品技能 根据类型(饰品1,饰品2,饰品3) 来判断有几个生命位置 每个位置都有一个nIndex
    public static List<int> GetSkillGridCount(int magicType)
    {
        // Returns each distinct nIndex once, in first-seen order. For example, indexes 1, 1, 2, 1,
        // 3 give [1, 2, 3].
        List<KWardrobeskillShowData> list = GetSkillDataByMagicType(magicType);
        List<int> indexList = new List<int>();
        for (int i = 0; i < list.Count; i++)
        {
            if (!indexList.Contains(list[i].nIndex))
            {
                indexList.Add(list[i].nIndex);
            }
        }
        return indexList;
    }

    //饰品技能 根据类型(饰品1,饰品2,饰品3,) 位置nIndex, 解锁的阶级 返回当前解锁的要显示的技能
    public static KWardrobeskillShowData GetSKillDataByLevel(int magicType, int nIndex, int lockLevel = 1, bool getNext=false)
    {
        List<KWardrobeskillShowData> list = GetSkillDataByIndex(magicType, nIndex);
        if (list.Count == 0)
        {
            return null;
        }

        // Assumes the entries are in ascending nReqUnLockLevel order, and returns the last one
        // whose unlock level is at or below lockLevel, or with getNext the first one above it. With levels 1, 5 and 10, a lockLevel of 6
        // gives the entry at 5. If even the first entry is above lockLevel, the first entry is
        // still returned.
        for (int i = 0; i < list.Count; i++) //找到一个大于当前阶级的配置
        {
            if (lockLevel < list[i].nReqUnLockLevel)
            {
                if (getNext)
                {
                    return list[i];
                }
                int index = i - 1 < 0 ? 0 : i - 1;
                return list[index];
            }
        }
        // No entry unlocks above lockLevel, so there is no next entry to return. Without getNext,
        // the last (highest) entry applies.
        if (getNext)
        {
            return null;
        }
        return list[list.Count - 1];
    }

    //饰品技能 取出相同类型和nIndex 不同阶级的技能
    public static List<KWardrobeskillShowData> GetSkillDataByIndex(int magicType, int nIndex)
    {
        // Keeps load order, which GetSKillDataByLevel reads as ascending unlock level.
        List<KWardrobeskillShowData> list = new List<KWardrobeskillShowData>();
        for (int i = 0; i < _listWardrobeSkill.Count; i++)
        {
            if (_listWardrobeSkill[i].nMagicType == magicType && _listWardrobeSkill[i].nIndex == nIndex)
            {
                list.Add(_listWardrobeSkill[i]);
            }
        }
        return list;
    }


    /// <summary>
    /// Hair dye tiers keyed by Id, filled by LoadHairColoration with the same layout as
    /// _mDicColoration.
    /// </summary>
    private static Dictionary<int, Coloration> _mDicHairColoration = new Dictionary<int, Coloration>();
    /// <summary>
	/// 获取染色阶级
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
    public static Coloration GetHairColorationByValue(float value)
    {
        // Same threshold walk as GetColorationByValue, including the single-entry requirement and
        // the null case, but over the hair tiers.
        List<Coloration> coloration = _mDicHairColoration.AsList();

        if (value < coloration[0].colorValue)
        {
            return coloration[0];
        }

        if (value >= 1)
        {
            return coloration[coloration.Count - 1];
        }

        for (int i = 0; i < coloration.Count; i++)
        {
            if (i + 1 < coloration.Count && value >= coloration[i].colorValue && value < coloration[i + 1].colorValue)
            {
                return coloration[i + 1];
            }
        }

        return null;
    }

	/// <summary>
	/// Loads the named tables in array order and returns at the first name missing from dataDic, so
	/// any table after it stays unloaded. Five names go to their own loaders; every other name goes
	/// to LoadWardrobeData.
	/// </summary>
	public static void StartLoad(Dictionary<string, TextAsset> dataDic)
	{
		string[] txtNames = new string[] {
			"wbclothes", 
			"wbhair", 
			"wbhorse",
			"wbweapon", 
			"wbback", 
			"wbmask",
			"wbmagic",
			"conditionDesc",
			"coloration",
			"haircoloration",
			"wardrobeskillshow",
		};

		for (UInt32 k = 0; k < txtNames.Length; k++)
		{
		    TextAsset loadBytes = null;
			if (!dataDic.TryGetValue(txtNames[k], out loadBytes))
				return;

		    if (txtNames[k] == "conditionDesc")
		    {
		        LoadActiveDesc(loadBytes);
		    }
		    else if(txtNames[k] == "coloration")
		    {
                LoadColoration(loadBytes);
		    }
		    else if (txtNames[k] == "haircoloration")
		    {
                LoadHairColoration(loadBytes);
		    }
		    else if (txtNames[k] == "wbmagic")
		    {
                LoadWardrobeMagicData(loadBytes);
		    }
            else if (txtNames[k] == "wardrobeskillshow")
            {
                LoadWardrobeskillshowData(loadBytes);
            }
		    else
		    {
                // The array index k is cast to KE_WardrobeType, so the order of the first six
                // names decides which type each table is stored under: wbclothes at 0, wbhair at 1
                // and so on. A false return stops the remaining loads.
                if (!LoadWardrobeData((KE_WardrobeType)k, loadBytes))
                    return;
		        
		    }
		}
	}
	
	// get condition desc
	public static string GetActiveDescByType (int nType)
	{
		// An unknown type yields "", which GetAdditionDescString treats as "no description".
		if (mDicActiveDesc.ContainsKey (nType))
		{
			return mDicActiveDesc[nType];
		}
		return "";
	}

    public static KWardrobeData GetWardDataById(UInt32 dwID)
    {
        // Walks the types in dictionary enumeration order. If the same id exists under several
        // types, the first match wins.
        foreach (KeyValuePair<byte, Dictionary<UInt32, KWardrobeData>> kv in mDicWardrobeSection)
        {
            Dictionary<UInt32, KWardrobeData> wardrobeData = kv.Value;
            if (wardrobeData.ContainsKey(dwID))
            {
                return wardrobeData[dwID];
            }
        }
        return null;
    }

    /// <summary>
    /// Builds the display order in four groups: the equipped entry first, then owned entries still
    /// within their time, then owned entries whose timeout has passed, then unowned entries. Input
    /// order is kept within each group. Entries are re-fetched with GetData, so every id in
    /// dataList is expected to exist in the given type's table.
    /// </summary>
    public static List<KWardrobeData> Sort(List<KWardrobeData> dataList, KE_WardrobeType type)
    {
        List<KWardrobeData> newList = new List<KWardrobeData>();

        List<KWardrobeData> tmpList = new List<KWardrobeData>();
        List<KWardrobeData> newList3 = new List<KWardrobeData>();
        WardrobeBase wardrobe = Player.me.mWardrobe.GetWardrobe((byte)type);

        if(wardrobe.mCurEquipItem != null)
        {
            // Only the first list entry matching the equipped item is placed at the front, after
            // which the loop stops.
            for(int i=0; i<dataList.Count; i++)
            {
                WardrobeItem item = wardrobe.GetItem((uint)dataList[i].nId);
                if(item != null)
                {
                    if(item.id == wardrobe.mCurEquipItem.id)
                    {
                        KWardrobeData data = GetData(type, wardrobe.mCurEquipItem.id);
                        newList.Add(data);
                        break;
                    }
                }
            }
        }

        for (int j = 0; j < dataList.Count; j++)
        {
            WardrobeItem item = wardrobe.GetItem((uint)dataList[j].nId);
            if (item != null)
            {
                // Skips the equipped item, since the first loop already put it first.
                if (wardrobe.mCurEquipItem == null || (wardrobe.mCurEquipItem != null && item.id != wardrobe.mCurEquipItem.id))
                {
                    KWardrobeData data = GetData(type, (uint)dataList[j].nId);
                    if (data.sTimeOut.isOutTime())
                    {
                        tmpList.Add(data);
                    }
                    else
                    {
                        newList.Add(data);
                    }
                }
            }
            else
            {
                KWardrobeData data = GetData(type, (uint)dataList[j].nId);
                newList3.Add(data);
            }
        }

        newList.AddRange(tmpList);
        newList.AddRange(newList3);
        return newList;
    }

	/// <summary>
	/// Returns null when the type's table or the id is absent.
	/// </summary>
	public static KWardrobeData GetData(KE_WardrobeType eType, uint dwId)
	{
		if (!mDicWardrobeSection.ContainsKey ((byte)eType))
			return null;
		
		if (!mDicWardrobeSection[(byte)eType].ContainsKey (dwId))
			return null;
		
		return mDicWardrobeSection [(byte)eType] [dwId];
	}

    /// <summary>
    /// Looks up by magic type, then by level byte. Returns null when either key is missing.
    /// </summary>
    public static KWardrobeMagicData GetMagicData(int magicType, byte level)
    {
        if (!mDicMagicSection.ContainsKey(magicType))
            return null;

        if (!mDicMagicSection[magicType].ContainsKey(level))
            return null;

        return mDicMagicSection[magicType][level];
    }

	/// <summary>
	/// Returns the stored inner dictionary itself, so a caller that edits it changes the loaded
	/// table.
	/// </summary>
	public static Dictionary<UInt32, KWardrobeData> GetWardrobeByType(KE_WardrobeType eType)
	{
		if (!mDicWardrobeSection.ContainsKey ((byte)eType))
			return null;
		return mDicWardrobeSection [(byte)eType];
	}

    // 根据职业取值
    public static Dictionary<uint, KWardrobeData> GetWardrobeByJob(KE_WardrobeType eType, int job)
    {
        // Builds a new filtered dictionary; the method returns null only when the type was never
        // loaded.
        Dictionary<uint, KWardrobeData> wardrobes = new Dictionary<uint, KWardrobeData>();
        if (!mDicWardrobeSection.ContainsKey((byte)eType))
            return null;
        Dictionary<uint, KWardrobeData> value = mDicWardrobeSection[(byte)eType];
        foreach (KeyValuePair<uint, KWardrobeData> kv in value) 
        {
            // A limit of 0 or less, including the loader's -1 default for a blank column, admits
            // every job; any other limit must equal job exactly.
            if (kv.Value.nFactionLimit <= 0 || kv.Value.nFactionLimit == job)
            {
                wardrobes.Add(kv.Key, kv.Value);
            }
        }
        return wardrobes;
    }

    public static Dictionary<uint, KWardrobeData> GetWardrobeByJobAndLabel(KE_WardrobeType eType, int job, bool isPriceLess)
    {
        Dictionary<uint, KWardrobeData> wardrobes = new Dictionary<uint, KWardrobeData>();
        if (!mDicWardrobeSection.ContainsKey((byte)eType))
            return null;
        Dictionary<uint, KWardrobeData> value = mDicWardrobeSection[(byte)eType];
        foreach (KeyValuePair<uint, KWardrobeData> kv in value)
        {
            // isPriceLess comes from the "label" column. Entries whose flag differs are dropped
            // before the same job filter as GetWardrobeByJob.
            if (kv.Value.isPriceLess == isPriceLess)
            {
                if (kv.Value.nFactionLimit <= 0 || kv.Value.nFactionLimit == job)
                {
                    wardrobes.Add(kv.Key, kv.Value);
                }
            }
        }
        return wardrobes;
    }

    /// <summary>
    /// Outer key is the wardrobe type as a byte and the inner key is the entry id, with one inner
    /// table per loaded type.
    /// </summary>
    private static Dictionary<byte, Dictionary<UInt32, KWardrobeData>> mDicWardrobeSection = new Dictionary<byte, Dictionary<UInt32, KWardrobeData>>();
    /// <summary>
    /// Outer key is the magic type and the inner key is the level byte, filled from the wbmagic
    /// table.
    /// </summary>
    private static Dictionary<int, Dictionary<byte, KWardrobeMagicData>> mDicMagicSection = new Dictionary<int, Dictionary<byte, KWardrobeMagicData>>();

    /// <summary>
    /// Body dye tiers keyed by Id, read in list form by GetColorationByValue.
    /// </summary>
    private static Dictionary<int, Coloration> _mDicColoration = new Dictionary<int, Coloration>();
	
	/// <summary>
	/// One row of a wardrobe type table as parsed by LoadWardrobeData.
	/// </summary>
	public class KWardrobeData 
	{
        public int nId;
		public string strName;
        public string iconName;
        public int nFactionLimit;
		public string szDesc;
		public string szResMale;
		public string szResFemale;
		public bool bIsNew = false;
		public bool bIsHide = false;
        public bool canColor;
		/// <summary>
		/// Set only when the TimeOut column is non-empty. Sort uses it to move owned but expired
		/// entries behind the valid ones.
		/// </summary>
		public KITEM_TIMEOUT sTimeOut;
		/// <summary>
		/// Links the entry to its upgrade rows in mDicMagicSection.
		/// </summary>
		public int nMagicType = 0;
		public ItemIndex ActiveStuffItem;
		/// <summary>
		/// The optional fifth comma field of ActiveStuff. It stays 0 when the field is absent or
		/// unparsable.
		/// </summary>
		public int CostItemNum = 0;
		public ItemIndex TimeExpendStuffItem;
		public int TimeExpendStuffItemNum;

		public PropQuality mQlt;
		/// <summary>
		/// Ten slots, matching the ReqActive1Type to ReqActive10Type columns. Slots of type None
		/// are ignored by wardItemCanActive.
		/// </summary>
		public KWardrobeReqActiveCond[] sReqActiveCond = new KWardrobeReqActiveCond[10];

        /// <summary>
        /// Filled from the ColorParam1 to ColorParam6 columns.
        /// </summary>
        public Color[] previewColor = new Color[6];

        /// <summary>
        /// Read from CameraParam. Without exactly two parts they default to the origin and a
        /// rotation of -180 degrees about Y.
        /// </summary>
        public Vector3 camPos;
        public Vector3 camRot;

        public Vector3 m_activeModelCameraPos;
        public Vector3 m_activeModelCameraRot;


        //[相机景深模糊程度；bloom光晕程度0-1.5;日照光颜色；日照光照射区域；日照光半径程度；日照光亮度]
        //相机景深,必须大于5 小于等于20,20时为空
        public byte camField = 20;

        /// <summary>
        /// This and the following lighting values keep these defaults unless CameraEffect has
        /// exactly six parts.
        /// </summary>
        public float bloomVal = 0F;

        public float sunShaftBlurRadius = 1F;
        public float sunShaftIntensity = 1F;

        public Color sunColor = Color.white;

        public Color sunThreshold = Color.yellow;

        public float defaultSaturation;

        public float defaultBrightness;

		/// <summary>
		/// True when the "label" column is greater than 0; GetWardrobeByJobAndLabel filters on it.
		/// </summary>
		public bool isPriceLess;

        public string activeDesc;

        public bool CanBeUpStar;
        
	};

	/// <summary>
	/// Pairs a condition type with its raw column text. How that text is parsed depends on the
	/// type: a plain number, an entry id, or the five-field item list for type 3.
	/// </summary>
	public struct KWardrobeReqActiveCond
	{
		public KE_WardrobeReqActiveType eType;
		public string nValue;
	}

    /// <summary>
    /// One level of a magic type: the cost material, battle points, up to four skills and eight
    /// attributes with three values each.
    /// </summary>
    public class KWardrobeMagicData
    {
        public int nBattlePoint;
        public CommonMaterialData mCostItem;
        public int[] nSkillId = new int[4];
        public int[] nSkillLevel = new int[4];

        /// <summary>
        /// Attribute values missing from the table load as -1.
        /// </summary>
        public MagicAttrib[] sMagicAttrib = new MagicAttrib[8];
    }

    /// <summary>
    /// One row of wardrobeskillshow: the skill that slot nIndex of a magic type shows once
    /// nReqUnLockLevel is reached.
    /// </summary>
    public class KWardrobeskillShowData
    {
        public int nMagicType;
        public int nIndex;
        public int nSkillId;
        public int nSkillLevel;
        public int nReqUnLockLevel;
    }

	/// <summary>
	/// One dye tier: the colorValue threshold used by the lookup walk, plus the cost item and its
	/// count.
	/// </summary>
	public class Coloration
	{
		public int nId;
		public float colorValue;
        public ItemIndex mCostItem;
        public int CostNum;
	}

	/// <summary>
	/// Clears the map, then reads rows 2 through GetHeight inclusive. Dictionary.Add throws if two
	/// rows share a ReqActiveType.
	/// </summary>
	private static bool LoadActiveDesc(TextAsset txtAsset)
	{
        TabFileEx tabLoader = new TabFileEx(txtAsset.bytes);

        int nRow = tabLoader.GetHeight();
        mDicActiveDesc.Clear();

        for (int i = 2; i <= nRow; i++)
        {
            int nType = tabLoader.GetInteger(i, "ReqActiveType", 0);
            string szDesc = tabLoader.GetString(i, "Desc", "");
            mDicActiveDesc.Add(nType, szDesc);
        }

        return true;
	}



    /// <summary>
    /// Reads rows 2 through GetHeight inclusive. Rate needs at least four comma-separated integers
    /// to build the cost ItemIndex; otherwise mCostItem is left unset. A repeated Id throws on Add.
    /// </summary>
    private static bool LoadColoration(TextAsset txtAsset)
    {
        TabFileEx tabLoader = new TabFileEx(txtAsset.bytes);
        int nRow = tabLoader.GetHeight();
        _mDicColoration.Clear();
        for (int i = 2; i <= nRow; i++)
        {
            Coloration coloration = new Coloration();
            coloration.nId = tabLoader.GetInteger(i, "Id", 0);
            coloration.colorValue = tabLoader.GetFloat(i, "Value", 0);

            var arrRate = tabLoader.GetString(i, "Rate", "").Split(',');
            if (arrRate.Length >= 4)
            {
                coloration.mCostItem = ItemIndex.CreateNew(int.Parse(arrRate[0]), int.Parse(arrRate[1]), int.Parse(arrRate[2]), int.Parse(arrRate[3]));
            }

            coloration.CostNum = tabLoader.GetInteger(i, "StuffCost", 0);

            _mDicColoration.Add(coloration.nId, coloration);
        }

        return true;
    }

    /// <summary>
    /// Same parsing as LoadColoration, but it fills the hair tier map.
    /// </summary>
    private static bool LoadHairColoration(TextAsset txtAsset)
    {
        TabFileEx tabLoader = new TabFileEx(txtAsset.bytes);
        int nRow = tabLoader.GetHeight();
        _mDicHairColoration.Clear();
        for (int i = 2; i <= nRow; i++)
        {
            Coloration coloration = new Coloration();
            coloration.nId = tabLoader.GetInteger(i, "Id", 0);
            coloration.colorValue = tabLoader.GetFloat(i, "Value", 0);

            var arrRate = tabLoader.GetString(i, "Rate", "").Split(',');
            if (arrRate.Length >= 4)
            {
                coloration.mCostItem = ItemIndex.CreateNew(int.Parse(arrRate[0]), int.Parse(arrRate[1]), int.Parse(arrRate[2]), int.Parse(arrRate[3]));
            }

            coloration.CostNum = tabLoader.GetInteger(i, "StuffCost", 0);

            _mDicHairColoration.Add(coloration.nId, coloration);
        }

        return true;
    }
    private static void LoadWardrobeskillshowData(TextAsset txtAsset)
    {
        TabFileEx tabLoader = new TabFileEx(txtAsset.bytes);

        int nRow = tabLoader.GetHeight();
        _listWardrobeSkill.Clear();

        // Starts at row 3, so one more leading row is skipped than in the other tables.
        for (int i = 3; i <= nRow; i++)
        {
            KWardrobeskillShowData tmpJunJieData = new KWardrobeskillShowData();

            tmpJunJieData.nMagicType = tabLoader.GetInteger(i, "MagicType");
            tmpJunJieData.nIndex = tabLoader.GetInteger(i, "ID");
            tmpJunJieData.nSkillId = tabLoader.GetInteger(i, "SkillId");
            tmpJunJieData.nSkillLevel = tabLoader.GetInteger(i, "SkillLevel");
            tmpJunJieData.nReqUnLockLevel= tabLoader.GetInteger(i, "ReqUnLockLevel");

            _listWardrobeSkill.Add(tmpJunJieData);
        }
    }

    /// <summary>
    /// Does not clear mDicMagicSection first, so a repeated type and level, whether within the
    /// table or on a reload, throws on Add.
    /// </summary>
    private static bool LoadWardrobeMagicData(TextAsset txtAsset)
    {
        TabFileEx tabLoader = new TabFileEx(txtAsset.bytes);
        Int32 nRow = tabLoader.GetHeight();
        for (Int32 i = 2; i <= nRow; i++)
        {
            int nType = tabLoader.GetInteger(i, "Type", 0);
            if (!mDicMagicSection.ContainsKey(nType))
                mDicMagicSection.Add(nType, new Dictionary<byte, KWardrobeMagicData>());
            
            // The level is cast to byte, so values above 255 wrap around.
            byte nLevel = (byte)tabLoader.GetInteger(i, "Level", 0);
            KWardrobeMagicData magicData = new KWardrobeMagicData();

            for (int j = 0; j < 4; j++)
            {
                magicData.nSkillId[j] = tabLoader.GetInteger(i, "SkillId" + (j + 1), 0);
                magicData.nSkillLevel[j] = tabLoader.GetInteger(i, "SkillLevel" + (j + 1), 0);
            }

            for (int j = 0; j < 8; j++)
            {
                string szName = tabLoader.GetString(i, "Magic" + (j + 1) + "Name", "");
                magicData.sMagicAttrib[j].attribType = MagicDesc.GetIdFormString(szName);
                magicData.sMagicAttrib[j].value = new int[3];
                for (int m = 0; m < 3; m++)
                {
                    magicData.sMagicAttrib[j].value[m] = tabLoader.GetInteger(i, "Magic" + (j + 1) + "Value" + (m+1), -1);
                }
            }
            // Semicolons are stripped before splitting on commas, and the result must have more
            // than four parts to be parsed. Otherwise mCostItem keeps its default.
            string[] costList = tabLoader.GetString(i, "CostItem").Replace(";", "").Split(',');
            if (costList != null && costList.Length > 4)
            {
                magicData.mCostItem = ItemSetting.ParseCommonItemData(costList);
            }
            magicData.nBattlePoint = tabLoader.GetInteger(i, "BattlePoint", 0);
            mDicMagicSection[nType].Add(nLevel, magicData);
        }

        return true;
    }

	private static bool LoadWardrobeData(KE_WardrobeType eType, TextAsset txtAsset)
	{
        TabFileEx tabLoader = new TabFileEx(txtAsset.bytes);
        Int32 nRow = tabLoader.GetHeight();
        // Dictionary.Add throws if this type's table was already loaded.
        mDicWardrobeSection.Add((byte)eType, new Dictionary<uint,KWardrobeData>());
		for (Int32 i = 2; i <= nRow ; i ++)
		{
            int nId = tabLoader.GetInteger(i, "Id", 0);
			KWardrobeData stData = new KWardrobeData ();
            stData.nId = nId;
            stData.strName = tabLoader.GetString(i, "Name", "");

            // The -1 default makes a blank column mean "no job restriction" in GetWardrobeByJob.
            stData.nFactionLimit = tabLoader.GetInteger(i, "FactionLimit", -1);
            stData.iconName = tabLoader.GetString(i, "Icon", "");
            string sQlt = tabLoader.GetString(i, "Qlt", "");
            stData.mQlt = ItemManager.GetPropQuality(sQlt);

            stData.szDesc = tabLoader.GetString(i, "Intro", "");
            stData.szResMale = tabLoader.GetString(i, "ResMale", "");
            stData.szResFemale = tabLoader.GetString(i, "ResFemale", "");

            stData.bIsNew = tabLoader.GetInteger(i, "IsNew", 0) > 0;
            stData.bIsHide = tabLoader.GetInteger(i, "IsHide", 0) > 0;
            stData.nMagicType = tabLoader.GetInteger(i, "MagicType", 0);

            stData.canColor = tabLoader.GetInteger(i, "ColorToggle", 0) > 0;

			stData.isPriceLess = tabLoader.GetInteger (i, "label") > 0;

            stData.activeDesc = tabLoader.GetString(i, "activeDesc");

            stData.CanBeUpStar = tabLoader.GetInteger(i, "CanBeUpStar") > 0;

		    // ActiveStuff is four comma-separated integers forming the item, plus an optional
		    // fifth field for the count.
		    var baseItemData = tabLoader.GetString(i, "ActiveStuff", "").Split(',');
            if (baseItemData.Length >= 4)
            {
                stData.ActiveStuffItem = ItemIndex.CreateNew(int.Parse(baseItemData[0]), int.Parse(baseItemData[1]), int.Parse(baseItemData[2]), int.Parse(baseItemData[3]));
                if (baseItemData.Length > 4)
                    int.TryParse(baseItemData[4], out stData.CostItemNum);
            }

            baseItemData = tabLoader.GetString(i, "TimeExpendStuff", "").Split(',');
            if (baseItemData.Length >= 4)
            {
                stData.TimeExpendStuffItem = ItemIndex.CreateNew(int.Parse(baseItemData[0]), int.Parse(baseItemData[1]), int.Parse(baseItemData[2]), int.Parse(baseItemData[3]));
                if (baseItemData.Length > 4)
                {
                    int.TryParse(baseItemData[4], out stData.TimeExpendStuffItemNum);
                }
            }

            string timeout = tabLoader.GetString(i, "TimeOut", "");
            if (!string.IsNullOrEmpty(timeout))
            {
                long nTime;
                // GetDataTime as written always returns false. Every non-empty TimeOut therefore
                // takes the relative branch, and UInt32.Parse throws unless the text is an
                // unsigned integer.
                if (GetDataTime(timeout, out nTime))
                {
                    stData.sTimeOut.emType = KE_ITEM_TIMEOUTTYPE.emKITEM_TIMEOUTTYPE_ABSOLUTE;
                    stData.sTimeOut.dwTimeout = (uint)nTime;
                }
                else
                {
                    stData.sTimeOut.emType = KE_ITEM_TIMEOUTTYPE.emKITEM_TIMEOUTTYPE_RELATIVE;
                    stData.sTimeOut.dwTimeout = UInt32.Parse(timeout);
                }
            }

            for (int j = 0; j < 10; j++)
            {
                int nReqtype = tabLoader.GetInteger(i, "ReqActive" + (j + 1) + "Type", 0);
                stData.sReqActiveCond[j].eType = (KE_WardrobeReqActiveType)nReqtype;
                string szkeyValue = tabLoader.GetString(i, "ReqActive" + (j + 1) + "Value", "");
                stData.sReqActiveCond[j].nValue = szkeyValue;
            }

            for (int k = 0; k < 6; k++)
            {
                string colorStr = tabLoader.GetString(i, "ColorParam" + (k + 1), "");
                stData.previewColor[k] = UIHelper.HexColorToColor(colorStr);
            }
			// Needs exactly two ';'-separated parts, each turned into a vector by
			// UIHelper.String2Vector3; any other count uses the defaults.
			string[] cameraParam = tabLoader.GetString(i, "CameraParam", "").Split(';');
			if(cameraParam.Length == 2)
			{
				stData.camPos = UIHelper.String2Vector3(cameraParam[0]);
				stData.camRot = UIHelper.String2Vector3(cameraParam[1]);
			}
			else
			{
				stData.camPos = Vector3.zero;
				stData.camRot = new Vector3(0F, -180F, 0F);
			}

			string[] modelCameraParam = tabLoader.GetString(i, "ActiveModelCameraParam", "").Split(';');
			if(modelCameraParam.Length == 2)
			{
				stData.m_activeModelCameraPos = UIHelper.String2Vector3(modelCameraParam[0]);
				stData.m_activeModelCameraRot = UIHelper.String2Vector3(modelCameraParam[1]);
			}
			else
			{
				stData.m_activeModelCameraPos = Vector3.zero;
				stData.m_activeModelCameraRot = new Vector3(0F, -180F, 0F);

			}

            string[] camEffect = tabLoader.GetString(i, "CameraEffect", "").Split(';');
            // Needs exactly six ';'-separated parts: depth of field (byte), bloom, sun colour, sun
            // threshold colour, blur radius and intensity. The floats are parsed with the
            // invariant culture, so '.' is the decimal separator whatever the device locale.
            if (camEffect.Length == 6)
            {
                stData.camField = byte.Parse(camEffect[0]);
                stData.bloomVal = float.Parse(camEffect[1], System.Globalization.CultureInfo.InvariantCulture);
                stData.sunColor = UIHelper.HexColorToColor(camEffect[2]);
                stData.sunThreshold = UIHelper.HexColorToColor(camEffect[3]);
                stData.sunShaftBlurRadius = float.Parse(camEffect[4], System.Globalization.CultureInfo.InvariantCulture);
                stData.sunShaftIntensity = float.Parse(camEffect[5], System.Globalization.CultureInfo.InvariantCulture);
            }

            // Saturation and brightness default to 1 when the column is missing.
            stData.defaultSaturation = tabLoader.GetFloat(i, "DefaultSaturation", 1);
            stData.defaultBrightness = tabLoader.GetFloat(i, "DefaultBrightness", 1);

			mDicWardrobeSection[(byte)eType].Add((UInt32)nId, stData);
		}

		return true;
	}

	/// <summary>
	/// Always sets time to -1 and returns false, whatever szTime holds.
	/// </summary>
	private static bool GetDataTime(string szTime, out long time)
	{
		time = -1;
		return false;
	}
}
