/*
 * Holds one life skill's description and loads its experience per level, using the skill id to
 * decide which experience column of the table applies.
 */
using System.Collections.Generic;
using UnityEngine;

public class LifeSkill
{
    public int id { get; set; }
    public string name { get; set; }
    public string desc { get; set; }
    public string spriteName { get; set; }
    public int gene { get; set; }
    public int belong { get; set; }
    public int maxLevel { get; set; }

    public string expFile;

    public Dictionary<int, int> dicSkillExp = new Dictionary<int, int>();

    public void LoadSkillExp(TabFileEx tabFile)
    {
        int nRows = tabFile.GetHeight();
        int skillMaxLevel = 0;
        // Rows before index 2 are skipped. Each remaining row adds one level, and Add throws if a
        // level repeats.
        for (int i = 2; i < nRows; ++i)
        {
            int level = tabFile.GetInteger(i, "level", 0);
            int expJiaGong = tabFile.GetInteger(i, "exp_jiagong", 0);
            int expWuQi = tabFile.GetInteger(i, "exp_wuqi", 0);
            int expFangJu = tabFile.GetInteger(i, "exp_fangju", 0);
            int expYaoJi = tabFile.GetInteger(i, "exp_yaoji", 0);
            int expShouShi = tabFile.GetInteger(i, "exp_shoushi", 0);
            int expGongYi = tabFile.GetInteger(i, "exp_gongyi", 0);
            // Any id not matched by the branches below falls back to the exp_jiagong column.
            if (id == (int)eFightSkill.BaoZhi)
            {
                dicSkillExp.Add(level, expWuQi);
            }
            else if (id == (int)eFightSkill.BuShu)
            {
                dicSkillExp.Add(level, expFangJu);
            }
            else if (id == (int)eFightSkill.CaiJi)
            {
                dicSkillExp.Add(level, expShouShi);
            }
            else if (id == (int)eFightSkill.LianDan)
            {
                dicSkillExp.Add(level, expYaoJi);
            }
            else if (id == (int)eFightSkill.JiaoFei)
            {
                dicSkillExp.Add(level, expGongYi);
            }
            else
            {
                dicSkillExp.Add(level, expJiaGong);
            }

            if (skillMaxLevel < level)
            {
                skillMaxLevel = level;
            }
        }

        // maxLevel becomes the highest level seen, not the row count; with no data rows it is 0.
        maxLevel = skillMaxLevel;
    }

    /// <summary>
    /// Returns -1 for a level not in the table, which callers can tell apart from a stored
    /// experience of 0.
    /// </summary>
    public int GetBaseExp(int level)
    {
        if (dicSkillExp.ContainsKey(level))
        {
            return dicSkillExp[level];
        }
        return -1;
    }
}
