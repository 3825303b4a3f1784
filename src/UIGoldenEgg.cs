/*
 * Drives the egg-smashing window. OpenWindow subscribes to GoldenEggMgr's broadcasts and item
 * events, then requests activity info and records; the replies come back through S2cGetInfo and
 * S2cGetRecordInfo. Egg and tier states come from player task values: an egg slot is unsmashed
 * while its task value is 0, and a tier is 1 claimable, 2 claimed, or anything else not reached. A
 * single smash plays an overlay tween, and the request is sent later from SingleSmash, which
 * AnimOver starts. Smash-all sends one request and blocks further smash-all clicks via canSmash
 * until a reply or item change. CloseWindow removes the same listeners and the rank callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;


public class UIGoldenEgg : UIBase
{
	/// <summary>
	/// Key under which OnRankInfoReceive is registered with RankSystem; CloseWindow removes it by
	/// the same key.
	/// </summary>
	const string MsgString = "UIGoldenEgg";
	public UILabel mTimeLab;

	public UIGrid mLeftTopGrid;
	public UIPropItem[] mTopItemList;
	public UIMainGeneralItem[] mEggList;
	public UIPropItem mCostItem;

	public UILabel rightTempLab;
	public UIGrid labGrid;
	public UIMainGeneralItem mTempItem;
	public UIGrid rightGrid;
	
	public GameObject rulePanel;
	public GameObject ruleBtn;
	
	public UIAddModelWithEffect mModelLoader;
	public UITexture ModelTex;
	public GameObject rankPage;
	public UILabel mModelName;

	public UIGrid rankGrid;
	public UIMainGeneralItem rankTemp;
	public UIMainGeneralItem myRank;

	/// <summary>
	/// End time in the units of GameUtils.GetTime; 0 or less stops the countdown.
	/// </summary>
	private int mActEndTime;
	/// <summary>
	/// Realtime at which the countdown label may next be refreshed.
	/// </summary>
	private float mLastRefreshTime;

	/// <summary>
	/// Sorted snapshot indexed by intRightItemCallBack; reassigned before each rebuild of
	/// rightGrid.
	/// </summary>
	private List<GoldenEggMgr.EggWeal> mRightItemData;
	
	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);
		canSmash = true;
		// Listeners are added before the requests below are sent.
		Messenger<uint, byte>.AddListener("AddItem",  this.AddItem);
		Messenger<uint, ushort>.AddListener("Key_SyncItemCount", this.ItemCount);
		Messenger<uint>.AddListener("RemoveItem",  this.RemoveItem);
		Messenger.AddListener("Key_SmashEggGetInfo",  this.S2cGetInfo);
		Messenger.AddListener("Key_SmashEggGetRecordInfo", this.S2cGetRecordInfo);
		Messenger<int, int>.AddListener("Key_ApplySmashingEgg",  S2cApplyEgg);
		Messenger.AddListener("Key_SmashingEggApplyGetRewards", S2cGetReward);
		
		GoldenEggMgr.GetGoldenEggInfo();
		GoldenEggMgr.GetSmashingRecord();
		// Uses task values already on the player, so the eggs are drawn before any reply.
		ShowEggState();

		mActEndTime = UIHelper.GetActEndTime(GoldenEggMgr.nWealType, GoldenEggMgr.nClientIndex);
		mTimeLab.text = "";

		// onPress fires with true on press and false on release, so the rule panel shows only
		// while held.
		UIEventListener.Get(ruleBtn).onPress += OnPressRuleBtn;
		
		RankSystem.Instance.AddMsgCallBack(MsgString, OnRankInfoReceive);
	}

	private void S2cApplyEgg(int nType, int nPos)
	{
		// After a smash reply, smash-all is allowed again, and info, records and egg icons are
		// refreshed.
		canSmash = true;
		GoldenEggMgr.GetGoldenEggInfo();
		GoldenEggMgr.GetSmashingRecord();
		ShowEggState();
	}

	void OnPressRuleBtn(GameObject go, bool press)
	{
		rulePanel.gameObject.SetActive(press);
	}
	
	void ShowEggState()
	{
		// Slot i reads task TASK_DAN_POS1(i + 1) = i + 3; value 0 shows "egg_1", anything else
		// "egg_0", and both overlays are hidden.
		for (int i = 0; i < mEggList.Length; ++i)
		{
			int nTaskId = GoldenEggMgr.TASK_DAN_POS1(i + 1);
			int value = Player.me.GetTaskValue(GoldenEggMgr.TaskGroupId, nTaskId);
			if (value == 0)
			{
				mEggList[i].mIcon.spriteName = "egg_1";
			}
			else
			{
				mEggList[i].mIcon.spriteName = "egg_0";
			}
			mEggList[i].mExtSpr.gameObject.SetActive(false);
			mEggList[i].mExtObj.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Stable three-way grouping: status 1 first, then any value other than 1 or 2, then 2.
	/// Statuses [2,1,0] come out as [1,0,2].
	/// </summary>
	List<GoldenEggMgr.EggWeal> SortData()
	{
		List<GoldenEggMgr.EggWeal> ret = GoldenEggMgr.Instance.mEggWealItemList;
		List<GoldenEggMgr.EggWeal> mValidList = new List<GoldenEggMgr.EggWeal>();
		List<GoldenEggMgr.EggWeal> mNeverList = new List<GoldenEggMgr.EggWeal>();
		List<GoldenEggMgr.EggWeal> mOverList = new List<GoldenEggMgr.EggWeal>();
		for (int i = 0; i < ret.Count; ++i)
		{
			int nIndex = GoldenEggMgr.EggState(ret[i].nTaskId);
			int value = Player.me.GetTaskValue(GoldenEggMgr.TaskGroupId, nIndex);
			if (value == 1)
			{
				mValidList.Add(ret[i]);
			}
			else if (value == 2)
			{
				mNeverList.Add(ret[i]);
			}
			else
			{
				mOverList.Add(ret[i]);
			}
		}
		mValidList.AddRange(mOverList);
		mValidList.AddRange(mNeverList);
		return mValidList;
	}
	
	private void ShowRightReward()
	{
		mRightItemData = SortData();
		// One entry per sorted tier; each is filled by intRightItemCallBack with its index into
		// mRightItemData.
		UIHelper.InitItem<UIMainGeneralItem>(rightGrid.transform, mTempItem, mRightItemData.Count, intRightItemCallBack);
		rightGrid.Reposition();
	}

	void intRightItemCallBack(UIMainGeneralItem item, int nIndex)
	{
		item.name = nIndex.ToString();
		item.gameObject.SetActive(true);
		// The shared total in TASK_ID_ZaDanTotalNum is compared with this tier's nNeedNum for the
		// progress text.
		int all = Player.me.GetTaskValue(GoldenEggMgr.TaskGroupId, GoldenEggMgr.TASK_ID_ZaDanTotalNum);
		item.mDes.text = UIHelper.NotEnoughWhiteAndRedString(all, mRightItemData[nIndex].nNeedNum);
		// All reward slots are hidden first, then only the first min(props, items) are filled and
		// shown.
		item.mExtObj.GetComponent<UIGrid>().ShowChildren(false);
		UIPropItem[] props = item.mExtObj.GetComponentsInChildren<UIPropItem>(true);
		int j = 0;
		for (; j < props.Length && j < mRightItemData[nIndex].mItemList.Count; j++)
		{
			props[j].Init(mRightItemData[nIndex].mItemList[j], 2);
			props[j].FastSetClickDefault(this.rightGrid.transform.parent.parent.gameObject);
			props[j].gameObject.SetActive(true);
		}
		int nReqIndex = GoldenEggMgr.EggState(mRightItemData[nIndex].nTaskId);
		int nStatus = Player.me.GetTaskValue(GoldenEggMgr.TaskGroupId, nReqIndex);
		UIButton btn = item.mExtSpr.GetComponent<UIButton>();
		// OnClickEvent splits this name on '_' to recover the tier task id passed to GetReward.
		btn.name = "GetBtn_" + mRightItemData[nIndex].nTaskId;
		// Only status 1 leaves the button enabled and its extra sprite visible; 2 and every other
		// value disable it.
		if (nStatus == 1)
		{
			btn.isEnabled = true;
			btn.GetComponent<UIMainGeneralItem>().mDes.text = "領取";
			btn.GetComponent<UIMainGeneralItem>().mExtSpr.gameObject.SetActive(true);
		}
		else if (nStatus == 2)
		{
			btn.isEnabled = false;
			btn.GetComponent<UIMainGeneralItem>().mDes.text = "已領取";
			btn.GetComponent<UIMainGeneralItem>().mExtSpr.gameObject.SetActive(false);
		}
		else
		{
			btn.isEnabled = false;
			btn.GetComponent<UIMainGeneralItem>().mDes.text = "未達成";
			btn.GetComponent<UIMainGeneralItem>().mExtSpr.gameObject.SetActive(false);
		}
	}

	private void S2cGetInfo()
	{
		List<CommonMaterialData> mPreviewItemList = GoldenEggMgr.Instance.mPreviewItemList;
		int i = 0;
		// Fills the top slots up to the smaller of slot count and preview count.
		for (; i < mTopItemList.Length && i < mPreviewItemList.Count; i++)
		{
			mTopItemList[i].Init(mPreviewItemList[i], 2);
			mTopItemList[i].FastSetClickDefault();
			mTopItemList[i].gameObject.SetActive(true);
		}
		// Starts at the preview count, so only surplus slots are hidden; it does nothing when
		// previews fill every slot.
		for (int j = mPreviewItemList.Count; j < mTopItemList.Length; j++)
		{
			mTopItemList[j].gameObject.SetActive(false);
		}
		mLeftTopGrid.Reposition();

		Item item = Item.CreateItem(GoldenEggMgr.Instance.mCostItem.itemIndex);
		item.IsTrak = true;
		mCostItem.Init(item, 1, 2);
		// Shows the bag count against a requirement of 1.
		mCostItem.mNumLabel.text = UIHelper.NotEnoughWhiteAndRedString(ItemManager.instance.GetItemNumInBag(GoldenEggMgr.Instance.mCostItem.itemIndex), 1);
		mCostItem.FastSetClickDefault(null);
		
		ShowRightReward();
	}

	private void S2cGetRecordInfo()
	{
		string log = "";
		// Joins records one per line, then resets the scroll view to its start.
		for (int i = 0; i < GoldenEggMgr.Instance.mRecordList.Count; i++)
		{
			log += GoldenEggMgr.Instance.mRecordList[i] + "\n";
		}
		rightTempLab.text = log;
		labGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}

	public void AnimOver(GameObject obj)
	{
		// Expects a name like "x_N" with a 1-based egg index N; "x_2" drives mEggList[1].
		string[] name = obj.name.Split('_');
		int nIdx = int.Parse(name[1]);
		mEggList[nIdx - 1].mExtObj.SetActive(true);
		PlayTween(mEggList[nIdx - 1].mExtObj.GetComponentsInChildren<UITweener>(true));
		StartCoroutine(SingleSmash(nIdx));
	}

	private IEnumerator SingleSmash(int nIdx)
	{
		// The smash request for this egg goes out half a second after its overlay tween starts;
		// type 1 carries the egg position.
		yield return new WaitForSeconds(0.5f);
		GoldenEggMgr.SmashEgg(1, nIdx);
	}
	
	public override void OnClickEvent(GameObject obj)
	{
		// Dispatches on the text before the first '_'. For "GetBtn" and "eggBtn", int.Parse throws
		// if the suffix is missing or not numeric.
		string[] name = obj.name.Split('_');
		switch (name[0])
		{
			case "GetBtn":
			{
				int nId = int.Parse(name[1]);
				GoldenEggMgr.GetReward(nId);
				break;
			}
			case "eggBtn":
			{
				int nIndex = int.Parse(name[1]);
				int nTaskId = GoldenEggMgr.TASK_DAN_POS1(nIndex);
				int value = Player.me.GetTaskValue(GoldenEggMgr.TaskGroupId, nTaskId);
				// A nonzero task value means this egg was already smashed.
				if (value != 0)
				{
					UIManager.Instance.PushScreenTip("已經砸過了");
					return;
				}
				int bagNum = ItemManager.instance.GetItemNumInBag(GoldenEggMgr.Instance.mCostItem.itemIndex);
				if (bagNum < GoldenEggMgr.Instance.mCostItem.materialNum)
				{
					UIManager.Instance.ShowSearchItemTip(GoldenEggMgr.Instance.mCostItem.itemIndex);
					return;
				}
				// Only starts the tween; no request is sent here.
				mEggList[nIndex - 1].mExtSpr.gameObject.SetActive(true);
				mEggList[nIndex - 1].mExtSpr.GetComponent<UIPlayTween>().Play(true);
				break;
			}
			case "AllGetBtn":
			{
				int bagNum = ItemManager.instance.GetItemNumInBag(GoldenEggMgr.Instance.mCostItem.itemIndex);
				// Needs the per-egg cost times the number of unsmashed eggs, e.g. cost 1 with 3
				// eggs left needs 3. This check runs before the canSmash check.
				if (bagNum < GoldenEggMgr.Instance.mCostItem.materialNum * GetLeftNeedNum())
				{
					UIManager.Instance.ShowSearchItemTip(GoldenEggMgr.Instance.mCostItem.itemIndex);
					return;
				}
				if (!canSmash)
				{
					UIManager.Instance.PushScreenTip("數據準備中，請稍后");
					return;
				}
				SmashAllEgg();
				break;
			}
			case "RankBtn":
			{
				ShowRankPage();
				break;
			}
			case "closeRank":
			{
				rankPage.SetActive(false);
				break;
			}
		}
	}

	void PlayTween(UITweener[] tweens)
	{
		for (int i = 0; i < tweens.Length; ++i)
		{
			// Resetting first makes a replay start from the beginning instead of the finished
			// state.
			tweens[i].ResetToBeginning();
			tweens[i].PlayForward();
		}
	}

	void SmashAllEgg()
	{
		for (int i = 0; i < mEggList.Length; ++i)
		{
			int nTaskId = GoldenEggMgr.TASK_DAN_POS1(i + 1);
			int value = Player.me.GetTaskValue(GoldenEggMgr.TaskGroupId, nTaskId);
			// Only eggs still at task value 0 get the overlay tween.
			if (value == 0)
			{
				mEggList[i].mExtObj.SetActive(true);
				PlayTween(mEggList[i].mExtObj.GetComponentsInChildren<UITweener>(true));
			}
		}
		StartCoroutine(SmashAll());
	}

	/// <summary>
	/// Cleared after a smash-all request is sent; set again by OpenWindow, S2cApplyEgg and every
	/// item event.
	/// </summary>
	private bool canSmash = true;
	IEnumerator SmashAll()
	{
		// Waits 0.1 s, shows every egg as smashed, waits another 0.1 s, then sends one type-2
		// request with position 9.
		yield return new WaitForSeconds(0.1f);
		for (int i = 0; i < mEggList.Length; ++i)
		{
			mEggList[i].mIcon.spriteName = "egg_0";
		}
		yield return new WaitForSeconds(0.1f);
		GoldenEggMgr.SmashEgg(2, 9);
		canSmash = false;
	}

	private int GetLeftNeedNum()
	{
		// Counts slots whose task value is 0; the result is 0 when none remain.
		int nRet = 0;
		for (int i = 0; i < mEggList.Length; ++i)
		{
			int nTaskId = GoldenEggMgr.TASK_DAN_POS1(i + 1);
			int value = Player.me.GetTaskValue(GoldenEggMgr.TaskGroupId, nTaskId);
			if (value == 0)
			{
				++nRet;
			}
		}
		return nRet;
	}

	private void OnRankInfoReceive()
	{
		int nRank = RankSystem.Instance.GetMyRank(GoldenEggMgr.nRankId);
		// Rank 0 shows the unranked text, 1–3 a "rank_N" sprite, and anything higher the number
		// itself.
		if (nRank == 0)
		{
			myRank.mDes.text = "未上榜";
			myRank.mIcon.gameObject.SetActive(false);
		}
		else if (nRank <= 3)
		{
			myRank.mIcon.gameObject.SetActive(true);
			myRank.mIcon.spriteName = "rank_" + nRank;
			myRank.mIcon.MakePixelPerfect();
			myRank.mDes.text = "";
		}
		else
		{
			myRank.mDes.text = nRank.ToString();
			myRank.mIcon.gameObject.SetActive(false);
		}
		myRank.mExtLabel.text = Player.me.GetPlayerName();
		// The player's own row uses the total count from TASK_ID_ZaDanTotalNum.
		myRank.mExtObj.GetComponent<UILabel>().text = Player.me.GetTaskValue(GoldenEggMgr.TaskGroupId, GoldenEggMgr.TASK_ID_ZaDanTotalNum).ToString();
		
		RankDataCache rankData = RankSystem.Instance.GetRankData(GoldenEggMgr.nRankId);
		Debug.Log(rankData.jData.ToString());
		UIHelper.InitItem<UIMainGeneralItem>(this.rankGrid.transform, this.rankTemp, rankData.jRankList.Count, OnRankItemNameCallback);
		this.rankGrid.Reposition();
	}

	private void OnRankItemNameCallback(UIMainGeneralItem item, int index)
	{
		RankDataCache rank = RankSystem.Instance.GetRankData(GoldenEggMgr.nRankId);
		if (rank != null && rank.jRankList != null && rank.jRankList.IsArray)
		{
			if (index < rank.jRankList.Count)
			{
				string sName = "";
				string sValue = "0";
				// Column 3 of each row holds an escaped JSON string; it is unescaped before
				// parsing.
				JSONObject userName = new JSONObject(Regex.Unescape(rank.jRankList[index][3].str), -2, false, false);
				JSONObject name = userName["n"];
				// "n" may be numeric or a string; a string is unescaped again.
				if ((object)name != null)
				{
					if (name.IsNumber)
					{
						sName = name.n.ToString();
					}
					if (name.IsString)
					{
						sName = Regex.Unescape(name.str);
					}
				}
				name = userName["svrid"];
				// The server prefix and the "v" score apply only once a name was found; the prefix
				// uses svrid % 10000, e.g. 20005 gives 5.
				if ((object)name != null && !string.IsNullOrEmpty(sName) && name.IsNumber)
				{
					sName = string.Format("【{1}服】{0}", sName, name.n % 10000f);
				}
				name = userName["v"];
				if ((object)name != null && !string.IsNullOrEmpty(sName) && name.IsNumber)
				{
					sValue = name.n.ToString();
				}
				if (index < 3)
				{
					item.mDes.text = "";
					item.mIcon.gameObject.SetActive(true);
					item.mIcon.spriteName = "rank_" + (index + 1);
				}
				else
				{
					item.mDes.text = (index + 1).ToString();
					item.mIcon.gameObject.SetActive(false);
				}
				item.mExtLabel.text = sName;
				// The first row shows a fixed label in place of its score.
				if (index == 0)
				{
					item.mExtObj.GetComponent<UILabel>().text = "暫時保密";
				}
				else
				{
					item.mExtObj.GetComponent<UILabel>().text = sValue;
				}
			}
		}
	}

	private void ShowRankPage()
	{
		// The model loads at once; rows arrive later through OnRankInfoReceive.
		rankPage.SetActive(true);
		LoadModel();
		RankSystem.Instance.ReqRank(GoldenEggMgr.nRankId);
	}
	
	public override void CloseWindow()
	{
		// Mirrors every registration made in OpenWindow, plus releasing the loaded model.
		base.CloseWindow();
		RankSystem.Instance.RemoveMsgCallBack(MsgString);
		mModelLoader.ReleaseModelAndEffect();
		
		Messenger.RemoveListener("Key_SmashEggGetInfo",  this.S2cGetInfo);
		Messenger.RemoveListener("Key_SmashEggGetRecordInfo", this.S2cGetRecordInfo);
		Messenger<int, int>.RemoveListener("Key_ApplySmashingEgg",  S2cApplyEgg);
		Messenger<uint, byte>.RemoveListener("AddItem",  this.AddItem);
		Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", this.ItemCount);
		Messenger<uint>.RemoveListener("RemoveItem",  this.RemoveItem);
		Messenger.RemoveListener("Key_SmashingEggApplyGetRewards", S2cGetReward);
	}

	void S2cGetReward()
	{
		ShowRightReward();
	}

	void AddItem(uint id, byte way)
	{
		// Every item event ignores its arguments and refreshes the cost display the same way.
		RemoveItem(id);
	}

	void ItemCount(uint id, ushort count)
	{
		RemoveItem(id);
	}

	void RemoveItem(uint id)
	{
		// Re-enables smash-all and redraws the cost item with its bag count against 1.
		canSmash = true;
		mCostItem.Init(GoldenEggMgr.Instance.mCostItem, 2);
		mCostItem.mNumLabel.text = UIHelper.NotEnoughWhiteAndRedString(ItemManager.instance.GetItemNumInBag(GoldenEggMgr.Instance.mCostItem.itemIndex), 1);
		mCostItem.FastSetClickDefault();
	}
	
	private void LoadModel()
	{
		// The previous model is released first. Both asset names are format strings filled with
		// the faction id as {0}, and the lookup depends on the model table having been loaded.
		this.mModelLoader.ReleaseModelAndEffect();
		ModelInfo rapidShootModelInfo = GoldenEggMgr.Instance.GetModelInfo();
		UIAddModelWithEffect.ModelWithEffectData data = new UIAddModelWithEffect.ModelWithEffectData();
		data.Pos = UIAddModelWithEffect.eModelDisplayPos.GoldenEgg;
		data.ModelAbName = string.Format(rapidShootModelInfo.abName, Player.me.GetFactionId());
		data.ModelResName = string.Format(rapidShootModelInfo.resName, Player.me.GetFactionId());
		data.EffectAbName = rapidShootModelInfo.effectAbName;
		data.EffectResName = rapidShootModelInfo.effectResName;
		data.EffectBindOffset = rapidShootModelInfo.bindOffset;
		data.ModelTex = this.ModelTex;
		this.mModelLoader.LoadModelAndEffect(data);
		if (this.mModelName != null)
		{
			this.mModelName.text = rapidShootModelInfo.extraStr;
		}
	}
	
	private void UpDataTime()
	{
		// Called from FixedUpdate, but the label is redrawn at most once per real second.
		// Remaining time is clamped at 0, and once past the end mActEndTime is zeroed so updates
		// stop.
		if (mActEndTime > 0)
		{
			int curTick = (int)GameUtils.GetTime();
			if (mLastRefreshTime < Time.realtimeSinceStartup)
			{
				string ss = string.Format("倒計時：{0}", GameUtils.GetChineseTime(Mathf.Max(mActEndTime - curTick, 0)));
				mTimeLab.text = ss;
				mLastRefreshTime = Time.realtimeSinceStartup + 1;
				if (curTick > mActEndTime)
				{
					mActEndTime = 0;
				}
			}
		}
	}

	private void FixedUpdate()
	{
		UpDataTime();
	}
}
