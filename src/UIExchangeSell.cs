/*
 * Runs the selling panel. The left grid lists bag items or pets that can be put up for sale, and
 * the right grid shows the player's stalls. Open asks the server for the player's own commodities
 * and rebuilds the sellable grid. OnUpdateStallData redraws the stalls when that reply arrives,
 * and a successful publish or revoke repeats the cycle. Each clickable entry is named with a
 * prefix, plus an id for goods, and OnClickEvent splits the name on '_' to decide what to do.
 */
using UnityEngine;
using System.Collections.Generic;
using Mall;

public class UIExchangeSell : UIExchangeSubBase {
	
	public enum eSellSelType
	{
		Prop,
		Pet,
	}
	
	//可选择上架物品列表
	public UIScrollView mSellScrollView;
	public UIGrid mSellGrid;
	public UIButton mPetBtn;
	public UIButton mPropBtn;
	
	//攤位
	public UILabel mStallCount;
	public UILabel mStallName;
	public UIScrollView mStallScrollView;
	public UIGrid mStallGrid;
	public UIExchangeSellItem mStallSellItem;
	//小tips
	public UIExchangeNoramlTips mNormalTips;
	public UIExchangeSellTips mSellTips;
	
	public UIExchangeTransactionRecord mRecordObj;
	
	public eSellSelType mCurSelType = eSellSelType.Prop;
	
	bool mInit = false;
	
	void OnEnable()
	{
		Messenger.AddListener("Key_ExchangeQuerySelfCommodities", OnUpdateStallData);
		UIManager.Instance.AddMessageBoxListener("UnLockStall", UnLockStallCallback);
		Messenger<bool>.AddListener("Key_ExchangePublishCommodity", OnPublishCommodity);
		Messenger<bool>.AddListener("Key_ExchangeRevokeCommodity", OnUnStall);
		Messenger<PetItem>.AddListener("Key_GetOnePetInfo", RefreshPet);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("Key_ExchangeQuerySelfCommodities", OnUpdateStallData);
		UIManager.Instance.RemoveMessageBoxListener("UnLockStall", UnLockStallCallback);
		Messenger<bool>.RemoveListener("Key_ExchangePublishCommodity", OnPublishCommodity);
		Messenger<bool>.RemoveListener("Key_ExchangeRevokeCommodity", OnUnStall);
		Messenger<PetItem>.RemoveListener("Key_GetOnePetInfo", RefreshPet);
	}
	
	
	public override void Open (params object[] data)
	{
		base.Open (data);
		if(mWaitObj)
		{
			mWaitObj.SetActive(true);	
		}
		
		mStallName.text = "我的攤位";
		RefreshUI();
		
		// On the first Open only, a pending sell request from the trading screen opens the sell
		// tips for that item. Data[0] holds the state, Data[1] the commodity type and Data[2] the
		// id.
		if(!mInit)
		{
			UITradingData uiData = UIManager.Instance.GetUIData("UITrading") as UITradingData;
			if(uiData != null && uiData.FirstOpenFunc == eFunctionType.Exchange1)
			{
				eExchangeState state = (eExchangeState)uiData.Data[0];
				if(state == eExchangeState.Sell)
				{
					eCommodityType type = (eCommodityType)uiData.Data[1];
					int id = (int)uiData.Data[2];
					mSellTips.Open(id, type);
				}
			}
			mInit = true;
		}
	}
	
	void RefreshUI()
	{
		Singleton<ExchangeMgr>.Instance.C2SQuerySelfCommodities();
		RefreshCanSelItem();
	}
	
	void RefreshPet(PetItem item)
	{
		if(mCurSelType == eSellSelType.Pet)
		{
			RefreshCanSelItem();
		}
	}
	
	void RefreshCanSelItem()
	{
		UIBase ui = UIManager.Instance.GetUIByName("UITrading");
		// i counts the grid children reused so far. Existing children are reused in order, and new
		// ones are made only after all of them are used.
		int i = 0;
		int count = mSellGrid.transform.childCount;
		if(mCurSelType == eSellSelType.Pet)
		{
			List<PetItem> listPets = new List<PetItem>();
			var pets = Player.me.mPets.GetDicAllPetData().GetEnumerator();
			while(pets.MoveNext())
			{
				if(Singleton<ExchangeMgr>.Instance.CanSelForDisplay(pets.Current.Value))
				{
					listPets.Add(pets.Current.Value);
				}
			}
			for(int j = 0; j < listPets.Count; j++)
			{
				UIPropItem item = null;
				if(i < count)
				{
					item = mSellGrid.transform.GetChild(i++).GetComponent<UIPropItem>();
				}
				else
				{
					// A new item routes its click to OnClickEvent, which parses the name set
					// below.
					item = UIPropItemMgr.Instance.GetPropItem( ui, mSellGrid.transform,
														Vector3.zero, "");
					item.FastSetClickEvent(this, "OnClickEvent", mSellScrollView.transform.parent.gameObject);
				}
				if(!item.gameObject.activeSelf)
				{
					item.gameObject.SetActive(true);
				}
				// This name format must match the petItem prefix that OnClickEvent parses.
				item.name = string.Format("petItem_{0}",listPets[j].nId);
				item.ResetUI();
				Singleton<ExchangeMgr>.Instance.SetPetItemIconAndBg(item, listPets[j]);
				item.mNumLabel.transform.parent.gameObject.SetActive(true);
				item.mNumLabel.text = string.Format("{0}級", listPets[j].level);
				if(Singleton<ExchangeMgr>.Instance.IsValuableCommodity(listPets[j]))
				{
					item.mValuableSpr.spriteName = string.Format("valuable_{0}", (int)listPets[j].petData.qlt);
					item.mValuableSpr.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
			List<Item> listItem = new List<Item>();
			// Bag cells are read row by row, and a cell id above zero marks an occupied slot.
			for(int j = 0; j < room.height; ++j)
			{
				for(int k = 0; k < room.width; ++k)
				{
					var id = room.GetCell(k, j);
					if(id > 0)
					{
						Item bagItem = ItemManager.instance.GetItemByID(id);
						if(Singleton<ExchangeMgr>.Instance.CanSelForDisplay(bagItem))
						{
							listItem.Add(bagItem);
						}
					}
				}
			}
			for(int j = 0; j < listItem.Count; j++)
			{
				UIPropItem item = null;
				if(i < count)
				{
					item = mSellGrid.transform.GetChild(i++).GetComponent<UIPropItem>();
				}
				else
				{
					item = UIPropItemMgr.Instance.GetPropItem( ui, mSellGrid.transform,
														Vector3.zero, "");
					item.FastSetClickEvent(this, "OnClickEvent", mSellScrollView.transform.parent.gameObject);
				}
				if(!item.gameObject.activeSelf)
				{
					item.gameObject.SetActive(true);
				}
				item.name = string.Format("propItem_{0}", listItem[j].id);
				// showState starts at 0 for equipment and 2 for anything else, and bit 128 is
				// added for valuable goods.
				uint showState = (uint)(listItem[j].IsEquip ? 0 : 2);
				if(Singleton<ExchangeMgr>.Instance.IsValuableCommodity(listItem[j]))
				{
					showState |= 128u;
				}
				item.Init(listItem[j], 0, showState);
			}
		}
		// Leftover children are hidden, not destroyed, so later refreshes can reuse them. For
		// example, 3 children and 2 pets leave i at 2, and the third child is hidden.
		while(i < count)
		{
			mSellGrid.transform.GetChild(i++).gameObject.SetActive(false);
		}
		mSellGrid.Reposition();
		mSellScrollView.ResetPosition();
	}
	
	void OnUpdateStallData()
	{
		if(mWaitObj)
		{
			mWaitObj.SetActive(false);
		}
		ExchangeStallData data = Singleton<ExchangeMgr>.Instance.CurStallData;
		UIHelper.InitItem<UIExchangeSellItem>(mStallGrid.transform, mStallSellItem, data.mTotalStallCount, OnStallCallBack);
		mStallGrid.Reposition();
		// Free stalls are the unlocked stalls minus the listed goods, so 5 unlocked stalls with 2
		// listed shows 3/5.
		mStallCount.text = string.Format("[572508]{0}: [-][ac0909]{1}/{2}[-]", "可用攤位",
							data.mCurStallCount - data.mCommodites.Count, data.mCurStallCount);
	}
	
	void OnStallCallBack(UIExchangeSellItem item, int index)
	{
		ExchangeStallData data = Singleton<ExchangeMgr>.Instance.CurStallData;
		int commCount = data.mCommodites.Count;
		// Slots fill in three bands: listed goods in reverse list order, then empty unlocked
		// slots, then locked slots up to mTotalStallCount. With 8 total, 5 unlocked and 2 listed,
		// index 0 shows mCommodites[1] and index 1 shows mCommodites[0]. Indexes 2 to 4 are empty,
		// and 5 to 7 are locked.
		if(index < commCount)
		{	// 寄售中
			item.SetItem(data.mCommodites[commCount - index - 1]);
		}
		else if(index < data.mCurStallCount)
		{	// 已解锁未寄售
			item.SetItem(null, true);
		}
		else
		{
			// Locked slots get the unlock currency and then the price, the argument order that
			// UIExchangeSellItem.SetItem reads.
			item.SetItem(null, false, data.mOpenBoxMoneyType, data.mOpenBoxMoney);
		}
		// Every stall slot shares this name, so OnClickEvent handles them all the same way.
		item.name = "sellItem";
	}
	
	void OnPublishCommodity(bool succ)
	{
		if(succ)
		{
			RefreshUI();
		}
	}
	
	void OnUnStall(bool succ)
	{
		if(succ)
		{
			RefreshUI();
		}
	}
	
	public void OnClickEvent(GameObject obj)
	{
		string[] param = obj.name.Split('_');
		if(param[0].Equals("sellItem"))
		{
			UIExchangeSellItem item = obj.GetComponent<UIExchangeSellItem>();
			if(item)
			{
				if(item.CurItem != null)
				{
					// ShowTips gets the first chance to handle the click, and the normal tips open
					// only when it returns false.
					if(!mNormalTips.ShowTips(item))
					{
						mNormalTips.Open(item.CurItem);
					}
				}
				else
				{
					if(item.IsUnLock)
					{
						UIManager.Instance.PushScreenTip("請從左側商品列表中選擇上架商品");
					}
					else
					{
						ExchangeStallData data = Singleton<ExchangeMgr>.Instance.CurStallData;
						// The message box key UnLockStall routes the answer to
						// UnLockStallCallback, which is registered in OnEnable.
						UIManager.Instance.ShowMessageBox(string.Format("您要花費{0}{1}解鎖1個新攤位嗎？", data.mOpenBoxMoney, UIHelper.ParseCurrency2LabelName((byte)data.mOpenBoxMoneyType)), "UnLockStall", eBtnType.Both, "確定", "取消", "開啟攤位");
					}
				}
			}
		}
		else if(param[0].Equals("propItem"))
		{
			mSellTips.Open(int.Parse(param[1]), eCommodityType.PropItem);
		}
		else if(param[0].Equals("petItem"))
		{
			int petId = int.Parse(param[1]);
			// A pet in the battle queue cannot be listed until the player removes it from the
			// queue.
			if(Player.me.mPets.GetListBattleQueue().Contains(petId))
			{
				UIManager.Instance.PushScreenTip("請先將該同伴下陣");
				return;
			}
			mSellTips.Open(int.Parse(param[1]), eCommodityType.PetItem);
		}
		else if(param[0].Equals("petBtn"))
		{
			if(mCurSelType != eSellSelType.Pet)
			{
				mCurSelType = eSellSelType.Pet;
				RefreshCanSelItem();
			}
		}
		else if(param[0].Equals("propBtn"))
		{
			if(mCurSelType != eSellSelType.Prop)
			{
				mCurSelType = eSellSelType.Prop;
				RefreshCanSelItem();
			}
		}
	}
	
	void UnLockStallCallback(bool unLock)
	{
		if(unLock)
		{
			ExchangeStallData data = Singleton<ExchangeMgr>.Instance.CurStallData;
			// If the player has too little of the currency, the direct exchange screen opens for
			// the shortfall and no request is sent. For example, a cost of 100 with 60 held asks
			// for 40.
			if(Player.me.GetMyECNum(data.mOpenBoxMoneyType) < data.mOpenBoxMoney)
			{
				UIManager.Instance.ShowDirectExchange(data.mOpenBoxMoneyType, data.mOpenBoxMoney - Player.me.GetMyECNum(data.mOpenBoxMoneyType));
				return;
			}
			Singleton<ExchangeMgr>.Instance.C2SOpenOneBox();
		}
	}
	
	public void OpenTransactionRecord()
	{
		mRecordObj.Open();
	}
}
