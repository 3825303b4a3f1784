/// <summary>
/// Two class ids after None at zero; Max equals three.
/// </summary>
public enum ePlayerDefId
{
    None  = 0,
    Class1,
    Class2,
    Max,

}
