/*
 * Lists pending family invitations from the shared FamilyProxy._mData. Enabling the list asks
 * FamilyManager.ShowInvite, rebuilds on FamilyMsg_ShowInvitedList, draws at once, and subscribes
 * to MSG_SelectItem to drop refused rows. OnDisable removes both handlers. The static invite count
 * is changed through SetInviteCount and broadcast as FamilyMsg_NotifyInvited.
 */
using FendeDex;
using System;
using UnityEngine;

namespace FendeDex
{
    public class UIFamilyInvitedList : MonoBehaviour
    {
        public ScrollViewExtension mScrollEx;

        /// <summary>
        /// Static, so every list instance and each invitation row share one count.
        /// </summary>
        private static int _dataCnt = 0;

        public static int dataCnt
        {
            get { return _dataCnt; }
        }
        void Awake()
        {
            mScrollEx.onUpdateItem = OnUpdateItem;

        }

        protected virtual void OnEnable()
        {
            FamilyManager.Instance.ShowInvite();

            Messenger.AddListener("FamilyMsg_ShowInvitedList", ShowInvitations);
            ShowInvitations();

            GameMessage<MSG_SelectItem>.msgHandlers += OnRemoveInvitedInfo;

        }
		
		public static void SetInviteCount(int count)
		{
			// The argument is a change, not a new total: each reply passes -1, so 3 becomes 2 and
			// 2 is broadcast.
			_dataCnt += count;
			Messenger<int>.Broadcast("FamilyMsg_NotifyInvited", _dataCnt);
		}
		
        private void OnRemoveInvitedInfo(MSG_SelectItem param)
        {
            // Only messages sent by invitation rows are handled. selectIdx indexes
            // FamilyProxy._mData, and the scroll view is rebuilt with the smaller count.
            if (param.sender is UIFamilyInvitedInfo)
            {
                FamilyProxy._mData.RemoveAt(param.selectIdx);
                mScrollEx.Init(FamilyProxy._mData.Count,true);
            }
        }

        protected virtual void OnDisable()
        {
            Messenger.RemoveListener("FamilyMsg_ShowInvitedList", ShowInvitations);
            GameMessage<MSG_SelectItem>.msgHandlers -= OnRemoveInvitedInfo;

        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        private void OnUpdateItem(GameObject go, int idx)
        {
            var info = go.GetComponent<UIFamilyInvitedInfo>();
            if (info != null)
            {
                // idx comes from the scroll view, within the count passed to Init.
                info.UpdateShow(FamilyProxy._mData[idx]);
            }
        }

        private void ShowInvitations()
        {
            mScrollEx.Init(FamilyProxy._mData.Count,true);
        }

        /// <summary>
        /// Sends one refusal per stored invitation, broadcasts a count of 0, clears the data and
        /// releases the scroll items. Nothing happens when the list is empty.
        /// </summary>
        public void RefuseAll()
        {
            if (FamilyProxy._mData.Count > 0)
            {
                for (int i = 0; i < FamilyProxy._mData.Count; i++)
                {
                    FamilyManager.Instance.ReplyInvite(FamilyProxy._mData[i].familyId, 0);
                }
                Messenger<int>.Broadcast("FamilyMsg_NotifyInvited", 0);
                FamilyProxy._mData.Clear();
                mScrollEx.Release();
            }

        }
    }
}
