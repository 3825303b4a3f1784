/*
 * Builds the received-mail list and detail pane. UIMailRecvView keeps a pool of UIMailRecvItem
 * rows cloned from a hidden template, fills one per id from MailManager on Key_SyncMailList, and
 * shows the chosen mail's sender, title and content. A row's toggle calls back with its mail id,
 * which Set resolves; when the detail is not cached, Set requests it and Key_SyncMail calls Set
 * again. Listeners are added in Awake and removed in OnDestroy, so they stay active while the
 * object is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIMailRecvItem : MonoBehaviour
{
    public UISprite spMail;
    public UISprite spNew;
    public UILabel lblSender;
    public UILabel lblTitle;
    public UILabel lblTime;
    public UIToggle toggle;

    int mailId = -1;
    Action<int> onSelect;

    /// <summary>
    /// The summary for the id must exist in MailManager; the stored id is taken from that summary.
    /// </summary>
    public void Set(int mailId, Action<int> onSelect)
    {
        MailSimple mailSimple = MailManager.Instance.GetMailSimple(mailId);
        this.mailId = mailSimple.id;
        this.onSelect = onSelect;

        lblSender.text = mailSimple.sender;
        lblTitle.text = mailSimple.caption;
        lblTime.text = String.Format("{0}天后過期", mailSimple.leftDay);

        EventDelegate.Add(toggle.onChange, OnToggleChange);
    }

    public void DoSelect(bool select)
    {
        toggle.Set(select);
    }

    void OnToggleChange()
    {
        // Only the toggle turning on reports a selection; turning off is ignored.
        if (toggle.value && onSelect != null)
        {
            onSelect(mailId);
        }
    }
}

public class UIMailRecvView : MonoBehaviour
{
    public UIMailRecvItem itemTemplate;
    public UIGrid gridMail;
    public UILabel lblSender;
    public UILabel lblTitle;
    public UILabel lblContent;
    public UILabel lblMailCount;
    public GameObject goEmpty;
    public GameObject goMailInfo;
    public GameObject goNoSelect;
    public UIButton btnReply;
    public UIButton btnRemove;
    public UIButton btnGet;
    public UIButton btnRemoveAll;
    public UIButton btnGetAll;
    public UIScrollView scrollView;

    /// <summary>
    /// Selected mail id, -1 before any choice; it is kept across list rebuilds so the same row is
    /// toggled again.
    /// </summary>
    int mailId = -1;

    List<UIMailRecvItem> mailItems = new List<UIMailRecvItem>();

    void Awake()
    {
        goMailInfo.SetActive(false);
        itemTemplate.gameObject.SetActive(false);

        EventDelegate.Add(btnReply.onClick, OnBtnReply);
        EventDelegate.Add(btnRemove.onClick, OnBtnRemove);
        EventDelegate.Add(btnGet.onClick, OnBtnGet);
        EventDelegate.Add(btnRemoveAll.onClick, OnBtnRemoveAll);
        EventDelegate.Add(btnGetAll.onClick, OnBtnGetAll);
        Messenger.AddListener("Key_SyncMailList", OnRreshMailList);
        Messenger<int>.AddListener("Key_SyncMail", OnRefreshMail);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("Key_SyncMailList", OnRreshMailList);
        Messenger<int>.RemoveListener("Key_SyncMail", OnRefreshMail);
    }

    void OnEnable()
    {
        scrollView.ResetPosition();
    }

    // mailId : 选中的邮件
    public void Set(int mailId)
    {
        this.mailId = mailId;

        MailSimple mailSimple = MailManager.Instance.GetMailSimple(mailId);
        MailDetail mailDetail = MailManager.Instance.GetMailDetail(mailId);

        // An id with no summary, such as -1 or a removed mail, hides the detail pane; the
        // no-selection hint appears only when the list has a visible first row.
        if (mailSimple == null)
        {
            if (mailItems.Count > 0 && mailItems[0].gameObject.activeInHierarchy)
                goNoSelect.SetActive(true);
            goMailInfo.gameObject.SetActive(false);
            return;
        }

        // Without the detail, it is requested and the pane stays hidden until OnRefreshMail calls
        // Set again.
        if (mailDetail == null)
        {
            MailManager.Instance.RequestMail(mailId);
            goMailInfo.gameObject.SetActive(false);
            return;
        }

        goMailInfo.gameObject.SetActive(true);
        lblSender.text = mailSimple.sender;
        lblTitle.text = mailSimple.caption;
        lblContent.text = mailDetail.content;
        lblMailCount.text = "共[00ffff]10[-]封，[00ffff]10[-]封未讀";
        btnReply.gameObject.SetActive(false);
        btnGet.gameObject.SetActive(false);
        btnGetAll.gameObject.SetActive(false);
    }

    protected void OnRreshMailList()
    {
        UIMailRecvItem item = null;
        List<int> mailList = MailManager.Instance.GetMailList();

        // Rows are reused by position and cloned only past the pool's end; with 5 pooled rows and
        // 3 mails, rows 3 and 4 are hidden below.
        for (int i = 0; i < mailList.Count; i++)
        {
            if (i < mailItems.Count)
            {
                item = mailItems[i];
            }
            else
            {
                item = itemTemplate.Clone(null) as UIMailRecvItem;
                mailItems.Add(item);
            }
            item.Set(mailList[i], OnToggleMail);
            item.gameObject.SetActive(true);
            item.DoSelect(mailId == mailList[i]);
        }
       
        for (int i=mailList.Count; i<mailItems.Count; ++i)
        {
            mailItems[i].gameObject.SetActive(false);
        }
        if (mailList.Count == 0)
        {
            goEmpty.SetActive(true);
        }
        else
        {
            goEmpty.SetActive(false);
        }
        // Re-applies the current selection so the detail pane matches the rebuilt list.
        Set(this.mailId);
        gridMail.Reposition();
    }

    protected void OnRefreshMail(int mailId)
    {
        Set(mailId);
    }

    void OnToggleMail(int mailId)
    {
        goNoSelect.SetActive(false);
        Set(mailId);
    }

    void OnBtnReply()
    {
    }

    void OnBtnRemove()
    {
        // Removal is requested from the server and applied locally, then the list is rebuilt; Set
        // then finds no summary for the removed id and hides the pane.
        MailManager.Instance.RequestDeleteMail(mailId);
        MailManager.Instance.DelMail(mailId);
        OnRreshMailList();
    }

    void OnBtnRemoveAll()
    {
    }

    void OnBtnGet()
    {
    }

    void OnBtnGetAll ()
    {
    }
}
