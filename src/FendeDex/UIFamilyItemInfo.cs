/*
 * Draws one row of the family list: name, level, captain, members over the cap, and the captain's
 * AB title. Its selection mark is on only when the row's index matches the page's selected index.
 * While the row is enabled, MSG_SelectItem messages sent by UIFamilyListPage move the mark to the
 * row whose index equals selectIdx.
 */
using UnityEngine;
using FendeDex;

namespace FendeDex
{
    public class UIFamilyItemInfo : UIFamilyMemberBaseInfo
    {
        [SerializeField]
        private UILabel _mFamilyName;
        [SerializeField]
        private UILabel _mCaptainName;
        [SerializeField]
        private UILabel _mFamilyLevel;
        [SerializeField]
        private UILabel _mMemberNum;

        [SerializeField]
        private GameObject selectObj;

        [SerializeField]
        private UIFamilyListPage FamilyListPage;

        protected override void OnEnable()
        {
            base.OnEnable();
            GameMessage<MSG_SelectItem>.msgHandlers += OnSelectInfo;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            GameMessage<MSG_SelectItem>.msgHandlers -= OnSelectInfo;
        }

        public void UpdateShow(FamilyListData data, int rIndex)
        {
            _mFamilyName.text = data.familyName;
            _mFamilyLevel.text = data.currentLevel.ToString();
            _mCaptainName.text = data.captainName;
            _mMemberNum.text = string.Format("{0}/{1}", data.currentMemberCnt, data.maxMemberCnt);
            // The mark is first cleared and then set from the selection test below.
            selectObj.SetActive(false);

            UpdateABTitle(data.captainABLv);

            // Both the passed index and this row's own index must equal the page selection. A
            // recycled row given another slot's data therefore stays unmarked.
            selectObj.SetActive(rIndex == FamilyListPage._mCurSelectItemIndex
                 && this.index == rIndex);
        }

        #region 消息
        private void OnSelectInfo(MSG_SelectItem msg)
        {
            // Messages from other senders, such as invitation rows, are ignored here.
            if (msg.sender as UIFamilyListPage)
            {
                selectObj.SetActive(msg.selectIdx == this.index);
            }
        }
        #endregion
    }
}
