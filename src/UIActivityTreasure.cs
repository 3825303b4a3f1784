/*
 * Runs the treasure-collection activity panel. It shows a scroll list of ways to earn tokens, a
 * list of rewards unlocked by the total collected, a progress label and a countdown to the
 * activity's end. Awake requests the data from ActivityMgr and registers for its refresh
 * broadcast, which rebuilds everything through Refresh. A single task value change re-renders just
 * the affected row, found by its index in the sorted lists held in mTypeDataList and mRewardList.
 * Rows are named "typeItem_{id}" or "rewardItem_{id}", so OnClickEvent can recover the entry from
 * the clicked object's name and either run its action or claim a reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIActivityTreasure : MonoBehaviour
{
    public UIBase BaseUI;

    public UIScrollView TypeView;

    public UIGrid TypeGrid;

    public UIMainGeneralItem TypeItem;

    public UIScrollView RewardView;

    public UIGrid RewardGrid;

    public UIMainGeneralItem RewardItem;

    public UITexture TitleTex;

    public UILabel TimeLabel;

    public UILabel ProgressLabel;

    /// <summary>
    /// Activity end time in the GameUtils.GetTime clock. FixedUpdate sets it to 0 once that time
    /// has passed, which stops the countdown.
    /// </summary>
    private int mActEndTime;

    /// <summary>
    /// Realtime moment, in seconds since startup, after which the countdown label may be rewritten.
    /// </summary>
    private float mLastRefreshTime;

    /// <summary>
    /// Texture context for the title image, released in OnDestroy.
    /// </summary>
    private UITextureContext mTexContext;

    /// <summary>
    /// Earning entries in display order; index i matches the i-th child of TypeGrid.
    /// </summary>
    private List<ActivityMgr.ActTreasureData> mTypeDataList;

    /// <summary>
    /// Reward entries in display order, matching RewardGrid's children by index.
    /// </summary>
    private List<ActivityMgr.ActTreasureRewardData> mRewardList;

    /// <summary>
    /// Listeners are added in Awake and removed in OnDestroy, so they stay registered while the
    /// panel is hidden.
    /// </summary>
    private void Awake()
    {
        Messenger.AddListener("Key_ActTreasureRefreshData", new Callback(this.Refresh));
        Messenger<int, int>.AddListener("Key_TaskValueChange", new Callback<int, int>(this.OnTaskValueChange));
        ActivityMgr.Instance.GetActTreasureData();
        this.mActEndTime = UIHelper.GetActEndTime(ActivityMgr.ActTreasureWealType, ActivityMgr.ActTreasureClientIndex);
        this.mTexContext = UIHelper.LoadTex("textures/publictex/dasongmibao", "dasongmibao", this.TitleTex);
    }

    private void OnDestroy()
    {
        // A new delegate for the same instance and method compares equal, so this removes the one
        // added in Awake.
        Messenger.RemoveListener("Key_ActTreasureRefreshData", new Callback(this.Refresh));
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", new Callback<int, int>(this.OnTaskValueChange));
        if (this.mTexContext != null)
        {
            this.mTexContext.Release();
        }
    }

    /// <summary>
    /// Rebuilds all three parts and resets both scroll views.
    /// </summary>
    private void Refresh()
    {
        this.RefreshTitle();
        this.RefreshTypeItem(true);
        this.RefreshRewardItem(true);
    }

    private void OnTaskValueChange(int groupId, int taskId)
    {
        // A change to the collected-count task only updates the progress label. Any other task in
        // the group re-renders the first type row using it as its progress task, or else the first
        // reward row tied to it.
        if (groupId == ActivityMgr.ActTreasureGroupId)
        {
            if (taskId == ActivityMgr.Instance.ActTreasureGotTaskId)
            {
                this.RefreshTitle();
            }
            else
            {
                if (this.mTypeDataList != null)
                {
                    for (int i = 0; i < this.mTypeDataList.Count; i++)
                    {
                        if (this.mTypeDataList[i].ProgressTaskId == taskId)
                        {
                            // Relies on the grid child at index i showing mTypeDataList[i], as
                            // laid out by RefreshTypeItem.
                            UIMainGeneralItem typeItem = this.TypeGrid.transform.GetChild(i).GetComponent<UIMainGeneralItem>();
                            this.OnTypeItemCallBack(typeItem, i);
                            return;
                        }
                    }
                }
                if (this.mRewardList != null)
                {
                    for (int j = 0; j < this.mRewardList.Count; j++)
                    {
                        if (this.mRewardList[j].TaskId == taskId)
                        {
                            UIMainGeneralItem rewardItem = this.RewardGrid.transform.GetChild(j).GetComponent<UIMainGeneralItem>();
                            this.OnRewardItemCallBack(rewardItem, j);
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The name prefix picks the action, and the number after '_' is the entry id. int.Parse throws
    /// on a name without a numeric second part.
    /// </summary>
    public void OnClickEvent(GameObject obj)
    {
        string[] nameParts = obj.name.Split(new char[]
        {
            '_'
        });
        string prefix;
        if ((prefix = nameParts[0]) != null)
        {
            if (prefix == "typeItem")
            {
                int id = int.Parse(nameParts[1]);
                List<ActivityMgr.ActTreasureData> actTreasureDataList = ActivityMgr.Instance.ActTreasureDataList;
                // The id is matched against the manager's current list rather than the row index.
                ActivityMgr.ActTreasureData actTreasureData = actTreasureDataList.Find((ActivityMgr.ActTreasureData x) => x.TypeInfo.Id == id);
                if (actTreasureData != null)
                {
                    this.ParseClickEvent(actTreasureData.TypeInfo.SignType, actTreasureData.TypeInfo.SignInfo, actTreasureData.TypeInfo.Params);
                }
                return;
            }
            if (prefix == "rewardItem")
            {
                int rewardId = int.Parse(nameParts[1]);
                // Claiming is handed to ActivityMgr by reward id; this method changes nothing in
                // the panel itself.
                ActivityMgr.Instance.GetActTreasureReward(rewardId);
                return;
            }
        }
    }

    /// <summary>
    /// Dispatches a row's action by its sign type. param1 is the target and param2 an extra
    /// argument whose meaning depends on that target. Sign types not listed do nothing.
    /// </summary>
    private void ParseClickEvent(eActBtnClickEventType signType, string param1, string param2)
    {
        switch (signType)
        {
            case eActBtnClickEventType.npcPos:
                {
                    // If param2 names a task type and AutoTask starts it, walking to the NPC is
                    // skipped. Enum.Parse throws for names outside TASK_TYPE. The panel closes
                    // either way.
                    bool findNpc = true;
                    if (!string.IsNullOrEmpty(param2))
                    {
                        TaskManager.TASK_TYPE taskType = (TaskManager.TASK_TYPE)Enum.Parse(typeof(TaskManager.TASK_TYPE), param2);
                        if (AutoTask.StartTask(taskType))
                        {
                            findNpc = false;
                        }
                    }
                    if (findNpc)
                    {
                        NpcPosLink.OnClick(param1);
                    }
                    this.BaseUI.Close();
                    return;
                }
            case eActBtnClickEventType.openUI:
                {
                    // tempData stays null for targets that need no data or whose condition fails,
                    // such as UIMaterial with param2 "0". The UI still opens without it.
                    UIData tempData = null;
                    if (param1.Equals("UIMaterial"))
                    {
                        int openType = int.Parse(param2);
                        if (openType != 0)
                        {
                            tempData = new UIMaterialData(openType);
                        }
                    }
                    else if (param1.Equals("UIGuessGame"))
                    {
                        tempData = new UIGuessGameData();
                    }
                    else if (param1.Equals("UIFamily"))
                    {
                        if (FamilyHelper.HaveFamily() && !string.IsNullOrEmpty(param2))
                        {
                            tempData = new UIFamilyData(eFunctionType.eFunctionType_Family_KangDi, param2);
                        }
                    }
                    else if (param1.Equals("UIWeal"))
                    {
                        LuaScriptMgr.Instance.CallTableFunction("uiWeal", "SetInitWeal", new object[]
                        {
                            int.Parse(param2)
                        });
                    }
                    else if (param1.Equals("UIActivity"))
                    {
                        // Switches to another activity tab: the first function button whose name
                        // ends with param2 receives OnClick, and the panel stays open.
                        // UIButton.current is cleared first. If no button matches, the code falls
                        // through to close and open UIActivity.
                        UIGrid funcGrid = (this.BaseUI as UIActivity).mBaseWindow.mFuncGrid;
                        Transform funcGridTrans = funcGrid.transform;
                        for (int i = 0; i < funcGridTrans.childCount; i++)
                        {
                            Transform child = funcGridTrans.GetChild(i);
                            if (child.name.EndsWith(param2))
                            {
                                UIButton.current = null;
                                child.SendMessage("OnClick");
                                return;
                            }
                        }
                    }
                    else if (param1.Equals("UIWorldBoss"))
                    {
                        eFunctionType functionType = (eFunctionType)Enum.Parse(typeof(eFunctionType), param2);
                        tempData = new UIWorldBossData((int)functionType);
                    }
                    else if (param1.Equals("UIIBShop"))
                    {
                        eFunctionType functionType = (eFunctionType)Enum.Parse(typeof(eFunctionType), param2);
                        tempData = new UIIBshopData(functionType, "");
                    }
                    this.BaseUI.Close();
                    UIManager.Instance.OpenUI(param1, tempData, "");
                    return;
                }
            case eActBtnClickEventType.enterMap:
                {
                    // Entering the territory needs a family. Without one, a tip appears and the
                    // family UI opens while this panel stays open.
                    if (FamilyHelper.HaveFamily())
                    {
                        FendeDex.FamilyManager.Instance.EnterTerritory();
                        this.BaseUI.Close();
                    }
                    else
                    {
                        UIScreenTips.Instance.AddScreenMsg("需要加入家族才可參加", 0u);
                        UIManager.Instance.OpenUI("UIFamily", null, "");
                    }
                    return;
                }
            case eActBtnClickEventType.useItem:
                ActivityMgr.ParseClickEvent(signType, param1, "UIActivity", null);
                return;
        }
    }

    private void RefreshTitle()
    {
        this.ProgressLabel.text = string.Format("[b]已獲得：[00FF00FF]{0}枚[-][-]", ActivityMgr.Instance.ActTreasureProgress);
    }

    private void RefreshTypeItem(bool resetPosition = false)
    {
        this.mTypeDataList = ActivityMgr.Instance.ActTreasureDataList;
        // Rows with LeftCount 0 sink to the bottom, and the rest are ordered by type id. E.g. (id
        // 1, left 0), (id 5, left 2) and (id 3, left 1) become 3, 5, 1.
        this.mTypeDataList.Sort(delegate (ActivityMgr.ActTreasureData x, ActivityMgr.ActTreasureData y)
        {
            if (x.LeftCount != y.LeftCount)
            {
                if (x.LeftCount == 0)
                {
                    return 1;
                }
                if (y.LeftCount == 0)
                {
                    return -1;
                }
            }
            return x.TypeInfo.Id.CompareTo(y.TypeInfo.Id);
        });
        // Sets up one row per entry through OnTypeItemCallBack; the scroll position resets only
        // when asked.
        UIHelper.InitItem<UIMainGeneralItem>(this.TypeGrid.transform, this.TypeItem, this.mTypeDataList.Count, new Callback<UIMainGeneralItem, int>(this.OnTypeItemCallBack));
        if (resetPosition)
        {
            this.TypeGrid.Reposition();
            this.TypeView.ResetPosition();
        }
    }

    /// <summary>
    /// TypeInfo.Des is a format string that receives the remaining and total counts. The action
    /// button's parent shows while count remains, and mExtSpr shows once none remains.
    /// </summary>
    private void OnTypeItemCallBack(UIMainGeneralItem typeItem, int index)
    {
        ActivityMgr.ActTreasureData actTreasureData = this.mTypeDataList[index];
        typeItem.name = string.Format("typeItem_{0}", actTreasureData.TypeInfo.Id);
        typeItem.mIcon.spriteName = actTreasureData.TypeInfo.IconSpriteName;
        typeItem.mDes.text = string.Format(actTreasureData.TypeInfo.Des, actTreasureData.LeftCount, actTreasureData.TotalCount);
        typeItem.mExtLabel.text = string.Format("<dsmy>{0}", actTreasureData.RewardValue);
        typeItem.mExtObj.transform.parent.gameObject.SetActive(actTreasureData.LeftCount > 0);
        if (actTreasureData.LeftCount > 0)
        {
            typeItem.mExtObj.GetComponent<UILabel>().text = actTreasureData.TypeInfo.BtnDes;
        }
        typeItem.mExtSpr.gameObject.SetActive(actTreasureData.LeftCount == 0);
    }

    private void RefreshRewardItem(bool resetPosition = false)
    {
        this.mRewardList = ActivityMgr.Instance.ActTreasureRewardDataList;
        // Claimed rewards go last, unclaimable ones go below claimable ones, and each group is
        // ordered by required count ascending. E.g. claimable 30, unclaimable 10 and claimed 5 are
        // ordered 30, 10, 5.
        this.mRewardList.Sort(delegate (ActivityMgr.ActTreasureRewardData x, ActivityMgr.ActTreasureRewardData y)
        {
            if (x.HasGotReward != y.HasGotReward)
            {
                if (x.HasGotReward)
                {
                    return 1;
                }
                if (y.HasGotReward)
                {
                    return -1;
                }
            }
            if (x.CanGetReward != y.CanGetReward)
            {
                if (!x.CanGetReward)
                {
                    return 1;
                }
                if (!y.CanGetReward)
                {
                    return -1;
                }
            }
            return x.NeedNum.CompareTo(y.NeedNum);
        });
        UIHelper.InitItem<UIMainGeneralItem>(this.RewardGrid.transform, this.RewardItem, this.mRewardList.Count, new Callback<UIMainGeneralItem, int>(this.OnRewardItemCallBack));
        if (resetPosition)
        {
            this.RewardGrid.Reposition();
            this.RewardView.ResetPosition();
        }
    }

    private void OnRewardItemCallBack(UIMainGeneralItem rewardItem, int index)
    {
        ActivityMgr.ActTreasureRewardData actTreasureRewardData = this.mRewardList[index];
        rewardItem.name = string.Format("rewardItem_{0}", actTreasureRewardData.RewardId);
        rewardItem.mDes.text = string.Format("[29356DFF]收集[015E00FF]“{0}枚”[-]大宋秘鑰[-]", actTreasureRewardData.NeedNum);
        // The prop items under mExtObj grow to the reward count and extras are hidden, so reused
        // rows keep their children. E.g. 2 children and 3 rewards creates one more, while 4
        // children and 3 rewards hides the fourth.
        int childCount = rewardItem.mExtObj.transform.childCount;
        int count = actTreasureRewardData.Rewards.Count;
        while (childCount < count)
        {
            UIPropItemMgr.Instance.GetPropItem(this.BaseUI, rewardItem.mExtObj.transform, Vector3.zero, "item", "NGUI", false);
            childCount++;
        }
        for (int i = 0; i < count; i++)
        {
            UIPropItem propItem = rewardItem.mExtObj.transform.GetChild(i).GetComponent<UIPropItem>();
            propItem.gameObject.SetActive(true);
            propItem.Init(actTreasureRewardData.Rewards[i], 2u, 0, true);
            propItem.FastSetClickDefault(this.RewardView.transform.parent.gameObject);
        }
        while (count < childCount)
        {
            rewardItem.mExtObj.transform.GetChild(count++).gameObject.SetActive(false);
        }
        UIGrid rewardGrid = rewardItem.mExtObj.GetComponent<UIGrid>();
        rewardGrid.Reposition();
        UIButton getBtn = rewardItem.mExtSpr.gameObject.GetComponent<UIButton>();
        // Duration is zeroed while isEnabled changes, so the button switches state instantly; it
        // is then restored to 0.2 for normal presses.
        getBtn.duration = 0f;
        getBtn.isEnabled = actTreasureRewardData.CanGetReward;
        getBtn.duration = 0.2f;
        rewardItem.mExtLabel.text = (actTreasureRewardData.HasGotReward ? "已領取" : "領取");
    }

    /// <summary>
    /// Rewrites the countdown at most once per real second, with the remaining time clamped at 0;
    /// e.g. end 1000 and now 940 shows 60 seconds. Once now passes the end, mActEndTime becomes 0
    /// and updates stop after that final label.
    /// </summary>
    private void FixedUpdate()
    {
        if (this.mActEndTime > 0)
        {
            int now = (int)GameUtils.GetTime();
            if (this.mLastRefreshTime < Time.realtimeSinceStartup)
            {
                this.TimeLabel.text = string.Format("[232323]剩餘時間:{0}[-]", GameUtils.GetChineseTime(Mathf.Max(this.mActEndTime - now, 0)));
                this.mLastRefreshTime = Time.realtimeSinceStartup + 1f;
                if (now > this.mActEndTime)
                {
                    this.mActEndTime = 0;
                }
            }
        }
    }
}
