/// <summary>
/// Three inputs, attack, skill and jump; Max equals three.
/// </summary>
public enum ePlayerInputType
{
    Attack = 0,
    SkillA,
    Jump,
    Max,
}
