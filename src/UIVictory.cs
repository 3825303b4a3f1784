/*
 * Shows the end-of-battle result window, with a lose panel or a victory panel that lists
 * teammates, play time, score grade, money, experience and item rewards. OpenWindow reads the
 * UIVictoryData and picks the branch. On a win, InitVictory fills the team slots, the resource
 * rewards and a pooled grid of reward items. Button clicks are routed by the clicked object's name
 * prefix. A scene-load message also closes the window and returns to UILevelDesign.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LuaInterface;
using Networking;
using Relations;

public class UIVictory : UIBase
{
	private void OnEnable()
	{
		Messenger.AddListener("Key_OnSceneLoaded", OnSceneLoaded);
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener("Key_OnSceneLoaded", OnSceneLoaded);
	}

	/// <summary>
	/// Once a scene finishes loading, the result window is dropped and the level selection UI is
	/// opened in its place.
	/// </summary>
	void OnSceneLoaded()
	{
        Close();

        UIManager.Instance.OpenUI("UILevelDesign", null, "");
	}
	
	#region variables
    [HideInInspector] public UIGrid mTeamGrid;
    [HideInInspector] public UISprite mScoreLevel;
    [HideInInspector] public GameObject mUIVictory;
    [HideInInspector] public GameObject mUILose;

    [HideInInspector]
    public UILabel mPlayTime;
    [HideInInspector]
    public UILabel mFinalPoint;
    [HideInInspector]
    public UILabel mMoney;
    [HideInInspector]
    public UILabel mExp;

    [HideInInspector]
    public UIGrid mRewardGrid;
    [HideInInspector]
    public UIPropItem mRewardTmpItem;

    int nNumMax = 4;

	#endregion variables

	#region UI function
	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);

        UIVictoryData data = info.mUIData as UIVictoryData;
        // An nResult of 0 means defeat; any other value shows the victory panel.
        if (data.nResult == 0)
        {
            InitLose(data);
        }
        else
        {
            InitVictory(data);
        }
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
        UIManager.mTips.CloseTips();
	}

    public override void OnClickEvent(GameObject go)
    {
        // The dispatch key is the text before the first underscore. For "playeritem_Name", res[1]
        // carries the name that SetTeam wrote into the slot.
        string[] res = go.name.Split('_');
        switch (res[0])
        {
            case "likai":
                {
                    Close();
                    WeekDailyMission.Instance.LeaveDaily();
                    UIManager.Instance.OpenUI("UILevelDesign", null, "");
                    break;
                }
            case "playeritem":
                {
                    RelationsManager.Instance.RequestAddFriend(res[1]);
                    break;
                }
            case "equipBtn":
                {
                    Close();
                    UIManager.Instance.OpenUI("UIEquipDevelop", new UIEquipDevelopData(eFunctionType.Operation, KE_EQUIP_POSITION.equipposition_neck), "");
                    break;
                }
            case "friendBtn":
                {
                    Close();
                    UIRelations.ShowPage(UIRelationsData.RelationState.Friends_RecentContacts);
                    break;
                }
            case "xiulianBtn":
                {
                    Close();
                    UIManager.Instance.OpenUI("UISkill", null, "");
                    break;
                }
            case "petBtn":
                {
                    Close();
                    // With no pets the pet page opens; otherwise the level page opens.
                    Dictionary<int, PetItem> _DicAllPetel = Player.me.mPets.GetDicAllPetData();
                    if (_DicAllPetel.Count <= 0)
                    {
                        UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.pets_PetPage), "");
                    }
                    else
                    {
                        UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.pets_LevelPage), "");
                    }
                    break;
                }
        }
    }
	#endregion UI function

    void InitLose(UIVictoryData uiData)
    {
        mUIVictory.SetActive(false);
        mUILose.SetActive(true);
    }

    void InitVictory(UIVictoryData uiData)
    {
        mUIVictory.SetActive(true);
        mUILose.SetActive(false);

        SetTeam(uiData);

        mPlayTime.text = uiData.nPlayTime.ToString();
        mFinalPoint.text = uiData.nFinalPoint.ToString();

        InitResRewards(uiData.lstResRewards);
        InitItemRewards(uiData.lstItemRewards);

        // The grade is clamped to 0..nNumMax before it picks a sprite: grade 2 gives "js_pj03", 7
        // is cut to 4 and gives "js_pj05", and -1 is raised to 0 and gives "js_pj01".
        int nLv = uiData.nFinalPointLevel;
        if (nLv > nNumMax)
        {
            nLv = nNumMax;
        }
        else if (nLv < 0)
        {
            nLv = 0;
        }

        mScoreLevel.spriteName = string.Format("js_pj0{0}", nLv + 1);
        mScoreLevel.MakePixelPerfect();
        UIHelper.PlayScale(mScoreLevel.GetComponent<TweenScale>(), 0.5f, 5f * Vector3.one, Vector3.one, 0.3f);
    }

    void InitResRewards(List<RewardData> lstRewards)
    {
        // Both labels are reset first, so a reward type that is absent shows 0 rather than the
        // value from an earlier battle.
        mMoney.text = "0";
        mExp.text = "0";

        foreach(RewardData rewardData in lstRewards)
        {
            // Experience counts only when it has exactly one parameter, while silver takes its
            // first parameter. If several entries match, the last one wins.
            if (rewardData.type == eRewardType.REWARD_Type_Exp && rewardData.lstParams.Count == 1)
            {
                mExp.text = rewardData.lstParams[0].ToString();
                continue;
            }
            else if (rewardData.type == eRewardType.REWARD_Type_Yinbi)
            {
                mMoney.text = rewardData.lstParams[0].ToString();
            }
        }
    }

    void InitItemRewards(List<RewardData> lstRewards)
    {
        int nChildCount = mRewardGrid.transform.childCount;
        // Grows the pool until there are at least as many children as rewards. With 2 children and
        // 5 rewards, the comparisons 2<5, 3<5 and 4<5 pass, so three items are requested, and 5<5
        // stops the loop.
        while (nChildCount++ < lstRewards.Count)
        {
            UIPropItem item = UIPropItemMgr.Instance.GetPropItem(this, mRewardGrid.transform, Vector3.zero, "prop");
            item.gameObject.SetActive(true);
        }

        // Every pooled item, including ones that will be hidden, has its click handler reset
        // before any of them is filled.
        for (int i = 0; i < mRewardGrid.transform.childCount; i++)
        {
            UIPropItem seriGrid = mRewardGrid.transform.GetChild(i).GetComponent<UIPropItem>();
            seriGrid.FastSetClickDefault(null);
        }

        nChildCount = lstRewards.Count;
        for (int i = 0; i < nChildCount; i++)
        {
            UIPropItem seriGrid = mRewardGrid.transform.GetChild(i).GetComponent<UIPropItem>();
            
            seriGrid.gameObject.SetActive(true);
            ItemIndex itemIndex = new ItemIndex();
            // Each item reward holds five ints: genre, detail type, particular and level, which
            // identify the item, then the stack count.
            itemIndex.nGenre = lstRewards[i].lstParams[0];
            itemIndex.nDetailType = lstRewards[i].lstParams[1];
            itemIndex.nParticular = lstRewards[i].lstParams[2];
            itemIndex.nLevel = lstRewards[i].lstParams[3];

            Item _propItem = ItemSetting.CreateItem(itemIndex);
            if (_propItem != null)
            {
                _propItem.count = (ushort)lstRewards[i].lstParams[4];
                seriGrid.Init(_propItem);
            }
        }

        // Pooled items beyond the reward count are hidden, and Reposition then lays out only the
        // visible ones.
        for (int i = nChildCount; i < mRewardGrid.transform.childCount; i++)
        {
            mRewardGrid.transform.GetChild(i).gameObject.SetActive(false);
        }

        mRewardGrid.Reposition();
    }

    void SetTeam(UIVictoryData uiData)
    {
        List<Teammate> teamates = TeamMgr.Instance.Teammates;
        int nTeamMemberCount = teamates.Count;
        // All team slots are hidden first, so slots that go unused this time don't keep old
        // teammates.
        for (int i = 0; i < mTeamGrid.GetChildList().Count; ++i)
        {
            mTeamGrid.GetChild(i).gameObject.SetActive(false);
        }

        int nPlayerCount = 0;
        for (int i = 0; i < nTeamMemberCount; ++i)
        {
            // Stops once every slot is filled, so extra teammates are not shown.
            if (nPlayerCount >= mTeamGrid.GetChildList().Count)
            {
                return;
            }
            GameObject obj = mTeamGrid.GetChild(nPlayerCount).gameObject;
            // The local player is skipped, so slots fill only with other teammates and
            // nPlayerCount advances only when a slot is used.
            if (i >= nTeamMemberCount || teamates[i].mPlayerId != Player.me.nId)
            {
                if (obj && i < nTeamMemberCount)
                {
                    obj.SetActive(true);

                    obj.transform.GetChild(0).GetComponent<UILabel>().text = teamates[i].mPlayerName;
                    obj.transform.GetChild(1).GetComponent<UISprite>().spriteName = "faction_" + teamates[i].mFaction;
                    UIHelper.SetJobHeadSprite(obj.transform.GetChild(3).GetComponent<UISprite>(), teamates[i].mFaction);

                    if (uiData.DictTeamFinalPoint.ContainsKey(teamates[i].mPlayerId))
                    {
                        obj.transform.GetChild(5).GetComponent<UILabel>().text = uiData.DictTeamFinalPoint[teamates[i].mPlayerId].ToString();
                    }
                    // Renaming child 6 makes its click arrive in OnClickEvent as a "playeritem"
                    // friend request for this teammate.
                    obj.transform.GetChild(6).name = "playeritem_" + teamates[i].mPlayerName;
                    obj.transform.GetChild(7).GetComponent<UILabel>().text = teamates[i].mLevel.ToString();
                }
                ++nPlayerCount;
            }
        }
    }
}
