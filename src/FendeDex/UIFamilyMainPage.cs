/*
 * The family main page: labels for name, leader, level, members, daily cost, money and weekly
 * contribution, plus building entries, a notice widget, a history popup and map buttons.
 * RefreshMainPage fills them from the family cached in Awake. It runs on enable, after
 * ShowSelfFamilyInfo is requested, and again on each main-page refresh message. OnClickEvent
 * routes clicks by the clicked object's name to building panels, map entry or exit, history, the
 * other-family list, or another UI.
 */
namespace FendeDex
{
    using System.Collections.Generic;
    using UnityEngine;

    public class UIFamilyMainPage : MonoBehaviour
    {
        [SerializeField]
        UILabel _mFamilyName;

        [SerializeField]
        UILabel _mLeaderName;

        [SerializeField]
        UILabel _mFamilyLevel;

        [SerializeField]
        UILabel _mMemberNum;

        [SerializeField]
        UILabel _mDailyCost;

        [SerializeField]
        UILabel _mFamilyMoney;

        [SerializeField]
        UILabel _mSelfFamilyMoney;

        /// <summary>
        /// 本周贡献
        /// </summary>
        [SerializeField]
        UILabel _mFamilyContribution;

        [SerializeField]
        GameObject _mHistoryObj;

        [SerializeField]
        UILabel _mHistoryLabel;

        [SerializeField]
        UINoticeWidget _mNoticeWidget;

        [SerializeField]
        UIMainGeneralItem[] _mBuildingItems;

        [SerializeField]
        UIFamilyBuildingPage _mBuildingUpgradePage;

        [SerializeField]
        GameObject _mOtherFamilyListPage;

        [SerializeField]
        GameObject[] mBuildsPanelList;

        [SerializeField]
        GameObject btnEnterMap;
        [SerializeField]
        public GameObject btnExitMap;

        /// <summary>
        /// Captured once in Awake and read by every refresh.
        /// </summary>
        Family family;

        void Awake()
        {
            family = FamilyManager.Instance.SelfFamily;
            // The notice widget's accept button sends the entered text to PublishAnnouncement.
            _mNoticeWidget.onClickAcceptBtn = PublishAnnouncement;
        }

		void OnEnable ()
		{
			RegMsgs();
			// Requests current family info, while RefreshMainPage renders the cached data straight
			// away; refresh messages update the page again later.
			FamilyManager.Instance.ShowSelfFamilyInfo();
            RefreshMainPage();
        }

		void OnDisable ()
		{
			UnRegMsgs();
		}

        void RegMsgs()
        {
            Messenger.AddListener("FamilyMsg_RefreshMainPage", RefreshMainPage);
            Messenger.AddListener("FamilyMsg_PublishAnnounce", RefreshNotice);
            Messenger<string>.AddListener("FamilyMsg_ShowHistory", RefreshHistory);
        }

        void UnRegMsgs()
        {
            Messenger.RemoveListener("FamilyMsg_PublishAnnounce", RefreshNotice);
            Messenger.RemoveListener("FamilyMsg_RefreshMainPage", RefreshMainPage);
            Messenger<string>.RemoveListener("FamilyMsg_ShowHistory", RefreshHistory);
        }

        public void OnClickEvent(GameObject arg)
        {
            // The part before the first '_' selects the action. For building and openUI, the
            // second part is the building number or the UI name; building_2, for example, opens
            // panel index 1.
            string[] name = arg.name.Split('_');
            switch (name[0])
            {
                case "building":
                    int id = int.Parse(name[1]);
                    ClickBuilding(id);
                    break;
                case "map":
                    // Stops the player's AI and closes the family UI before asking to enter the
                    // territory.
                    PlayerManager.Instance.OnClickStopMainPlayerAI();
					UIManager.Instance.CloseUI("UIFamily", true);
                    EnterFamilyMap();
                    break;
                case "exitMap":
                    UIManager.Instance.CloseUI("UIFamily", true);
                    ExitFamilyMap();
                    break;
                case "showHistory":
                    ShowHistory(true);
                    break;
                case "closeHistory":
                    ShowHistory(false);
                    break;
                case "otherFamilys":
                    _mOtherFamilyListPage.SetActive(true);
                    break;
				case "openUI":
					UIManager.Instance.OpenUI(name[1]);
					UIManager.Instance.CloseUI("UIFamily", true);
					break;
                default:
                    UIManager.Instance.PushScreenTip("功能暫未開放");
                    break;
            }
        }

        void EnterFamilyMap()
        {
            FamilyManager.Instance.EnterTerritory();
        }

        void ExitFamilyMap()
        {
            // Leaving is refused while the player is sitting, and a tip is shown instead of
            // sending a request.
            if (Player.me.GetNpc().doing == NPC_DOING.do_sit)
            {
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("CanNotCallOutCurMap"), 0);
                return;
            }

            FamilyManager.Instance.ExitTerritory();
        }

        void ShowHistory(bool show)
        {
            if (show)
            {
                // History is requested only when opening the popup; the text arrives via
                // FamilyMsg_ShowHistory and RefreshHistory.
                FamilyManager.Instance.ShowHistory();
            }
            _mHistoryObj.SetActive(show);
        }

        void ClickBuilding(int buildId)
        {
            // Building 1 also opens the upgrade page on its first toggle. Every building id then
            // activates panel buildId-1, so ids are 1-based.
            switch (buildId)
            {
                case 1:
                    _mBuildingUpgradePage.Show(1);
                    break;
            }
            mBuildsPanelList[buildId - 1].SetActive(true);
        }

        void RefreshMainPage()
        {
            _mFamilyName.text = family.Name;
            FamilyMember leader = family.GetMember(family.Captain);
            if (leader != null)
            {
                _mLeaderName.text = leader.Name;
            }
            _mFamilyLevel.text = family.Level.ToString();
            // Counts members with Online above 0. The loop reuses the leader variable for each
            // member.
            int onlineNum = 0;
            List<int> memberLst = family.GetMemberIdLst();
            for (int i = 0, imax = memberLst.Count; i < imax; ++i)
            {
                leader = family.GetMember(memberLst[i]);
                if (leader != null && leader.Online > 0)
                {
                    ++onlineNum;
                }
            }

            RefreshBuildingInfo();

            _mFamilyMoney.text = family.FamilyMoney.ToString();
            _mSelfFamilyMoney.text = family.SelfMoney.ToString();
            if (FamilyManager.Instance.SelfMember != null)
            {
                _mFamilyContribution.text = FamilyManager.Instance.SelfMember.WeeklyContribution.ToString();
            }

            // The hall setting (building 0) supplies the daily cost and the member cap for the
            // family's level. A missing level row shows ∞ for both; a missing hall setting leaves
            // both labels unchanged.
            var hallSetting = Singleton<FamilySettingMgr>.Instance.GetBaseBuildingSetting(0) as FamilyHallSettingData;
            if (hallSetting != null)
            {
                FamilyHallSettingData.HallDataDetail hallData = hallSetting.GetHallData(family.Level);
                if (hallData != null)
                {
                    _mDailyCost.text = hallData.maintainMoneyCost.ToString();
                }
                else
                {
                    _mDailyCost.text = "∞";
                }
                // Renders online/total/cap: for example, 3/20/30.
                _mMemberNum.text = string.Format("{0}/{1}/{2}", onlineNum, memberLst.Count, hallData != null ? hallData.maxMemberCnt.ToString() : "∞");
            }
            RefreshNotice();
            UpdateMapBtnState();
        }

        void UpdateMapBtnState()
        {
            bool isFamilyMap = MapManager.Instance.IsFamilyMap(LevelManager.currentMapId);
            btnEnterMap.SetActive(!isFamilyMap);
            btnExitMap.SetActive(isFamilyMap);
        }

        void RefreshBuildingInfo()
        {
            // Entry i uses building setting i and BuildingLv[i]; level 0 uses the not-open format.
            for (int i = 0; i < _mBuildingItems.Length; ++i)
            {
                int lv = family.BuildingLv[i];

                var setting = Singleton<FamilySettingMgr>.Instance.GetBaseBuildingSetting(i);
                if (setting != null)
                {
                    _mBuildingItems[i].mDes.text = lv > 0 ? string.Format(StringsMgr.GetString("UIFamily_BuildingName"), setting.BuildingName, lv) :
                        string.Format(StringsMgr.GetString("UIFamily_BuildingNotOpen"), setting.BuildingName);
                }
                else
                {
                    // A missing setting shows a string-table text wrapped in NGUI red colour tags.
                    _mBuildingItems[i].mDes.text = string.Format("[ff0000]{0}[-]", StringsMgr.GetString("G_MagicDesc_18"));
                }
            }
        }

        void PublishAnnouncement(string str)
        {
            // Text that matches the word filter is rejected with a tip and is not published.
            if (StringFilter.StringInFilter(str) == true)
            {
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("C_STR_ProfileTips3"));
                return;
            }

            FamilyManager.Instance.PublishAnnounce(str);
        }

        void RefreshNotice()
        {
            // Whether the widget allows editing depends on the publish-announcement right.
            bool bEdit = FamilyHelper.CheckSelfMemberRight((int)FamilyRights.PublishFamilyAnnoounce);
            _mNoticeWidget.Show(family.Announce, bEdit);
        }

        void RefreshHistory(string history)
        {
            _mHistoryLabel.text = history;
        }
    }
}
