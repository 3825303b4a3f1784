/*
 * Builds the main pet panel, which has three pages: an overview, a detail page and an aptitude
 * page. ShowPage reads the selected pet id from UIPets, reloads its PetItem, refreshes the red-dot
 * hints and then fills only the page that is visible. While the panel is enabled it listens for
 * Messenger events about items being used, added or recounted, and each event refreshes the hints.
 * The overview page builds one row per life/exp item from PetsSetting and compares current
 * attributes with those at the next level. The detail page lists total attributes next to the
 * amount each one gains above its base value.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMainPetPanel : MonoBehaviour {
    public GameObject mDetailPanel;
    public GameObject mOverViewPanel;
    public GameObject mBtns;
    /// <summary>
    /// Id of the pet being shown. It is set in Awake and set again on every ShowPage, and it is
    /// used by the hint checks and the add-point window.
    /// </summary>
    int mSelectPetId;
    public UIToggle[] mBtnToggls;

    //加点提示
    public GameObject addLifeRed;
    public GameObject addAptitudeRed;

    //加点按钮
    public UIMainGeneralItem mAddPointBtn;
    public UILabel aptitudeLimitLab;

    //概述面板信息
    public PetAttrItem[] AttrLabList;
    public UITable attrLabGrid;

    public UILabel labGrowRate;
    public UILabel labBattlePoint;
    public PetAttrItem[] listPetAttrItems;

    //加点列表
    public UIGrid lifeItemGrid;
    public AddLifeItem tempItem;

    public UIPetLearnSkill LearnSkillPanel;

    /// <summary>
    /// Last page index that was shown; ShowPage uses it when it is given a negative index.
    /// </summary>
    private int nDefaultShow = 0;

    //属性显示
    public PetItem petItem;

    //加点
    public UIPetAptitudePanel mAptitudePanel;

    void Awake()
    {
        // petItem is loaded here only when no PetItem was assigned in the Inspector; ShowPage
        // always reloads it.
        mSelectPetId = UIPets.selectPetId;

        if (petItem == null)
        {
            petItem = Player.me.mPets.GetPetItemData(mSelectPetId);
        }

    }

    void OnEnable()
    {
        ShowTabLimit();
        // Each listener added here is removed in OnDisable, so a disabled panel gets no item
        // events.
        Messenger<PetItem>.AddListener("Key_AddPetLife", UseItemCallBack);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);

        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
    }

    void OnDisable()
    {
        Messenger<PetItem>.RemoveListener("Key_AddPetLife", UseItemCallBack);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
    }


    //将物品添加到背包回调
    void OnAddItem(uint itemId, byte way)
    {
        ShowAddAptitudeBtnTip();
    }

    void ItemCount(uint id, ushort count)
    {
        ShowAddAptitudeBtnTip();
    }


    //使用物品回调
    void UseItemCallBack(PetItem data)
    {
        ShowAddAptitudeBtnTip();
    }

    /// <summary>
    /// Both red dots are shown or hidden from the UIPets checks for the current mSelectPetId, so
    /// the id has to be set before this runs.
    /// </summary>
    void ShowAddAptitudeBtnTip()
    {
        addAptitudeRed.SetActive(UIPets.showAddApitudePoint(true, mSelectPetId));
        addLifeRed.SetActive(UIPets.canShowAddTip(mSelectPetId));
    }

    void ShowAddLifeAndExp()
    {
        PetItem data = Player.me.mPets.GetPetItemData(mSelectPetId);
        PetsSetting.PetsData petSetting = PetsSetting.GetDicPetBaseDataById(data.petID);
        // Existing rows are hidden before the list is rebuilt, so a row from an earlier pet does
        // not stay visible when the new list is shorter.
        lifeItemGrid.ShowChildren(false);
        List<PetsSetting.PetItemInfo> list = PetsSetting.GetPetItemInfoListByType(2);
        list = PetsSetting.GetPetItemInfoListByType(2, petSetting.raceId);

        int nUsedCount = 0;

        // Each row is created from the template under the name of its index and takes its item,
        // the count held in the bag, the usage limit and the level requirement from the matching
        // PetItemInfo entry.
        for (int i = 0; i < list.Count; ++i)
        {
            GameObject tempObj = lifeItemGrid.AddChildFromTemplate(tempItem.gameObject, i.ToString());
            AddLifeItem addItem = tempObj.GetComponent<AddLifeItem>();

            Item item = Item.CreateItem(list[i].mItemIndex);

            addItem.m_itemID = item.id;
            addItem.nNeedLevel = list[i].nLevelNeed;

            ItemSetting.BASICPROP_BASEDATA basic = item.info;


            PetsSetting.PetItemCount tlimit = PetsSetting.GetPetItemCountByGroupId(list[i].CountGroup);

            int nHaveCount = ItemManager.instance.GetItemNumInBag(list[i].mItemIndex);
            addItem.haveNum = nHaveCount;

            addItem.SetBtnState(true);
            if (nHaveCount <= 0)
            {
                addItem.SetBtnState(false);
            }


            addItem.addType = 2;
            addItem.curPetId = mSelectPetId;
            addItem.mItemIndex = list[i].mItemIndex;
            addItem.mItem.Init(item);
            addItem.mItem.FastSetClickDefault();

            addItem.labItemNum.text = nHaveCount + "/" + 1;
            addItem.labName.text = ItemManager.GetColorStr(basic.szName, basic.mPropQuality);

            // A usage group the pet has never used has no entry in itemLimit, so its used count is
            // 0.
            if (data.itemLimit.ContainsKey(list[i].CountGroup))
            {
                nUsedCount = data.itemLimit[list[i].CountGroup];
            }
            else
            {
                nUsedCount = 0;
            }

            addItem.usedNum = nUsedCount;
            addItem.maxNum = tlimit.maxCount;
            addItem.labAddNum.text = string.Format(StringsMgr.GetString("UIPetAddLife_AddExp"), list[i].nValue);

            // A maxCount above 0 shows remaining/max, for example max 5 with 2 used gives "3/5"; a
            // maxCount of 0 or less shows the no-limit text instead.
            if (tlimit.maxCount > 0)
                addItem.labUseNum.text = string.Format(StringsMgr.GetString("UIPetAddLife_UseNumCount"), (tlimit.maxCount - nUsedCount) + "/" + tlimit.maxCount);
            else
                addItem.labUseNum.text = string.Format(StringsMgr.GetString("UIPetAddLife_UseNumCount"), StringsMgr.GetString("NoLimit"));


            if (tlimit.maxCount > 0)
            {
                // The extra marker appears only when uses are left and at least one item is in the
                // bag; with no limit, only the bag count matters.
                addItem.mBtn.mExtObj.SetActive((tlimit.maxCount - nUsedCount) > 0 && nHaveCount > 0);
            }
            else
            {
                addItem.mBtn.mExtObj.SetActive((nHaveCount > 0));
            }

            // The button is disabled when the pet's level minus the player's level reaches
            // nLevelNeed, or when GetPetNextLevel reports no next level. For example, a pet at 30
            // with a player at 28 gives 2, so an nLevelNeed of 2 disables the button and 3 leaves
            // it on.
            int Levelpetlevel = data.level - Player.me.GetLevel();
            if (Levelpetlevel >= list[i].nLevelNeed || PetsSetting.GetPetNextLevel(data.level) <= 0)
            {
                addItem.SetBtnState(false);
            }
        }

        lifeItemGrid.Reposition();
    }

    //按钮回调
    public void ClickEvent(GameObject obj)
    {
        // Button names are "prefix_argument". Only the prefix picks the action, and skillItem uses
        // the part after the underscore as the skill id, as set by SetSkillIcon.
        string[] strName = obj.name.Split('_');
        switch (strName[0])
        {
            case "detailBtn":
                // A tab switches pages only when its toggle reads as on, so the click on a tab
                // that is being turned off changes nothing.
                if (mBtnToggls[1].value)
                {
                    ShowPage(1);
                }
                break;
            case "descBtn":
                if (mBtnToggls[0].value)
                {
                    ShowPage(0);
                }
                break;
            case "AddAptitudeBtn":
                if (mBtnToggls[2].value)
                {
                    ShowPage(2);
                }
                break;
            case "skillItem":
                UIManager.Instance.ShowSkillTips(int.Parse(strName[1]));
                break;
            case "petAddPoint":
                UIManager.Instance.OpenUI("UIPetAddPoint", new UIPetAddPointData(mSelectPetId));
                break;
            case "learnSkillBtn":
                ShowLearnSkill(true);
                break;
            default:
                break;
        }
    }
		
    public void CloseSkill()
    {
        if(LearnSkillPanel != null)
	    {
            if(LearnSkillPanel.btnClose != null)
                LearnSkillPanel.btnClose.name = "closeBtn";
            LearnSkillPanel.gameObject.SetActive(false);
        }
    }

    public void ShowLearnSkill(bool show)
    {
        if (LearnSkillPanel != null)
        {
            LearnSkillPanel.gameObject.SetActive(show);
        }
    }

    public void ShowPage(int showId)
    {
        // A negative index reopens the last page, which starts as the overview (0).
        if (showId < 0)
        {
            showId = nDefaultShow;
        }

        // The pet id is reread here because the selection may have changed since Awake; petItem
        // is reloaded for it.
        nDefaultShow = showId;

        mSelectPetId = UIPets.selectPetId;
        petItem = Player.me.mPets.GetPetItemData(mSelectPetId);
        ShowAddAptitudeBtnTip();
        // Index 0 shows the overview, 1 shows the detail page, and any other value shows the
        // aptitude panel. The shared buttons are hidden only for index 2.
        mDetailPanel.SetActive(showId == 1);
        mOverViewPanel.SetActive(showId == 0);
        mAptitudePanel.gameObject.SetActive(showId == 2);
        mBtns.SetActive(showId != 2);

        if (showId == 1)
        {
            InitDetailPage();
        }
        else if (showId == 0)
        {
            InitOverViewPage();
        }
        else
        {
            mAptitudePanel.Init();
        }
    }

    void ShowTabLimit()
    {
        // The level label is filled and shown only while the player is below
        // UIPets.aptitudeLimitLv.
        if (Player.me.GetLevel() < UIPets.aptitudeLimitLv)
        {
            aptitudeLimitLab.text = string.Format("{0}級開啟", UIPets.aptitudeLimitLv);
            aptitudeLimitLab.gameObject.SetActive(true);
        }
        else
        {
            aptitudeLimitLab.text = "";
            aptitudeLimitLab.gameObject.SetActive(false);
        }

        // The validator refuses to turn the aptitude tab on below the required level and shows a
        // screen tip instead; turning the tab off is always allowed.
        mBtnToggls[2].validator = choice =>
        {
            if (choice)
            {
                if (Player.me.GetLevel() < UIPets.aptitudeLimitLv)
                {
                    UIManager.Instance.PushScreenTip(string.Format("角色等級達到{0}級後開啟", UIPets.aptitudeLimitLv));
                    return false;
                }
                return true;
            }
            else
                return true;
        };
    }

    public void InitOverViewPage()
    {
        // Without a PetItem the page keeps whatever it showed before.
        if (petItem == null)
        {
            return;
        }

        PetsSetting.PetsData petSetting = PetsSetting.GetDicPetBaseDataById(petItem.petID);

        PetsSetting.FightPetDefine fd = PetsSetting.mFightPetDefineData;

        // The growth value is coloured by its ratio to the first upper limit. For example, a
        // growLimit of 800 against a maxLimit of 1000 gives 0.8.
        float growRate = (float)petItem.growLimit / petSetting.growUpperLimit[0].maxLimit;

        string lab = UIHelper.ShowLabColor(petItem.growLimit.ToString(), growRate);

        labGrowRate.text = lab;
        labBattlePoint.text = petItem.fightPower.ToString();
        //增加寿命 增加经验
        ShowAddLifeAndExp();

        //属性显示

        List<MagicAttrib> curList = petItem.GetTotalMagic();
        // Attributes for level + 1 are shown in the middle column, so the player can compare the
        // current value with the next-level value.
        List<MagicAttrib> nextLevel = PetsSetting.GetTotalMagic((int)petItem.petID, petItem.level + 1);

        for (int i = 0; i < curList.Count && i < listPetAttrItems.Length; i++)
        {
            string attrDesc = UIHelper.ClearColorSymbol(UIHelper.GetMagicDesc(curList[i]));
            // Each description is split at its first space into a title and a value, with "+"
            // signs removed. This needs the description to contain a space; without one, k is -1
            // and Substring throws.
            int k = attrDesc.IndexOf(' ');
            listPetAttrItems[i].labLeftTitle.text = attrDesc.Substring(0, k);
            listPetAttrItems[i].labRightValue.text = attrDesc.Substring(k).Replace("+", "");
            listPetAttrItems[i].gameObject.SetActive(true);

            if (i < nextLevel.Count)
            {
                attrDesc = UIHelper.ClearColorSymbol(UIHelper.GetMagicDesc(nextLevel[i]));
                // The next-level text is cut at the same k as the current one, so it assumes both
                // descriptions have a title of the same length.
                listPetAttrItems[i].labMiddleValue.text = attrDesc.Substring(k).Replace("+", "");
            }
            else
            {
                listPetAttrItems[i].labMiddleValue.text = "";
            }
        }

        // Rows after the last attribute are hidden. When there are more attributes than rows, this
        // loop does not run.
        for (int i = curList.Count; i < listPetAttrItems.Length; i++)
        {
            listPetAttrItems[i].gameObject.SetActive(false);
        }


    }

    void SetSkillIcon(UIPropItem skillItem, int nIndex)
    {
        // The method returns early when there is no extra skill at nIndex or its id is 0 or less,
        // and the slot's sprites stay as they were.
        if (petItem.extraSkillsList.Count <= nIndex ||
            petItem.extraSkillsList[nIndex] <= 0)
        {
            return;
        }

        string name = FightSkillManager.instance.GetSkillIcon(petItem.extraSkillsList[nIndex], 1);
        DynamicAtlasMgr.Instance.SetUISprite(skillItem.mIcon, name, null);

        PetsSetting.PetSkillSet tset = PetsSetting.GetPetSkillSetData(petItem.extraSkillsList[nIndex]);
        if (tset != null)
        {
            // Skill types up to 3 get one corner sprite and higher types get the other; highLevel
            // 1 picks the quality background.
            if (tset.skillType <= 3)
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mCDSpr, "xc_8", UIManager.ms_uicommon_atlas);
            else
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mCDSpr, "xc_9", UIManager.ms_uicommon_atlas);

            if (tset.highLevel == 1)
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mQltBg, "c_93", UIManager.ms_uicommon_atlas);
            else
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mQltBg, "c_94", UIManager.ms_uicommon_atlas);
        }

        skillItem.mCDSpr.gameObject.SetActive(true);
        // The slot name "skillItem_<id>" is what ClickEvent parses to show the skill tip.
        skillItem.name = "skillItem_" + petItem.extraSkillsList[nIndex];
    }

    public void InitDetailPage()
    {
        if (petItem == null)
        {
            return;
        }

        if (AttrLabList != null)
        {
            string[] strDesc = PetsSetting.attName;

            // Both arrays are sized from PetsSetting.attName, but indices 0–10 are written
            // directly, so attName must have at least 11 entries.
            int[] nAddValue = new int[strDesc.Length];
            int[] nSelfValue = new int[strDesc.Length];

            nSelfValue[0] = petItem.GetDamage();
            nSelfValue[1] = (int)petItem.GetLifeMax();
            nSelfValue[2] = petItem.GetAttackRating();
            nSelfValue[3] = petItem.GetDefend();
            nSelfValue[4] = petItem.GetDeadlystrike();
            nSelfValue[5] = petItem.GetDefendDeadlystrike();
            nSelfValue[6] = petItem.GetGoldResist();
            nSelfValue[7] = petItem.GetWoodResist();
            nSelfValue[8] = petItem.GetWaterResist();
            nSelfValue[9] = petItem.GetFireResist();
            nSelfValue[10] = petItem.GetEarthResist();



            // The bonus is the total minus the base value, shown as "(+n)". For example, a damage
            // of 150 with a base of 120 shows "(+30)".
            nAddValue[0] = nSelfValue[0] - petItem.GetBaseDamage();
            nAddValue[1] = nSelfValue[1] - (int)petItem.GetBaseLifeMax();
            nAddValue[2] = nSelfValue[2] - petItem.GetBaseAttackRating();
            nAddValue[3] = nSelfValue[3] - petItem.GetBaseDefend();
            nAddValue[4] = nSelfValue[4] - petItem.GetBaseDeadlystrike();
            nAddValue[5] = nSelfValue[5] - petItem.GetBaseDefendDeadlystrike();
            nAddValue[6] = nSelfValue[6] - petItem.GetBaseGoldResist();
            nAddValue[7] = nSelfValue[7] - petItem.GetBaseWoodResist();
            nAddValue[8] = nSelfValue[8] - petItem.GetBaseWaterResist();
            nAddValue[9] = nSelfValue[9] - petItem.GetBaseFireResist();
            nAddValue[10] = nSelfValue[10] - petItem.GetBaseEarthResist();


            int i = 0;
            for (; i < strDesc.Length; i++)
            {
                if (i < AttrLabList.Length)
                {
                    AttrLabList[i].labLeftTitle.text = strDesc[i];
                    AttrLabList[i].labMiddleValue.text = nSelfValue[i].ToString();
                    AttrLabList[i].labRightValue.text = "(+" + nAddValue[i] + ")";
                }
                else
                {
                    // Rows past the prepared list are cloned from the first row once and reused
                    // later; odd rows get a background so rows alternate.
                    Transform existing = attrLabGrid.transform.Find(i + "");
                    GameObject newItem = existing != null ? existing.gameObject : UIBase.Instantiate(AttrLabList[0].gameObject, attrLabGrid.transform, i + "");
                    PetAttrItem labItem = newItem.GetComponent<PetAttrItem>();
                    labItem.labLeftTitle.text = strDesc[i];
                    labItem.labMiddleValue.text = nSelfValue[i].ToString();
                    labItem.labRightValue.text = "(+" + nAddValue[i] + ")";

                    if (i % 2 == 0)
                    {
                        labItem.mBg.SetActive(false);
                    }
                    else
                    {
                        labItem.mBg.SetActive(true);
                    }
                }


            }

            // After the loop, i equals strDesc.Length, so only the prepared rows beyond the
            // attribute count are hidden.
            for (int j = i; j < AttrLabList.Length; j++)
            {
                AttrLabList[j].gameObject.SetActive(false);
            }

            attrLabGrid.Reposition();
        }
    }

}
