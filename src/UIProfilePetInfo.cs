/*
 * Shows another player's pets: a column of pet slots, a middle area with name, race, five-element
 * icon, level, potencies and a rendered 3D model, and a right side that switches between an
 * attribute table and an overview of aptitudes and skills. InitUI fills the slots and opens the
 * first. ShowPage stores the chosen pet in petItem, which every later refresh reads. ClickEvent
 * routes clicks by the object name's prefix, so the names set here carry ids. The model hangs
 * under PetRoot, which borrows the shared mesh camera until ResetModle restores it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIProfilePetInfo : MonoBehaviour
{
	public UIPropItem[] leftItemList;//左侧的宠物列表
	public UISprite mRaceIcon;
	public UISprite mFiveIcon;
	public UILabel mPetName;
	public UILabel goldPetLab;
	public UILabel labLevel;
	public RotateObj mRotateObj;//模型显示的部件
	public Transform mDisplayArea;//模型显示的部件
	public UILabel xiuweiLab;
	public UIMainGeneralItem[] mProtencyList;//六艺
	//===========右侧=========

	public GameObject mDetailPanel;///详细panel
	public GameObject mOverViewPanel;///概述panel

	/// <summary>
	/// Id parsed from the selected slot's name in ShowPage, used to name and match the loaded pet
	/// model.
	/// </summary>
	int selectPetId = -1;
	private int mSelectPetId;
	public UIToggle[] mBtnToggls;

// 详细界面
	public PetAttrItem[] AttrLabList;//左侧的属性标签集合
	public UITable attrLabGrid;//左侧属性标签父控件
	/// <summary>
	/// Extra rows cloned when attribute names outnumber AttrLabList. They are kept across
	/// refreshes, so each extra row is created only once.
	/// </summary>
	private List<GameObject> mCloneAttrRows = new List<GameObject>();

// 概要界面
	public UILabel labGrowRate;//成长率的值
	public UILabel labBattlePoint;//战力值的值
	public PetAttrItem[] listPetAttrItems;//属性栏
	public UIPropItem temSkillItem;//其他技能的模板
	public UIGrid skillGrid;//存放技能的容器

	UIPropItem selectItem;
	PetItem petItem;
	/// <summary>
	/// Local position, Euler rotation and scale of the shared mesh camera, saved before it is
	/// reparented under PetRoot and restored in ResetModle.
	/// </summary>
	Vector3[] mMeshCamera = new Vector3[3];

	Rect mMeshCameraView;
    float mMeshCameraField;

    Transform PetRoot;
    /// <summary>
    /// Holder for the current model, named '&lt;selectPetId&gt;_&lt;petID&gt;'. ShowPetModel
    /// compares the first name part so it skips reloading the same pet.
    /// </summary>
    GameObject mPetMesh;

	//点击左侧宠物头像调用此方法
	public void InitUI()
	{
		Dictionary<int, PetItem> dicPets = Player.me.mPets.GetOtherPlayerPetData();

		Dictionary<int, PetItem>.Enumerator dicEnumer = dicPets.GetEnumerator();

		int i = 0;
		PetsSetting.PetsData temPetD;
		// Slots are filled in dictionary enumeration order, so leftItemList needs a slot for every
		// pet. i advances even when base data is missing, which leaves that slot untouched.
		while(dicEnumer.MoveNext())
		{
			temPetD = PetsSetting.GetDicPetBaseDataById(dicEnumer.Current.Value.petID);

			if (temPetD != null)
			{
				ShowPetItem(leftItemList[i],temPetD,dicEnumer.Current.Value);
			}
			i++;
		}

		// Slots past the last pet are cleared but kept visible with their name label shown, as
		// empty placeholders.
		for(int a = i;a<leftItemList.Length;a++)
		{
			leftItemList[a].ResetUI();
			leftItemList[a].gameObject.SetActive(true);
			leftItemList[a].mPropName.gameObject.SetActive(true);
		}

		// The first slot is opened only when there is at least one pet.
		if (i > 0)
			ShowPage(leftItemList[0]);
		xiuweiLab.bitmapFont = UIManager.Instance.mFightFont;
	}

	/// <summary>
	/// 展示页面
	/// </summary>
	/// <param name="item">Item.</param>
	private void ShowPage(UIPropItem item)
	{
		// Only one slot shows the selection marker, so the previous one is hidden before the new
		// one is marked.
		if(selectItem != null)
			selectItem.mCanCombineObj.SetActive(false);

		selectItem = item;

		string[] nameStr = selectItem.gameObject.name.Split('_');
		// ShowPetItem named the slot 'petItem_<nId>', so the second part is the dictionary key of
		// the pet.
		selectPetId = int.Parse(nameStr[1]);
        selectItem.mCanCombineObj.SetActive(true);
        // petItem must be set before the refresh below, because the middle area and both right
        // pages read this field.
        petItem = Player.me.mPets.GetOtherPlayerPetData().GetValue(selectPetId);

        RefreshMiddleByPet(selectPetId);

        //显示中间部分后，再显示右侧的内容
        ShowDetail(mBtnToggls[1].value);
	}

	/// <summary>
	/// 展示各个item
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="mData">M data.</param>
	/// <param name="petItem">宠物数据</param>
	private void ShowPetItem(UIPropItem item,PetsSetting.PetsData mData,PetItem petItem)
	{
		if(mData == null)
		{
			item.ResetUI();
			return;
		}
		UIPropItem.setIconBg(item.mQltBg,mData.qlt,true);
        DynamicAtlasMgr.Instance.SetUISprite(item.mIcon, mData.iconName);

		// ShowPage and ClickEvent split this name on '_' to recover the pet id.
		item.name = "petItem_"+petItem.nId;
		item.mNumLabel.text = (petItem.level).ToString() + StringsMgr.GetString("G_STR_LEVEL");
		item.showCountBg (true);	
		item.mPropName.gameObject.SetActive(false);
	}

	/// <summary>
	/// 刷新中部数据
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	private void RefreshMiddleByPet(int petId = 1)
	{
		// Works from the petItem field set in ShowPage and expects base data to exist for it.
		PetsSetting.PetsData temData = PetsSetting.GetDicPetBaseDataById(petItem.petID);

		mPetName.text = ItemManager.GetColorStr(petItem.petName,temData.qlt,false);
        xiuweiLab.text = Global.BattlePointChange(petItem.fightPower, 2);
		PetsSetting.PetRace raceInfo = PetsSetting.GetRaceDataById(temData.raceId);
        mRaceIcon.GetComponent<UIButton>().normalSprite = raceInfo.iconName;
        // The race button's name carries the race skill id after the underscore.
        mRaceIcon.gameObject.name = "raceBtn_" + temData.nRaceSkillID;
        mRaceIcon.MakePixelPerfect();
        DynamicAtlasMgr.Instance.SetUISprite(mFiveIcon, UIHelper.GetFiveAttrSprName((SERIES_TYPE)petItem.fiveAttr), UIManager.ms_uicommon_atlas);

		UIHelper.SetPetTitleInfo(goldPetLab,temData.nDevelopLevel);

		labLevel.text = string.Format(StringsMgr.GetString("UIPets_PetLevel"),petItem.level);

		//六艺前六个属性
		for(int i = 0;i < mProtencyList.Length && i < petItem.finalPotencyList.Count;i++)
		{
			// The loop stops at the shorter of the slot array and the pet's potency list. Each
			// name comes from the define table at the same index.
			int value = petItem.finalPotencyList[i];
			mProtencyList[i].mDes.text = value.ToString() ;
            mProtencyList[i].mExtLabel.text = PetsSetting.mFightPetDefineData.PotencyName[i];

            mProtencyList[i].gameObject.SetActive(true);
		}

        // Hides slots the pet has no potency for. For example, 4 potencies and 6 slots hide slots
        // 4 and 5.
        for (int i = petItem.finalPotencyList.Count; i < mProtencyList.Length; i++)
        {
            mProtencyList[i].gameObject.SetActive(false);
        }


        // Runs last. It returns early when the same pet's model is already shown.
        ShowPetModel(selectPetId);
	}

	/// <summary>
	/// 展示右侧部分
	/// </summary>
	private void ShowRight()
	{
	}



	public void ClickEvent(GameObject obj)
	{
		// Dispatches on the name part before the first underscore. The part after it is parsed as
		// an id where needed.
		string[] nameStr = obj.gameObject.name.Split('_');

		switch(nameStr[0])
		{
		case "detailBtn":
		{
			// Toggle 1 means the detail page and toggle 0 the overview. Each button refreshes only
			// if its own toggle ended up checked, so descBtn passes false to show the overview.
			if(mBtnToggls[1].value)
			{
				ShowDetail(mBtnToggls[1].value);
			}
		}
			break;

		case "descBtn":
		{
			if(mBtnToggls[0].value)
			{
				ShowDetail(!mBtnToggls[0].value);
			}
		}
			break;

		// The number after 'skillItem_' is the skill id that SetSkillIcon put in the name.
		case "skillItem": UIManager.Instance.ShowSkillTips(int.Parse(nameStr[1]));break;  // 详细界面

		case "petItem":
		{
			int petId = int.Parse(nameStr[1]);
			if (mSelectPetId != petId)
				ShowPage(obj.GetComponent<UIPropItem>());
		}
			break;
		}
	}

	#region 详细界面

	/// <summary>
	/// 展示界面
	/// </summary>
	public void ShowDetail(bool show)
	{
		// The two panels exclude each other, and only the page made visible is rebuilt.
		mDetailPanel.SetActive(show);
		mOverViewPanel.SetActive(!show);

		if(show)
			InitDetailPage();
		else
			InitOverViewPage();
	}

    /// <summary>
    /// 初始化详细界面
    /// </summary>
    public void InitDetailPage()
	{
		// Nothing is shown before a pet has been selected.
		if(petItem == null)
			return;

		if(AttrLabList != null)
        {          
			// Values are filled only at indices 0 to 10, so attName needs at least 11 entries. Any
			// entries past 10 stay 0.
			string[] strs = PetsSetting.attName;
			int[] addValue = new int[strs.Length];
            int[] valueList = new int[strs.Length];
            valueList[0] = petItem.GetDamage();
            valueList[1] = (int)petItem.GetLifeMax();
            valueList[2] = petItem.GetAttackRating();
            valueList[3] = petItem.GetDefend();
            valueList[4] = petItem.GetDeadlystrike();
            valueList[5] = petItem.GetDefendDeadlystrike();
            valueList[6] = petItem.GetGoldResist();
            valueList[7] = petItem.GetWoodResist();
            valueList[8] = petItem.GetWaterResist();
            valueList[9] = petItem.GetFireResist();
            valueList[10] = petItem.GetEarthResist();

            // The bracketed bonus is total minus base. For example, damage 500 with base 420 shows
            // '(+80)'.
            addValue[0] = valueList[0] - petItem.GetBaseDamage();
            addValue[1] = valueList[1] - (int)petItem.GetBaseLifeMax();
            addValue[2] = valueList[2] - petItem.GetBaseAttackRating();
            addValue[3] = valueList[3] - petItem.GetBaseDefend();
            addValue[4] = valueList[4] - petItem.GetBaseDeadlystrike();
            addValue[5] = valueList[5] - petItem.GetBaseDefendDeadlystrike();
            addValue[6] = valueList[6] - petItem.GetBaseGoldResist();
            addValue[7] = valueList[7] - petItem.GetBaseWoodResist();
            addValue[8] = valueList[8] - petItem.GetBaseWaterResist();
            addValue[9] = valueList[9] - petItem.GetBaseFireResist();
            addValue[10] = valueList[10] - petItem.GetBaseEarthResist();

            
			int i = 0;
			for(;i < strs.Length;i++)
			{        		
				// Prefab rows are used first. Indices past AttrLabList.Length reuse a stored clone
				// or create one.
				if(i < AttrLabList.Length)
				{
                    AttrLabList[i].labLeftTitle.text = strs[i];
                    AttrLabList[i].labMiddleValue.text = valueList[i].ToString();
                    AttrLabList[i].labRightValue.text = string.Format("(+{0})", addValue[i]);
				}
				else
				{
					// Rows beyond the prefab list are cloned from the first row once and reused on
					// later refreshes.
					int cloneIndex = i - AttrLabList.Length;
					GameObject obj;
					if (cloneIndex < mCloneAttrRows.Count)
						obj = mCloneAttrRows[cloneIndex];
					else
					{
						// A new clone of the first prefab row goes under the table, named by its
						// index.
						obj = UIBase.Instantiate(AttrLabList[0].gameObject, attrLabGrid.transform, i + "");
						mCloneAttrRows.Add(obj);
					}
					PetAttrItem attrItem = obj.GetComponent<PetAttrItem>();
                    attrItem.labLeftTitle.text = strs[i];
                    attrItem.labMiddleValue.text = valueList[i].ToString();
                    attrItem.labRightValue.text = string.Format("(+{0})", addValue[i]);
                    // Odd cloned rows show their background, giving alternating stripes.
                    if (i % 2 == 0)
                    {
                        attrItem.mBg.SetActive(false);
                    }
                    else
                    {
                        attrItem.mBg.SetActive(true);
                    }
				}
			}
				
			// Here i equals strs.Length, so only the prefab rows beyond the attribute count are
			// hidden.
			for(int j = i;j < AttrLabList.Length;j++)
			{
				AttrLabList[j].gameObject.SetActive(false);
			}

			attrLabGrid.Reposition();
		}
	}

	#endregion



	#region 概述界面
	/// <summary>
	/// 初始化概述界面
	/// </summary>
	public void InitOverViewPage()
	{
		if(petItem == null)
			return;

		PetsSetting.PetsData petData = PetsSetting.GetDicPetBaseDataById(petItem.petID);
		PetsSetting.FightPetDefine fightDef = PetsSetting.mFightPetDefineData;

		// The growth ratio against the first upper-limit entry picks the label colour; for
		// example, 80 of 100 gives 0.8. The float cast avoids integer division.
		float rate = (float)petItem.growLimit / petData.growUpperLimit [0].maxLimit;
		string strRateValue = UIHelper.ShowLabColor (petItem.growLimit.ToString (), rate);
		labGrowRate.text = strRateValue;
		labBattlePoint.text = petItem.fightPower.ToString();

		if(fightDef != null)
		{
			//在线属性赋值
			int i = 0;
			// Stops at the shortest of the name table, the row array, the data limits and the
			// pet's aptitude list.
			for(;i < fightDef.listAptitudeName.Length && i < listPetAttrItems.Length && i < petData.aptitudeLimit.Length && i < petItem.aptitudesList.Count; i++)
			{
				int aptitudeValue = petItem.aptitudesList [i];
				listPetAttrItems[i].labLeftTitle.text = fightDef.listAptitudeName[i];
				// A row reads 'current/upper', for example '600/1200', with a progress of 600/1200
				// = 0.5. The background colour uses the upper value over the data limit.
				listPetAttrItems[i].labMiddleValue.text = aptitudeValue.ToString () + "/" + petItem.aptitudesULList [i].ToString ();
                float limitRate = (float)petItem.aptitudesULList [i] / petData.aptitudeLimit [i].maxLimit;
                listPetAttrItems[i].labRightValue.text = "";

                rate = aptitudeValue / (float)petItem.aptitudesULList[i];
                listPetAttrItems[i].mProgress.value = rate;

                if (listPetAttrItems[i].mBg)
                {
                    UISprite mySprite = listPetAttrItems[i].mBg.GetComponent<UISprite>();
                    if (mySprite)
                    {
                        UIHelper.SetBgColor(mySprite, limitRate);
                    }
                }

            }
        }

        //技能的赋值
        NGUITools.DestroyChildren(skillGrid.transform);
        // Skill slots are rebuilt on each refresh: old children are destroyed, then
        // skillGridOpenCount template copies named 'skill_<index>' are added.
        skillGrid.hideInactive = false;
        for (int i = 0; i < petData.skillGridOpenCount; i++)
        {
            var trans = skillGrid.AddChildFromTemplate(temSkillItem.gameObject, "skill_" + i);
            UIPropItem prop = trans.GetComponent<UIPropItem>();
            SetSkillIcon(prop, i);
            trans.SetActive(true);

        }

        skillGrid.Reposition();

    }

    /// <summary>
    ///设置技能的icon
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="nIndex">N index.</param>
    private void SetSkillIcon(UIPropItem skillItem, int nIndex)
    {
        // An index with no skill, or an id of 0 or less, keeps the template's look and name.
        if (petItem.extraSkillsList.Count <= nIndex)
            return;

        if (petItem.extraSkillsList[nIndex] <= 0)
            return;

        string titleStr = FightSkillManager.instance.GetSkillIcon(petItem.extraSkillsList[nIndex]);
        DynamicAtlasMgr.Instance.SetUISprite(skillItem.mIcon, titleStr);
        PetsSetting.PetSkillSet skillSet = PetsSetting.GetPetSkillSetData(petItem.extraSkillsList[nIndex]);
        if (skillSet != null)
        {
            // Skill types up to 3 get one corner sprite and higher types another. highLevel 1
            // picks its own quality background.
            if (skillSet.skillType <= 3)
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mCDSpr,"xc_8", UIManager.ms_uicommon_atlas);
            }
            else
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mCDSpr, "xc_9", UIManager.ms_uicommon_atlas);
            }

            if (skillSet.highLevel == 1)
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mQltBg, "c_93", UIManager.ms_uicommon_atlas);
            }

            else
            {
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mQltBg,"c_94", UIManager.ms_uicommon_atlas);
            }
        }

        skillItem.mCDSpr.gameObject.SetActive(true);
        // ClickEvent reads this name to open the skill's tips.
        skillItem.name = "skillItem_" + petItem.extraSkillsList[nIndex];
    }

    #endregion

    #region 宠物模型
    Transform PetModel;
    private void ShowPetModel(int petId = -1)
        {
		// A model already loaded for the same id is kept. Otherwise the old one is torn down and
		// the camera restored first.
		if (mPetMesh != null) {
			string[] nameStr = mPetMesh.name.Split ('_');
			if (nameStr [0].Equals (petId.ToString ()))
				return;
			ResetModle();
        }

        float clearance = ScreenInfo.Instance.GetUIFullScreenWidth() / 3;
        clearance = (int)clearance;
        if (PetRoot == null)
        {
            PetRoot = new GameObject("PetRoot").transform;
        }

        UIHelper.SetMeshCameraActive(true);
        // PetRoot survives scene loads, so only ResetModle removes it.
        DontDestroyOnLoad(PetRoot.gameObject);
        Camera tmpCamera = UIManager.Instance.meshcamera;
        // The camera's state is saved before reparenting so that ResetModle can put it back.
        mMeshCamera[0] = tmpCamera.transform.localPosition;
        mMeshCamera[1] = tmpCamera.transform.localRotation.eulerAngles;
        mMeshCamera[2] = tmpCamera.transform.localScale;
        mMeshCameraView = tmpCamera.rect;

        tmpCamera.transform.parent = PetRoot;

        // Default framing puts the camera 1.48 units out, turned 180 degrees, with a 20 degree
        // field of view. loadModel may replace the position and rotation from the model's focus
        // node.
        tmpCamera.transform.localPosition = new Vector3(0f, 0f, 1.48f);
        tmpCamera.transform.localEulerAngles = new Vector3(0f, -180, 0f);
        mMeshCameraField = tmpCamera.fieldOfView;
        tmpCamera.fieldOfView = 20;

        UIBaseWindow.setCamera(tmpCamera, mDisplayArea, mRotateObj.transform.parent);

        Transform avatar = (new GameObject(petId + "_" + petItem.petID)).transform;
        avatar.parent = PetRoot;
		mPetMesh = avatar.gameObject;

        // The AvatarMesh sits on a child named 'anchor', the first child that ResetModle looks up.
        avatar = (new GameObject("anchor")).transform;
        avatar.parent = mPetMesh.transform;
		AvatarMesh role = avatar.gameObject.AddComponent<AvatarMesh>();
        role.updateWhenOffscreen = true;
        int npcId = PetsSetting.GetDicPetBaseDataById(petItem.petID).npcID;
        NpcTemplate tem = NpcSetting.LoadNpcTemplateData(npcId);
        string resName = tem.res;
        string beginRolePath = string.Format("actorskeleton/{0}", resName);
        string beginBundlePath = string.Format("{0}_Mesh", tem.res);
        // Both paths derive from the template's res. For example, res 'wolf' gives
        // 'actorskeleton/wolf' and 'wolf_Mesh'.
        role.SetSkeletonPath(beginRolePath, beginBundlePath, eAssetLoadQueue.Front);
        role.SetLayer(Layers.UIMesh);
        
        mRotateObj.mTarget = avatar;

        // Loading completes later, and the coroutine adjusts the camera once the skeleton is
        // ready.
        StartCoroutine(loadModel(role));
        UITexture temTexture = mRotateObj.gameObject.GetComponent<UITexture>();
        if (temTexture)
        {
            UIHelper.RenderToTexture(tmpCamera, temTexture);
        }
        return;
    }


    IEnumerator loadModel(AvatarMesh role)
    {
        // Polls once per frame until the avatar reports ready.
        while (!role.IsReady())
        {
            yield return null;
        }

        GameObject obj = role.GetSkeleton();
        if (obj != null)
        {
            Transform tsFocus = obj.transform.Find("focus");
            Vector3 vPos = Vector3.zero;
            Vector3 vRot = Vector3.zero;
            if (tsFocus != null)
            {
                vPos = tsFocus.localPosition;
                vRot = tsFocus.localEulerAngles;
            }
            else
            {
                Debug.LogError("Pls check your pet model,it must have a child named <focus>!!" );
            }

            Camera tmpCamera = UIManager.Instance.meshcamera;
            if (tmpCamera)
            {
                // A zero vector counts as absent, so a focus node at the origin or with zero
                // rotation keeps the default framing.
                if (vPos != Vector3.zero)
                {
                    tmpCamera.transform.localPosition = vPos;
                }
                if (vRot != Vector3.zero)
                {
                    tmpCamera.transform.localEulerAngles = vRot;
                }
            }

        }
    }

	public void ResetModle()
    {
        // Acts only when a root exists, and expects mPetMesh's first child to carry the
        // AvatarMesh.
        if (PetRoot != null)
        {
            AvatarMesh mMeshInfo = mPetMesh.transform.GetChild(0).GetComponent<AvatarMesh>();
            Animator animPlayer = mMeshInfo.GetAnimator();
            // The avatar's resources are released before its holder is destroyed, and the
            // animator's scale is reset to one.
            mMeshInfo.ReleaseAll();
            if (animPlayer)
            {
                animPlayer.transform.localScale = Vector3.one;
            }
            Destroy(mPetMesh);
            Camera tmpCamera = UIManager.Instance.meshcamera;
            // The camera goes under GameData with the transform, rect and field of view saved in
            // ShowPetModel, and is then deactivated.
            tmpCamera.transform.parent = GameData.Instance.transform;
            tmpCamera.transform.localPosition = mMeshCamera[0];
            tmpCamera.transform.localRotation = Quaternion.Euler(mMeshCamera[1]);
            tmpCamera.transform.localScale = mMeshCamera[2];
            tmpCamera.rect = mMeshCameraView;
            tmpCamera.fieldOfView = mMeshCameraField;
            UIHelper.SetMeshCameraActive(false);
            Destroy(PetRoot.gameObject);
        }
        // Clearing both references lets the next ShowPetModel build a fresh root.
        PetRoot = null;
        mPetMesh = null;
    }
    #endregion
}
