/// <summary>
/// How to draw a skill's aiming guide: its shape (SkillGuiderMgr.SkillGuiderEnum), two shape
/// values in server units and the longest distance it reaches.
/// </summary>
public class GuiderData
{
    public byte tp;
    public int param0;
    public int param1;
    public float maxDistance;
}
