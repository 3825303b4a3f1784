/*
 * Drives a power-improvement entry button. It keeps a boolean per check type in mCacheData, shows
 * its own GameObject only while at least one is true, and on click lists up to five true types as
 * buttons that open the matching system window. Init must run before messages arrive: it registers
 * Messenger listeners, hides the object, seeds every type with false, binds each type to a check
 * function and maps system names to groups of types. OnSystemRedTips is the single update path: a
 * system name with state true reruns that group's checks, false clears them, then DoDisplay
 * recomputes visibility. UnInit removes the same listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FendeDex;

public class UIPowerImprove : MonoBehaviour
{
    /// <summary>
    /// The numeric values are declared out of order but together cover 1 through 27 with no gap;
    /// MeridianBookUpgrade is implicitly 27 and Count 28, which Init relies on when it increments
    /// from EquipUpStar up to Count, and the numbers are also written into button names and parsed
    /// back.
    /// </summary>
    public enum ePowerCheckType
    {
        UnKnown = 0,

        EquipUpStar = 1,        // 装备升星
        EquipStudded = 2,       // 装备镶嵌
        EquipRefinement = 3,    // 装备强化
        EquipRune = 21,          //装备刻印

        PetPotential = 4,       // 宠物洗点
        PetUpgrade = 5,         // 宠物升级
        PetAptitude = 6,        // 宠物资质
        PetAptitudeUpperLimit = 7, // 宠物资质上限

        CardUpgrade = 8,        // 魔力卡升级
        CardSolderActivation = 9,   // 魔力卡士兵激活

        FamilyRefine = 10,      // 家族军徽升级

        ABUpgrade = 11,         // 门板称号激活
        HUDTitleActivation = 12, // HUD称号激活

        WingUpgrade = 13,       // 成长
        GodWingUpStar = 22,     //神翼升星

        GodWeaponUpgrade = 14,  // 神兵升级
        GodWeaponUpStar = 23,      //神兵升星

        RoleAtt = 15,           // 角色加点
        SkillUpgrade = 16,

        RoleRefine = 17,        //角色精炼
        GodEquipmentUpgrade = 18,  //神装附魂
        GodEquipmentUpStar = 25,   //神装升星
        CoupleRingUpgrade = 19,    //情侣戒指
        GodRideUpgrade = 20,        //神骑附魂
        GodRideUpStar = 24,         //神骑升星

        MeridianSeriesUpgrade = 26,      //星脉升级
        MeridianBookUpgrade,		//星诀升级
        Count,
    }

    //缓存红点数据
    private Dictionary<ePowerCheckType, bool> mCacheData = new Dictionary<ePowerCheckType, bool>();
    /// <summary>
    /// Check function per type; OnSystemRedTips calls it through the indexer, so a type reached via
    /// mString2Type without an entry here would throw KeyNotFoundException; every type listed in
    /// mString2Type has one.
    /// </summary>
    private Dictionary<ePowerCheckType, Func<bool>> mInvokeMethods = new Dictionary<ePowerCheckType, Func<bool>>();
    /// <summary>
    /// Maps the system name carried by Key_SystemRedTips to the types it refreshes; names missing
    /// here are ignored.
    /// </summary>
    private Dictionary<string, ePowerCheckType[]> mString2Type = new Dictionary<string, ePowerCheckType[]>();

    //可以点击的类型
    private List<ePowerCheckType> mCanClickTypeList = new List<ePowerCheckType>();

    private const int MaxDisplayItem = 5;   //最多显示五个功能
    public GameObject TypesObj;
    public UIGrid TypesGrid;
    public UIButton TypesBtn;
    public UISprite TypesBg;

    public void Init()
    {
        Messenger<string, bool>.AddListener("Key_SystemRedTips", this.OnSystemRedTips);
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnMoneyChange);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint>.AddListener("RemoveItem", OnRemoveItem);
        Messenger.AddListener("FamilyMsg_QuitFamily", FamilyQuite);
        Messenger.AddListener("FamilyMsg_CultivateNotice", RefreshFamilyRefine);

        gameObject.SetActive(false);

        // Visits values 1 through 27, so every type except UnKnown gets a key and later lookups
        // into mCacheData always find one.
        for (ePowerCheckType iCheckType = ePowerCheckType.EquipUpStar; iCheckType < ePowerCheckType.Count; ++iCheckType)
        {
            mCacheData[iCheckType] = false;
        }

        //检测方法
        mInvokeMethods[ePowerCheckType.EquipUpStar] = OnEquipUpStar;
        mInvokeMethods[ePowerCheckType.EquipStudded] = OnEquipStudded;
        mInvokeMethods[ePowerCheckType.EquipRefinement] = OnEquipRefinement;
        mInvokeMethods[ePowerCheckType.PetPotential] = OnPetPotential;
        mInvokeMethods[ePowerCheckType.PetUpgrade] = OnPetUpgrade;
        mInvokeMethods[ePowerCheckType.PetAptitude] = OnPetAptitude;
        mInvokeMethods[ePowerCheckType.PetAptitudeUpperLimit] = OnPetAptitudeUpperLimit;
        mInvokeMethods[ePowerCheckType.CardUpgrade] = OnCardUpgrade;
        mInvokeMethods[ePowerCheckType.CardSolderActivation] = OnCardSolderActivation;
        mInvokeMethods[ePowerCheckType.FamilyRefine] = OnFamilyRefine;
        mInvokeMethods[ePowerCheckType.ABUpgrade] = OnABUpgrade;
        mInvokeMethods[ePowerCheckType.HUDTitleActivation] = OnHUDTitleActivation;
        mInvokeMethods[ePowerCheckType.WingUpgrade] = OnWingUpgrade;
        mInvokeMethods[ePowerCheckType.GodWingUpStar] = OnGodWingUpStar;
        mInvokeMethods[ePowerCheckType.GodWeaponUpgrade] = OnGodWeaponUpgrade;
        mInvokeMethods[ePowerCheckType.GodWeaponUpStar] = OnGodWeaponUpStar;
        mInvokeMethods[ePowerCheckType.RoleAtt] = OnRoleAtt;
        mInvokeMethods[ePowerCheckType.SkillUpgrade] = OnSkillUpgrade;
        mInvokeMethods[ePowerCheckType.RoleRefine] = OnRoleRefine;
        mInvokeMethods[ePowerCheckType.GodEquipmentUpgrade] = OnGodEquipmentUpgrade;
        mInvokeMethods[ePowerCheckType.GodEquipmentUpStar] = OnGodEquipmentUpStar;
        mInvokeMethods[ePowerCheckType.CoupleRingUpgrade] = OnCoupleRingUpgrade;
        mInvokeMethods[ePowerCheckType.GodRideUpgrade] = OnGodRideUpgrade;
        mInvokeMethods[ePowerCheckType.GodRideUpStar] = OnGodRideUpStar;
        mInvokeMethods[ePowerCheckType.EquipRune] = OnEquipRune;
        mInvokeMethods[ePowerCheckType.MeridianSeriesUpgrade] = OnMeridianSeriesUpgrade;
        mInvokeMethods[ePowerCheckType.MeridianBookUpgrade] = OnMeridianBookUpgrade;


        //操作系统的字符串
        mString2Type["UIEquipDevelop"] = new ePowerCheckType[] { ePowerCheckType.EquipUpStar, ePowerCheckType.EquipStudded, ePowerCheckType.EquipRefinement, ePowerCheckType.EquipRune };
        mString2Type["UIPets"] = new ePowerCheckType[] { ePowerCheckType.PetPotential, ePowerCheckType.PetUpgrade, ePowerCheckType.PetAptitude, ePowerCheckType.PetAptitudeUpperLimit };
        mString2Type["UICard"] = new ePowerCheckType[] { ePowerCheckType.CardUpgrade, ePowerCheckType.CardSolderActivation };
        mString2Type["UIABTitle"] = new ePowerCheckType[]{ePowerCheckType.ABUpgrade};
        mString2Type["UIHUDTitle"] = new ePowerCheckType[] { ePowerCheckType.HUDTitleActivation };
        mString2Type["UIWingSystem"] = new ePowerCheckType[] { ePowerCheckType.WingUpgrade, ePowerCheckType.GodWingUpStar };
        mString2Type["UIGodWeaponSystem"] = new ePowerCheckType[] { ePowerCheckType.GodWeaponUpgrade, ePowerCheckType.GodWeaponUpStar };
        mString2Type["UIMyRole"] = new ePowerCheckType[] { ePowerCheckType.RoleAtt, ePowerCheckType.RoleRefine };
        mString2Type["UIFamily"] = new ePowerCheckType[] { ePowerCheckType.FamilyRefine };
        mString2Type["UISkill"] = new ePowerCheckType[] { ePowerCheckType.SkillUpgrade };
        mString2Type["UIGodEquipmentSystem"] = new ePowerCheckType[] { ePowerCheckType.GodEquipmentUpgrade, ePowerCheckType.GodEquipmentUpStar };
        mString2Type["UICoupleRing"] = new ePowerCheckType[] { ePowerCheckType.CoupleRingUpgrade };
        mString2Type["UIGodRideSystem"] = new ePowerCheckType[] { ePowerCheckType.GodRideUpgrade, ePowerCheckType.GodRideUpStar };
        mString2Type["UISeriesMeridian"] = new ePowerCheckType[] { ePowerCheckType.MeridianSeriesUpgrade, ePowerCheckType.MeridianBookUpgrade };
    }

    public void UnInit()
    {
        // Removes the same six listeners Init added, with the same delegates, so the handlers stop
        // being called on this component.
        Messenger<string, bool>.RemoveListener("Key_SystemRedTips", this.OnSystemRedTips);
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnMoneyChange);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint>.RemoveListener("RemoveItem", OnRemoveItem);
        Messenger.RemoveListener("FamilyMsg_QuitFamily", FamilyQuite);
        Messenger.RemoveListener("FamilyMsg_CultivateNotice", RefreshFamilyRefine);  
    }

    //功能按钮
    public void OnBtnClick()
    {
        // The button toggles the list; the contents are rebuilt only when it opens.
        TypesObj.SetActive(!TypesObj.activeSelf);
        if (TypesObj.activeSelf)
        {
            UITweener tweeer = TypesObj.GetComponent<UITweener>();
            if (tweeer)
            {
                tweeer.ResetToBeginning();
                tweeer.Play();
            }

            //显示的处理
            mCanClickTypeList.Clear();
            // Collects true entries and stops at MaxDisplayItem, so with seven true types only the
            // first five met during enumeration are offered.
            foreach (var item in mCacheData)
            {
                if (item.Value)
                {
                    this.mCanClickTypeList.Add(item.Key);
                    if (this.mCanClickTypeList.Count >= MaxDisplayItem)
                    {
                        break;
                    }
                }
            }

            UIHelper.InitItem(TypesGrid.transform, TypesBtn, mCanClickTypeList.Count, OnTypeBtnCallBack);
            TypesGrid.Reposition();
            // cellHeight is truncated to int before multiplying: with a cell height of 40.5 and
            // three rows the background becomes 40 × 3 + 20 = 140.
            TypesBg.height = (int)TypesGrid.cellHeight * mCanClickTypeList.Count + 20;
        }
    }

    //btn是克隆的,index是可点击的类型集合的索引
    private void OnTypeBtnCallBack(UIButton btn,int index)
    {
        ePowerCheckType type = this.mCanClickTypeList[index];
        // The name stores the numeric type, e.g. type_14 for GodWeaponUpgrade, which
        // OnTypeBtnClick splits on '_' and parses back.
        btn.name = string.Format("type_{0}", (int)type);
        UILabel label = btn.GetComponentInChildren<UILabel>(true);
        // The string key is the lowercased enum name, e.g. powerimprove_godweaponupgrade.
        label.text = StringsMgr.GetString(string.Format("powerimprove_{0}", type.ToString().ToLower()));
    }

    //选中类型
    public void OnTypeBtnClick(GameObject obj)
    {
        // Depends on the type_N name format: a name without '_' throws IndexOutOfRangeException,
        // and a non-number part throws FormatException.
        string[] tempString = obj.name.Split('_');
        ePowerCheckType type = (ePowerCheckType)int.Parse(tempString[1]);
        GotoSystem(type);

        // The list closes after jumping, so reopening it rebuilds the entries from the current
        // cache.
        TypesObj.SetActive(false);
    }

    void DoDisplay()
    {
        bool bShow = false;
        foreach (var item in mCacheData)
        {
            if (item.Value)
            {
                bShow = true;
                break;
            }
        }

        // SetActive is called only when visibility actually changes.
        if (gameObject.activeSelf != bShow)
            gameObject.SetActive(bShow);
    }
  
    //红点
    private void OnSystemRedTips(string sysName, bool state)
    {
        ePowerCheckType[] types;
        // An unknown system name leaves the cache and visibility untouched.
        if (mString2Type.TryGetValue(sysName, out types))
        {
            if (state)
            {
                for (int i = 0; i < types.Length; ++i)
                {
                    ePowerCheckType powerType = types[i];
                    // A true state does not mark the types directly; each type's check decides its
                    // cached value.
                    this.mCacheData[powerType] = this.mInvokeMethods[powerType].Invoke();
                }
            }
            else
            {
                for (int i = 0; i < types.Length; ++i)
                {
                    // A false state clears the whole group without running any check.
                    this.mCacheData[types[i]] = false;
                }
            }

            DoDisplay();
        }
    }

    #region 检测方法

    //装备升星
    private bool OnEquipUpStar()
    {
        return UIEquipDevelopData.CanUpStar();
    }

    //装备镶嵌
    private bool OnEquipStudded()
    {
        return UIEquipDevelopData.CanStudded();
    }

    //装备强化
    private bool OnEquipRefinement()
    {
        return UIEquipDevelopData.CanRefinement();
    }

    //装备刻印
    private bool OnEquipRune()
    {
        return UIEquipDevelopData.CanAddRune();
    }

    //可以洗点
    private bool OnPetPotential()
    {
        // Always false, so PetPotential is never listed.
        return false;
    }

    //宠物升级
    private bool OnPetUpgrade()
    {
        // Walks the battle queue, skipping slots with ids of 0 or less, and returns true at the
        // first pet for which UIPets.canShowAddTip is true; an empty queue gives false.
        List<int> list = Player.me.mPets.GetListBattleQueue();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] > 0)
            {
                PetItem itemData = Player.me.mPets.GetPetItemData(list[i]);
                
                if (UIPets.canShowAddTip(itemData.nId))
                {
                    return true;
                }
            }
        }
        return false;
    }

    //宠物资质
    private bool OnPetAptitude()
    {
        List<int> list = Player.me.mPets.GetListBattleQueue();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] > 0)
            {
                PetItem itemData = Player.me.mPets.GetPetItemData(list[i]);
                // Same walk as OnPetUpgrade, asking UIPets.showAddApitudePoint with true.
                if (UIPets.showAddApitudePoint(true, itemData.nId))
                {
                    return true;
                }
            }
        }
        return false;
    }

    //宠物资质上限
    private bool OnPetAptitudeUpperLimit()
    {
        List<int> list = Player.me.mPets.GetListBattleQueue();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] > 0)
            {
                PetItem itemData = Player.me.mPets.GetPetItemData(list[i]);
                // Same walk again, with false passed to UIPets.showAddApitudePoint.
                if (UIPets.showAddApitudePoint(false, itemData.nId))
                {
                    return true;
                }
            }
        }
        return false;
    }

    //魔力卡卡升级
    private bool OnCardUpgrade()
    {
        return Singleton<Card.CardMgr>.Instance.HasCardUpgrade();
    }

    //魔力卡士兵激活
    private bool OnCardSolderActivation()
    {
        return Singleton<Card.CardMgr>.Instance.HasSolderActive();
    }

    //家族兵法升级
    private bool OnFamilyRefine()
    {
        return FendeDex.FamilyManager.Instance.HasMilitarySkillUpgrage();
    }

    //门派称号激活
    private bool OnABUpgrade()
    {
        // Returns true unconditionally, so for this type the incoming red-tip state alone decides
        // the cached value; the same holds for HUDTitleActivation, SkillUpgrade and
        // CoupleRingUpgrade.
        return true;
    }

    //HUD称号激活
    private bool OnHUDTitleActivation()
    {
        return true;
    }

    //成长
    private bool OnWingUpgrade()
    {
        return WingManager.Instance.CheckRedPointState();
    }

    //神翼升星
    private bool OnGodWingUpStar()
    {
        return WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_BACK);
    }

    //神兵附魂
    private bool OnGodWeaponUpgrade()
    {
        return GodWeaponManager.Instance.CheckRedPointState();
    }

    //神兵升星
    private bool OnGodWeaponUpStar()
    {
        return WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_WEAPON);
    }

    //属性加点
    private bool OnRoleAtt()
    {
        // True only while remaining potential points are above zero.
        return Player.me.GetRemainPotential() > 0;
    }

    //技能升级
    private bool OnSkillUpgrade()
    {
        return true;
    }

    //角色精炼
    private bool OnRoleRefine()
    {
        return Singleton<RoleRefineSetting>.Instance.CanUpgrade();
    }

    //神装附魂
    private bool OnGodEquipmentUpgrade()
    {
        return Singleton<GodEquipmentManager>.Instance.CanUpgrade;
    }

    //神装升星
    private bool OnGodEquipmentUpStar()
    {
        return WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_MASK);
    }

    //情侣戒指
    private bool OnCoupleRingUpgrade()
    {
        return true;
    }

    //神骑附魂
    private bool OnGodRideUpgrade()
    {
        return Singleton<GodRideManager>.Instance.CanUpgrade;
    }

    //神骑升星
    private bool OnGodRideUpStar()
    {
        return WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_HORSE);
    }

    //星脉升级
    private bool OnMeridianSeriesUpgrade()
    {
        return Singleton<SeriesMeridianMgr>.Instance.SeriesCanLearn();
    }

    //星诀升级
    private bool OnMeridianBookUpgrade()
    {
        return Singleton<SeriesMeridianMgr>.Instance.BookHasTips();
    }
    #endregion

    #region 跳转

    /// <summary>
    /// 跳转到该功能界面
    /// </summary>
    /// <param name="type"></param>
    private void GotoSystem(ePowerCheckType type)
    {
        // Types without a case here, such as UnKnown, open nothing.
        switch (type)
        {
            case ePowerCheckType.EquipUpStar:
                // Each equipment type opens UIEquipDevelop on the weapon position, differing only
                // in function type.
                UIManager.Instance.OpenUI("UIEquipDevelop", new UIEquipDevelopData(eFunctionType.Equip_UpStar, KE_EQUIP_POSITION.enumEQUIPPOS_WEAPON), "");
                break;

            case ePowerCheckType.EquipStudded:
                UIManager.Instance.OpenUI("UIEquipDevelop", new UIEquipDevelopData(eFunctionType.Equip_Studded, KE_EQUIP_POSITION.enumEQUIPPOS_WEAPON), "");
                break;

            case ePowerCheckType.EquipRefinement:
                UIManager.Instance.OpenUI("UIEquipDevelop", new UIEquipDevelopData(eFunctionType.Equip_Refinement, KE_EQUIP_POSITION.enumEQUIPPOS_WEAPON), "");
                break;

            case ePowerCheckType.PetPotential:
                UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.Pets), "");
                break;

            // PetPotential above and these three pet types all open the same pets window.
            case ePowerCheckType.PetUpgrade:
            case ePowerCheckType.PetAptitude:
            case ePowerCheckType.PetAptitudeUpperLimit:
                UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.Pets), "");
                break;

            case ePowerCheckType.CardUpgrade:
                UIManager.Instance.OpenUI("UICard", new UICardData(eFunctionType.Settles), "");
                break;

            case ePowerCheckType.CardSolderActivation:
                UIManager.Instance.OpenUI("UICard", new UICardData(eFunctionType.Settles), "");
                break;

            case ePowerCheckType.FamilyRefine:
                // The family window is opened with the "familyMilitary" argument along with the
                // Family function type.
                UIManager.Instance.OpenUI("UIFamily", new UIFamilyData(eFunctionType.Family, "familyMilitary"), "");
                break;

            case ePowerCheckType.ABUpgrade:
                UIManager.Instance.OpenUI("UIABTitle");
                break;

            case ePowerCheckType.HUDTitleActivation:
                UIManager.Instance.OpenUI("UIHUDTitle");
                break;

            case ePowerCheckType.WingUpgrade:
                UIManager.Instance.OpenUI("UIWingSystem", new UIWingSystemBaseData(eFunctionType.Wing));
                break;

            case ePowerCheckType.GodWeaponUpgrade:
                UIManager.Instance.OpenUI("UIGodWeaponSystem", new UIWingSystemBaseData(eFunctionType.GodWeapon));
                break;

            case ePowerCheckType.RoleAtt:
                UIManager.Instance.OpenUI("UIMyRole",new UIMyRoleData(eFunctionType.Attr));
                break;

            case ePowerCheckType.SkillUpgrade:
                UIManager.Instance.OpenUI("UISkill");
                break;

            case ePowerCheckType.RoleRefine:
                UIManager.Instance.OpenUI("UIMyRole", new UIMyRoleData(eFunctionType.Refine));
                break;

            case ePowerCheckType.GodEquipmentUpgrade:
                UIManager.Instance.OpenUI("UIGodEquipmentSystem", new UIGodEquipmentSystemData(eFunctionType.GodEquipment));
                break;

            case ePowerCheckType.CoupleRingUpgrade:
                UIManager.Instance.OpenUI("UICoupleRing", new UICoupleRingData(eFunctionType.CoupleRing));
                break;

            case ePowerCheckType.GodRideUpgrade:
                UIManager.Instance.OpenUI("UIGodRideSystem", new UIGodRideSystemData(eFunctionType.GodQiQu));
                break;

            case ePowerCheckType.EquipRune:
                UIManager.Instance.OpenUI("UIEquipDevelop", new UIEquipDevelopData(eFunctionType.Equip_Rune, KE_EQUIP_POSITION.enumEQUIPPOS_WEAPON), "");
                break;

            case ePowerCheckType.GodWingUpStar: //神翼升星
                // The up-star types reuse the window of their matching upgrade type with a
                // different function type, here GodWing instead of Wing.
                UIManager.Instance.OpenUI("UIWingSystem", new UIWingSystemBaseData(eFunctionType.GodWing));
                break;
            case ePowerCheckType.GodWeaponUpStar: //神兵升星
                UIManager.Instance.OpenUI("UIGodWeaponSystem", new UIWingSystemBaseData(eFunctionType.God_Weapon_UpStar));
                break;

            case ePowerCheckType.GodRideUpStar: //神骑升星
                UIManager.Instance.OpenUI("UIGodRideSystem", new UIGodRideSystemData(eFunctionType.GodQiQu_StarUp));
                break;

            case ePowerCheckType.GodEquipmentUpStar: //神装升星
                UIManager.Instance.OpenUI("UIGodEquipmentSystem", new UIGodEquipmentSystemData(eFunctionType.God_Equipment_UpStar));
                break;
            // Both meridian types open UISeriesMeridian, differing only in the function type
            // passed.
            case ePowerCheckType.MeridianSeriesUpgrade:
                UIManager.Instance.OpenUI("UISeriesMeridian", new UISeriesMeridianData(eFunctionType.seriesMeridian));
                break;
            case ePowerCheckType.MeridianBookUpgrade:
                UIManager.Instance.OpenUI("UISeriesMeridian", new UISeriesMeridianData(eFunctionType.seriesMeridian_SERIES2));
                break;
        }
    }
    #endregion

    #region 红点刷新监听处理
    private void OnMoneyChange(int taskGroup, int taskValue)
    {
        // Only the task group and value pair 2025 and 9 triggers a family recheck; every other
        // change is ignored.
        if (taskGroup == 2025 && taskValue == 9)
        {
            //武学
            OnSystemRedTips("UIFamily", true);
        }
    }

    private void OnAddItem(uint id, byte way)
    {
        // Only an added item whose index equals UIMainTips' MilitarySkillItemIndex triggers the
        // family recheck.
        Item item = ItemManager.instance.GetItemByID(id);
        if (item.index == Singleton<UIMainTips>.Instance.MilitarySkillItemIndex)
        {
            OnSystemRedTips("UIFamily", true);
        }
    }

    private void OnRemoveItem(uint id)
    {
        // Every removal reruns the family check, whichever item was removed.
        OnSystemRedTips("UIFamily", true);
    }

    private void FamilyQuite()
    {
        // Leaving the family clears FamilyRefine without running its check, and DoDisplay may then
        // hide the button.
        OnSystemRedTips("UIFamily", false);
    }

    private void RefreshFamilyRefine()
    {
        // A cultivate notice reruns the FamilyRefine check through the same path as a red-tip
        // message.
        OnSystemRedTips("UIFamily", true);
    }

    #endregion
}
