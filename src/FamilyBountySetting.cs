/*
 * Parses two tab-separated config tables into bounty task definitions and a list of completion
 * rewards, held by one static instance created eagerly. StartLoad passes each table's bytes to its
 * parser. Afterwards GetTask looks definitions up by task id and GetFinishReward hands out the
 * reward list. The bounty screen reads both when it totals rewards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FamilyBountySetting
{
    public static FamilyBountySetting Instance
    {
        get { return instance_; }
    }

    /// <summary>
    /// Each table is optional, and a missing key just skips its parser. Calling this twice
    /// overwrites task entries by id but appends the finish rewards a second time.
    /// </summary>
    public void StartLoad(Dictionary<string, TextAsset> dicData)
    {
        TextAsset asset = null;
        if (dicData.TryGetValue("taskpool", out asset))
        {
            LoadTaskPool(asset.bytes);
        }

        if (dicData.TryGetValue("FinishedReward", out asset))
        {
            LoadFinishedReward(asset.bytes);
        }
    }

    /// <summary>
    /// Returns the stored list itself, so changes a caller makes to it are seen by every later
    /// caller.
    /// </summary>
    public List<FamilyBountyFinishReward> GetFinishReward()
    {
        return finishRewards_;
    }

    /// <summary>
    /// Null when no row with this id was loaded.
    /// </summary>
    public FamilyBountyTask GetTask(int id)
    {
        if (taskSettings_.ContainsKey(id))
        {
            return taskSettings_[id];
        }

        return null;
    }

    private void LoadTaskPool(byte[] tabData)
    {
        var tabFile = new TabFileEx(tabData);
        // Rows are read from 3 up to and including rows, so earlier rows never become tasks.
        for (int i = 3; i <= tabFile.rows; ++i)
        {
            var task = new FamilyBountyTask();
            task.taskPoolLevel = tabFile.GetInteger(i, "TaskPoolLevel", 0);
            task.taskId = tabFile.GetInteger(i, "TaskId", 0);
            task.taskName = tabFile.GetString(i, "TaskName");
            task.taskType = tabFile.GetInteger(i, "TaskType", 0);
            task.taskLevel = tabFile.GetInteger(i, "TaskLevel", 0);
            task.taskCount = tabFile.GetInteger(i, "TaskCount", 0);
            task.openUI = tabFile.GetString(i, "OpenUI1");
            task.openUI2 = tabFile.GetInteger(i, "OpenUI2", 0);
            task.openUI3 = tabFile.GetString(i, "OpenUI3");
            string item = tabFile.GetString(i, "NeedItem");
            // An empty NeedItem leaves the six need fields at their defaults. Otherwise the cell
            // must hold at least six comma-separated integers, or the indexing or Convert.ToInt32
            // throws.
            if (item != string.Empty)
            {
                var splits = item.Split(',');
                task.needItemType = Convert.ToInt32(splits[0]);
                task.genre = Convert.ToInt32(splits[1]);
                task.detailType = Convert.ToInt32(splits[2]);
                task.particular = Convert.ToInt32(splits[3]);
                task.level = Convert.ToInt32(splits[4]);
                task.needItemCount = Convert.ToInt32(splits[5]);
            }

            string reward = tabFile.GetString(i, "TaskReward");
            if (reward != string.Empty)
            {
                // Entries are split by ';' and each entry by ','. Two fields make a material
                // reward, six make an item reward, and anything else is logged and dropped. For
                // example "1,100;2,3,4,5,6,7" gives material type 1 count 100, plus an item of
                // type 2, genre 3, detail 4, particular 5, level 6 and count 7.
                string[] rewards = reward.Split((';'));
                foreach (string reward2 in rewards)
                {
                    var splites = reward2.Split(',');
                    if (splites.Length == 2)
                    {
                        var materialReward = new FamilyBountyMaterialReward();
                        materialReward.type = Convert.ToInt32(splites[0]);
                        materialReward.count = Convert.ToInt32(splites[1]);
                        task.material.Add(materialReward);
                    }
                    else if (splites.Length == 6)
                    {
                        var itemReward = new FamilyBountyItemReward();
                        itemReward.type = Convert.ToInt32(splites[0]);
                        itemReward.genre = Convert.ToInt32(splites[1]);
                        itemReward.detailType = Convert.ToInt32(splites[2]);
                        itemReward.particular = Convert.ToInt32(splites[3]);
                        itemReward.level = Convert.ToInt32(splites[4]);
                        itemReward.count = Convert.ToInt32(splites[5]);
                        task.item.Add(itemReward);
                    }
                    else
                    {
                        Debug.LogError(string.Format("bounty reward config has error,{0} can not prase as reward", reward2));
                    }
                }
            }

            task.iconName = tabFile.GetString(i, "IconName");
            // A later row with the same TaskId replaces the earlier one.
            taskSettings_[task.taskId] = task;
        }
    }

    private void LoadFinishedReward(byte[] tabData)
    {
        var tabFile = new TabFileEx(tabData);
        // Reading starts at row 2, and each FinishedReward cell must hold six comma-separated
        // integers. Rows are appended in table order, and the bounty screen shows them in that
        // order.
        for (int i = 2; i <= tabFile.rows; ++i)
        {
            var rewardItem = new FamilyBountyFinishReward();
            string item = tabFile.GetString(i, "FinishedReward");
            string[] splits = item.Split(',');
            rewardItem.rewardItemType = Convert.ToInt32(splits[0]);
            rewardItem.rewardItemGenre = Convert.ToInt32(splits[1]);
            rewardItem.rewardItemDetailType = Convert.ToInt32(splits[2]);
            rewardItem.rewardParticular = Convert.ToInt32(splits[3]);
            rewardItem.rewardItemLevel = Convert.ToInt32(splits[4]);
            rewardItem.rewardItemCount = Convert.ToInt32(splits[5]);
            finishRewards_.Add(rewardItem);
        }
    }

    private Dictionary<int, FamilyBountyTask> taskSettings_ = new Dictionary<int, FamilyBountyTask>();
    private List<FamilyBountyFinishReward> finishRewards_ = new List<FamilyBountyFinishReward>();

    private static FamilyBountySetting instance_ = new FamilyBountySetting();
}
