/*
 * Special-search panel that sets filter conditions for one of three search types: normal
 * equipment, special equipment or pets. Open reads the search type from data[1] and builds one
 * grid row per condition. Each row shows the value stored in ExchangeMgr, formatted by
 * GetDefaultConditionValue. Clicking a row opens the UIExchangeSpecialSearchTips dropdown with
 * that condition's choices. The chosen index returns through OnSelCallBack, is turned into a
 * stored value, saved to ExchangeMgr, and the row is redrawn. The index-to-value mapping, the
 * dropdown lists and the display formatting must stay aligned.
 */
using UnityEngine;
using System.Collections.Generic;
using Mall;

public class UIExchangeSpecialSearch : UIExchangeSubBase
{
    #region Public Property

    public UIExchangeSpecialSearchTips mSelTips;
    public UIGrid mConditionGrid;
    public UIMainGeneralItem mConditionTmpItem;

    /// <summary>
    /// Equipment parts offered in the Part dropdown. The dropdown index indexes this array
    /// directly, and the entry cast to int is the stored value.
    /// </summary>
    public ITEM_EQUIP_DETAILTYPE[] mSearchDetailTypes;

    /// <summary>
    /// Raised by OnSearch after the panel has closed.
    /// </summary>
    public System.Action OnBeginSearsh;

    #endregion

    #region Private Property

    /// <summary>
    /// The search type currently displayed. DisplaySpecialSearch skips rebuilding for the same
    /// type, and Close resets this to None so the next Open rebuilds.
    /// </summary>
    Mall.eSpecialSearchType mCurSearch = Mall.eSpecialSearchType.None;
    /// <summary>
    /// Conditions of the current type in row order; row indexes from InitItem and OnConditonClick
    /// map into this list.
    /// </summary>
    List<Mall.eSpecialSearchConditionType> mCurConditionList;
    
    /// <summary>
    /// Maps each condition to its row, so a single row can be redrawn after a selection.
    /// </summary>
    Dictionary<Mall.eSpecialSearchConditionType, UIMainGeneralItem> mItems = new Dictionary<Mall.eSpecialSearchConditionType, UIMainGeneralItem>();

    #endregion

    #region Base Methold

    void Awake()
    {
        // Subscribed once in Awake, so selections keep arriving across repeated opens and closes
        // of this panel.
        mSelTips.OnSelCallBack += OnSelCallBack;
    }

    public override void Open(params object[] data)
    {
        base.Open(data);
        // Any dropdown left open from a previous session is hidden before the rows are built.
        mSelTips.Close();
        // data[1] must hold a boxed eSpecialSearchType; data[0] is not read here.
        Mall.eSpecialSearchType type = (Mall.eSpecialSearchType)data[1];
        DisplaySpecialSearch(type);
    }

    public override void Close()
    {
        base.Close();
        mCurSearch = Mall.eSpecialSearchType.None;
        mCurConditionList = null;
        mItems.Clear();
    }

    #endregion

    #region Event Methold

    void OnSelCallBack(Mall.eSpecialSearchConditionType type, int index)
    {
        // -1 is kept for conditions with no case here (Quality, PetName), and for index 0 of
        // several conditions, where it means no limit.
        int value = -1;

        switch (type)
        {
            case Mall.eSpecialSearchConditionType.Lvl:
                // Level buckets are ten wide. Index 0 stores 1, shown as 1—9. Any other index k
                // stores k × 10: index 3 stores 30, shown as 30—39, which is also the fourth
                // dropdown entry.
                if (index == 0)
                {
                    value = 1;
                }
                else
                {
                    value = index * 10;
                }
                break;
            case Mall.eSpecialSearchConditionType.Part:
                // Throws if the index is outside mSearchDetailTypes, so this relies on the
                // dropdown having been built from the same array.
                value = (int)mSearchDetailTypes[index];
                break;
            case Mall.eSpecialSearchConditionType.StarLvl:
                // Star buckets are five wide and start at 1. Index 2 stores 6, which GetMinMaxVal
                // shows as 6—10, matching the dropdown's third entry.
                value = index == 0 ? -1 : (index - 1) * 5 + 1;
                break;
            case Mall.eSpecialSearchConditionType.AttNum:
                value = index == 0 ? -1 : index;
                break;
            case Mall.eSpecialSearchConditionType.PetType:
                value = index;
                break;
            case Mall.eSpecialSearchConditionType.PetSeries:
                value = index == 0 ? -1 : index;
                break;
            case Mall.eSpecialSearchConditionType.PetSkillNum:
                // The skill list starts at 4 after the no-limit entry, so index 1 stores 4.
                value = index == 0 ? -1 : index + 3;
                break;
            case Mall.eSpecialSearchConditionType.PetLvl:
                // Pet level uses 0, not -1, for no limit, because -1 already means the player's
                // own level in GetDefaultConditionValue. Index 3 stores 21, shown as 21—30.
                value = index == 0 ? 0 : (index - 1) * 10 + 1;
                break;
        }

        // Saved before the row is redrawn, because RefreshSelCondition reads the value back from
        // ExchangeMgr.
        Singleton<ExchangeMgr>.Instance.SaveSSConditionValue((int)type, value);

        RefreshSelCondition(type);
    }

    public void OnConditonClick(GameObject obj)
    {
        // Rows are named condition_<int> in OnCallBack, so the number after the underscore
        // recovers the condition type.
        string[] list = obj.name.Split('_');
        Mall.eSpecialSearchConditionType conditionType = (Mall.eSpecialSearchConditionType)int.Parse(list[1]);
        List<string> displayStrs = GetConditions(conditionType);
        // GetConditions has no case for Quality, PetType or PetName, so clicking those rows opens
        // nothing.
        if (displayStrs.Count > 0)
        {
            int index = mCurConditionList.IndexOf(conditionType);
            // Rows in the upper half open the list downward. With five rows, Count / 2 is 2, so
            // rows 0–2 open down and rows 3–4 open up.
            bool down = index > (mCurConditionList.Count / 2) ? false : true;
            mSelTips.Open(conditionType, displayStrs, obj.transform.position, down);
        }
    }

    public void OnSearch()
    {
        // Closing first resets this panel's state before listeners are told to search.
        Close();

        if (OnBeginSearsh != null)
        {
            OnBeginSearsh();
        }
    }

    #endregion

    #region Display Condition

    void DisplaySpecialSearch(Mall.eSpecialSearchType searchType)
    {
        if (mCurSearch == searchType) return;

        mCurSearch = searchType;
        List<Mall.eSpecialSearchConditionType> condition = null;
        switch (searchType)
        {
            case Mall.eSpecialSearchType.NormalEquip:
                condition = GetNormalEquipSearchConditions();
                break;
            case Mall.eSpecialSearchType.SpecialEquip:
                condition = GetSpecialEquipSearchConditions();
                break;
            case Mall.eSpecialSearchType.Pet:
                condition = GetPetSearchConditions();
                break;
        }
        // An unlisted type leaves condition null and the rows untouched, though mCurSearch has
        // already been updated.
        if (condition != null)
        {
            DisplaySearchCondition(condition);
        }
    }

    /// <summary>
    /// 获取普通装备专属搜索列表
    /// </summary>
    List<Mall.eSpecialSearchConditionType> GetNormalEquipSearchConditions()
    {
        return new List<Mall.eSpecialSearchConditionType>() { 
            Mall.eSpecialSearchConditionType.Lvl,
            Mall.eSpecialSearchConditionType.Part,
            Mall.eSpecialSearchConditionType.Quality,
            Mall.eSpecialSearchConditionType.AttNum
        };
    }

    /// <summary>
    /// 获取特殊装备专属搜索列表
    /// </summary>
    List<Mall.eSpecialSearchConditionType> GetSpecialEquipSearchConditions()
    {
        return new List<Mall.eSpecialSearchConditionType>() { 
            Mall.eSpecialSearchConditionType.Lvl,
            Mall.eSpecialSearchConditionType.Part,
            Mall.eSpecialSearchConditionType.Quality,
            Mall.eSpecialSearchConditionType.StarLvl,
            Mall.eSpecialSearchConditionType.AttNum
        };
    }

    /// <summary>
    /// 获取宠物专属搜索列表
    /// </summary>
    List<Mall.eSpecialSearchConditionType> GetPetSearchConditions()
    {
        return new List<Mall.eSpecialSearchConditionType>() { 
            Mall.eSpecialSearchConditionType.PetType,
            Mall.eSpecialSearchConditionType.PetName,
            Mall.eSpecialSearchConditionType.PetSeries,
            Mall.eSpecialSearchConditionType.PetSkillNum,
            Mall.eSpecialSearchConditionType.PetLvl
        };
    }

    /// <summary>
    /// 显示搜索条件
    /// </summary>
    /// <param name="conditions">类型列表</param>
    void DisplaySearchCondition(List<Mall.eSpecialSearchConditionType> conditions)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        mCurConditionList = conditions;
        // Cleared before InitItem so that OnCallBack refills the map with only the new rows.
        mItems.Clear();
        UIHelper.InitItem<UIMainGeneralItem>(mConditionGrid.transform, mConditionTmpItem, mCurConditionList.Count, OnCallBack);
        // Only the four-condition list, used for normal equipment, gets the taller 102 cell
        // height; five-row lists use 77.
        mConditionGrid.cellHeight = mCurConditionList.Count == 4 ? 102 : 77;
        mConditionGrid.Reposition();
    }

    /// <summary>
    /// 设置条件显示
    /// </summary>
    /// <param name="item">显示单元</param>
    /// <param name="index">索引</param>
    void OnCallBack(UIMainGeneralItem item, int index)
    {
        Mall.eSpecialSearchConditionType type = mCurConditionList[index];
        item.mExtLabel.text = GetDisplayStrOfConditionType(type);
        // The row text is read from the value stored in ExchangeMgr, so previously chosen
        // conditions reappear when the panel is rebuilt.
        item.mDes.text = GetDefaultConditionValue(mCurSearch, type);
        item.name = string.Format("condition_{0}", (int)type);
        mItems[type] = item;
        UIButton comp = item.mIcon.GetComponent<UIButton>();
        // Duration is zeroed while isEnabled changes so the new state applies immediately, then
        // restored to 0.2.
        comp.duration = 0;
        comp.isEnabled = CanSelContion(type);
        comp.duration = 0.2f;
    }

    void RefreshSelCondition(Mall.eSpecialSearchConditionType condition)
    {
        UIMainGeneralItem value = null;
        if (mItems.TryGetValue(condition, out value))
        {
            // Rows for conditions outside the current list are not in mItems and are skipped.
            value.mDes.text = GetDefaultConditionValue(mCurSearch, condition);
        }

        //选择宠物类型时候，宠物名称特殊处理
        if (condition == Mall.eSpecialSearchConditionType.PetType)
        {
            condition = Mall.eSpecialSearchConditionType.PetName;
            if (mItems.TryGetValue(condition, out value))
            {
                value.mDes.text = GetDefaultConditionValue(mCurSearch, condition);
                UIButton comp = value.mIcon.GetComponent<UIButton>();
                comp.duration = 0;
                comp.isEnabled = CanSelContion(condition);
                comp.duration = 0.2f;
            }
        }

    }

    string GetDefaultConditionValue(Mall.eSpecialSearchType type, Mall.eSpecialSearchConditionType condition)
    {
        // -1 is treated as "not chosen" by most cases below, and falls back either to a default or
        // to no limit.
        int value = Singleton<ExchangeMgr>.Instance.GetSSConditionValue((int)condition);
        switch (condition)
        {
            case Mall.eSpecialSearchConditionType.Lvl:
                // With no stored level, the player's level picks the bucket. Level 37 shows 30—39,
                // and level 7 shows 1—9, because the first bucket starts at 1, not 0.
                int lvl = value == -1 ? Player.me.GetLevel() : value;
                int min = lvl >= 10 ? lvl / 10 * 10 : 1;
                int max = lvl / 10 * 10 + 9;
                return string.Format("{0}—{1}", min, max);
            case Mall.eSpecialSearchConditionType.Part:
                // With no stored part, part 1 is shown.
                int eqType = value == -1 ? 1 : value;
                return string.Format("[572508]{0}[-]", ItemManager.GetPartDes(eqType));
            case Mall.eSpecialSearchConditionType.Quality:
                // The stored value is ignored here. Quality is fixed by search type: orange for
                // normal equipment, gold for special equipment, and the Normal text otherwise.
                PropQuality pq = PropQuality.Normal;
                if (type == Mall.eSpecialSearchType.NormalEquip)
                {
                    pq = PropQuality.Orange;
                }
                else if (type == Mall.eSpecialSearchType.SpecialEquip)
                {
                    pq = PropQuality.Gold1;
                }
                return string.Format("{0}{1}[-]", ItemManager.GetColorStr(pq), GetPropQualityStr(pq));
            case Mall.eSpecialSearchConditionType.StarLvl:
                if (value == -1) return "不限";
                int starMin;
                int starMax;
                GetMinMaxVal(value, 5, out starMin, out starMax);
                return string.Format("{0}—{1}", starMin, starMax);
            case Mall.eSpecialSearchConditionType.AttNum:
                if (value == -1) return "不限";
                return value.ToString();
            case Mall.eSpecialSearchConditionType.PetName:
                int petId = 0;
                if (petId != 0)
                {
                    PetsSetting.PetsData data = PetsSetting.GetDicPetBaseDataById((uint)petId);
                    return string.Format("[572508]{0}[-]", data.petName);
                }
                else
                {
                    return "[572508]無[-]";
                }
            case Mall.eSpecialSearchConditionType.PetSeries:
                // Out-of-range values also show no limit, guarding the SeriesDesc index.
                if (value == -1 || value >= StringsMgr.SeriesDesc.Length) return "不限";
                return string.Format("[572508]{0}[-]", StringsMgr.SeriesDesc[value]);
            case Mall.eSpecialSearchConditionType.PetSkillNum:
                if (value == -1) return "不限";
                return value.ToString();
            case Mall.eSpecialSearchConditionType.PetLvl:
                if (value == 0) return "不限";
                // A stored -1 falls back to the player's level. Unlike Lvl, the buckets end on
                // multiples of ten: level 37 gives GetMinMaxVal(37, 10) = 31—40.
                int petLvl = value == -1 ? Player.me.GetLevel() : value;
                int petMin;
                int petMax;
                GetMinMaxVal(petLvl, 10, out petMin, out petMax);
                return string.Format("{0}—{1}", petMin, petMax);
            default:
                return string.Empty;
        }
    }

    bool CanSelContion(Mall.eSpecialSearchConditionType condition)
    {
        switch (condition)
        {
            // Quality and PetName rows are drawn disabled; any condition not listed also returns
            // false.
            case Mall.eSpecialSearchConditionType.Lvl:
            case Mall.eSpecialSearchConditionType.Part:
            case Mall.eSpecialSearchConditionType.StarLvl:
            case Mall.eSpecialSearchConditionType.AttNum:
            case Mall.eSpecialSearchConditionType.PetType:
            case Mall.eSpecialSearchConditionType.PetSeries:
            case Mall.eSpecialSearchConditionType.PetSkillNum:
            case Mall.eSpecialSearchConditionType.PetLvl:
                return true;
            case Mall.eSpecialSearchConditionType.PetName:
                return false;
        }
        return false;
    }

    List<string> GetConditions(Mall.eSpecialSearchConditionType condition)
    {
        List<string> list = new List<string>();
        switch (condition)
        {   
            case Mall.eSpecialSearchConditionType.Lvl:
                // Produces ten level buckets: i = 1, 11, …, 91 give 1—9, 10—19, …, 90—99, in the
                // order OnSelCallBack assumes.
                for (int i = 1; i < 100; i += 10)
                {
                    int min = i >= 10? i / 10 * 10 : 1;
                    int max = i / 10 * 10 + 9;
                    list.Add(string.Format("{0}—{1}", min, max));
                }
                break;
            case Mall.eSpecialSearchConditionType.Part:
                for (int i = 0; i < mSearchDetailTypes.Length; i ++)
                {
                    list.Add(ItemManager.GetPartDes((int)mSearchDetailTypes[i]));
                }
                break;
            case Mall.eSpecialSearchConditionType.StarLvl:
                // The star range is measured for the default part of the special-equipment search,
                // whichever part is currently selected.
                int defaultPart = Singleton<ExchangeMgr>.Instance.GetDefaultConditionValue(Mall.eSpecialSearchType.SpecialEquip,Mall.eSpecialSearchConditionType.Part);
                list.Add("不限");
                int maxStarLvl = 0;
                // Counts star levels for the default part by probing until the lookup returns
                // null; maxStarLvl then holds the highest valid star level.
                ItemSetting.EquipStarInfo starInfo = ItemSetting.GetEquipStarInfo(defaultPart, ++maxStarLvl);
                while (starInfo != null)
                {
                    starInfo = ItemSetting.GetEquipStarInfo(defaultPart, ++maxStarLvl);
                }
                // For example, if star levels 1–20 exist, the probe first fails at 21 and this
                // leaves 20. That yields buckets 1—5, 6—10, 11—15 and 16—20; a maximum of 18 would
                // still end with 16—20.
                maxStarLvl--;
                for (int i = 1; i <= maxStarLvl; i += 5)
                {
                    int min;
                    int max;
                    GetMinMaxVal(i, 5, out min, out max);
                    list.Add(string.Format("{0}—{1}", min, max));
                }
                break;
            case Mall.eSpecialSearchConditionType.AttNum:
                list.Add("不限");
                for (int i = 1; i <= 5; i++)
                {
                    list.Add(i.ToString());
                }
                break;
            case Mall.eSpecialSearchConditionType.PetSeries:
                list.Add("不限");
                list.AddRange(StringsMgr.SeriesDesc);
                // Removing position 1 drops SeriesDesc[0], so dropdown index k (k ≥ 1) lines up
                // with SeriesDesc[k], matching the stored value and its display.
                list.RemoveAt(1);
                break;
            case Mall.eSpecialSearchConditionType.PetSkillNum:
                list.Add("不限");
                for (int i = 4; i < 10; i++)
                {
                    list.Add(i.ToString());
                }
                break;
            case Mall.eSpecialSearchConditionType.PetLvl:
                list.Add("不限");
                // i = 1, 11, …, 91 give ten buckets, 1—10 through 91—100, after the no-limit
                // entry.
                for (int i = 1; i <= 100; i += 10)
                {
                    int min;
                    int max;
                    GetMinMaxVal(i, 10, out min, out max);
                    list.Add(string.Format("{0}—{1}", min, max));
                }
                break;
        }
        return list;
    }

    void GetMinMaxVal(int curLvl, int interval, out int min, out int max)
    {
        // Finds the interval-wide bucket holding curLvl, with buckets starting at 1, interval + 1
        // and so on. For 12 with interval 5: 12 % 5 = 2, so min = 11 and max = 15. For 10: the
        // remainder is 0, so min = 6 and max = 10.
        min = curLvl % interval;
        min = min == 0 ? curLvl - interval + 1 : curLvl + 1 - min;
        max = min + interval - 1;
    }

    #endregion

    #region 

    string GetDisplayStrOfConditionType(Mall.eSpecialSearchConditionType type)
    {
            switch(type)
            {
                case Mall.eSpecialSearchConditionType.Lvl:
                    // Two-character labels get four spaces after the first character, spreading
                    // them beside the four-character labels.
                    return "等級".Insert(1,"    ");
                case Mall.eSpecialSearchConditionType.Part:
                    return "部位".Insert(1, "    ");
                case Mall.eSpecialSearchConditionType.Quality:
                    return "品質".Insert(1, "    ");
                case Mall.eSpecialSearchConditionType.StarLvl:
                    return "強化等級";
                case Mall.eSpecialSearchConditionType.AttNum:
                    return "屬性數量";
                case Mall.eSpecialSearchConditionType.PetType:
                    return "同伴類型";
                case Mall.eSpecialSearchConditionType.PetName:
                    return "同伴胚子";
                case Mall.eSpecialSearchConditionType.PetSeries:
                    return "同伴五行";
                case Mall.eSpecialSearchConditionType.PetSkillNum:
                    return "同伴技能";
                case Mall.eSpecialSearchConditionType.PetLvl:
                    return "同伴等級";
                default:
                    return string.Empty;
            }
    }

    string GetPropQualityStr(PropQuality pq)
    {
        // Several tiers share one colour name, and any value not listed falls through to the
        // Normal text.
        switch (pq)
        {
            case PropQuality.Green:
                return "綠色";
            case PropQuality.Blue:
                return "藍色";
            case PropQuality.Purple:
                return "紫色";
            case PropQuality.Orange:
            case PropQuality.Orange2:
            case PropQuality.Orange3:
                return "橙色";
            case PropQuality.Red1:
            case PropQuality.Red2:
            case PropQuality.Red3:
                return "紅色";
            case PropQuality.Gold1:
            case PropQuality.Gold2:
            case PropQuality.Gold3:
                return "彩色";
            case PropQuality.Normal:
            default:
                return "白色";
        }
    }
    #endregion

}
