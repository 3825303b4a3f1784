/*
 * Runs the pet window: it picks a tab, lists owned pets and unowned handbook pets on the left,
 * shows the selected pet's stats, skills and 3D model in the middle, and lights the red-dot tips
 * for each tab. OpenWindow subscribes to pet events and CloseWindow removes the same
 * subscriptions; both paths funnel into InitLeft and Init, and Init routes through ShowPage. The
 * static selectPetId and the highlighted entry curBtn are shared by every path, and -1 means no
 * selection. ShowPetModel moves the shared mesh camera under a private root, and ResetModle must
 * run before close to restore the camera's saved state.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
public class UIPets : UIBase
{
    /// <summary>
    /// Cooldown in seconds between two pet switches on the left list; Update counts
    /// m_changePetTimer up to this value.
    /// </summary>
    const float _CLICKPETITEMTIME = 0.6F;
    /// <summary>
    /// Id of the pet shown in every tab, shared statically. -1 means none, and InitLeft then
    /// selects the first owned entry in the grid. CloseWindow and OnDelPet reset it.
    /// </summary>
    public static int selectPetId = -1;
    /// <summary>
    /// showAddApitudePoint compares the player's level with this value; below it the add-point tip
    /// is never shown.
    /// </summary>
    public static int aptitudeLimitLv = 210;                         //资质洗练开启等级
    /// <summary>
    /// ShowAddLifeAndExp does nothing while this is false; the addExp and addLife clicks set it to
    /// true before opening the popup.
    /// </summary>
    public static bool useItemType = true;
    /// <summary>
    /// Records whether the item popup was last built for life items (true) or exp items (false).
    /// </summary>
    bool curShowAddLife = true;
    /// <summary>
    /// Tab host: its curOpen selects the page that Init and ShowPage draw, and SetFuncTipsState
    /// switches each tab's red dot.
    /// </summary>
    public UIBaseWindowEx baseWindow;
    /// <summary>
    /// Its mTarget receives the model anchor in ShowPetModel, and its transform is handed to
    /// setCamera.
    /// </summary>
    public RotateObj mRotateObj;

    #region 左面
    public GameObject mLeftObj;
    /// <summary>
    /// Reloaded from the grid's children on every InitLeft; element 0 serves as the template when
    /// the grid has to grow.
    /// </summary>
    public UIPropItem[] mLeftPetItemList;
    public UIGrid mLeftGrid;
    public UIScrollView mLeftDrag;
    #endregion

    #region 中间
    public GameObject mMiddleObj;
    public GameObject deleteBtn;
    public UISprite mRaceIcon;
    public UISprite mFiveIcon;
    public UILabel mPetName;
    public UILabel goldPetLab;
    public UILabel labLevel;
    public UILabel xiuweiLab;
    public UILabel xiuweiLabhuzhu;
    public UISlider mExpSlider;
    public UISlider mLifeSlider;
    public UILabel expProgress;
    public UILabel lifeProgress;

    #region 对应界面中间信息
    public UIMainGeneralItem[] mProtencyList;
    public UIPropItem temSkillItem;
    public UIGrid skillGrid;
    #endregion
    /// <summary>
    /// Popup with life or exp items, filled by ShowAddLifeAndExp and hidden by the closeAdd button.
    /// </summary>
    public GameObject addLifeAndExpPanel;
    public AddLifeItem tempItem;
    public UIGrid itemGrid;    

    public UIPetRfresh mPetRefreshPage;
    public UIPetCampPanel mPetcampPage;
    public UIMainPetPanel mPetMainPage;
    public UIPetAptitudePanel mPetAptitudePage;
    public UIPetHandbook mPetHandBookPage;
    public UIPetEquipPanel mPetEquipPage;
    /// <summary>
    /// Only index 0 is used here; it shows whether an exp item can currently be used on the
    /// selected pet.
    /// </summary>
    public GameObject[] addTips;

    /// <summary>
    /// Left entry that is currently highlighted; its mCanCombineObj serves as the selection marker
    /// and is switched off whenever another entry takes over.
    /// </summary>
    UIPropItem curBtn;

    /// <summary>
    /// Mesh camera's local position, euler rotation and scale, saved by ShowPetModel and written
    /// back by ResetModle.
    /// </summary>
    private Vector3[] mMeshCamera = new Vector3[3];
    private int curPetLife;
    private int curPetExp;
    /// <summary>
    /// Camera rect and field of view, saved with mMeshCamera so ResetModle can restore the camera
    /// exactly.
    /// </summary>
    private Rect mMeshCameraView;
    private float mMeshCameraField;
    /// <summary>
    /// Root for the preview model, placed far from the origin and kept across scene loads;
    /// ResetModle destroys it and sets it back to null.
    /// </summary>
    private Transform PetRoot;
    /// <summary>
    /// Named "&lt;petId&gt;_&lt;template id&gt;" so ShowPetModel can tell from the first part
    /// whether the requested pet is already displayed.
    /// </summary>
    private GameObject mPetMesh;
    #endregion

    #region 重写方法
    /// <summary>
    /// Chooses the starting tab, subscribes to pet events and builds the left list and the current
    /// tab. The tab comes from pending track data if there is any, otherwise from the UIPetsData
    /// passed in, and defaults to MainInfo.
    /// </summary>
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        // IsOpen returns true for every tab, so no tab is blocked here.
        baseWindow.CheckEvent = IsOpen;
        
        if (!Track())
        {
            eFunctionType mOpen = eFunctionType.MainInfo;
            if (null != info && null != info.mUIData)
            {
                // The open data is expected to be a UIPetsData whose mWhichOpen names the tab.
                UIPetsData busIndex = (object)info.mUIData as UIPetsData;
                mOpen = busIndex.mWhichOpen;
            }

            if (baseWindow != null)
            {
                baseWindow.Init(mOpen);
            }
        }

        // Each listener added here has a matching RemoveListener in CloseWindow; without that
        // pairing the handlers would keep firing after the window closes.
        Messenger<PetItem>.AddListener("Key_GetOnePetInfo", SetAllInfo);
        Messenger<int>.AddListener("Key_PetDelete", OnDelPet);
        Messenger.AddListener("Key_GetPetBattleQueue", InitLeft);
        Messenger.AddListener("Key_PetFlagActive", InitLeft);
        Messenger.AddListener("Key_PetFlagUnActive", InitLeft);
        Messenger.AddListener("Key_PetFlagUpGrade", InitLeft);
        Messenger<string>.AddListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        Messenger<PetItem>.AddListener("Key_AddPetLife", UseItemCallBack);
        // The batch-delete button is found by its path in the hierarchy, so renaming any node on
        // that path breaks the lookup.
        UIEventListener.Get(transform.Find("panels/panel/center/leftItem/DismissAllBtn").gameObject).onClick = this.OnClickBatchDeletePet;

        // InitLeft runs first so that, when selectPetId is -1, it can pick the first listed pet
        // before SetAllInfo draws the tab.
        InitLeft();
        SetAllInfo();
    }

    /// <summary>
    /// 追踪
    /// </summary>
    /// <returns>是否追踪成功</returns>
    bool Track()
    {
        // The array was pushed by OnNotifyUIClosedByTrack as {tab as int, selectPetId}; only the
        // tab is read back here.
        object[] objs = UIManager.Instance.PopUITrackCustomData("UIPets");
        if (null != objs && objs.Length > 0)
        {
            eFunctionType mOpen = (eFunctionType)(int)objs[0];

            baseWindow.Init(mOpen);

            return true;
        }

        return false;
    }

    /// <summary>
    /// The parameter only matches the Messenger&lt;PetItem&gt; signature and is ignored. The
    /// refresh is skipped while the learn-skill panel is open, so pet updates do not rebuild the
    /// page beneath it.
    /// </summary>
    void SetAllInfo(PetItem Item = null)
    {
        if (mPetMainPage.LearnSkillPanel.gameObject.activeSelf)
        {
            return;
        }

        // Makes Init the window's refresh callback, then redraws the current tab at once.
        baseWindow.RefreshEvent = Init;
		Init (baseWindow.curOpen);
    }

    /// <summary>
    /// Showing the left side also rebuilds the list through InitLeft. The mesh camera is switched
    /// together with the middle panel, so the model is hidden whenever the middle is.
    /// </summary>
    public void ShowCommObj(bool showLeft, bool showMiddle)
    {
        if (mLeftObj != null)
        {
            mLeftObj.SetActive(showLeft);
            if (showLeft == true)
            {
                InitLeft();
            }
        }
        if (mMiddleObj != null)
        {
            SetMeshCameraActive(showMiddle);
            mMiddleObj.SetActive(showMiddle);
        }
    }

    /// <summary>
    /// Clears the skill grid and creates one slot for each skill grid the pet has open, using
    /// skillGridOpenCount. SetSkillIcon fills each slot, then the grid is laid out again and its
    /// parent scroll view is reset.
    /// </summary>
    void ShowSkillInfo()
    {
        PetItem Data = Player.me.mPets.GetPetItemData(selectPetId);
        NGUITools.DestroyChildren(skillGrid.transform);
        // hideInactive is turned off so the grid also lays out children that are still inactive.
        skillGrid.hideInactive = false;

        for (int i = 0; i < Data.petData.skillGridOpenCount; i++)
        {
            GameObject mObj = skillGrid.AddChildFromTemplate(temSkillItem.gameObject, "skill_" + i.ToString(), false);
            UIPropItem skillItem = mObj.GetComponent<UIPropItem>();
            SetSkillIcon(skillItem, i);
            mObj.SetActive(true);
        }
        skillGrid.Reposition();
        // The grid's parent must carry a UIScrollView, otherwise GetComponent returns null here.
        skillGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// A slot is empty when nIndex is past the end of extraSkillsList or holds an id of 0 or less;
    /// an empty slot shows the description text from PetsSetting.GetSkillDesc instead of an icon.
    /// </summary>
    void SetSkillIcon(UIPropItem skillItem, int nIndex)
    {
        PetItem Data = Player.me.mPets.GetPetItemData(selectPetId);
        if (Data.extraSkillsList.Count <= nIndex || Data.extraSkillsList[nIndex] <= 0)
        {
            skillItem.mPropName.text = PetsSetting.GetSkillDesc(nIndex);
            skillItem.mPropName.gameObject.SetActive(true);

            return;
        }
        string skillIconName = FightSkillManager.instance.GetSkillIcon(Data.extraSkillsList[nIndex], 1);
        DynamicAtlasMgr.Instance.SetUISprite(skillItem.mIcon, skillIconName);
        PetsSetting.PetSkillSet skillData = PetsSetting.GetPetSkillSetData(Data.extraSkillsList[nIndex]);
        if (skillData != null)
        {
            // skillType up to 3 uses one frame sprite and higher types use the other. For example,
            // skillType 2 with highLevel 0 gives xc_8 plus the c_94 background.
            if (skillData.skillType <= 3)
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mCDSpr, "xc_8", UIManager.ms_uicommon_atlas);
            }
            else
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mCDSpr, "xc_9", UIManager.ms_uicommon_atlas);
            }

            if (skillData.highLevel == 1)
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mQltBg, "c_93", UIManager.ms_uicommon_atlas);
            }
            else
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mQltBg, "c_94", UIManager.ms_uicommon_atlas);
            }
            
            // With skill config found the text label is hidden. If the config is missing, the icon
            // stays and the description text is shown as well.
            skillItem.mPropName.gameObject.SetActive(false);
        }
        else
        {
            skillItem.mPropName.text = PetsSetting.GetSkillDesc(nIndex);
            skillItem.mPropName.gameObject.SetActive(true);
        }
        skillItem.mCDSpr.gameObject.SetActive(true);
        // The slot is named after the skill id so it can be identified in the hierarchy.
        skillItem.gameObject.name = "skillItem_" + Data.extraSkillsList[nIndex];
    }

    /// <summary>
    /// 屏蔽幸运抽奖 (tip屏蔽)
    /// </summary>
    public void SetLotteryNotice()
    {
    }

    /// <summary>
    /// Lights the PetCamp red dot when at least one empty battle slot (-1) is unlocked at the
    /// player's VIP level and some owned pet outside the queue has nFightLevel at or below the
    /// player's level. With no pets at all, the dot is cleared at once.
    /// </summary>
    void ShowCampTip()
    {
        Dictionary<int, PetItem> mDicData = Player.me.mPets.GetDicAllPetData();
        SetLotteryNotice();
        if (mDicData.Count == 0)
        {
            baseWindow.SetFuncTipsState(eFunctionType.PetCamp, false);
            return;
        }
        List<int> listBattleQueue = Player.me.mPets.GetListBattleQueue();
        if (listBattleQueue.Contains(-1))
        {
            int openSlotCount = 0;
            for (int i = 0; i < listBattleQueue.Count; i++)
            {
                int vipLevel = 0;
                // Slot 0 needs VIP 0, slot 1 needs VIP 1 and slot 2 needs VIP 4; any further slot
                // falls to the default and needs VIP 0.
                switch (i)
                {
                    case 0:
                        vipLevel = 0;
                        break;
                    case 1:
                        vipLevel = 1;
                        break;
                    case 2:
                        vipLevel = 4;
                        break;
                    default:
                        break;
                }
                if (listBattleQueue[i] == -1 && Player.me.curVipLevel >= vipLevel)
                {
                    openSlotCount++;
                }
            }
            // For example, queue [5, -1, -1] at VIP 1 gives openSlotCount 1: slot 1 counts, slot 2 needs VIP
            // 4.
            if (openSlotCount > 0)
            {
                // The first pet that qualifies turns the dot on and ends the search; if none
                // qualifies, the code falls through and turns it off.
                var petEnum = mDicData.GetEnumerator();
                while (petEnum.MoveNext())
                {
                    var petData = petEnum.Current.Value;
                    if (!listBattleQueue.Contains(petData.nId) && petData.petData.nFightLevel <= Player.me.GetLevel())
                    {
                        baseWindow.SetFuncTipsState(eFunctionType.PetCamp, true);
                        return;
                    }
                }
            }
        }

        baseWindow.SetFuncTipsState(eFunctionType.PetCamp, false);
    }

    /// <summary>
    /// Redraws one tab. It closes the skill panel, sets the visibility of the left list and middle
    /// panel for the tab, and calls ResetModle on tabs that never show the model. The tab's page is
    /// then drawn by ShowPage for selectPetId.
    /// </summary>
    public void Init(eFunctionType open)
    {
        mPetMainPage.CloseSkill();
        switch (open)
        {
            case eFunctionType.MainInfo:
                {
                    // Assigned before ShowCommObj, which may run InitLeft and change selectPetId;
                    // ShowPage assigns petItem again with the final id.
                    mPetMainPage.petItem = Player.me.mPets.GetPetItemData(selectPetId);
                    mPetMainPage.gameObject.SetActive(true);
                    this.ShowCommObj(true, true);
                    ShowPage(selectPetId);
                    break;
                }
            case eFunctionType.Handbook:
                {
                    // Handbook and PetEquip hide the middle panel and its camera but keep the
                    // model alive, so ShowPetModel can reuse it when the player returns to
                    // MainInfo.
                    this.ShowCommObj(true, false);
                    ShowPage(selectPetId);
                    break;
                }
           case eFunctionType.PetCamp:
                {
                    this.ShowCommObj(true, false);
                    ResetModle();
                    ShowPage(selectPetId);
                    break;
                }
            case eFunctionType.Nest:
                {
                    ResetModle();
                    ShowCommObj(false, false);
                    ShowPage(selectPetId);
                    break;
                }
            case eFunctionType.PetAptitudes:
                {
                    ShowCommObj(true, true);
                    ShowPage(selectPetId);
                    break;
                }
            case eFunctionType.PetEquip:
                {
                    ShowCommObj(true, false);
                    ShowPage(selectPetId);
                    break;
                }
            case eFunctionType.PetHandbook:
                {
                    ResetModle();
                    ShowCommObj(false, false);
                    ShowPage(selectPetId);
                    break;
                }
        }
    }
    #endregion

    #region 私有方法
    /// <summary>
    /// Mean level of the pets in the battle queue. Slots whose id resolves to no pet, such as -1,
    /// are skipped. For example, levels 30 and 50 plus an empty slot give 40; an empty queue gives
    /// 0.
    /// </summary>
    public static float GetBattleQueueAvergeLevel()
    {
        float levelSum = 0;
        int petCount = 0;
        List<int> listBattleQueue = Player.me.mPets.GetListBattleQueue();
        for (int i = 0; i < listBattleQueue.Count; i++)
        {
            PetItem petData = Player.me.mPets.GetPetItemData(listBattleQueue[i]);
            if (petData != null)
            {
                levelSum += petData.level;
                petCount++;
            }
        }
        if (petCount != 0)
        {
            return levelSum / petCount;
        }
        return 0;
    }

    /// <summary>
    /// Despite the name, it returns the total number of learned extra skills (ids above 0) across
    /// queue pets, with no division. For example, [101, 0] and [102, 103] give 3.
    /// </summary>
    public static float GetBattleQueueAvergeSkill()
    {
        float skillCount = 0;
        List<int> listBattleQueue = Player.me.mPets.GetListBattleQueue();
        for (int i = 0; i < listBattleQueue.Count; i++)
        {
            PetItem petData = Player.me.mPets.GetPetItemData(listBattleQueue[i]);
            if (petData != null)
            {
                for (int j = 0; j < petData.extraSkillsList.Count; j++)
                {
                    if (petData.extraSkillsList[j] > 0)
                    {
                        skillCount++;
                    }
                }
            }
        }
        return skillCount;
    }

    /// <summary>
    /// Divides the sum of the current aptitudes by the sum of their upper limits over all queue
    /// pets, then divides by 6 for each pet. For example, one pet with aptitudes summing to 600 and
    /// limits to 1200 gives 0.5 / 6, about 0.083. aptitudesList must be at least as long as
    /// aptitudesULList.
    /// </summary>
    public static float GetBattleQueueAvergeApt()
    {
        float normalNum = 0;
        float upNum = 0;
        List<int> listBattleQueue = Player.me.mPets.GetListBattleQueue();
        int minPetCount = 0;
        for (int i = 0; i < listBattleQueue.Count; i++)
        {
            PetItem petData = Player.me.mPets.GetPetItemData(listBattleQueue[i]);
            if (petData != null)
            {
                for (int j = 0; j < petData.aptitudesULList.Count; j++)
                {
                    normalNum += petData.aptitudesULList[j];
                    upNum += petData.aptitudesList[j];
                }
                minPetCount++;
            }
        }
        if (minPetCount != 0)
        {
            // If the limits sum to zero, this float division yields infinity or NaN rather than
            // throwing.
            return upNum / normalNum / (minPetCount * 6);
        }
        return 0;
    }

    /// <summary>
    /// Installed as baseWindow.CheckEvent and allows every tab.
    /// </summary>
    bool IsOpen(eFunctionType open)
    {
        return true;
    }
    #endregion

    #region 事件
    /// <summary>
    /// Buttons are dispatched on the part of the object's name before the first '_'; the part after
    /// it, when present, is parsed as an id.
    /// </summary>
    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
        string[] names = obj.name.Split('_');
        switch (names[0])
        {
            case "closeBtn":
                {
                    UIManager.Instance.CloseUI(name);
                    break;
                }
            case "petItem":
                {
                    // Clicking the entry that is already selected does nothing.
                    if (curBtn == obj.GetComponent<UIPropItem>())
                    {
                        return;
                    }
                    // Remaining cooldown, rounded to one decimal. A timer of 0.2 leaves "0.4", so
                    // the switch is refused with that number in the message. A timer of 0.57
                    // leaves "0.0", so the switch is allowed before the full 0.6 has passed.
                    string time = (_CLICKPETITEMTIME - m_changePetTimer).ToString("0.0");
                    if (m_isClickPetItemBtn && float.Parse(time) > 0)
                    {
                        UIManager.Instance.PushScreenTip(string.Format("您切換過快,請{0}秒後再次切換!", time));
                        return;
                    }
                    if (curBtn != null)
                    {
                        curBtn.mCanCombineObj.SetActive(false);
                    }
                    curBtn = obj.GetComponent<UIPropItem>();
                    curBtn.mCanCombineObj.SetActive(true);
                    int id = int.Parse(names[1]);
                   
                    ShowPage(id);
                    // Restarts the cooldown; Update counts it up and clears the flag once 0.6 s is
                    // reached.
                    m_changePetTimer = 0;
                    m_isClickPetItemBtn = true;
                    break;
                }
            #region 生命丹经验丹
            case "addExp":
                {
                    useItemType = true;
                    ShowAddLifeAndExp(false);
                    break;
                }
            case "addLife":
                {
                    useItemType = true;
                    // The slider holds life / BasicLife (set in RefreshMiddleByPet), so a value of
                    // 1 means full and the popup is refused.
                    if (mLifeSlider.value >= 1)
                    {
                        UIManager.Instance.PushScreenTip("同伴飽食度已達最大值！");
                        return;
                    }
                    ShowAddLifeAndExp(true);
                    break;
                }
            case "closeAdd":
                {
                    addLifeAndExpPanel.SetActive(false);
                    break;
                }
            #endregion
            case "closeLearnSkill":
                {
                    // Rebuilding the tab also closes the learn-skill panel, because Init calls
                    // CloseSkill.
                    this.Init(baseWindow.curOpen);
                    break;
                }
            case "raceBtn":
                {
                    // The id comes from the race button's name, which RefreshMiddleByPet sets from
                    // nRaceSkillID.
                    int nId = int.Parse(names[1]);
                    UIManager.Instance.ShowSkillTips(nId);
                    break;
                }
            case "petDelete":
                {
                    PetItem Data = Player.me.mPets.GetPetItemData(selectPetId);
                    // A pet in the battle queue cannot be dismissed; only pets outside it reach
                    // the delete dialog.
                    if (Player.me.mPets.GetListBattleQueue().Contains(Data.nId))
                    {
                        UIManager.Instance.PushScreenTip(StringsMgr.GetString("PetBattleQueueTips"));
                    }
                    else
                    {
                        UIManager.Instance.OpenUI("UIPetDelete", new UIPetDeleteData(selectPetId));
                    }
                    break;
                }
            case "NoActivePet":
                {
                    // Unowned entries are named by ShowPetItem with the template id, which the
                    // handbook page uses.
                    int id = int.Parse(names[1]);
                    mPetHandBookPage.InitPage(id);
                    break;
                }
        }
    }
    bool m_isClickPetItemBtn = false;
    float m_changePetTimer = 0;
    /// <summary>
    /// Uses unscaled time so the switch cooldown still runs while Time.timeScale is 0.
    /// </summary>
    private void Update()
    {
        if (m_isClickPetItemBtn)
        {
            m_changePetTimer += Time.unscaledDeltaTime;
            if (m_changePetTimer >= _CLICKPETITEMTIME)
            {
                m_isClickPetItemBtn = false;
            }
        }
    }
    private void OnClickBatchDeletePet(GameObject _go)
    {
        UIManager.Instance.OpenUI("UIPetBatchDelete", null);
    }
    /// <summary>
    /// Decides whether any exp item (type 2 for the pet's race) can be used now. An item qualifies
    /// if the bag holds at least one, the pet's level minus the player's level is below nLevelNeed,
    /// a next level exists, and uses remain or maxCount is negative (unlimited). For example, pet
    /// 48 and player 50 with nLevelNeed 5 gives -2 &lt; 5; with maxCount 10 and 10 used, that item
    /// is not counted.
    /// </summary>
    public static bool canShowAddTip(int selctPet)
    {        
        PetItem petItem = Player.me.mPets.GetPetItemData(selctPet);
        if (petItem == null || petItem.petData == null) return false;
        List<PetsSetting.PetItemInfo> itemList = PetsSetting.GetPetItemInfoListByType(2, petItem.petData.raceId);
        for (int i = 0; i < itemList.Count; i++)
        {
            var haveNum = ItemManager.instance.GetItemNumInBag(itemList[i].mItemIndex);
            if (haveNum >= 1)
            {
                if (petItem.level - Player.me.GetLevel() < itemList[i].nLevelNeed && PetsSetting.GetPetNextLevel(petItem.level) > 0)
                {
                    //都满足条件就加一个显示
                    PetsSetting.PetItemCount countData = PetsSetting.GetPetItemCountByGroupId(itemList[i].CountGroup);
                    //已经使用的经验丹数量
                    int usedNum = 0;
                    if (petItem.itemLimit.ContainsKey(itemList[i].CountGroup))
                    {
                        usedNum = petItem.itemLimit[itemList[i].CountGroup];
                    }
                    if (countData.maxCount < 0 || countData.maxCount - usedNum > 0)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Fills the popup with exp items (type 2) or life items (type 3) for the pet's race, one entry
    /// per configured item. Each entry records the pet, the item and its use counts so it can act
    /// on its own when clicked.
    /// </summary>
    void ShowAddLifeAndExp(bool showAddLife)
    {
        if (useItemType == false)
        {
            return;
        }
        PetItem petData = Player.me.mPets.GetPetItemData(selectPetId);
        PetsSetting.PetsData Data = PetsSetting.GetDicPetBaseDataById(petData.petID);
        curShowAddLife = showAddLife;
        addLifeAndExpPanel.SetActive(true);
        NGUITools.DestroyChildren(itemGrid.transform);
        List<PetsSetting.PetItemInfo> itemList = PetsSetting.GetPetItemInfoListByType(2);
        if (showAddLife == false)
        {//经验丹
            itemList = PetsSetting.GetPetItemInfoListByType(2, Data.raceId);
        }
        else
        {//生命丹
            itemList = PetsSetting.GetPetItemInfoListByType(3, Data.raceId);
        }
        int usedNum = 0;
        for (int i = 0; i < itemList.Count; i++)
        {
            GameObject mObj = itemGrid.AddChildFromTemplate(tempItem.gameObject, i.ToString(), false);
            AddLifeItem addItem = mObj.GetComponent<AddLifeItem>();

            Item item = Item.CreateItem(itemList[i].mItemIndex);
            addItem.m_itemID = item.id;
            ItemSetting.BASICPROP_BASEDATA iProp = item.info;
            PetsSetting.PetItemCount countData = PetsSetting.GetPetItemCountByGroupId(itemList[i].CountGroup);
            int haveNum = ItemManager.instance.GetItemNumInBag(itemList[i].mItemIndex);
            addItem.haveNum = haveNum;
            // An entry is enabled only when the bag holds the item; the checks below can then
            // disable it again.
            addItem.SetBtnState(true);
            if (haveNum <= 0)
            {
                addItem.SetBtnState(false);
            }
            // 3 marks a life item and 2 an exp item, matching the type used to load the list.
            addItem.addType = showAddLife == true ? 3 : 2;
            addItem.curPetId = selectPetId;
            addItem.mItemIndex = itemList[i].mItemIndex;
            addItem.mItem.FastSetClickDefault(itemGrid.transform.parent.parent.gameObject);
            addItem.mItem.Init(item);
            addItem.labItemNum.text = haveNum + "/1";
            addItem.labName.text = ItemManager.GetColorStr(iProp.szName, iProp.mPropQuality);
            //已经使用的经验丹数量
            usedNum = 0;
            if (petData.itemLimit.ContainsKey(itemList[i].CountGroup))
            {
                usedNum = petData.itemLimit[itemList[i].CountGroup];
            }
            addItem.usedNum = usedNum;
            addItem.maxNum = countData.maxCount;
            if (showAddLife == false)
            {
                // Same rule as canShowAddTip: an exp item is disabled once the pet is nLevelNeed
                // or more levels above the player, or has no next level.
                if (petData.level - Player.me.GetLevel() >= itemList[i].nLevelNeed || PetsSetting.GetPetNextLevel(petData.level) <= 0)
                {
                    addItem.SetBtnState(false);
                }
                addItem.labAddNum.text = string.Format(StringsMgr.GetString("UIPetAddLife_AddExp"), itemList[i].nValue);
                if (countData.maxCount > 0)
                {
                    // Shows remaining uses over the cap; for example, max 10 with 3 used reads
                    // "7/10". A cap of 0 or less shows the no-limit text.
                    addItem.labUseNum.text = string.Format(StringsMgr.GetString("UIPetAddLife_UseNumCount"), (countData.maxCount - usedNum) + "/" + countData.maxCount);
                }
                else
                {
                    addItem.labUseNum.text = string.Format(StringsMgr.GetString("UIPetAddLife_UseNumCount"), StringsMgr.GetString("NoLimit"));
                }
            }
            else
            {
                // Life items are disabled once life has reached BasicLife, the same cap the life
                // slider uses.
                if (petData.life >= PetsSetting.mFightPetDefineData.BasicLife)
                {
                    addItem.SetBtnState(false);
                }
                addItem.labAddNum.text = string.Format(StringsMgr.GetString("UIPetAddLife_AddLife"), itemList[i].nValue);
                if (countData.maxCount > 0)
                {
                    addItem.labUseNum.text = string.Format(StringsMgr.GetString("UIPetAddLife_UseNumCount"), (countData.maxCount - usedNum) + "/" + countData.maxCount);
                }
                else
                {
                    addItem.labUseNum.text = string.Format(StringsMgr.GetString("UIPetAddLife_UseNumCount"), StringsMgr.GetString("NoLimit"));
                }
            }
        }
        itemGrid.Reposition();
    }

    /// <summary>
    /// Stores the id as the selection, refreshes the page of the current tab, then recomputes the
    /// PetCamp, Handbook and PetEquip red dots whichever tab is open.
    /// </summary>
    void ShowPage(int petId)
    {
        selectPetId = petId;
        switch (baseWindow.curOpen)
        {
            case eFunctionType.MainInfo:
                // Under MainInfo, an id with no pet (for example -1 with no pets owned) leaves the
                // page as it is.
                if (Player.me.mPets.GetPetItemData(petId) == null) break;
                ShowPetModel(petId);
                mPetMainPage.petItem = Player.me.mPets.GetPetItemData(selectPetId);
                mPetMainPage.ShowPage(-1);
                break;
            case eFunctionType.PetCamp:
                mPetcampPage.InitRight(petId);
                break;
            case eFunctionType.Handbook:
                mPetRefreshPage.InitPage(petId);
                break;
            case eFunctionType.PetAptitudes:
                ShowPetModel(petId);
                mPetAptitudePage.Init();
                break;
            case eFunctionType.PetEquip:
                mPetEquipPage.InitPage(petId);
                break;
            case eFunctionType.Nest:
                break;
            case eFunctionType.PetHandbook:
                break;
        }
        ShowCampTip();
        ShowRefreshTip();
        ShowPetEquipTip();
    }

    void ShowRefreshTip()
    {
        baseWindow.SetFuncTipsState(eFunctionType.Handbook, canShowRefreshTip(selectPetId));
    }
    void ShowPetEquipTip()
    {
        baseWindow.SetFuncTipsState(eFunctionType.PetEquip, canShowSelectPetWeaponTip(selectPetId) || canShowPetFlagTip(selectPetId) || canShowPetFlagCombineTip(selectPetId));
    }
    /// <summary>
    /// True when the bag holds at least sophisticationCount of the pet's sophistication item and
    /// the pet has reached sophistiNeedLevel. For example, needing 3 with 3 held at level 40
    /// against 40 gives true. An unknown id gives false.
    /// </summary>
    public static bool canShowRefreshTip(int petId)
    {
        PetItem petItem = Player.me.mPets.GetPetItemData(petId);
        if (petItem != null)
        {
            int itemNum = ItemManager.instance.GetItemNumInBag(petItem.petData.sophisticationItem);
            int needNum = petItem.petData.sophisticationCount;
            if (itemNum >= needNum && petItem.level >= petItem.petData.sophistiNeedLevel)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 跳转安府回调
    /// </summary>
    private void OnNotifyUIClosedByTrack(string s)
    {
        // Saves the open tab and the selected pet under this window's name; Track reads the tab
        // back on the next open.
        UIManager.Instance.PushUITrackData("UIPets", s, new object[] { (int)baseWindow.curOpen, selectPetId });
    }

    /// <summary>
    /// ResetModle returns the mesh camera to its saved state before the listeners added in
    /// OpenWindow are removed. selectPetId goes back to -1 so the next open selects the first pet
    /// again.
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();
        ResetModle();
        Messenger<PetItem>.RemoveListener("Key_GetOnePetInfo", SetAllInfo);
        Messenger<int>.RemoveListener("Key_PetDelete", OnDelPet);
        Messenger.RemoveListener("Key_GetPetBattleQueue", InitLeft);
        Messenger.RemoveListener("Key_PetFlagActive", InitLeft);
        Messenger.RemoveListener("Key_PetFlagUnActive", InitLeft);
        Messenger.RemoveListener("Key_PetFlagUpGrade", InitLeft);
        Messenger<string>.RemoveListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        Messenger<PetItem>.RemoveListener("Key_AddPetLife", UseItemCallBack);
        selectPetId = -1;
        mPetHandBookPage.ClosePage();
        mPetEquipPage.ResetModel();
    }
    /// <summary>
    /// 点击出结果回调
    /// </summary>
    /// <param name="data"></param>
    void UseItemCallBack(PetItem data)
    {
        // Redraws the current tab after an item-use result; the pet data passed in is not read.
        this.Init(baseWindow.curOpen);
    }

    /// <summary>
    /// 资质洗练功能开启条件，显示tips
    /// </summary>
    /// <returns></returns>
    bool canShowAptitudeTip(int petId)
    {
        if (showAddApitudePoint(true, petId) || showAddApitudePoint(false, petId))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 资质洗练,资质加点提示
    /// </summary>
    /// <param name="show">type true:显示加点提示 false:显示资质衰退洗练</param>
    /// <returns></returns>
    public static bool showAddApitudePoint(bool show, int petId)
    {
        if (!Player.me.mPets.GetListBattleQueue().Contains(petId))
        {
            return false;
        }

        int type = show ? 0 : 1;
        List<PetsSetting.PetItemInfo> itemList = PetsSetting.GetPetItemInfoListByType(type);
        if (itemList.Count >= 1)
        {
            int haveNum = ItemManager.instance.GetItemNumInBag(itemList[0].mItemIndex);
            if (haveNum >= 1)
            {
                PetItem petData = Player.me.mPets.GetPetItemData(petId);
                if (petData != null)
                {
                    //显示加点
                    if (show)
                    {
                        //屏蔽
                        if (aptitudeLimitLv > Player.me.GetLevel())
                        {
                            return false;
                        }
                        // Both lists are bounded, so a length mismatch stops at the shorter one
                        // instead of indexing past its end.
                        for (int j = 0; j < petData.aptitudesList.Count && j < petData.aptitudesULList.Count; j++)
                        {
                            if (petData.aptitudesList[j] < petData.aptitudesULList[j])
                            {
                                return true;
                            }
                        }
                    }
                    //显示资质衰退洗练
                    else
                    {
                        //都满足条件就加一个显示
                        int usedNum = 0;
                        if (petData.itemLimit.ContainsKey(itemList[0].CountGroup))
                        {
                            usedNum = petData.itemLimit[itemList[0].CountGroup];
                        }
                        PetsSetting.PetItemCount countData = PetsSetting.GetPetItemCountByGroupId(itemList[0].CountGroup);
                        //已经使用了的洗练石数量
                        if (countData.maxCount > 0 && countData.maxCount - usedNum <= 0)
                        {
                            return false;
                        }

                        for (int j = 0; j < petData.petData.aptitudeLimit.Length && j < petData.aptitudesULList.Count; j++)
                        {
                            if (petData.petData.aptitudeLimit[j].maxLimit > petData.aptitudesULList[j])
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }
    #endregion

    #region 初始化界面
    /// <summary>
    /// Clearing the selection lets InitLeft pick the first remaining pet before the tab is redrawn.
    /// </summary>
    void OnDelPet(int nId)
    {
        selectPetId = -1;
        InitLeft();
        SetAllInfo();
    }

    /// <summary>
    /// Collects the name groups of owned pets, then takes from the non-hidden pets one entry for
    /// each name group the player does not own yet, the first met in list order. For example, owned
    /// groups {1} and pets with groups [1, 2, 2, 3] give the first group-2 pet and the group-3 pet.
    /// The result is sorted with PetsData's default ordering.
    /// </summary>
    List<PetsSetting.PetsData> GetHandBookPetList()
    {
        Dictionary<int, PetItem> mDicData = Player.me.mPets.GetDicAllPetData();
        List<int> nameGroup = new List<int>();
        foreach (var actPet in mDicData)
        {
            var actsdata = PetsSetting.GetDicPetBaseDataById(actPet.Value.petID);
            if (!nameGroup.Contains(actsdata.nNameGroup))
            {
                nameGroup.Add(actsdata.nNameGroup);
            }
        }

        List<int> hadShow = new List<int>();
        List<PetsSetting.PetsData> allPets = PetsSetting.GetAllNotHidePets();
        List<PetsSetting.PetsData> inactivePets = new List<PetsSetting.PetsData>();
        for (int i = 0; i < allPets.Count; i++)
        {
            if (!nameGroup.Contains(allPets[i].nNameGroup) && !hadShow.Contains(allPets[i].nNameGroup))
            {
                inactivePets.Add(allPets[i]);
                hadShow.Add(allPets[i].nNameGroup);
            }
        }

        //每次打开都需要排序
        inactivePets.Sort();
        return inactivePets;
    }

    /// <summary>
    /// Lists owned pets first, in dictionary enumeration order, then unowned handbook pets.
    /// Existing grid entries are reused when there are more of them than needed; otherwise entry 0
    /// is cloned until the count matches. Afterwards the selection is restored or picked. The
    /// MainInfo dot is cleared first because ShowPetItem switches it on again for any pet that
    /// still has a tip.
    /// </summary>
    void InitLeft()
    {
        baseWindow.SetFuncTipsState(eFunctionType.MainInfo, false);

        //未激活界面显示
        var unActivePet = GetHandBookPetList();

        //已激活的添加上来
        Dictionary<int, PetItem> mPetDataList = Player.me.mPets.GetDicAllPetData();

        int showTotalCount = unActivePet.Count + mPetDataList.Count;
        mLeftPetItemList = mLeftGrid.GetComponentsInChildren<UIPropItem>(true);

        // Reuse branch. It runs only when strictly more entries exist than are needed; an exact
        // match goes to the else branch, which then clones nothing.
        if (mLeftPetItemList.Length > showTotalCount)
        {
            var mDicEnum = mPetDataList.GetEnumerator();
            int mId = 0;
            while (mDicEnum.MoveNext())
            {
                var item = mDicEnum.Current;
                var data = PetsSetting.GetDicPetBaseDataById(item.Value.petID);
                if (data != null)
                {
                    ShowPetItem(mLeftPetItemList[mId], data, mDicEnum.Current.Value);
                }
                // The index advances even when the template is missing, so each owned pet keeps
                // its own entry.
                mId++;
            }

            int guId = 0;
            for (int i = mId; i < showTotalCount; i++)
            {
                ShowPetItem(mLeftPetItemList[i], unActivePet[guId], null);
                guId++;
            }

            for (int j = showTotalCount; j < mLeftPetItemList.Length; j++)
            {
                mLeftPetItemList[j].ResetUI();
                // Indices 0 to 5 stay visible as empty placeholders and later ones are hidden. For
                // example, with 3 entries to show and 10 in the grid, indices 3 to 5 show blank
                // and 6 to 9 are hidden.
                if (j < 6)
                {
                    mLeftPetItemList[j].gameObject.SetActive(true);
                }
                else
                {
                    mLeftPetItemList[j].gameObject.SetActive(false);
                }
                mLeftPetItemList[j].gameObject.name = "NoPetItem";
            }
        }
        else
        {
            //数据个数不够的时候重新加载
            List<PetItem> activePet = new List<PetItem>(mPetDataList.Values);

            for (int i = mLeftPetItemList.Length; i < showTotalCount; i++)
            {
                mLeftGrid.AddChildFromTemplate(mLeftPetItemList[0].gameObject, i.ToString(), true);
            }

            // Read again so the new clones are included before the data is assigned by index.
            UIPropItem[] allPets = mLeftGrid.GetComponentsInChildren<UIPropItem>(true);

            for (int i = 0; i < activePet.Count; i++)
            {
                var itemData = PetsSetting.GetDicPetBaseDataById(activePet[i].petID);
                ShowPetItem(allPets[i], itemData, activePet[i]);
            }

            int guId = 0;
            for (int i = activePet.Count; i < showTotalCount; i++)
            {
                ShowPetItem(allPets[i], unActivePet[guId], null);
                guId++;
            }
        }

        mLeftGrid.Reposition();
        mLeftDrag.ResetPosition();

        // With no selection, the first grid child is selected only if it is an owned "petItem_"
        // entry; an unowned or blank first entry leaves the selection at -1.
        if (selectPetId == -1)
        {
            Transform items = mLeftGrid.transform.GetChild(0);
            if (items != null)
            {
                string[] names = items.name.Split('_');
                if (names.Length < 2 || names[0] != "petItem") return;
                selectPetId = int.Parse(names[1]);
                if (curBtn != null)
                {
                    curBtn.mCanCombineObj.SetActive(false);
                }
                curBtn = items.GetComponent<UIPropItem>();
                curBtn.mCanCombineObj.SetActive(true);
            }
        }
        else
        {
            ShowBtnState(selectPetId);
        }
    }

    /// <summary>
    /// Every entry is reset first. Owned entries get the "petItem_&lt;id&gt;" name that
    /// OnClickEvent parses, a level label, a battle-queue mark and a tip dot (mCDSpr). Unowned
    /// entries get "NoActivePet_&lt;template id&gt;", no count and the lock object. A missing
    /// template leaves the entry blank.
    /// </summary>
    void ShowPetItem(UIPropItem item, PetsSetting.PetsData mData, PetItem petItem)
    {
        item.ResetUI();
        if (mData == null)
        {
            return;
        }
        UIPropItem.setIconBg(item.mQltBg, mData.qlt);
        DynamicAtlasMgr.Instance.SetUISprite(item.mIcon, mData.iconName);
        if (petItem != null)
        {
            item.name = "petItem_" + petItem.nId;
            item.mNumLabel.text = petItem.level.ToString() + StringsMgr.GetString("G_STR_LEVEL");
            item.mEquipedSpr.gameObject.SetActive(Player.me.mPets.GetListBattleQueue().Contains(petItem.nId));
            List<int> list = Player.me.mPets.GetListBattleQueue();
            // Aptitude and exp tips apply only to queue pets. They always light the MainInfo tab
            // dot, but the entry's own dot only while MainInfo is the open tab.
            if (list.Contains(petItem.nId))
            {
                item.mCDSpr.gameObject.SetActive(false);
                if (canShowAptitudeTip(petItem.nId))
                {
                    this.baseWindow.SetFuncTipsState(eFunctionType.MainInfo, true);
                    if (this.baseWindow.curOpen == eFunctionType.MainInfo)
                    {
                        item.mCDSpr.gameObject.SetActive(true);
                    }
                }
                if (canShowAddTip(petItem.nId))
                {
                    this.baseWindow.SetFuncTipsState(eFunctionType.MainInfo, true);
                    if (this.baseWindow.curOpen == eFunctionType.MainInfo)
                    {
                        item.mCDSpr.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                item.mCDSpr.gameObject.SetActive(false);
            }            
            //升阶提示
            if (canShowRefreshTip(petItem.nId))
            {
                item.mCDSpr.gameObject.SetActive(true);
            }
            //装备提示
            if (canShowSelectPetWeaponTip(petItem.nId) || canShowPetFlagTip(petItem.nId) || canShowPetFlagCombineTip(petItem.nId))
            {
                item.mCDSpr.gameObject.SetActive(true);
            }

            // The red background marks pets whose required fight level is above the player's
            // level.
            if (mData.nFightLevel > Player.me.GetLevel())
            {//红色提示
                item.mRedBg.gameObject.SetActive(true);
            }
            else
            {
                item.mRedBg.gameObject.SetActive(false);
            }
            item.showCountBg(true, 0);
            // Every entry except the current selection loses its selection marker, so a rebuild
            // keeps a single marked entry.
            if (item != curBtn)
            {
                item.mCanCombineObj.SetActive(false);
            }
        }
        else
        {
            item.name = "NoActivePet_" + mData.nId;
            item.mNumLabel.text = "";
            item.showCountBg(false, 0);
            item.mSuoObj.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the stored selection if there is one; otherwise it selects the first grid child whose
    /// name has an id part and shows that pet.
    /// </summary>
    void InitMiddleUI()
    {
        if (mLeftGrid.GetChildList().Count == 0)
        {
            return;
        }
        if (selectPetId != -1)
        {
            ShowPage(selectPetId);

            return;
        }
        Transform items = mLeftGrid.GetChild(0);
        if (items != null)
        {
            string[] names = items.name.Split('_');
            if (names.Length < 2) return;
            int id = int.Parse(names[1]);
            if (curBtn != null)
            {
                curBtn.mCanCombineObj.SetActive(false);
            }
            curBtn = items.GetComponent<UIPropItem>();
            curBtn.mCanCombineObj.SetActive(true);
            ShowPage(id);
        }
    }

    /// <summary>
    /// Clears the old marker, then marks every grid child whose name suffix equals the id; the last
    /// match becomes curBtn. Names without a '_' suffix, such as "NoPetItem", are skipped.
    /// </summary>
    void ShowBtnState(int id)
    {
        if (curBtn != null)
        {
            curBtn.mCanCombineObj.SetActive(false);
        }
        List<Transform> items = mLeftGrid.GetChildList();
        if (items != null)
        {
            for (int i = 0; i < items.Count; i++)
            {
                string[] names = items[i].name.Split('_');
                if (names.Length > 1)
                {
                    int curid = int.Parse(names[1]);
                    if (id == curid)
                    {
                        UIPropItem hItem = items[i].GetComponent<UIPropItem>();
                        if (hItem != null)
                        {
                            hItem.mCanCombineObj.gameObject.SetActive(true);
                            curBtn = hItem;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the middle panel for one pet: name in quality color, battle-power and master-power
    /// labels, race button and element icon, development badge, level, exp and life bars, the
    /// exp-item tip and the skill slots.
    /// </summary>
    void RefreshMiddleByPet(int petId = 1)
    {
        PetItem petItem = Player.me.mPets.GetPetItemData(petId);
        PetsSetting.PetsData petData = PetsSetting.GetDicPetBaseDataById(petItem.petID);
        mPetName.text = ItemManager.GetColorStr(petItem.petName, petData.qlt);
        // Battle power adds the pet's own power to that of its flags and weapon; the master line
        // adds the level entry of the name group, the base master value and the flag and weapon
        // master bonuses.
        string Xiuweijilu = "上陣" + Global.BattlePointChange(petItem.fightPower + petItem.GetFlagFightPower() + petItem.GetWeaponFightPower());
        PetsSetting.GiveMasterInfo masterInfo = PetsSetting.GetMasterInfo(petData.nNameGroup, petItem.level);
        string HuzhuXiuwei = "護主" + Global.BattlePointChange(masterInfo.nBattlePoint + petData.basicMasterInfo.nBattlePoint + petItem.GetFlagMasterFightPower() + petItem.GetWeaponMasterFightPower());
        xiuweiLab.text = Xiuweijilu;
        xiuweiLabhuzhu.text = HuzhuXiuwei;

        PetsSetting.PetRace raceData = PetsSetting.GetRaceDataById(petData.raceId);
        mRaceIcon.GetComponent<UIButton>().normalSprite = raceData.iconName;
        // The race skill id goes into the button's name so the raceBtn click can read it back.
        mRaceIcon.gameObject.name = "raceBtn_" + petData.nRaceSkillID;
        mRaceIcon.MakePixelPerfect();
        DynamicAtlasMgr.Instance.SetUISprite(mFiveIcon, UIHelper.GetFiveAttrSprName((SERIES_TYPE)petItem.fiveAttr), UIManager.ms_uicommon_atlas);

        // Only pets with a development level above 0 show the badge, whose sprite is "bq_<level>",
        // for example bq_2 for level 2.
        if (petData.nDevelopLevel > 0)
        {
            goldPetLab.text = string.Format("{0}階", petData.nDevelopLevel);
            goldPetLab.transform.parent.GetComponent<UISprite>().spriteName = "bq_" + petData.nDevelopLevel;
            goldPetLab.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            goldPetLab.transform.parent.gameObject.SetActive(false);
        }

        labLevel.text = string.Format(StringsMgr.GetString("UIPets_PetLevel"), petItem.level);
        mExpSlider.value = (float)petItem.exp / petItem.maxExp;
        expProgress.text = string.Format("{0}/{1}", petItem.exp, petItem.maxExp);

        curPetLife = petItem.life;
        // Life is measured against the global BasicLife, not a value per pet; for example, life 60
        // with BasicLife 100 gives 0.6 and "60/100".
        mLifeSlider.value = (float)petItem.life / PetsSetting.mFightPetDefineData.BasicLife;
        lifeProgress.text = string.Format("{0}/{1}", petItem.life, PetsSetting.mFightPetDefineData.BasicLife);
        addTips[0].SetActive(canShowAddTip(petId));

        ShowSkillInfo();
    }
    /// <summary>
    /// Looks up the weapon config for the next weapon level; when none exists, such as at the top
    /// level, there is no tip. Otherwise it is true once the bag holds materialNum of the upgrade
    /// cost item.
    /// </summary>
    public static bool canShowSelectPetWeaponTip(int petId)
    {
        PetItem petItem = Player.me.mPets.GetPetItemData(petId);
        if (petItem != null)
        {
            PetsSetting.PetWeapon petWeapon = PetsSetting.GetPetWeaponByGroupAndLv(petItem.petData.nNameGroup, petItem.PetWeaponLv + 1);
            if (petWeapon!=null)
            {
                int itemNum = ItemManager.instance.GetItemNumInBag(petWeapon.mLevelUpCost.itemIndex);
                if (itemNum >= petWeapon.mLevelUpCost.materialNum)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Asks the equip panel about each flag slot, passing 1-based slot numbers; the first slot with
    /// a tip returns true.
    /// </summary>
    public static bool canShowPetFlagTip(int petId)
    {
        PetItem petItem = Player.me.mPets.GetPetItemData(petId);
        if (petItem != null)
        {
            for (int i = 0; i < petItem.mFlagList.Count; i++)
            {
                if (UIPetEquipPanel.showPetFlagTip(petId, i + 1))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same 1-based loop over the flag slots as canShowPetFlagTip, but checks whether a flag can be
    /// combined.
    /// </summary>
    public static bool canShowPetFlagCombineTip(int petId)
    {
        PetItem petItem = Player.me.mPets.GetPetItemData(petId);
        if (petItem != null)
        {
            for (int i = 0; i < petItem.mFlagList.Count; i++)
            {
                if (UIPetEquipPanel.canShowFlagCombineTip(petId, i + 1))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Selects the pet, refreshes the middle texts, and rebuilds the 3D preview unless the same pet
    /// is already shown. The camera's state is saved before it is moved so ResetModle can restore
    /// it; the model then loads asynchronously through loadModel.
    /// </summary>
    void ShowPetModel(int petId = 1)
    {
        selectPetId = petId;
        RefreshMiddleByPet(petId);
        if (mPetMesh != null)
        {
            string[] names = mPetMesh.name.Split('_');
            // The mesh name starts with the pet id, so reselecting the shown pet keeps the loaded
            // model.
            if (names[0].Equals(petId.ToString())) return;
            ResetModle();
        }

        float width = ScreenInfo.Instance.GetUIFullScreenWidth();
        width = (int)(width / 3);
        if (PetRoot == null)
        {
            PetRoot = new GameObject("PetRoot").transform;
        }
        // The root sits at (2000, 2000, 2000) so the preview is far from other scene content.
        PetRoot.transform.localPosition = Vector3.one * 2000f;
        SetMeshCameraActive(true);
        DontDestroyOnLoad(PetRoot.gameObject);
        var camera = UIManager.Instance.meshcamera;
        mMeshCamera[0] = camera.transform.localPosition;
        mMeshCamera[1] = camera.transform.localRotation.eulerAngles;
        mMeshCamera[2] = camera.transform.localScale;
        mMeshCameraView = camera.rect;
        // The camera is reparented under the root, placed 1.48 units along z and turned 180
        // degrees to face the model at the root's origin. It clears depth only, so the model is
        // drawn over the UI behind it.
        camera.transform.parent = PetRoot;
        camera.transform.localPosition = new Vector3(0, 0, 1.48f);
        camera.transform.localEulerAngles = new Vector3(0, -180, 0);
        mMeshCameraField = camera.fieldOfView;
        camera.fieldOfView = 20;
        camera.clearFlags = CameraClearFlags.Depth;
        UIBaseWindow.setCamera(camera, mRotateObj.transform, mRotateObj.transform.parent);
        PetItem petItem = Player.me.mPets.GetPetItemData(petId);
        Transform PetMesh = new GameObject(petId + "_" + petItem.petID).transform;
        PetMesh.parent = PetRoot.transform;
        PetMesh.localPosition = Vector3.zero;
        mPetMesh = PetMesh.gameObject;

        // The anchor is the mesh's first child, which ResetModle reads back by GetChild(0) to
        // release the AvatarMesh.
        Transform modelTransform = new GameObject("anchor").transform;
        modelTransform.parent = mPetMesh.transform;
        modelTransform.localPosition = Vector3.zero;
        AvatarMesh role = modelTransform.gameObject.AddComponent<AvatarMesh>();
        role.updateWhenOffscreen = true;
        int npcid = PetsSetting.GetDicPetBaseDataById(petItem.petID).npcID;
        NpcTemplate mNpcTemplate = NpcSetting.LoadNpcTemplateData(npcid);
        string resName = mNpcTemplate.res;

        // The skeleton is loaded from "actorskeleton/<res>" and the mesh named "<res>_Mesh", both
        // taken from the pet's NPC template.
        string skeletonPath = string.Format("actorskeleton/{0}", resName);
        string meshName = string.Format("{0}_Mesh", mNpcTemplate.res);
        role.SetSkeletonPath(skeletonPath, meshName);
        role.SetLayer(Layers.UIMesh);
        mRotateObj.mTarget = modelTransform;
        StartCoroutine(loadModel(role));
    }
    /// <summary>
    /// Waits one frame at a time until the avatar is ready, then moves the camera to the model's
    /// "focus" child. A zero position or rotation on that child is treated as absent, so the camera
    /// keeps its default for that value. Finally the "UIShow" animation trigger is fired.
    /// </summary>
    IEnumerator loadModel(AvatarMesh role)
    {
        while (!role.IsReady())
        {
            yield return null;
        }
        GameObject Role = role.GetSkeleton();
        if (Role != null)
        {
            Transform focus = Role.transform.Find("focus");
            Vector3 mLocalPos = Vector3.zero;
            Vector3 mLocalRot = Vector3.zero;
            if (focus != null)
            {
                mLocalPos = focus.localPosition;
                mLocalRot = focus.localEulerAngles;
            }
            else
            {
                Debug.LogError("Pls check your pet model,it must have a child named <focus>!!");
            }
            Camera camera = UIManager.Instance.meshcamera;
            if ((bool)camera)
            {
                if (mLocalPos != Vector3.zero)
                {
                    camera.transform.localPosition = mLocalPos;
                }
                if (mLocalRot != Vector3.zero)
                {
                    camera.transform.localEulerAngles = mLocalRot;
                }
            }
        }

        if (role.GetAnimator() != null)
        {
            role.GetAnimator().SetTrigger("UIShow");
        }
    }

    /// <summary>
    /// Only when a preview exists: releases the avatar, destroys the model, puts the camera back
    /// under GameData with its saved transform, rect and field of view, turns it off and destroys
    /// the root. The camera is moved out before the root is destroyed, otherwise it would be
    /// destroyed along with the root's children.
    /// </summary>
    public void ResetModle()
    {
        if (PetRoot != null)
        {
            AvatarMesh role = mPetMesh.transform.GetChild(0).GetComponent<AvatarMesh>();
            role.ReleaseAll();

            Destroy(mPetMesh);
            Camera camera = UIManager.Instance.meshcamera;
            camera.transform.parent = GameData.Instance.transform;
            camera.transform.localPosition = mMeshCamera[0];
            camera.transform.localRotation = Quaternion.Euler(mMeshCamera[1]);
            camera.transform.localScale = mMeshCamera[2];
            camera.rect = mMeshCameraView;
            camera.fieldOfView = mMeshCameraField;
            SetMeshCameraActive(false);
            Destroy(PetRoot.gameObject);
        }
        // Both references are cleared in every case, so the next ShowPetModel builds a fresh root.
        PetRoot = null;
        mPetMesh = null;
    }
    #endregion
}
