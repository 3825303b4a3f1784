using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fights by itself for the local player. While on, and not paused by a move or cast by hand, it
/// casts on the nearest enemy the first quick-bar skill that is ticked in the auto
/// fight window and off cooldown, else the normal attack; with "nearest" off it keeps to the
/// player's own target while that lives. Following a team captain it stays near the captain's
/// place, and with auto revive on it asks to revive where it fell. The window's choices are kept
/// in PlayerPrefs.
/// </summary>
public class AutoFight
{
    const string SkillListKey = "AutoFightSkillList";
    const string NearesKey = "AutoFightNeares";
    const string ResurgenceKey = "AutoFightResurgence";

    public static readonly AutoFight instance = new AutoFight();

    // How far from the captain's place the player may fight ("AutoDistance" of the constants).
    public static int m_nFightLen = 10;

    static List<int> sSkillList;
    static bool sNeares = PlayerPrefs.GetInt(NearesKey, 1) == 1;
    static bool sAutoResurgence = PlayerPrefs.GetInt(ResurgenceKey, 0) == 1;

    public bool autoFight { get; private set; }

    float mPauseUntil;
    bool mHasFightPos;
    Vector3 mFightPos;
    int mFightMapId;

    static List<int> SkillList
    {
        get
        {
            if (sSkillList == null)
            {
                sSkillList = new List<int>();
                foreach (string on in PlayerPrefs.GetString(SkillListKey, string.Empty).Split(','))
                {
                    int value;
                    if (int.TryParse(on, out value))
                    {
                        sSkillList.Add(value);
                    }
                }
            }
            return sSkillList;
        }
    }

    /// <summary>
    /// Ticks (1) or unticks (0) the skill of the window's entry index (1 and up; entry 0 is the
    /// normal attack, always used, so the list holds entries 1 on).
    /// </summary>
    public static void SetSkillList(int index, int on)
    {
        while (SkillList.Count < index)
        {
            SkillList.Add(0);
        }
        SkillList[index - 1] = on;
    }

    public static int GetSkillList(int index)
    {
        return index > 0 && index <= SkillList.Count ? SkillList[index - 1] : 0;
    }

    public static int GetSkillListLen()
    {
        return SkillList.Count;
    }

    public static void SaveSkillList()
    {
        PlayerPrefs.SetString(SkillListKey, string.Join(",", SkillList));
        PlayerPrefs.Save();
    }

    public static void SetNeares(bool on) { sNeares = on; }
    public static bool GetNeares() { return sNeares; }

    public static void SaveNeares()
    {
        PlayerPrefs.SetInt(NearesKey, sNeares ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void SetAutoResurgence(bool on) { sAutoResurgence = on; }
    public static bool GetAutoResurgence() { return sAutoResurgence; }

    public static void SaveAutoResurgence()
    {
        PlayerPrefs.SetInt(ResurgenceKey, sAutoResurgence ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void StartFight()
    {
        autoFight = true;
    }

    public void StopFight()
    {
        autoFight = false;
        mHasFightPos = false;
    }

    public void StopFightForSeconds(float seconds)
    {
        mPauseUntil = Time.time + seconds;
    }

    /// <summary>
    /// The place to fight around, on a map.
    /// </summary>
    public void SetFightPos(Vector3 pos, int mapId)
    {
        mHasFightPos = true;
        mFightPos = pos;
        mFightMapId = mapId;
    }

    /// <summary>
    /// True when auto fight is on and an enemy is in reach, so it goes before the task.
    /// </summary>
    public bool CheckAutoFightSkill()
    {
        return autoFight && Player.me != null && Player.me.FindNearestEnemy() != null;
    }

    public void FixedUpdate()
    {
        if (!autoFight || Time.time < mPauseUntil || Player.me == null)
        {
            return;
        }
        Player me = Player.me;
        Npc self = me.GetNpc();
        if (self == null)
        {
            return;
        }
        if (self.IsDead())
        {
            if (sAutoResurgence)
            {
                ProtocolFuns.SendClientCmdRevive(1);
                // One request, then wait for the revive.
                StopFightForSeconds(3f);
            }
            return;
        }
        // A cast is still on its way.
        if (me.activeSkillID != 0)
        {
            return;
        }
        if (mHasFightPos && mFightMapId == LevelManager.currentMapId && Vector3.Distance(self.GetPosition(), mFightPos) > m_nFightLen)
        {
            me.MoveToPosition(mFightPos, m_nFightLen * 0.5f);
            return;
        }
        if (sNeares || me.target == null || me.target.IsDead())
        {
            me.target = me.FindNearestEnemy();
        }
        if (me.target == null)
        {
            return;
        }
        int skillId = NextSkill(me, self);
        if (skillId != 0)
        {
            me.UseClickSkill(skillId);
        }
    }

    int NextSkill(Player me, Npc self)
    {
        // The window's entries, as UIAutoFight.InitUIAutoFight lays them out: entry i is the
        // quick-bar slot i + 1, and slot 6 is skipped (entry 5 shows the normal attack).
        for (int i = 1; i < 10; ++i)
        {
            int skillId = FightSkillShortCut.Instance.GetSkillIdBySlot(i + 1);
            if (FightSkillManager.instance.GetSkill(skillId, 1) == null)
            {
                continue;
            }
            if (i == 5)
            {
                continue;
            }
            if (GetSkillList(i) == 1 && self.skillList.HasLearnSkill(skillId) && me.CheckCooldown(skillId))
            {
                return skillId;
            }
        }
        return me.normalSkills.Count > 0 ? me.normalSkills[0] : 0;
    }
}
