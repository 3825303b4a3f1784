/*
 * Fills one contact row in a scrolling list from a RelationContactData and keeps a single selected
 * row across the list. UpdateContent sets the portrait, level, name, title, favor bar and online
 * markers, and can mark the row as selected. Selecting a row broadcasts MSG_SelectItem with its
 * index. Every enabled row receives that message in OnSelectItem and keeps its highlight only when
 * the index matches its own. Rows subscribe when enabled and unsubscribe when disabled, so only
 * active rows take part.
 */
using System;
using System.Collections.Generic;
using Relations;
using UnityEngine;

public class UIContactItem : ScrollerViewItem
{
    public UILabel lblLevel;
    public UILabel lblName;
    public UISprite spPortrait;
    public UISprite spFaction;
    public GameObject selectedObj;
    public ABTitleLabel lblABTitle;
    public UISprite spFavor;
    public GameObject outlineObj;

    /// <summary>
    /// Opens the interaction panel for any name except the local player's own.
    /// </summary>
    public void OnClickProtrait(string playerName)
    {
        if (!Player.me.GetPlayerName().Equals(playerName))
        {
            UIManager.Instance.OpenPlayerInteractUI(playerName, eInteractCallUI.eFriend);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GameMessage<MSG_SelectItem>.msgHandlers += new GameMessage<MSG_SelectItem>.OnGameMessageHandler(this.OnSelectItem);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameMessage<MSG_SelectItem>.msgHandlers -= new GameMessage<MSG_SelectItem>.OnGameMessageHandler(this.OnSelectItem);
    }

    public virtual void UpdateContent(RelationContactData contactData, bool selectThis = false, bool IsMail = false)
    {
        UIHelper.SetJobHeadSprite(this.spPortrait, contactData.faction);
        this.lblLevel.text = string.Format("{0}", contactData.level);
        this.lblName.text = contactData.name;
        if (this.lblABTitle != null)
        {
            this.lblABTitle.UpdateABTitle(contactData.abLevel);
        }
        this.selectedObj.SetActive(selectThis);
        int favor = RelationsManager.Instance.GetFavor(contactData.name);
        this.UpdateFavor(favor);
        // Any online value other than 1 counts as offline. The outline object marks offline rows,
        // and each child label named "labOnline" under the name label is shown only for online
        // ones.
        bool offline = contactData.online != 1;
        this.outlineObj.SetActive(offline);
        foreach (UILabel label in this.lblName.GetComponentsInChildren<UILabel>(true))
        {
            if (label.name == "labOnline")
            {
                label.gameObject.SetActive(!offline);
            }
        }
        // Mail lists hide the outline after the online check, whatever the online state.
        if (IsMail)
        {
            this.outlineObj.SetActive(false);
        }
        if (selectThis)
        {
            this.OnClickMember();
        }
        UIHelper.SetJobSprite(this.spFaction, contactData.faction);
    }

    public virtual void OnClickMember()
    {
        this.selectedObj.SetActive(true);
        GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem { 
            sender = this,
            selectIdx = this.index
        });
    }

    protected virtual void OnSelectItem(MSG_SelectItem msg)
    {
        // The Unity object conversion is true only for a live UIContactItem, subclasses included.
        // The row whose index matches keeps its highlight and every other row clears it.
        if (msg.sender as UIContactItem)
        {
            this.selectedObj.SetActive(msg.selectIdx == this.index);
        }
    }

    /// <summary>
    /// Finds the level by spending favor across the per-level thresholds from RelationsManager,
    /// then sets the sprite width to 24 px times (level + 1). With thresholds [100, 200, 300],
    /// favor 250 passes level 0 with 150 left and stops at level 1, giving width 48. Favor 700
    /// exceeds all three, so the level becomes the count, 3, giving width 96. Zero favor hides the
    /// sprite.
    /// </summary>
    private void UpdateFavor(int favor)
    {
        if (favor != 0)
        {
            int leftFavor = favor;
            List<int> favorLevelConfig = RelationsManager.Instance.GetFavorLevelConfig();
            int favorLevel = -1;
            for (int i = 0; i < favorLevelConfig.Count; i++)
            {
                if (leftFavor <= favorLevelConfig[i])
                {
                    favorLevel = i;
                    break;
                }
                leftFavor -= favorLevelConfig[i];
            }
            if (favorLevel == -1)
            {
                favorLevel = favorLevelConfig.Count;
            }
            this.spFavor.width = (favorLevel + 1) * 0x18;
            this.spFavor.enabled = true;
        }
        else
        {
            this.spFavor.enabled = false;
        }
    }
}
