using System.Collections.Generic;

/// <summary>
/// What one enhancement adds to one skill: more attributes on its target.
/// </summary>
public class EnhantSkillItem
{
    public int nEnhantId;
    public int nSkillId;
    public List<MagicAttrib> lstMagic = new List<MagicAttrib>();
}
