// Stands in for the game server's golden egg (its server side is a script): the script call
// ZaDanCmd ("ApplyActInfo"; "ApplyZaDanLog"; "ApplyZaDan", type, egg: type 1 one egg, 2 every egg
// left; "ApplyGetRewards", step) is answered through GoldenEggMgr.Instance's S2c* receivers. Three
// eggs a role; each costs a Golden Hammer (17,8,1,1) and gives one of the preview items. The eggs are
// task values (group 4457, task egg + 2: 1 when smashed), the eggs smashed in all task 1, and the
// step (task 10, 3 eggs: a Great Potion) its state at task 30 (1 reached, 2 taken).
using System;
using System.Collections.Generic;

partial class World
{
    public readonly List<string> GoldenEggLog = new List<string>();
}

partial class Role
{
    public readonly int[] GoldenEggTasks = new int[31];
}

partial class Game
{
    const int GoldenEggGroup = 4457, GoldenEggs = 3, GoldenEggStep = 10, GoldenEggStepNeed = 3;
    static readonly int[][] GoldenEggPreview = { new[] { 17, 1, 1, 1, 1 }, new[] { 26, 1, 1, 1, 1 }, new[] { 22, 1, 1, 1, 2 } };
    static readonly Random sEggRandom = new Random();

    // An item as ItemSetting.ParseItemByLua reads it: reward type 6 (item), genre, detail, particular, level, count.
    static List<object> EggItem(params int[] v) { var l = new List<object> { 6.0 }; l.AddRange(Array.ConvertAll(v, x => (object)(double)x)); return l; }

    [Script("ZaDanCmd")]
    void ZaDanCmd(object[] args)
    {
        switch (args[0] as string)
        {
            case "ApplyActInfo":
                var preview = new List<object>();
                foreach (int[] p in GoldenEggPreview)
                    preview.Add(EggItem(p));
                var steps = new Dictionary<object, object> { { (double)GoldenEggStep, new List<object> { new List<object> { EggItem(17, 1, 2, 1, 1) }, (double)GoldenEggStepNeed } } };
                SendScript("GoldenEggMgr.Instance.S2cApplyActInfo", EggItem(17, 8, 1, 1, 1),
                    new Dictionary<string, object> { { "nModelId", 1.0 }, { "rewards", preview } }, steps);
                break;
            case "ApplyZaDanLog":
                lock (mWorld.Lock)
                    SendScript("GoldenEggMgr.Instance.S2cSmashingRecord", new List<object>(mWorld.GoldenEggLog));
                break;
            case "ApplyZaDan":
                int type = Convert.ToInt32(args[1]), pos = Convert.ToInt32(args[2]);
                lock (mWorld.Lock)
                    for (int egg = 1; egg <= GoldenEggs; egg++)
                        if ((type == 2 || egg == pos) && mRole.GoldenEggTasks[egg + 2] == 0 && TakeHammer())
                        {
                            int[] got = GoldenEggPreview[sEggRandom.Next(GoldenEggPreview.Length)];
                            GiveItem((byte)got[0], (ushort)got[1], (ushort)got[2], (byte)got[3], got[4]);
                            mWorld.GoldenEggLog.Add(string.Format("{0} 砸出了 {1}", mRole.Name, FindKind((byte)got[0], (ushort)got[1], (ushort)got[2], (byte)got[3]).Name));
                            SetEggTask(egg + 2, 1);
                            SetEggTask(1, mRole.GoldenEggTasks[1] + 1);
                            if (mRole.GoldenEggTasks[1] >= GoldenEggStepNeed && mRole.GoldenEggTasks[GoldenEggStep + 20] == 0)
                                SetEggTask(GoldenEggStep + 20, 1);
                        }
                SendScript("GoldenEggMgr.Instance.S2cApplyZaDan", type, pos);
                break;
            case "ApplyGetRewards":
                lock (mWorld.Lock)
                    if (Convert.ToInt32(args[1]) == GoldenEggStep && mRole.GoldenEggTasks[GoldenEggStep + 20] == 1 && GiveItem(17, 1, 2, 1, 1))
                        SetEggTask(GoldenEggStep + 20, 2);
                SendScript("GoldenEggMgr.Instance.S2cApplyGetRewards");
                break;
        }
    }

    bool TakeHammer()
    {
        BagItem hammer = mRole.Items.Find(i => i.Room == RoomBag && i.Kind.Is(17, 8, 1, 1));
        return hammer != null && TakeItem(hammer.Id, 1);
    }

    void SetEggTask(int task, int value)
    {
        mRole.GoldenEggTasks[task] = value;
        SendTaskValue(GoldenEggGroup, task, value);
    }
}
