// Stands in for the game server's material dungeons (their floors are not rebuilt, and a role's entries
// start used up). The entries left and the entries bought of a dungeon type are the task values 4425/enter and
// 4425/buy (UIMaterialInfo's ids: type 1, 神翼副本, 101 and 102), a dungeon's best rating the task value 4425/its id
// (1 is SSS), synced at the entry. The script call RequestMaterialCmd:
// ApplyBuyTimes (type), which UIBuyTimes' BuyBtn sends, buys one entry: the purchases a day are the tiers of
// materialtype.txt that the role's VIP level reaches, the n-th costs tier n's price in 金幣 (eCurrencyType 3, the
// role's money); the bought count and the entries rise by one.
// ApplyAccrss (dungeon id), UIMaterial's enter button, takes an entry of the dungeon's type and the role to the
// dungeon (map 1102, agreed), refused below the dungeon's level or with no entry left. With no fight here, the dungeon
// is cleared ClearSeconds later: its award (materialaward.txt's preview) comes, its rating is kept (1 when the role's
// power, 100 a level, reaches the dungeon's RecommendBP, else 2) and UISettlement opens on its material panel
// (OpenUITextProto2 {nType 1, nRewardLevel, tbRewards {{6 (an item), genre, detail, particular, level, count}}}).
// ApplyLeave (UISettlement closing) takes the role back to where it entered from. ApplySweepGame (dungeon id), for a
// dungeon rated SSS, clears it at once for an entry: its award. The dungeons are the stand-in's copy of material.txt.
// In the experience dungeon (type 4, UIMaterialInfo.Type.emExperience) the role kills its MaterialMonsters (fewer, in
// proportion, while its power is below RecommendBP), each worth a monster's exp, given; its settlement is UISettlement's
// MaterialSettlementRes panel (OpenUITextProto2 {nType 2, nMaterialType 3 (emMaterialType.Material_Exp), nKillCount, nScore the exp}).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

partial class Role
{
    public readonly Dictionary<int, int> MaterialEntries = new Dictionary<int, int>(), MaterialBought = new Dictionary<int, int>(),
        MaterialRatings = new Dictionary<int, int>();
    /// <summary>The material dungeon the role is in, then the map, x and y it entered from; null outside one.</summary>
    public int[] MaterialFrom;
}

partial class Game
{
    const int MaterialGroup = 4425, MaterialMap = 1102, SettlementMaterial = 1, SettlementMaterialRes = 2, MaterialMonsters = 4;
    // The stand-in's copy of materialtype.txt: type, its enter and buy task ids, then its tiers' VIP level and price.
    static readonly Dictionary<int, (int Enter, int Buy, (int Vip, int Cost)[] Tiers)> MaterialTypes =
        new Dictionary<int, (int, int, (int, int)[])> { { 1, (101, 102, new[] { (0, 20), (1, 40), (2, 60) }) },
        { 4, (107, 108, new[] { (0, 20), (1, 40), (2, 60) }) } };
    // A dungeon type whose settlement is the kills and score: its emMaterialType.
    static readonly Dictionary<int, int> MaterialResTypes = new Dictionary<int, int> { { 4, 3 } };
    // id, type, NeedLevel, RecommendBP, then the award: genre, detail, particular, level, count.
    static readonly int[][] MaterialDungeons = { new[] { 1, 1, 1, 100, 17, 1, 1, 1, 2 }, new[] { 2, 1, 30, 3000, 17, 1, 2, 1, 1 },
        new[] { 3, 4, 1, 100, 17, 1, 1, 1, 1 } };

    void SyncMaterial()
    {
        foreach (var t in MaterialTypes)
        {
            SendTaskValue(MaterialGroup, t.Value.Enter, mRole.MaterialEntries.GetValueOrDefault(t.Key));
            SendTaskValue(MaterialGroup, t.Value.Buy, mRole.MaterialBought.GetValueOrDefault(t.Key));
        }
        foreach (var r in mRole.MaterialRatings)
            SendTaskValue(MaterialGroup, r.Key, r.Value);
    }

    [Script("RequestMaterialCmd")]
    void RequestMaterialCmd(object[] args)
    {
        if (!"ApplyBuyTimes".Equals(args[0]))
        {
            MaterialDungeon(args[0] as string, args.Length > 1 ? Array.Find(MaterialDungeons, d => d[0] == Convert.ToInt32(args[1])) : null);
            return;
        }
        int type = Convert.ToInt32(args[1]);
        bool bought = false;
        lock (mWorld.Lock)
        {
            if (MaterialTypes.TryGetValue(type, out var t))
            {
                int count = mRole.MaterialBought.GetValueOrDefault(type);
                int allowed = Array.FindAll(t.Tiers, e => mRole.VipLevel >= e.Vip).Length;
                if (count < allowed && ChangeMoney(-t.Tiers[count].Cost, Currency.Money))
                {
                    bought = true;
                    mRole.MaterialBought[type] = count + 1;
                    mRole.MaterialEntries[type] = mRole.MaterialEntries.GetValueOrDefault(type) + 1;
                    SyncMaterial();
                }
            }
        }
        Console.WriteLine("[game] '{0}' RequestMaterialCmd {1} type {2}: {3}, 金幣 {4}", mRole.Name, args[0], type, bought ? "bought an entry" : "refused", mRole.Money);
    }

    /// <summary>A dungeon entered (cleared a few seconds later), swept, or left.</summary>
    void MaterialDungeon(string what, int[] dungeon)
    {
        lock (mWorld.Lock)
        {
            if (what == "ApplyLeave")
            {
                int[] from = mRole.MaterialFrom;
                mRole.MaterialFrom = null;
                if (from != null)
                    ChangeWorld((ushort)from[1], from[2], from[3]);
                return;
            }
            int left = dungeon != null ? mRole.MaterialEntries.GetValueOrDefault(dungeon[1]) : 0;
            string refused = dungeon == null || (what != "ApplyAccrss" && what != "ApplySweepGame") ? "沒有這個副本"
                : mRole.Level < dungeon[2] ? "等級不足" : left <= 0 ? "今日剩餘次數不足"
                : what == "ApplySweepGame" && mRole.MaterialRatings.GetValueOrDefault(dungeon[0]) != 1 ? "SSS級通過才可以開啟掃蕩"
                : mRole.MaterialFrom != null ? "已在副本中" : null;
            Console.WriteLine("[game] RequestMaterialCmd {0}{1} of '{2}': {3}", what, dungeon != null ? " " + dungeon[0] : "", mRole.Name, refused ?? "done");
            if (refused != null)
            {
                SendScript("UIManager.Instance.PushScreenTip", refused);
                return;
            }
            mRole.MaterialEntries[dungeon[1]] = left - 1;
            if (what == "ApplySweepGame")
            {
                ClearMaterial(dungeon, 1);
                return;
            }
            mRole.MaterialFrom = new[] { dungeon[0], mRole.MapId, mRole.X, mRole.Y };
            SyncMaterial();
            ChangeWorld(MaterialMap, Role.BornX, Role.BornY);
        }
        int rating = 100 * mRole.Level >= dungeon[3] ? 1 : 2;
        Task.Delay(ClearSeconds * 1000).ContinueWith(_ =>
        {
            lock (mWorld.Lock)
                if (mRole.MaterialFrom?[0] == dungeon[0] && mWorld.FindOnline(mRole.Name) == this)
                    ClearMaterial(dungeon, rating);
        });
    }

    /// <summary>The dungeon cleared: its award, its best rating kept, and (in the dungeon) the settlement window.</summary>
    void ClearMaterial(int[] dungeon, int rating)
    {
        int best = mRole.MaterialRatings.GetValueOrDefault(dungeon[0]);
        mRole.MaterialRatings[dungeon[0]] = best == 0 ? rating : Math.Min(best, rating);
        GiveItem((byte)dungeon[4], (ushort)dungeon[5], (ushort)dungeon[6], (byte)dungeon[7], dungeon[8]);
        SyncMaterial();
        Console.WriteLine("[game] '{0}' clears material dungeon {1}: rating {2}", mRole.Name, dungeon[0], rating);
        if (mRole.MaterialFrom != null && MaterialResTypes.TryGetValue(dungeon[1], out int resType))
        {
            int kills = MaterialMonsters * Math.Min(100 * mRole.Level, dungeon[3]) / dungeon[3];
            AwardExp(kills * MonsterExp);
            SendScript("UIManager.Instance.OpenUITextProto2", "UISettlement", new Dictionary<string, object> { { "nType", SettlementMaterialRes },
                { "nMaterialType", resType }, { "nKillCount", kills }, { "nScore", kills * MonsterExp } });
        }
        else if (mRole.MaterialFrom != null)
            SendScript("UIManager.Instance.OpenUITextProto2", "UISettlement", new Dictionary<string, object> { { "nType", SettlementMaterial },
                { "nRewardLevel", rating }, { "tbRewards", new List<object> { new List<object> { RewardItem, dungeon[4], dungeon[5], dungeon[6], dungeon[7], dungeon[8] } } } });
    }
}
