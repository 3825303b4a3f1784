using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's skill quick bar: ten slots (two pages of five, 1 to 10) holding the skills the
/// skill buttons cast. The server adds skills with no slot: the slots are the player's own, put in
/// the skill window. They live in the player's NpcSkill.dicFightSkillSlot (which also drops a
/// skill's slot when the skill goes) and are kept for each character in PlayerPrefs, like the auto
/// medicine settings, so they come back after logging in.
/// </summary>
public class FightSkillShortCut : IManager
{
    public static FightSkillShortCut Instance { get; private set; }

    public FightSkillShortCut()
    {
        Instance = this;
    }

    #region IManager
    public string GetName()
    {
        return "FightSkillShortCut";
    }

    public bool Init()
    {
        return true;
    }

    public void UnInit()
    {
    }

    public void Update()
    {
    }

    public void OnLoginOver()
    {
        Load();
    }

    public void OnLogout()
    {
    }

    public void OnSwitchServer()
    {
    }

    public void OnSwitchServerOver()
    {
        Load();
    }

    public void ProtocolProcess(byte[] packet, int startIndex)
    {
    }
    #endregion

    Dictionary<NpcSkill.ENPCFIGHTSKILL_SLOTINDEX, int> Slots
    {
        get
        {
            Npc npc = Player.me == null ? null : Player.me.GetNpc();
            return npc == null ? null : npc.skillList.dicFightSkillSlot;
        }
    }

    /// <summary>
    /// The skill in slot, or -1 for an empty slot. Slot 1 holds the normal attack (UISklBtn shows
    /// it there) until the player puts another skill in it.
    /// </summary>
    public int GetSkillIdBySlot(int slot)
    {
        int skillId;
        var slots = Slots;
        if (slots != null && slots.TryGetValue((NpcSkill.ENPCFIGHTSKILL_SLOTINDEX)slot, out skillId))
            return skillId;
        if (slot == 1 && slots != null && Player.me.normalSkills.Count > 0)
            return Player.me.normalSkills[0];
        return -1;
    }

    /// <summary>
    /// The filled slots, slot number to skill id.
    /// </summary>
    public Dictionary<int, int> GetSkillList()
    {
        Dictionary<int, int> result = new Dictionary<int, int>();
        var slots = Slots;
        if (slots != null)
        {
            foreach (var pair in slots)
                result[(int)pair.Key] = pair.Value;
        }
        return result;
    }

    public bool IsSkillInSlot(int skillId)
    {
        var slots = Slots;
        return slots != null && slots.ContainsValue(skillId);
    }

    /// <summary>
    /// Puts the skill into slot; a slot it held before is emptied.
    /// </summary>
    public void SetSkill2Slot(int skillId, int slot)
    {
        var slots = Slots;
        if (slots == null || slot <= (int)NpcSkill.ENPCFIGHTSKILL_SLOTINDEX.emKNPCFIGHTSKILL_TYPE_NONE
            || slot >= (int)NpcSkill.ENPCFIGHTSKILL_SLOTINDEX.emKNPCFIGHTSKILL_TYPE_END)
            return;
        List<NpcSkill.ENPCFIGHTSKILL_SLOTINDEX> old = new List<NpcSkill.ENPCFIGHTSKILL_SLOTINDEX>();
        foreach (var pair in slots)
        {
            if (pair.Value == skillId)
                old.Add(pair.Key);
        }
        foreach (var key in old)
            slots.Remove(key);
        slots[(NpcSkill.ENPCFIGHTSKILL_SLOTINDEX)slot] = skillId;
        Save();
        Messenger.Broadcast("Key_OnSkillChange");
    }

    string Key()
    {
        return "FightSkillShortCut" + Player.me.GetNpc().name;
    }

    /// <summary>
    /// Stored as "slot:skill" pairs joined by ',', e.g. "1:101,2:105".
    /// </summary>
    void Save()
    {
        List<string> parts = new List<string>();
        foreach (var pair in GetSkillList())
            parts.Add(string.Format("{0}:{1}", pair.Key, pair.Value));
        PlayerPrefs.SetString(Key(), string.Join(",", parts.ToArray()));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Fills the slots from the saved pairs.
    /// </summary>
    void Load()
    {
        var slots = Slots;
        if (slots == null)
            return;
        string saved = PlayerPrefs.GetString(Key(), string.Empty);
        foreach (string part in saved.Split(','))
        {
            string[] kv = part.Split(':');
            int slot, skillId;
            if (kv.Length == 2 && int.TryParse(kv[0], out slot) && int.TryParse(kv[1], out skillId))
                slots[(NpcSkill.ENPCFIGHTSKILL_SLOTINDEX)slot] = skillId;
        }
        Messenger.Broadcast("Key_OnSkillChange");
    }
}
