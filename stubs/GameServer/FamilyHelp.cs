// Stands in for the game server's family bounty help (not rebuilt; its server side is a script): the
// client's script call FamilyBountyCmd SeekHelp, ApplyHelpData and ForHelp. A member asks help for a
// bounty task it has not finished (3 times in all: the SeekCount of FamilyBounty.cs), answered by
// FamilyBountyManager.Instance.OnSeekHelpResult(task, asks left); its client then says so on the
// family chat channel (Chat.cs relays the family channel to the family's members online), whose link
// carries its member id. Another member asks what that member wants (ApplyHelpData member id:
// OnHelpDataList(member id, {Name, PayCount, Tasks = {task, ...}}), PayCount being the helps it has
// left, 3 in all) and helps with one task (ForHelp member id, task): the task's items leave the
// helper's bag and finish the task for the member asking (OnForHelpResult(member id, task, helps
// left) to the helper, OnHandInItemResult(task) to the member asking when it is in the world).
// A role's family id reaches the roles in the world (its own client's Npc.FamilyId, which the chat's
// family channel asks for) as PLAYER_NORMAL_SYNC_MINI (s2c_syncplayermin 75, fixed size: the
// protocol_size row `75 19`) when it enters the world and when a family request changes it.
// RedPacketCmd ApplyRedPacketList (RedPacket.cs) lists the red packets of the world and of the role's
// family, as RedPacketMgr.Instance.S2CRedPacketList({{Key, Name, Level, Faction, FamilyPos, CustomType,
// PacketType, Currency, Count, Total, Content, State, GetList = {{Name, Faction, Level, Money}}}}), State
// being 1 (not opened by the role), 2 (opened by it) or 3 (every share taken: eRedPacketState).
using System;
using System.Collections.Generic;

partial class Role
{
    /// <summary>The bounty tasks the role asked its family's help for and no one helped with yet.</summary>
    public readonly List<int> BountySeeks = new List<int>();
    public int BountySeeksMade;
    public int BountyHelpsLeft = 3;
}

partial class RedPacketRecord
{
    public Role Sender;
    public FamilyRecord Family;
    public int Total;
    public string Wish;
    /// <summary>The share each of the Openers got.</summary>
    public readonly List<int> Got = new List<int>();
}

partial class Game
{
    const byte ChannelFamily = 4;
    const byte s2c_syncplayermin = 75;
    /// <summary>The family id the roles in the world were last told this role has.</summary>
    uint mFamilyIdSynced;

    /// <summary>
    /// PLAYER_NORMAL_SYNC_MINI of each role whose family changed, to every role in the world: its id,
    /// fight mode type and fight mode (peace), team state (captain 1, member 2) and team id, family id.
    /// </summary>
    void SyncFamilyIds()
    {
        foreach (Game g in mWorld.Online)
        {
            uint family = g.mRole.Family == null ? 0 : g.mRole.Family.Id;
            if (family == g.mFamilyIdSynced)
                continue;
            g.mFamilyIdSynced = family;
            Team team = g.mRole.Team;
            PacketWriter sync = new PacketWriter(s2c_syncplayermin).UInt(g.mRole.Id).Byte(0).Byte(0)
                .Int(team == null ? 0 : team.Captain == g.mRole ? 1 : 2).Int(team == null ? 0 : (int)team.Id).UInt(family);
            foreach (Game to in mWorld.Online)
                to.Send(sync);
        }
    }

    /// <summary>FamilyBountyCmd's requests for help, from a role in a family.</summary>
    void FamilyBountyHelp(object[] args)
    {
        Role member;
        BountyTask task = args.Length < 2 ? null : Array.Find(BountyTasks, t => t.Id == Convert.ToInt32(args[args.Length - 1]));
        switch (args[0] as string)
        {
            case "SeekHelp":
                if (task == null || mRole.BountyPosted || mRole.BountyDone.ContainsKey(task.Id) || mRole.BountySeeks.Contains(task.Id))
                    return;
                if (mRole.BountySeeksMade >= BountySeekCount)
                {
                    SystemNotice("求助次數已用完");
                    return;
                }
                mRole.BountySeeksMade++;
                mRole.BountySeeks.Add(task.Id);
                SendScript("FamilyBountyManager.Instance.OnSeekHelpResult", task.Id, BountySeekCount - mRole.BountySeeksMade);
                Console.WriteLine("[game] '{0}' asks the family's help with bounty task {1}", mRole.Name, task.Id);
                return;
            case "ApplyHelpData":
                int id = Convert.ToInt32(args[1]);
                if (!mRole.Family.Members.TryGetValue(id, out member))
                    return;
                SendScript("FamilyBountyManager.Instance.OnHelpDataList", id, new Dictionary<string, object>
                    { { "Name", member.Name }, { "PayCount", mRole.BountyHelpsLeft }, { "Tasks", member.BountyPosted ? new List<object>() : member.BountySeeks.ConvertAll(t => (object)t) } });
                return;
            case "ForHelp":
                id = Convert.ToInt32(args[1]);
                if (task == null || !mRole.Family.Members.TryGetValue(id, out member) || member == mRole || member.BountyPosted || !member.BountySeeks.Contains(task.Id))
                    return;
                if (mRole.BountyHelpsLeft <= 0)
                {
                    SystemNotice("幫助次數已用完");
                    return;
                }
                if (!TakeTaskItems(task))
                    return;
                mRole.BountyHelpsLeft--;
                member.BountySeeks.Remove(task.Id);
                member.BountyDone[task.Id] = task.NeedCount;
                SendScript("FamilyBountyManager.Instance.OnForHelpResult", id, task.Id, mRole.BountyHelpsLeft);
                mWorld.Online.Find(g => g.mRole == member)?.SendScript("FamilyBountyManager.Instance.OnHandInItemResult", task.Id);
                Console.WriteLine("[game] '{0}' helps '{1}' with bounty task {2}", mRole.Name, member.Name, task.Id);
                return;
        }
    }

    /// <summary>Takes the items a bounty task asks for from the bag; false, with a system line, when too few are there.</summary>
    bool TakeTaskItems(BountyTask task)
    {
        List<BagItem> stacks = mRole.Items.FindAll(i => i.Kind == task.Need && i.Room == RoomBag);
        int have = 0;
        stacks.ForEach(i => have += i.Count);
        if (have < task.NeedCount)
        {
            SystemNotice("上交的物品不足");
            return false;
        }
        for (int left = task.NeedCount, k = 0; left > 0; k++)
        {
            int take = Math.Min(left, stacks[k].Count);
            TakeItem(stacks[k].Id, take);
            left -= take;
        }
        return true;
    }

    /// <summary>The red packets this role may see: the world's and its family's.</summary>
    void RedPacketList()
    {
        List<object> list = new List<object>();
        foreach (RedPacketRecord p in mWorld.RedPackets)
        {
            if (p.Family != null && p.Family != mRole.Family)
                continue;
            List<object> got = new List<object>();
            for (int i = 0; i < p.Openers.Count; i++)
                got.Add(new Dictionary<string, object> { { "Name", p.Openers[i].Name }, { "Faction", (int)p.Openers[i].Faction }, { "Level", (int)p.Openers[i].Level }, { "Money", p.Got[i] } });
            list.Add(new Dictionary<string, object>
            {
                { "Key", p.Key }, { "Name", p.Sender.Name }, { "Level", (int)p.Sender.Level }, { "Faction", (int)p.Sender.Faction },
                { "FamilyPos", p.Family == null ? 0 : p.Family.Captain == p.Sender.FamilyMemberId ? 1 : 5 }, { "CustomType", (p.Kind - 1) / 2 },
                { "PacketType", (p.Kind - 1) % 2 }, { "Currency", RedPacketCurrency }, { "Count", p.Shares.Count + p.Openers.Count }, { "Total", p.Total },
                { "Content", p.Wish }, { "State", p.Openers.Contains(mRole) ? 2 : p.Shares.Count == 0 ? 3 : 1 }, { "GetList", got },
            });
        }
        SendScript("RedPacketMgr.Instance.S2CRedPacketList", list);
    }
}
