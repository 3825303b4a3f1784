
/// <summary>
/// Login pages: login, server list and SDK login, zero to two.
/// </summary>
public enum eLoginUI
{
    Login = 0,
    ServerLst = 1,
    SDKLoginUI = 2,
}
