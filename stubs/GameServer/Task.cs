// Stands in for the game server's tasks and NPC talk (its task scripts are not rebuilt): the
// village's talking NPCs stand on the role's map (NPC_SYNC 78, kind Dialoger; again with NPC_NORMAL_SYNC
// 80 every NpcSyncMs, since the client drops an NPC not synced for 6 s), a role's tasks are
// kept and synced as the client's TaskManager reads them, and talking to an NPC (106) answers with
// its dialog (PLAYER_UISCRIPT_SYNC 103, UISCRIPT_SELECT: "text|option|..."), the chosen option
// (PLAYER_SELECTUI_COMMAND 95) does the task's talk target, and a finished task is handed in at
// its reply NPC (s2c_taskextend 197 AWARD → the client's TASKAWARD 164 AWARD), which pays its money
// and gives the next task.
// The tasks are the client's task_publish XML (task 1 and 2, each with one refer of its own id and
// two TalkWithNpc steps). Each task keeps its progress in task value group 1000 + its id, as
// Task.LoadData reads it: slot 1 the current step (1-based, -1 when it waits to be handed in),
// slot 2 the current step's target (1 done); group 1000 slot <task id> holds the refer handed in.
// Layouts: 197 is id, size (2), sub-protocol (2), then TASKGROUP (group (2), first (1), count (2),
// count × (task id (2), value (4))) or TASKDATAID_INT (task, refer, param: 4 each; REFRESH's param
// is the value group, with bit 16 when the task is new, 0 when the task is gone; AWARD's is the
// NPC's template). 103 has the fixed size of the client's
// PLAYER_UISCRIPT_SYNC with a text buffer of 512 bytes. Size rows: 197 0, 103 591, 80 35.
// The NPCs are map_publish's (templates 1001 Elder and 1002 Smith at their places on map 1101).
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

/// <summary>A talking NPC of the village: its id in the world, template, map and place (server units).</summary>
class VillageNpc
{
    public uint Id;
    public ushort Template;
    public ushort MapId;
    public int X;
    public int Y;
    public string Name;
    public string Greeting;
}

/// <summary>A task the server gives: its NPC talks (template, option) in step order, the NPC it is handed in to, its pay, the next task.</summary>
class TaskDef
{
    public int Id;
    public (ushort Npc, string Option)[] Steps;
    public ushort ReplyNpc;
    public int Money;
    public int Next;
    /// <summary>The item kind a GiveItem step takes (genre, detail, particular, level), handed in through the client's item choice (TaskGift.cs).</summary>
    public int[] Gift;
}

partial class Role
{
    /// <summary>The role's tasks: task id → current step (-1 when it waits to be handed in).</summary>
    public readonly Dictionary<int, int> Tasks = new Dictionary<int, int>();
    /// <summary>Task ids handed in.</summary>
    public readonly HashSet<int> TasksDone = new HashSet<int>();
    public bool TaskGiven;
}

partial class Game
{
    const byte C2S_TASK = 164;
    const byte C2S_SELECTUI = 95;
    const byte C2S_DIALOG_NPC = 106;
    const byte s2c_playeruiscript = 103;
    const byte s2c_taskextend = 197;
    // TaskManager.TASK_SUBPROTOCOL.
    const ushort TaskGroupSync = 1, TaskAward = 3, TaskRefresh = 4;
    // enumUISCRIPT_NOTIFY.UISCRIPT_SELECT.
    const byte UiScriptSelect = 1;
    const int UiScriptText = 512;
    const byte NpcKindDialoger = 3;
    const int NpcSyncMs = 500;
    const int TaskDoneGroup = 1000;
    const int FirstTask = 1;
    // REFRESH param: the task is new (the client lists it anew).
    const int NewTaskFlag = 1 << 16;

    public static readonly List<VillageNpc> Npcs = new List<VillageNpc>
    {
        new VillageNpc { Id = 0x20000001, Template = 1001, MapId = 1101, X = 40 * 128, Y = 30 * 128, Name = "Elder", Greeting = "Welcome to the village, traveller." },
        new VillageNpc { Id = 0x20000002, Template = 1002, MapId = 1101, X = 10 * 128, Y = 45 * 128, Name = "Smith", Greeting = "Mind the sparks." },
    };

    public static readonly List<TaskDef> TaskDefs = new List<TaskDef>
    {
        new TaskDef { Id = 1, Steps = new[] { ((ushort)1001, "I will take the letter"), ((ushort)1002, "Here is the Elder's letter") }, ReplyNpc = 1001, Money = 100, Next = 2 },
        new TaskDef { Id = 2, Steps = new[] { ((ushort)1002, "I will ask about the ore"), ((ushort)1001, "Has the ore come?") }, ReplyNpc = 1002, Money = 200, Next = GiftTask },
        // The photo (Photo.cs): its one step is done by the client's task value, and it is handed in at once.
        new TaskDef { Id = PhotoTask, Steps = new[] { ((ushort)0, "") }, Money = 100 },
        new TaskDef { Id = GiftTask, Steps = new[] { ((ushort)1002, "Here is the Iron Ore") }, ReplyNpc = 1002, Money = 300, Gift = new[] { 22, 1, 1, 1 } },
        // A side task (type 2), given only by a test: the client's auto-task picks its option by itself.
        new TaskDef { Id = 4, Steps = new[] { ((ushort)1002, "Your tongs are by the well") }, ReplyNpc = 1002, Money = 50 },
    };

    // The options of the dialog last sent: the task each answers (0 for leaving).
    readonly List<int> mDialogTasks = new List<int>();
    Timer mNpcTimer;

    static TaskDef FindTask(int id) { return TaskDefs.Find(t => t.Id == id); }

    /// <summary>The NPCs of the role's map (78, then 80 that keeps them), at its entry and every NpcSyncMs while it is online.</summary>
    void SyncVillageNpcs()
    {
        lock (mWorld.Lock)
            foreach (VillageNpc n in Npcs)
                if (n.MapId == mRole.MapId)
                {
                    Send(new PacketWriter(s2c_syncnpc)
                        .UInt(n.Id).Byte(0).Byte(NpcKindDialoger).Byte(0).UShort(n.Template).UShort(1)
                        .Int(n.X).Int(n.Y).Long(100).Long(100).Int(0).Int(0)
                        .FixedString(n.Name, 32).Int(0).Byte(0).Byte(DoStand).Byte(0).Byte(0).Byte(0)
                        .Int(0).Int(0).Int(0).Int(0).FixedString("", 32).Byte(0).Byte(0).Byte(0));
                    // NPC_NORMAL_SYNC: id, x, y, direction, camp, allied camp, fight state, doing, max life, life in millionths, run speed, sync level.
                    Send(new PacketWriter(s2c_syncnpcnormal).UInt(n.Id).Int(n.X).Int(n.Y).Byte(0).Byte(0).Int(0).Byte(0).Byte(DoStand)
                        .Long(100).UInt(1000000).Byte(0).Byte(0));
                }
        if (mNpcTimer == null)
            mNpcTimer = new Timer(_ =>
            {
                try { SyncVillageNpcs(); }
                catch (Exception) { mNpcTimer.Dispose(); } // the connection has closed
            }, null, NpcSyncMs, NpcSyncMs);
    }

    /// <summary>The NPCs of the role's map, then its tasks (a new role is given the first), at its entry.</summary>
    void SyncTasks()
    {
        SyncVillageNpcs();
        lock (mWorld.Lock)
        {
            if (!mRole.TaskGiven)
            {
                mRole.TaskGiven = true;
                mRole.Tasks[FirstTask] = 1;
                mRole.Tasks[PhotoTask] = 1;
            }
            var done = new List<(ushort, int)>();
            foreach (int id in mRole.TasksDone)
                done.Add(((ushort)id, id));
            SendTaskGroup(TaskDoneGroup, true, done.ToArray());
            foreach (int id in mRole.Tasks.Keys)
                SyncTask(id, true);
        }
    }

    void SendTaskGroup(int group, bool first, params (ushort Id, int Value)[] values)
    {
        var w = new PacketWriter(0).UShort((ushort)group).Byte((byte)(first ? 1 : 0)).UShort((ushort)values.Length);
        foreach (var v in values)
            w.UShort(v.Id).Int(v.Value);
        SendTaskExtend(TaskGroupSync, w);
    }

    void SendTaskData(ushort sub, int task, int refer, int param)
    {
        SendTaskExtend(sub, new PacketWriter(0).Int(task).Int(refer).Int(param));
    }

    /// <summary>197: the size after the id, the sub-protocol, then the body (the writer's bytes after its first, a blank id).</summary>
    void SendTaskExtend(ushort sub, PacketWriter body)
    {
        byte[] b = body.ToArray();
        Send(new PacketWriter(s2c_taskextend).UShort((ushort)(b.Length - 1 + 4)).UShort(sub).Bytes(b[1..]));
    }

    /// <summary>A task's values (its step, its target not yet done), then the task itself (REFRESH with its value group).</summary>
    void SyncTask(int id, bool first)
    {
        SendTaskGroup(TaskDoneGroup + id, first, (1, mRole.Tasks[id]), (2, 0));
        SendTaskData(TaskRefresh, id, id, (first ? NewTaskFlag : 0) | (TaskDoneGroup + id));
    }

    /// <summary>PLAYER_DIALOG_NPC_COMMAND: the NPC's id. A task waiting here is handed in, else the NPC's talk with the options of the tasks that need it.</summary>
    [Protocol(C2S_DIALOG_NPC)]
    void DialogNpc(PacketReader p)
    {
        uint npcId = (uint)p.Int();
        VillageNpc npc = Npcs.Find(n => n.Id == npcId && n.MapId == mRole.MapId);
        if (npc == null)
        {
            Console.WriteLine("[game] '{0}' talks to npc {1}, not here", mRole.Name, npcId);
            return;
        }
        lock (mWorld.Lock)
        {
            foreach (var t in mRole.Tasks)
                if (t.Value == -1 && FindTask(t.Key).ReplyNpc == npc.Template)
                {
                    SendTaskData(TaskAward, t.Key, t.Key, npc.Template);
                    return;
                }
            mDialogTasks.Clear();
            var text = new StringBuilder(npc.Name + ": " + npc.Greeting);
            foreach (var t in mRole.Tasks)
            {
                TaskDef def = FindTask(t.Key);
                if (t.Value > 0 && def.Steps[t.Value - 1].Npc == npc.Template)
                {
                    text.Append('|').Append(def.Steps[t.Value - 1].Option).Append("<tid=").Append(t.Key).Append('>');
                    mDialogTasks.Add(t.Key);
                }
            }
            text.Append("|Leave");
            mDialogTasks.Add(0);
            SendSelect(text.ToString(), mDialogTasks.Count);
        }
        Console.WriteLine("[game] '{0}' talks to the {1}", mRole.Name, npc.Name);
    }

    /// <summary>PLAYER_UISCRIPT_SYNC: UI id, option count, param, count, time, map, x, y, number, progress bar (interval, name 32), text length and text.</summary>
    void SendSelect(string text, int options)
    {
        byte[] b = Encoding.UTF8.GetBytes(text);
        Send(new PacketWriter(s2c_playeruiscript).Byte(UiScriptSelect).Byte((byte)options).Int(0).Int(0).Long(0)
            .Int(0).Int(0).Int(0).Long(0).UInt(0).FixedString("", 32).Int(b.Length).Bytes(b).Zeros(UiScriptText - b.Length));
    }

    /// <summary>PLAYER_SELECTUI_COMMAND: the chosen option (0-based, -1 to end the talk) and its kind. A task's option does its talk target: the next step, or -1 after the last.</summary>
    [Protocol(C2S_SELECTUI)]
    void SelectUi(PacketReader p)
    {
        int index = p.Int();
        lock (mWorld.Lock)
        {
            int id = index >= 0 && index < mDialogTasks.Count ? mDialogTasks[index] : 0;
            mDialogTasks.Clear();
            if (id == 0 || !mRole.Tasks.TryGetValue(id, out int step) || step <= 0)
                return;
            if (FindTask(id).Gift != null)
            {
                AskGift(id);
                return;
            }
            mRole.Tasks[id] = step < FindTask(id).Steps.Length ? step + 1 : -1;
            Console.WriteLine("[game] '{0}' does step {1} of task {2}", mRole.Name, step, id);
            SyncTask(id, false);
        }
    }

    /// <summary>TASKAWARD: size (2), sub-protocol (2), task, refer, param. AWARD with param 0 hands in a finished task: its pay, then the next task.</summary>
    [Protocol(C2S_TASK)]
    void TaskCommand(PacketReader p)
    {
        p.UShort();
        ushort sub = p.UShort();
        if (sub != TaskAward)
            return;
        int id = p.Int(), refer = p.Int(), param = p.Int();
        if (param != 0)
            return;
        lock (mWorld.Lock)
        {
            if (!mRole.Tasks.TryGetValue(id, out int step) || step != -1)
            {
                Console.WriteLine("[game] '{0}' hands in task {1}, not finished: refused", mRole.Name, id);
                return;
            }
            HandIn(id, refer);
        }
    }

    /// <summary>A finished task handed in: its pay, then the next task.</summary>
    void HandIn(int id, int refer)
    {
        lock (mWorld.Lock)
        {
            TaskDef def = FindTask(id);
            mRole.Tasks.Remove(id);
            mRole.TasksDone.Add(id);
            SendTaskGroup(TaskDoneGroup, false, ((ushort)id, refer));
            SendTaskData(TaskRefresh, id, refer, 0);
            ChangeMoney(def.Money);
            Console.WriteLine("[game] '{0}' hands in task {1} for {2} money", mRole.Name, id, def.Money);
            if (def.Next != 0 && !mRole.TasksDone.Contains(def.Next))
            {
                mRole.Tasks[def.Next] = 1;
                SyncTask(def.Next, true);
            }
        }
    }
}
