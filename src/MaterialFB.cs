/*
 * Drives the dungeon-list panel of one material type: it builds a button per dungeon id, picks a
 * default selection from the player's level, and shows that dungeon's high score, recommended
 * battle points, sweep button and rewards. Open runs the one-time setup in Init and then refreshes
 * the panel for mSelId. OnLvlClick changes mSelId and repeats the same refresh. EnterGame and
 * SweepGame check reward level, remaining entries and player level before calling the server, and
 * pass the buy-entries flow to the owning MaterialFBType through mUIParent.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialFB : MonoBehaviour
{
	public UIBase mUiBase;
	public MaterialFBType mUIParent;
	public UIScrollView mFbView;
	public UIGrid mFbGrid;
	public UIMainGeneralItem mFbItem;
	public UIGrid awardGrid;

    public UILabel highScoreLabel;
	public UISprite highScore;
    public UILabel recommendBp;
    public UIButton sweepBtn;
    public UILabel sweepLabel;
    public UIGrid btnGrid;

    public UILabel vipShowLabel;


	/// <summary>
	/// Dungeon id currently selected; -1 until Init picks a default, after which the choice is kept
	/// across later Open calls.
	/// </summary>
	private int mSelId = -1;

	private UIButton mSelBtn;

 	private bool mIsInit;

	private List<int> mFbIdList;

	void Init()
	{
		// The list, its buttons and the VIP label are built on the first call only, using the type
		// mUIParent holds at that moment.
		if(!mIsInit)
		{
			mIsInit = true;

			InitFbList(mUIParent.CurType);

			int vipValue = 0;
			if(UIMaterialInfo.Instance.ShowVipInfo(mUIParent.CurType, out vipValue))
			{
				vipShowLabel.text = StringsMgr.GetString(string.Format("materialvipshow_{0}", vipValue));
			}
			else
			{
				vipShowLabel.text = string.Empty;
			}
		}

		if(mSelId==-1)
		{
			int i = 0;
			MaterialData data;
			while(i<mFbIdList.Count)
			{
				if(UIMaterialInfo.Instance.TryGetMaterialData(mFbIdList[i], out data))
				{					
					if(Player.me.GetLevel()<data.needLevel)
					{
						break;
					}
				}

				i++;
			}

            // The loop stops at the first dungeon the player cannot enter, and this steps back
            // one. With required levels 10, 20, 30 and player level 25, i stops at 2 and the
            // second entry is chosen. If all are open, i equals Count and the last is chosen; if
            // none are, index 0 is used.
            i = i > 0 ? i - 1 : 0;//多显示一条,最高一级不显示

			mSelId = mFbIdList[i];

			// Assumes the grid children are in the same order as mFbIdList, as InitFbList fills
			// them.
			mSelBtn = mFbGrid.transform.GetChild(i).GetComponent<UIButton>();

			SelLvlBtn(mSelBtn, true);

			SpringPanel springPanel = mFbView.GetComponent<UIPanel>().DragTargetToPanel(mSelBtn.transform, 13f);

			if(springPanel)
			{
				// Zeroing the spring target's x keeps the scroll to the selected button vertical
				// only.
				springPanel.target.x = 0;
			}
		}
	}

	public void Open()
	{
		Init();

        recommendBp.bitmapFont = UIManager.Instance.mFightFont;

		MaterialAward award;
		if(UIMaterialInfo.Instance.TryGetMaterialAward(mSelId, out award))
		{
			InitAward(award.awardList);
		}
		
		InitInfo(mSelId);
	}

	public void OnLvlClick(GameObject obj)
	{
		// OnFbIdCallback names buttons fbItem_<id>, so fbItem_1203 yields 1203. A click on the
		// already selected id does nothing.
		string[] type = obj.name.Split('_');
		int nLvl;
		if(int.TryParse(type[1], out nLvl) &&(nLvl != mSelId))
		{
			mSelId = nLvl;
			InitInfo(mSelId);
			InitAward(mSelId);

			// The old button is restyled before mSelBtn is reassigned, or it would keep the
			// selected sprite.
			SelLvlBtn(mSelBtn, false);

			mSelBtn = obj.GetComponent<UIButton>();

			SelLvlBtn(mSelBtn, true);
		}
	}

	public void EnterGame()
	{
		MaterialData data;
		if(UIMaterialInfo.Instance.TryGetMaterialData(mSelId, out data))
		{
			//进入次数不足时
			int enterCount = UIMaterialInfo.Instance.GetEnterCount(data.type);

			// With no entries left, the parent's purchase flow opens instead.
			if(enterCount <= 0){

				mUIParent.BuyTimes();

				return;
			}

			if(Player.me.GetLevel() >= data.needLevel)
			{
				UIManager.Instance.CloseUI("UIMaterial", true);

				Networking.RemoteProcedureCall.CallServerScript("RequestMaterialCmd", "ApplyAccrss", mSelId);

				return;
			}
		}

		// Reached when the data lookup fails or the player's level is below needLevel.
		UIManager.Instance.PushScreenTip(StringsMgr.GetString("Material_TipsOne"));
	}

    public void SweepGame()
    {
        int nRewardLevel = UIMaterialInfo.Instance.GetRewardLevel(mSelId);

        // Only reward level 1 gets past these two checks; level 0 returns without a message.
        if (nRewardLevel == 0)//没通关则直接返回
        {
            return;
        }

        if(nRewardLevel > 1)//没获得SSS级则不能扫荡
        {
            UIManager.Instance.PushScreenTip("SSS級通過才可以開啟掃蕩");

            return;
        }

        MaterialData data;
        if (UIMaterialInfo.Instance.TryGetMaterialData(mSelId, out data))
        {
            //进入次数不足时
            int enterCount = UIMaterialInfo.Instance.GetEnterCount(data.type);

            if (enterCount <= 0)
            {
                UIManager.Instance.PushScreenTip("您今天的次數不足，不能掃蕩副本");

                return;
            }

            if (Player.me.GetLevel() >= data.needLevel)
            {
                Networking.RemoteProcedureCall.CallServerScript("RequestMaterialCmd", "ApplySweepGame", mSelId);

                return;
            }
        }

        UIManager.Instance.PushScreenTip(StringsMgr.GetString("Material_TipsOne"));

    }

	void InitInfo(int nId)
	{
        int rewardLevel = UIMaterialInfo.Instance.GetRewardLevel(nId);

        // The button is shown only for sweepable dungeons and enabled only at reward level 1.
        if (UIMaterialInfo.Instance.IsHaveSweep(nId))
        {
            sweepBtn.gameObject.SetActive(true);
            sweepLabel.gameObject.SetActive(true);

            if (rewardLevel == 0 || rewardLevel > 1)//没通关或小于SSS级
            {
                SetBtnState(sweepBtn, false);
            }
            else//以SSS级通关
            {
                SetBtnState(sweepBtn, true);
            }
        }
        else
        {
            sweepBtn.gameObject.SetActive(false);
            sweepLabel.gameObject.SetActive(false);
        }

        // Relayout after the visibility change closes the gap a hidden sweep button leaves.
        btnGrid.Reposition();

        if (rewardLevel == 0)
        {
            highScoreLabel.text = "歷史最高：無";

			highScore.gameObject.SetActive(false);
        }
        else
        {
            highScoreLabel.text = "歷史最高：";

			highScore.gameObject.SetActive(true);
						
			highScore.spriteName = string.Format("score_{0}", rewardLevel);

			highScore.MakePixelPerfect();
        }

		MaterialData data;
		if(UIMaterialInfo.Instance.TryGetMaterialData(nId, out data))
		{
            recommendBp.text = Global.BattlePointChange(data.recommendBp);
		}
	}


	void InitAward(int nId)
	{
		MaterialAward award;
		if(UIMaterialInfo.Instance.TryGetMaterialAward(nId, out award))
		{
			InitAward(award.awardList);
		}
	}

	void InitAward(List<RewardData> lstRewards)
	{
		int nCount = awardGrid.transform.childCount;

		// Adds pooled cells until there is one per reward. With 2 children and 4 rewards, the test
		// passes at 2 and 3 and adds two cells.
		while(nCount++ < lstRewards.Count)//物品栅格小于所需数量
		{
			//添加一个新的物品格子
			UIPropItem item = UIPropItemMgr.Instance.GetPropItem(mUiBase, awardGrid.transform, Vector3.zero);

			item.gameObject.SetActive(true);
		}

		for(int i=0; i<awardGrid.transform.childCount; i++)//遍历物品栅格
		{
			UIPropItem item = awardGrid.transform.GetChild(i).GetComponent<UIPropItem>();

			item.FastSetClickDefault();
		}

		int nTotal = lstRewards.Count;

		for(int i=0; i < nTotal; ++i)//前 nTotal 个物品，设置它们的信息
		{
			UIPropItem item = awardGrid.transform.GetChild(i).GetComponent<UIPropItem>();

			item.gameObject.SetActive(true);

			ItemIndex index = new ItemIndex();

			// lstParams holds the four item index parts in order, then the count at position 4,
			// narrowed to ushort.
			index.nGenre = lstRewards[i].lstParams[0];

			index.nDetailType = lstRewards[i].lstParams[1];

			index.nParticular = lstRewards[i].lstParams[2];

			index.nLevel = lstRewards[i].lstParams[3];

			Item info = ItemSetting.CreateItem(index);

			if(info == null) continue;

			info.count = (ushort)lstRewards[i].lstParams[4];

			item.Init(info, 0, 2);
		}

		// Extra cells are hidden rather than destroyed, so later calls can reuse them.
		for(int i=nTotal; i<awardGrid.transform.childCount; i++)//隐藏多余的格子
		{
			awardGrid.transform.GetChild(i).gameObject.SetActive(false);
		}

		awardGrid.repositionNow = true;
	}

	void InitFbList(int nType)
	{
		mFbIdList = UIMaterialInfo.Instance.GetMaterialFbList(nType);

		UIHelper.InitItem<UIMainGeneralItem>(mFbGrid.transform, mFbItem, mFbIdList.Count, OnFbIdCallback);

		mFbGrid.Reposition();
	}

	void OnFbIdCallback(UIMainGeneralItem item, int index)
	{
		MaterialData data;
		if(!UIMaterialInfo.Instance.TryGetMaterialData(mFbIdList[index], out data))
		{
			return;
		}

		// OnLvlClick parses this name to recover the id.
		item.name = "fbItem_" + data.id;

		UIButton btn = item.GetComponent<UIButton>();

		SelLvlBtn(btn, false);

		if(Player.me.GetLevel() < data.needLevel)
		{
			item.mExtObj.SetActive(true);
			
			SetBtnState(btn, false);
		}
		else
		{
			item.mExtObj.SetActive(false);

			SetBtnState(btn, true);
		}

		item.mDes.text = string.Format("{0}級", data.needLevel);
	}

	void SelLvlBtn(UIButton btn, bool sel)
	{
		btn.normalSprite = sel ? "fb_btn01" : "fb_btn02";
	}

	void SetBtnState(UIButton btn, bool isEnable)
	{
		// A zero duration applies the enabled-state change instantly; 0.2 is restored for later
		// transitions.
		btn.duration = 0.0f;

		btn.isEnabled = isEnable;

		btn.duration = 0.2f;
	}
}
