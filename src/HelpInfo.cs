/*
 * Loads help tables from byte data read through TabFileEx and answers lookups against them. Each
 * loader reads rows from row 2 through the last row. Help kinds go into _HelpKnid, help projects
 * into _HelpList and helpFightDic, percent bands into mHelpPercent, and fight power grades into
 * helpFightInfo keyed by their ID column. The grade lookups use the current player level as that
 * ID, so the grade table must be loaded before GetProgressTotal or SearchCurFightPowerIndex run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;

public class HelpInfo
{
    /// <summary>
    /// The one instance is made by the static field initializer. The loaders and lookups keep their
    /// data on it and in the static lists.
    /// </summary>
    public static HelpInfo Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Appends one HelpInfoFilter per row to the static _HelpKnid, so a second call adds the rows
    /// again. Image is read without a default, so an empty cell gives whatever TabFileEx's
    /// two-argument GetString returns.
    /// </summary>
    public void LoadKindName(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        // Row 2 is the first data row, and the loop includes tabFile.rows itself.
        for (int i = 2; i <= tabFile.rows; ++i)
        {
            HelpInfoFilter helpInfoFilter = new HelpInfoFilter();
            helpInfoFilter.mFilterId = tabFile.GetInteger(i, "ID", 0);
            helpInfoFilter.mFilterName = tabFile.GetString(i, "Name", "");
            helpInfoFilter.mImage = tabFile.GetString(i, "Image");
            helpInfoFilter.mShowLv = tabFile.GetInteger(i, "ShowLevel", 0);
            _HelpKnid.Add(helpInfoFilter);
        }
    }

    /// <summary>
    /// Each row is appended to _HelpList and also stored in helpFightDic under its zero-based
    /// data-row position, so row 2 is key 0 and row 5 is key 3. A second call appends the rows to
    /// the list again but overwrites the same dictionary keys.
    /// </summary>
    public void LoadHelpProject(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        for (int i = 2; i <= tabFile.rows; ++i)
        {
            HelpProjectInfoFilter helpInfoFilter = new HelpProjectInfoFilter();
            helpInfoFilter.mID = tabFile.GetInteger(i, "ID", 0);
            helpInfoFilter.mName = tabFile.GetString(i, "Name", "");
            helpInfoFilter.mKind = tabFile.GetInteger(i, "Kind", 0);
            helpInfoFilter.mRank = tabFile.GetInteger(i, "Rank", 0);
            helpInfoFilter.mShowLv = tabFile.GetInteger(i, "ShowLevel", 0);
            helpInfoFilter.mIcon = tabFile.GetString(i, "Icon", "");
            helpInfoFilter.mDesc = tabFile.GetString(i, "Desc", "");
            helpInfoFilter.mGoTo = tabFile.GetString(i, "GoTo", "");
            helpInfoFilter.mShowProgressString = tabFile.GetString(i, "ShowProgressString", "");
            helpInfoFilter.mShowStarCount = tabFile.GetInteger(i, "ShowStarCount", 0);
            helpInfoFilter.mUseInt = tabFile.GetInteger(i, "UseInt", 0);
            _HelpList.Add(helpInfoFilter);
            helpFightDic[i - 2] = helpInfoFilter;
        }
    }

    /// <summary>
    /// Keeps the bands in file order, which GetHelpPercentByPercent walks. An empty colour cell
    /// passes an empty string to UIHelper.StringToRGBAColor.
    /// </summary>
    public void LoadHelpPercent(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        for (int i = 2; i <= tabFile.rows; ++i)
        {
            HelpPercentData helpInfoFilter = new HelpPercentData();
            helpInfoFilter.mID = tabFile.GetInteger(i, "ID", 0);
            helpInfoFilter.mDes = tabFile.GetString(i, "Des", "");
            helpInfoFilter.mPercent = tabFile.GetFloat(i, "Percent", 0f);
            helpInfoFilter.mUpColor = UIHelper.StringToRGBAColor(tabFile.GetString(i, "UpColor", ""));
            helpInfoFilter.mDownColor = UIHelper.StringToRGBAColor(tabFile.GetString(i, "DownColor", ""));
            mHelpPercent.Add(helpInfoFilter);
        }
    }

    /// <summary>
    /// Stores one grade per row under its ID column, so a later row with the same ID replaces the
    /// earlier one. The lookups below index this map by the player's level.
    /// </summary>
    public void LoadFightPowerGrade(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        for (int i = 2; i <= tabFile.rows; ++i)
        {
            FightPowerGrade rName = new FightPowerGrade();
            int rId = tabFile.GetInteger(i, "ID", 0);
            rName.mLevel = tabFile.GetInteger(i, "LEVEL", 0);
            rName.mNeedfightpower1 = tabFile.GetInteger(i, "NEEDFIGHTPOWER1", 0);
            rName.mNeedfightpower2 = tabFile.GetInteger(i, "NEEDFIGHTPOWER2", 0);
            rName.mNeedfightpower3 = tabFile.GetInteger(i, "NEEDFIGHTPOWER3", 0);
            rName.mNeedfightpower4 = tabFile.GetInteger(i, "NEEDFIGHTPOWER4", 0);
            rName.mPetProtential = tabFile.GetInteger(i, "mPetProtential", 0);
            rName.mPetsLevel = tabFile.GetInteger(i, "mPetsLevel", 0);
            rName.mPetsSkill = tabFile.GetInteger(i, "mPetsSkill", 0);
            rName.mPicture = tabFile.GetInteger(i, "mPicture", 0);
            rName.mTitle = tabFile.GetInteger(i, "mTitle", 0);
            rName.mUpgradeStar = tabFile.GetInteger(i, "mUpgradeStar", 0);
            rName.mGem = tabFile.GetInteger(i, "mGem", 0);
            rName.mForgeEquip = tabFile.GetInteger(i, "mForgeEquip", 0);
            rName.mGodWeapon = tabFile.GetInteger(i, "mGodWeapon", 0);
            rName.mWing = tabFile.GetInteger(i, "mWing", 0);

            helpFightInfo[rId] = rName;
        }
    }

    /// <summary>
    /// A linear scan builds a new list of the projects whose mKind equals id, in load order. An
    /// unknown id gives an empty list, never null.
    /// </summary>
    public List<HelpProjectInfoFilter> GetHelpProjectByHelpKindId(int id)
    {
        List<HelpProjectInfoFilter> helpProjectList = new List<HelpProjectInfoFilter>();
        for (int i = 0; i < _HelpList.Count; i++)
        {
            if (_HelpList[i].mKind == id)
            {
                helpProjectList.Add(_HelpList[i]);
            }
        }
        return helpProjectList;
    }

    /// <summary>
    /// Returns the first band in load order whose mPercent is at least rPercent, or the last band
    /// when none is. With bands 0.3, 0.6 and 1.0, an input of 0.5 gives the 0.6 band and 1.2 gives
    /// the 1.0 band. Only an empty list returns null.
    /// </summary>
    public HelpPercentData GetHelpPercentByPercent(float rPercent)
    {
        for (int i = 0; i < mHelpPercent.Count; i++)
        {
            if (mHelpPercent[i].mPercent >= rPercent)
            {
                return mHelpPercent[i];
            }
            else if (i == mHelpPercent.Count - 1)
            {
                return mHelpPercent[i];
            }
        }
        return null;
    }

    public FightPowerGrade GetFightPower(int id)
    {
        return helpFightInfo.GetValue(id);
    }

    /// <summary>
    /// Reads one field of the current level's grade by name through reflection and parses its text
    /// as a float, so "mGem" yields that row's mGem value. The player's level must be a key in
    /// helpFightInfo, and rPropertyString must name a public field of FightPowerGrade, or the
    /// lookup throws.
    /// </summary>
    public float GetProgressTotal(string rPropertyString)
    {
        FightPowerGrade rFightGradePower = helpFightInfo[Player.me.GetLevel()];

        Type rPropertyArr = rFightGradePower.GetType();
        FieldInfo rProperty = rPropertyArr.GetField(rPropertyString);
        object rResult = rProperty.GetValue(rFightGradePower);
        return float.Parse(rResult.ToString());
    }

    /// <summary>
    /// Passes the current level's grade back through rFightGradePower and returns a tier from 4
    /// down to 0 by comparing battle points with mNeedfightpower1 to 4 in turn. With needs of 1000,
    /// 800, 600 and 400, a score of 1200 gives 4, 700 gives 2 and 300 gives 0. The player's level
    /// must be a key.
    /// </summary>
    public int SearchCurFightPowerIndex(ref FightPowerGrade rFightGradePower)
    {
        rFightGradePower = helpFightInfo[Player.me.GetLevel()];
        if (Player.me.curBattlePoint >= rFightGradePower.mNeedfightpower1)
        {
            return 4;
        }
        else if (Player.me.curBattlePoint < rFightGradePower.mNeedfightpower1 && Player.me.curBattlePoint >= rFightGradePower.mNeedfightpower2)
        {
            return 3;
        }
        else if (Player.me.curBattlePoint < rFightGradePower.mNeedfightpower2 && Player.me.curBattlePoint >= rFightGradePower.mNeedfightpower3)
        {
            return 2;
        }
        else if (Player.me.curBattlePoint < rFightGradePower.mNeedfightpower3 && Player.me.curBattlePoint >= rFightGradePower.mNeedfightpower4)
        {
            return 1;
        }
        else
            return 0;
    }

    /// <summary>
    /// Returns the live static list, so any change a caller makes shows up in every later lookup.
    /// </summary>
    public List<HelpProjectInfoFilter> GetHelpProjectList()
    {
        return _HelpList;
    }

    /// <summary>
    /// Collects names from HelpProjectDic in its enumeration order. It does not read _HelpList or
    /// helpFightDic.
    /// </summary>
    public List<string> GetFilterHelpProject()
    {
        Dictionary<int, HelpProjectInfoFilter>.Enumerator enumerator = HelpProjectDic.GetEnumerator();
        List<string> rHelpProject = new List<string>();
        while (enumerator.MoveNext())
        {
            rHelpProject.Add(enumerator.Current.Value.mName);
        }
        return rHelpProject;
    }

    public List<HelpInfoFilter> GetFilterName()
    {
        return _HelpKnid;
    }

    private Dictionary<int, HelpInfoFilter> helpInfoFilter = new Dictionary<int, HelpInfoFilter>();
    /// <summary>
    /// Fight power grades keyed by the table's ID column, filled by LoadFightPowerGrade.
    /// </summary>
    private Dictionary<int, FightPowerGrade> helpFightInfo = new Dictionary<int, FightPowerGrade>();
    /// <summary>
    /// Help projects keyed by zero-based data-row position, filled by LoadHelpProject.
    /// </summary>
    private Dictionary<int, HelpProjectInfoFilter> helpFightDic = new Dictionary<int, HelpProjectInfoFilter>();
    private static HelpInfo _instance = new HelpInfo();
    private static Dictionary<int, Dictionary<int, List<HelpProjectInfoFilter>>> _SubItems = new Dictionary<int, Dictionary<int, List<HelpProjectInfoFilter>>>();
    private static Dictionary<int, HelpProjectInfoFilter> _marketItems = new Dictionary<int, HelpProjectInfoFilter>();
    public static Dictionary<int, HelSubpData> itemSub = new Dictionary<int, HelSubpData>();
    /// <summary>
    /// Static, so the loaded projects are shared by every HelpInfo object, not only Instance.
    /// </summary>
    public static List<HelpProjectInfoFilter> _HelpList = new List<HelpProjectInfoFilter>();
    public static List<HelpInfoFilter> _HelpKnid = new List<HelpInfoFilter>();
    private Dictionary<int, HelpProjectInfoFilter> HelpProjectDic = new Dictionary<int, HelpProjectInfoFilter>();
    /// <summary>
    /// Percent bands in file order. GetHelpPercentByPercent depends on that order for its first
    /// match.
    /// </summary>
    public static List<HelpPercentData> mHelpPercent = new List<HelpPercentData>();
}
