/*
 * Shows the selected pet on the left and the pet it develops into on the right, with the
 * refinement item cost and the level requirement, and lets the player run or save a refinement.
 * InitPage stores the pet id and draws both sides. The continue button checks its conditions,
 * closes the canDoRefresh gate and sends Sophistication. The reply arrives as the
 * "Key_PetDoRefresh" message in S2cDoRefresh, which opens the gate again and redraws. OnEnable
 * registers the message and message-box listeners and OnDisable removes them; item messages only
 * refresh the count label.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

//洗髓界面
public class UIPetRfresh : MonoBehaviour
{
    /// <summary>
    /// Message-box key; it is both registered in OnEnable and set as msgInfo.callback for the save
    /// box, so that box's answer reaches ConfirmCallBack.
    /// </summary>
    private string PetRefreshConfirmSave = "PetRefreshConfirmSave";
    /// <summary>
    /// Message-box key registered in OnEnable so that a box answered under this key reaches
    /// PetSophisticationSureCallBack.
    /// </summary>
    private string PetSophisticationSure = "PetSophisticationSure";
    /// <summary>
    /// Stays -1 until InitPage or a refresh reply sets it; both page builders and every request
    /// look the pet up by this id.
    /// </summary>
    private int nSelectPetId = -1;
    /// <summary>
    /// Gate against sending a second refinement request before the reply arrives; it is closed when
    /// a request is sent and reopened in OnEnable, InitPage and S2cDoRefresh.
    /// </summary>
    bool canDoRefresh = true;

    /// <summary>
    /// Taken from the current pet's nDevelopTo in ShowNextPage and used to load the base data for
    /// the right-hand preview.
    /// </summary>
    int m_nextPetID; // 下个阶位同伴ID
    /// <summary>
    /// Each panel's alpha tween is replayed after every refinement reply.
    /// </summary>
    public TweenAlpha[] tweenPanels;
    //左侧
    public UILabel goldPetLab;//等级
    public UILabel labLeftGrow;
    public UILabel labBattlePoint;//战力
    public PetAttrItem[] leftAttrItems;
    public PetAttrItem[] leftMagicItems;
    public UIGrid leftGrid;
    /// <summary>
    /// Template cloned for every skill slot on both grids.
    /// </summary>
    public UIPropItem tempSkillItem;

    //右侧
    public UIPropItem refreshCostItem;//洗髓道具
    public UILabel labNum;//道具数量

    public UILabel LvDesc;//等级限制描述

    public UIMainGeneralItem saveBtn;
    public UIMainGeneralItem continueBtn;

    /// <summary>
    /// mContent holds the right-hand preview; mCannotLab replaces it for god pets.
    /// </summary>
    public GameObject mContent, mCannotLab;

    public UILabel goldRightPetLab;
    public UILabel labRightGrow;//成长度
    public UILabel labRightBattlePoint;//战力
    public PetAttrItem[] rightAttrItems;
    public PetAttrItem[] rightMagicItems;
    public UIGrid rightGrid;

    /// <summary>
    /// Reopens the gate so a request left pending while the panel was hidden cannot block the
    /// button.
    /// </summary>
    void OnEnable()
    {
        canDoRefresh = true;
        UIManager.Instance.AddMessageBoxListener(PetRefreshConfirmSave, ConfirmCallBack);
        Messenger<PetItem>.AddListener("Key_PetDoRefresh", S2cDoRefresh);
        UIManager.Instance.AddMessageBoxListener(PetSophisticationSure, PetSophisticationSureCallBack);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
        // 音效
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PreloadAudio(4002, eAssetLoadQueue.Front);
    }

    /// <summary>
    /// Entry point: stores the pet id and draws the current side before the next-stage side.
    /// </summary>
    public void InitPage(int selectPet)
    {
        nSelectPetId = selectPet;
        canDoRefresh = true;

        ShowCurItemPage();
        ShowNextPage();
    }

    /// <summary>
    /// Handles the server's refinement result. The returned pet's nId replaces the stored id, so
    /// later lookups and requests follow the pet as the reply describes it.
    /// </summary>
    private void S2cDoRefresh(PetItem info)
    {
        canDoRefresh = true;

        // 音效
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayAudioById(4002);

        nSelectPetId = info.nId;
        for (int i = 0; i < tweenPanels.Length; ++i)
        {
            UIHelper.PlayAlpha(tweenPanels[i], 0.3f, 0.1f, 1, 0);
        }
        ShowCurItemPage();
        ShowNextPage();
    }

    void ShowNextPage()
    {
        // Hides everything first; each branch below turns back on only what it needs.
        mContent.SetActive(false);
        mCannotLab.SetActive(false);
        saveBtn.gameObject.SetActive(false);
        continueBtn.transform.parent.gameObject.SetActive(true); ;
        PetItem curItem = Player.me.mPets.GetPetItemData(nSelectPetId);
        m_nextPetID = curItem.petData.nDevelopTo;
        // A god pet has no next stage, so the buttons are hidden, mCannotLab is shown, and the
        // method returns before m_nextPetID is used for any lookup.
        if (curItem.petData.IsGodPet)
        {
            saveBtn.gameObject.SetActive(false);
            continueBtn.transform.parent.gameObject.SetActive(false);
            mCannotLab.gameObject.SetActive(true);
            return;
        }
        mContent.SetActive(true);

        PetsSetting.PetsData obj = PetsSetting.GetDicPetBaseDataById((uint)m_nextPetID);
        PetsSetting.GiveMasterInfo idTitle = PetsSetting.GetMasterInfo(obj.nNameGroup, curItem.level);

        // The title entry can be null; then only the base battle point counts. For example, base
        // 1200 plus title 300 shows 1500.
        int titleBattle = idTitle != null ? idTitle.nBattlePoint : 0;
        labRightBattlePoint.text = (obj.basicMasterInfo.nBattlePoint + titleBattle).ToString();
        UIHelper.SetPetTitleInfo(goldRightPetLab, obj.nDevelopLevel);

        PetsSetting.FightPetDefine define = PetsSetting.mFightPetDefineData;
        if (define != null)
        {
            // Bounded by both the name list and the limit array; each row shows the midpoint of
            // the next stage's aptitude range, e.g. min 10 and max 14 give 12.
            for (int i = 0; i < define.listAptitudeName.Length && i < obj.aptitudeLimit.Length; i++)
            {
                //右侧属性  
                rightAttrItems[i].labMiddleValue.text = define.listAptitudeName[i];
                rightAttrItems[i].labRightValue.text = ((obj.aptitudeLimit[i].maxLimit + obj.aptitudeLimit[i].minLimit) / 2).ToString();
            }
        }

        //技能
        NGUITools.DestroyChildren(rightGrid.transform);
        List<int> skillList = PetsSetting.GetSkillIdByGroup(obj.nSkillGroup);
        //初始化技能显示的数量
        for (int i = 0; i < obj.skillGridOpenCount; i++)
        {
            GameObject buildingItemObj = rightGrid.AddChildFromTemplate(tempSkillItem.gameObject, "skill_" + i, false);
            UIPropItem attrItem = buildingItemObj.GetComponent<UIPropItem>();
            if (i < skillList.Count)
            {
                SetSkillIcon(attrItem, skillList[i], i);
            }
            else
            {
                SetSkillIcon(attrItem, 0, i);
            }
            buildingItemObj.SetActive(true);
            // Drags on an icon go to the scroll view's owner, so the list still scrolls when the
            // drag starts on a skill.
            buildingItemObj.GetComponent<UIButton>().dragTarget = rightGrid.transform.parent.parent.gameObject;
        }
        rightGrid.Reposition();
        rightGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

        //潜能
        List<MagicAttrib> listOnPreview = PetsSetting.GetTotalMagic(obj.nId, curItem.level);
        for (int i = 0; i < listOnPreview.Count && i < rightMagicItems.Length; i++)
        {
            string magicAttributeDesc = UIHelper.ClearColorSymbol(UIHelper.GetMagicDesc(listOnPreview[i], false));
            // The description is split at its first space: the name goes before it and the value
            // after it, with plus signs removed. For example, "Attack +50" becomes "Attack" and "
            // 50".
            int pos = magicAttributeDesc.IndexOf(' ');
            rightMagicItems[i].labMiddleValue.text = magicAttributeDesc.Substring(0, pos).Replace("+", "");
            rightMagicItems[i].labRightValue.text = magicAttributeDesc.Substring(pos).Replace("+", "");
            rightMagicItems[i].gameObject.SetActive(true);
        }
        // Rows beyond the number of attributes are hidden so values left from an earlier draw do
        // not remain.
        for (int i = listOnPreview.Count; i < rightMagicItems.Length; i++)
        {
            rightMagicItems[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Draws the left side and the shared cost area from the pet's live data and its base data.
    /// </summary>
    private void ShowCurItemPage()
    {
        PetItem curItem = Player.me.mPets.GetPetItemData(nSelectPetId);
        PetsSetting.PetsData obj = PetsSetting.GetDicPetBaseDataById(curItem.petID);

        PetsSetting.FightPetDefine define = PetsSetting.mFightPetDefineData;

        int nbBattle = 0;
        PetsSetting.GiveMasterInfo nameTitle = PetsSetting.GetMasterInfo(obj.nNameGroup, curItem.level);
        if (nameTitle != null)
        {
            nbBattle = nameTitle.nBattlePoint;
        }
        labBattlePoint.text = (nbBattle + obj.basicMasterInfo.nBattlePoint).ToString();

        UIHelper.SetPetTitleInfo(goldPetLab, obj.nDevelopLevel);

        //右侧
        //洗髓消耗道具
        refreshCostItem.gameObject.SetActive(true);
        refreshCostItem.FastSetClickDefault(null);
        Item cItem = Item.CreateItem(obj.sophisticationItem);
        refreshCostItem.Init(cItem, 0, 2147483647u, null);
        //洗髓消耗道具数量
        int hasCount = ItemManager.instance.GetItemNumInBag(obj.sophisticationItem);
        int needCount = obj.sophisticationCount;
        // NGUI colour tags: the owned count is red while short and green once enough, and the
        // required count is black. For example, 3 owned of 5 shows a red 3 and "/5".
        if (hasCount < needCount)
        {
            labNum.text = string.Format("[ff0000]{0}[-][000000]/{1}[-]", hasCount, needCount);
        }
        else
        {
            labNum.text = string.Format("[00fa00]{0}[-][000000]/{1}[-]", hasCount, needCount);
        }

        // 阶位限制
        if (curItem.level < obj.sophistiNeedLevel)
        {
            LvDesc.text = "進階所需同伴等級：" + obj.sophistiNeedLevel;
            continueBtn.mExtObj.SetActive(false);
        }
        else
        {
            LvDesc.text = "";
            continueBtn.mExtObj.SetActive(hasCount >= needCount);
        }

        //潜能
        List<MagicAttrib> listMagic = curItem.GetTotalMagic();
        for (int i = 0; i < listMagic.Count && i < leftMagicItems.Length; i++)
        {
            string magicAttributeDesc = UIHelper.ClearColorSymbol(UIHelper.GetMagicDesc(listMagic[i], false));
            int pos = magicAttributeDesc.IndexOf(' ');
            leftMagicItems[i].labMiddleValue.text = magicAttributeDesc.Substring(0, pos).Replace("+", "");
            leftMagicItems[i].labRightValue.text = magicAttributeDesc.Substring(pos).Replace("+", "");
            leftMagicItems[i].gameObject.SetActive(true);
        }
        for (int i = listMagic.Count; i < leftMagicItems.Length; i++)
        {
            leftMagicItems[i].gameObject.SetActive(false);
        }

        if (define != null)
        {
            // Bounded by the name list, the limit array and the pet's aptitudesList count; values
            // are read from aptitudesULList.
            for (int i = 0; i < define.listAptitudeName.Length && i < obj.aptitudeLimit.Length && i < curItem.aptitudesList.Count; i++)
            {
                //左侧属性  
                leftAttrItems[i].labMiddleValue.text = define.listAptitudeName[i];
                leftAttrItems[i].labRightValue.text = curItem.aptitudesULList[i].ToString();
            }
        }

        //技能
        NGUITools.DestroyChildren(leftGrid.transform);
        //初始化技能显示的数量
        for (int i = 0; i < curItem.petData.skillGridOpenCount; i++)
        {
            GameObject buildingItemObj = leftGrid.AddChildFromTemplate(tempSkillItem.gameObject, "skill_" + i, false);
            UIPropItem attrItem = buildingItemObj.GetComponent<UIPropItem>();
            if (i < curItem.extraSkillsList.Count)
            {
                SetSkillIcon(attrItem, curItem.extraSkillsList[i], i);
            }
            else
            {
                SetSkillIcon(attrItem, 0, i);
            }
            buildingItemObj.SetActive(true);
            buildingItemObj.GetComponent<UIButton>().dragTarget = leftGrid.transform.parent.parent.gameObject;
        }
        leftGrid.Reposition();
        leftGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Arguments are ignored; any item gain just recounts the cost item.
    /// </summary>
    private void OnAddItem(uint itemId, byte way)
    {
        RefreshGoodsCount();
    }

    /// <summary>
    /// Updates only labNum, with null checks on the pet and its data; continueBtn.mExtObj keeps the
    /// state set by the last page draw.
    /// </summary>
    private void RefreshGoodsCount()
    {
        PetItem data = Player.me.mPets.GetPetItemData(nSelectPetId);
        if (data != null)
        {
            PetsSetting.PetsData obj = data.petData;
            if (obj != null)
            {
                int hasCount = ItemManager.instance.GetItemNumInBag(obj.sophisticationItem);
                int needCount = obj.sophisticationCount;
                if (hasCount < needCount)
                {
                    labNum.text = string.Format("[ff0000]{0}[-][000000]/{1}[-]", hasCount, needCount);
                }
                else
                {
                    labNum.text = string.Format("[00fa00]{0}[-][000000]/{1}[-]", hasCount, needCount);
                }
            }
        }
    }

    private void ItemCount(uint id, ushort count)
    {
        RefreshGoodsCount();
    }

    /// <summary>
    /// A positive id gets its icon, a cooldown background and a quality frame. Skill types up to 3
    /// use one cooldown sprite and others use another; highLevel 1 picks the second frame. The name
    /// label is hidden only when skill-set data exists; otherwise, or for id 0, it shows
    /// GetSkillDesc(index).
    /// </summary>
    private void SetSkillIcon(UIPropItem skillItem, int skillId, int index)
    {
        if (skillId > 0)
        {
            // 技能ICON
            string iconStr = FightSkillManager.instance.GetSkillIcon(skillId);
            DynamicAtlasMgr.Instance.SetUISprite(skillItem.mIcon, iconStr, null);

            PetsSetting.PetSkillSet skillSet = PetsSetting.GetPetSkillSetData(skillId);
            if (skillSet != null)
            {
                // 技能CD背景
                if (skillSet.skillType <= 3) // 物攻技能 戒灰色
                {
                    DynamicAtlasMgr.Instance.SetUISprite(skillItem.mCDSpr, "xc_8", UIManager.ms_uicommon_atlas);
                }
                else
                {
                    DynamicAtlasMgr.Instance.SetUISprite(skillItem.mCDSpr, "xc_9", UIManager.ms_uicommon_atlas);
                }

                // 颜色框
                if (skillSet.highLevel == 1) // 专属技能 金色
                {
                    DynamicAtlasMgr.Instance.SetUISprite(skillItem.mQltBg, "c_93", UIManager.ms_uicommon_atlas);
                }
                else
                {
                    DynamicAtlasMgr.Instance.SetUISprite(skillItem.mQltBg, "c_94", UIManager.ms_uicommon_atlas);
                }

                skillItem.mPropName.gameObject.SetActive(false);
            }
            else
            {
                skillItem.mPropName.text = PetsSetting.GetSkillDesc(index);
                skillItem.mPropName.gameObject.SetActive(true);
            }

            skillItem.mCDSpr.gameObject.SetActive(true);
            // OnClickEvent parses this "skillItem_<id>" name to open skill tips. Id-0 slots keep
            // the name "skill_<i>", which matches no click case.
            skillItem.gameObject.name = "skillItem_" + skillId;
        }
        else
        {
            skillItem.mPropName.text = PetsSetting.GetSkillDesc(index);
            skillItem.mPropName.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Mirrors OnEnable and releases the sound preloaded there.
    /// </summary>
    void OnDisable()
    {
        Messenger<PetItem>.RemoveListener("Key_PetDoRefresh", S2cDoRefresh);
        UIManager.Instance.RemoveMessageBoxListener(PetRefreshConfirmSave, ConfirmCallBack);
        UIManager.Instance.RemoveMessageBoxListener(PetSophisticationSure, PetSophisticationSureCallBack);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().ReleaseById(4002);
    }

    public void OnClickEvent(GameObject obj)
    {
        // Dispatch uses the part of the name before the first underscore, so "skillItem_1203"
        // opens tips for 1203, and a name with no underscore such as "continueRefreshBtn" is used
        // whole.
        string[] strNames = obj.name.Split('_');
        switch (strNames[0])
        {
            case "saveBtn"://确认保存
                {
                    UIMsgBox.MsgBoxInfo msgInfo = new UIMsgBox.MsgBoxInfo();
                    msgInfo.callback = PetRefreshConfirmSave;//回调
                    msgInfo.msgType = eMessageType.Click;
                    msgInfo.content = StringsMgr.GetString("PetRefresh_DoSaveTip");//提示信息
                    UIManager.Instance.ShowMessageBox(msgInfo);
                    break;
                }
            case "skillItem": UIManager.Instance.ShowSkillTips(int.Parse(strNames[1])); break;
            case "continueRefreshBtn": //继续洗髓
                {
                    // Checks run in order: pending request, god pet, level, then item count; the
                    // first one that fails shows a tip and nothing is sent.
                    if (!canDoRefresh)
                    {
                        UIManager.Instance.PushScreenTip("數據准備中，手速不要太快喲！");
                        return;
                    }
                    PetItem curItem = Player.me.mPets.GetPetItemData(nSelectPetId);
                    PetsSetting.PetsData petData = PetsSetting.GetDicPetBaseDataById(curItem.petID);

                    if (petData.IsGodPet)
                    {
                        UIManager.Instance.PushScreenTip("當前同伴不能洗煉！");
                        return;
                    }

                    if (curItem.level < petData.sophistiNeedLevel)
                    {
                        UIManager.Instance.PushScreenTip("所需等級不足，請先升級同伴！");
                        return;
                    }

                    int hasCount = ItemManager.instance.GetItemNumInBag(petData.sophisticationItem);
                    int needCount = petData.sophisticationCount;
                    if (hasCount < needCount)
                    {
                        // When items are short, this shows the item search tip with owned and
                        // required counts instead of sending.
                        UIManager.Instance.ShowSearchItemTip(petData.sophisticationItem, hasCount, needCount, true);
                        return;
                    }

                    // The gate closes before sending, so repeated taps get the wait tip until
                    // S2cDoRefresh reopens it.
                    canDoRefresh = false;

                    // 音效
                    ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4069);

                    Player.me.mPets.Sophistication(nSelectPetId);
                    break;
                }
        }
    }

    /// <summary>
    /// Saving is requested only on a positive answer; nothing here redraws the page.
    /// </summary>
    void ConfirmCallBack(bool isOk)
    {
        if (isOk)
        {
            Player.me.mPets.SaveSophistication(nSelectPetId);
        }
    }

    /// <summary>
    /// Sends the same request as the continue button but skips its level, item and god-pet checks.
    /// </summary>
    void PetSophisticationSureCallBack(bool _isOK)
    {
        if (_isOK)
        {
            canDoRefresh = false;

            // 音效
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4069);

            Player.me.mPets.Sophistication(nSelectPetId);
        }
    }
}
