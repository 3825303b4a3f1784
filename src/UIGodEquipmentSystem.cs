/*
 * Hosts the god equipment tabs inside a UIBaseWindow. It opens on the function tab named by
 * restored track data, or by the passed UIGodEquipmentSystemData, or otherwise on the Mask tab.
 * Selecting the Mask tab initialises the mask wardrobe, and notice messages update the red hints
 * on the Mask and God_Equipment tabs. When another UI is opened from here, the current tab is
 * pushed as track data so that a reopen returns to it.
 */
using System;
using UnityEngine;

public class UIGodEquipmentSystem : UIBase
{
	public UIBaseWindow BaseWindow;

	public UIWingExBase MaskWardrobe;

	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);
		this.mIsRemoveUIData = true;
		this.BaseWindow.RefreshEvent = new Action<eFunctionType>(this.RefreshEvent);
		object[] trackData = UIManager.Instance.PopUITrackCustomData("UIGodEquipmentSystem");
		if (trackData != null)
		{
			// Track data takes precedence over the passed data because it replaces info.mUIData
			// before that value is read.
			info.mUIData = new UIGodEquipmentSystemData((eFunctionType)trackData[0]);
		}
		UIGodEquipmentSystemData openData = info.mUIData as UIGodEquipmentSystemData;
		if (openData != null)
		{
			this.BaseWindow.Init(openData.WhichOpen, false);
		}
		else
		{
			this.BaseWindow.Init(eFunctionType.eFunctionType_GodEquipment_Mask, false);
		}
		Messenger.AddListener("Key_GodEquipmentNoticeTips", new Callback(this.OnNoticeRedTips));
		Messenger<string>.AddListener("Key_Msg_NotifyUIClosedByTips", new Callback<string>(this.OnNotifyUIClosedByTrack));
		this.OnNoticeRedTips();
	}

	private void RefreshEvent(eFunctionType type)
	{
		if (type == eFunctionType.eFunctionType_GodEquipment_Mask)
		{
			this.MaskWardrobe.Init(eFunctionType.eFunctionType_GodEquipment_Mask);
		}
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
		Messenger.RemoveListener("Key_GodEquipmentNoticeTips", new Callback(this.OnNoticeRedTips));
		Messenger<string>.RemoveListener("Key_Msg_NotifyUIClosedByTips", new Callback<string>(this.OnNotifyUIClosedByTrack));
	}

	public override void OnClickEvent(GameObject obj)
	{
		base.OnClickEvent(obj);
	}

	private void OnNoticeRedTips()
	{
		// The Mask tab hint shows when the mask wardrobe can activate or star up, or when the
		// break button state is on.
		this.BaseWindow.SetFuncTipsState(eFunctionType.eFunctionType_GodEquipment_Mask, WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_MASK) || UIWingExBase.ShowGhostBtnState(eFunctionType.eFunctionType_GodEquipBreak));
		this.BaseWindow.SetFuncTipsState(eFunctionType.eFunctionType_God_Equipment, Singleton<GodEquipmentManager>.Instance.CanUpgrade);
	}

	private void OnNotifyUIClosedByTrack(string openUIName)
	{
		if (!string.IsNullOrEmpty(openUIName))
		{
			UIManager.Instance.PushUITrackData("UIGodEquipmentSystem", openUIName, new object[]
			{
				this.BaseWindow.curOpen
			});
		}
	}
}
