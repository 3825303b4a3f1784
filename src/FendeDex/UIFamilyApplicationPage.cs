/*
 * Lists pending family applications in a scroll view and handles bulk replies and the auto-accept
 * toggle. OpenPage asks FamilyManager for the applications and subscribes to
 * FamilyMsg_ShowApplications; the list that arrives there goes to ShowApplicationList, which
 * stores it and sizes the scroll. OnUpdateItem then fills each visible UIFamilyApplicationInfo
 * from that list. A single reply from a row comes back as MSG_SelectItem, and RemoveApplication
 * removes that entry and rebuilds the scroll. Listeners are added in OpenPage and removed in
 * OnDisable.
 */
namespace FendeDex
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class UIFamilyApplicationPage : UIFamilyPageInfo
    {
        /// <summary>
        /// Static, so it is shared by all instances; writes through dataCnt also broadcast the new
        /// value.
        /// </summary>
        private static int _dataCnt;
        private List<FamilyApplicationData> _mAllApplications = null;
        public UIButton acceptAllBtn;
        public UIButton refuseAllBtn;
        public GameObject SelectGO;

        /// <summary>
        /// Sends an accept for each stored applicant. It then clears the list locally by passing
        /// null, which releases the scroll without waiting for a new list.
        /// </summary>
        private void AgreeAllApplication()
        {
            if ((this._mAllApplications != null) && (this._mAllApplications.Count > 0))
            {
                for (int i = 0; i < this._mAllApplications.Count; i++)
                {
                    FamilyManager.Instance.ReplyApplication(this._mAllApplications[i].playerId, 1);
                }
            }
            this.ShowApplicationList(null);
        }

        private void SetAllAgree(bool select)
        {
            this.SelectGO.SetActive(select);
        }

        /// <summary>
        /// The parameter hides the SelectGO field, so the toggle flips whatever object it is given.
        /// The new active state is sent as 1 for on and 0 for off.
        /// </summary>
        public void OnButtonClick(GameObject SelectGO)
        {
            SelectGO.SetActive(!SelectGO.activeSelf);
            FamilyManager.Instance.AutoAgreeAllApply(Convert.ToInt32(SelectGO.activeSelf));
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger<List<FamilyApplicationData>>.RemoveListener("FamilyMsg_ShowApplications", new Callback<List<FamilyApplicationData>>(this.ShowApplicationList));
            GameMessage<MSG_SelectItem>.msgHandlers -= new GameMessage<MSG_SelectItem>.OnGameMessageHandler(this.RemoveApplication);
        }

        public override void OnClickEvent(GameObject argObj)
        {
            // The text before the first underscore in the clicked object's name picks the action;
            // for example "allacp_btn" gives "allacp".
            string[] strArray = argObj.name.Split(new char[] { '_' });
            if (strArray[0] == "allacp")
            {
                this.AgreeAllApplication();
            }
            else if (strArray[0] == "allref")
            {
                this.RefuseAllApplication();
            }
            else
            {
                Debug.LogError("404");
            }
        }

        private void RefuseAllApplication()
        {
            if ((this._mAllApplications != null) && (this._mAllApplications.Count > 0))
            {
                for (int i = 0; i < this._mAllApplications.Count; i++)
                {
                    FamilyManager.Instance.ReplyApplication(this._mAllApplications[i].playerId, 0);
                }
            }
            this.ShowApplicationList(null);
        }

        /// <summary>
        /// Only messages sent by application rows are handled, and selectIdx is used directly as a
        /// position in _mAllApplications before the scroll is rebuilt with the new count.
        /// </summary>
        private void RemoveApplication(MSG_SelectItem item)
        {
            if (item.sender is UIFamilyApplicationInfo)
            {
                this._mAllApplications.RemoveAt(item.selectIdx);
                base.InitScrollContent(this._mAllApplications.Count, 0);
            }
        }

        protected override void OnUpdateItem(GameObject arg, int idx)
        {
            UIFamilyApplicationInfo component = arg.GetComponent<UIFamilyApplicationInfo>();
            if (component != null)
            {
                component.UpdateShow(this._mAllApplications[idx]);
            }
        }

        public override void OpenPage()
        {
            FamilyManager.Instance.ShowApplications();
            Messenger<List<FamilyApplicationData>>.AddListener("FamilyMsg_ShowApplications", new Callback<List<FamilyApplicationData>>(this.ShowApplicationList));
            GameMessage<MSG_SelectItem>.msgHandlers += new GameMessage<MSG_SelectItem>.OnGameMessageHandler(this.RemoveApplication);
            // Going through the property resets the shared count to 0 and broadcasts
            // FamilyMsg_NotifyApplication with 0.
            dataCnt = 0;
            this.SetAllAgree(Convert.ToBoolean(base.family.AutoAgreeAllApply));
        }

        private void ShowApplicationList(List<FamilyApplicationData> dataList)
        {
            this._mAllApplications = dataList;
            // A null or empty list releases the scroll content instead of initialising it with
            // zero rows.
            if ((dataList != null) && (dataList.Count > 0))
            {
                base.InitScrollContent(this._mAllApplications.Count, 0);
            }
            else
            {
                base.scrollExtension.Release();
            }
            // Both bulk buttons share one right check, made again each time a list arrives.
            this.acceptAllBtn.isEnabled = this.refuseAllBtn.isEnabled = FamilyHelper.CheckSelfMemberRight((int) FamilyRights.ApproveApplication);
        }

        public static int dataCnt
        {
            get
            {
                return _dataCnt;
            }
            set
            {
                _dataCnt = value;
                Messenger<int>.Broadcast("FamilyMsg_NotifyApplication", value);
            }
        }
    }
}
