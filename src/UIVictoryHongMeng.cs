/*
 * Reads a battle result from a Lua table and shows the HongMeng result window with a win or lose
 * panel, currency and experience labels, and a grid of item rewards. UIVictoryData.AnalyzeToData2
 * converts the Lua numbers and splits the awards into item and resource lists. The window's
 * OpenWindow reads a UIVictoryHongMengData, and an nResult of 0 picks the lose panel. On a win,
 * InitVictory fills the labels from the resource rewards and the grid from the item rewards.
 * Clicks are routed by the text before the first underscore in the object's name, and a scene load
 * closes the window.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LuaInterface;
using Networking;
using Relations;
/// <summary>
/// Result data read from a Lua table. Lua numbers arrive as doubles and are cast to int.
/// </summary>
public class UIVictoryData : UIData
{
    public int nResult = 0;
    public int nPlayTime = 0;
	public int nFinalPoint = 0;
    public int nFinalPointLevel = 0;
    public List<RewardData> lstResRewards = new List<RewardData>();
    public List<RewardData> lstItemRewards = new List<RewardData>();
    public Dictionary<uint, int> DictTeamFinalPoint = new Dictionary<uint, int>();
    public override void AnalyzeToData2(LuaTable param2)
    {
        // A boxed double cannot be unboxed straight to int, so each value is unboxed as double
        // first and then truncated: 3.7 gives 3. A missing key makes the unboxing throw.
        nResult = (int)(double)(param2["nResult"]);
        nPlayTime = (int)(double)(param2["nPlayTime"]);
        nFinalPoint = (int)(double)(param2["nFinalPoint"]);
        nFinalPointLevel = (int)(double)(param2["nFinalPointLevel"]);

        LuaTable tbAwards = (LuaTable)param2["tbAwards"];
        // Lua arrays are 1-based, hence the i + 1 key.
        for(int i = 0; i < tbAwards.Count; i++)
        {
            RewardData rewardData = new RewardData();
            rewardData.lstParams = new List<int>();
            LuaTable tbReward = (LuaTable)tbAwards[(object)(i + 1)];

            // The first element of each award is the reward type. The remaining elements become
            // lstParams in order.
            rewardData.type = (eRewardType)(int)(double)(tbReward[(object)1]);
            // For a Lua award {type, 10, 20}, the loop runs for j = 1 and 2 and reads keys 2 and
            // 3, so lstParams becomes [10, 20].
            for(int j = 1; j < tbReward.Count; j++)
            {
                rewardData.lstParams.Add((int)(double)(tbReward[(object)(j + 1)]));
            }

            // Item rewards go to the grid. Every other type goes to the currency and experience
            // labels.
            if(rewardData.type == eRewardType.REWARD_Type_Item)
            {
                lstItemRewards.Add(rewardData);
            }
            else
            {
                lstResRewards.Add(rewardData);
            }
        }

        LuaTable szTeam = (LuaTable)param2["szTeam"];
        for (int i = 0; i < szTeam.Count; i++)
        {
            LuaTable tbReward = (LuaTable)szTeam[(object)(i + 1)];
            // Each team entry is {playerId, score}. A repeated player id overwrites the earlier
            // score.
            DictTeamFinalPoint[(uint)(double)(tbReward[(object)1])] = (int)(double)(tbReward[(object)2]);
        }
    }
}

/// <summary>
/// Result window for the HongMeng mode. It shows the same rewards but no time, score or team.
/// </summary>
public class UIVictoryHongMeng : UIBase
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
    /// A scene load only closes this window; unlike UIVictory, it opens nothing else.
    /// </summary>
    void OnSceneLoaded()
    {
        Close();
    }

    #region variables
    [HideInInspector]
    public GameObject mUIVictory;
    [HideInInspector]
    public GameObject mUILose;

    [HideInInspector]
    public UILabel mMoney;
    [HideInInspector]
    public UILabel mExp;

    [HideInInspector]
    public UIGrid mRewardGrid;
    [HideInInspector]
    public UIPropItem mRewardTmpItem;

    int nNumMax = 5;

    #endregion variables

    #region UI function
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        // Precondition: info.mUIData must hold a UIVictoryHongMengData, because the cast result is
        // read at once.
        UIVictoryHongMengData data = info.mUIData as UIVictoryHongMengData;
        // An nResult of 0 shows the lose panel with nothing filled in; any other value is treated
        // as a win.
        if (data.nResult == 0)
        {
            InitLose(data);
        }
        else
        {
            InitVictory(data);
        }
    }

    /// <summary>
    /// Closes the window and tells the server the player is leaving HongMeng.
    /// </summary>
    public void CloseWindowNet()
    {
        // The window closes locally first, and then ApplyLeave is sent with no arguments.
        CloseWindow();

        RemoteProcedureCall.CallServerScript("HongMengCmd", "ApplyLeave", null);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    public override void OnClickEvent(GameObject go)
    {
        // For playeritem, only the part between the first and second underscores is sent as the
        // friend request's argument, so "playeritem_12_x" sends "12".
        string[] res = go.name.Split('_');
        switch (res[0])
        {
            case "likai":
                {
                    Close();
                    // Leaving here does not open UILevelDesign, unlike UIVictory.
                    WeekDailyMission.Instance.LeaveDaily();
                    break;
                }
            case "playeritem":
                {
                    RelationsManager.Instance.RequestAddFriend(res[1]);
                    break;
                }
            case "equipBtn":
                {
                    // Each button that leads to another window closes this one first.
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
                    Dictionary<int, PetItem> _DicAllPetel = Player.me.mPets.GetDicAllPetData();
                    // With no pets, the pets window opens on its HongMeng page; with any pet, it
                    // opens on the level page.
                    if (_DicAllPetel.Count <= 0)
                    {
                        UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.pets_HongmengPage), "");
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

    void InitLose(UIVictoryHongMengData uiData)
    {
        // The lose panel shows no data, and uiData is not read.
        mUIVictory.SetActive(false);
        mUILose.SetActive(true);
    }

    void InitVictory(UIVictoryHongMengData uiData)
    {
        mUIVictory.SetActive(true);
        mUILose.SetActive(false);

        SetTeam(uiData);

        InitResRewards(uiData.lstResRewards);
        InitItemRewards(uiData.lstItemRewards);
    }

    void InitResRewards(List<RewardData> lstRewards)
    {
        // Both labels are reset to 0 first, so a reward type missing from the list shows 0 rather
        // than a value left from an earlier opening.
        mMoney.text = "0";
        mExp.text = "0";

        foreach (RewardData rewardData in lstRewards)
        {

            // Gold and silver share one label. Whichever comes later in the list wins, and the
            // icon changes to match.
            UISprite moneyIcon = mMoney.transform.parent.GetComponentInChildren<UISprite>();
            if (rewardData.type == eRewardType.REWARD_Type_Exp)
            {
                mExp.text = rewardData.lstParams[0].ToString();
            }
            else if (rewardData.type == eRewardType.REWARD_Type_Jinbi)
            {
                mMoney.text = rewardData.lstParams[0].ToString();
                moneyIcon.spriteName = "money_3";
            }
            else if (rewardData.type == eRewardType.REWARD_Type_Yinbi)
            {
                mMoney.text = rewardData.lstParams[0].ToString();
                moneyIcon.spriteName = "money_4";
            }
        }
    }

    void InitItemRewards(List<RewardData> lstRewards)
    {
        int nChildCount = mRewardGrid.transform.childCount;
        // Adds prop items until the grid has at least as many children as there are rewards; extra
        // children are never removed. With 2 children and 5 rewards, the post-increment check
        // passes for 2, 3 and 4, so 3 items are added.
        while (nChildCount++ < lstRewards.Count)
        {
            UIPropItem item = UIPropItemMgr.Instance.GetPropItem(this, mRewardGrid.transform, Vector3.zero, "prop");
            item.gameObject.SetActive(true);
        }

        // Every child gets FastSetClickDefault(null), including the extra ones that are hidden
        // later.
        for (int i = 0; i < mRewardGrid.transform.childCount; i++)
        {
            UIPropItem seriGrid = mRewardGrid.transform.GetChild(i).GetComponent<UIPropItem>();
            seriGrid.FastSetClickDefault(null);
        }

        nChildCount = lstRewards.Count;
        // Fills the first lstRewards.Count children in order. Each item reward needs at least five
        // params: genre, detail type, particular, level and count.
        for (int i = 0; i < nChildCount; i++)
        {
            UIPropItem seriGrid = mRewardGrid.transform.GetChild(i).GetComponent<UIPropItem>();

            seriGrid.gameObject.SetActive(true);
            ItemIndex itemIndex = new ItemIndex();
            itemIndex.nGenre = lstRewards[i].lstParams[0];
            itemIndex.nDetailType = lstRewards[i].lstParams[1];
            itemIndex.nParticular = lstRewards[i].lstParams[2];
            itemIndex.nLevel = lstRewards[i].lstParams[3];

            Item _propItem = ItemSetting.CreateItem(itemIndex);
            // When CreateItem gives null, the slot is still made active but is not given the new
            // reward.
            if (_propItem != null)
            {
                // The count is cast to ushort, so values over 65535 wrap: 65536 becomes 0.
                _propItem.count = (ushort)lstRewards[i].lstParams[4];
                seriGrid.Init(_propItem);
            }
        }

        // Hides the children left over from an earlier, longer reward list before the grid is laid
        // out again.
        for (int i = nChildCount; i < mRewardGrid.transform.childCount; i++)
        {
            mRewardGrid.transform.GetChild(i).gameObject.SetActive(false);
        }

        mRewardGrid.Reposition();
    }

    void SetTeam(UIVictoryHongMengData uiData)
    {
    }
}
