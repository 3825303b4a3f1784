// Stands in for the game server's meridians (not rebuilt): the script SeriesMeridianCmd ("UpgradeBook",
// zone, book), which UISeriesMeridian sends, raises the role's book of that meridian zone one level (up
// to MeridianBookMaxLevel) for level n items 17,1,1,1 (the client's SeriesSkillInfo gives the same
// cost) and syncs it with the server script call SeriesMeridianMgr.Instance.S2CSyncBook (zone, book,
// level), as it does for each book at log-in. Without the items it is refused and nothing is synced.
using System;
using System.Collections.Generic;

partial class Role
{
    /// <summary>The role's book levels by (meridian zone, book).</summary>
    public readonly Dictionary<(int, int), int> MeridianBooks = new Dictionary<(int, int), int>();
}

partial class Game
{
    const int MeridianBookMaxLevel = 3;

    [Script("SeriesMeridianCmd")]
    void SeriesMeridianCmd(object[] args)
    {
        if (args[0] as string != "UpgradeBook")
        {
            Console.WriteLine("[game] script SeriesMeridianCmd {0} from '{1}' not handled", args[0], mRole.Name);
            return;
        }
        var book = (Convert.ToInt32(args[1]), Convert.ToInt32(args[2]));
        int level;
        bool raised;
        lock (mWorld.Lock)
        {
            mRole.MeridianBooks.TryGetValue(book, out level);
            ItemKind cost = FindKind(17, 1, 1, 1);
            BagItem have = mRole.Items.Find(i => i.Kind == cost && i.Room == RoomBag && i.Count >= level + 1);
            raised = level < MeridianBookMaxLevel && have != null && TakeItem(have.Id, level + 1);
            if (raised)
                mRole.MeridianBooks[book] = ++level;
        }
        Console.WriteLine("[game] SeriesMeridianCmd UpgradeBook {0} of '{1}': {2}, level {3}", book, mRole.Name, raised ? "raised" : "refused", level);
        if (raised)
            SendScript("SeriesMeridianMgr.Instance.S2CSyncBook", book.Item1, book.Item2, level);
    }

    /// <summary>The role's book levels, at log-in.</summary>
    void SyncMeridians()
    {
        var books = new List<KeyValuePair<(int, int), int>>();
        lock (mWorld.Lock)
            books.AddRange(mRole.MeridianBooks);
        foreach (var b in books)
            SendScript("SeriesMeridianMgr.Instance.S2CSyncBook", b.Key.Item1, b.Key.Item2, b.Value);
    }
}
