/*
 * Drives a building-upgrade panel. A set of toggles, one per building index, picks which
 * building's details are shown, and a single button asks to upgrade the picked building. Each
 * toggle's GameObject name is parsed as the building index, stored in _mCurSelectIndex, and reused
 * by the refresh and button handlers. On enable, the toggle captions and red-dot notices are
 * rebuilt and the page subscribes to the main-page refresh message, which re-renders the info
 * panel, captions and notices together. On disable, it unsubscribes and resets the selection to
 * -1.
 */
namespace FendeDex
{
    using Engine;
    using static Debugger;
    using UnityEngine;

    public class UIFamilyBuildingPage : MonoBehaviour
    {
        public UILabel mBuildingName;
        public UILabel mBuidingLevel;
        public UILabel mUpgradeCostMoney;
        public UILabel mUpgradeCostWood;
        public UILabel mDescLabel;
        public UILabel btnLabel;

        public GameObject mNotMaxDesc;
        public GameObject mMaxDesc;

        public UIToggle[] toggles;

        public GameObject[] RedNotices;

        public UIButton mUpgradeButton;

        /// <summary>
        /// Index of the selected building, taken from the active toggle's name; it is -1 after
        /// OnDisable. OnClickBtn acts only on values 0 to 4.
        /// </summary>
        sbyte _mCurSelectIndex;

        public void Close()
        {
            gameObject.SetActive(false);
        }

        void UpdateBtnState()
        {
            // The caption for toggle i uses building setting i and level BuildingLv[i], so the
            // toggles must be ordered by building index.
            for (int i = 0; i < toggles.Length; ++i)
            {
                var label = toggles[i].GetComponentInChildren<UILabel>(true);
                if (label != null)
                {
                    label.text = string.Format("{0} {1}{2}",
                        Singleton<FamilySettingMgr>.Instance.GetBaseBuildingSetting(i).BuildingName,
                        FamilyManager.Instance.SelfFamily.BuildingLv[i],
                        StringsMgr.GetString("C_STR_FAMILY_BuildingNameEx"));
                }
            }
        }

        public void UpdateRedNotice()
        {
            // Notices change only when the member holds the upgrade-building right; otherwise each
            // keeps its previous active state.
            if (FamilyHelper.CheckSelfMemberRight((int)FamilyRights.UpgradeBuilding))
            {
                for (int i = 0; i < RedNotices.Length; i++)
                {
                    bool canUpgrade = Singleton<FamilySettingMgr>.Instance.CheckBuildCanUpgrade(i, FamilyManager.Instance.SelfFamily.BuildingLv[i]);
                    // Building 0's notice shows whenever it can be upgraded. Any other building
                    // also needs a level below building 0's: with building 0 at level 3, an
                    // upgradable building at level 3 stays hidden, while one at level 2 shows its
                    // dot.
                    if (i == 0)
                    {
                        RedNotices[i].SetActive(canUpgrade);
                    }
                    else
                    {
                        RedNotices[i].SetActive(canUpgrade && FamilyManager.Instance.SelfFamily.BuildingLv[0] > FamilyManager.Instance.SelfFamily.BuildingLv[i]);
                    }
                }
            }
        }

        public void OnToggleValueChange(UIToggle toggle)
        {
            // Only the toggle being switched on reacts. Its name must parse as an sbyte, or
            // sbyte.Parse throws.
            if (toggle.value)
            {
                sbyte index = sbyte.Parse(toggle.name);
                _mCurSelectIndex = index;
                UpdageInfoPage(index);
            }
        }

		void OnEnable()
		{
            UpdateBtnState();
            UpdateRedNotice();
			// Registered here and removed in OnDisable, so refreshes reach the page only while it
			// is active.
			Messenger.AddListener("FamilyMsg_RefreshMainPage", UpdateItem);
		}

		void OnDisable()
		{
			Messenger.RemoveListener("FamilyMsg_RefreshMainPage", UpdateItem);
			// Clears the selection; the next toggle switched on sets it again.
			_mCurSelectIndex = -1;
		}

		public void Show(int index)
		{
			// Show takes a 1-based building number: Show(1) turns on toggles[0]. The info panel is
			// filled by OnToggleValueChange when that toggle reports the change.
			toggles[index - 1].value = true;
		}

        void UpdageInfoPage(int index)
        {
            var setting = Singleton<FamilySettingMgr>.Instance.GetBaseBuildingSetting(index);
            if (setting != null)
            {
                mBuildingName.text = setting.BuildingName;

                Family family = FamilyManager.Instance.SelfFamily;
                if (family != null)
                {
                    int lv = family.BuildingLv[index];
                    mBuidingLevel.text = lv.ToString();

                    // info is the upgrade data for the current level. When it is null, the cost
                    // labels, the button and the max/not-max panels keep their previous state, and
                    // no current-level description is added.
                    var info = setting.GetUpgradeData(lv);
                    string desc = string.Empty;
                    if (info != null)
                    {
                        // At max level the cost labels keep their old text, the max-level panel is
                        // shown instead of the cost panel, and the button is disabled.
                        bool isMaxLevel = lv >= setting.MaxLevel;

                        if (isMaxLevel == false)
                        {
                            // Costs render as owned/needed because argument 1 is printed first:
                            // 120 family money against a need of 500 shows 120/500.
                            mUpgradeCostMoney.text = string.Format("{1}/{0}", info.moneyNeed, family.FamilyMoney);
                            mUpgradeCostWood.text = string.Format("{1}/{0}", info.woodNeed, family.FamilyWood);
                        }
                        mUpgradeButton.isEnabled = !isMaxLevel;
                        mMaxDesc.SetActive(isMaxLevel);
                        mNotMaxDesc.SetActive(!isMaxLevel);
                        desc = string.Format("{0}:\n{1}", StringsMgr.GetString("UIFamily_BuildingDesc1"), setting.GetDesc(lv));
                    }
                    // Next-level text is appended only while lv+1 does not exceed MaxLevel. With
                    // MaxLevel 5, lv 4 adds the level 5 description and lv 5 adds none.
                    if (lv + 1 <= setting.MaxLevel)
                    {
                        desc = string.Format("{0}\n{1}:\n{2}", desc, StringsMgr.GetString("UIFamily_BuildingDesc2"), setting.GetDesc(lv + 1));
                    }
                    mDescLabel.text = desc;
                    
                    // Level 0 and higher levels use different button captions from the string
                    // table.
                    if (lv == 0)
                    {
                        btnLabel.text = StringsMgr.GetString("C_STR_BTNSTATE1");
                    }
                    else
                    {
                        btnLabel.text = StringsMgr.GetString("C_STR_BTNSTATE2");
                    }
                }
            }
        }

        void UpdateItem()
        {
            // Re-renders the panel for the stored selection, then the captions and notices, so all
            // three reflect the refreshed family data.
            UpdageInfoPage(_mCurSelectIndex);
            UpdateBtnState();
            UpdateRedNotice();
        }

        public void OnClickBtn()
        {
            // Index 0 needs the family-upgrade right and indices 1 to 4 the building-upgrade
            // right; any other index, such as -1, does nothing.
            switch (_mCurSelectIndex)
            {
                case 0:
                    CheckMyRight(FamilyRights.UpgradeFamily);
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                    CheckMyRight(FamilyRights.UpgradeBuilding);
                    break;
            }
        }

        void CheckMyRight(FamilyRights rRight)
        {
            if (FamilyHelper.CheckSelfMemberRight((int)rRight))
            {
                FamilyManager.Instance.UpgradeBuilding(_mCurSelectIndex);
            }
            else
            {
                // Without the right, no request is sent and a screen message describes the missing
                // right.
                UIScreenTips.Instance.AddScreenMsg(FamilyHelper.GetInvalidRightDesc(rRight), 0);
            }
        }
    }
}
