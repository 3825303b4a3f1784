using System.Collections.Generic;

/// <summary>
/// The meridian system: its tables (the meridian zones, the levels of the element series learned
/// into a zone's four slots, the levels of a zone's books with their costs, the items each series is
/// learned with) and, over the player's meridian state, what the meridian window shows: the series
/// in each slot, totals, and whether a series or a book can be raised now. The player's state (the
/// series in each slot and each book's level, keyed by zone) is what the server's SeriesMeridianCmd
/// script keeps.
/// </summary>
public class SeriesMeridianMgr : Singleton<SeriesMeridianMgr>
{
    /// <summary>Series slots in a zone.</summary>
    public const int SlotCount = 4;

    public class MeridianData
    {
        public int ZoneId;
        public string Name;
        public string Icon;
    }

    public class SeriesLevelData
    {
        public int SeriesId;
        public int SeriesLvl;
        public string SeriesIcon;
        public string SeriesDes;
        public int BattlePoint;
    }

    public class BookLevelData
    {
        public int ZoneId;
        public int BookId;
        public int BookLvl;
        public string BookName;
        public string BookDes;
        public CommonMaterialData CostItem;
    }

    readonly List<MeridianData> mMeridians = new List<MeridianData>();
    readonly Dictionary<long, SeriesLevelData> mSeriesLevels = new Dictionary<long, SeriesLevelData>();
    readonly Dictionary<(int, int, int), BookLevelData> mBookLevels = new Dictionary<(int, int, int), BookLevelData>();
    readonly Dictionary<int, SortedDictionary<int, int>> mZoneBooks = new Dictionary<int, SortedDictionary<int, int>>();
    readonly Dictionary<int, List<ItemIndex>> mMaterials = new Dictionary<int, List<ItemIndex>>();

    /// <summary>The player's series per (zone, slot): series id and level.</summary>
    readonly Dictionary<long, int[]> mPlayerSeries = new Dictionary<long, int[]>();
    /// <summary>The player's book level per (zone, book).</summary>
    readonly Dictionary<long, int> mPlayerBooks = new Dictionary<long, int>();

    static long Key(int a, int b) { return ((long)a << 32) | (uint)b; }

    // The tables' data rows start at row 3, as the other tables'.
    const int FirstRow = 3;

    /// <summary>"SeriesShowSkillIcom": ZoneId, Name, Icon of each meridian zone.</summary>
    public void LoadMeridianInfo(byte[] data)
    {
        mMeridians.Clear();
        TabFileEx file = new TabFileEx(data);
        for (int i = FirstRow; i <= file.GetHeight(); i++)
        {
            mMeridians.Add(new MeridianData
            {
                ZoneId = file.GetInteger(i, "ZoneId", 0),
                Name = file.GetString(i, "Name", ""),
                Icon = file.GetString(i, "Icon", ""),
            });
        }
        mMeridians.Sort((a, b) => a.ZoneId.CompareTo(b.ZoneId));
    }

    /// <summary>"SeriesLevelInfo": SeriesId, Level, Icon, Des, BattlePoint of each series level.</summary>
    public void LoadSeriesLevelInfo(byte[] data)
    {
        mSeriesLevels.Clear();
        TabFileEx file = new TabFileEx(data);
        for (int i = FirstRow; i <= file.GetHeight(); i++)
        {
            SeriesLevelData lvl = new SeriesLevelData
            {
                SeriesId = file.GetInteger(i, "SeriesId", 0),
                SeriesLvl = file.GetInteger(i, "Level", 0),
                SeriesIcon = file.GetString(i, "Icon", ""),
                SeriesDes = file.GetString(i, "Des", ""),
                BattlePoint = file.GetInteger(i, "BattlePoint", 0),
            };
            mSeriesLevels[Key(lvl.SeriesId, lvl.SeriesLvl)] = lvl;
        }
    }

    /// <summary>
    /// "SeriesSkillInfo": ZoneId, BookId, Level, Name, Des and Cost (a reward string, as
    /// ItemSetting.ParseCommonMaterialData reads it) of each book level.
    /// </summary>
    public void LoadSeriesBookLevelInfo(byte[] data)
    {
        mBookLevels.Clear();
        mZoneBooks.Clear();
        TabFileEx file = new TabFileEx(data);
        for (int i = FirstRow; i <= file.GetHeight(); i++)
        {
            BookLevelData book = new BookLevelData
            {
                ZoneId = file.GetInteger(i, "ZoneId", 0),
                BookId = file.GetInteger(i, "BookId", 0),
                BookLvl = file.GetInteger(i, "Level", 0),
                BookName = file.GetString(i, "Name", ""),
                BookDes = file.GetString(i, "Des", ""),
                CostItem = ItemSetting.ParseCommonMaterialData(file.GetString(i, "Cost", "").Split(',')),
            };
            mBookLevels[(book.ZoneId, book.BookId, book.BookLvl)] = book;
            SortedDictionary<int, int> books;
            if (!mZoneBooks.TryGetValue(book.ZoneId, out books))
            {
                books = new SortedDictionary<int, int>();
                mZoneBooks[book.ZoneId] = books;
            }
            books[book.BookId] = book.BookId;
        }
    }

    /// <summary>"SeriesShowItem": SeriesId and the Item ("genre,detail,particular,level") it is learned with.</summary>
    public void LoadMaterialItem(byte[] data)
    {
        mMaterials.Clear();
        TabFileEx file = new TabFileEx(data);
        for (int i = FirstRow; i <= file.GetHeight(); i++)
        {
            ItemIndex index;
            if (!ItemIndex.TryGetItemIndex(file.GetString(i, "Item", ""), out index))
            {
                continue;
            }
            int seriesId = file.GetInteger(i, "SeriesId", 0);
            List<ItemIndex> list;
            if (!mMaterials.TryGetValue(seriesId, out list))
            {
                list = new List<ItemIndex>();
                mMaterials[seriesId] = list;
            }
            list.Add(index);
        }
    }

    public List<MeridianData> GetMeridianSettingData()
    {
        return mMeridians;
    }

    /// <summary>The series the player has in a slot (1 to 4) of a zone, at its level; null for an empty slot.</summary>
    public SeriesLevelData GetSeriesLevelData(int zoneId, int slot)
    {
        int[] series;
        if (!mPlayerSeries.TryGetValue(Key(zoneId, slot), out series))
        {
            return null;
        }
        SeriesLevelData lvl;
        mSeriesLevels.TryGetValue(Key(series[0], series[1]), out lvl);
        return lvl;
    }

    public int GetMeridianSeriesTotalLvl(int zoneId)
    {
        int total = 0;
        for (int slot = 1; slot <= SlotCount; slot++)
        {
            SeriesLevelData lvl = GetSeriesLevelData(zoneId, slot);
            if (lvl != null) total += lvl.SeriesLvl;
        }
        return total;
    }

    public int GetMeridianTotalBattlePoint(int zoneId)
    {
        int total = 0;
        for (int slot = 1; slot <= SlotCount; slot++)
        {
            SeriesLevelData lvl = GetSeriesLevelData(zoneId, slot);
            if (lvl != null) total += lvl.BattlePoint;
        }
        return total;
    }

    /// <summary>The items a series is learned with.</summary>
    public List<ItemIndex> GetSeriesLearnMaterials(int seriesId)
    {
        List<ItemIndex> list;
        return mMaterials.TryGetValue(seriesId, out list) ? list : new List<ItemIndex>();
    }

    static bool HasAnyInBag(List<ItemIndex> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (ItemManager.instance.GetItemNumInBag(items[i]) > 0) return true;
        }
        return false;
    }

    /// <summary>
    /// Whether the slot can take a series now: an empty slot with any series' item in the bag, or a
    /// series below its top level with one of its items in the bag.
    /// </summary>
    public bool SeriesCanLearn(int zoneId, int slot)
    {
        int[] series;
        if (!mPlayerSeries.TryGetValue(Key(zoneId, slot), out series))
        {
            foreach (List<ItemIndex> items in mMaterials.Values)
            {
                if (HasAnyInBag(items)) return true;
            }
            return false;
        }
        return mSeriesLevels.ContainsKey(Key(series[0], series[1] + 1)) && HasAnyInBag(GetSeriesLearnMaterials(series[0]));
    }

    public bool SeriesCanLearn(int zoneId)
    {
        for (int slot = 1; slot <= SlotCount; slot++)
        {
            if (SeriesCanLearn(zoneId, slot)) return true;
        }
        return false;
    }

    public bool SeriesCanLearn()
    {
        for (int i = 0; i < mMeridians.Count; i++)
        {
            if (SeriesCanLearn(mMeridians[i].ZoneId)) return true;
        }
        return false;
    }

    /// <summary>The player's level of a book of a zone (0 before it is learned).</summary>
    public int GetBookLevel(int zoneId, int bookId)
    {
        int lvl;
        return mPlayerBooks.TryGetValue(Key(zoneId, bookId), out lvl) ? lvl : 0;
    }

    /// <summary>A book's data at a level; null past its top level.</summary>
    public BookLevelData GetBookLevelData(int zoneId, int bookId, int level)
    {
        BookLevelData book;
        mBookLevels.TryGetValue((zoneId, bookId, level), out book);
        return book;
    }

    /// <summary>The books of a zone, by id.</summary>
    public IEnumerable<int> GetZoneBooks(int zoneId)
    {
        SortedDictionary<int, int> books;
        return mZoneBooks.TryGetValue(zoneId, out books) ? (IEnumerable<int>)books.Keys : new int[0];
    }

    /// <summary>Whether a book of the zone can be raised now (its next level's cost is in the bag).</summary>
    public bool BookHasTips(int zoneId)
    {
        foreach (int bookId in GetZoneBooks(zoneId))
        {
            BookLevelData next = GetBookLevelData(zoneId, bookId, GetBookLevel(zoneId, bookId) + 1);
            if (next != null && ItemManager.HasEnoughNum(next.CostItem)) return true;
        }
        return false;
    }

    public bool BookHasTips()
    {
        for (int i = 0; i < mMeridians.Count; i++)
        {
            if (BookHasTips(mMeridians[i].ZoneId)) return true;
        }
        return false;
    }

    /// <summary>
    /// The server's sync of one book's level (zone, book, level): kept for GetBookLevel, then the
    /// window's books and tips refresh.
    /// </summary>
    public void S2CSyncBook(int zoneId, int bookId, int level)
    {
        mPlayerBooks[Key(zoneId, bookId)] = level;
        Messenger.Broadcast(MessengerKeyDefine.Key_MeridianRefreshBook);
        Messenger.Broadcast(MessengerKeyDefine.Key_MeridianRefreshTips);
    }
}
