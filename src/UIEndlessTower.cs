/*
 * Runs the endless tower window, which shows the floor after the player's current one and the
 * daily reward earned by yesterday's result. OpenWindow reads three task values from the
 * EndlessTowerMgr.TaskGroupId group: slots 1 and 2 hold floor ids and slot 3 holds the claim
 * state. It builds a hidden prop item that serves as the template for both reward grids, then
 * fills the model, bottom and top sections. The "Key_SkytowerGetReward" listener redraws only the
 * top section, and CloseWindow removes that listener and releases the model. Clicks are routed by
 * the part of the object name before the first underscore.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIEndlessTowerData : UIData
{
	public int maxLevelId;
	public UIEndlessTowerData(int nid)
	{
		maxLevelId = nid;
	}
}
public class UIEndlessTower : UIBase
{
	public UIAddModelWithEffect mModel;
	public GameObject maxLevel;

	public UILabel rightTopDesc;
	public UILabel mTime;
	public UIGrid mTopRewardGrid;
	public GameObject noneObj;
	public UIMainGeneralItem mGetBtn;

	public UILabel floorDesc;
	public UILabel battlePointLab;
	public UILabel expLab;
	public UIGrid mBottomGrid;

	
	public GameObject viewPage;
	public UIGrid viewGrid;
	public BattleLvRewardItem mTempItem;
	
	private int nSelectId;
	/// <summary>
	/// Used as the key into the daily reward table, while nSelectId picks the floor to display.
	/// </summary>
	private int nSelectIdYesterday;

	/// <summary>
	/// Inactive template cloned into both mTopRewardGrid and mBottomGrid, so it must exist before
	/// either Show method runs.
	/// </summary>
	private UIPropItem mTemp; 
	
	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);
		Messenger.AddListener("Key_SkytowerGetReward",S2cGetReward);
		nSelectId = Player.me.GetTaskValue(EndlessTowerMgr.TaskGroupId,1);  //当前关卡
		nSelectIdYesterday = Player.me.GetTaskValue(EndlessTowerMgr.TaskGroupId,2);
		mTemp = UIPropItemMgr.Instance.GetPropItem(this,mTopRewardGrid.transform, Vector3.zero, "temp");
		mTemp.gameObject.SetActive(false);
		// Looks up the floor after the stored one, so a value of 5 shows floor 6; a null result
		// hides the model and shows maxLevel instead.
		EndlessTowerSetting.EndlessMissionInfo info1 = Singleton<EndlessTowerSetting>.Instance.GetMissionInfo(nSelectId+1);
		ShowModel(info1);
		ShowRightBottom(info1);
		ShowRightTop();
	}
	
	
	private void S2cGetReward()
	{
		ShowRightTop();
	}

	
	private void ShowRightTop()
	{
		// A value of 0 enables the button as claimable and 1 disables it as claimed; any other
		// value leaves the button unchanged.
		int claimState = Player.me.GetTaskValue(EndlessTowerMgr.TaskGroupId, 3);
		if (claimState == 0)
		{
			mGetBtn.GetComponent<UIButton>().isEnabled = true;
			mGetBtn.mDes.text = "領取";
		}
		else if (claimState == 1)
		{			
			mGetBtn.GetComponent<UIButton>().isEnabled = false;
			mGetBtn.mDes.text = "已領取"; 
		}

		EndlessTowerSetting.EndlessDaily info = Singleton<EndlessTowerSetting>.Instance.GetDailyInfo(nSelectIdYesterday);
		
		// With no daily entry for yesterday's value, the reward grid's parent is hidden and
		// noneObj is shown, so the description and grid are not filled.
		if (info == null)
		{
			mTopRewardGrid.transform.parent.gameObject.SetActive(false);
			noneObj.SetActive(true);
			return;
		}
		noneObj.SetActive(false);
		mTopRewardGrid.transform.parent.gameObject.SetActive(true);
		
		rightTopDesc.text = string.Format("恭喜達成{0}層獎勵要求　每日2:00結算獎勵",info.needMission);
		
		for (int i = 0; i < info.rewardList.Count; i++)
		{
			GameObject mObj = mTopRewardGrid.AddChildFromTemplate(mTemp.gameObject, i.ToString());
			UIPropItem mUIPropItem = mObj.GetComponent<UIPropItem>();
			mUIPropItem.Init(info.rewardList[i],2u,0,false);
			mUIPropItem.FastSetClickDefault();
		}
		
		mTopRewardGrid.Reposition();
	}
	
	/// <summary>
	/// A null info means there is no next floor, so only maxLevel is shown and the labels and grid
	/// are left untouched.
	/// </summary>
	private void ShowRightBottom(EndlessTowerSetting.EndlessMissionInfo info)
	{
		if (info == null)
		{
			if (maxLevel != null)
			{
				maxLevel.SetActive(true);
			}
			return;
		}
		
		if (maxLevel != null)
		{
			maxLevel.SetActive(false);
		}
		
		floorDesc.text = string.Format("第{0}層",info.nId);
		
		// Colours the required power green when the player meets it and red otherwise; with 9000
		// power against 10000 required, the label is red.
		if (Player.me.curBattlePoint >= info.nFightPower)
		{
			battlePointLab.text = string.Format("[00FF37]{0}[-]",info.nFightPower);
		}
		else
		{
			battlePointLab.text = string.Format("[BF0E00]{0}[-]",info.nFightPower);
		}
		
		expLab.text = info.nExp.ToString();
		
		for (int i = 0; i < info.rewardList.Count; i++)
		{
			GameObject mObj = mBottomGrid.AddChildFromTemplate(mTemp.gameObject, i.ToString());
			UIPropItem mUIPropItem = mObj.GetComponent<UIPropItem>();
			mUIPropItem.Init(info.rewardList[i],2u,0,false);
			mUIPropItem.FastSetClickDefault();
		}
		
		mBottomGrid.Reposition();
	}

	
	private void ShowViewPage()
	{
		viewPage.SetActive(true);
		Dictionary<int,EndlessTowerSetting.EndlessDaily> info = Singleton<EndlessTowerSetting>.Instance.GetAllDailyInfo();
		foreach (var kv in info)
		{
			GameObject obj = viewGrid.AddChildFromTemplate(mTempItem.gameObject,kv.Key.ToString());
			BattleLvRewardItem mItem = obj.GetComponent<BattleLvRewardItem>();
			mItem.namLab.text = string.Format("通過{0}層獲得",kv.Value.needMission);
			// Fills at most as many slots as the row has, so rewards beyond
			// mItem.rewardItems.Length are not shown.
			int i = 0;
			for (; i < kv.Value.rewardList.Count && i < mItem.rewardItems.Length; i++)
			{		
				mItem.rewardItems[i].Init(kv.Value.rewardList[i],2u,0,false);
				mItem.rewardItems[i].FastSetClickDefault();
				mItem.rewardItems[i].gameObject.SetActive(true);
			}
			// Hides the unused slots; when the list is at least as long as the slots, this loop
			// does not run.
			for (int j = kv.Value.rewardList.Count; j < mItem.rewardItems.Length; j++)
			{
				mItem.rewardItems[j].gameObject.SetActive(false);
			}
		}

		viewGrid.Reposition();
		// Resets the scroll view on the grid's parent after repositioning, so the freshly filled
		// list is shown from its start.
		viewGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}
	
	private void ShowModel(EndlessTowerSetting.EndlessMissionInfo info)
	{
		if (info ==null)
		{
			return;
		}
		UIAddModelWithEffect.ModelWithEffectData data = new UIAddModelWithEffect.ModelWithEffectData();
		data.ModelAbName = info.abName;
		data.ModelResName = info.resName;
		data.Pos = UIAddModelWithEffect.eModelDisplayPos.EndlessTower;
		data.ModelTex = mModel.GetComponent<UITexture>();
		mModel.LoadModelAndEffect(data);
	}
	
	public override void OnClickEvent(GameObject obj)
	{
		base.OnClickEvent(obj);
		// Only the text before the first underscore is matched, so "GetReward_1" is handled as
		// "GetReward" and unknown names do nothing beyond the base handler.
		var group = obj.name.Split('_');
		switch (group[0])
		{	
			case "closeView":
				viewPage.SetActive(false);
				break;
			case "RewardViewBtn":
				ShowViewPage();
				break;
			case "beginFight":
				// The window closes before the challenge is started.
				Close();
				EndlessTowerMgr.Challenge();
				break;
			case "GetReward":
				EndlessTowerMgr.GetReward();
				break;
			case "gorank":
				UIManager.Instance.OpenUI("UIRank",new UIRankData(21));
				break;
		}
		
	}
	
	public override void CloseWindow ()
	{
		base.CloseWindow();
		Messenger.RemoveListener("Key_SkytowerGetReward",S2cGetReward);
		mModel.ReleaseModelAndEffect();
	}
	
	
}
