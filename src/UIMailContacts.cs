/*
 * Drives the mail contact picker. It builds a name-keyed list of relations for the chosen tab,
 * feeds the rows to a scroll view, and opens the compose panel for the picked contact. OnEnable
 * subscribes to relation, send-result and selection messages and starts on tab 1. OnChangeShowType
 * rebuilds through Refresh, which fills the static _friendContacts dictionary and initialises the
 * scroll view with its count. A row selection arrives as MSG_SelectItem and sets the recipient
 * label; Send checks the title, body and funds before passing that recipient to MailManager, and
 * SendResult then resets the form or reports the failure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Relations;
using UnityEngine;

public class UIMailContacts : MonoBehaviour
{
    public UILabel lblNumber;
    public ScrollViewExtension scrollViewEx;
    public UILabel curTabLabel;
    public UILabel defaultLabel;
    public GameObject relationTab;
    /// <summary>
    /// The values 1, 2 and 3 pick all friends, family friends and the blacklist in CachedShowList.
    /// Any other value leaves the previous list in place.
    /// </summary>
    private int _showType;
    public GameObject UiInput;
    public UILabel UiName;
    public UILabel UiTitle;
    public UILabel UiText;
    public GameObject mChatTips;
    public UIInput mInputTilet;
    public UIInput mInputText;
    /// <summary>
    /// This is static, so every instance shares one list. It is keyed by name, so duplicate names
    /// collapse and the later relation wins.
    /// </summary>
    private static Dictionary<string, RelationContactData> _friendContacts = new Dictionary<string, RelationContactData>();
    /// <summary>
    /// OnUpdateItem compares against this value and draws the row whose contact name matches it as
    /// selected.
    /// </summary>
    public static string zsSelectName = "";

    public void Refresh()
    {
        this.CachedShowList();
        // The count is shown against a fixed maximum of 99.
        this.lblNumber.text = string.Format("({0}/{1})",  _friendContacts.Count,  99);
        this.scrollViewEx.Init(_friendContacts.Count, true);
        this.scrollViewEx.mScrollView.ResetPosition();
        Messenger<bool>.Broadcast(MessengerKeyDefine.NotifyChatTips, true);
    }

    public void ShowTab()
    {
        this.relationTab.SetActive(true);
    }

    public void CloseTab()
    {
        this.relationTab.SetActive(false);
    }

    /// <summary>
    /// strTp must parse as an integer or int.Parse throws. The tab menu closes before the rebuild,
    /// and the label then shows the chosen tab's text.
    /// </summary>
    public void OnChangeShowType(string strTp, string value)
    {
        this._showType = int.Parse(strTp);
        this.relationTab.SetActive(false);
        this.Refresh();
        this.curTabLabel.text = value;
    }

    private void CachedShowList()
    {
        switch (this._showType)
        {
            case 1:
                this.OnShowAllFriends();
                break;
            case 2:
                this.OnShowFamilyFriendsList();
                break;
            case 3:
                this.OnShowBlocList();
                break;
        }
    }

    private void OnShowBlocList()
    {
        List<KRelationList.RoleRelation> relationByType = KRelationList.Instance.GetRelationByType(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST);
        _friendContacts.Clear();
        for (int i = 0; i < relationByType.Count; i++)
        {
            RelationContactData data = UIRelationsMain.ParseRelationData(relationByType[i]);
            _friendContacts[data.name] = data;
        }
    }

    private void OnShowFamilyFriendsList()
    {
        List<KRelationList.RoleRelation> relationByType = KRelationList.Instance.GetRelationByType(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
        _friendContacts.Clear();
        KRelationList.RoleRelation info = null;
        int count = relationByType.Count;
        for (int i = 0; i < count; i++)
        {
            info = relationByType[i];
            // Keeps bound friends with nRole 0 whose kin name equals the player's own family name.
            if ((info.nRole == 0) && info.info.szKinName.Equals(FendeDex.FamilyManager.Instance.SelfFamily.Name))
            {
                RelationContactData data = UIRelationsMain.ParseRelationData(relationByType[i]);
                _friendContacts[data.name] = data;
            }
        }
    }

    private void OnShowAllFriends()
    {
        List<KRelationList.RoleRelation> relationByType = KRelationList.Instance.GetRelationByType(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
        _friendContacts.Clear();
        KRelationList.RoleRelation info = null;
        int count = relationByType.Count;
        for (int i = 0; i < count; i++)
        {
            info = relationByType[i];
            // Only entries with nRole 0 are listed.
            if (info.nRole == 0)
            {
                RelationContactData data = UIRelationsMain.ParseRelationData(relationByType[i]);
                _friendContacts[data.name] = data;
            }
        }
        // While the compose panel is hidden, the tips object is shown with its hint label (child
        // 2, then its child 0) set and children 0 and 1 switched on. These child indices depend on
        // the prefab layout.
        if (!this.UiInput.activeSelf)
        {
            this.mChatTips.SetActive(true);
            this.mChatTips.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "點擊選中左側好友發郵件";
            this.mChatTips.transform.GetChild(1).gameObject.SetActive(true);
            this.mChatTips.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A dictionary has no index, so the enumerator is stepped i+1 times to reach entry i, which
    /// costs time linear in the row index. An index at or past Count updates nothing. Rows are
    /// filled with IsMail true, so their outlines stay hidden.
    /// </summary>
    private void OnUpdateItem(GameObject arg0, int i)
    {
        UIContactItem contactItem = arg0.GetComponent<UIContactItem>();
        Dictionary<string, RelationContactData>.Enumerator enumerator = _friendContacts.GetEnumerator();
        for (int k = 0; k <= i; k++)
        {
            if ((k < _friendContacts.Count) && enumerator.MoveNext())
            {
                if (k == i)
                {
                    if (zsSelectName == enumerator.Current.Value.name)
                    {
                        contactItem.UpdateContent(enumerator.Current.Value, true, true);
                        continue;
                    }
                    if (_friendContacts != null)
                    {
                        contactItem.UpdateContent(enumerator.Current.Value, false, true);
                    }
                }
            }
        }
    }

    private void OnEnable()
    {
        UIEventListener.Get(this.mInputTilet.gameObject).onSelect += new UIEventListener.BoolDelegate(this.OnMailSelectSend);
        UIEventListener.Get(this.mInputText.gameObject).onSelect += new UIEventListener.BoolDelegate(this.OnMailSelectSend);
        Messenger<int>.AddListener(MessengerKeyDefine.AddRelation, new Callback<int>(this.OnRelationDirty));
        Messenger<int>.AddListener(MessengerKeyDefine.DelRelation, new Callback<int>(this.OnRelationDirty));
        Messenger<int, int>.AddListener("Key_SyncSendMailResult", new Callback<int, int>(this.SendResult));
        GameMessage<MSG_SelectItem>.msgHandlers += new GameMessage<MSG_SelectItem>.OnGameMessageHandler(this.OnSelectContact);
        // The row callback is set before OnChangeShowType runs Refresh, which initialises the
        // scroll view.
        this.scrollViewEx.onUpdateItem = new UnityEngine.Events.UnityAction<GameObject, int>(this.OnUpdateItem);
        this.OnChangeShowType("1", this.defaultLabel.text);
    }

    private void OnSelectContact(MSG_SelectItem param)
    {
        UIContactItem sender = param.sender as UIContactItem;
        if (sender != null)
        {
            // Reads the name from the row's third child label rather than from the message, so it
            // depends on the row prefab's child order. This text becomes the recipient that Send
            // uses.
            string contactName = sender.transform.GetChild(2).GetComponent<UILabel>().text;
            this.SetInput(contactName);
        }
    }

    private void SetInput(string name)
    {
        this.mChatTips.SetActive(false);
        this.UiInput.SetActive(true);
        this.UiName.text = name;
    }

    private void OnDisable()
    {
        UIEventListener.Get(this.mInputTilet.gameObject).onSelect -= new UIEventListener.BoolDelegate(this.OnMailSelectSend);
        UIEventListener.Get(this.mInputText.gameObject).onSelect -= new UIEventListener.BoolDelegate(this.OnMailSelectSend);
        Messenger<int>.RemoveListener(MessengerKeyDefine.AddRelation, new Callback<int>(this.OnRelationDirty));
        Messenger<int>.RemoveListener(MessengerKeyDefine.DelRelation, new Callback<int>(this.OnRelationDirty));
        Messenger<int, int>.RemoveListener("Key_SyncSendMailResult", new Callback<int, int>(this.SendResult));
        GameMessage<MSG_SelectItem>.msgHandlers -= new GameMessage<MSG_SelectItem>.OnGameMessageHandler(this.OnSelectContact);
        this.relationTab.SetActive(false);
    }

    private void OnRelationDirty(int nType)
    {
        // Refreshes only for relation type 2, and only while this object is itself active.
        if (base.gameObject.activeSelf && (nType == 2))
        {
            this.Refresh();
        }
    }

    public void OnClickEvent(GameObject arg0)
    {
        // The part of the button's name before the first underscore picks the action; for example,
        // "send_btn" gives "send". Other names do nothing.
        string[] parts = arg0.name.Split(new char[] { '_' });
        string buttonName = parts[0];
        if ((buttonName != null) && (buttonName == "send"))
        {
            this.Send();
        }
    }

    private void Send()
    {
        // The checks run in order: empty title or body, then either field still holding its prompt
        // text, then funds. The first check that fails stops the send.
        if ((this.UiTitle.text.Length == 0) || (this.UiText.text.Length == 0))
        {
            UIManager.Instance.PushScreenTip("標題和正文不能為空");
        }
        else if ((this.UiTitle.text == "請輸入郵件主題") || (this.UiText.text == "請輸入郵件內容"))
        {
            UIManager.Instance.PushScreenTip("標題和正文不能為空");
        }
        else if (!UIHelper.CheckMoney(3, 500))
        {
            // When CheckMoney(3, 500) fails, the exchange screen opens for the shortfall, which is
            // 500 minus the gold held. With 120 held, it asks for 380.
            UIManager.Instance.ShowDirectExchange(eCurrencyType.EC_TYPE_JINBI, 500 - Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI), null);
        }
        else
        {
            MailManager.Instance.SendMail(this.UiName.text, this.UiTitle.text, this.UiText.text);
        }
    }

    public void OnMailSelectSend(GameObject obj, bool stactus)
    {
        // Fires when either input is selected, whatever the bool. While the title still shows its
        // prompt, both labels and both inputs are cleared so typing starts empty.
        if (this.mInputTilet.value == "請輸入郵件主題")
        {
            this.UiTitle.text = "";
            this.UiText.text = "";
            this.mInputTilet.value = "";
            this.mInputText.value = "";
        }
    }

    public void OnMailSend()
    {
        // Trims one trailing character once the UTF-8 byte count reaches characterLimit, so the
        // limit counts bytes, not characters. With a limit of 30, ten CJK characters take 30 bytes
        // and are cut to nine. A limit of zero or less turns the check off.
        int byteCount = Encoding.UTF8.GetByteCount(this.mInputTilet.value);
        int length = this.mInputTilet.value.Length;
        if ((this.mInputTilet.characterLimit > 0) && (byteCount >= this.mInputTilet.characterLimit))
        {
            this.mInputTilet.value = this.mInputTilet.value.Substring(0, length - 1);
        }
    }

    private void SendResult(int nResult, int nReason)
    {
        // 1 = sent: the prompts are restored to both labels and inputs. 0 = failed, and nReason
        // picks the message; other reasons show nothing.
        if (nResult == 1)
        {
            this.UiTitle.text = "請輸入郵件主題";
            this.UiText.text = "請輸入郵件內容";
            this.mInputTilet.value = "請輸入郵件主題";
            this.mInputText.value = "請輸入郵件內容";
            UIManager.Instance.PushScreenTip("發送郵件成功");
        }
        else if (nResult == 0)
        {
            if (nReason == 1)
            {
                UIManager.Instance.ShowMessageBox("發送郵件失敗,郵件已滿", "", eBtnType.Single, "確定", "取消", "提 示", null);
            }
            else if (nReason == 2)
            {
                UIManager.Instance.ShowMessageBox("發送郵件失敗,收件人錯誤", "", eBtnType.Single, "確定", "取消", "提 示", null);
            }
            else if (nReason == 3)
            {
                UIManager.Instance.ShowMessageBox("發送郵件失敗,金錢不足", "", eBtnType.Single, "確定", "取消", "提 示", null);
            }
            else if (nReason == 4)
            {
                UIManager.Instance.ShowMessageBox("發送郵件失敗,物品錯誤", "", eBtnType.Single, "確定", "取消", "提 示", null);
            }
            else if (nReason == 5)
            {
                UIManager.Instance.ShowMessageBox("發送郵件失敗,幫會金錢不足", "", eBtnType.Single, "確定", "取消", "提 示", null);
            }
        }
    }
}
