/*
 * Holds the carnival configuration parsed from three tab files (tasks, the display model and
 * star-count step rewards) and serves lookups to the manager and the UI. LoadConfig also builds
 * per-day task ID lists, gives each task its index within its day, which becomes its red-tip bit,
 * and totals all stars. The shared instance is created eagerly and the loaders append to existing
 * data, so each loader should run once before the manager's first sync.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarnivalSetting
{
    public static CarnivalSetting Instance
    {
        get
        {
            return instance_;
        }
    }

    public CarnivalTask GetTaskByID(int id)
    {
        if (tasks_.ContainsKey(id))
        {
            return tasks_[id];
        }
        return null;
    }
    /// <summary>
    /// Returns the stored list itself for a known day, so callers that sort it change the stored
    /// order; an unknown day gets a new empty list.
    /// </summary>
    public List<int> GetTaskIDByDay(int day)
    {
        if(taskIDForDays_.ContainsKey(day))
        {
            return taskIDForDays_[day];
        }
        return new List<int>();
    }
    public Dictionary<int, CarnivalTask> GetTasks()
    {
        return tasks_;
    }
    public int GetAllStarCount()
    {
        return allStarCount_;
    }

    public List<CarnivalStepReward> GetStepRewards()
    {
        return stepReward_;
    }
    
    public CarnivalStepReward GetStepReward(int index)
    {
        if(index < 0 || index >= stepReward_.Count)
        {
            return null;
        }
        return stepReward_[index];
    }
    
    public CarnivalModel GetModelConfig(int key)
    {
        if (models_.ContainsKey(key))
        {
            return models_[key];
        }
        return null;
    }
    /// <summary>
    /// Parses rows 2 through tab.rows inclusive.
    /// </summary>
    public void LoadConfig(byte[] tabData)
    {
        TabFileEx tab = new TabFileEx(tabData);
        for (int i = 2; i <= tab.rows; ++i)
        {
            CarnivalTask task = new CarnivalTask();
            task.id = tab.GetInteger(i, "ID");
            task.type = tab.GetInteger(i, "Type");
            task.taskNum = tab.GetInteger(i, "TaskNum");
            task.typeName = tab.GetString(i, "TypeName");
            task.description = tab.GetString(i, "Desc");
            task.value = tab.GetInteger(i, "Value");
            // Rewards are ';'-separated entries of five ','-separated integers: the first four
            // build the ItemIndex and the fifth is the count. An entry with another field count,
            // such as the empty one after a trailing ';', is skipped; a non-numeric field makes
            // Convert.ToInt32 throw.
            string rewards = tab.GetString(i, "Reward");
            if (rewards != null)
            {
                string[] rewardStrs = rewards.Split(new char[] { ';' });
                for (int r = 0; r < rewardStrs.Length; ++r)
                {
                    if (rewardStrs[r] == null)
                    {
                        continue;
                    }

                    string[] single = rewardStrs[r].Split(new char[] { ',' });
                    if (single.Length == 5)
                    {
                        CarnivalReward myReward = new CarnivalReward();
                        myReward.itemIndex = ItemIndex.CreateNew(System.Convert.ToInt32(single[0]), System.Convert.ToInt32(single[1]), System.Convert.ToInt32(single[2]), System.Convert.ToInt32(single[3]));
                        myReward.count = System.Convert.ToInt32(single[4]);
                        task.rewards.Add(myReward);
                    }
                }
            }
            task.leadType = tab.GetInteger(i, "LeadType");
            task.leadValue = tab.GetInteger(i, "LeadValue");
            task.leadText = tab.GetString(i, "LeadText", "");
            task.isLeadActive = tab.GetInteger(i, "IsLeadActive");
            task.star = tab.GetInteger(i, "Star");
            task.day = tab.GetInteger(i, "Day", 0);
            if(taskIDForDays_.ContainsKey(task.day) == false)
            {
                taskIDForDays_[task.day] = new List<int>();
            }
            // Index of the task within its day in row order, e.g. the third row for day 2 gets 2.
            // It is fixed here, so later sorting of the day list does not change it.
            task.taskIdOnDay = taskIDForDays_[task.day].Count;
            taskIDForDays_[task.day].Add(task.id);

            // A repeated ID replaces the earlier task here but is still appended to its day list,
            // and its stars are counted again.
            tasks_[task.id] = task;
            allStarCount_ += task.star;
        }
    }
    public void LoadModelConfig(byte[] tabData)
    {
        TabFileEx tab = new TabFileEx(tabData);
        for (int i = 2; i <= tab.rows; ++i)
        {
            CarnivalModel command = new CarnivalModel();
            command.id = tab.GetInteger(i, "ID");
            command.abName = tab.GetString(i, "ABName");
            command.resName = tab.GetString(i, "ResName");
            command.cameraPos = StringToVector3(tab.GetString(i, "CameraPos"));
            command.cameraRotation = StringToVector3(tab.GetString(i, "CameraRotation"));
            command.fieldOfView = tab.GetFloat(i, "FieldOfView",0);
            command.description = tab.GetString(i, "Description", "");
            // Dictionary.Add throws on a repeated model ID.
            models_.Add(command.id, command);
        }
    }
    /// <summary>
    /// Step rewards keep row order; the list index is the step index, which the UI pairs with bit
    /// index+1 of the step state. A reward without exactly five fields leaves reward and
    /// rewardCount at their defaults.
    /// </summary>
    public void LoadStepReward(byte[] tabData)
    {
        TabFileEx tab = new TabFileEx(tabData);
        for(int i = 2; i <= tab.rows; ++i)
        {
            CarnivalStepReward stepReward = new CarnivalStepReward();
            stepReward.step = tab.GetInteger(i, "Id");
            stepReward.completeCount = tab.GetInteger(i, "TaskValue");
            string reward = tab.GetString(i, "Reward");
            if (reward != null)
            {
                string[] single = reward.Split(new char[] { ',' });
                if(single.Length == 5)
                {
                    stepReward.reward = ItemIndex.CreateNew(System.Convert.ToInt32(single[0]), System.Convert.ToInt32(single[1]), System.Convert.ToInt32(single[2]),System.Convert.ToInt32(single[3]));
                    stepReward.rewardCount = System.Convert.ToInt32(single[4]);
                }
            }
            stepReward_.Add(stepReward);
        }
    }

    /// <summary>
    /// Parses "x,y,z" with the invariant culture so '.' is always the decimal point; null or any
    /// other part count yields Vector3.zero.
    /// </summary>
    private Vector3 StringToVector3(string str)
    {
        Vector3 result = Vector3.zero;
        if (str == null)
        {
            return result;
        }
        string[] vStr = str.Split(new char[] { ',' });
        if (vStr.Length == 3)
        {
            result.x = System.Convert.ToSingle(vStr[0], System.Globalization.CultureInfo.InvariantCulture);
            result.y = System.Convert.ToSingle(vStr[1], System.Globalization.CultureInfo.InvariantCulture);
            result.z = System.Convert.ToSingle(vStr[2], System.Globalization.CultureInfo.InvariantCulture);
        }
        return result;
    }
    private Dictionary<int, CarnivalTask> tasks_ = new Dictionary<int, CarnivalTask>();
    private Dictionary<int, CarnivalModel> models_ = new Dictionary<int, CarnivalModel>();
    private Dictionary<int, List<int>> taskIDForDays_ = new Dictionary<int, List<int>>();
    private List<CarnivalStepReward> stepReward_ = new List<CarnivalStepReward>();
    private int allStarCount_ = 0;
    private static CarnivalSetting instance_ = new CarnivalSetting();
}
