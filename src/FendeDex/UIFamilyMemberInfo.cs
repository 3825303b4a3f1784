/*
 * A row in the family member list. UpdateShow binds a FamilyMember to the job icon, name, level,
 * position, weekly contribution, online state, seek-help marker and title, and decides whether the
 * transmit button is shown. While enabled, the row listens for a selected index on
 * TongMemberListAll and highlights itself when the index matches its own. Its transmit button
 * requests a transfer using the bound member's level and player id.
 */
namespace FendeDex
{
    using System;
    using Engine;
    using UnityEngine;
    using static Debugger;

    public class UIFamilyMemberInfo : UIFamilyMemberBaseInfo
    {
        [SerializeField]
        UISprite _mJobSpr;

        [SerializeField]
        UILabel _mPlayerName;

        [SerializeField]
        UILabel _mPlayerLv;
        
        [SerializeField]
        UILabel _mPosition;

        [SerializeField]
        UILabel _mPoint;

        [SerializeField]
        UILabel _mOnline;

        [SerializeField]
        UISprite _mSelectObj;

        [SerializeField]
        GameObject _mHelpObj;

        [SerializeField]
        UIButton _mTransmitButton;

        [SerializeField]
        FamilyMember _mMember;

        [SerializeField]
        UISprite _mSeekHelp;

        protected override void OnEnable()
        {
            base.OnEnable();
            Messenger<int>.AddListener("TongMemberListAll", OnSelectMember);
            // Called with -1 so the highlight starts transparent for any row whose index is not
            // -1.
            OnSelectMember(-1);
            // Added on enable and removed on disable, so each enabled period holds exactly one
            // handler.
            EventDelegate.Add(_mTransmitButton.onClick, CallRequestTrans);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger<int>.RemoveListener("TongMemberListAll", OnSelectMember);
            _mSelectObj.color = new Color(0, 0, 0, 0);
            EventDelegate.Remove(_mTransmitButton.onClick, CallRequestTrans);

        }

        public void OnSeekHelpButton()
        {            
            UIFamilyBountySeekHelpData rData = new UIFamilyBountySeekHelpData();
            rData.memberId = _mMember.Id;
            UIManager.Instance.OpenUI("UIFamilyBountySeekHelp", rData);                     
        }

        public void UpdateShow(FamilyMember member)
        {
            _mMember = member;
            _mJobSpr.spriteName = UIHelper.GetJobSmallIcon(member.Faction);
            _mPlayerName.text = member.Name;
            _mPlayerLv.text = member.Level.ToString();
            _mPosition.text = FamilyHelper.GetFamilyPostionDesc(member.Position);
            _mPoint.text = member.WeeklyContributionSum.ToString();
            // Offline time is now minus LastLogoutTime, formatted by GetFixedTime; trailing '前'
            // characters are trimmed before the text goes into the offline format string.
            string lastOnline = GameUtils.GetFixedTime((int)(GameUtils.GetTime() - member.LastLogoutTime));
            string desc = lastOnline.TrimEnd('前');
            _mOnline.text = member.Online > 0 ? StringsMgr.GetString("G_UIGAME_40") : string.Format(StringsMgr.GetString("G_UIGAME_41"), desc);
            // The seek-help marker appears only on another member's row with non-zero seekInfo;
            // the player's own row is recognised by matching names.
            bool bShowSeekHelp = member.seekInfo != 0 && Player.me.GetNpc().name.Equals(member.Name) == false;

            _mSeekHelp.gameObject.SetActive(bShowSeekHelp);
            _mHelpObj.SetActive(false);

            // Only the player's own row renames the help object, using the row index.
            if ( Player.me.GetNpc().name.Equals(member.Name) == true)
            {
                _mHelpObj.name = string.Format("Help_{0}", index);
            }
            UpdateABTitle(member.ABTitleLevel);
            _mTransmitButton.gameObject.SetActive(CheckMemberCanTransmit(member));
        }


        bool CheckMemberCanTransmit(FamilyMember rMember)
        {
            // Transmit needs a level gap of at least mLevelDifference; then the higher of the two
            // levels must reach mTransmitLevel and the lower must reach mTransmitedLevel. With a
            // member at 60 and the player at 45, 60 must meet mTransmitLevel and 45
            // mTransmitedLevel.
            if (Mathf.Abs(Player.me.GetLevel() - rMember.Level) >= Singleton<FamilySettingMgr>.Instance.mFamilyTransmitInfo.mLevelDifference)
            {
                if (rMember.Level > Player.me.GetLevel() &&
                    rMember.Level >= Singleton<FamilySettingMgr>.Instance.mFamilyTransmitInfo.mTransmitLevel &&
                    Player.me.GetLevel() >= Singleton<FamilySettingMgr>.Instance.mFamilyTransmitInfo.mTransmitedLevel)
                {
                    return true;
                }
                else if (rMember.Level < Player.me.GetLevel() &&
                    rMember.Level >= Singleton<FamilySettingMgr>.Instance.mFamilyTransmitInfo.mTransmitedLevel &&
                    Player.me.GetLevel() >= Singleton<FamilySettingMgr>.Instance.mFamilyTransmitInfo.mTransmitLevel)
                {
                    return true;
                }
            }
            return false;
        }

        void CallRequestTrans()
        {
            FamilyManager.Instance.CallRequestTrans(_mMember.Level, _mMember.PlayerId);
        }

        void OnSelectMember(int idx)
        {
            // Transparent black hides the highlight; white shows it.
            _mSelectObj.color = idx == index ? Color.white : new Color(0,0,0,0);
        }

        
    }
}
