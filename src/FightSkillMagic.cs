using System.Collections.Generic;

/// <summary>
/// The attributes one level of a skill puts on its target.
/// </summary>
public class FightSkillMagic
{
    List<MagicAttrib> mMagics;

    public FightSkillMagic(List<MagicAttrib> magics)
    {
        mMagics = magics;
    }

    public List<MagicAttrib> GetSkillAllMagic()
    {
        return new List<MagicAttrib>(mMagics);
    }
}
