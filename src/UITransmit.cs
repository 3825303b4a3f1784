/*
 * Lists teleport destinations for the player's camp and asks the server to move there when one is
 * picked. OpenWindow and OnClickOptions each fetch MapManager's list for the current camp. The two
 * are tied only by the 1-based number in each row's name, so both must see the list in the same
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITransmit : UIBase
{
	public UILabel mDialogContent;
	public UIMainGeneralItem mOptionTempItem;
	public UIGrid mOptionTable;

	/// <summary>
	/// Every existing row is hidden first, so rows beyond the current list stay hidden. Existing
	/// rows are reused before the template is cloned. Rows are named item_1, item_2 and so on,
	/// which OnClickEvent parses back.
	/// </summary>
	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);
		int slot = 0;
		int childCount = this.mOptionTable.transform.childCount;
		while (slot < childCount)
		{
			this.mOptionTable.transform.GetChild(slot++).gameObject.SetActive(false);
		}
		slot = 0;
		int nCamp = Player.me.GetNpc().nCamp;
		List<ChuanSongFuData> chuanSongFuData = MapManager.Instance.GetChuanSongFuData(nCamp);
		for (int i = 0; i < chuanSongFuData.Count; i++)
		{
			UIMainGeneralItem row = null;
			if (slot < childCount)
			{
				row = this.mOptionTable.transform.GetChild(slot++).GetComponent<UIMainGeneralItem>();
				row.gameObject.SetActive(true);
				row.name = string.Format("item_{0}", i + 1);
			}
			else
			{
				row = UIBase.Instantiate(this.mOptionTempItem.gameObject, this.mOptionTable.transform, string.Format("item_{0}", i + 1)).GetComponent<UIMainGeneralItem>();
			}
			row.mDes.text = chuanSongFuData[i].name;
		}
		this.mOptionTable.Reposition();
	}

	/// <summary>
	/// btnClose closes the window; item_N passes N to OnClickOptions; any other prefix is ignored,
	/// and a suffix that does not parse as an int does nothing.
	/// </summary>
	public override void OnClickEvent(GameObject obj)
	{
		string[] nameParts = obj.name.Split(new char[]
		{
			'_'
		});
		string btnName = nameParts[0];
		if (btnName != null)
		{
			if (!(btnName == "btnClose"))
			{
				if (!(btnName == "item"))
				{
					return;
				}
			}
			else
			{
				UIManager.Instance.CloseUI("UITransmit", true);
				return;
			}
			int index = 0;
			if (int.TryParse(nameParts[1], out index))
			{
				this.OnClickOptions(index);
			}
		}
	}

	/// <summary>
	/// index is 1-based, so item_1 sends the map id of entry 0; index above the list count does
	/// nothing. Auto-fight is stopped before the teleport request goes out.
	/// </summary>
	private void OnClickOptions(int index)
	{
		Debug.Log("OnClickOptions : " + (index - 1));
		int nCamp = Player.me.GetNpc().nCamp;
		List<ChuanSongFuData> chuanSongFuData = MapManager.Instance.GetChuanSongFuData(nCamp);
		if (index > chuanSongFuData.Count)
		{
			return;
		}
		AutoFight.instance.StopFight();
		UIManager.Instance.mUIMain.SwitchFight(false);
		Networking.RemoteProcedureCall.CallServerScript("UseUnlimitedTrans", new object[]
		{
			chuanSongFuData[index - 1].mapId
		});
		UIManager.Instance.CloseUI("UITransmit", true);
	}
}
