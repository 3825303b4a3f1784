/// <summary>
/// Sub commands (nCmd) of the auction protocol, both ways.
/// </summary>
public enum AUCTION_PROTO_TYPE
{
    C2S_GETGOODLIST = 1,
    C2S_COMPETEPRICE = 2,
    C2S_ONETIMEPRICE = 3,
    S2C_SYNGOODLIST = 4,
    S2C_RESULT = 5,
    S2C_NEW = 6,
}
