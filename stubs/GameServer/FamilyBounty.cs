// Stands in for the game server's family bounty (not rebuilt; its server side is a script): the client's
// script call FamilyBountyCmd for a role in a family. It keeps its own copy of the client's taskpool.txt
// and FinishedReward.txt rows: task 1 asks for 3 Iron Ore (reward 50 金幣), task 2 for 2 Small Potions
// (30 金幣 and a Red Gem); finishing both adds a Great Potion. ApplyOfferInfo answers
// FamilyBountyManager.Instance.OnOfferInfoList({Posted, SeekCount, Tasks = {{TaskId, CurValue, MaxValue}}});
// HandInItem takes the items a task asks for from the bag and finishes it (OnHandInItemResult);
// ApplyOfferReward gives the rewards of the finished tasks once (OnOfferRewardResult(1)).
using System;
using System.Collections.Generic;

class BountyTask
{
    public int Id;
    public ItemKind Need;
    public int NeedCount;
    public int Money;
    public ItemKind RewardItem;
}

partial class Role
{
    public readonly Dictionary<int, int> BountyDone = new Dictionary<int, int>();
    public bool BountyPosted;
}

partial class Game
{
    const int BountySeekCount = 3;
    static readonly BountyTask[] BountyTasks =
    {
        new BountyTask { Id = 1, Need = FindKind(22, 1, 1, 1), NeedCount = 3, Money = 50 },
        new BountyTask { Id = 2, Need = FindKind(17, 1, 1, 1), NeedCount = 2, Money = 30, RewardItem = FindKind(26, 1, 1, 1) },
    };
    static readonly ItemKind BountyFinishReward = FindKind(17, 1, 2, 1);

    [Script("FamilyBountyCmd")]
    void FamilyBountyCmd(object[] args)
    {
        lock (mWorld.Lock)
        {
            if (mRole.Family == null)
                return;
            switch (args[0] as string)
            {
                case "ApplyOfferInfo":
                    break;
                case "HandInItem":
                    BountyTask task = Array.Find(BountyTasks, t => t.Id == Convert.ToInt32(args[1]));
                    if (task == null || mRole.BountyPosted || mRole.BountyDone.ContainsKey(task.Id))
                        return;
                    if (!TakeTaskItems(task))
                        return;
                    mRole.BountySeeks.Remove(task.Id);
                    mRole.BountyDone[task.Id] = task.NeedCount;
                    SendScript("FamilyBountyManager.Instance.OnHandInItemResult", task.Id);
                    Console.WriteLine("[game] '{0}' hands in bounty task {1}", mRole.Name, task.Id);
                    return;
                case "ApplyOfferReward":
                    if (mRole.BountyPosted || mRole.BountyDone.Count == 0)
                        return;
                    mRole.BountyPosted = true;
                    foreach (BountyTask t in BountyTasks)
                        if (mRole.BountyDone.ContainsKey(t.Id))
                        {
                            ChangeMoney(t.Money);
                            if (t.RewardItem != null)
                                GiveItem(t.RewardItem.Genre, t.RewardItem.Detail, t.RewardItem.Particular, t.RewardItem.Level, 1);
                        }
                    if (mRole.BountyDone.Count == BountyTasks.Length)
                        GiveItem(BountyFinishReward.Genre, BountyFinishReward.Detail, BountyFinishReward.Particular, BountyFinishReward.Level, 1);
                    SendScript("FamilyBountyManager.Instance.OnOfferRewardResult", 1);
                    Console.WriteLine("[game] '{0}' posts the bounty: {1} of {2} tasks", mRole.Name, mRole.BountyDone.Count, BountyTasks.Length);
                    return;
                case "SeekHelp": case "ApplyHelpData": case "ForHelp":
                    FamilyBountyHelp(args);
                    return;
                default:
                    Console.WriteLine("[game] FamilyBountyCmd {0} not handled", args[0]);
                    return;
            }
            List<object> tasks = new List<object>();
            foreach (BountyTask t in BountyTasks)
                tasks.Add(new Dictionary<string, object> { { "TaskId", t.Id }, { "CurValue", mRole.BountyDone.ContainsKey(t.Id) ? t.NeedCount : 0 }, { "MaxValue", t.NeedCount } });
            SendScript("FamilyBountyManager.Instance.OnOfferInfoList", new Dictionary<string, object> { { "Posted", mRole.BountyPosted ? 1 : 0 }, { "SeekCount", BountySeekCount - mRole.BountySeeksMade }, { "Tasks", tasks } });
        }
    }
}
