/*
 * Indexes level-design rows by chapter, then by stage, in sorted dictionaries, so iteration always
 * runs in ascending chapter and stage order whatever the table order. Load rebuilds the index, the
 * lookup and count methods read it, and GetLevelDesignFitSection walks it against the player's
 * level.
 */
using System.Collections.Generic;

/// <summary>
/// The leveldesign table by chapter (section, from 1) and stage (id, from 1 within its chapter).
/// Row 1 is the header; a column for each field of LevelDesignData, UseLevel as UseLevelMin and
/// UseLevelMax.
/// </summary>
public static class LevelDesignDataMgr
{
    private static SortedDictionary<int, SortedDictionary<int, LevelDesignData>> mSections =
        new SortedDictionary<int, SortedDictionary<int, LevelDesignData>>();

    public static void Load(byte[] data)
    {
        // Cleared so that a reload drops chapters and stages absent from the new table.
        mSections.Clear();
        TabFileEx tabFile = new TabFileEx(data);
        for (int i = 2; i <= tabFile.GetHeight(); i++)
        {
            LevelDesignData row = new LevelDesignData();
            row.nSectionId = tabFile.GetInteger(i, "nSectionId");
            row.nId = tabFile.GetInteger(i, "nId");
            row.szSectionName = tabFile.GetString(i, "szSectionName");
            row.szTitle = tabFile.GetString(i, "szTitle");
            row.TJLevel = tabFile.GetInteger(i, "TJLevel");
            row.UseLevel.lv1 = tabFile.GetInteger(i, "UseLevelMin");
            row.UseLevel.lv2 = tabFile.GetInteger(i, "UseLevelMax");
            row.szCaption = tabFile.GetString(i, "szCaption");
            row.szChatText = tabFile.GetString(i, "szChatText");
            row.szAward = tabFile.GetString(i, "szAward");
            row.szBgSp = tabFile.GetString(i, "szBgSp");
            row.szSignUpPos = tabFile.GetString(i, "szSignUpPos");

            SortedDictionary<int, LevelDesignData> stages;
            // A chapter's dictionary is created on its first row. A repeated chapter-and-stage
            // pair keeps the last row.
            if (!mSections.TryGetValue(row.nSectionId, out stages))
            {
                stages = new SortedDictionary<int, LevelDesignData>();
                mSections.Add(row.nSectionId, stages);
            }
            stages[row.nId] = row;
        }
    }

    public static LevelDesignData Get(int nSectionId, int nId)
    {
        SortedDictionary<int, LevelDesignData> stages;
        LevelDesignData row;
        // Null when either the chapter or the stage is absent.
        if (mSections.TryGetValue(nSectionId, out stages) && stages.TryGetValue(nId, out row))
        {
            return row;
        }
        return null;
    }

    /// <summary>Number of chapters.</summary>
    public static int LevelDesignDataLen()
    {
        // Counts distinct chapter ids, not rows.
        return mSections.Count;
    }

    /// <summary>Number of stages of a chapter.</summary>
    public static int LevelDesignGKNum(int nSectionId)
    {
        SortedDictionary<int, LevelDesignData> stages;
        return mSections.TryGetValue(nSectionId, out stages) ? stages.Count : 0;
    }

    public static string LevelDesignSectionName(int nSectionId)
    {
        SortedDictionary<int, LevelDesignData> stages;
        if (mSections.TryGetValue(nSectionId, out stages))
        {
            // Returns the name on the lowest-numbered stage of the chapter; names on other rows
            // are ignored. An unknown chapter gives "".
            foreach (LevelDesignData row in stages.Values)
            {
                return row.szSectionName;
            }
        }
        return "";
    }

    /// <summary>
    /// The last stage, in chapter and stage order, whose lowest level the player has reached;
    /// chapter 1 stage 1 when none.
    /// </summary>
    public static void GetLevelDesignFitSection(ref int nSectionId, ref int nId)
    {
        // Reset to 1 and 1 first, so these values come back even when no row qualifies or the
        // table is empty.
        nSectionId = 1;
        nId = 1;
        int level = Player.me.GetLevel();
        foreach (KeyValuePair<int, SortedDictionary<int, LevelDesignData>> section in mSections)
        {
            foreach (LevelDesignData row in section.Value.Values)
            {
                // Only the minimum level is compared, and each match overrides the one before, so
                // the result is the last qualifying stage in order. In chapter 1 with stage
                // minimums 1, 10, 30 and 20, level 25 picks stage 4 and passes over stage 3.
                if (level >= row.UseLevel.lv1)
                {
                    nSectionId = row.nSectionId;
                    nId = row.nId;
                }
            }
        }
    }
}
