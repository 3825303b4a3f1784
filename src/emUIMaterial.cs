/// <summary>
/// Three material buff kinds numbered one to three, with no zero member.
/// </summary>
public enum emUIMaterial
{
    materialBuff_Hurt = 1,
    materialBuff_Defense = 2,
    materialBuff_Earning = 3
}
