/*
 * One carnival task row parsed by CarnivalSetting.LoadConfig; value is the target progress is
 * compared against, day is 1-based, and taskIdOnDay is its index within that day, used as its
 * red-tip bit.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarnivalTask
{
    public int id;
    public int day;
    public int type;
    public int taskNum;
    public string typeName;
    public string description;
    public int value;
    public List<CarnivalReward> rewards = new List<CarnivalReward>();
    public int leadType;
    public int leadValue;
    public string leadText;
    public int isLeadActive;
    public int star;
    public int taskIdOnDay;
}
