/*
 * Shows one pending family application row and lets the viewer accept or refuse it. UpdateShow
 * stores the data, fills the labels, and greys out and disables both buttons unless the viewer
 * held the approve right when the item woke. A click, or an accept-all or refuse-all message
 * received while the item is enabled, goes through OnReplyApplication. That method shows a tip,
 * sends the reply to FamilyManager and raises MSG_SelectItem with this row's index so the owning
 * page can drop the row.
 */
namespace FendeDex
{
    using UnityEngine;

    public class UIFamilyApplicationInfo : ScrollerViewItem
    {
        [SerializeField]
        private UIMainGeneralItem _mAcceptBtn;
        /// <summary>
        /// Stays null until UpdateShow runs, so a click or broadcast before then does nothing.
        /// </summary>
        private FamilyApplicationData? _mData = null;
        [SerializeField]
        private UISprite _mFactionSpr;
        [SerializeField]
        private UILabel _mLevelLabel;
        [SerializeField]
        private UILabel _mNameLabel;
        [SerializeField]
        private UIMainGeneralItem _mRefuseBtn;
        [SerializeField]
        private UILabel _mPointLabel;
        /// <summary>
        /// Cached in Awake so SetBtnState can turn off hit testing as well as the tint.
        /// </summary>
        private BoxCollider _mAcceptBtnBoxCol;
        private BoxCollider _mRefuseBtnBoxCol;
        /// <summary>
        /// Read once in Awake, so a later change of the viewer's rights is not seen by this item.
        /// </summary>
        private bool _mSelfRight;

        protected override void Awake()
        {
            base.Awake();
            this._mAcceptBtnBoxCol = this._mAcceptBtn.GetComponent<BoxCollider>();
            this._mRefuseBtnBoxCol = this._mRefuseBtn.GetComponent<BoxCollider>();
            this._mSelfRight = FamilyHelper.CheckSelfMemberRight((int) FamilyRights.ApproveApplication);
        }

        public void OnClickAcceptBtn()
        {
            this.OnReplyApplication(1);
        }

        public void OnClickRefuseBtn()
        {
            this.OnReplyApplication(0);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger.RemoveListener("FamilyMsg_AcceptAllApplication", new Callback(this.OnClickAcceptBtn));
            Messenger.RemoveListener("FamilyMsg_RefuseAllApplication", new Callback(this.OnClickRefuseBtn));
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Paired with the removals in OnDisable, so only enabled rows answer the
            // FamilyMsg_AcceptAllApplication and FamilyMsg_RefuseAllApplication broadcasts, each
            // replying for its own data.
            Messenger.AddListener("FamilyMsg_AcceptAllApplication", new Callback(this.OnClickAcceptBtn));
            Messenger.AddListener("FamilyMsg_RefuseAllApplication", new Callback(this.OnClickRefuseBtn));
        }

        /// <summary>
        /// arg is passed on as the reply code: 1 accepts, and any other value shows the refuse tip
        /// and is sent unchanged.
        /// </summary>
        private void OnReplyApplication(int arg)
        {
            if (this._mData.HasValue)
            {
                if (arg == 1)
                {
                    UIManager.Instance.PushScreenTip(string.Format(StringsMgr.GetString("C_STR_FAMILY_AcceptApplication"), this._mData.Value.szName));
                }
                else
                {
                    UIManager.Instance.PushScreenTip(string.Format(StringsMgr.GetString("C_STR_FAMILY_RefuseApplication"), this._mData.Value.szName));
                }
                FamilyManager.Instance.ReplyApplication(this._mData.Value.playerId, arg);
                // The application page's RemoveApplication removes the list entry at this index
                // and rebuilds the scroll, so the index has to match the row's position in that
                // list.
                GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem { sender = this, selectIdx = this.index });
            }
        }

        private void SetBtnState(bool state)
        {
            // true gives white icons and clickable buttons; false gives grey icons with the
            // colliders off, so clicks no longer reach the handlers.
            Color color = state ? Color.white : Color.gray;
            this._mAcceptBtn.mIcon.color = color;
            this._mRefuseBtn.mIcon.color = color;
            this._mAcceptBtnBoxCol.enabled = state;
            this._mRefuseBtnBoxCol.enabled = state;
        }

        public void UpdateShow(FamilyApplicationData data)
        {
            this._mData = new FamilyApplicationData?(data);
            this._mFactionSpr.spriteName = UIHelper.GetJobSmallIcon(data.faction);
            this._mNameLabel.text = data.szName;
            this._mLevelLabel.text = data.level.ToString();
            this._mPointLabel.text = data.battlePoint.ToString();
            this.SetBtnState(this._mSelfRight);
        }
    }
}
