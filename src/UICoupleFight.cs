/*
 * Window for the couple challenge dungeons. OpenWindow builds one tab per CoupleFightData, names
 * it "TabItem_<id>" and pre-selects one by player level. OnToggleChange parses the id back from
 * the tab name, stores it in mId and fills the title, entry limits, rewards and sweep button.
 * Enter and sweep requests send mId to the server script. The remaining daily count is shown as
 * left/2 and refreshed by a task listener added on open and removed on close.
 */
using System;
using System.Collections.Generic;

using LuaInterface;
using UnityEngine;

using Prosper = Networking.RemoteProcedureCall;

public class UICoupleFight : UIBase
{
    /// <summary>
    /// Same group number as CoupleRingMgr.TaskGroupId; GetRestTimes reads task 32 of it.
    /// </summary>
    public static int s_nCoupleFight = 2113;

    public UIMainGeneralItem dailyCount;
    public UIMainGeneralItem tabBtnItem;
    public UIGrid tabGrid;
    public UIGrid awardGrid;
    public GameObject ruleTips;
    public UIMainGeneralItem title;
    public UIMainGeneralItem[] enterLimit;
    public UIMainGeneralItem btnSweepObj;

    private List<CoupleFightData> mDataList;
    /// <summary>
    /// Set only by OnToggleChange and stays 0 until a tab turns on.
    /// </summary>
    private int mId;           //当前选中的挑战副本id

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        btnSweepObj.gameObject.SetActive(true);
        mDataList = CoupleManager.Instance.GetFightDataLst();
        UIHelper.InitItem<UIMainGeneralItem>(tabGrid.transform, tabBtnItem, mDataList.Count, OnTabItemCallBack);
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        tabGrid.repositionNow = true;

        int leftTime = GetRestTimes();
        dailyCount.mDes.text = string.Format("{0}/2", leftTime);
    }

    /// <summary>
    /// Remaining count is 2 minus the task value, e.g. a value of 1 shows "1/2"; it is not clamped
    /// at 0.
    /// </summary>
    int GetRestTimes()
    {
        int valueInTask = Player.me.GetTaskValue(s_nCoupleFight, 32);
        return 2 - valueInTask;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
    }

    /// <summary>
    /// Any task change in the group refreshes the count, not only task 32.
    /// </summary>
    private void OnTaskValueChange(int groupId, int taskId)
    {
        if (groupId == s_nCoupleFight)
        {
            int leftTime = GetRestTimes();
            dailyCount.mDes.text = string.Format("{0}/2", leftTime);
        }
    }

    /// <summary>
    /// Every tab's toggle is first cleared, then the default is the last index whose needLevel is
    /// strictly below the player level, or 0 if none is; with needLevels 30, 50 and 70 at level 60
    /// index 1 is chosen. The scan repeats for each tab item.
    /// </summary>
    void OnTabItemCallBack(UIMainGeneralItem item,int index)
    {
        CoupleFightData data = mDataList[index];
        item.gameObject.name = string.Concat("TabItem_",data.id);
        item.mDes.text = data.tabName;
        item.mExtObj.GetComponent<UIToggle>().Set(false);

        //按等级为玩家选中副本
        int defaultIndex = 0;
        for(int i =0;i<mDataList.Count;i++)
        {
            if(mDataList[i].needLevel < Player.me.GetLevel())
            {
                defaultIndex = i;
            }
        }
        if(index == defaultIndex)
        {
            item.mExtObj.GetComponent<UIToggle>().Set(true);
        }
    }


    public override void OnClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "closeBtn":
                Close();
                break;
            case "enterWar":
                Prosper.CallServerScript("CoupleFightCmd", new object[]{"ApplyEnter",this.mId});
                break;

            case "fastMakeTeam":
                DoMakeTeam();
                break;

            // Remaining times are checked here before the request; the request itself carries only
            // mId.
            case "btnSweep":
                int restTimes = GetRestTimes();
                if (restTimes <= 0)
                {
                    UIScreenTips.Instance.AddScreenMsg("今日剩餘次數不足");
                    return;
                }
                Prosper.CallServerScript("CoupleFightCmd", new object[] { "ApplySweep", mId });
                break;
        }
    }

    /// <summary>
    /// Closes this window first, then opens the team UI with the first target of show type 36 when
    /// that list is not null: with no team it opens with the target, a captain gets the (true,
    /// targetId) form, and other members get plain UITeam.
    /// </summary>
    void DoMakeTeam()
    {
        Close();

        int  showType =36;
        int targetId =0;
        List<TeamTargetInfo> list = TeamSetting.Instance.GetTeamTargetInfos(showType);
        if (list != null)
            targetId = list[0].mTargetId;

        if(TeamMgr.Instance.IsInTheTeam() == false)
            UIManager.Instance.OpenUI("UITeam", new UITeamData(targetId));
        else
        {
            if (TeamMgr.Instance.IsCaptain())
            {
                UIManager.Instance.OpenUI("UITeam", new UITeamData(true, targetId));
            }
            else
                UIManager.Instance.OpenUI("UITeam");
        }
    }

    public void OnToggleChange()
    {
        // Acts only for the toggle that turned on; its parent must be named "TabItem_<id>" as set
        // in OnTabItemCallBack, so the part after '_' is the id.
        if (!enabled || UIToggle.current == null) return;
        if (UIToggle.current.value == true)
        {
            Transform tabItem = UIToggle.current.transform.parent;
            string[] tempArr = tabItem.name.Split('_');
            int id = Convert.ToInt32(tempArr[1]);
            mId = id;
            CoupleFightData data = CoupleManager.Instance.GetFightData(id);
            CoupleFightAward award = CoupleManager.Instance.GetFightAward(id);
            title.mDes.text = data.name;

            InitEnterLimit(data);
            InitAward(award.awardList);
            InitbtnSweep(data);
        }
    }

    void InitEnterLimit(CoupleFightData fightData)
    {
        enterLimit[0].mDes.text = fightData.recommendBp.ToString();
        enterLimit[1].mDes.text = string.Format("{0}級",fightData.needLevel);
    }

    /// <summary>
    /// Reuses grid children as a pool: it grows the grid to at least lstRewards.Count children,
    /// resets clicks on all, fills the first Count and hides the rest. With 2 children and 4
    /// rewards the loop adds items at counts 2 and 3 and stops at 4.
    /// </summary>
    void InitAward(List<RewardData> lstRewards)
    {
        int childCount = awardGrid.transform.childCount;
        while (childCount++ < lstRewards.Count)
        {
            var propItem = UIPropItemMgr.Instance.GetPropItem(this, awardGrid.transform, Vector3.zero, "prop", "NGUI", false);
            propItem.gameObject.SetActive(true);
        }

        for (int i = 0; i < awardGrid.transform.childCount; ++i)
        {
            UIPropItem pi = awardGrid.transform.GetChild(i).GetComponent<UIPropItem>();
            pi.FastSetClickDefault(null);
        }

        childCount = lstRewards.Count;
        for (int i = 0; i < childCount; ++i)
        {
            UIPropItem pi = awardGrid.transform.GetChild(i).GetComponent<UIPropItem>();
            pi.gameObject.SetActive(true);
            ItemIndex index = new ItemIndex();
            // lstParams holds genre, detail type, particular and level in positions 0 to 3 and the
            // count in position 4, cast to ushort.
            index.nGenre = lstRewards[i].lstParams[0];
            index.nDetailType = lstRewards[i].lstParams[1];
            index.nParticular = lstRewards[i].lstParams[2];
            index.nLevel = lstRewards[i].lstParams[3];

            Item item = ItemSetting.CreateItem(index);
            if (item != null)
            {
                item.count = (ushort)lstRewards[i].lstParams[4];
                pi.Init(item, 0, 2u, null);
            }
        }

        for (int i = childCount; i < awardGrid.transform.childCount; ++i)
        {
            awardGrid.transform.GetChild(i).gameObject.SetActive(false);
        }

        awardGrid.repositionNow = true;
    }

    /// <summary>
    /// Sweep is enabled at or above SweepNeedLevel; below it the button is disabled with the
    /// required level as its text.
    /// </summary>
    void InitbtnSweep(CoupleFightData fightData)
    {
        if (Player.me.GetLevel() >= fightData.SweepNeedLevel)
        {
            btnSweepObj.SetBtnEnable(true, " ");
        }
        else
        {
            btnSweepObj.SetBtnEnable(false, string.Format("{0}級後開啟掃蕩", fightData.SweepNeedLevel));
        }
    }

    public void ShowTips()
    {
        ruleTips.SetActive(true);
    }

    public void CloseTips()
    {
        ruleTips.SetActive(false);
    }
}
