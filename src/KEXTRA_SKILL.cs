/// <summary>
/// One extra skill rolled on an equipment (Item.tabExtraSkill): the skill and its level; a skill
/// id of 0 is an empty slot.
/// </summary>
public struct KEXTRA_SKILL
{
    public uint nSkillID;
    public int nSkillLevel;
}
