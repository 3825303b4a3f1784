/*
 * Drives the pet skill-learning panel, which has three areas: a left list of learnable skills
 * filtered by a low/high toggle, a middle detail showing the learn item, and a right grid of the
 * pet's skill slots with lock and unlock controls. OnEnable registers message listeners and asks
 * Player.me.mPets for the learn info. The reply lands in S2cGetSkillInfo, which stores it and
 * rebuilds the areas. Clicks reach OnClickEvent and are dispatched on the clicked object's name,
 * so the names given while building items also carry skill ids and slot numbers. After a learn
 * reply, if the pet already had four or more skills and a free slot, chained coroutines run a
 * timed highlight over the replaceable slots before the grid is redrawn; otherwise it is redrawn
 * at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ManyMgrs;

public class UIPetLearnSkill : MonoBehaviour
{

    /// <summary>
    /// Used as the effect's resource name, and, passed through Global.getUIEffectPath and
    /// lowercased, as its load path.
    /// </summary>
    const string UPPARTICLE_NAME = "jinengshengji";
    /// <summary>
    /// Total time in seconds the slot highlight should take; at one 0.15 s step per slot, 20 slots
    /// use it all in the first pass and leave no extra random steps.
    /// </summary>
    const float _ANIMATIONTIME = 3.0f;
	const float _ANIMATIONINTERVAL = 0.15f;

	PetItem petItem = null;
    public GameObject[] NotShowInLearnSkill;
    public GameObject btnClose;

    /// <summary>
    /// Left list items keyed by skill id, so LearnSkillRefreshLeft can recolor them without
    /// rebuilding; only ShowLeft fills it.
    /// </summary>
    Dictionary<int, UIPropItem> mDicLeftItems = new Dictionary<int, UIPropItem>();

    /// <summary>
    /// Skill set shown in the left list; its keys match mDicLeftItems, which LearnSkillRefreshLeft
    /// relies on when it indexes this dictionary.
    /// </summary>
    Dictionary<int, PetsSetting.PetSkillSet> skillInfo = new Dictionary<int, PetsSetting.PetSkillSet>();

    public UIPropItem mTempItem;
    public UIGrid leftGrid;

    public UIPropItem middleItem;
    public UILabel skillName;
    public UILabel skillState;
    public UILabel skillDesc;
    public UIButton mLearnBtn;

    public UIPropItem mPetDescItem;
    public UILabel petName;
    public UILabel petBattlePoint;
    public UILabel lockNum;

    public UIPropItem[] rightSkillItems;
    public UIGrid rightGrid;

    public UILabel rightSkillName;
    public UILabel rightSkillDesc;

    public UIPropItem lockItem;
    public UILabel lockItemNum;
    public UIMainGeneralItem lockBtn;

    public UIToggle m_leftSkillToggle;
    /// <summary>
    /// Toggle whose list is on screen; RefreshLeft records it so a later info reply rebuilds the
    /// same list.
    /// </summary>
    public UIToggle m_curleftSkillToggle;

    public GameObject RulePanel;

    int curSelectSkillId = -1;

    /// <summary>
    /// Latest learn info; the value it replaces is kept in m_oldPetSkillInfo so a learn reply can
    /// be compared with the state before it.
    /// </summary>
    PlayerPets.PetLearnSkillInfo petSkillInfo;
    PlayerPets.PetLearnSkillInfo m_oldPetSkillInfo;

	UIPropItem curSelectItem;
	UIPropItem curSelectRightItem;
	int curRightSelectSkillId;
    /// <summary>
    /// One-based slot number parsed from a right item's name (built as i+1 in ShowRight) and sent
    /// as is with lock and unlock requests.
    /// </summary>
    int curRightSelectSkillIndex;

    /// <summary>
    /// Key shared by the unlock confirmation box and the listener that receives its answer.
    /// </summary>
    string UnLockSkillSureMsg = "UnLockSkillSureMsg";

    //UpParticle
    ParticleSystem mUpParticle;
	UIPropItem m_newSkillItem;

	/// <summary>
	/// Slots the highlight may land on, collected by ShowRight: every unlocked learned slot plus
	/// the first empty one.
	/// </summary>
	List<UIPropItem> m_particleItemList = new List<UIPropItem>();
	/// <summary>
	/// Copy of m_particleItemList in the order RandItemList returns; the highlight coroutines walk
	/// this array.
	/// </summary>
	UIPropItem[] m_particleItemAra;

	/// <summary>
	/// Steps left in the first highlight pass; RefreshRight overwrites this starting value with the
	/// array length.
	/// </summary>
	int lightCount = 25;
	UIPropItem curLightItem;

	//点亮特效相关
	int m_replaceSkillID = 0;
	/// <summary>
	/// Slot lit last in the first pass, compared with the target slot to decide whether a final
	/// flash is needed.
	/// </summary>
	UIPropItem m_lastLightItem = null;

	/// <summary>
	/// Extra random steps after the first pass, computed in RefreshRight from the time left over.
	/// </summary>
	int m_surAnimationTimes = 0;

    /// <summary>
    /// Index of the slot lit last, so the random pass does not light it twice in a row.
    /// </summary>
    int m_lastItemID = -1;

    /// <summary>
    /// True while the highlight coroutines run; blocks the learn button and is cleared again by
    /// ShowRight.
    /// </summary>
    bool m_isPlayParticle = false;
    /// <summary>
    /// The inspector's left toggle starts as the current one, so the first reply rebuilds that
    /// list.
    /// </summary>
    void Awake()
    {
        m_curleftSkillToggle = m_leftSkillToggle;

        petBattlePoint.bitmapFont = UIManager.Instance.mFightFont;

    }

    /// <summary>
    /// Load callback for the upgrade effect: arg is the slot's Transform, which becomes the
    /// effect's parent, so the effect is destroyed along with the slot when ShowRight rebuilds the
    /// grid. The sound plays before the null check, so it plays even when loading gave no object.
    /// The sort order is offset by 50 from the automatically found NGUI panel, and Vector3.back
    /// moves the effect one unit along negative z.
    /// </summary>
    static void OnLoadEffectOver(UnityEngine.Object rObj, string abName, string resName, System.Object arg)
    {
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4003);
        GameObject go = rObj as GameObject;
        if (null != go)
        {
            Transform trans = arg as Transform;
            ParticleSystem particle = go.GetComponent<ParticleSystem>();
            go.transform.localScale = Vector3.one;
			UIBase.resetUIParticleSize(go.transform);
            SetSortOrder sorOrder = go.AddComponent<SetSortOrder>();
            sorOrder.autoFindNGUIPanel = true;
            sorOrder.offset = 50;
			particle.transform.parent = trans;
			particle.transform.localScale = Vector3.one;
			particle.transform.localPosition = Vector3.back;
            particle.Play(true);
        }
    }

    /// <summary>
    /// Moves the one cached effect under trans and replays it; does nothing while no effect is
    /// cached.
    /// </summary>
    void PlayUpParticle(Transform trans)
    {
        if (mUpParticle != null)
        {
            mUpParticle.transform.parent = trans;
            mUpParticle.transform.localScale = Vector3.one;
			mUpParticle.transform.localPosition = Vector3.back;
            mUpParticle.Play(true);
        }
    }

    /// <summary>
    /// Listeners are registered before GetSkillLearnInfo is sent, so the reply is caught even if it
    /// arrives at once. The pet is the one chosen by UIPets.selectPetId, and the main pet page is
    /// hidden while this panel is open.
    /// </summary>
    void OnEnable()
    {
        petItem = Player.me.mPets.GetPetItemData(UIPets.selectPetId);

		Messenger<PlayerPets.PetLearnSkillInfo>.AddListener("Key_PetGetSkillLearnInfo", InitInfoCallBack);
        Messenger<PlayerPets.PetLearnSkillInfo>.AddListener("Key_PetLearnSkill", LearnCallBack);
        Messenger<PetItem>.AddListener("Key_GetOnePetInfo", GetOnePet);
        UIManager.Instance.AddMessageBoxListener(UnLockSkillSureMsg, UnLockSkillSureMsgCallBack);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
        UIManager.Instance.AddMessageBoxListener("LearnSkillSureOnClickCallBack", LearnSkillSureCallBack);

        Player.me.mPets.GetSkillLearnInfo(petItem.nId);
        ShowUI(false);
        UIPets mainpetUI = UIManager.Instance.GetUIByName("UIPets") as UIPets;
        mainpetUI.mPetMainPage.gameObject.SetActive(false);
    }
    /// <summary>
    /// Rereads the cached pet for the selected id and updates only the battle point label from the
    /// pushed info.
    /// </summary>
    void GetOnePet(PetItem info)
    {
        petItem = Player.me.mPets.GetPetItemData(UIPets.selectPetId);
        petBattlePoint.text = Global.BattlePointChange(info.fightPower);
    }
    void InitInfoCallBack( PlayerPets.PetLearnSkillInfo info)
    {
        S2cGetSkillInfo(info);
    }
    void LearnCallBack( PlayerPets.PetLearnSkillInfo info)
    {
        S2cGetSkillInfo(info, false);
    }
    /// <summary>
    /// On the first reply (init), rebuilds the left list, the middle detail and the right side. On
    /// a learn reply, only the right side is refreshed, possibly through the highlight animation.
    /// The old value must be saved before petSkillInfo is replaced, because RefreshRight compares
    /// the two.
    /// </summary>
    void S2cGetSkillInfo(PlayerPets.PetLearnSkillInfo info , bool init = true)
    {
        Player.me.mPets.GetPet(info.nId);
        m_oldPetSkillInfo = petSkillInfo;
        petSkillInfo = info;
        Player.me.mPets.mPetLearnSkillInfo = info;
        if (init)
        {
            // When the toggle is already on, the list is rebuilt here; otherwise only the toggle's
            // value is set.
            if (m_leftSkillToggle.value)
            {
                RefreshLeft(m_curleftSkillToggle);
            }
            else
            {
                m_leftSkillToggle.value = true;
            }
            ShowInit();
            ShowRight(init);
            InitRight();
        }
        else
        {
            RefreshRight();
        }
    }
    /// <summary>
    /// Recolors existing left items without rebuilding. A learned skill is white with the hasLearn
    /// marker; an unlearned skill whose learn item is in the bag is white with noHasLearn; anything
    /// else is grey with both markers hidden. Unlike ShowLeft, this needs petSkillInfo to be set.
    /// </summary>
    void LearnSkillRefreshLeft()
    {
        int count;
        foreach (KeyValuePair<int, UIPropItem> pair in mDicLeftItems)
        {
            count = ItemManager.instance.GetItemNumInBag(skillInfo[pair.Key].mLearnItem);
            GameObject hasLearn = pair.Value.transform.Find("hasLearn").gameObject;
            GameObject noHasLearn = pair.Value.transform.Find("noHasLearn").gameObject;
            if (petSkillInfo.extraSkillsList.Contains(pair.Key) || count >= 1)
            {
                pair.Value.mIcon.color = Color.white;
                if (petSkillInfo.extraSkillsList.Contains(pair.Key))
                {
                    hasLearn.SetActive(true);
                    noHasLearn.SetActive(false);
                }
                else
                {
                    hasLearn.SetActive(false);
                    noHasLearn.SetActive(true);
                }
            }
            else
            {
                pair.Value.mIcon.color = UIHelper.GrayColor;
                hasLearn.SetActive(false);
                noHasLearn.SetActive(false);
            }
        }
    }

	/// <summary>
	/// With no right slot selected (as after OnDisable), clears the detail and hides the lock
	/// controls; otherwise redraws the detail for the kept selection.
	/// </summary>
	void InitRight()
	{
	    if(curSelectRightItem == null)
	    {
	        rightSkillName.text = "";
	        rightSkillDesc.text = "";
	        lockItem.gameObject.SetActive(false);
	        lockBtn.gameObject.SetActive(false);
	        return;
	    }
		ShowRightSkillDesc(curRightSelectSkillId);
	}

    /// <summary>
    /// Hides (false) or restores (true) every non-null object in NotShowInLearnSkill and the mesh
    /// camera, and switches the close button's name between two values, which changes what
    /// name-based click handlers see.
    /// </summary>
    void ShowUI(bool show)
    {
        for(int i = 0 ;i< NotShowInLearnSkill.Length ;i++)
        {
            if(NotShowInLearnSkill[i] != null)
            {
                NotShowInLearnSkill[i].SetActive(show);
            }
        }
        UIHelper.SetMeshCameraActive(show);
        if(btnClose != null)
        {
            btnClose.name = show ? "closeBtn" : "closeLearnSkill";
        }
    }

    /// <summary>
    /// Dispatches on the part of the clicked object's name before the first underscore. Left items
    /// are named skillItem_&lt;id&gt; and right slots rightSkillItem_&lt;id&gt;_&lt;slot&gt;, so
    /// rightSkillItem_1203_2 gives skill 1203 in slot 2. Empty right slots are named no and match
    /// no case.
    /// </summary>
    public void OnClickEvent(GameObject obj)
    {
        string[] attId = obj.name.Split('_');
        switch (attId[0])
        {
            case "skillItem":
                if (curSelectItem != null)
                {
                    curSelectItem.mRedBg.SetActive(false);
                }
                UIPropItem itemTempLeft = obj.GetComponent<UIPropItem>();
                itemTempLeft.mRedBg.SetActive(true);
                curSelectSkillId = int.Parse(attId[1]);
                ShowMiddle(curSelectSkillId);
                curSelectItem = itemTempLeft;
                break;
            case "rightSkillItem":
				if (curSelectRightItem != null)
				{
					curSelectRightItem.mRedBg.SetActive(false);
				}
                UIPropItem itemTempRight = obj.GetComponent<UIPropItem>();
				itemTempRight.mRedBg.SetActive(true);
                curRightSelectSkillId = int.Parse(attId[1]);
                curRightSelectSkillIndex = int.Parse(attId[2]);
                ShowRightSkillDesc(curRightSelectSkillId);
				curSelectRightItem = itemTempRight;

                break;
            case "learnBtn":
                if(m_isPlayParticle)
                {
                    return;
                }
                PetsSetting.PetSkillSet skillSetData = PetsSetting.GetPetSkillSetData(curSelectSkillId);
                // At least one learn item is needed; with none, the item search tip is shown and
                // no request is sent.
                int count = ItemManager.instance.GetItemNumInBag(skillSetData.mLearnItem);
                if (count < 1)
                {
                    UIManager.Instance.ShowSearchItemTip(skillSetData.mLearnItem, count, 1);
                    return;
                }
                // A confirmation is asked only when the pet has four or more learned skills, a
                // free slot is left and none of its slots is locked; in every other case the learn
                // request goes straight out.
                if(CheckIsShowLearnSkillSureBox())
                {
                    bool IsShow = false;
                    for (int i = 0; i < petSkillInfo.extraSkillsLockList.Count; i++)
                    {
                        if (petSkillInfo.extraSkillsLockList[i])
                        {
                            IsShow = true;
                            break;
                        }
                    }

                    if (!IsShow)
                    {
                        UIManager.Instance.ShowMessageBox(StringsMgr.GetString("PetSkillLearnSureTips"), "LearnSkillSureOnClickCallBack",type:eBtnType.Both);
                    }
                    else
                    {
                        Player.me.mPets.LearnSkill(petItem.nId, curSelectSkillId);
                    }
                }
                else
                {
                    Player.me.mPets.LearnSkill(petItem.nId, curSelectSkillId);
                }

                break;
            case "LockBtn":
                // The next lock costs SkillLockItemCost[n], where n is the number of slots already
                // locked; with two locked, the third entry is the price. ShowRightSkillDesc
                // disables this button once n reaches the table's length.
                int countLockItem = GetSkillLoackCount();

                int countHaveLockItem = ItemManager.instance.GetItemNumInBag(PetsSetting.mFightPetDefineData.SkillLockItem);
                int costLockItem = PetsSetting.mFightPetDefineData.SkillLockItemCost[countLockItem];

                if (costLockItem <= countHaveLockItem)
                {
                    Player.me.mPets.LockLearnSkill(petItem.nId, curRightSelectSkillIndex);
                }
                else
                {
                    UIManager.Instance.ShowSearchItemTip(PetsSetting.mFightPetDefineData.SkillLockItem);
                }
                break;
            case "UnLockBtn":
                // Unlocking goes through a confirmation box; the answer arrives in
                // UnLockSkillSureMsgCallBack.
                UIManager.Instance.ShowMessageBox(StringsMgr.GetString("PetUnLockSkillSureMsgTips"), UnLockSkillSureMsg, type:eBtnType.Both);
                break;
            case "ruleBtn":
                RulePanel.SetActive(true);
                break;
            case "closeRule":
                RulePanel.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// True when the pet has at least four learned skills (entries other than 0 and -1) but fewer
    /// than its open slot count: 5 of 8 gives true, while 3 of 8 or 8 of 8 give false. The slot
    /// count here comes from petItem.petData, while CheckIsPlayAnimation reads the base data by
    /// petID.
    /// </summary>
    bool CheckIsShowLearnSkillSureBox()
    {
        int curLearnSkillNum = 0;
        for (int i = 0; i < petSkillInfo.extraSkillsList.Count; i++)
        {
            if (petSkillInfo.extraSkillsList[i] != 0 && petSkillInfo.extraSkillsList[i] != -1)
            {
                curLearnSkillNum++;
            }
        }

        int curSkillGridNum = petItem.petData.skillGridOpenCount;
        if (curLearnSkillNum >= 4 && curLearnSkillNum < curSkillGridNum)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sends the learn request only on OK, for curSelectSkillId as it stands when the box is
    /// answered.
    /// </summary>
    void LearnSkillSureCallBack(bool _isOK)
    {
        if (_isOK)
        {
            Player.me.mPets.LearnSkill(petItem.nId, curSelectSkillId);
        }
    }


	/// <summary>
	/// Highlights the selected left item, falling back to leftGrid's first child after RefreshLeft
	/// cleared the selection. It then shows that skill in the middle, using the id parsed from the
	/// item's skillItem_&lt;id&gt; name. leftGrid must have at least one child.
	/// </summary>
	void ShowInit()
	{
		if(curSelectItem == null)
		{
			curSelectItem = leftGrid.GetChild(0).GetComponent<UIPropItem>();//刷新后默认为0
		}
		curSelectItem.mRedBg.SetActive(true);
		string[] attId = curSelectItem.gameObject.name.Split('_');
		ShowMiddle(int.Parse(attId[1]));
	}

    /// <summary>
    /// Disables the learn button and marks the skill learned if it is in extraSkillsList; while
    /// petSkillInfo is null, the button and state text are left as they were. The middle item shows
    /// the skill's learn item.
    /// </summary>
    void ShowMiddle(int skillId)
    {
        curSelectSkillId = skillId;
        skillName.text = FightSkillManager.instance.GetSkillName(skillId);
        if (petSkillInfo != null)
        {
            if (petSkillInfo.extraSkillsList.Contains(skillId))
            {
                UIHelper.SetButtonState(mLearnBtn, mLearnBtn.gameObject.GetComponentInChildren<UISprite>(), false);
                skillState.text = StringsMgr.GetString("PetLearnSkill_hasLearned");
            }
            else
            {
				UIHelper.SetButtonState(mLearnBtn, mLearnBtn.gameObject.GetComponentInChildren<UISprite>(), true);
                skillState.text = StringsMgr.GetString("PetLearnSkill_notLearn");
            }
        }
        skillDesc.text = UIHelper.GetSklDescWithChild(skillId, 1);

        PetsSetting.PetSkillSet petSet = PetsSetting.GetPetSkillSetData(skillId);
        Item skillItem = Item.CreateItem(petSet.mLearnItem);
        middleItem.FastSetClickDefault();
        middleItem.Init(skillItem);
    }

    /// <summary>
    /// Returns the position of skillId in extraSkillsList, or 0 when it is absent, in which case
    /// callers read the first slot's lock state.
    /// </summary>
    int GetSkillIndexInList(int skillId)
    {
        for (int i = 0; i < petSkillInfo.extraSkillsList.Count; i++)
        {
            if (petSkillInfo.extraSkillsList[i] == skillId)
                return i;
        }
        return 0;
    }

    /// <summary>
    /// Shows the skill's name and level-1 description, then puts the lock button into one of three
    /// states. If the slot is locked, the button becomes UnLockBtn. If the lock limit is reached,
    /// it is disabled with no count. Otherwise it is LockBtn with a have/cost count. The button's
    /// name is what routes its next click in OnClickEvent.
    /// </summary>
    void ShowRightSkillDesc(int skillId)
    {
        curRightSelectSkillId = skillId;
        rightSkillName.text = FightSkillManager.instance.GetSkillName(skillId);
        FightSkillTemplate template = FightSkillManager.instance.GetSkillLevelTemplate(skillId, 1);
        if (template != null)
        {
            rightSkillDesc.text = UIHelper.GetDesc(template.proprety, template.dictPropretyValue, 1);
        }
        else
        {
            rightSkillDesc.text = "";
        }

        Item skillItem = Item.CreateItem(PetsSetting.mFightPetDefineData.SkillLockItem);
        lockItem.FastSetClickDefault();
        lockItem.Init(skillItem);

        lockItem.gameObject.SetActive(true);
        lockBtn.gameObject.SetActive(true);

        int skillLockCount = GetSkillLoackCount();
        int index = GetSkillIndexInList(skillId);
        if (index < petSkillInfo.extraSkillsLockList.Count)
        {
            if (petSkillInfo.extraSkillsLockList[index])
            {
                lockItemNum.text = "";
                lockBtn.mDes.text = StringsMgr.GetString("PetLearnSkill_UnLocked");
                lockBtn.gameObject.name = "UnLockBtn";
                UIHelper.SetButtonState(lockBtn.transform.GetComponent<UIButton>(), lockBtn.mIcon, true);
            }
            else
            {
                if (skillLockCount >= PetsSetting.mFightPetDefineData.SkillLockItemCost.Count)
                {
                    lockItemNum.text = "";
                    UIHelper.SetButtonState(lockBtn.transform.GetComponent<UIButton>(), lockBtn.mIcon, false);
                }
                else
                {
                    int countLockItem = ItemManager.instance.GetItemNumInBag(PetsSetting.mFightPetDefineData.SkillLockItem);
                    int costLockItem = PetsSetting.mFightPetDefineData.SkillLockItemCost[skillLockCount];

                    lockBtn.gameObject.name = "LockBtn";
                    lockBtn.mDes.text = StringsMgr.GetString("PetLearnSkill_Locked");
                    UIHelper.SetButtonState(lockBtn.transform.GetComponent<UIButton>(), lockBtn.mIcon, true);
                    if (countLockItem < costLockItem)
                    {
                        // NGUI color markup: with 2 items and a cost of 5, the text reads 2/5 with
                        // the 2 in red; with enough items, the whole count shows in one color.
                        lockItemNum.text = string.Format("[ff0000]{0}[-][5D0923]/{1}[-]", countLockItem, costLockItem);
                    }
                    else
                    {
                        lockItemNum.text = string.Format("[5D0923]{0}/{1}[-]", countLockItem, costLockItem);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Any bag change redraws the lock cost count for the selected right slot.
    /// </summary>
    void OnAddItem(uint itemId, byte way)
    {
        RefreshGoodsCount();
    }
    void ItemCount(uint id, ushort count)
    {
        RefreshGoodsCount();
    }

    /// <summary>
    /// Repeats the lock-state part of ShowRightSkillDesc without touching the name, description or
    /// lock item, so item arrivals update the count in place.
    /// </summary>
    void RefreshGoodsCount()
    {
        int skillLockCount = GetSkillLoackCount();
        int index = GetSkillIndexInList(curRightSelectSkillId);
        if (index < petSkillInfo.extraSkillsLockList.Count)
        {
            if (petSkillInfo.extraSkillsLockList[index])
            {
                lockItemNum.text = "";
                lockBtn.mDes.text = StringsMgr.GetString("PetLearnSkill_UnLocked");
                lockBtn.gameObject.name = "UnLockBtn";
                UIHelper.SetButtonState(lockBtn.transform.GetComponent<UIButton>(), lockBtn.mIcon, true);
            }
            else
            {
                if (skillLockCount >= PetsSetting.mFightPetDefineData.SkillLockItemCost.Count)
                {
                    lockItemNum.text = "";
                    UIHelper.SetButtonState(lockBtn.transform.GetComponent<UIButton>(), lockBtn.mIcon, false);
                }
                else
                {
                    int countLockItem = ItemManager.instance.GetItemNumInBag(PetsSetting.mFightPetDefineData.SkillLockItem);
                    int costLockItem = PetsSetting.mFightPetDefineData.SkillLockItemCost[skillLockCount];

                    lockBtn.gameObject.name = "LockBtn";
                    lockBtn.mDes.text = StringsMgr.GetString("PetLearnSkill_Locked");
                    UIHelper.SetButtonState(lockBtn.transform.GetComponent<UIButton>(), lockBtn.mIcon, true);
                    if (countLockItem < costLockItem)
                    {
                        lockItemNum.text = string.Format("[ff0000]{0}[-][5D0923]/{1}[-]", countLockItem, costLockItem);
                    }
                    else
                    {
                        lockItemNum.text = string.Format("[5D0923]{0}/{1}[-]", countLockItem, costLockItem);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Ids of 0 or below leave the item untouched. The corner sprite depends on whether skillType
    /// is at most 3, and the background on whether highLevel is 1. ShowRight renames right slots
    /// after this call, so that rename must stay after it.
    /// </summary>
    void SetSkillIcon(UIPropItem skillItem, int skillId)
    {
        if (skillId <= 0)
            return;

        //Find Skill
        string icon = FightSkillManager.instance.GetSkillIcon(skillId);
        DynamicAtlasMgr.Instance.SetUISprite(skillItem.mIcon, icon);

        PetsSetting.PetSkillSet petSkillSetData = PetsSetting.GetPetSkillSetData(skillId);
        if (petSkillSetData != null)
        {
            if (petSkillSetData.skillType <= 3)
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mCDSpr, "xc_8", UIManager.ms_uicommon_atlas);
            }
            else
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mCDSpr, "xc_9", UIManager.ms_uicommon_atlas);
            }

            if (petSkillSetData.highLevel == 1)
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mQltBg, "c_93", UIManager.ms_uicommon_atlas);
            }
            else
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mQltBg, "c_94", UIManager.ms_uicommon_atlas);
            }
        }

        skillItem.mCDSpr.gameObject.SetActive(true);
        skillItem.gameObject.name = "skillItem_" + skillId;
    }

    /// <summary>
    /// Rebuilds the left grid from the template, one item per dictionary entry in the dictionary's
    /// order. Colors follow the rules of LearnSkillRefreshLeft, except that a grey item keeps its
    /// markers as the template has them; petSkillInfo may be null here.
    /// </summary>
    void ShowLeft(Dictionary<int, PetsSetting.PetSkillSet> skillInfo)
    {
        NGUITools.DestroyChildren(leftGrid.transform);
        mDicLeftItems.Clear();
        foreach (KeyValuePair<int, PetsSetting.PetSkillSet> pair in skillInfo)
        {
            GameObject skillIcon = leftGrid.AddChildFromTemplate(mTempItem.gameObject, "skillItem_" + pair.Key); ;
            UIPropItem itemTemp = skillIcon.GetComponent<UIPropItem>();
            SetSkillIcon(itemTemp, pair.Key);

            int count = ItemManager.instance.GetItemNumInBag(pair.Value.mLearnItem);
            GameObject hasLearn = skillIcon.transform.Find("hasLearn").gameObject;
            GameObject noHasLearn = skillIcon.transform.Find("noHasLearn").gameObject;
            if ((petSkillInfo != null && petSkillInfo.extraSkillsList.Contains(pair.Key)) || count >= 1)
            {
                itemTemp.mIcon.color = Color.white;
                if (petSkillInfo != null && petSkillInfo.extraSkillsList.Contains(pair.Key))
                {
                    hasLearn.SetActive(true);
                    noHasLearn.SetActive(false);
                }
                else
                {
                    hasLearn.SetActive(false);
                    noHasLearn.SetActive(true);
                }
            }
            else
            {
                itemTemp.mIcon.color = UIHelper.GrayColor;
            }
            mDicLeftItems.Add(pair.Key, itemTemp);
        }
        leftGrid.Reposition();
    }

    /// <summary>
    /// Number of locked slots, which is also the index of the next price in SkillLockItemCost.
    /// </summary>
    int GetSkillLoackCount()
    {
        int skillLockCount = 0;
        for (int i = 0; i < petSkillInfo.extraSkillsLockList.Count; i++)
        {
            if (petSkillInfo.extraSkillsLockList[i])
            {
                skillLockCount++;
            }
        }

        return skillLockCount;
    }


    /// <summary>
    /// When the animation applies, the candidate slots are reordered, the first pass lights each
    /// once, and the time left over becomes extra random steps. With 6 slots, 3.0 - 6 × 0.15 leaves
    /// 2.1 s, about 14 steps; 20 or more slots leave none. Otherwise the right grid and left list
    /// are redrawn at once.
    /// </summary>
    void RefreshRight()
    {
        if(CheckIsPlayAnimation())
        {
            RefreshParticleItem();
            lightCount = m_particleItemAra.Length;
            float _SURPLUSAM = _ANIMATIONTIME - lightCount * _ANIMATIONINTERVAL;
            if(_SURPLUSAM < 0)
            {
                _SURPLUSAM = 0;
            }
            m_surAnimationTimes = (int)(_SURPLUSAM/_ANIMATIONINTERVAL);
			StartCoroutine("showLight");
        }
        else
        {
			ShowRight(false);
			LearnSkillRefreshLeft();
        }
    }

    /// <summary>
    /// Decided from the state before the learn: true when the old list held at least four skills
    /// but fewer than the base data's open slot count.
    /// </summary>
    bool CheckIsPlayAnimation()
    {
        int curLearnSkillNum = 0;
        // Counts entries other than 0 and -1 in the previous skill list, as
        // CheckIsShowLearnSkillSureBox does.
        for (int i = 0; i < m_oldPetSkillInfo.extraSkillsList.Count; i++)
        {
            if (m_oldPetSkillInfo.extraSkillsList[i] != 0 && m_oldPetSkillInfo.extraSkillsList[i] != -1)
            {
                curLearnSkillNum++;
            }
        }

        PetsSetting.PetsData petData = PetsSetting.GetDicPetBaseDataById(petItem.petID);
        int curSkillGridNum = petData.skillGridOpenCount;
        if (curLearnSkillNum >= 4 && curLearnSkillNum < curSkillGridNum)
        {
            return true;
        }

        return false;
    }

	/// <summary>
	/// Records which old skill was replaced and copies the candidate slots into m_particleItemAra
	/// in RandItemList's order.
	/// </summary>
	void RefreshParticleItem()
	{
		m_replaceSkillID = GetNewSkillID();
		m_particleItemAra = new UIPropItem[m_particleItemList.Count];
		for(int i = 0; i< m_particleItemList.Count ;i++)
		{
			m_particleItemAra[i] = m_particleItemList[i];
		}

		RandItemList<UIPropItem> arrayRandom = new RandItemList<UIPropItem>(m_particleItemAra);
		m_particleItemAra = arrayRandom.GetDisruptedItems();
	}

	/// <summary>
	/// Returns the old skill id in the first slot whose entry changed from a real skill to a
	/// non-zero one, which is the skill that was replaced. For example, old [101, 102, 0] and new
	/// [101, 205, 0] give 102. It returns 0 when the learn filled an empty slot. The new list must
	/// be at least as long as the old one.
	/// </summary>
	int GetNewSkillID()
	{
		for(int i = 0 ; i< m_oldPetSkillInfo.extraSkillsList.Count ; i++)
		{
			if(m_oldPetSkillInfo.extraSkillsList[i]!=petSkillInfo.extraSkillsList[i] && m_oldPetSkillInfo.extraSkillsList[i]!=0 && m_oldPetSkillInfo.extraSkillsList[i]!=-1 && petSkillInfo.extraSkillsList[i]!=0)
			{
				return m_oldPetSkillInfo.extraSkillsList[i];
			}
		}
		return 0;
	}

    /// <summary>
    /// Redraws the pet header, then builds one slot per open slot from rightSkillItems[0]. Entries
    /// of 0 or below, or an empty list, give slots named no, and only the first of these joins the
    /// highlight candidates. Unlocked learned slots also join; locked ones show mSuoObj. When init
    /// is false, the slot holding curSelectSkillId gets the loaded effect. Clearing
    /// m_isPlayParticle at the end unblocks the learn button.
    /// </summary>
    void ShowRight(bool init = true)
    {
        PetsSetting.PetsData petData = PetsSetting.GetDicPetBaseDataById(petItem.petID);
        UIPropItem.setIconBg(mPetDescItem.mQltBg, petData.qlt, true, null);
        DynamicAtlasMgr.Instance.SetUISprite(mPetDescItem.mIcon, petData.iconName);
        petName.text = ItemManager.GetColorStr(petItem.petName, petData.qlt);
        petBattlePoint.text = Global.BattlePointChange(petItem.fightPower);
        // Shows the locked count over the number of lock prices, which is the most slots that can
        // be locked.
        lockNum.text = string.Format("{0}/{1}", GetSkillLoackCount(), PetsSetting.mFightPetDefineData.SkillLockItemCost.Count);

        NGUITools.DestroyChildren(rightGrid.transform);
        rightGrid.hideInactive = false;
		m_particleItemList.Clear();

		bool IsFirstNo = false;
		m_newSkillItem = null;

        for (int i = 0; i < petData.skillGridOpenCount; i++)
        {
            GameObject skillIcon = rightGrid.AddChildFromTemplate(rightSkillItems[0].gameObject, "rightSkillItem_" + i);
            UIPropItem itemTemp = skillIcon.GetComponent<UIPropItem>();

            if (petSkillInfo.extraSkillsList.Count <= 0 || petSkillInfo.extraSkillsList[i] <= 0)
            {
                skillIcon.name = "no";
                if(IsFirstNo == false)
                {
                    m_particleItemList.Add(itemTemp);
					m_newSkillItem = itemTemp;
					IsFirstNo = true;                    
                }
            }
            else
            {
				if(init == false && petSkillInfo.extraSkillsList[i] == curSelectSkillId)
				{
					ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Load(Global.getUIEffectPath(UPPARTICLE_NAME).ToLower(), UPPARTICLE_NAME, OnLoadEffectOver, itemTemp.transform);
				}

                SetSkillIcon(itemTemp, petSkillInfo.extraSkillsList[i]);
                if (petSkillInfo.extraSkillsLockList[i])
                {
                    itemTemp.mSuoObj.SetActive(true);
                }
                else
                {
                    itemTemp.mSuoObj.SetActive(false);
                    m_particleItemList.Add(itemTemp);
                }

                itemTemp.gameObject.name = string.Format("rightSkillItem_{0}_{1}", petSkillInfo.extraSkillsList[i],i+1);
            }
        }

        rightGrid.Reposition();
        rightGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		m_isPlayParticle = false;
    }

	/// <summary>
	/// Counts unlocked learned slots among the open ones, the same slots ShowRight adds to the
	/// candidates apart from the empty slot.
	/// </summary>
	int GetParticleItemLenth()
	{
		int iConSkill = 0;
		PetsSetting.PetsData petData = PetsSetting.GetDicPetBaseDataById(petItem.petID);
		for(int i = 0; i < petData.skillGridOpenCount; i++)
		{
			if(petSkillInfo.extraSkillsList.Count > 0 && petSkillInfo.extraSkillsList[i] > 0)
			{			
				if(petSkillInfo.extraSkillsLockList[i] == false)
				{
					iConSkill++;
				}
			}
		}
		return iConSkill;
	}

	/// <summary>
	/// First pass: every 0.15 s, moves the highlight (mCanCombineObj) to the next slot in
	/// m_particleItemAra. Because lightCount starts at the array length, it stops on the last slot,
	/// records that slot and its index, and hands over to newItemShow.
	/// </summary>
	IEnumerator showLight()
	{
		m_isPlayParticle = true;
		for(int i =0;i < m_particleItemAra.Length ;i++)
		{
		    yield return new WaitForSeconds(_ANIMATIONINTERVAL);
			if(curLightItem != null)
			{
                curLightItem.mCanCombineObj.SetActive(false);
            }
            m_particleItemAra[i].mCanCombineObj.SetActive(true);
            curLightItem = m_particleItemAra[i];
            lightCount--;
            if( lightCount <= 0)
            {
				StopCoroutine("showLight");
				m_lastLightItem = m_particleItemAra[i];
                m_lastItemID = i;
				StartCoroutine("newItemShow");
                break;
            }
	    }
	}

	/// <summary>
	/// Clears all highlights, then hands over to PlaySurplusAnimation if extra steps remain.
	/// Otherwise, if the target slot from GetLastItem was not lit last, it flashes that slot for
	/// one step, then redraws the left list and right side.
	/// </summary>
	IEnumerator newItemShow()
	{
		for(int i =0;i < m_particleItemAra.Length ;i++)
		{
			m_particleItemAra[i].mCanCombineObj.SetActive(false);
        }

		if(m_surAnimationTimes > 0)
		{
			StartCoroutine("PlaySurplusAnimation");
            yield break;
		}

		UIPropItem lastItem = GetLastItem();
        if(m_lastLightItem != lastItem)
        {
			curLightItem.mCanCombineObj.SetActive(false);
			lastItem.mCanCombineObj.SetActive(true);
			yield return new WaitForSeconds(_ANIMATIONINTERVAL);
        }
		LearnSkillRefreshLeft();
        ShowResult();

        StopCoroutine("newItemShow");
	}

	//获取最后一个点位置的方法
	UIPropItem GetLastItem()
	{
        // Finds the slot where the highlight must end: the one whose name carries the replaced
        // skill id (rightSkillItem_<id>_<slot>), or, when an empty slot was filled, the one named
        // no. The names come from the grid built before the reply. Returns null if nothing
        // matches.
        UIPropItem lastItem = null;
		if(m_replaceSkillID != 0)
		{
			for(int i = 0;i < m_particleItemAra.Length ;i++)
			{
				string[] strList = m_particleItemAra[i].name.Split('_');
				if(strList.Length >= 2 && strList[1].Equals(m_replaceSkillID.ToString()))
				{		
					lastItem = m_particleItemAra[i];
					break;
				}
			}
		}
		else
		{
			for(int i = 0;i < m_particleItemAra.Length ;i++)
			{
				string[] strList = m_particleItemAra[i].name.Split('_');
				if(strList[0].Equals("no"))
				{		
					lastItem = m_particleItemAra[i];
					break;
				}
			}
		}
		return lastItem;
	}

	/// <summary>
	/// Runs m_surAnimationTimes + 1 random steps, since the loop counts down to 0 inclusive, then
	/// flashes the target slot as newItemShow does and redraws.
	/// </summary>
	IEnumerator PlaySurplusAnimation()
	{
        int _id = m_lastItemID;
        for (int i = m_surAnimationTimes; i >= 0; i--)
        {
            if (curLightItem != null)
            {
                curLightItem.mCanCombineObj.SetActive(false);
            }
            // Never lights the same slot twice in a row, unless there is only one candidate slot.
            do
            {
                _id = UnityEngine.Random.Range(0, m_particleItemAra.Length);
            } while (_id == m_lastItemID && m_particleItemAra.Length > 1);
            m_particleItemAra[_id].mCanCombineObj.SetActive(true);
            curLightItem = m_particleItemAra[_id];

            m_lastItemID = _id;

            yield return new WaitForSeconds(_ANIMATIONINTERVAL);
        }

		UIPropItem lastItem = GetLastItem();
        if (m_lastLightItem != lastItem)
        {
            curLightItem.mCanCombineObj.SetActive(false);
            lastItem.mCanCombineObj.SetActive(true);
            yield return new WaitForSeconds(_ANIMATIONINTERVAL);
        }
		
        ShowResult();
        LearnSkillRefreshLeft();
		StopCoroutine("PlaySurplusAnimation");
	}

	/// <summary>
	/// Final redraw after a learn: the middle area for the current left selection, the right grid
	/// with the effect on the learned skill, and the right detail.
	/// </summary>
	void ShowResult()
	{
		ShowInit();
		ShowRight(false);
		InitRight();			
	}


    /// <summary>
    /// Only the toggle being switched on rebuilds the list; the one switching off does nothing.
    /// </summary>
    public void ToggleChange(UIToggle mToggle)
    {
        if (mToggle.value)
        {
            RefreshLeft(mToggle);
        }
    }

    /// <summary>
    /// A toggle named lowLvBtn selects the low-level skill set, and any other toggle the high-level
    /// set. The set is sorted, the selection is cleared so ShowInit picks the first item, and the
    /// toggle is remembered for later replies.
    /// </summary>
    void RefreshLeft(UIToggle mToggle)
    {
        if (mToggle.name.Equals("lowLvBtn"))
        {
            skillInfo = PetsSetting.GetLowLevelSkillSet();
        }
        else
        {
            skillInfo = PetsSetting.GetHighLevelSkillSet();
        }
        skillInfo = PetsSetting.GetSortSkillSetDic(skillInfo);
        curSelectItem = null;
        ShowLeft(skillInfo);
        ShowInit();
        m_curleftSkillToggle = mToggle;
    }

    /// <summary>
    /// Removes every listener OnEnable added, restores the hidden UI, and drops the right selection
    /// so InitRight starts empty next time.
    /// </summary>
    void OnDisable()
    {
        curSelectRightItem = null;
        ShowUI(true);
        Messenger<PlayerPets.PetLearnSkillInfo>.RemoveListener("Key_PetGetSkillLearnInfo", InitInfoCallBack);
        Messenger<PlayerPets.PetLearnSkillInfo>.RemoveListener("Key_PetLearnSkill", LearnCallBack);
        Messenger<PetItem>.RemoveListener("Key_GetOnePetInfo", GetOnePet);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
        UIManager.Instance.RemoveMessageBoxListener(UnLockSkillSureMsg, UnLockSkillSureMsgCallBack);
        UIManager.Instance.RemoveMessageBoxListener("LearnSkillSureOnClickCallBack", LearnSkillSureCallBack);

    }
    /// <summary>
    /// Returns the cached effect to the resource manager only when both the effect and the manager
    /// exist.
    /// </summary>
    void OnDestroy()
    {
        if (mUpParticle != null && ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance() != null)
        {
            ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Release(Global.getUIEffectPath(UPPARTICLE_NAME).ToLower(), UPPARTICLE_NAME, mUpParticle.gameObject);
        }

    }


    /// <summary>
    /// On OK only, sends the unlock request for the one-based slot selected on the right.
    /// </summary>
    void UnLockSkillSureMsgCallBack(bool _isOk)
    {
        if (_isOk)
        {
            Player.me.mPets.UnlockLearnSkill(petItem.nId, curRightSelectSkillIndex);
        }
    }
}
