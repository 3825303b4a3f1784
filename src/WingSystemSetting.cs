/*
 * Loads the level tables for wings, god weapons and two other equipment kinds from tab-separated
 * assets, along with their enhancement tables. It serves wing and god-weapon rows by list
 * position. Wing and god-weapon data stay in this singleton, while the other two kinds are parsed
 * into fresh containers and handed to their managers. GetWingMagic and GetGodWeaponMagic scale
 * each row's base attributes by a percentage. That percentage is summed from the enhancement table
 * against the player's current skill levels.
 */
using System;
using Engine;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of a level table. Its position in the list, not its Level field, is the index that the
/// getters use.
/// </summary>
public class WingSystemSettingData
{
    public int Level;
    public string Name;
    public int Model;
    public int Effect;
    public int Stage;
    public int Star;
    public int Exp;
    public int NeedLevel;
    public string GDPL;
    public int AddExp;
    public int Count;
    public int Value;
    public int Fightpower;
    /// <summary>
    /// Eight slots that match the MagicName1 to MagicName8 columns. Slots whose name column is
    /// empty keep their default values.
    /// </summary>
    public MagicAttrib[] magicAttrib;
    public Vector3 LeftPos;
    public Vector3 RightPos;
    public Vector3 Scale;
    public Quaternion LeftRotate;
    public Quaternion RightRotate;
    /// <summary>
    /// Stays null when the Wardrobe column is empty.
    /// </summary>
    public int[] wardrobeId;

    public WingSystemSettingData()
    {
        // Each of the eight slots gets a three-value array, so the loader can write value[0] to
        // value[2] straight away.
        magicAttrib = new MagicAttrib[8];
        for (int i = 0; i < magicAttrib.Length; ++i)
        {
            magicAttrib[i].value = new int[3];
        }
    }
}

public class WingSystemSetting
{
    private static WingSystemSetting instance_ = new WingSystemSetting();

    public static WingSystemSetting Instance
    {
        get
        {
            return instance_;
        }
    }

    /// <summary>
    /// Every key is optional, and a missing key leaves the matching data unchanged. The loaders
    /// append to the existing containers, so loading the same asset twice adds its rows again.
    /// </summary>
    public void StartLoad(Dictionary<string, TextAsset> dicData)
    {
        TextAsset textData = null;
        if (dicData.TryGetValue("wing", out textData))
        {
            LoadWings(textData.bytes, ref wingConfig_);
        }
        if (dicData.TryGetValue("wingenhant", out textData))
        {
            LoadEnhantData(textData.bytes, ref wingEnhant_);
        }

        //神兵
        if (dicData.TryGetValue("godweapon", out textData))
        {
            LoadWings(textData.bytes, ref godWeaponConfig_);
        }
        if (dicData.TryGetValue("godweaponenhant", out textData))
        {
            LoadEnhantData(textData.bytes, ref godWeaponEnhant_);
        }

        //天女衣
        if (dicData.TryGetValue("godrobot", out textData))
        {
            // This table and the ones below go into local containers and are passed on. This class
            // keeps no copy, so GetWingData and GetGodWeaponData never see them.
            List<WingSystemSettingData> list = new List<WingSystemSettingData>();
            LoadWings(textData.bytes, ref list);
            Singleton<GodEquipmentManager>.Instance.SetGodEquipmentSettingData(list);
        }
        if (dicData.TryGetValue("godrobotenhant", out textData))
        {
            Dictionary<string, Dictionary<int, Dictionary<int, int>>> list = new Dictionary<string, Dictionary<int, Dictionary<int, int>>>();
            LoadEnhantData(textData.bytes, ref list);
            Singleton<GodEquipmentManager>.Instance.SetGodEquipmentEnhantData(list);
        }

        //天女坐骑
        if (dicData.TryGetValue("godride", out textData))
        {
            List<WingSystemSettingData> list = new List<WingSystemSettingData>();
            LoadWings(textData.bytes, ref list);
            Singleton<GodRideManager>.Instance.SetGodRideSettingData(list);
        }
        if (dicData.TryGetValue("godrideenhant", out textData))
        {
            Dictionary<string, Dictionary<int, Dictionary<int, int>>> list = new Dictionary<string, Dictionary<int, Dictionary<int, int>>>();
            LoadEnhantData(textData.bytes, ref list);
            Singleton<GodRideManager>.Instance.SetGodRideEnhantData(list);
        }
    }

    /// <summary>
    /// Builds a map from magic name to skill id to skill level to percentage. For example, a row
    /// ("atk", 10, 3, 5) sets enhant["atk"][10][3] = 5. Missing cells default to an empty name, 0,
    /// 0 and 0.
    /// </summary>
    private void LoadEnhantData(byte[] tabData, ref Dictionary<string, Dictionary<int, Dictionary<int, int>>> enhant)
    {
        TabFileEx tabFile = new TabFileEx(tabData);

        // Rows are read from row 3 to tabFile.rows, both included.
        for (int row = 3; row <= tabFile.rows; ++row)
        {
            string enhantMagic = tabFile.GetString(row, "EnhantMagicName", "");
            int skillId = tabFile.GetInteger(row, "SkillId", 0);
            int skillLv = tabFile.GetInteger(row, "SkillLevel", 0);
            int mulPercent = tabFile.GetInteger(row, "MulPercent", 0);

            if (!enhant.ContainsKey(enhantMagic))
            {
                enhant.Add(enhantMagic, new Dictionary<int, Dictionary<int, int>>());
            }
            if (!enhant[enhantMagic].ContainsKey(skillId))
            {
                enhant[enhantMagic].Add(skillId, new Dictionary<int, int>());
            }
            // Dictionary.Add throws when the same name, skill and skill level appear in two rows.
            enhant[enhantMagic][skillId].Add(skillLv, mulPercent);
        }
    }

    /// <summary>
    /// Appends one WingSystemSettingData per row in file order. That order fixes the index each row
    /// is fetched by later.
    /// </summary>
    private void LoadWings(byte[] tabData, ref List<WingSystemSettingData> list)
    {
        TabFileEx tabFile = new TabFileEx(tabData);

        for (int row = 3; row <= tabFile.rows; ++row)
        {
            int goodId = tabFile.GetInteger(row, "GoodId", 0);
            WingSystemSettingData setting = new WingSystemSettingData();
            setting.Level = tabFile.GetInteger(row, "Level", 0);
            setting.Name = tabFile.GetString(row, "Name");
            setting.Model = tabFile.GetInteger(row, "Model", 0);
            // Effect defaults to -1 when its cell is missing, unlike the other integer columns,
            // which default to 0.
            setting.Effect = tabFile.GetInteger(row, "Effect", -1);
            setting.Stage = tabFile.GetInteger(row, "Stage", 0);
            setting.Star = tabFile.GetInteger(row, "Star", 0);
            setting.Exp = tabFile.GetInteger(row, "Exp", 0);
            setting.NeedLevel = tabFile.GetInteger(row, "NeedLevel", 0);
            setting.GDPL = tabFile.GetString(row, "GDPL");
            setting.AddExp = tabFile.GetInteger(row, "AddExp", 0);
            setting.Count = tabFile.GetInteger(row, "Count", 0);
            setting.Value = tabFile.GetInteger(row, "Value", 0);
            setting.Fightpower = tabFile.GetInteger(row, "Fightpower", 0);

            float LeftPosX = tabFile.GetFloat(row, "LeftPosX", 0);
            float LeftPosY = tabFile.GetFloat(row, "LeftPosY", 0);
            float LeftPosZ = tabFile.GetFloat(row, "LeftPosZ", 0);
            setting.LeftPos = new Vector3(LeftPosX, LeftPosY, LeftPosZ);

            float RightPosX = tabFile.GetFloat(row, "RightPosX", 0);
            float RightPosY = tabFile.GetFloat(row, "RightPosY", 0);
            float RightPosZ = tabFile.GetFloat(row, "RightPosZ", 0);
            setting.RightPos = new Vector3(RightPosX, RightPosY, RightPosZ);

            // Scale defaults to 1 per axis, so missing columns give unit scale rather than zero.
            float ScaleX = tabFile.GetFloat(row, "ScaleX", 1);
            float ScaleY = tabFile.GetFloat(row, "ScaleY", 1);
            float ScaleZ = tabFile.GetFloat(row, "ScaleZ", 1);
            setting.Scale = new Vector3(ScaleX, ScaleY, ScaleZ);

            float LeftRotateX = tabFile.GetFloat(row, "LeftRotateX", 0);
            float LeftRotateY = tabFile.GetFloat(row, "LeftRotateY", 0);
            float LeftRotateZ = tabFile.GetFloat(row, "LeftRotateZ", 0);
            // Quaternion.Euler takes the three angles in degrees.
            setting.LeftRotate = Quaternion.Euler(LeftRotateX, LeftRotateY, LeftRotateZ);

            float RightRotateX = tabFile.GetFloat(row, "RightRotateX", 0);
            float RightRotateY = tabFile.GetFloat(row, "RightRotateY", 0);
            float RightRotateZ = tabFile.GetFloat(row, "RightRotateZ", 0);
            setting.RightRotate = Quaternion.Euler(RightRotateX, RightRotateY, RightRotateZ);

            string strwardrobe = tabFile.GetString(row, "Wardrobe");
            // A value of "3,5" gives wardrobeId {3, 5}. A piece that is not an integer makes
            // Convert.ToInt32 throw.
            if (strwardrobe != string.Empty)
            {
                string[] wardrobeId = strwardrobe.Split(',');
                setting.wardrobeId = new int[wardrobeId.Length];
                for (int i = 0; i < wardrobeId.Length; i++)
                {
                    setting.wardrobeId[i] = System.Convert.ToInt32(wardrobeId[i]);
                }
            }

            // Column suffix i maps to slot i-1. Slots with an empty name are skipped.
            for (int i = 1; i <= 8; ++i)
            {
                string magicParam = tabFile.GetString(row, string.Format("MagicName{0}", i));
                if (magicParam != string.Empty)
                {
                    setting.magicAttrib[i - 1].attribType = MagicDesc.GetIdFormString(magicParam);
                    setting.magicAttrib[i - 1].value[0] = tabFile.GetInteger(row, string.Format("ValueOne{0}", i), 0);
                    setting.magicAttrib[i - 1].value[1] = tabFile.GetInteger(row, string.Format("ValueTwo{0}", i), 0);
                    setting.magicAttrib[i - 1].value[2] = tabFile.GetInteger(row, string.Format("ValueThree{0}", i), 0);
                }
            }
            list.Add(setting);
        }
    }

    private List<WingSystemSettingData> wingConfig_ = new List<WingSystemSettingData>();
    private List<WingSystemSettingData> godWeaponConfig_ = new List<WingSystemSettingData>();
    private Dictionary<string, Dictionary<int, Dictionary<int, int>>> wingEnhant_ = new Dictionary<string, Dictionary<int, Dictionary<int, int>>>(); 
    private Dictionary<string, Dictionary<int, Dictionary<int, int>>> godWeaponEnhant_ = new Dictionary<string, Dictionary<int, Dictionary<int, int>>>(); 

    /// <summary>
    /// A negative level returns a fresh default row with zero values. A level at or past the list
    /// length returns null. For example, with 10 rows, level 10 gives null.
    /// </summary>
    public WingSystemSettingData GetWingData(int level)
    {
        if (level < 0)
        {
            return new WingSystemSettingData();
        }
        if (level >= wingConfig_.Count)
        {
            return null;
        }
        return wingConfig_[level];
    }

    public WingSystemSettingData GetGodWeaponData(int level)
    {
        if (level < 0)
        {
            return new WingSystemSettingData();
        }
        if (level >= godWeaponConfig_.Count)
        {
            return null;
        }
        return godWeaponConfig_[level];
    }

    /// <summary>
    /// Adds the percentage for each skill listed under magicName at the player's current level of
    /// that skill. For example, skill 10 at level 3 giving 5 and skill 11 at level 2 giving 10 add
    /// up to 15. An unknown name or a level not in the table adds 0.
    /// </summary>
    public int GetEnhantMulPercent(Dictionary<string, Dictionary<int, Dictionary<int, int>>> enhant, string magicName)
    {
        int mulPercent = 0;
        if (!enhant.ContainsKey(magicName))
        {
            return 0;
        }
        foreach(var data in enhant[magicName])
        {
            // Needs Player.me and its NPC to exist.
            int skillLv = Player.me.GetNpc().skillList.GetSkillLevel(data.Key);
            if (data.Value.ContainsKey(skillLv))
            {
                mulPercent += data.Value[skillLv];
            }
        }
        return mulPercent;
    }

    /// <summary>
    /// Returns scaled copies in new objects and arrays, so the loaded table keeps its base values.
    /// Returns null when GetWingData has no row.
    /// </summary>
    public MagicAttrib[] GetWingMagic(int level)
    {
        WingSystemSettingData settingData = GetWingData(level);
        if (settingData == null)
        {
            return null;
        }
        MagicAttrib[] magics = new MagicAttrib[settingData.magicAttrib.Length];
        for (int i = 0; i < settingData.magicAttrib.Length; ++i)
        {
            int mulPercent = GetEnhantMulPercent(wingEnhant_, MagicDesc.GetStringFromId(settingData.magicAttrib[i].attribType));
            magics[i] = new MagicAttrib();
            magics[i].attribType = settingData.magicAttrib[i].attribType;
            magics[i].value = new int[3];
            // Integer math truncates. With a 15% bonus, 100 becomes 115, and 7 becomes 805/100,
            // which is 8.
            magics[i].value[0] = settingData.magicAttrib[i].value[0] * (100 + mulPercent) / 100;
            magics[i].value[1] = settingData.magicAttrib[i].value[1] * (100 + mulPercent) / 100;
            magics[i].value[2] = settingData.magicAttrib[i].value[2] * (100 + mulPercent) / 100;
        }
        return magics;
    }

    /// <summary>
    /// Same scaling as GetWingMagic, but with the god-weapon rows and the god-weapon enhancement
    /// table.
    /// </summary>
    public MagicAttrib[] GetGodWeaponMagic(int level)
    {
        WingSystemSettingData settingData = GetGodWeaponData(level);
        if (settingData == null)
        {
            return null;
        }
        MagicAttrib[] magics = new MagicAttrib[settingData.magicAttrib.Length];
        for (int i = 0; i < settingData.magicAttrib.Length; ++i)
        {
            int mulPercent = GetEnhantMulPercent(godWeaponEnhant_, MagicDesc.GetStringFromId(settingData.magicAttrib[i].attribType));
            magics[i] = new MagicAttrib();
            magics[i].attribType = settingData.magicAttrib[i].attribType;
            magics[i].value = new int[3];
            magics[i].value[0] = settingData.magicAttrib[i].value[0] * (100 + mulPercent) / 100;
            magics[i].value[1] = settingData.magicAttrib[i].value[1] * (100 + mulPercent) / 100;
            magics[i].value[2] = settingData.magicAttrib[i].value[2] * (100 + mulPercent) / 100;
        }
        return magics;
    }
}
