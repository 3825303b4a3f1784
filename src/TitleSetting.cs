/*
 * Loads up to four title tables from dataDic into static dictionaries and answers lookups from
 * them, returning null for keys that were never loaded. StartLoad must run before any getter; a
 * table missing from dataDic is skipped, and a later row with the same key replaces the earlier
 * one. Genre, detail and level rows are keyed by the packed Key of their byte ids, with detail
 * rows using level 0. Attribute lists are keyed by graph id instead, so a level row reaches its
 * attributes by passing its dwTitleGraphId to GetTitleMagicAttrb.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The title tables. A title is named by genre, detail type and level; its level row gives its
/// name, pictures, description, how long it lasts and the attribute group (graph id) it adds.
/// Tables (tab separated, column names in row 1, data from row 3):
///   title_genre  Genre
///   title_detail Genre DetailType
///   title_level  Genre DetailType Level Name Image NameIcon Desc GraphId Duration CultivationAdd
///                Effect ("name;x,y,z")
///   title_magic  GraphId Magic1Name Magic1Value1..3 Magic2Name ... Magic3Value3
/// </summary>
public static class TitleSetting
{
    public class TitleGenreAttr
    {
        public byte byTitleGenre;
    }

    public class TitleDetailTypeAttr
    {
        public byte byTitleGenre;
        public byte byTitleDetailType;
    }

    public class TitleLevelAttr
    {
        public byte byTitleGenre;
        public byte byTitleDetailType;
        public byte byTitleLevel;
        public string szTitleName;
        public string szTitleImage;
        public string szTitleNameIcon;
        public string szTitleDesc;
        public int dwTitleGraphId;
        // Seconds the title lasts once got; 0 for ever.
        public long nTitleDuration;
        public int m_cultivationAdd;
        // Effect over the title, "name;x,y,z" with its offset; empty for none.
        public string m_effectName;
    }

    /// <summary>
    /// What the player has of one title.
    /// </summary>
    public struct TitleCoreData
    {
        public byte byTitleGenre;
        public byte byTitleDetailType;
        public byte byTitleLevel;
        public uint dwTitleParam;
        public byte byTitleStatus;
        public long lTitleEndTime;
    }

    public class TitleFullData
    {
        public TitleGenreAttr sTitleGenreAttr;
        public TitleDetailTypeAttr sTitleDetailTypeAttr;
        public TitleLevelAttr sTitleLevelAttr;
        public TitleCoreData sTitleCoreData;
    }

    static Dictionary<int, TitleGenreAttr> mGenres = new Dictionary<int, TitleGenreAttr>();
    static Dictionary<int, TitleDetailTypeAttr> mDetails = new Dictionary<int, TitleDetailTypeAttr>();
    static Dictionary<int, TitleLevelAttr> mLevels = new Dictionary<int, TitleLevelAttr>();
    static Dictionary<int, List<MagicAttrib>> mMagics = new Dictionary<int, List<MagicAttrib>>();

    /// <summary>
    /// Packs genre into bits 16 and up, detail into bits 8 to 15 and level into bits 0 to 7. For
    /// example, genre 2, detail 3 and level 5 give 131072 + 768 + 5 = 131845. Callers pass byte
    /// values, so the three parts never overlap.
    /// </summary>
    static int Key(int genre, int detail, int level)
    {
        return (genre << 16) | (detail << 8) | level;
    }

    public static void StartLoad(Dictionary<string, TextAsset> dataDic)
    {
        TextAsset tex;
        if (dataDic.TryGetValue("title_genre", out tex))
        {
            TabFileEx file = new TabFileEx(tex.bytes);
            // Rows are 1-based and the bound is inclusive, so row 2, between the names and the
            // data, is never read.
            for (int i = 3; i <= file.rows; ++i)
            {
                TitleGenreAttr attr = new TitleGenreAttr();
                // The cast keeps only the low 8 bits, so a Genre cell of 258 is stored as genre 2.
                // Both the stored field and the key use the cast value.
                attr.byTitleGenre = (byte)file.GetInteger(i, "Genre");
                mGenres[attr.byTitleGenre] = attr;
            }
        }
        if (dataDic.TryGetValue("title_detail", out tex))
        {
            TabFileEx file = new TabFileEx(tex.bytes);
            for (int i = 3; i <= file.rows; ++i)
            {
                TitleDetailTypeAttr attr = new TitleDetailTypeAttr();
                attr.byTitleGenre = (byte)file.GetInteger(i, "Genre");
                attr.byTitleDetailType = (byte)file.GetInteger(i, "DetailType");
                // Level is 0 here because a detail type has no level; this key sits in mDetails
                // alone, so it cannot clash with a level key.
                mDetails[Key(attr.byTitleGenre, attr.byTitleDetailType, 0)] = attr;
            }
        }
        if (dataDic.TryGetValue("title_level", out tex))
        {
            TabFileEx file = new TabFileEx(tex.bytes);
            for (int i = 3; i <= file.rows; ++i)
            {
                TitleLevelAttr attr = new TitleLevelAttr();
                attr.byTitleGenre = (byte)file.GetInteger(i, "Genre");
                attr.byTitleDetailType = (byte)file.GetInteger(i, "DetailType");
                attr.byTitleLevel = (byte)file.GetInteger(i, "Level");
                attr.szTitleName = file.GetString(i, "Name");
                attr.szTitleImage = file.GetString(i, "Image");
                attr.szTitleNameIcon = file.GetString(i, "NameIcon");
                attr.szTitleDesc = file.GetString(i, "Desc");
                attr.dwTitleGraphId = file.GetInteger(i, "GraphId");
                // GetInteger yields an int, which is widened to the long field, so durations are
                // limited to the int range.
                attr.nTitleDuration = file.GetInteger(i, "Duration");
                attr.m_cultivationAdd = file.GetInteger(i, "CultivationAdd");
                attr.m_effectName = file.GetString(i, "Effect");
                mLevels[Key(attr.byTitleGenre, attr.byTitleDetailType, attr.byTitleLevel)] = attr;
            }
        }
        if (dataDic.TryGetValue("title_magic", out tex))
        {
            TabFileEx file = new TabFileEx(tex.bytes);
            for (int i = 3; i <= file.rows; ++i)
            {
                List<MagicAttrib> magics = new List<MagicAttrib>();
                // Each row holds up to three attribute slots. A slot is kept only when its name
                // maps to an id strictly between 0 and ATTRIB_NULL; any other name drops that
                // slot.
                for (int j = 1; j <= 3; ++j)
                {
                    MAGIC_ATTRIB type = MagicDesc.GetIdFormString(file.GetString(i, string.Format("Magic{0}Name", j)));
                    if (type > 0 && type < MAGIC_ATTRIB.ATTRIB_NULL)
                    {
                        magics.Add(new MagicAttrib(type,
                            file.GetInteger(i, string.Format("Magic{0}Value1", j)),
                            file.GetInteger(i, string.Format("Magic{0}Value2", j)),
                            file.GetInteger(i, string.Format("Magic{0}Value3", j))));
                    }
                }
                // The list is stored even when every slot was dropped. A graph id whose row has no
                // valid attribute therefore maps to an empty list, not null.
                mMagics[file.GetInteger(i, "GraphId")] = magics;
            }
        }
    }

    public static TitleGenreAttr GetTitleGenreAttr(byte byGenre)
    {
        TitleGenreAttr attr;
        mGenres.TryGetValue(byGenre, out attr);
        return attr;
    }

    public static TitleDetailTypeAttr GetTitleDetailTypeAttr(byte byGenre, byte byDetail)
    {
        TitleDetailTypeAttr attr;
        mDetails.TryGetValue(Key(byGenre, byDetail, 0), out attr);
        return attr;
    }

    public static TitleLevelAttr GetTitleLevelAttr(byte byGenre, byte byDetail, byte byLevel)
    {
        TitleLevelAttr attr;
        mLevels.TryGetValue(Key(byGenre, byDetail, byLevel), out attr);
        return attr;
    }

    /// <summary>
    /// The attributes a title's graph id adds, or null when it adds none.
    /// </summary>
    public static List<MagicAttrib> GetTitleMagicAttrb(int graphId)
    {
        // The result is null only when no title_magic row had this graph id. A row with no valid
        // attribute gives an empty list instead.
        List<MagicAttrib> magics;
        mMagics.TryGetValue(graphId, out magics);
        return magics;
    }

    /// <summary>
    /// How many titles there are to collect.
    /// </summary>
    public static int TitleMaxNum()
    {
        // Counts distinct level keys. Duplicate rows for the same genre, detail and level are
        // counted once, and the count is 0 before StartLoad or when title_level is absent.
        return mLevels.Count;
    }
}
