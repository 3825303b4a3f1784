using System.Collections.Generic;

/// <summary>
/// One task of the guild bounty task pool (FamilyBountySetting, by TaskId): what it asks for, the
/// window that helps with it and its rewards.
/// </summary>
public class FamilyBountyTask
{
    public int taskPoolLevel;
    public int taskId;
    public string taskName;
    public int taskType;
    public int taskLevel;
    public int taskCount;
    public string openUI;       // OpenUI1
    public int openUI2;
    public string openUI3;
    // NeedItem: type,genre,detailType,particular,level,count
    public int needItemType;
    public int genre;
    public int detailType;
    public int particular;
    public int level;
    public int needItemCount;
    public List<FamilyBountyMaterialReward> material = new List<FamilyBountyMaterialReward>();
    public List<FamilyBountyItemReward> item = new List<FamilyBountyItemReward>();
    public string iconName;
}
