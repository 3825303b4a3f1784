/// <summary>
/// An on/off setting as the tables and the saved settings hold it (0 off, 1 on).
/// </summary>
public enum ENABLE_STATE
{
    DISENABLE = 0,
    ENABLE = 1,
}
