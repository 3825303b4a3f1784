/*
 * Runs the publicity tab of the exchange: it builds the type tabs, tracks the selected tab in
 * mCurSelItem, and sends each selection to either the commodity list or the special search panel.
 * The first Refresh replays a click on the default tab picked during Init, and later refreshes
 * reopen the current tab. OpenUI closes the other sub panels through CloseUIExcept before it opens
 * the chosen one. Both search panels call OnSearch to reload the list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIExchangePublicity : UIExchangeSelBase {
	
	public UIExchangeBuyTypeItemBase mTypeItem;
	public UIExchangeCommodityView mCommodityList;
	public UIExchangeSubBase mSpecialSearch;
	
	private List<int> mCustomType;
	private Mall.eExchangeBuyType mDefalutSelType = Mall.eExchangeBuyType.Pet;
	
	private UIExchangeBuyTypeItemBase mCurSelItem;
	private UIExchangeSubBase[] mAllSubUI;
	
	public UIExchangeBuyEquipShow equipShow;
	
	bool first = true;
	
	
	protected override void Init()
	{
		base.Init();
		// CloseUIExcept walks this array, so a sub panel left out of it would stay open when
		// another one opens.
		mAllSubUI = new UIExchangeSubBase[]{mCommodityList, mSpecialSearch};
	
		mCustomType = new List<int>();
		// Only one tab type is listed, and the tab count follows the list length.
		mCustomType.Add(2);
		
		UIHelper.InitItem<UIExchangeBuyTypeItemBase>(mMainTypeTabel.transform, mTypeItem, mCustomType.Count, OnCallBack);
		mMainTypeTabel.Reposition();
	}
	
	void OnCallBack(UIExchangeBuyTypeItemBase item, int index)
	{
		int type = mCustomType[index];
		Mall.eExchangeBuyType buyType = (Mall.eExchangeBuyType)type;
		// The tab whose type matches mDefalutSelType becomes mCurSelItem, and the first Refresh
		// starts from it.
		bool sel = buyType == mDefalutSelType;
		if(sel)
		{
			mCurSelItem = item;	
		}
		item.Init(buyType, 0, sel);
	}
	
	public void OnTypeClick(GameObject obj)
	{
		UIExchangeBuyTypeItemBase item = obj.GetComponent<UIExchangeBuyTypeItemBase>();
		if(item != mCurSelItem)
		{
			if(item.CanSel)
			{
				SetSel(item);
			}
			else
			{
				// A tab that cannot be chosen is walked through Select(), which hands back another
				// tab. The walk stops at a tab that CanSel, or at null.
				item = item.Select();
				while(item && !item.CanSel)
				{
					item = item.Select();
				}
				if(item && item.CanSel)
				{
					SetSel(item);
				}
			}
		}
		else
		{
			if(!item.CanSel)
			{
				item.Select();
			}
			else
			{
				OpenUI();
			}
		}
	}
	
	void SetSel(UIExchangeBuyTypeItemBase item)
	{
		if(item != mCurSelItem)
		{
			if(mCurSelItem)
			{
				// The second argument tells the old tab whether the new one sits under a different
				// parent.
				mCurSelItem.Select(false, mCurSelItem.mTypeParent != item.mTypeParent);
			}
			mCurSelItem = item;
			if(mCurSelItem)
			{
				mCurSelItem.Select(true, false);
			}
		}
		OpenUI();
	}
	
	public override void Refresh()
	{
		base.Refresh();
		
		equipShow.OnSearch = OnSearch;
		
		(mSpecialSearch as UIExchangeSpecialSearch).OnBeginSearsh = OnSearch;
		
		if(first)
		{
			UIExchangeBuyTypeItemBase defaultItem = mCurSelItem;
			// Clearing the field first makes OnTypeClick treat the default tab as a new choice, so
			// the tab goes through SetSel and gets marked as selected.
			mCurSelItem = null;
			OnTypeClick(defaultItem.gameObject);
			first = false;
		}
		else
		{
			SetSel(mCurSelItem);
		}
	}
	
	public override void Close ()
	{
		base.Close ();
		CloseUIExcept(null);
		
		equipShow.Reset();
		equipShow.gameObject.SetActive(false);
		equipShow.OnSearch = null;
	}
	
	
	void OnSearch()
	{
		if(mCurSelItem)
		{
			mCommodityList.Open(mCurSelItem.CurType, mCurSelItem.CurId);
		}
		else
		{
			mCommodityList.Open();
		}
	}
	
	void OpenUI()
	{
		if(mCurSelItem)
		{
			UIExchangeSubBase ui = null;
			object param = null;
			// AllPublicity opens the list with no param. Pet opens the special search with the Pet
			// search type. Equipment casts CurId to a special search type, and any other type
			// passes CurId unchanged.
			if(mCurSelItem.CurType == Mall.eExchangeBuyType.AllPublicity)
			{
				ui = mCommodityList;
			}
			else if(mCurSelItem.CurType == Mall.eExchangeBuyType.Pet)
			{
				ui = mSpecialSearch;
				param = Mall.eSpecialSearchType.Pet;
			}
			else if(mCurSelItem.CurType == Mall.eExchangeBuyType.Equipment)
			{
				ui = mCommodityList;
				param = (Mall.eSpecialSearchType)mCurSelItem.CurId;
			}
			else
			{
				ui = mCommodityList;
				param = mCurSelItem.CurId;
			}
			if(ui)
			{
				CloseUIExcept(ui);
			}
			else
			{
				CloseUIExcept(null);
				mCommodityList.Open();
			}
			if(ui)
			{
				ui.Open(mCurSelItem.CurType, param);
				equipShow.gameObject.SetActive(mCurSelItem.CurType == Mall.eExchangeBuyType.Equipment);
			}
		}
		else
		{
			mCommodityList.Open();
			equipShow.gameObject.SetActive(false);
			equipShow.Reset();
		}
	}
	
	void CloseUIExcept(UIExchangeSubBase ui)
	{
		if(mAllSubUI != null)
		{
			for(int i = 0; i < mAllSubUI.Length; i++)
			{
				// A null argument matches no entry, so every sub panel closes, as in Close.
				if(mAllSubUI[i] != ui)
				{
					mAllSubUI[i].Close();
				}
			}
		}
	}
}
