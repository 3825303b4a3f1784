/*
 * Keeps the wing level's attribute bonuses applied to the player's NPC and answers red-point
 * checks. Upgrade requests go to a Lua function. The result comes back through UpGradeResult,
 * which broadcasts the outcome and swaps the applied bonuses. currentWingLevel_ records which
 * level's bonuses are on the NPC, so that Remove and Apply stay paired.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WingManager
{
    /// <summary>
    /// Created when the type is first used, so the wardrobe listener in the constructor is
    /// registered from then on.
    /// </summary>
    private static WingManager instance_ = new WingManager();
    /// <summary>
    /// Wing level whose bonuses are currently applied. Zero means none are applied.
    /// </summary>
    private int currentWingLevel_ = 0;

    static public WingManager Instance
    {
        get
        {
            return instance_;
        }
    }

    public WingManager()
    {
        Messenger<int>.AddListener("Key_WardrobeLevelChange", OnWardrobeLevelChange);
    }

    /// <summary>
    /// Level and experience are read as task values under this group, with sub-keys TaskLevelID and
    /// TaskExpID.
    /// </summary>
    public const int TaskGroupID = 2113;
    public const int TaskLevelID = 1;
    public const int TaskExpID = 2;

    public int GetLevel()
    {
        return Player.me.GetTaskValue(TaskGroupID, TaskLevelID);
    }

    public int GetExp()
    {
        return Player.me.GetTaskValue(TaskGroupID, TaskExpID);
    }

    public void RequireUpGrade(bool autoBuy)
    {
        LuaInterface.LuaScriptMgr.Instance.CallTableFunction("WAndGW", "WingUpGradeLevel", autoBuy);
    }

    /// <summary>
    /// Broadcasts the result and a red-point refresh, then updates the bonuses. A failed result
    /// with the default level 0 changes nothing unless the current level is also 0, and applying
    /// level 0 adds no bonuses.
    /// </summary>
    public void UpGradeResult(bool result,int level = 0, int exp = 0)
    {
        Messenger<bool, int, int>.Broadcast("Key_WingUpgradeResult", result, level, exp);
        Messenger.Broadcast("Key_WingRedPoint");
        UpdateWingMagic(level);
    }

    /// <summary>
    /// Applies the bonuses for level and records it, so that later updates know what to remove.
    /// </summary>
    public void OnWingLevel(int level)
    {
        ApplyWingMagic(level);
        currentWingLevel_ = level;
    }

    public void ResetWingLevel()
    {
        currentWingLevel_ = 0;
        Messenger.Broadcast("Key_WingRedPoint");
    }

    /// <summary>
    /// Lower levels are ignored. For example, going from 3 to 4 removes the level-3 bonuses and
    /// applies the level-4 ones.
    /// </summary>
    void UpdateWingMagic(int level)
    {
        if (level >= currentWingLevel_)
        {
            RemoveWingMagic(currentWingLevel_);
            ApplyWingMagic(level);
            currentWingLevel_ = level;
        }
    }

    /// <summary>
    /// A positive process removes the wing bonuses. Zero or less puts the bonuses of the recorded
    /// level back.
    /// </summary>
    void OnWardrobeLevelChange(int process)
    {
        if (process > 0)
        {
            RemoveWingMagic(currentWingLevel_);
        }
        else
        {
            ApplyWingMagic(currentWingLevel_);
        }
    }

    void RemoveWingMagic(int level)
    {
        // Wing level L uses config index L-1, so level 0 maps to -1 and nothing is removed.
        --level;
        if (level < 0)
        {
            return;
        }
        MagicAttrib[] magics = WingSystemSetting.Instance.GetWingMagic(level);
        if (Player.me != null && Player.me.GetNpc() != null && magics != null)
        {
            Npc mainNpc = Player.me.GetNpc();
            for (int i = 0; i < magics.Length; ++i)
            {
                mainNpc.RemoveMagicAttrib(magics[i], false);
            }
        }
    }

    void ApplyWingMagic(int level)
    {
        // Same mapping as RemoveWingMagic: level 1 uses config index 0.
        --level;
        if (level < 0)
        {
            return;
        }
        MagicAttrib[] magics = WingSystemSetting.Instance.GetWingMagic(level);
        if (Player.me != null && Player.me.GetNpc() != null && magics != null)
        {
            Npc mainNpc = Player.me.GetNpc();
            for (int i = 0; i < magics.Length; ++i)
            {
                mainNpc.ApplyMagicAttrib(magics[i], false);
            }
        }
    }

    /// <summary>
    /// True as soon as any wing-soul entry has at least one cost item in the bag and a stored level
    /// (task group 3174, keyed by the entry id) below its maxLevel.
    /// </summary>
    public bool GhostRedPointState()
    {
        Dictionary<int, GhostSoulManager.GhostSoulInfo> info = GhostSoulManager.Instance.GetGhostSoulByType(GhostSoulManager.eGhostSoulType.eWingSoul);
        foreach(var item in info)
        {
            int num = ItemManager.instance.GetItemNumInBag(item.Value.mCostItem);
            int level = Player.me.GetTaskValue(3174, item.Value.nId);
            if (num >= 1 && level < item.Value.maxLevel)
            {
                return true;
            }
        }

        return false;
    }

    public ItemIndex m_costGood;
    /// <summary>
    /// Reads the config at index equal to the current level, which is the row that ApplyWingMagic
    /// uses for the next level. Red is shown when the bag holds Count of its cost item and the NPC
    /// meets NeedLevel. At the last level there is no row, so the result is false.
    /// </summary>
    public bool CheckRedPointState()
    {
        bool result = false;
        int lv = GetLevel();
        WingSystemSettingData settings = WingSystemSetting.Instance.GetWingData(lv);
        if (settings != null)
        {
            // GDPL must be four comma-separated integers, for example "1,2,3,4". Convert.ToInt32
            // throws on a non-numeric piece.
            string[] gdpls = settings.GDPL.Split(',');
            if (gdpls.Length != 4)
            {
                Debug.Log("GDPL setting is invalid");
                return false;
            }
            // Stored in m_costGood as a side effect, so callers can read which item was checked.
            m_costGood = ItemIndex.CreateNew(System.Convert.ToInt32(gdpls[0]), System.Convert.ToInt32(gdpls[1]),
                System.Convert.ToInt32(gdpls[2]), System.Convert.ToInt32(gdpls[3]));
            int num = ItemManager.instance.GetItemNumInBag(m_costGood);
            if (num >= settings.Count)
            {
                int s_lv = Player.me.GetNpc().level;
                if (s_lv >= settings.NeedLevel)
                {
                    result = true;
                }
            }
        }

        return result;
    }
}
