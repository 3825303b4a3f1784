/*
 * Small interaction panel bound to one item. Start registers the publicity and talk buttons, and
 * Open stores the item and shows the panel. A click turns the item into a chat link, which is
 * passed to InteractBtnManager with the item name in brackets. The panel is then closed through
 * the owning tooltip.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIEquipTipsInteractBtn : UIInteractBase
{
	public UIEquipTips mSelectEquipTips;

	public Item CurItem { get; private set; }

	void Start()
	{
		List<eInteractBtnType> btns = new List<eInteractBtnType>();
        btns.Add(eInteractBtnType.eIBT_Publicity);
        btns.Add(eInteractBtnType.eIBT_Talk);
        SetBtns(btns);
	}

	public void Open(Item item)
	{
		this.gameObject.SetActive(true);

		CurItem = item;
	}

	/// <summary>
	/// Clearing CurItem makes later clicks do nothing until Open runs again.
	/// </summary>
	public override void Close()
	{
		base.Close();

		this.gameObject.SetActive(false);
		CurItem = null;
	}

    public void OnClickEvent(GameObject obj)
    {
        if (CurItem != null)
        {
            // Button objects are named "<prefix>_<enum name>", and the enum name holds an
            // underscore itself. Any other name makes the split index or Enum.Parse throw.
            string[] tab = obj.name.Split(new[] { '_' }, 2);
            eInteractBtnType btnType = (eInteractBtnType)Enum.Parse(typeof(eInteractBtnType), tab[1]);
            string strShareText = string.Format("[{0}]", CurItem.info.szName);
            ChatInputLinkInfo chatLink = new ChatInputLinkInfo();
            chatLink.linkType = eChatLinkType.item;
            chatLink.data = new object[] { CurItem };

            InteractBtnManager.Instance.DoBtnEvent(btnType, strShareText, chatLink);
            this.mSelectEquipTips.SetShareBtnState(false);
        }
    }
}
