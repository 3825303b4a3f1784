/*
 * Fills a handbook page from a pet's static settings for a given id. It shows the name, where the
 * pet is obtained, its battle and guard power, its race and develop level, attributes and guard
 * power at the player's level, the midpoint of each aptitude range and its skill slots. The pet
 * model is loaded onto a hidden root far from the scene and is drawn by a dedicated camera into a
 * UI texture. A coroutine positions that camera once the mesh is ready. InitPage sets selectPetId
 * before ShowMagic reads it, and ClosePage destroys the model objects so the next ShowModel starts
 * again. PetAttrItem holds the labels of one attribute row used by both pet panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPetHandbook : MonoBehaviour
{
    public UISprite mRaceIcon;

    public UILabel mPetName;

    public UILabel mgetway;

    public UILabel goldPetLab;

    public UILabel labLevel;

    public UILabel xiuweiLab;

    public UILabel xiuweiLabhuzhu;

    public UITexture modelTex;

    public PetAttrItem[] attrItemList;

    public PetAttrItem[] aptitudeItemList;

    public UIGrid SkillGrid;

    public UIPropItem tempSkillItem;

    /// <summary>
    /// Read by ShowMagic, so InitPage sets it before calling the show methods.
    /// </summary>
    private int selectPetId = -1;
    private Camera mModelCamera;
    private GameObject mRoot;
    private AvatarMesh mBodyMesh;

    public void InitPage(int petID)
    {
        gameObject.SetActive(true);
        selectPetId = petID;

        PetsSetting.PetsData data = PetsSetting.GetDicPetBaseDataById((uint)selectPetId);

        ShowLeft(data);
        ShowModel(data);
        ShowMagic();

        ShowAptitude(data);

        ShowSkill(data);
    }

    public void ClosePage()
    {
        // The mesh releases its resources before it is destroyed, and the root goes with it.
        // Clearing the fields afterwards makes the next ShowModel build a new root.
        if (mRoot != null)
        {
            mBodyMesh.ReleaseAll();
            GameObject.DestroyImmediate(mBodyMesh);
            GameObject.DestroyImmediate(mRoot.gameObject);
        }
        if (mModelCamera != null)
        {
            DestroyImmediate(mModelCamera.gameObject);
        }

        mRoot = null;
        mBodyMesh = null;
        gameObject.SetActive(false);
    }


    private void ShowMagic()
    {
        // Values come from the pet's settings at the player's level, not from a pet the player
        // owns.
        List<MagicAttrib> magicList = PetsSetting.GetTotalMagic(selectPetId, Player.me.GetLevel());

        for (int i = 0; i < magicList.Count && i < attrItemList.Length; i++)
        {
            string attrDesc = UIHelper.ClearColorSymbol(UIHelper.GetMagicDesc(magicList[i]));
            // The split at the first space requires a space in each description; otherwise k is -1
            // and Substring throws.
            int k = attrDesc.IndexOf(' ');
            attrItemList[i].labLeftTitle.text = attrDesc.Substring(0, k);
            attrItemList[i].labRightValue.text = attrDesc.Substring(k).Replace("+", "");
            attrItemList[i].gameObject.SetActive(true);
        }

        for (int i = magicList.Count; i < attrItemList.Length; i++)
        {
            attrItemList[i].gameObject.SetActive(false);
        }
    }

    private void ShowAptitude(PetsSetting.PetsData petSetting)
    {
        PetsSetting.FightPetDefine fd = PetsSetting.mFightPetDefineData;

        if (fd == null)
            return;

        int j;

        // Rows are filled only up to the shorter of the name list and the limit list. Rows from
        // aptitudeLimit.Length onward are hidden.
        for (j = 0; j < fd.listAptitudeName.Length && j < petSetting.aptitudeLimit.Length; ++j)
        {
            aptitudeItemList[j].labLeftTitle.text = fd.listAptitudeName[j];
            // The midpoint uses integer division, so a range of 80 to 125 shows 102.
            aptitudeItemList[j].labRightValue.text = ((petSetting.aptitudeLimit[j].maxLimit + petSetting.aptitudeLimit[j].minLimit) / 2).ToString();
            aptitudeItemList[j].gameObject.SetActive(true);
        }

        for (int i = petSetting.aptitudeLimit.Length; i < aptitudeItemList.Length; i++)
        {
            aptitudeItemList[i].gameObject.SetActive(false);
        }
    }

    private void ShowSkill(PetsSetting.PetsData petSetting)
    {
        // Existing slots are hidden, and one slot per opened grid is added.
        List<int> skillIDList = PetsSetting.GetSkillIdByGroup(petSetting.nSkillGroup);

        SkillGrid.ShowChildren(false);

        GameObject skillItem;
        UIPropItem item;

        for (int i = 0; i < petSetting.skillGridOpenCount; ++i)
        {
            skillItem = SkillGrid.AddChildFromTemplate(tempSkillItem.gameObject, "skill_" + i);
            item = skillItem.GetComponent<UIPropItem>();

            // Slots after the last skill in the group get id 0 and show the slot description
            // instead of an icon.
            if (i < skillIDList.Count)
            {
                //有技能
                SetSkillIcon(item, skillIDList[i], i);
            }
            else
            {
                //无技能
                SetSkillIcon(item, 0, i);
            }

            skillItem.SetActive(true);
            // Dragging a slot is passed to the grid's grandparent, so the list can be scrolled
            // from the slots.
            skillItem.GetComponent<UIButton>().dragTarget = SkillGrid.transform.parent.parent.gameObject;
        }

        SkillGrid.Reposition();
        // The scroll view is reset after the reposition so the list starts at its beginning.
        SkillGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    private void SetSkillIcon(UIPropItem skillItem, int skillId, int index)
    {
        if (skillId > 0)
        {
            string name = FightSkillManager.instance.GetSkillIcon(skillId, 1);
            DynamicAtlasMgr.Instance.SetUISprite(skillItem.mIcon, name, null);

            PetsSetting.PetSkillSet tset = PetsSetting.GetPetSkillSetData(skillId);
            // A skill without skill-set data keeps its icon but shows the description text in
            // place of the type and quality sprites.
            if (tset != null)
            {
                if (tset.skillType <= 3)
                    DynamicAtlasMgr.Instance.SetUISprite(skillItem.mCDSpr, "xc_8", UIManager.ms_uicommon_atlas);
                else
                    DynamicAtlasMgr.Instance.SetUISprite(skillItem.mCDSpr, "xc_9", UIManager.ms_uicommon_atlas);


                if (tset.highLevel == 1)
                    DynamicAtlasMgr.Instance.SetUISprite(skillItem.mQltBg, "c_93", UIManager.ms_uicommon_atlas);
                else
                    DynamicAtlasMgr.Instance.SetUISprite(skillItem.mQltBg, "c_94", UIManager.ms_uicommon_atlas);

                skillItem.mPropName.gameObject.SetActive(false);
            }
            else
            {
                skillItem.mPropName.text = PetsSetting.GetSkillDesc(index);
                skillItem.mPropName.gameObject.SetActive(true);
            }

            skillItem.mCDSpr.gameObject.SetActive(true);
            // The object name "skillItem_<id>" carries the skill id for click handling. Empty
            // slots keep the name they were created with.
            skillItem.gameObject.name = "skillItem_" + skillId;
        }
        else
        {
            //无技能
            skillItem.mPropName.text = PetsSetting.GetSkillDesc(index);
            skillItem.mPropName.gameObject.SetActive(true);
        }

    }


    private void ShowLeft(PetsSetting.PetsData petSetting)
    {
        mPetName.text = ItemManager.GetColorStr(petSetting.petName, petSetting.qlt);
        mgetway.text = string.Format("{0}", petSetting.getway);

        string fightPowerText = ("上陣" + Global.BattlePointChange(petSetting.nFightPower, 2));
        // Guard power is read for the pet's name group at the player's level.
        PetsSetting.GiveMasterInfo guardPolicy = PetsSetting.GetMasterInfo(petSetting.nNameGroup, Player.me.GetLevel());
        string guardPowerText = "護主" + Global.BattlePointChange(guardPolicy.nBattlePoint, 2);
        xiuweiLab.text = fightPowerText;
        xiuweiLabhuzhu.text = guardPowerText;

        PetsSetting.PetRace petRaceData = PetsSetting.GetRaceDataById(petSetting.raceId);
        mRaceIcon.GetComponent<UIButton>().normalSprite = petRaceData.iconName;
        // The race skill id is stored in the button name so that its click handler can read it.
        mRaceIcon.gameObject.name = "raceBtn_" + petSetting.nRaceSkillID;

        mRaceIcon.MakePixelPerfect();

        // The develop badge appears only for levels above 0, and its sprite name is "bq_" followed
        // by the level.
        if (petSetting.nDevelopLevel > 0)
        {
            goldPetLab.text = string.Format("{0}階", petSetting.nDevelopLevel);
            goldPetLab.transform.parent.GetComponent<UISprite>().spriteName = "bq_" + petSetting.nDevelopLevel;
            goldPetLab.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            goldPetLab.transform.parent.gameObject.SetActive(false);
        }

        labLevel.text = string.Format(StringsMgr.GetString("UIPets_PetLevel"), Player.me.GetLevel());

    }

    private void ShowModel(PetsSetting.PetsData petSetting)
    {
        if (mRoot == null)
        {
            mRoot = new GameObject("PetMeshRoot");
        }
        // The root is placed 3000 units out on every axis so the model sits apart from the scene.
        // Because DontDestroyOnLoad keeps it across scene loads, ClosePage must destroy it.
        mRoot.transform.localPosition = Vector3.one * 3000;

        DontDestroyOnLoad(mRoot);


        Transform t = new GameObject("splayer").transform;
        t.parent = mRoot.transform;
        t.localPosition = Vector3.zero;
        mBodyMesh = t.gameObject.AddComponent<AvatarMesh>();
        mBodyMesh.SetQuality(SkinQuality.Bone4);

        if (mModelCamera == null)
        {
            mModelCamera = (new GameObject("PetCamera")).AddComponent<Camera>();

        }
        mModelCamera.transform.parent = mRoot.transform;
        mModelCamera.fieldOfView = 20;
        // The camera draws only the UIMesh and Vfx layers, and the mesh is put on UIMesh further
        // down.
        mModelCamera.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;
        // Clears to a transparent colour each frame, so the UI behind the texture shows through.
        mModelCamera.clearFlags = CameraClearFlags.SolidColor;
        mModelCamera.backgroundColor = Color.clear;

        UIHelper.RenderToTexture(mModelCamera, modelTex);

        NpcTemplate pt = NpcSetting.LoadNpcTemplateData(petSetting.npcID);
        string media = pt.res;

        string path = string.Format("actorskeleton/{0}", media);
        string name = string.Format("{0}_Mesh", pt.res);
        mBodyMesh.SetSkeletonPath(path, name, eAssetLoadQueue.Back);
        mBodyMesh.SetLayer(Layers.UIMesh);

        StartCoroutine(loadModel(mBodyMesh));
    }
    /// <summary>
    /// Waits one frame at a time until the mesh is ready, places the camera from the "focus" bone
    /// and plays the "UIShow" trigger.
    /// </summary>
    private IEnumerator loadModel(AvatarMesh role)
    {
        while (!role.IsReady())
        {
            yield return null;
        }

        GameObject _mSkeleton = role.GetSkeleton();
        if (_mSkeleton != null)
        {
            Transform _mCenterBone = _mSkeleton.transform.Find("focus");

            Vector3 pos = Vector3.zero, rot = Vector3.zero;
            if (_mCenterBone != null)
            {
                pos = _mCenterBone.localPosition;
                rot = _mCenterBone.localEulerAngles;
            }
            else
            {
                Debug.LogError("Pls check your pet model,it must have a child named <focus>!!");
            }

            Camera camera = mModelCamera;

            if (camera)
            {
                // A zero vector means "not provided", so the camera keeps its position or rotation
                // when the bone is missing or sits at zero.
                if (pos != Vector3.zero)
                {
                    camera.transform.localPosition = pos;
                }
                if (rot != Vector3.zero)
                {
                    camera.transform.localEulerAngles = rot;
                }
            }
        }

        if (role.GetAnimator() != null)
        {
            role.GetAnimator().SetTrigger(("UIShow"));
        }
    }
}

public class PetAttrItem : MonoBehaviour
{
    public UILabel labLeftTitle;
    public UILabel labMiddleValue;
    public UILabel labRightValue;
    public UISlider mProgress;
    public GameObject mBg;
}
