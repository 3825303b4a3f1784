/*
 * A recent-contact row that extends UIContactItem. It also shows a stranger mark and an unread
 * private-chat count. Selection goes through MSG_SelectItem: a click broadcasts the row's index,
 * and OnSelectItem makes matching rows show as selected. A message from UIFriendRecentContacts
 * with this index is handled as a click.
 */
using System;
using UnityEngine;

public class UIFriendRecentContactItem : UIContactItem
{
    public GameObject objStranger;
    public UILabel chatNumLb;
	public override void UpdateContent(RelationContactData contactData, bool selectThis = false, bool IsMail = false)
    {
        base.UpdateContent(contactData, selectThis,IsMail);
        // A contact counts as a stranger when no bound friend has the same name.
        objStranger.SetActive(IsStranger(contactData.name));

        var is_show_chat_num = false;

        var chat_review = ChatManager.instance.GetPrivateChatReview();
        if (chat_review.ContainsKey(contactData.name))
        {
            int review_num = chat_review[contactData.name];
            // Counts above 99 are capped in the text, so 150 shows "99+". A count of 0, or no
            // entry at all, leaves the badge hidden.
            if (review_num > 99)
            {
                chatNumLb.text = "99+";
                is_show_chat_num = true;
            }
            else if (review_num > 0)
            {
                chatNumLb.text = review_num.ToString();
                is_show_chat_num = true;
            }
        }
        chatNumLb.transform.parent.gameObject.SetActive(is_show_chat_num);
    }

    protected override void OnSelectItem(MSG_SelectItem msg)
    {
        // Uses Unity's object-to-bool conversion: the branch runs only when the sender is a
        // recent-contact row.
        if (msg.sender as UIFriendRecentContactItem)
        {
            selectedObj.SetActive(msg.selectIdx == index);
        }

        if (msg.sender as UIFriendRecentContacts && msg.selectIdx == index)
        {
            // Lets the list select a row by index as if the player had clicked it.
            OnClickMember();
        }
    }

    public override void OnClickMember()
    {
        selectedObj.SetActive(true);
        // Every MSG_SelectItem handler receives this, including UIFriends.OnSelectItem, which
        // opens the chat for this contact.
        GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem() { sender = this, selectIdx = index });

        if (chatNumLb.transform.parent.gameObject.activeSelf)
        {
            // Opening the conversation clears the unread badge here. The stored count is not
            // changed.
            chatNumLb.transform.parent.gameObject.SetActive(false);
        }
    }

    bool IsStranger(string target)
    {
        var friendsList = Relations.KRelationList.Instance.GetRelationByType(Relations.KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
        for (int i = 0; i < friendsList.Count; i++)
        {
            if (friendsList[i].info.szRelation.Equals(target))
                return false;
        }
        return true;
    }
}
