/*
 * Shows the selected pet's equipment screen: flag slots and a weapon slot on the right, the flag
 * skills, and a 3D model of the pet drawn into a UI texture. InitPage stores the pet id and draws
 * everything once. While the panel is enabled, it re-reads the pet's data by that id whenever an
 * item or flag event arrives. Clicks reach OnClickEvent, which reads the clicked object's name to
 * open the weapon, flag or combine sub-page, a skill tip, an effect preview or the combat-power
 * breakdown. ShowModel builds a model root and camera that stay alive until ResetModel destroys
 * them, and the skill effect is applied once the model has loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPetEquipPanel : MonoBehaviour
{
    public UITexture mModelTex;//模型
    public GameObject mEffectItem;//技能特效提示面板
    /// <summary>
    /// Indexed in step with the pet's flag skill list in ShowPreview, so entry i shows whether
    /// skill i is active.
    /// </summary>
    public UIMainGeneralItem[] mEffectItemList;//特效技能列表

    public GameObject mBattlePointTipPanel;
    public UILabel petBattlePoint;
    public UILabel petAttrTitle;
    public UILabel petAttrLab;
    public UILabel masterBattlePoint;
    public UILabel masterAttrTitle;
    public UILabel mMasterAttrLab;
    public UIPanel mContentPanel;

    /// <summary>
    /// Slot i shows the pet's flag at mFlagList[i], whose flag type is i + 1.
    /// </summary>
    public UIPropItem[] mRightItemList;//右边旗子装备物品
    public UIPropItem mRightCenterItem;//右边武器旗子装备物品
    public UIPropItem[] mSkillItemList;//技能列表
    public UISkillInfo mSkillTip;//技能信息提示

    public UIPetWeaponPage mWeaponPage;//武器
    public UIPetFlagPage mFlagPage;//旗子
    public UIPetFlagCombibePage mFlagCombinePage;//旗子合成

    public UIMainGeneralItem mCombineBtn;//旗子合成按钮

    private Camera mModelCamera;
    private GameObject mRoot;
    private AvatarMesh mPetBodyMesh;
    /// <summary>
    /// Stays -1 until InitPage runs; every callback looks the pet up again by this id rather than
    /// keeping a PetItem.
    /// </summary>
    private int selectPetId = -1;

    /// <summary>
    /// Must run before any event or click handler, since they all depend on selectPetId. The model
    /// load finishes later in a coroutine.
    /// </summary>
    public void InitPage(int nSelectId)
    {
        selectPetId = nSelectId;
        PetItem mPetItem = Player.me.mPets.GetPetItemData(selectPetId);
        ShowRightItems(mPetItem);
        ShowRightSkill(mPetItem);
        ShowModel(mPetItem.petData);//显示宠物模型
    }

    /// <summary>
    /// Listeners are added here and removed in OnDisable with the same delegates, so a hidden panel
    /// is not refreshed.
    /// </summary>
    void OnEnable()
    {
        Messenger.AddListener("Key_PetFlagActive", ActiveFlagCallBack);
        Messenger.AddListener("Key_PetFlagUnActive", ActiveFlagCallBack);
        Messenger.AddListener("Key_PetFlagUpGrade", ActiveFlagCallBack);
        Messenger<int>.AddListener("Key_PetFlagWeaponUpgrade", UpgradeCallBack);
        Messenger<uint, byte>.AddListener("AddItem", AddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
        Messenger<uint>.AddListener("RemoveItem", RemoveItem);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("Key_PetFlagActive", ActiveFlagCallBack);
        Messenger.RemoveListener("Key_PetFlagUnActive", ActiveFlagCallBack);
        Messenger.RemoveListener("Key_PetFlagUpGrade", ActiveFlagCallBack);
        Messenger<int>.RemoveListener("Key_PetFlagWeaponUpgrade", UpgradeCallBack);
        Messenger<uint, byte>.RemoveListener("AddItem", AddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
        Messenger<uint>.RemoveListener("RemoveItem", RemoveItem);
    }

    /// <summary>
    /// A bag change can alter the item counts behind the flag and weapon upgrade arrows, so only
    /// the right-hand slots are redrawn.
    /// </summary>
    private void AddItem(uint id, byte way)
    {
        PetItem mPetItem = Player.me.mPets.GetPetItemData(selectPetId);
        ShowRightItems(mPetItem);
    }

    private void ItemCount(uint id, ushort count)
    {
        PetItem mPetItem = Player.me.mPets.GetPetItemData(selectPetId);
        ShowRightItems(mPetItem);
    }

    private void RemoveItem(uint id)
    {
        PetItem mPetItem = Player.me.mPets.GetPetItemData(selectPetId);
        ShowRightItems(mPetItem);
    }

    /// <summary>
    /// The pet id passed with the event is not used; the panel redraws for its own selected pet.
    /// </summary>
    private void UpgradeCallBack(int petId)
    {
        ActiveFlagCallBack();
    }

    /// <summary>
    /// A flag change can lock or unlock skills, so the slots, the skill list and the model effect
    /// are all redrawn.
    /// </summary>
    private void ActiveFlagCallBack()
    {
        PetItem mPetItem = Player.me.mPets.GetPetItemData(selectPetId);
        ShowRightItems(mPetItem);
        ShowRightSkill(mPetItem);
        ShowCurEffect();
    }

    /// <summary>
    /// Object names have the form key or key_argument, split on '_'. The keys Preview, SkillItem
    /// and FlagItem need an integer after the underscore, or int.Parse throws.
    /// </summary>
    public void OnClickEvent(GameObject obj)
    {
        string[] keys = obj.name.Split('_');
        switch (keys[0])
        {
            case "effectPreviewBtn":
                {
                    ShowPreview(true);
                    break;
                }
            case "bpAddTipBtn":
                {
                    ShowAttrTip(true);
                    break;
                }
            case "Preview"://宠物战斗力提升预览
                {
                    // Preview indexes are 1-based: "Preview_2" plays the effect of skillList[1].
                    int index = int.Parse(keys[1]);
                    PetItem mPetItem = Player.me.mPets.GetPetItemData(selectPetId);
                    List<PetsSetting.PetFlagSkill> skillList = PetsSetting.GetFlagSkillList(mPetItem.petData.nNameGroup);
                    UpdatePetEffect(skillList[index - 1].nEffectSkillID);
                    break;
                }
            case "closePreview":
                {
                    ShowPreview(false);
                    break;
                }
            case "closeAttrTip":
                {
                    ShowAttrTip(false);
                    break;
                }
            case "SkillItem":
                {
                    int skillId = int.Parse(keys[1]);
                    ShowSkillTip(skillId);
                    break;
                }
            case "FlagItem":
                {
                    // FlagItem names are 0-based but the flag page takes a 1-based index, so
                    // "FlagItem_0" opens flag 1.
                    int index = int.Parse(keys[1]);
                    ShowFlagPage(index+1);
                    break;
                }
            case "CenterItem":
                {
                    ShowWeaponPage();
                    break;
                }
            case "DoCombine":
                {
                    ShowCombinePage();
                    break;
                }
        }
    }

    /// <summary>
    /// 显示武器面板
    /// </summary>
    private void ShowWeaponPage()
    {
        mWeaponPage.gameObject.SetActive(true);
        mWeaponPage.Init();
    }

    /// <summary>
    /// 显示旗子
    /// </summary>
    private void ShowFlagPage(int index)
    {
        mFlagPage.gameObject.SetActive(true);
        mFlagPage.InitPage(index);
    }

    private void ShowCombinePage()
    {
        mFlagCombinePage.gameObject.SetActive(true);
        mFlagCombinePage.Init();
    }

    //显示对应技能的信息
    private void ShowSkillTip(int skillId)
    {
        // The tip always describes skill level 1.
        FightSkill mSkill = FightSkillManager.instance.GetSkill(skillId, 1, null);
        mSkillTip.SkillNameLabel.text = mSkill.GetFightSkillName();
        mSkillTip.SkillDesLabel.text = mSkill.GetStaticDes();
        string sklCurDesc = UIHelper.GetSklDescWithChild(skillId, 1, null).TrimStart('\n');
        

        PetItem mPetItem = Player.me.mPets.GetPetItemData(selectPetId);
        List<PetsSetting.PetFlagSkill> skillList = PetsSetting.GetFlagSkillList(mPetItem.petData.nNameGroup);
        PetsSetting.PetFlagSkill infoItem = null;
        // The loop does not stop at a match, so if two entries share the skill id, the last one is
        // used.
        for (int i = 0; i < skillList.Count; i++)
        {
            if (skillId == skillList[i].nSkillID)
            {
                infoItem = skillList[i];
            }
        }

        // A locked skill has its required flag level prepended in red NGUI colour markup.
        if (!SkillIsActive(mPetItem, infoItem))
        {
            mSkillTip.CurSkillMagicLabel.text = string.Format("[ff0000]{0}級解鎖[-]\n{1}",infoItem.nFlagLevelNeed, sklCurDesc);
        }
        else
        {
            mSkillTip.CurSkillMagicLabel.text = sklCurDesc;
        }
        
        mSkillTip.gameObject.SetActive(true);
    }

    /// <summary>
    /// 更新宠物特效
    /// </summary>
    /// <param name="skillId"></param>
    public void UpdatePetEffect(int skillId)
    {
        // Does nothing until ShowModel has created the mesh. The effect component is added the
        // first time it is needed and reused after that.
        if (mPetBodyMesh)
        {
            UIModelAddSpecialEffect modelEffect = mPetBodyMesh.GetComponent<UIModelAddSpecialEffect>();
            if (!modelEffect)
            {
                modelEffect = mPetBodyMesh.gameObject.AddComponent<UIModelAddSpecialEffect>();
            }
            // A skill id of zero or less clears the effect; ShowCurEffect passes 0 when no skill
            // is active.
            if (skillId > 0)
            {
                modelEffect.PlaySpecialEffectBySkillId(skillId);
            }
            else
            {
                modelEffect.ClearSpecialEffect();
            }
        }
    }

    private void ShowAttrTip(bool show)
    {
        PetItem mPetItem = Player.me.mPets.GetPetItemData(selectPetId);
        mBattlePointTipPanel.SetActive(show);
        if (show)
        {
            // Each line sums the flag and weapon contributions, e.g. flag 120 plus weapon 80 shows
            // 200.
            petBattlePoint.text = "上陣戰力：" + (mPetItem.GetFlagFightPower() + mPetItem.GetWeaponFightPower());
            masterBattlePoint.text = "護主戰力：" + (mPetItem.GetFlagMasterFightPower() + mPetItem.GetWeaponMasterFightPower());
            string tempStr = "";
            //陣上属性
            List<MagicAttrib> tempList1 = mPetItem.GetFlagMagicAttribs();//旗子
            List<MagicAttrib> tempList2 = mPetItem.GetWeaponMagicAttribs();//武器
            // Merges flag and weapon attributes by type. Values of the same type are added per
            // component: flag attack {10,0,0} plus weapon attack {5,0,0} gives {15,0,0}.
            Dictionary<MAGIC_ATTRIB, MagicAttrib> tempDic = new Dictionary<MAGIC_ATTRIB, MagicAttrib>();
            for (int i = 0; i < tempList1.Count; i++)
            {
                // New MagicAttrib objects are built so that the += below changes only these copies
                // and not the lists taken from the pet.
                MagicAttrib tempObj = new MagicAttrib(tempList1[i].attribType, tempList1[i].value[0], tempList1[i].value[1], tempList1[i].value[2]);
                // Dictionary.Add throws on a duplicate key, so the flag list must not repeat an
                // attribute type.
                tempDic.Add(tempObj.attribType, tempObj);
            }
            for (int i = 0; i < tempList2.Count; i++)
            {
                if (tempDic.ContainsKey(tempList2[i].attribType))
                {
                    MagicAttrib tempObj = tempDic[tempList2[i].attribType];
                    tempObj.value[0] += tempList2[i].value[0];
                    tempObj.value[1] += tempList2[i].value[1];
                    tempObj.value[2] += tempList2[i].value[2];
                }
                else
                {
                    MagicAttrib tempObj = new MagicAttrib(tempList2[i].attribType, tempList2[i].value[0], tempList2[i].value[1], tempList2[i].value[2]);
                    tempDic.Add(tempObj.attribType, tempObj);
                }
            }
            // The merged entries come back as a list, in whatever order AsList returns them.
            tempList1 = CollectionsExtension.AsList(tempDic);
            for (int i = 0; i < tempList1.Count; i++)
            {
                string attrDesc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(tempList1[i]));
                // The stripped description must contain a space, because IndexOf returns -1
                // otherwise and Substring throws. "Attack +15" becomes "Attack\t +15", with the
                // space kept after the tab.
                int index = attrDesc.IndexOf(' ');
                attrDesc = string.Format("{0}\t{1}", attrDesc.Substring(0, index), attrDesc.Substring(index));
                if (tempStr == "")
                {
                    tempStr = attrDesc;
                }
                else
                {
                    tempStr = string.Format("{0}\n{1}", tempStr, attrDesc);
                }
            }
            petAttrLab.text = tempStr;


            //护主属性
            tempStr = "";
            // The guard-master attributes are merged and formatted the same way, reusing the
            // cleared dictionary.
            tempList1 = mPetItem.GetFlagMasterMagicAttribs();//旗子
            tempList2 = mPetItem.GetWeaponMasterMagicAttribs();//武器
            tempDic.Clear();
            for (int i = 0; i < tempList1.Count; i++)
            {
                MagicAttrib tempObj = new MagicAttrib(tempList1[i].attribType, tempList1[i].value[0], tempList1[i].value[1], tempList1[i].value[2]);
                tempDic.Add(tempObj.attribType, tempObj);
            }
            for (int i = 0; i < tempList2.Count; i++)
            {
                if (tempDic.ContainsKey(tempList2[i].attribType))
                {
                    MagicAttrib tempObj = tempDic[tempList2[i].attribType];
                    tempObj.value[0] += tempList2[i].value[0];
                    tempObj.value[1] += tempList2[i].value[1];
                    tempObj.value[2] += tempList2[i].value[2];
                }
                else
                {
                    MagicAttrib tempObj = new MagicAttrib(tempList2[i].attribType, tempList2[i].value[0], tempList2[i].value[1], tempList2[i].value[2]);
                    tempDic.Add(tempObj.attribType, tempObj);
                }
            }
            tempList1 = CollectionsExtension.AsList(tempDic);
            for (int i = 0; i < tempList1.Count; i++)
            {
                string attrDesc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(tempList1[i]));
                int index = attrDesc.IndexOf(' ');
                attrDesc = string.Format("{0}\t{1}", attrDesc.Substring(0, index), attrDesc.Substring(index));
                if (tempStr == "")
                {
                    tempStr = attrDesc;
                }
                else
                {
                    tempStr = string.Format("{0}\n{1}", tempStr, attrDesc);
                }
            }
            mMasterAttrLab.text = tempStr;
            // The text is set before the layout step, because label heights depend on their
            // contents.
            AdjustContentPos();
        }
    }

    /// <summary>
    /// 调整属性面板位置
    /// </summary>
    private void AdjustContentPos()
    {
        // labelOffset is passed by ref through each label from top to bottom, so each label is
        // placed below the ones before it. Changing the order of the calls changes the layout.
        float labelOffset = 0;
        UIHelper.SetLabelOffset(petBattlePoint, ref labelOffset);

        UIHelper.SetLabelOffset(petAttrTitle, ref labelOffset);
        UIHelper.SetLabelOffset(petAttrLab, ref labelOffset, 16);

        UIHelper.SetLabelOffset(masterBattlePoint, ref labelOffset);

        UIHelper.SetLabelOffset(masterAttrTitle, ref labelOffset);
        UIHelper.SetLabelOffset(mMasterAttrLab, ref labelOffset);

        UIScrollView scroll = mContentPanel.GetComponent<UIScrollView>();
        // Scrolls back to the start once the content size has changed.
        scroll.ResetPosition();
     }

    private void ShowPreview(bool show)
    {
        mEffectItem.SetActive(show);
        if (show)
        {
            PetItem mPetItem = Player.me.mPets.GetPetItemData(selectPetId);
            List<PetsSetting.PetFlagSkill> skillList = PetsSetting.GetFlagSkillList(mPetItem.petData.nNameGroup);
            // Runs over every effect slot, so the skill list needs at least mEffectItemList.Length
            // entries.
            for (int i = 0; i < mEffectItemList.Length; i++)
            {
                bool tag = SkillIsActive(mPetItem, skillList[i]);
                if (tag)
                {
                    mEffectItemList[i].mExtObj.SetActive(true);
                }
                else
                {
                    mEffectItemList[i].mExtObj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 显示右边栏物品
    /// </summary>
    private void ShowRightItems(PetItem petData)
    {
        // Only the first min(flag count, slot count) slots are filled. A flag id with no config
        // resets its slot to empty.
        List<int> flags = petData.mFlagList;
        for (int i = 0; i < flags.Count && i < mRightItemList.Length; i++)
        {
            PetsSetting.PetFlag data = PetsSetting.GetPetFlagById(flags[i]);
            if (data != null)
            {
                mRightItemList[i].Init(data.mCostItem);
            }
            else
            {
                mRightItemList[i].ResetUI();
            }
            mRightItemList[i].CanClick = true;
            // The upgrade arrow takes the 1-based flag type, i + 1.
            mRightItemList[i].mUpArrow.gameObject.SetActive(showPetFlagTip(selectPetId,i+1));
        }

        // The weapon shown is looked up by the pet's group and current weapon level; without a
        // match, the centre slot is cleared.
        PetsSetting.PetWeapon weapon = PetsSetting.GetPetWeaponByGroupAndLv(petData.petData.nNameGroup, petData.PetWeaponLv);
        if (weapon != null)
        {
            mRightCenterItem.Init(weapon.mLevelUpCost, 0u, 0, true);
        }
        else
        {
            mRightCenterItem.ResetUI();
        }

        mRightCenterItem.CanClick = true;
        if (mRightCenterItem.mUpArrow != null)
        {
            mRightCenterItem.mUpArrow.gameObject.SetActive(UIPets.canShowSelectPetWeaponTip(petData.nId));
        }

        // The combine button's marker follows whether any flag can be combined for this pet.
        mCombineBtn.mExtSpr.gameObject.SetActive(UIPets.canShowPetFlagCombineTip(selectPetId));
    }

    /// <summary>
    /// 显示右边技能
    /// </summary>
    /// <param name="mPetItem"></param>
    private void ShowRightSkill(PetItem mPetItem)
    {
        // Fills one icon per flag skill; locked skills show their required flag level.
        List<PetsSetting.PetFlagSkill> skillList = PetsSetting.GetFlagSkillList(mPetItem.petData.nNameGroup);

        for (int i = 0; i < skillList.Count && i < mSkillItemList.Length; i++)
        {
            string skillIcon = FightSkillManager.instance.GetSkillIcon(skillList[i].nSkillID, 1);
            DynamicAtlasMgr.Instance.SetUISprite(mSkillItemList[i].mIcon, skillIcon);
            mSkillItemList[i].mCDSpr.spriteName = string.Format("duanwei_{0}", i + 1);
            bool tag = SkillIsActive(mPetItem, skillList[i]);
            if (tag)
            {
                mSkillItemList[i].mPropName.gameObject.SetActive(false);
            }
            else
            {
                mSkillItemList[i].mPropName.gameObject.SetActive(true);
                mSkillItemList[i].mPropName.text = skillList[i].nFlagLevelNeed + "級解鎖";
            }
            // Renaming the slot to "SkillItem_<id>" is what lets OnClickEvent find out which
            // skill's tip to open.
            mSkillItemList[i].gameObject.name = "SkillItem_" + skillList[i].nSkillID;
            mSkillItemList[i].gameObject.SetActive(true);
        }
        //隐藏其余的技能格子
        for (int i = skillList.Count; i < mSkillItemList.Length; i++)
        {
            // Slots beyond the skill count are hidden so that stale skills from another pet are
            // not shown.
            mSkillItemList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 技能是否激活
    /// </summary>
    /// <param name="mPetItem"></param>
    /// <param name="skillInfo"></param>
    private bool SkillIsActive(PetItem mPetItem, PetsSetting.PetFlagSkill skillInfo)
    {
        // A skill is active only if the pet has at least one flag and every flag has config at or
        // above the required level. An empty list, or any unknown flag id, returns false.
        List<int> flags = mPetItem.mFlagList;
        if (flags.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < flags.Count; i++)
        {
            PetsSetting.PetFlag data = PetsSetting.GetPetFlagById(flags[i]);
            if (data != null)
            {
                // Flags at levels 3 and 5 with a requirement of 4 give false, because the level-3
                // flag is below it.
                if (data.nFlagLevel < skillInfo.nFlagLevelNeed)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 显示模型界面
    /// </summary>
    private void ShowModel(PetsSetting.PetsData petSetting)
    {
        // Any earlier root, mesh and camera are destroyed first, so only one pet model exists at a
        // time.
        ResetModel();
        if (mRoot == null)
        {
            mRoot = new GameObject("PetMeshRoot");
        }

        // The root is placed far from the scene origin, where the model is rendered only by its
        // own camera.
        mRoot.transform.localPosition = Vector3.one * 5000;
        // The root survives scene loads, so ResetModel is the only thing here that frees it.
        Object.DontDestroyOnLoad(mRoot);

        Transform player = new GameObject("splayer").transform;
        player.parent = mRoot.transform;
        player.localPosition = Vector3.zero;
        mPetBodyMesh = player.gameObject.AddComponent<AvatarMesh>();
        mPetBodyMesh.SetQuality(SkinQuality.Bone4);

        // A camera destroyed in ResetModel compares equal to null under Unity's overloaded ==, so
        // a new one is created here.
        if (mModelCamera == null)
        {
            mModelCamera = new GameObject("PetCamera").AddComponent<Camera>();
        }


        mModelCamera.transform.parent = mRoot.transform;
        mModelCamera.fieldOfView = 20;
        // The camera renders only the UIMesh and Vfx layers, so it shows just the pet model and
        // its effects.
        mModelCamera.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;
        // Clears to a transparent colour each frame, so the UI behind the texture shows through
        // instead of a solid colour.
        mModelCamera.clearFlags = CameraClearFlags.SolidColor;
        mModelCamera.backgroundColor = Color.clear;

        // Sends the camera's output into mModelTex, so the model appears inside the UI.
        UIHelper.RenderToTexture(mModelCamera, mModelTex);
        
        NpcTemplate mNpcData = NpcSetting.LoadNpcTemplateData(petSetting.npcID);
        string npcRes = mNpcData.res;
        // The skeleton and mesh paths both come from the NPC template's res, e.g. res "wolf" gives
        // "actorskeleton/wolf" and "wolf_Mesh".
        string skeletonPath = string.Format("actorskeleton/{0}", npcRes);
        string avatarMeshPath = string.Format("{0}_Mesh", mNpcData.res);

        mPetBodyMesh.SetSkeletonPath(skeletonPath, avatarMeshPath);
        mPetBodyMesh.SetLayer(Layers.UIMesh);
        StartCoroutine(loadModel(mPetBodyMesh));
    }

    /// <summary>
    /// 加载模型动作
    /// </summary>
    /// <param name="role"></param>
    private IEnumerator loadModel(AvatarMesh role)
    {
        // Checks once per frame until the avatar reports it is ready, then sets up the camera.
        while (!role.IsReady())
        {
            yield return null;
        }

        GameObject skeleton = role.GetSkeleton();

        if (skeleton != null)
        {
            // The model's "focus" child sets the camera's local position and rotation; without it,
            // an error is logged and the camera is left as it was.
            Transform focus = skeleton.transform.Find("focus");
            Vector3 focusPos = Vector3.zero;
            Vector3 rot = Vector3.zero;
            if (focus != null)
            {
                focusPos = focus.localPosition;
                rot = focus.localEulerAngles;
            }
            else
            {
                Debug.LogError("Pls check your pet model,it must have a child named <focus>!!");
            }

            Camera cam = mModelCamera;
            if (cam)
            {
                // Zero vectors, whether from a missing focus or a focus at the origin, leave that
                // part of the camera transform unchanged.
                if (focusPos != Vector3.zero)
                {
                    cam.transform.localPosition = focusPos;
                }

                if (rot != Vector3.zero)
                    cam.transform.localEulerAngles = rot;
            }

        }

        if (role.GetAnimator() != null)
        {
            role.GetAnimator().SetTrigger("UIShow");
        }
        // The skill effect is applied after loading, so it attaches to a finished model.
        ShowCurEffect();
    } 


    /// <summary>
    /// 显示当前特效
    /// </summary>
    private void ShowCurEffect()
    {
        // Calls UpdatePetEffect for every active skill, from the last entry to the first, so the
        // last call made is for the lowest-index active skill. If none is active, the effect is
        // cleared.
        PetItem mPetItem = Player.me.mPets.GetPetItemData(selectPetId);
        List<PetsSetting.PetFlagSkill> skillList = PetsSetting.GetFlagSkillList(mPetItem.petData.nNameGroup);
        bool tag = true;
        for (int i = skillList.Count -1; i >=0 ; --i)
        {
            bool isActive = SkillIsActive(mPetItem, skillList[i]);
            if (isActive)
            {
                tag = false;
                UpdatePetEffect(skillList[i].nEffectSkillID);
            }
        }
        if (tag)
        {
            UpdatePetEffect(0);
        }
    }

    /// <summary>
    /// 重置模型
    /// </summary>
    public void ResetModel()
    {
        // Frees the mesh's resources, then destroys the root along with its child camera. The
        // camera is also destroyed separately, in case it was never parented.
        if (mRoot != null)
        {
            if (mPetBodyMesh != null)
            {
                mPetBodyMesh.ReleaseAll();
            }
            DestroyImmediate(mPetBodyMesh);
            DestroyImmediate(mRoot.gameObject);
        }
        if (mModelCamera != null)
        {
            DestroyImmediate(mModelCamera.gameObject);
        }

        // Only the root and mesh are nulled; the destroyed camera reads as null through Unity's ==
        // check.
        mRoot = null;
        mPetBodyMesh = null;
    }

    /// <summary>
    /// 是否显示宠物旗子提示
    /// </summary>
    /// <param name="petId">宠物id</param>
    /// <param name="flagType">旗子类型</param>
    /// <returns></returns>
    public static bool showPetFlagTip(int petId, int flagType)
    {
        // flagType is 1-based and also indexes mFlagList, so the list needs at least flagType
        // entries. If the slot has a known flag, the arrow shows when the bag holds at least
        // nNeedValue - 1 of its cost item. If not, it shows when any flag of that type is in the
        // bag.
        PetItem mPetItem = Player.me.mPets.GetPetItemData(petId);
        if (mPetItem != null)
        {
            int index = flagType - 1;
            PetsSetting.PetFlag mData = PetsSetting.GetPetFlagById(mPetItem.mFlagList[index]);
            if (mData != null)
            {
                int count = ItemManager.instance.GetItemNumInBag(mData.mCostItem.itemIndex);
                // With nNeedValue 5, a count of 4 gives true. An nNeedValue of 0 always gives
                // false.
                if (count >= mData.nNeedValue - 1 && mData.nNeedValue != 0)
                {
                    return true;
                }
            }
            else
            {
                List<PetsSetting.PetFlag> tempList = PetsSetting.GetFlagListInBag(flagType);
                if (tempList.Count > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 是否显示旗子合成提示
    /// </summary>
    /// <param name="petId"></param>
    /// <param name="flagType"></param>
    /// <returns></returns>
    public static bool canShowFlagCombineTip(int petId, int flagType)
    {
        // True as soon as any flag of this type in the bag has a cost-item count of at least
        // nNeedValue, with nNeedValue non-zero.
        List<PetsSetting.PetFlag> tempList = PetsSetting.GetFlagListInBag(flagType);
        for (int i = 0; i < tempList.Count; i++)
        {
            int count = ItemManager.instance.GetItemNumInBag(tempList[i].mCostItem.itemIndex);
            if (count >= tempList[i].nNeedValue && tempList[i].nNeedValue != 0)
            {
                return true;
            }
        }
        return false;
    }
}
