/*
 * Loads two tab-file tables: quench levels keyed by level, and quench skills keyed by zero-based
 * slot. It then answers whether the player can raise the quench level or any skill slot, using a
 * task value that packs the quench level and experience, plus two currency counts. Both Load
 * methods must run before any query, because every lookup returns null for keys that were never
 * loaded. While AddEvents is active, task-value and skill-level changes rebroadcast the upgrade
 * notice. When the stored level rises, the old level's attributes are swapped for the new level's
 * on the player's NPC.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleRefineSetting : Singleton<RoleRefineSetting>
{
    /// <summary>
    /// GroupId and TaskID together address the task value that holds the packed quench level and
    /// experience read by GetQuenchLvlAndExp.
    /// </summary>
    public const int GroupId = 3173;
    public const int TaskID = 11;
    /// <summary>
    /// The level whose attributes are currently applied to the NPC. Before login ends it is only
    /// recorded; after login it advances in OnTaskValueChange when the stored level rises.
    /// </summary>
    private int mCurQuenchLvl = 0;
    /// <summary>
    /// Each row from 3 onward becomes a QuenchData keyed by its Level column, so a later row with
    /// the same level replaces an earlier one.
    /// </summary>
    public void LoadQuenchData(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        for (int i = 3; i <= tabFile.rows; ++i)
        {
            QuenchData quenchData = new QuenchData();
            quenchData.QuenchLvl = tabFile.GetInteger(i, "Level");
            quenchData.UpgradeExp = tabFile.GetInteger(i, "Exp");
            quenchData.BattlePoint = tabFile.GetInteger(i, "BattlePoint");
            List<MagicAttrib> attribs = new List<MagicAttrib>();
            // Reads up to ten attribute groups per row and stops at the first empty MagicNName, so
            // any group after a gap is ignored.
            for (int m = 1; m <= 10; m++)
            {
                string attrName = tabFile.GetString(i, string.Format("Magic{0}Name", m));
                if (string.IsNullOrEmpty(attrName))
                    break;
                MagicAttrib magicAttrib = new MagicAttrib();
                magicAttrib.attribType = MagicDesc.GetIdFormString(attrName);
                magicAttrib.value = new int[3];
                // Every attribute gets exactly three values, from the columns MagicNValue1 to
                // MagicNValue3.
                for (int j = 1; j <= 3; j++)
                {
                    magicAttrib.value[j-1] = tabFile.GetInteger(i, string.Format("Magic{0}Value{1}", m, j));
                }
                attribs.Add(magicAttrib);
            }
            quenchData.Attribs = attribs.ToArray();
            mQuenchDatas[quenchData.QuenchLvl] = quenchData;
        }
    }

    /// <summary>
    /// The table's SlotID is stored zero-based, so SlotID 2 becomes key 1. A repeated slot
    /// overwrites the earlier row.
    /// </summary>
    public void LoadQuenchSkillData(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        for (int i = 3; i <= tabFile.rows; ++i)
        {
            QuenchSkillData skillData = new QuenchSkillData();

            skillData.SlotIndex = tabFile.GetInteger(i, "SlotID") - 1;
            skillData.SkillId = tabFile.GetInteger(i, "SkillId");
            skillData.UnLockLvl = tabFile.GetInteger(i, "ReqUnLockLevel");
            // Holds twenty costs, read from UpLevelCost1 to UpLevelCost20. Entry j is the cost
            // GetSkillUpgradeCost returns at skill level j.
            skillData.UpgradeCost = new int[20];
            for(int j = 0; j < skillData.UpgradeCost.Length; j++)
            {
                skillData.UpgradeCost[j] = tabFile.GetInteger(i, "UpLevelCost" + (j + 1));
            } 
            mQuenchSkillDatas[skillData.SlotIndex] = skillData;
        }
    }

    /// <summary>
    /// Returns null for a level that was not loaded. CanUpgrade relies on this to treat a missing
    /// next level as no level upgrade.
    /// </summary>
    public QuenchData GetQuenchData(int level)
    {
        QuenchData data = null;
        mQuenchDatas.TryGetValue(level, out data);
        return data;
    }

    public QuenchSkillData GetQuenchSkillData(int slotIndex)
    {
        QuenchSkillData data = null;
        mQuenchSkillDatas.TryGetValue(slotIndex, out data);
        return data;
    }

    /// <summary>
    /// The upper 16 bits hold the level and the lower 16 the experience, so exp is always 0 to
    /// 65535. For example, 0x00030050 gives lvl 3 and exp 80.
    /// </summary>
    public void GetQuenchLvlAndExp(out int lvl, out int exp)
    {
        int taskInt = Player.me.GetTaskValue(GroupId, TaskID);
        lvl = taskInt >> 16;
        exp = taskInt & 0xFFFF;
    }

    /// <summary>
    /// Returns true when the system is open and either the next level is reachable with the CuLian
    /// currency, or any loaded skill slot passes CanSkillUpgrade.
    /// </summary>
    public bool CanUpgrade()
    {
        if (!OpenSystemManager.Instance.IsOpened(eFunctionType.QUENCH))
            return false;
        int curExp = 0;
        int curLvl = 0;
        GetQuenchLvlAndExp(out curLvl, out curExp);

        QuenchData quenchData = GetQuenchData(curLvl + 1);

        if (quenchData != null)
        {
            int itemNum = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_CuLian);
            // All owned items count toward the gap. With curExp 80, 40 items and UpgradeExp 120,
            // the sum of 120 meets the requirement.
            if (curExp + itemNum >= quenchData.UpgradeExp)
            {
                return true;
            }
        }

        var it = mQuenchSkillDatas.GetEnumerator();
        while(it.MoveNext())
        {
            QuenchSkillData data= it.Current.Value;
            if (CanSkillUpgrade(data.SlotIndex))
                return true;
        }
        return false;
    }

    /// <summary>
    /// A slot qualifies only if both the NPC and the slot data exist, and the skill is either
    /// learned or the quench level has reached UnLockLvl. Its level must also be below the skill's
    /// maximum, and JiangXin currency must cover the cost at that level.
    /// </summary>
    public bool CanSkillUpgrade(int slotIndex)
    {
      
        var quenchSkillData = GetQuenchSkillData(slotIndex);
        var npc = Player.me.GetNpc();
        if (npc != null && quenchSkillData != null)
        {
            int curExp = 0;
            int curLvl = 0;
            GetQuenchLvlAndExp(out curLvl, out curExp);

            int itemNum = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JiangXin);
            int level = npc.skillList.GetSkillLevel(quenchSkillData.SkillId);

            // The maximum level is read from the skill instance fetched at level 1.
            FightSkill skill = FightSkillManager.instance.GetSkill(quenchSkillData.SkillId, 1, null);
            int maxLvl = skill.GetSkillMaxLevel();
            if ( level > 0 || quenchSkillData.UnLockLvl <= curLvl)
            {
                if (level < maxLvl && GetSkillUpgradeCost(quenchSkillData, level) <= itemNum)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns -1 when either the NPC or the slot data is missing. Otherwise it returns the cost at
    /// the skill's current level.
    /// </summary>
    public int GetSkillUpgradeCost(int slotIndex)
    {
        Npc npc = Player.me.GetNpc();
        var quenchSkillData = GetQuenchSkillData(slotIndex);
        if (npc != null && quenchSkillData != null)
        {
            int skillLv = npc.skillList.GetSkillLevel(quenchSkillData.SkillId);
            return GetSkillUpgradeCost(quenchSkillData, skillLv);
        }
        return -1;
    }

    /// <summary>
    /// Indexes UpgradeCost directly by the current level, so an unlearned skill at level 0 reads
    /// UpgradeCost[0].
    /// </summary>
    public int GetSkillUpgradeCost(QuenchSkillData data, int curSkillLvl)
    {
        return data.UpgradeCost[curSkillLvl];
    }

    /// <summary>
    /// Each AddListener call needs a matching RemoveEvents call with the same handler, so the
    /// singleton stops receiving both messages.
    /// </summary>
    public void AddEvents()
    {
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        Messenger<int, int>.AddListener("Key_ChangeSkillLv", OnSkillChange);
    }

    public void RemoveEvents()
    {
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
        Messenger<int, int>.RemoveListener("Key_ChangeSkillLv", OnSkillChange);
    }

    private void OnTaskValueChange(int groupId, int taskId)
    {
        // Before login ends, the handler only records the level. No attributes are applied and no
        // notice is broadcast.
        if (GameClient.Instance.IsLoginEnd)
        {
            if (groupId == RoleRefineSetting.GroupId && taskId == RoleRefineSetting.TaskID)
            {
                int curExp = 0;
                int curLvl = 0;
                GetQuenchLvlAndExp(out curLvl, out curExp);

                // Only a rise swaps attributes. The old level's set is removed before
                // mCurQuenchLvl advances, then the new level's set is applied; an equal or lower
                // value leaves the attributes unchanged.
                if (curLvl > mCurQuenchLvl)
                {
                    RemoveAttribs(mCurQuenchLvl);
                    mCurQuenchLvl = curLvl;
                    ApplyAttribs(mCurQuenchLvl);
                }
                Messenger<bool>.Broadcast("Key_RoleRefineTipsNotice", CanUpgrade());
                return;
            }
            // Changes to these other task values also trigger a fresh check of the upgrade notice.
            if(groupId == 2025 && (taskId == 12 || taskId == 13))
            {
                Messenger<bool>.Broadcast("Key_RoleRefineTipsNotice", CanUpgrade());
            }
        }
        else
        {
            if (groupId == RoleRefineSetting.GroupId && taskId == RoleRefineSetting.TaskID)
            {
                int exp;
                GetQuenchLvlAndExp(out mCurQuenchLvl, out exp);
            }
        }
    }

    /// <summary>
    /// Looks up mCurQuenchLvl's data, so it runs before that field advances. It does nothing if the
    /// data or the NPC is missing.
    /// </summary>
    private void RemoveAttribs(int quenchLvl)
    {
        QuenchData quenchData = GetQuenchData(mCurQuenchLvl);
        Npc npc = Player.me.GetNpc();
        if (quenchData != null && npc != null)
        {
            for (int i = 0; i < quenchData.Attribs.Length; i++)
            {
                npc.RemoveMagicAttrib(quenchData.Attribs[i], false);
            }
        }
    }

    /// <summary>
    /// Looks up mCurQuenchLvl's data, so it runs after that field has advanced to the new level.
    /// </summary>
    private void ApplyAttribs(int quenchLvl)
    {
        QuenchData quenchData = GetQuenchData(mCurQuenchLvl);
        Npc npc = Player.me.GetNpc();
        if (quenchData != null && npc != null)
        {
            for (int i = 0; i < quenchData.Attribs.Length; i++)
            {
                npc.ApplyMagicAttrib(quenchData.Attribs[i], false);
            }
        }
    }

    /// <summary>
    /// Rechecks the notice only when the changed skill belongs to a loaded slot, and stops after
    /// the first match.
    /// </summary>
    private void OnSkillChange(int skillId, int skillLvl)
    {
        var it = mQuenchSkillDatas.GetEnumerator();
        while (it.MoveNext())
        {
            if (it.Current.Value.SkillId == skillId)
            {
                Messenger<bool>.Broadcast("Key_RoleRefineTipsNotice", CanUpgrade());
                return;
            }
        }
    }

    private Dictionary<int, QuenchData> mQuenchDatas = new Dictionary<int, QuenchData>();

    private Dictionary<int, QuenchSkillData> mQuenchSkillDatas = new Dictionary<int, QuenchSkillData>();

    /// <summary>
    /// One row of the level table. UpgradeExp is the experience needed to reach this level, and
    /// Attribs are the attributes applied while at it.
    /// </summary>
    public class QuenchData
    {
        public int QuenchLvl;
        public int UpgradeExp;
        public int BattlePoint;

        public MagicAttrib[] Attribs;
    }

    /// <summary>
    /// One row of the skill table. SlotIndex is zero-based, and UpgradeCost is indexed by the
    /// current skill level.
    /// </summary>
    public class QuenchSkillData
    {
        public int SlotIndex;
        public int SkillId;
        public int UnLockLvl;
        public int[] UpgradeCost;
    }

}
