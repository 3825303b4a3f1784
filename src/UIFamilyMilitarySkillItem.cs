/*
 * Renders one row of the military skill list. An unlocked row shows the name, the level (as level
 * over cap, or the level alone when the cap is -1), a short description and an icon. When the
 * family's building 4 is below the configured requirement, the row shows a locked state naming
 * that level instead. Rows refresh themselves from the FamilyMag_UpdateCultivateSkillItem
 * broadcast when the skill id matches, keeping their highlight. The scroll view's click callback
 * highlights only the row whose index was clicked.
 */
using UnityEngine;

public class UIFamilyMilitarySkillItem : ScrollerViewItem {

    public UISprite mSkillIcon;

    public UILabel mSkillName;

    public UILabel mSkillLevel;

    public UILabel mSimpleDesc;

    public GameObject openObj;

    public GameObject notOpenObj;

    public UILabel notOpenLabel;

    public GameObject selectObj;

    public int CurSklId
    {
        get { return sklId; }
    }

    private FendeDex.FamilyMilitarySkillData mMilitaryData;

    /// <summary>
    /// -1 until UpdateShow first runs; it is set even when no config exists for the skill, so
    /// broadcasts still match.
    /// </summary>
    private int sklId = -1;

    public void UpdateShow(FendeDex.FamilyMilitarySkillData data, bool selectThis = false)
    {
        mMilitaryData = data;

        FendeDex.FamilyMilitarySettingData militaryHouse = Singleton<FendeDex.FamilySettingMgr>.Instance.GetBaseBuildingSetting(4) as FendeDex.FamilyMilitarySettingData;

        FendeDex.FamilyMilitarySettingData.MilitaryHouseSkillData cfgData = militaryHouse.GetSkillData(data.skillId, data.skillLevel);

        if (cfgData != null)
        {
            mSkillName.text = cfgData.skillName;

            // Example: config requires house level 3 while the building is at 2, so the row shows
            // the locked view and the level label keeps its old text.
            bool isOpen = cfgData.militaryHouseLevel <= FendeDex.FamilyManager.Instance.SelfFamily.BuildingLv[4];

            if (isOpen)
            {
                int sklMax = militaryHouse.GetSkillMaxLevel(data.skillId);

                if (sklMax != -1)
                {
                    mSkillLevel.text = string.Format("{0}/{1}", data.skillLevel, sklMax);
                }
                else
                {
                    mSkillLevel.text = data.skillLevel.ToString();
                }
            }
            else
            {
                notOpenLabel.text = string.Format(StringsMgr.GetString("UIFamilyMilitary_Text1"), cfgData.militaryHouseLevel);
            }

            mSimpleDesc.text = cfgData.simpleDesc;

            openObj.SetActive(isOpen);
            notOpenObj.SetActive(!isOpen);

            DynamicAtlasMgr.Instance.SetUISprite(mSkillIcon, cfgData.skillIcon);
        }

        sklId = data.skillId;

        selectObj.SetActive(selectThis);
    }

    private void UpdateItemInfo(FendeDex.FamilyMilitarySkillData data)
    {
        if(sklId == data.skillId)
        {
            // Passes the current highlight state so a data refresh leaves the selection unchanged.
            UpdateShow(data, selectObj.activeSelf);
        }
    }

    protected override void OnEnable()
    {
        mScrollView.onClickItem += OnClickItem;

        Messenger<FendeDex.FamilyMilitarySkillData>.AddListener("FamilyMag_UpdateCultivateSkillItem", UpdateItemInfo);

        base.OnEnable();
    }

    protected override void OnDisable()
    {
        mScrollView.onClickItem -= OnClickItem;

        Messenger<FendeDex.FamilyMilitarySkillData>.RemoveListener("FamilyMag_UpdateCultivateSkillItem", UpdateItemInfo);

        base.OnDisable();
    }

    private void OnClickItem(int selectIndex)
    {
        // index is the row's position from the base item; every subscribed row compares it, so
        // only the clicked row stays highlighted.
        selectObj.SetActive(selectIndex == index);
    }
}
