/*
 * A family mail page whose scroll list holds recipient groups. OpenPage rebuilds the cached list
 * with two fixed entries, sizes the scroll view to it, subscribes Close to the mail-sent message,
 * and fills the cost icon and amount through family table functions. The scroll view calls
 * OnUpdateItem to bind each visible row to its cached entry. Rows track selection in the shared
 * UIFamilyEmailItem.itemSelected list, and the send button sends one mail per selected row.
 */
namespace FendeDex
{
    using Engine;
    using static Debugger;
    using System.Collections.Generic;
    using UnityEngine;

    public class UIFamilyEmail : UIFamilyPageInfo
    {
        public UIInput mInput;
        public UISprite sendMilMoneyType;
        public UILabel sendMailCost;

        /// <summary>
        /// Recipient groups in the same order as the scroll rows; itemSelected holds indices into
        /// this list.
        /// </summary>
        List<FamilyEmailData> _mCachedItems = new List<FamilyEmailData>();

        public override void OpenPage()
        {
            InitAllItemData();
            InitScrollContent(_mCachedItems.Count, 0);

            // Close both hides the page and removes this listener.
            Messenger.AddListener("FamilyMsg_SendFamilyMail", Close);
            sendMilMoneyType.spriteName = FamilyHelper.CallFamilyTabFunc<string>("GetSendMailMoneySprite");
            sendMailCost.text = FamilyHelper.CallFamilyTabFunc<int>("GetSendMailCost").ToString();
        }

        public void Close()
        {
            gameObject.SetActive(false);
            Messenger.RemoveListener("FamilyMsg_SendFamilyMail", Close);
        }

        protected override void OnUpdateItem(GameObject arg, int idx)
        {
            UIFamilyEmailItem item = arg.GetComponent<UIFamilyEmailItem>();
            if (item != null)
            {
                item.UpdateShow(_mCachedItems[idx]);
            }
        }

        public override void OnClickEvent(GameObject argObj)
        {
            // The clicked object's name is split on '_' and only the first part is matched; a
            // first part of "send" triggers sending.
            string[] name = argObj.name.Split('_');

            switch (name[0])
            {
                case "send":
                    SendEmail();
                    break;
            }
        }

        void SendEmail()
        {
            //发送给选中的人  
            if (UIFamilyEmailItem.itemSelected.Count > 0)
            {
                List<int> itemSelected = UIFamilyEmailItem.itemSelected;
                // Each selected row produces its own mail, carrying that row's mail type and the
                // current input text.
                for (int i = 0, imax = itemSelected.Count; i < imax; ++i)
                {
                    // With empty input, a tip is shown for the selected row and nothing is sent
                    // for it.
                    if (string.IsNullOrEmpty(mInput.value))
                    {
                        UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_UiChat_NoContent"));
                    }
                    else
                    {
                        // Currency type and cost are read from the Lua globals on each send.
                        eCurrencyType curencyType = (eCurrencyType)(int)LuaScriptMgr.Instance.lua.GetNumber("Family.SendFamilyMailyMoneyType");
                        int need = (int)LuaScriptMgr.Instance.lua.GetNumber("Family.SendFamilyMailMoneyCost");
                        int cur = Player.me.GetMyECNum(curencyType);
                        // When the balance is short, the exchange offer asks for the difference
                        // and the method returns, so no further selected rows are sent.
                        if (cur < need)
                        {
                            UIManager.Instance.ShowDirectExchange(curencyType, need - cur);
                            return;
                        }
                        else
                        {
                            FamilyManager.Instance.SendFamilyMail(mInput.value, (int)_mCachedItems[itemSelected[i]].eType);
                            UIManager.Instance.PushScreenTip(StringsMgr.GetString("MailSendSuc"));
                            mInput.value = string.Empty;
                        }
                    }
                }
            }
            else
            {
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("C_STR_CLAN_EMIALSELECTITEM"));
            }
        }

        void InitAllItemData()
        {
            _mCachedItems.Clear();
            CachedDefaultItems();
        }

        void CachedDefaultItems()
        {
            // Entry order matters: index 0 is the All type and index 1 the Manager type, matching
            // the two indices UIFamilyEmailItem treats specially.
            FamilyEmailData data = new FamilyEmailData();
            data.id = 1;
            data.eType = FamilyMailType.All;
            data.strName = StringsMgr.GetString("UITONG_EMAIL_DEF1");
            _mCachedItems.Add(data);

            data = new FamilyEmailData();
            data.id = 2;
            data.strName = StringsMgr.GetString("UITONG_EMAIL_DEF2");
            data.eType = FamilyMailType.Manager;
            _mCachedItems.Add(data);
        }
    }
}
