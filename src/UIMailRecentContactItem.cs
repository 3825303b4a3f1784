/*
 * Extends the contact row to show a mail entry from MailSimple. Type 0 shows a filtered sender
 * name with a mailbox icon, while type 1 shows the sender's level, title, portrait and class icon.
 * Both types show the caption, the attachment marker and the selection state. The row also reacts
 * to a select message from UIMailRecentContacts carrying its index by selecting itself, which
 * rebroadcasts so the other rows clear their highlight.
 */
using UnityEngine;

public class UIMailRecentContactItem : UIContactItem
{
    public GameObject objStranger;
    public UISprite mMailSprite;
    public GameObject mPlayerSprite;
    public UISprite mItem;
    /// <summary>
    /// Holds the shown mail's id, copied from the MailSimple in UpdateContent.
    /// </summary>
    public int mid;
    public GameObject mUIMailBox;

    public void UpdateContent(MailSimple contactData, bool selectThis = false)
    {
        // Favor and outline are hidden for every mail row.
        this.spFavor.gameObject.SetActive(false);
        this.outlineObj.SetActive(false);
        this.mid = contactData.id;
        this.mMailSprite.gameObject.SetActive(true);
        // Type values other than 0 and 1 take neither branch and leave the name, portrait and
        // icons as they were.
        if (contactData.type == 0)
        {
            this.lblName.text = ChatManager.getFilterString(contactData.sender);
            this.mPlayerSprite.SetActive(false);
            if (this.lblABTitle != null)
            {
                this.lblABTitle.gameObject.SetActive(false);
            }
            this.mUIMailBox.SetActive(true);
            this.UpdateMailBox(contactData);
        }
        else if (contactData.type == 1)
        {
            this.lblName.text = contactData.sender;
            this.mPlayerSprite.SetActive(true);
            if (this.lblABTitle != null)
            {
                this.lblABTitle.gameObject.SetActive(true);
            }
            this.lblLevel.text = contactData.Level.ToString();
            // As in the lines just above, lblABTitle is used here only when assigned.
            if (this.lblABTitle != null)
            {
                this.lblABTitle.UpdateABTitle(contactData.AbTitle);
            }
            UIHelper.SetJobHeadSprite(this.spPortrait, contactData.Faction);
            UIHelper.SetJobSmallIcon(this.spFaction, contactData.Faction);
            this.mUIMailBox.SetActive(false);
            this.UpdatePortrait(contactData);
        }
        this.objStranger.SetActive(true);
        this.objStranger.GetComponent<UILabel>().text = contactData.caption;
        this.selectedObj.SetActive(selectThis);
        if (selectThis)
        {
            this.OnClickMember();
        }
        this.UpdateMailItem(contactData);
    }

    public void UpdatePortrait(MailSimple contactData)
    {
        // State 0 draws the portrait white and any other state draws it black.
        if (contactData.state == 0)
        {
            this.spPortrait.color = Color.white;
        }
        else
        {
            this.spPortrait.color = Color.black;
        }
    }

    public void UpdateMailBox(MailSimple contactData)
    {
        // Follows the same state split as UpdatePortrait: state 0 gets sprite yj_2 and any other
        // state gets yj_1.
        if (contactData.state == 0)
        {
            this.mUIMailBox.GetComponent<UISprite>().spriteName = "yj_2";
        }
        else
        {
            this.mUIMailBox.GetComponent<UISprite>().spriteName = "yj_1";
        }
    }

    public void UpdateMailItem(MailSimple contactData)
    {
        // Any positive IsItem shows the attachment marker.
        if (contactData.IsItem > 0)
        {
            this.mItem.gameObject.SetActive(true);
        }
        else
        {
            this.mItem.gameObject.SetActive(false);
        }
    }

    protected override void OnSelectItem(MSG_SelectItem msg)
    {
        // Narrower than the base check: only rows of this type update their highlight from a row
        // selection.
        if (msg.sender as UIMailRecentContactItem)
        {
            this.selectedObj.SetActive(msg.selectIdx == this.index);
        }
        // A select sent by the list itself becomes a click on the row with that index, which then
        // broadcasts with this row as sender.
        if ((msg.sender as UIMailRecentContacts) && (msg.selectIdx == this.index))
        {
            this.OnClickMember();
        }
    }

    public override void OnClickMember()
    {
        this.selectedObj.SetActive(true);
        GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem { 
            sender = this,
            selectIdx = this.index
        });
    }
}
