/*
 * Drives the inbox panel. On enable it asks MailManager for the mail list and rebuilds the row
 * list when Key_SyncMailList arrives. When Key_SyncMail arrives it shows the chosen mail's sender,
 * text, currency and attachment items. Button clicks are dispatched by the clicked object's name,
 * and claim, delete and delete-all confirmations reach their handlers through the MsgCallBack
 * keys. The id shown last by SetMailBox is kept in mid and is the target of every single-mail
 * action. Listeners added in RegMsg on enable are removed in UnRegMsg on disable, so the panel
 * reacts only while it is active.
 */
using Engine;
using Relations;
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIMailRecentContacts : MonoBehaviour
{
    /// <summary>
    /// Keys that tie a message box to its handler; RegMsg registers DelAllMail, DelMail and
    /// PullDown under them.
    /// </summary>
    private const string MsgCallBack = "DelAllMail";
    private const string MsgCallBackPull = "PullDownAll";
    private const string MsgCallBackPullDown = "PullDown";
    private const string MsgCallBackDel = "DelMail";

    public ScrollViewExtension scrollViewEx;
    /// <summary>
    /// Rows behind the scroll view, rebuilt by UpdateChatItem and read by index in OnUpdateItem.
    /// </summary>
    private List<MailSimple> _mRecentContacts = new List<MailSimple>();
    /// <summary>
    /// gameObject name of the last clicked row; OnUpdateItem compares each row's id with it to flag
    /// the selected row.
    /// </summary>
    private string _selectTarget = null;

    /// <summary>
    /// When set, UpdateChatItem puts this mail first in the list; OnEnable clears it.
    /// </summary>
    public static MailSimple InitTarget = null;

    public UIBase mBase;

    public GameObject mMailBox;

    public UILabel mMailBoxName;
    public UILabel mMailBoxTitle;
    public UILabel mMailBoxText;
    public UIGrid mGrid;

    public UISprite mMoneySprite;
    public UILabel mNumMoney;
    public GameObject mMoneyBox;

    public UIButton mPullDownMailAndDel;

    public GameObject mChatTips;

    public GameObject mFujian;

    public UILabel mMailNun;

    /// <summary>
    /// Ids whose attachments were requested; PullDown keeps at most one, and OnPullDown marks each
    /// as claimed.
    /// </summary>
    List<int> mPullMailVector = new List<int>();

    public int mMaxMailNum = 40;//最大收件箱数

    public UIToggle mUISend;
    public GameObject mhuifu;

    /// <summary>
    /// Id of the mail on display, set by SetMailBox and used by PullDown, DelMail, OnNewMsgText and
    /// the reply case.
    /// </summary>
    int mid = 0;

    /// <summary>
    /// Row set by OnSelctContactItem and then updated by SetMailBox and OnPullDown.
    /// </summary>
    UIMailRecentContactItem mSelectItem;

    void OnEnable()
    {

        RegMsg();

        // Registration comes first so that the Key_SyncMailList following this request reaches
        // UpdateChatItem.
        MailManager.Instance.RequestMailList(MailManager.MailType.emMAIL_OTHERTYPE);

        InitTarget = null;

        mMailBox.SetActive(false);

        IsMaxMailNum();
    }

    void OnDisable()
    {
        UnRegMsg();

        _selectTarget = string.Empty;
        _mRecentContacts.Clear();

        //发信息有未读邮件
        Messenger<bool>.Broadcast("Key_SetIsMailSP", MailManager.Instance.HaveNoReadMail());
    }

    private void RegMsg()
    {
        UIManager.Instance.AddMessageBoxListener(MsgCallBack, DelAllMail);
        UIManager.Instance.AddMessageBoxListener(MsgCallBackDel, DelMail);
        UIManager.Instance.AddMessageBoxListener(MsgCallBackPullDown, PullDown);

        Messenger.AddListener("Key_SyncMailList", UpdateChatItem);
        Messenger<int>.AddListener("Key_SyncMail", SetMailBox);
        Messenger.AddListener("Key_SyncNewMailText", OnNewMsgText);
        Messenger.AddListener("Key_SyncPullDown", OnPullDown);

        // The scroll view calls OnUpdateItem to fill each visible row from _mRecentContacts.
        scrollViewEx.onUpdateItem = OnUpdateItem;

        GameMessage<MSG_SelectItem>.msgHandlers += OnSelctContactItem;
    }

    void OnSelctContactItem(MSG_SelectItem param)
    {
        // The cast skips selection messages from other senders, including the one UpdateChatItem
        // sends with this panel as sender.
        UIMailRecentContactItem item = param.sender as UIMailRecentContactItem;
        if (item != null)
        {
            _selectTarget = item.gameObject.name;
            mSelectItem = item;

            mMailBox.SetActive(false);

            // A cached detail is shown at once through the Key_SyncMail handler, SetMailBox;
            // otherwise the mail is requested from MailManager.
            if (MailManager.Instance.GetMailDetail(item.mid) != null)
                Messenger<int>.Broadcast("Key_SyncMail", item.mid);
            else
            {
                MailManager.Instance.RequestMail(item.mid);
            }
        }
    }
    private void SetMoneySprite(eCurrencyType type)
    {
        mMoneySprite.spriteName = UIHelper.GetMoneySpriteName((int)type);
    }

    void SetMailBox(int id)
    {
        mid = id;

        MailSimple ms = MailManager.Instance.GetMailSimple(id);
        MailDetail mailDetail = MailManager.Instance.GetMailDetail(id);

        // Both summary and detail are needed; with either one missing nothing is shown, although
        // mid is already updated.
        if (ms == null || mailDetail == null)
            return;

        // Marks the mail read; SetMailNum counts state 0 as unread, so the counter below already
        // reflects this mail.
        ms.state = 1;

        mSelectItem.UpdateMailBox(ms);
        mSelectItem.UpdatePortrait(ms);
        SetMailNum();

        // Type 0 mail gets no reply button, which matches the huifu case in OnClickEvent ignoring
        // type 0.
        if (ms.type == 0)
            mhuifu.SetActive(false);
        else
            mhuifu.SetActive(true);


        //发信息有未读邮件
        Messenger<bool>.Broadcast("Key_SetIsMailSP", MailManager.Instance.HaveNoReadMail());

        mMailBox.SetActive(true);
        mMailBoxName.text = ms.sender;
      


        // Type 0 text is shown as is, while any other type goes through
        // ChatManager.getFilterString first.
        if (ms.type == 0)
        {
            mMailBoxTitle.text = ms.caption;
            mMailBoxText.text = mailDetail.content;
        }
        else
        {
            mMailBoxTitle.text = ChatManager.getFilterString(ms.caption);
            mMailBoxText.text = ChatManager.getFilterString(mailDetail.content);
        }

        UIMailContacts.zsSelectName = "";


        if (mailDetail.dwCurrencyCount > 0)
        {
            SetMoneySprite((eCurrencyType)mailDetail.dwCurrencyType);
         
            mNumMoney.text = mailDetail.dwCurrencyCount.ToString();
            mMoneyBox.SetActive(true);
        }
        else
        {
            mMoneyBox.SetActive(false);
        }

        // Label and name change together because OnClickEvent dispatches on the name: "lingqu"
        // claims the attachments, "shanchu" asks to delete.
        if (mailDetail.dwCurrencyCount > 0 || mailDetail.itemCount > 0)
        {
            mPullDownMailAndDel.transform.GetChild(0).GetComponent<UILabel>().text = "領 取";
            mFujian.SetActive(true);
            mPullDownMailAndDel.name = "lingqu";
        }
        else
        {
            mPullDownMailAndDel.transform.GetChild(0).GetComponent<UILabel>().text = "刪 除";
            mPullDownMailAndDel.name = "shanchu";
            mFujian.SetActive(false);
        }

        // Every slot is hidden first, so slots left from a mail with more attachments stay hidden;
        // after a 3-item mail, a 1-item mail reuses slot 0 and leaves slots 1 and 2 hidden.
        for (int i = 0; i < mGrid.transform.childCount; ++i)
            mGrid.GetChild(i).gameObject.SetActive(false);

        for (int i = 0; i < mailDetail.itemCount; i++)
        {
            UIPropItem propItem;
            // Slots are reused by index, and a new prop item is fetched under the grid only when
            // no child exists at that index.
            if (mGrid.GetChild(i) == null)
                propItem = UIPropItemMgr.Instance.GetPropItem(mBase, mGrid.transform, Vector3.zero, "", "NGUI", true);
            else
                propItem = mGrid.GetChild(i).GetComponent<UIPropItem>();

            propItem.gameObject.SetActive(true);

            Item item = ItemSetting.CreateItem(new ItemIndex
            {
                nGenre = mailDetail.arryItem[i].byGenre,
                nDetailType = mailDetail.arryItem[i].wDetail,
                nParticular = mailDetail.arryItem[i].wParticular,
                nLevel = mailDetail.arryItem[i].byLevel
            });

            // A slot whose item cannot be created stays active but is not initialized.
            if (item != null)
            {
                item.count = mailDetail.arryItem[i].wCount;
                propItem.Init(item, 0, 2u, null);
                propItem.FastSetClickDefault(null);
            }
        }

        mGrid.Reposition();
    }

    /// <summary>
    /// 领取当前邮件附件
    /// </summary>
    void PullDown(bool isOk)
    {
        // isOk is false when the confirmation was declined; the lingqu click calls this with true
        // directly.
        if (!isOk)
            return;

        MailDetail mailDetail = MailManager.Instance.GetMailDetail(mid);

        if (mailDetail == null)
            return;

        // Only mail with currency or items is claimed; its id is kept so OnPullDown can mark it
        // once Key_SyncPullDown arrives.
        if (mailDetail.dwCurrencyCount > 0 || mailDetail.itemCount > 0)
        {
            MailManager.Instance.RequestPullDownMail(mid);
            mPullMailVector.Clear();
            mPullMailVector.Add(mid);
        }
    }

    void DelMail(bool isOk)
    {
        if (!isOk)
            return;

        MailDetail mailDetail = MailManager.Instance.GetMailDetail(mid);

        if (mailDetail == null)
            return;

        // Deletion is refused while the mail still holds currency or items; the server request and
        // local removal both run before the list and counter are rebuilt.
        if (mailDetail.dwCurrencyCount == 0 && mailDetail.itemCount == 0)
        {
            MailManager.Instance.RequestDeleteMail(mid);
            MailManager.Instance.DelMail(mid);
            mMailBox.SetActive(false);
            UpdateChatItem();

            //设置邮箱数量
            SetMailNum();

            UIManager.Instance.PushScreenTip("刪除成功");

        }
        else
            UIManager.Instance.PushScreenTip("刪除失敗，郵件有附件不能刪除");
    }

    void DelAllMail(bool isOk)
    {

        if (isOk)
        {
            bool isDel = false;

            List<int> simple = MailManager.Instance.GetMailList();

            foreach (int val in simple)
            {
                MailSimple ms = MailManager.Instance.GetMailSimple(val);
                // This test uses the summary's IsItem flag rather than the detail, so mail whose
                // detail was never loaded can still be deleted.
                if (ms != null && ms.IsItem == 0)
                {
                    MailManager.Instance.RequestDeleteMail(val);
                    MailManager.Instance.DelMail(val);
                    isDel = true;
                }
            }

            // The failure tip appears only when no mail qualified.
            if (isDel)
            {
                mMailBox.SetActive(false);
                UpdateChatItem();

                //设置邮箱数量
                SetMailNum();

                UIManager.Instance.PushScreenTip("刪除成功");
            }
            else
                UIManager.Instance.PushScreenTip("刪除失敗，郵件有附件不能刪除");

        }
    }



    public void OnClickEvent(GameObject arg0)
    {
        // The clicked object's name holds the action before the first underscore and any arguments
        // after it, e.g. "item_12_0" opens tips for attachment 0 of mail 12.
        string[] param = arg0.name.Split('_');

        switch (param[0])
        {
            case "Alllingqu"://一键领取
                // Claiming every attachment goes straight to MailManager with no confirmation.
                MailManager.Instance.RequestAllAttach();
                return;
            case "lingqu"://领取
                // Claiming skips the message box and applies to the mail in mid.
                PullDown(true);
                return;
            case "shanchu"://删除
                UIManager.Instance.ShowMessageBox("您確定要刪除郵件？", MsgCallBackDel);
                return;

            case "item":
                {
                    // Both parts must be present and numeric, otherwise indexing or int.Parse
                    // throws.
                    int id = int.Parse(param[1]);
                    int itemIndex = int.Parse(param[2]);

                    MailDetail mailDetail = MailManager.Instance.GetMailDetail(id);

                    if (mailDetail == null)
                        return;

                    Item item = ItemSetting.CreateItem(new ItemIndex
                    {
                        nGenre = mailDetail.arryItem[itemIndex].byGenre,
                        nDetailType = mailDetail.arryItem[itemIndex].wDetail,
                        nParticular = mailDetail.arryItem[itemIndex].wParticular,
                        nLevel = mailDetail.arryItem[itemIndex].byLevel
                    });

                    if (item != null)
                        UIManager.Instance.ShowTips(item);
                }
                return;
            case "delall":
                // Either message routes the confirmation to DelAllMail through MsgCallBack; only
                // the wording changes when unread mail exists.
                if (MailManager.Instance.HaveNoReadMail())
                    UIManager.Instance.ShowMessageBox("郵件中還有未讀郵件，您確定要刪除所有沒有附件的郵件？", MsgCallBack);
                else
                    UIManager.Instance.ShowMessageBox("您確定要刪除所有沒有附件的郵件？", MsgCallBack);
                return;
            case "huifu":

                //通过邮箱ID 寻找对应邮箱
                MailSimple maild = MailManager.Instance.GetMailSimple(mid);

                if (maild == null)
                    return;

                if (maild.type == 0)//类型系统
                    return;

                //设置发件人名字
                UIMailContacts.zsSelectName = maild.sender;

                // The sender's name has been stored in UIMailContacts.zsSelectName before the send
                // toggle is switched on; SetMailBox clears it each time a mail is shown.
                mUISend.value = true;

                return;
        }
    }

    /// <summary>
    /// Removes the same listeners and handlers RegMsg adds; the two must stay in step, or a
    /// disabled panel keeps receiving messages.
    /// </summary>
    void UnRegMsg()
    {
        Messenger.RemoveListener("Key_SyncMailList", UpdateChatItem);
        Messenger<int>.RemoveListener("Key_SyncMail", SetMailBox);
        Messenger.RemoveListener("Key_SyncNewMailText", OnNewMsgText);
        Messenger.RemoveListener("Key_SyncPullDown", OnPullDown);

        UIManager.Instance.RemoveMessageBoxListener(MsgCallBack, DelAllMail);
        UIManager.Instance.RemoveMessageBoxListener(MsgCallBackDel, DelMail);
        UIManager.Instance.RemoveMessageBoxListener(MsgCallBackPullDown, PullDown);

        GameMessage<MSG_SelectItem>.msgHandlers -= OnSelctContactItem;
    }

    // 刷新联系人列表
    private void UpdateChatItem()
    {
        List<int> simple = MailManager.Instance.GetMailList();

        _mRecentContacts.Clear();

        if (InitTarget != null)
        {
            _mRecentContacts.Add(InitTarget);
        }

        // Mail is keyed by time. On a clash, the key is pushed forward by a growing offset until it
        // is free, e.g. two mails at 100 become 100 and 101; the stored MailSimple keeps its time.
        Dictionary<int, MailSimple> mail = new Dictionary<int, MailSimple>();

        // The offset is not reset per mail, so later clashes step further: mails at 100, 100, 100
        // get keys 100, 101 and 102, and the offset is then 3.
        int timeOffset = 1;

        foreach (int val in simple)
        {
            MailSimple ms = MailManager.Instance.GetMailSimple(val);
            int time = ms.time;
            while (mail.ContainsKey(time))
            {
                time += timeOffset;
                timeOffset++;
            }

            mail[time] = ms;
        }


        // Keys are copied in the dictionary's enumeration order and appended from the last key to
        // the first; no sort by time happens here.
        List<int> key = new List<int>(mail.Keys);

        for (int i = mail.Count - 1; i >= 0; i--)
        {
            _mRecentContacts.Add(mail[key[i]]);
        }

        // With no rows, the empty tip is shown and its first two children are enabled.
        if (_mRecentContacts.Count == 0)
        {
            mChatTips.SetActive(true);
            mChatTips.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "您暫時沒有可領取的郵件";
            mChatTips.transform.GetChild(0).gameObject.SetActive(true);
            mChatTips.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            mChatTips.SetActive(false);
        }

        // Init gets only the row count; rows are filled as they show through OnUpdateItem.
        scrollViewEx.Init(_mRecentContacts.Count);

        // The message carries this panel as sender, so OnSelctContactItem here ignores it; other
        // MSG_SelectItem handlers get index 0.
        GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem()
        {
            sender = this,
            selectIdx = 0
        });

        scrollViewEx.mScrollView.ResetPosition();
    }

    private void OnNewMsg()
    {
        mMailBox.SetActive(false);
        _mRecentContacts.Clear();
    }

    //需要刷新当前玩家的会话--------------------------
    private void OnNewMsgText()
    {
        // Hides the shown mail and requests mid again from MailManager.
        mMailBox.SetActive(false);
        MailManager.Instance.RequestMail(mid);
    }

    /// <summary>
    /// 领取返回刷新
    /// </summary>
    void OnPullDown()
    {
        // A missing summary or detail returns early, which also skips the refresh at the end.
        for (int i = 0; i < mPullMailVector.Count; i++)
        {
            int iD = mPullMailVector[i];

            MailDetail mailDetail = MailManager.Instance.GetMailDetail(iD);

            if (mailDetail == null)
                return;

            MailSimple ms = MailManager.Instance.GetMailSimple(iD);

            if (ms == null)
                return;

            // Clearing the attachment flag lets DelAllMail treat the mail as deletable.
            ms.IsItem = 0;

            mSelectItem.UpdateMailItem(ms);
        }

        OnNewMsgText();
    }

    void OnDelMail()
    {
        UIManager.Instance.PushScreenTip("刪除郵件成功");
        OnNewMsgText();
    }

    void OnUpdateItem(GameObject arg, int index)
    {
        UIMailRecentContactItem chatItem = arg.GetComponent<UIMailRecentContactItem>();
        if (chatItem != null)
        {
            // The second argument flags whether this row matches the selected target.
            chatItem.UpdateContent(_mRecentContacts[index], _mRecentContacts[index].id.Equals(_selectTarget));
        }
    }
    /// <summary>
    /// Shows unread over total, e.g. 3 mails with state 0 out of 10 gives "3/10"; ids with no
    /// summary count toward the total only.
    /// </summary>
    void SetMailNum()
    {
        List<int> id = MailManager.Instance.GetMailList();
        if (id == null)
            return;

        int unreadCount = 0;

        foreach (int ms in id)
        {
            MailSimple simple = MailManager.Instance.GetMailSimple(ms);
            if (simple != null && simple.state == 0)
                unreadCount++;
        }
        mMailNun.text = string.Format("{0}/{1}", unreadCount, id.Count);
    }
    //boolIsMaxmailNum  检测邮件数量
    void IsMaxMailNum()
    {
        // The warning shows once the count reaches mMaxMailNum, e.g. 40 or more mails with the
        // default limit; it only informs and deletes nothing.
        List<int> id = MailManager.Instance.GetMailList();
        if (id == null)
            return;

        //当收信箱中邮件达到上限
        if (id.Count >= mMaxMailNum)
        {
            //提示本人收信箱中已满，不能收信，请及时清理
            UIManager.Instance.ShowMessageBox("郵箱已滿,無法接收郵件!請刪除多餘郵件", "", eBtnType.Single);
        }
    }
}
