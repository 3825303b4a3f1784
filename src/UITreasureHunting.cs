/*
 * Drives the treasure-hunt window. OpenWindow loads draw types, fills the left pool slots,
 * refreshes the three draw buttons and subscribes to award and record messages, which CloseWindow
 * removes. An mbtn click sends a draw request. On Key_ApplyAwardResult the reward ids are stored
 * and showLight, then slowShow, step a highlight around the slots before ShowResult opens the
 * result panel and refreshes the record page. Record pages arrive through ApplyRecordList;
 * FixedUpdate keeps the free-draw countdowns current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class UITreasureHunting : UIBase
{
	public UILink[] leftItemList;

	public UILabel mRecordLab;

	public UIMainGeneralItem mOneceBtn;

	public UIMainGeneralItem mFiveBtn;

	public UIMainGeneralItem mFiftyBtn;

	public UIMainGeneralItem[] AwardEndBtn;

	public GameObject awardEnd;

	public UIGrid endGrid;

	public GameObject mFreeItem;

	public UIGrid labGrid;

	public UILabel tempLab;

	public UISprite spPageUp;

	public UISprite spPageDown;

	public UILabel lblPage;

	public UIToggle mFirstToggle;

	/// <summary>
	/// 1-based page; the arrows change it, and ApplyRecordList overwrites it with the clamped page
	/// received.
	/// </summary>
	private int nCurPage = 1;

	/// <summary>
	/// 1 for server-wide records, 2 for the player's own, matching UpdatePage's branches.
	/// </summary>
	private int nSelectRecordType = 1;

	/// <summary>
	/// Draw type of the last request, used by ShowResult to choose the bonus item amount.
	/// </summary>
	private int nCurSelectType = 1;

	private List<int> listRewardId = new List<int>();

	private UILink curLightItem;

	/// <summary>
	/// Counts highlight steps across showLight and slowShow: the pace changes at 10 and the run
	/// ends at 13.
	/// </summary>
	private int lightCount;

	private List<TreasureHuntingSetting.TreasureHuntingInfo> poolList = new List<TreasureHuntingSetting.TreasureHuntingInfo>();

	/// <summary>
	/// GetRandTypeInfo must come before InitLeft and ShowRewardInfo, which read dicRandtypeInfos.
	/// </summary>
	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);
		TreasureHuntingProxy.GetRandTypeInfo();
		this.InitLeft();
		this.ShowRewardInfo();
		Messenger<LuaTable>.AddListener("Key_ApplyAwardResult", new Callback<LuaTable>(this.ApplyAwardResult));
		Messenger<int, TreasureHuntingProxy.RecordInfo>.AddListener("Key_ApplyTreasureRecordList", new Callback<int, TreasureHuntingProxy.RecordInfo>(this.ApplyRecordList));
		this.mFirstToggle.ForceChangeValue(true);
	}

	/// <summary>
	/// Example: curPage 5 with maxPage 3 shows 3/3 with page down hidden; maxPage 1 hides both
	/// arrows. A null info or list hides the pager and leaves the grid empty, since old lines are
	/// hidden first.
	/// </summary>
	private void ApplyRecordList(int nType, TreasureHuntingProxy.RecordInfo info)
	{
		this.nSelectRecordType = nType;
		this.labGrid.ShowChildren(false);
		if (info == null || info.mRecordList == null)
		{
			this.spPageUp.gameObject.SetActive(false);
			this.spPageDown.gameObject.SetActive(false);
			this.lblPage.gameObject.SetActive(false);
			this.labGrid.Reposition();
			return;
		}
		else
		{
			this.spPageUp.gameObject.SetActive(true);
			this.spPageDown.gameObject.SetActive(true);
			this.lblPage.gameObject.SetActive(true);
		}
		int maxPage = info.maxPage;
		this.nCurPage = info.curPage;
		if (this.nCurPage >= maxPage)
		{
			this.nCurPage = maxPage;
			this.spPageDown.gameObject.SetActive(false);
		}
		if (this.nCurPage <= 1)
		{
			this.nCurPage = 1;
			this.spPageUp.gameObject.SetActive(false);
		}
		this.lblPage.text = this.nCurPage + "/" + maxPage;
		string[] array = info.mRecordList;
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = this.labGrid.AddChildFromTemplate(this.tempLab.gameObject, i.ToString(), false);
			gameObject.GetComponent<UILabel>().text = array[i];
		}
		this.labGrid.Reposition();
	}

	/// <summary>
	/// Lua arrays start at 1, so luaIndex runs from 1 to Count. Buttons are refreshed and the step
	/// counter reset before the highlight run starts.
	/// </summary>
	private void ApplyAwardResult(LuaTable tab)
	{
		this.listRewardId.Clear();
		int luaIndex = 1;
		int count = tab.Count;
		while (luaIndex <= count)
		{
			int rewardId = (int)((double)tab[luaIndex]);
			this.listRewardId.Add(rewardId);
			luaIndex++;
		}
		this.ShowRewardInfo();
		this.lightCount = 0;
		base.StartCoroutine("showLight");
	}

	/// <summary>
	/// Fills left slots in order up to the shorter of leftItemList and the pool for the player's
	/// faction and level. A slot's prop item is created once and reused when its holder already has
	/// a child.
	/// </summary>
	private void InitLeft()
	{
		this.poolList = TreasureHuntingSetting.Instance.GetRandPool(Player.me.GetFactionId(), Player.me.GetLevel());
		for (int i = 0; i < this.leftItemList.Length && i < this.poolList.Count; i++)
		{
			GameObject go = this.leftItemList[i].Get("mitem");
			UIPropItem uIPropItem;
			if (go.transform.childCount == 0)
			{
				uIPropItem = UIPropItemMgr.Instance.GetPropItem(this, go.transform, Vector3.zero, "rand_" + i, "NGUI", false);
			}
			else
			{
				uIPropItem = go.transform.GetChild(0).GetComponent<UIPropItem>();
			}
			uIPropItem.Init((this.poolList[i].mReward), 2u, 0, false);
			uIPropItem.FastSetClickDefault(null);
			Vector3 localPosition = new Vector3(0f, 0f, 0f);
			string[] array = new string[]
			{
				"ui_zhuanpan1",
				"ui_zhuanpan2",
				"ui_zhuanpan3",
				"ui_xuanzhong"
			};
			// mtx1 to mtx4 are effect holders. Their visibility is set only while they have no
			// children, with mtx4 shown just for rare entries. mtx3 never gets an effect; the
			// others load array[j-1].
			for (int j = 1; j <= 4; j++)
			{
				GameObject gameObject = this.leftItemList[i].Get("mtx" + j);
				if (gameObject != null && gameObject.transform.childCount == 0)
				{
					if (this.poolList[i].isRare && j == 4)
					{
						gameObject.SetActive(true);
					}
					else
					{
						gameObject.SetActive(false);
					}
				}
				UIWealLoadEffect1 component = gameObject.GetComponent<UIWealLoadEffect1>();
				if (j != 3)
				{
					component.InitEffect("effects/ui/dazhuanpan/" + array[j - 1], array[j - 1], 1f, localPosition, true, 0, 9);
				}
			}
		}
	}

	/// <summary>
	/// Needs types 1 to 3 in dicRandtypeInfos. For each it shows cost, a currency icon that turns
	/// to money_1 when the LINGYU balance is below cost, a purchase or free-draw caption and the
	/// free marker. Each AwardEndBtn entry and the matching main button get the same values.
	/// </summary>
	private void ShowRewardInfo()
	{
		this.mRecordLab.text = TreasureHuntingProxy.GetLuckyCount().ToString();
		Dictionary<int, TreasureHuntingProxy.RandTypeInfo> dictionary = TreasureHuntingProxy.dicRandtypeInfos;
		for (int i = 1; i <= 3; i++)
		{
			TreasureHuntingProxy.RandTypeInfo randTypeInfo = dictionary[i];
			int nCost = randTypeInfo.nCost;
			int nCount = randTypeInfo.nCount;
			string spriteName = "money_2";
			if (Player.me.GetMyECNum(eCurrencyType.EC_TYPE_LINGYU) < nCost)
			{
				spriteName = "money_1";
			}
			int freeCount = TreasureHuntingProxy.GetFreeCount(i);
			string btnText = string.Format("購買{0}次", nCount);
			// Example: a free count of 2 replaces the purchase caption with the free-draw text
			// carrying 2.
			if (freeCount > 0)
			{
				btnText = string.Format("免費抽取({0})", freeCount);
			}
			bool active = TreasureHuntingProxy.CheckCanFree(i);
			this.AwardEndBtn[i - 1].mIcon.spriteName = spriteName;
			this.AwardEndBtn[i - 1].mExtObj.GetComponent<UILabel>().text = randTypeInfo.nCost.ToString();
			this.AwardEndBtn[i - 1].mDes.text = btnText;
			this.AwardEndBtn[i - 1].mExtSpr.gameObject.SetActive(active);
			switch (i)
			{
			case 1:
				this.mOneceBtn.mIcon.spriteName = spriteName;
				this.mOneceBtn.mExtObj.GetComponent<UILabel>().text = randTypeInfo.nCost.ToString();
				this.mOneceBtn.mDes.text = btnText;
				this.mOneceBtn.mExtSpr.gameObject.SetActive(active);
				break;
			case 2:
				this.mFiveBtn.mIcon.spriteName = spriteName;
				this.mFiveBtn.mExtObj.GetComponent<UILabel>().text = randTypeInfo.nCost.ToString();
				this.mFiveBtn.mDes.text = btnText;
				this.mFiveBtn.mExtSpr.gameObject.SetActive(active);
				break;
			case 3:
				this.mFiftyBtn.mIcon.spriteName = spriteName;
				this.mFiftyBtn.mExtObj.GetComponent<UILabel>().text = randTypeInfo.nCost.ToString();
				this.mFiftyBtn.mDes.text = btnText;
				this.mFiftyBtn.mExtSpr.gameObject.SetActive(active);
				break;
			}
		}
	}

	/// <summary>
	/// Names carry data after underscores: for mbtn the third part is the draw type, parsed with
	/// int.Parse.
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
			if (!(btnName == "GoShop"))
			{
				if (!(btnName == "mbtn"))
				{
					if (btnName == "BtnOk")
					{
						this.awardEnd.SetActive(false);
						return;
					}
					if (btnName == "pageUpBtn")
					{
						this.OnBtnPageUp();
						return;
					}
					if (!(btnName == "pageDownBtn"))
					{
						return;
					}
					this.OnBtnPageDown();
					return;
				}
			}
			else
			{
				UIPointShop.TrackZoneType = 8;
				UIManager.Instance.OpenUI("UITrading", new UITradingData(eFunctionType.FUNCTION_TYPE_TRADING, new object[0]), "");
				return;
			}
			// The type is remembered so ShowResult later sizes the bonus item for this draw.
			int drawType = int.Parse(nameParts[2]);
			TreasureHuntingProxy.ApplyReward(drawType);
			ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4011);
			this.awardEnd.SetActive(false);
			this.nCurSelectType = drawType;
		}
	}

	/// <summary>
	/// Only the toggle turning on acts: one named ServerRecord selects type 1, any other type 2,
	/// and the page resets to 1.
	/// </summary>
	public void TabValueChange(UIToggle mToggle)
	{
		if (mToggle.value)
		{
			this.nCurPage = 1;
			if (mToggle.gameObject.name.Equals("ServerRecord"))
			{
				this.nSelectRecordType = 1;
			}
			else
			{
				this.nSelectRecordType = 2;
			}
			this.UpdatePage(this.nSelectRecordType, this.nCurPage);
		}
	}

	/// <summary>
	/// The page is narrowed to a byte, keeping only its low 8 bits.
	/// </summary>
	public void UpdatePage(int nType, int Page)
	{
		if (nType == 1)
		{
			AdventureManager.Instance.ApplyRecordList((byte)Page);
		}
		else
		{
			AdventureManager.Instance.ApplyPlayerRecordList((byte)Page);
		}
	}

	/// <summary>
	/// No bound is checked here; ApplyRecordList hides the up arrow on page 1 and the down arrow on
	/// the last page.
	/// </summary>
	public void OnBtnPageUp()
	{
		this.nCurPage--;
		this.UpdatePage(this.nSelectRecordType, this.nCurPage);
	}

	public void OnBtnPageDown()
	{
		this.nCurPage++;
		this.UpdatePage(this.nSelectRecordType, this.nCurPage);
	}

	/// <summary>
	/// New delegates for the same method and instance compare equal in C#, so these match the ones
	/// added in OpenWindow.
	/// </summary>
	public override void CloseWindow()
	{
		base.CloseWindow();
		Messenger<int, TreasureHuntingProxy.RecordInfo>.RemoveListener("Key_ApplyTreasureRecordList", new Callback<int, TreasureHuntingProxy.RecordInfo>(this.ApplyRecordList));
		Messenger<LuaTable>.RemoveListener("Key_ApplyAwardResult", new Callback<LuaTable>(this.ApplyAwardResult));
	}

	/// <summary>
	/// Steps the highlight one slot every 0.2 s from slot 0, never lighting slots 0 and 7. At slot
	/// 10 lightCount reaches 10 and control passes to slowShow, so at least 11 slots are needed for
	/// the handover.
	/// </summary>
	private IEnumerator showLight()
	{
        for (int i = 0; i < this.leftItemList.Length; i++)
        {
            yield return new WaitForSeconds(0.2f);
            if (this.curLightItem != null)
            {
                this.curLightItem.Get("mtx2").SetActive(false);
            }
            if (i != 0 && i != 7)
            {
                this.leftItemList[i].Get("mtx2").SetActive(true);
            }
            this.curLightItem = this.leftItemList[i];
            if (this.lightCount == 10)
            {
                base.StopCoroutine("showLight");
                base.StartCoroutine("slowShow");

                break; //停止循环
            }
            this.lightCount++;
        }
	}

	/// <summary>
	/// Continues from slot lightCount at 0.4 s a step. After the handover at 10, slots 10, 11 and
	/// 12 raise the count to 13. At slot 13 the highlight is cleared, ShowResult runs and the count
	/// resets to 0.
	/// </summary>
	private IEnumerator slowShow()
	{
        for (int i = this.lightCount; i < this.leftItemList.Length; i++)
        {
            yield return new WaitForSeconds(0.4f);
            if (this.curLightItem != null)
            {
                this.curLightItem.Get("mtx2").SetActive(false);
            }
            if (i != 0 && i != 7)
            {
                this.leftItemList[i].Get("mtx2").SetActive(true);
            }
            this.curLightItem = this.leftItemList[i];
            if (this.lightCount >= 13)
            {
                this.leftItemList[i].Get("mtx2").SetActive(false);
                this.ShowResult();
                base.StopCoroutine("slowShow");
                this.lightCount = 0;
                break; //停止循环
            }
            this.lightCount++;
        }
	}

	/// <summary>
	/// Maps each reward Kind to the pool row for the player's current job and level and drops ids
	/// without a match. Matches fill endGrid cells in order: child 0 of a cell holds the item,
	/// child 1 the rare effect. The grid needs at least as many children as matches, and leftover
	/// cells are hidden.
	/// </summary>
	private void ShowResult()
	{
		List<TreasureHuntingSetting.TreasureHuntingInfo> list = new List<TreasureHuntingSetting.TreasureHuntingInfo>();
		for (int i = 0; i < this.listRewardId.Count; i++)
		{
			TreasureHuntingSetting.TreasureHuntingInfo randPoolById = TreasureHuntingSetting.Instance.GetRandPoolById(Player.me.GetFactionId(), Player.me.GetLevel(), this.listRewardId[i]);
			if (randPoolById != null)
			{
				list.Add(randPoolById);
			}
		}
		for (int j = 0; j < list.Count; j++)
		{
			GameObject cell = this.endGrid.transform.GetChild(j).gameObject;
			GameObject itemSlot = cell.transform.GetChild(0).gameObject;
			UIPropItem propItem = null;
			if (itemSlot.transform.childCount == 0)
			{
				propItem = UIPropItemMgr.Instance.GetPropItem(this, itemSlot.transform, Vector3.zero, "itemR_" + j, "NGUI", false);
			}
			else
			{
				propItem = itemSlot.transform.GetChild(0).GetComponent<UIPropItem>();
			}
			propItem.Init(list[j].mReward, 2u, 0, false);
			propItem.FastSetClickDefault(null);
			cell.gameObject.SetActive(true);
			GameObject rareEffect = cell.transform.GetChild(1).gameObject;
			if (list[j].isRare)
			{
				if (rareEffect.transform.childCount == 0)
				{
					UIWealLoadEffect1 component = rareEffect.GetComponent<UIWealLoadEffect1>();
					component.InitEffect("effects/ui/dazhuanpan/ui_xuanzhong", "ui_xuanzhong", 1f, Vector3.zero, true, 100, 9);
				}
				rareEffect.SetActive(true);
			}
			else
			{
				rareEffect.SetActive(false);
			}
		}
		for (int k = list.Count; k < this.endGrid.transform.childCount; k++)
		{
			this.endGrid.transform.GetChild(k).gameObject.SetActive(false);
		}
		CommonMaterialData freeItem = TreasureHuntingProxy.getFreeItem(this.nCurSelectType);
		if (freeItem.materialType == eRewardType.REWARD_Type_Item)
		{
			// Looked up by name once when not set in the inspector, then kept.
			if (this.mFreeItem == null)
			{
				this.mFreeItem = GameObjectTools.FindChildByName(this.awardEnd, "mMFItem");
			}
			UIPropItem uIPropItem2;
			if (this.mFreeItem.transform.childCount == 0)
			{
				uIPropItem2 = UIPropItemMgr.Instance.GetPropItem(this, this.mFreeItem.transform, Vector3.zero, "mFreeItem", "NGUI", false);
			}
			else
			{
				uIPropItem2 = this.mFreeItem.transform.GetChild(0).GetComponent<UIPropItem>();
			}
			uIPropItem2.Init((freeItem), 2u, 0, false);
			uIPropItem2.FastSetClickDefault(null);
		}
		this.endGrid.Reposition();
		this.awardEnd.SetActive(true);
		// The current record page is requested again after the panel is shown.
		this.UpdatePage(this.nSelectRecordType, this.nCurPage);
	}

	private void FixedUpdate()
	{
		this.UpdateTime();
	}

	/// <summary>
	/// A countdown shows only for types with a positive nFreeTime whose free draw is not yet
	/// available. Example: next free time 1000 at time 940 leaves 60 seconds, formatted by
	/// Sec2Hour24Format.
	/// </summary>
	private void UpdateTime()
	{
		for (int i = 1; i <= 3; i++)
		{
			TreasureHuntingProxy.RandTypeInfo randTypeInfo = TreasureHuntingProxy.dicRandtypeInfos[i];
			bool waitingForFree = false;
			string freeTimeText = "";
			if (randTypeInfo.nFreeTime > 0 && !TreasureHuntingProxy.CheckCanFree(i))
			{
				waitingForFree = true;
			}
			else
			{
				waitingForFree = false;
			}
			if (waitingForFree)
			{
				int secondsLeft = TreasureHuntingProxy.GetNextFreeTime(i) - (int)GameUtils.GetTime();
				freeTimeText = string.Format("{0}後免費購買", UIHelper.Sec2Hour24Format(secondsLeft));
			}
			switch (i)
			{
			case 1:
				this.mOneceBtn.mExtLabel.gameObject.SetActive(waitingForFree);
				if (waitingForFree)
				{
					this.mOneceBtn.mExtLabel.text = freeTimeText;
				}
				break;
			case 2:
				this.mFiveBtn.mExtLabel.gameObject.SetActive(waitingForFree);
				if (waitingForFree)
				{
					this.mFiveBtn.mExtLabel.text = freeTimeText;
				}
				break;
			case 3:
				this.mFiftyBtn.mExtLabel.gameObject.SetActive(waitingForFree);
				if (waitingForFree)
				{
					this.mFiftyBtn.mExtLabel.text = freeTimeText;
				}
				break;
			}
		}
	}
}
