/// <summary>
/// Skill data an NPC hands on to the skills it casts. Nothing fills it yet; ResetAll clears it
/// when the NPC is reset.
/// </summary>
public class SkillDataTransmit
{
    public void ResetAll()
    {
    }
}
