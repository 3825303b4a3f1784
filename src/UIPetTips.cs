/*
 * Shows a tooltip window for one pet. OpenWindow takes the PetItem from the UIPetTipsData in the
 * UIInfo, fills the header (name, race, element, title, level, potencies) and builds a 3D preview,
 * then shows either the overview page (growth, aptitude bars, skill slots) or the detail page
 * (attribute totals with the part above base), depending on the second toggle. Clicks are routed
 * by the part of the clicked object's name before '_', so items such as skill slots carry an id in
 * their name. The preview's root object, camera and mesh are created at runtime and held in
 * fields, and ResetModle tears them all down when the window closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries the pet to display, which OpenWindow reads back from UIInfo.mUIData.
/// </summary>
public class UIPetTipsData : UIData
{
    public PetItem mPetItem;
    public UIPetTipsData(PetItem mItem)
    {
        mPetItem = mItem;
    }
}

public class UIPetTips : UIBase
{

    public UISprite mRaceIcon;
    public UISprite mFiveIcon;
    public UILabel mPetName;
    public UILabel goldPetLab;
    public UILabel labLevel;
    public RotateObj mRotateObj;
    public UILabel xiuweiLab;
    public UIMainGeneralItem[] mProtencyList;
    public GameObject mDetailPanel;
    public GameObject mOverViewPanel;

    /// <summary>
    /// Passed to ShowPetModel as the prefix of the model object's name; nothing in this class
    /// assigns it after its initial -1.
    /// </summary>
    int selectPetId = -1;
    int mSelectPetId = 0;
    public UIToggle[] mBtnToggls;
    public PetAttrItem[] AttrLabList;
    public UITable attrLabGrid;

    public UILabel labGrowRate;
    public UILabel labBattlePoint;
    public PetAttrItem[] listPetAttrItems;
    public UIPropItem temSkillItem;
    public UIGrid skillGrid;
    private UIPropItem selectItem;

    /// <summary>
    /// The pet that every page reads its stats from; it is set in OpenWindow.
    /// </summary>
    PetItem petItem = null;
    /// <summary>
    /// Preview objects created by ShowPetModel and owned by this window; ResetModle destroys them
    /// and sets all three back to null.
    /// </summary>
    Camera mModelCam;
    Transform PetRoot;
    GameObject mPetMesh;
    #region override methods
    /// <summary>
    /// petItem is replaced only when info carries data; otherwise ShowPage works with whatever pet
    /// the field already holds.
    /// </summary>
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        SetName(name);
        base.OpenWindow(font, info);
        if(info != null && info.mUIData != null)
        {
            UIPetTipsData mData = info.mUIData as UIPetTipsData;
            petItem = mData.mPetItem;
        }
        ShowPage(petItem);
    }

    /// <summary>
    /// Buttons are identified by the name segment before the first '_' and by any id after it, e.g.
    /// "skillItem_1203" selects the skillItem case with skill id 1203.
    /// </summary>
    public override void OnClickEvent(GameObject obj)
    {
        string[] objName = obj.name.Split('_');
        switch(objName[0])
        {
            case "closeBtn":
                Close();
                break;
            case "detailBtn":
                // Each tab button acts only while its own toggle is on, so detailBtn shows the
                // detail panel and descBtn shows the overview; a click that leaves its toggle off
                // does nothing here.
                if (mBtnToggls[1].value)
                {
                    ShowDetail(mBtnToggls[1].value);
                }
                break;
            case "descBtn":
                if (mBtnToggls[0].value)
                {
                    ShowDetail(!mBtnToggls[0].value);
                }
                break;
            case "skillItem":
                UIManager.Instance.ShowSkillTips(int.Parse(objName[1]));
                break;
        }
    }

    #endregion

    #region IUIBase

    /// <summary>
    /// Destroys the preview root, camera and mesh after the base close, so the next opening builds
    /// a fresh model.
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();

        ResetModle();
    }

    #endregion

    #region private methods
    // 点击了某个petId的宠物
    void ShowPage(PetItem item)
    {
        // Header first, then whichever page the second toggle currently selects.
        RefreshMiddleByPet(item.nId);
        ShowDetail(mBtnToggls[1].value);
    }

    /// <summary>
    /// Fills one prop slot with a pet's quality frame, icon and level and renames it
    /// "petItem_&lt;id&gt;"; a null setting entry resets the slot instead.
    /// </summary>
    void ShowPetItem(UIPropItem item, PetsSetting.PetsData mData, PetItem petItem)
    {
        if (mData == null)
        {
            item.ResetUI();
            return;
        }
        // 背景框
        UIPropItem.setIconBg((item).mQltBg, mData.qlt);
        // 图标
        DynamicAtlasMgr.Instance.SetUISprite((item).mIcon, mData.iconName);
        item.name = "petItem_" + petItem.nId;

        item.mNumLabel.text = petItem.level.ToString() + StringsMgr.GetString("G_STR_LEVEL");

        item.showCountBg(true);
        item.mPropName.gameObject.SetActive(false);
    }


    // 刷新中部信息
    void RefreshMiddleByPet(int petId = 1)
    {
        // Live stats come from the petItem field, while mData is the static setting for its pet
        // type (quality, race, limits).
        PetsSetting.PetsData mData = PetsSetting.GetDicPetBaseDataById(petItem.petID);

        // 名字
        mPetName.text = ItemManager.GetColorStr(petItem.petName, mData.qlt);
        // 修为
        xiuweiLab.text = Global.BattlePointChange(petItem.fightPower, 2);

        // 获取阵营数据 设置 阵营图标,种族加成技能名称
        PetsSetting.PetRace petRaceData = PetsSetting.GetRaceDataById(mData.raceId);
        mRaceIcon.GetComponent<UIButton>().normalSprite = petRaceData.iconName;
        // Puts the race skill id in the object name, following the prefix_id naming used for click
        // routing.
        mRaceIcon.gameObject.name = "raceBtn_" + mData.nRaceSkillID;
        mRaceIcon.MakePixelPerfect();

        // 五行
        DynamicAtlasMgr.Instance.SetUISprite(mFiveIcon, UIHelper.GetFiveAttrSprName((SERIES_TYPE)petItem.fiveAttr), UIManager.ms_uicommon_atlas);

        // 神兽，神木，神土，神灵，神相
        UIHelper.SetPetTitleInfo(goldPetLab, mData.nDevelopLevel);

        labLevel.text = string.Format(StringsMgr.GetString("UIPets_PetLevel"), petItem.level);

        // 四个潜能
        int index = 0;
        // Fills slots while both the slot array and the potency list have entries; the next loop
        // hides slots the pet has no value for. E.g. 4 slots and 3 potencies show slots 0–2 and
        // hide slot 3, while 5 potencies show all 4 slots and leave the fifth value out.
        for (; index < mProtencyList.Length && index < petItem.finalPotencyList.Count; ++index)
        {
            mProtencyList[index].mDes.text = petItem.finalPotencyList[index].ToString();
            mProtencyList[index].mExtLabel.text = PetsSetting.mFightPetDefineData.PotencyName[index];
            mProtencyList[index].gameObject.SetActive(true);
        }
        for (int i = petItem.finalPotencyList.Count; i < mProtencyList.Length; ++i)
        {
            mProtencyList[i].gameObject.SetActive(false);
        }

        // Also builds or keeps the 3D preview for the current pet.
        ShowPetModel(selectPetId);
    }
    // 显示详情
    public void ShowDetail(bool show)
    {
        // The two panels are mutually exclusive, and the visible one is rebuilt from petItem on
        // every switch.
        mDetailPanel.SetActive(show);
        mOverViewPanel.SetActive(!show);
        if (show)
        {
            InitDetailPage();
        }
        else
        {
            InitOverViewPage();
        }
    }
    public void InitOverViewPage()
    {
        if (petItem == null)
            return;
        // 设置宠物成长率,超出成长上限显示红色
        PetsSetting.PetsData mShowData = PetsSetting.GetDicPetBaseDataById(petItem.petID);
        PetsSetting.FightPetDefine mFightPetDefine = PetsSetting.mFightPetDefineData;
        // The float cast keeps the ratio fractional: a growLimit of 1200 over a maxLimit of 1500
        // gives 0.8, where integer division would give 0. Only the first growUpperLimit entry is
        // used.
        float rateVal = petItem.growLimit / (float)mShowData.growUpperLimit[0].maxLimit;
        labGrowRate.text = UIHelper.ShowLabColor(petItem.growLimit.ToString(), rateVal);
        labBattlePoint.text = petItem.fightPower.ToString();

        // 设置属性项
        if (mFightPetDefine != null)
        {
            // Rows are filled up to the shortest of the name list, the row widgets, the per-type
            // limits and the pet's aptitude list.
            for (int i = 0; i < mFightPetDefine.listAptitudeName.Length &&
                i < listPetAttrItems.Length && i < mShowData.aptitudeLimit.Length && i < petItem.aptitudesList.Count; i++)
            {
                int value = petItem.aptitudesList[i];
                listPetAttrItems[i].labLeftTitle.text = mFightPetDefine.listAptitudeName[i];
                listPetAttrItems[i].labMiddleValue.text = value.ToString() + "/" + petItem.aptitudesULList[i].ToString();


                // rate compares the pet's cap to the type maximum (1000 / 1250 = 0.8) and picks
                // the row's background colour; fillRate compares the current value to the cap (800
                // / 1000 fills 80% of the bar).
                var rate = petItem.aptitudesULList[i] / (float)mShowData.aptitudeLimit[i].maxLimit;
                listPetAttrItems[i].labRightValue.text = "";

                var fillRate = value / (float)petItem.aptitudesULList[i];
                listPetAttrItems[i].mProgress.value = fillRate;

                if (listPetAttrItems[i].mBg)
                {
                    var sprite = listPetAttrItems[i].mBg.GetComponent<UISprite>();
                    if (sprite)
                    {
                        UIHelper.SetBgColor(sprite, rate);
                    }
                }

            }
        }

        // 设置技能项显示
        NGUITools.DestroyChildren(skillGrid.transform);
        // Skill slots are rebuilt from scratch on each call: old children are destroyed, then
        // skillGridOpenCount copies of the template are added. hideInactive false lets Reposition
        // lay out children whether or not they are active.
        skillGrid.hideInactive = false;
        for (int i = 0; i < mShowData.skillGridOpenCount; i++)
        {
            GameObject skillObj = skillGrid.AddChildFromTemplate(temSkillItem.gameObject, "skill_" + i);
            var skillItem = skillObj.GetComponent<UIPropItem>();
            SetSkillIcon(skillItem, i);
            skillObj.SetActive(true);
        }
        skillGrid.Reposition();
    }

    // 已经在页签中隐藏的东西需要显示出来，耀眼！
    private void SetSkillIcon(UIPropItem skillItem, int nIndex)
    {
        // A slot past the end of the skill list, or with an id of zero or less, keeps the plain
        // template look and is not renamed to the skillItem_ pattern, so clicks on it never open
        // skill tips.
        if (petItem.extraSkillsList.Count <= nIndex || petItem.extraSkillsList[nIndex] <= 0)
        {
            return;
        }

		
		
        string iconPath = FightSkillManager.instance.GetSkillIcon(petItem.extraSkillsList[nIndex], 1);
        DynamicAtlasMgr.Instance.SetUISprite(skillItem.mIcon, iconPath);
		
        PetsSetting.PetSkillSet petSkill = PetsSetting.GetPetSkillSetData(petItem.extraSkillsList[nIndex]);
        if (petSkill != null)
        {
            // The skill type picks the corner marker (types up to 3 versus the rest), and
            // highLevel 1 picks the frame sprite.
            if (petSkill.skillType <= 3)
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mCDSpr, "xc_8", UIManager.ms_uicommon_atlas);
            }
            else
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mCDSpr, "xc_9", UIManager.ms_uicommon_atlas);
            }
            if (petSkill.highLevel == 1)
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mQltBg, "c_93", UIManager.ms_uicommon_atlas);
            }
            else
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mQltBg, "c_94", UIManager.ms_uicommon_atlas);
            }
        }

        skillItem.mCDSpr.gameObject.SetActive(true);
        // The skill id in this name is what OnClickEvent parses to open the skill tips.
        skillItem.gameObject.name = "skillItem_" + petItem.extraSkillsList[nIndex];
    }
    public void InitDetailPage()
    {
        if (petItem == null)
            return;
        if (AttrLabList != null)
        {
            string[] attStrNames = PetsSetting.attName;

            // growValues hold totals from the pet's getters, and currentValues hold the amount
            // above base, shown as "(+n)". E.g. a total damage of 500 on a base of 420 shows "500"
            // and "(+80)". Indices 0–10 are written directly, so attName needs at least 11
            // entries; any entries past index 10 show 0.
            int[] currentValues = new int[attStrNames.Length];
            int[] growValues = new int[attStrNames.Length];
            // 根据petItem来取出数据
            growValues[0] = petItem.GetDamage();
            growValues[1] = (int)petItem.GetLifeMax();
            growValues[2] = petItem.GetAttackRating();
            growValues[3] = petItem.GetDefend();
            growValues[4] = petItem.GetDeadlystrike();
            growValues[5] = petItem.GetDefendDeadlystrike();
            growValues[6] = petItem.GetGoldResist();
            growValues[7] = petItem.GetWoodResist();
            growValues[8] = petItem.GetWaterResist();
            growValues[9] = petItem.GetFireResist();
            growValues[10] = petItem.GetEarthResist();

            currentValues[0] = growValues[0] - petItem.GetBaseDamage();
            currentValues[1] = growValues[1] - (int)petItem.GetBaseLifeMax();
            currentValues[2] = growValues[2] - petItem.GetBaseAttackRating();
            currentValues[3] = growValues[3] - petItem.GetBaseDefend();
            currentValues[4] = growValues[4] - petItem.GetBaseDeadlystrike();
            currentValues[5] = growValues[5] - petItem.GetBaseDefendDeadlystrike();
            currentValues[6] = growValues[6] - petItem.GetBaseGoldResist();
            currentValues[7] = growValues[7] - petItem.GetBaseWoodResist();
            currentValues[8] = growValues[8] - petItem.GetBaseWaterResist();
            currentValues[9] = growValues[9] - petItem.GetBaseFireResist();
            currentValues[10] = growValues[10] - petItem.GetBaseEarthResist();

            int i = 0;
            for (; i < attStrNames.Length; ++i)
            {
                // 从第一个开始设置
                if (i < AttrLabList.Length)
                {
                    AttrLabList[i].labLeftTitle.text = attStrNames[i];
                    AttrLabList[i].labMiddleValue.text = growValues[i].ToString();
                    AttrLabList[i].labRightValue.text = string.Format("(+{0})", currentValues[i]);
                }
                else // 创建新的，设置
                {
                    // Extra rows are cloned from the first once and reused on later calls, and
                    // alternate rows toggle the background for striping.
                    Transform existingRow = attrLabGrid.transform.Find(i.ToString());
                    GameObject petAttrItem = existingRow != null ? existingRow.gameObject : Instantiate(AttrLabList[0].gameObject, attrLabGrid.transform, i.ToString());
                    PetAttrItem attrObj = petAttrItem.GetComponent<PetAttrItem>();
                    attrObj.labLeftTitle.text = attStrNames[i];
                    attrObj.labMiddleValue.text = growValues[i].ToString();
                    attrObj.labRightValue.text = string.Format("(+{0})", currentValues[i]);

                    // Even indices hide the background and odd ones show it, e.g. row 11 shows it
                    // and row 12 hides it.
                    if (i % 2 == 0)
                        attrObj.mBg.SetActive(false);
                    else
                        attrObj.mBg.SetActive(true);
                }
            }
            // 隐藏多余的
            for (int j = i; j < AttrLabList.Length; ++j)
            {
                // Runs only when prebuilt rows outnumber attribute names, because i ends at
                // attName.Length; e.g. 13 rows and 11 names hide rows 11 and 12.
                AttrLabList[j].gameObject.SetActive(false);
            }
            attrLabGrid.Reposition();
        }
    }

    void ShowPetModel(int petId = -1)
    {
        // The reuse check compares only the name part before '_' (the petId) and not the pet type
        // after it. A match keeps the current model and camera unchanged.
        if (mPetMesh != null)
        {
            string[] s = mPetMesh.name.Split('_');
            if (s[0].Equals(petId.ToString()))
            {
                return;
            }

            ResetModle();
        }

        float UIRenderWidth = ScreenInfo.Instance.GetUIFullScreenWidth();
        UIRenderWidth = (int)(UIRenderWidth / 3);
        if (PetRoot == null)
            PetRoot = new GameObject("PetRoot").transform;
        // DontDestroyOnLoad keeps the root alive across scene loads until ResetModle destroys it.
        PetRoot.localPosition = Vector3.one * 1024;
        DontDestroyOnLoad(PetRoot.gameObject);

        if (mModelCam == null)
        {
            GameObject raceObj = new GameObject("ActiveCamera");

            mModelCam = raceObj.AddComponent<Camera>();
        }
        // Default framing puts the camera 1.48 units along z, turned 180 degrees to face back
        // toward the pet at the root's origin, with a narrow 20-degree view. loadModel may replace
        // the position and rotation.
        mModelCam.transform.parent = PetRoot.transform;
        mModelCam.transform.localPosition = new Vector3(0, 0, 1.48f);
        mModelCam.transform.localEulerAngles = new Vector3(0, -180, 0);
        mModelCam.fieldOfView = 20;
        // Sees only the UIMesh and Vfx layers, and clears to a transparent colour each frame, so
        // the result can be composited into the UI texture.
        mModelCam.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;
        mModelCam.clearFlags = CameraClearFlags.SolidColor;
        mModelCam.backgroundColor = Color.clear;

        // Builds PetRoot → "<petId>_<petID>" → "anchor" holding the AvatarMesh. ResetModle expects
        // the AvatarMesh on mPetMesh's first child, and the reuse check parses this name.
        Transform meshTrans = new GameObject(petId + "_" + petItem.petID).transform;
        meshTrans.parent = PetRoot.transform;
        mPetMesh = meshTrans.gameObject;
        mPetMesh.transform.localPosition = Vector3.zero;

        meshTrans = new GameObject("anchor").transform;
        meshTrans.parent = mPetMesh.transform;
        meshTrans.transform.localPosition = Vector3.zero;

        AvatarMesh role = meshTrans.gameObject.AddComponent<AvatarMesh>();
        role.updateWhenOffscreen = true;

        int npcId = PetsSetting.GetDicPetBaseDataById(petItem.petID).npcID;
        NpcTemplate npcTemplate = NpcSetting.LoadNpcTemplateData(npcId);
        string resName = npcTemplate.res;
        // The skeleton and mesh paths are both derived from the res of the NPC template referenced
        // by the pet type's npcID. The model goes on the layer the camera renders.
        string skeletonPath = string.Format("actorskeleton/{0}", resName);
        string meshPath = string.Format("{0}_Mesh", npcTemplate.res);
        role.SetSkeletonPath(skeletonPath, meshPath, eAssetLoadQueue.Front);
        role.SetLayer(Layers.UIMesh);

        // Rotation input turns the anchor. The model loads over later frames, while the texture
        // binding below happens at once.
        mRotateObj.mTarget = meshTrans;
        StartCoroutine(loadModel(role));

        UITexture UIMeshTexture = mRotateObj.gameObject.GetComponent<UITexture>();
        if (UIMeshTexture)
        {
            UIHelper.RenderToTexture(mModelCam, UIMeshTexture);
        }
    }

    IEnumerator loadModel(AvatarMesh role)
    {
        // Polls once per frame until the avatar reports ready.
        while (!role.IsReady())
        {
            yield return null;
        }

        GameObject boneRoot = role.GetSkeleton();
        if (boneRoot != null)
        {
            Transform focus = boneRoot.transform.Find("focus");
            Vector3 focusPos = Vector3.zero;
            Vector3 focusEulerAngle = Vector3.zero;
            if (focus != null)
            {
                focusPos = focus.localPosition;
                focusEulerAngle = focus.localEulerAngles;
            }
            else
            {
                Debug.LogError("Pls check your pet model,it must have a child named <focus>!!");
            }

            // mModelCam is checked again because ResetModle can destroy and clear it while the
            // load is pending. A zero focus position or rotation counts as unset and keeps
            // ShowPetModel's defaults.
            if (mModelCam != null)
            {
                if (focusPos != Vector3.zero)
                {
                    mModelCam.transform.localPosition = focusPos;
                }
                if (focusEulerAngle != Vector3.zero)
                {
                    mModelCam.transform.localEulerAngles = focusEulerAngle;
                }
            }
        }
    }

    public void ResetModle()
    {
        if (PetRoot != null)
        {
            // Reads the AvatarMesh from mPetMesh's first child, so this relies on ShowPetModel
            // having built the mesh whenever PetRoot exists. The animator's scale is reset to one
            // before the objects are destroyed.
            AvatarMesh role = mPetMesh.transform.GetChild(0).GetComponent<AvatarMesh>();
            Animator animator = role.GetAnimator();
            role.ReleaseAll();
            if (animator)
            {
                animator.transform.localScale = Vector3.one;
            }

            if (mPetMesh != null)
            {
                Destroy(mPetMesh);
            }

            Destroy(PetRoot.gameObject);
        }

        if (mModelCam != null)
        {
            Destroy(mModelCam.gameObject);
        }

        // Fields are cleared explicitly because Destroy takes effect only at the end of the frame.
        // The next ShowPetModel then builds a new root, camera and mesh.
        mModelCam = null;

        PetRoot = null;
        mPetMesh = null;
    }


    #endregion
}
