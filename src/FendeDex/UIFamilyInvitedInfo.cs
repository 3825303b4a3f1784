/*
 * Shows one received family invitation: name, level, leader, member count and the captain's AB
 * title. UpdateShow keeps the data for the reply buttons. Accept and refuse each lower the shared
 * invite count by one and send ReplyInvite with 1 or 0. Accept then closes the UIFamily UI. Refuse
 * instead broadcasts this row's index so the list can drop the entry.
 */
using UnityEngine;
using FendeDex;

namespace FendeDex
{
    public class UIFamilyInvitedInfo : UIFamilyMemberBaseInfo
    {
        [SerializeField]
        private UILabel _mFamilyNameLabel;
        [SerializeField]
        private UILabel _mFamilyLeaderLabel;
        [SerializeField]
        private UILabel _mFamilyLvLabel;
        [SerializeField]
        private UILabel _mMemberCountLabel;

        [SerializeField]
        private UIMainGeneralItem _mAcceptBtn;
        [SerializeField]
        private UIMainGeneralItem _mRefuseBtn;

        private FamilyInvitedData _mData;

        public void UpdateShow(FamilyInvitedData data)
        {
            _mData = data;
            _mFamilyNameLabel.text = data.szFamilyName;
            _mFamilyLvLabel.text = data.familyLevel.ToString();
            _mFamilyLeaderLabel.text = data.leaderName;
            // The member cap comes from the big-hall setting for the family's level. For example,
            // 12 members at a level whose cap is 30 shows "12/30".
            var hallSetting = Singleton<FamilySettingMgr>.Instance.GetBaseBuildingSetting((int)BaseBuildingType.BASE_BUILDING_BIG_HALL)
                                    as FamilyHallSettingData;
            var detailInfo = hallSetting.GetHallData(data.familyLevel);
            _mMemberCountLabel.text = string.Format("{0}/{1}", data.curMemberCnt, detailInfo.maxMemberCnt);
            UpdateABTitle(data.captainABLv);
        }

        public void OnClickAccept()
        {
			UIFamilyInvitedList.SetInviteCount(-1);
            FamilyManager.Instance.ReplyInvite(_mData.familyId, 1);
			UIManager.Instance.CloseUI("UIFamily", true);

        }

        public void OnClickRefuse()
        {
			UIFamilyInvitedList.SetInviteCount(-1);
            FamilyManager.Instance.ReplyInvite(_mData.familyId, 0);

            // index is the row's position from the base class. UIFamilyInvitedList uses it to
            // remove the same slot from FamilyProxy._mData and rebuild the scroll view.
            GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem
            {
                selectIdx = index,
                sender = this,
            });
        }
    }
}
