/*
 * Tracks the god weapon level and applies that level's magic attributes from WingSystemSetting to
 * the player's Npc. currentGodWeaponLevel_ records which level's set is on the Npc, so an upgrade
 * result can swap old for new and a wardrobe event can strip or restore it. It also answers two
 * red point checks, one for weapon souls and one for upgrade cost items.
 */
using UnityEngine;
using System.Collections.Generic;

public class GodWeaponManager
{
    public const int TaskGroupID = 2113;
    public const int TaskLevelID = 11;
    public const int TaskExpID = 12;
    /// <summary>
    /// Created by the static initializer, so the constructor's wardrobe listener is registered on
    /// first use of the class.
    /// </summary>
    private static GodWeaponManager instance_ = new GodWeaponManager();
    public static GodWeaponManager Instance
    {
        get { return instance_; }
    }

    public ItemIndex m_costGood;

	public GodWeaponManager()
	{
		Messenger<int>.AddListener("Key_WardrobeLevelChange", OnWardrobeLevelChange);	
	}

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
		LuaScriptMgr.Instance.CallTableFunction("WAndGW","GodWeaponUpLevel", autoBuy);
    }

    public void UpGradeResult(bool result, int level = 0, int exp = 0)
    {
        Messenger<bool, int, int>.Broadcast("Key_GodWeaponUpgradeResult", result, level, exp);
        Messenger.Broadcast("Key_WeaponRedPoint");
        // level defaults to 0 when only a result is reported, and then no attributes change.
        UpdateGodWeaponMagic(level);
    }

	//因为神翼幻化与神器被冲突，减去神器神翼的属性；原来属性有一个bug，属性极大后溢出了，用此接口做一个临时补救进度
	private int currentGodWeaponLevel_;
	public void OnWingLevel(int level)
	{
		// Applies without removing any earlier set, then records the level so later swaps remove
		// this one.
		ApplyGodWeaponMagic(level);
		currentGodWeaponLevel_ = level;
	}

	public void ResetGodWeaponLevel()
	{
		currentGodWeaponLevel_ = 0;
		Messenger.Broadcast("Key_WeaponRedPoint");
	}
	
	private void OnWardrobeLevelChange(int process)
	{
		if(process > 0)
		{
			// A positive process strips the recorded level's attributes; zero or below puts them
			// back.
			RemoveGodWeaponMagic(currentGodWeaponLevel_);
		}
		else
		{
			ApplyGodWeaponMagic(currentGodWeaponLevel_);
		}
	}
	private void UpdateGodWeaponMagic(int level)
	{
		// Lower levels are ignored. Going from 3 to 4 removes table entry 2 and applies entry 3,
		// since both helpers index by level minus one.
		if (level >= currentGodWeaponLevel_)
		{
			RemoveGodWeaponMagic(currentGodWeaponLevel_);
			ApplyGodWeaponMagic(level);
			currentGodWeaponLevel_ = level;
		}
	}
	
	private void RemoveGodWeaponMagic(int level)
	{
		// Levels are 1 based against a 0 based table, so level 0 or below means no attributes.
		level--;
		if(level < 0) return;
		MagicAttrib[] tattri = WingSystemSetting.Instance.GetGodWeaponMagic(level);
		if (Player.me != null && Player.me.GetNpc() != null && tattri != null)
		{
			Npc pNpc = Player.me.GetNpc();
			for(int i = 0; i < tattri.Length; i++)
			    pNpc.RemoveMagicAttrib (tattri[i]);
		}
	}
	
	private void ApplyGodWeaponMagic(int level)
	{
		level--;
		if(level < 0) return;
		MagicAttrib[] tattri = WingSystemSetting.Instance.GetGodWeaponMagic(level);
		if (Player.me != null && Player.me.GetNpc() != null && tattri != null)
		{
			Npc pNpc = Player.me.GetNpc();
			for(int i = 0; i < tattri.Length; i++)
				pNpc.ApplyMagicAttrib (tattri[i]);
		}
	}

    //武器神器红点功能
    public bool GhostRedPointState()
    {
        Dictionary<int, GhostSoulManager.GhostSoulInfo> dic = GhostSoulManager.Instance.GetGhostSoulByType(GhostSoulManager.eGhostSoulType.eWeaponSoul);
        foreach (var soul in dic)
        {
            int costItemCount = ItemManager.instance.GetItemNumInBag(soul.Value.mCostItem);
            int level = Player.me.GetTaskValue(GhostSoulManager.GhostSoulTaskGroup, soul.Value.nId);
            // Red as soon as any weapon soul below its max level has at least one cost item in the
            // bag.
            if (costItemCount >= 1 && level < soul.Value.maxLevel)
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckRedPointState()
    {
        bool isRed = false;
        int godWeaponLevel = GetLevel();
        WingSystemSettingData settingData = WingSystemSetting.Instance.GetGodWeaponData(godWeaponLevel);
        if (settingData != null)
        {
            string[] gdpl = settingData.GDPL.Split(',');
            if (gdpl.Length != 4)
            {
                Debug.Log("GDPL setting is invalid");
                return false;
            }
            // Caches the parsed cost item in m_costGood as a side effect; Convert.ToInt32 throws
            // on a non numeric part.
            m_costGood = ItemIndex.CreateNew(System.Convert.ToInt32(gdpl[0]), System.Convert.ToInt32(gdpl[1]), System.Convert.ToInt32(gdpl[2]), System.Convert.ToInt32(gdpl[3]));

            int itemNum = ItemManager.instance.GetItemNumInBag(m_costGood);
            if (itemNum >= settingData.Count)
            {
                int level = Player.me.GetNpc().level;
                if (level >= settingData.NeedLevel)
                {
                    isRed =  true;
                }
            }
        }
        return isRed;
    }
}
