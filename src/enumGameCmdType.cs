/// <summary>
/// Message codes of game commands the client sends (the shop, advertising chat). Values are
/// wire numbers the server agrees on; they stay clear of the other numbered messages.
/// </summary>
public enum enumGameCmdType
{
    enumCMD_PLAYERADVERTI = 22,
    enumCMD_IBSHOP = 23,
}
