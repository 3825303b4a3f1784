/*
 * Screen showing the player's family bounty tasks, the rewards earned so far and a button to post
 * the result. Enabling the screen asks FamilyBountyManager for the task list. The reply and later
 * update messages arrive through Messenger and call RefreshUI, which rebuilds the rows, records
 * each task's row index and calls UpdateReward to total the rewards of finished tasks.
 * UpdateReward also stores the finished and total counts that OnPostButton checks, so before the
 * first refresh process_ is 0 and posting is refused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIFamilyBounty : UIBase
{
    /// <summary>
    /// Anchors for reward icons. Slots 0 and 1 hold summed task item rewards and slots 2 and 3 the
    /// configured finish rewards, so four entries are needed once both kinds are shown.
    /// </summary>
    public List<GameObject> itemPositions = new List<GameObject>();
    public List<UILabel> moneys = new List<UILabel>();
    public List<UISprite> icons = new List<UISprite>();
    
    public FamilyBountyItem templateItem;
    public UILabel leftTime;
    public UILabel totalProcess;
    public UITable table;
    public UIScrollView scrollView;
    public GameObject postButton;
    
    /// <summary>
    /// Prop items keyed by slot index, created on first use and reused on later refreshes.
    /// </summary>
    private Dictionary<int, UIPropItem> propItems_ = new Dictionary<int, UIPropItem>();
    
    private List<FamilyBountyItem> uiTaskList_ = new List<FamilyBountyItem>();
    /// <summary>
    /// Maps a task id to its row in uiTaskList_ and is rebuilt on every RefreshUI.
    /// </summary>
    private Dictionary<int, int> taskIndexMap_ = new Dictionary<int, int>();

    /// <summary>
    /// Set locally as soon as a post is sent, before any reply. The post button's visibility
    /// follows the manager's IsPosted instead.
    /// </summary>
    private bool posted_;
    /// <summary>
    /// Finished-task count and total task count, both written by UpdateReward.
    /// </summary>
    private int process_;
    private int totalTaskCount_;

    /// <summary>
    /// Checks run in order. With nothing finished it shows a tip, and after an earlier post from
    /// this screen it shows another tip. A partial finish, say 2 of 5, opens a confirmation whose
    /// answer returns through Key_FamilyBountySurePost to OnSurePost. Only a full finish posts
    /// straight away.
    /// </summary>
    public void OnPostButton()
    {
        if (process_ == 0)
        {
            UIManager.Instance.PushScreenTip("你還未完成任何任務，無法上報");
            return;
        }

        if (posted_)
        {
            UIManager.Instance.PushScreenTip("請勿重複上報");
            return;
        }

        if (process_ > 0 && process_ < totalTaskCount_)
        {
            UIManager.Instance.ShowMessageBox2("您還沒有完成全部任務\n上報後，剩餘任務將無法完成", "Key_FamilyBountySurePost");
            return;
        }

        PostTask();
    }

    public override void OnClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "closeBtn":
                UIManager.Instance.CloseUI(gameObject.name, true);
                break;
        }
    }

    private void OnSurePost(bool args)
    {
        if (args)
        {
            PostTask();
        }
    }

    /// <summary>
    /// Marks the post before asking the manager for the reward, so a second press before the reply
    /// is refused by OnPostButton.
    /// </summary>
    private void PostTask()
    {
        posted_ = true;
        FamilyBountyManager.Instance.GetOfferReward();
    }

    private void OnGetReward()
    {
        var tasks = FamilyBountyManager.Instance.GetTaskList();
        RefreshUI(tasks);
    }

    private void OnTaskList()
    {
        var tasks = FamilyBountyManager.Instance.GetTaskList();
        RefreshUI(tasks);
    }

    /// <summary>
    /// 刷新任务列表及奖励
    /// </summary>
    /// <param name="data"></param>
    private void RefreshUI(List<FamilyBountyTaskData> data)
    {
        taskIndexMap_.Clear();
        // The loop indexes rows 0 to data.Count-1 of the generated list and names each row after
        // its task id.
        UIHelper.GenerateItem(uiTaskList_, templateItem, data.Count);
        for (int i = 0; i < data.Count; ++i)
        {
            uiTaskList_[i].gameObject.SetActive(true);
            uiTaskList_[i].gameObject.name = data[i].id.ToString();
            uiTaskList_[i].RefreshUI(data[i]);
            // Records the row index so that RefreshTaskUI and SendSeekInfoToFamily can find a
            // task's row without searching.
            taskIndexMap_[data[i].id] = i;
        }

        UpdateReward(data);
        UpdateSeekCount();
        table.Reposition();
        scrollView.ResetPosition();
    }

    private void OnAddItem(uint itemId, byte way)
    {
        RefreshGoodsCount(itemId);
    }

    private void ItemCount(uint id, ushort count)
    {
        RefreshGoodsCount(id);
    }

    private void RefreshGoodsCount(uint itemId)
    {
        var tasks = FamilyBountyManager.Instance.GetTaskList();
        var item = ItemManager.instance.GetItemByID(itemId);
        for (int i = 0; i < uiTaskList_.Count; ++i)
        {
            // Only the first row showing the changed item is redrawn. It takes tasks[i], which
            // relies on the manager's list being in the same order as the rows RefreshUI built.
            if (uiTaskList_[i].item_ != null && uiTaskList_[i].item_.index == item.index)
            {
                uiTaskList_[i].RefreshUI(tasks[i]);
                return;
            }
        }
    }

    /// <summary>
    /// 在任务完成度发生变化时调用
    /// </summary>
    /// <param name="taskId"></param>
    private void UpdateTask(int taskId)
    {
        // Rebuilds the whole list rather than one row. RefreshUI already recomputes the rewards
        // and seek count, and the two calls after it run that work again.
        var tasks = FamilyBountyManager.Instance.GetTaskList();
        RefreshUI(tasks);
        UpdateReward(tasks);
        UpdateSeekCount();
    }

    /// <summary>
    /// 奖励物品更新
    /// </summary>
    /// <param name="data"></param>
    private void UpdateReward(List<FamilyBountyTaskData> data)
    {
        int process = 0;
        Dictionary<int, int> id2Count = new Dictionary<int, int>();
        Dictionary<string, int> itemid2Count = new Dictionary<string, int>();
        for (int i = 0; i < data.Count; ++i)
        {
            // Only finished tasks, where curValue has reached maxValue, add rewards and count
            // toward progress.
            if (data[i].curValue >= data[i].maxValue)
            {
                var task = FamilyBountySetting.Instance.GetTask(data[i].id);
                foreach (var material in task.material)
                {
                    // Material counts are summed per type. For example, two finished tasks each
                    // giving type 3 count 50 make id2Count[3] equal 100.
                    if (!id2Count.ContainsKey(material.type))
                    {
                        id2Count[material.type] = material.count;
                    }
                    else
                    {
                        id2Count[material.type] += material.count;
                    }
                }

                foreach (var item in task.item)
                {
                    // Items are merged by genre, detail type, particular and level, and the
                    // reward's type field is not part of the key. Two finished tasks each giving 5
                    // of the same item become one entry of 10.
                    string key = string.Format("{0},{1},{2},{3}", item.genre, item.detailType, item.particular, item.level);
                    if (!itemid2Count.ContainsKey(key))
                    {
                        itemid2Count[key] = item.count;
                    }
                    else
                    {
                        itemid2Count[key] += item.count;
                    }
                }

                process++;
            }
        }
        
        // 首先更新貨幣的數量及圖標
        int moneyIndex = 0;
        // Currency slots are filled in dictionary enumeration order. Filling stops once either the
        // label list or the icon list is used up.
        foreach (var kv in id2Count)
        {
            moneys[moneyIndex].text = kv.Value.ToString();
            var type = UIHelper.RewardType2CurrencyType((eRewardType)kv.Key);
            icons[moneyIndex].spriteName = UIHelper.GetEC_IconName(type);
            moneyIndex++;
            if(moneyIndex >= moneys.Count || moneyIndex >= icons.Count){break;}
        }
        totalProcess.text = string.Format("{0}/{1}", process, data.Count);
        process_ = process;
        totalTaskCount_ = data.Count;
       
        int taskSlot = 0;
        foreach (var kv in itemid2Count)
        {
            // At most two merged item rewards are shown, in slots 0 and 1. A summed count above
            // 65535 makes Convert.ToUInt16 throw.
            if(taskSlot >= 2){break;}
            var splites = kv.Key.Split(',');
            ItemIndex index = ItemIndex.CreateNew(Convert.ToInt32(splites[0]), Convert.ToInt32(splites[1]), Convert.ToInt32(splites[2]), Convert.ToInt32(splites[3]));
            var item = Item.CreateItem(index);
            item.count = Convert.ToUInt16(kv.Value);
            if (!propItems_.ContainsKey(taskSlot))
            {
                propItems_[taskSlot] = UIPropItemMgr.Instance.GetPropItem(this, this.itemPositions[taskSlot].transform, Vector3.zero);
            }

            propItems_[taskSlot].Init(item, 0, (uint)UIPropItem.ITEM_SHOW_STATE.COUNT);
            propItems_[taskSlot].FastSetClickDefault();
            taskSlot++;
        }
        
        // Finish rewards from the config take slots 2 and 3 whatever the progress, so only the
        // first two entries appear.
        int finishSlot = 2;
        List<FamilyBountyFinishReward> tmpfinishRewards = FamilyBountySetting.Instance.GetFinishReward();
        
        foreach (var kv in tmpfinishRewards)
        {
            if(finishSlot >= 4){break;}
            ItemIndex itemIndex = ItemIndex.CreateNew(kv.rewardItemGenre, kv.rewardItemDetailType, kv.rewardParticular, kv.rewardItemLevel);
            var rewardItem = Item.CreateItem(itemIndex);
            rewardItem.count = Convert.ToUInt16(kv.rewardItemCount);
            if (!propItems_.ContainsKey(finishSlot))
            {
                propItems_[finishSlot] = UIPropItemMgr.Instance.GetPropItem(this, this.itemPositions[finishSlot].transform, Vector3.zero);
            }

            byte showState = (byte)UIPropItem.ITEM_SHOW_STATE.NONE;
            showState |= (byte)UIPropItem.ITEM_SHOW_STATE.COUNT;
            propItems_[finishSlot].Init(rewardItem, 0, showState);
            propItems_[finishSlot].FastSetClickDefault();
            finishSlot++;
        }

        bool posted = FamilyBountyManager.Instance.IsPosted();
        if (posted)
        {
            postButton.SetActive(false);
        }
        else
        {
            postButton.SetActive(true);
        }
    }

    /// <summary>
    /// Does nothing until the manager reports the bounty as posted. Then it hides the post button
    /// and lets each row update its reward state.
    /// </summary>
    private void UpdateRewardState()
    {
        bool posted = FamilyBountyManager.Instance.IsPosted();
        if (posted)
        {
            postButton.SetActive(false);
            foreach (var task in uiTaskList_)
            {
                task.UpdateGetRewardState();
            }
        }
    }

    private void UpdateSeekCount()
    {
        int count = FamilyBountyManager.Instance.GetSeekCount();
        leftTime.text = count.ToString();
    }

    /// <summary>
    /// 刷新单个任务
    /// </summary>
    /// <param name="taskId"></param>
    private void RefreshTaskUI(int taskId)
    {
        // Ids not in the last built list are ignored.
        if (!taskIndexMap_.ContainsKey(taskId))
        {
            return;
        }

        int index = taskIndexMap_[taskId];
        var uiTask = uiTaskList_[index];
        var task = FamilyBountyManager.Instance.GetTask(taskId);
        uiTask.RefreshUI(task);
    }
    
    /// <summary>
    /// 收到请求帮助按钮时，通知帮助列表界面刷新相应任务
    /// </summary>
    /// <param name="taskId"></param>
    private void SendSeekInfoToFamily(int taskId)
    {
        if (!taskIndexMap_.ContainsKey(taskId))
        {
            return;
        }

        int index = taskIndexMap_[taskId];
        var uiTask = uiTaskList_[index];
        var task = FamilyBountyManager.Instance.GetTask(taskId);
        uiTask.SendSeekInfoToFamily();
    }

    /// <summary>
    /// A fresh task list is requested each time the screen is shown. The reply arrives as
    /// Key_FamilyBountyTaskList and is drawn by OnTaskList.
    /// </summary>
    private void OnEnable()
    {
        FamilyBountyManager.Instance.GetTaskInfoList();
    }

    /// <summary>
    /// Listeners are added once in Awake and removed in OnDestroy, so they stay active while the
    /// screen is hidden.
    /// </summary>
    private void Awake()
    {
        RegMsg();
    }

    private void OnDestroy()
    {
        UnRegMsg();
    }

    private void RegMsg()
    {
        Messenger.AddListener("Key_FamilyBountyGetReward", OnGetReward);
        Messenger.AddListener("Key_FamilyBountyTaskList", OnTaskList);
        Messenger<bool>.AddListener("Key_FamilyBountySurePost", OnSurePost);
        Messenger<int>.AddListener("Key_FamilyBountyUpdateTask", UpdateTask);
        Messenger<int>.AddListener("Key_FamilyBountySeekSucceed", SendSeekInfoToFamily);
        Messenger<string>.AddListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
    }

    private void OnNotifyUIClosedByTrack(string trackName)
    {
        UIManager.Instance.PushUITrackData("UIFamilyBounty", trackName);
    }

    private void UnRegMsg()
    {
        Messenger.RemoveListener("Key_FamilyBountyGetReward", OnGetReward);
        Messenger.RemoveListener("Key_FamilyBountyTaskList", OnTaskList);
        Messenger<bool>.RemoveListener("Key_FamilyBountySurePost", OnSurePost);
        Messenger<int>.RemoveListener("Key_FamilyBountyUpdateTask", UpdateTask);
        Messenger<int>.RemoveListener("Key_FamilyBountySeekSucceed", SendSeekInfoToFamily);
        Messenger<string>.RemoveListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
    }
}
