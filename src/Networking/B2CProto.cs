namespace Networking
{
    /// <summary>
    /// Ids of the packets the gateway sends to the client. The gateway handler accepts 32 to 42;
    /// 32 is the security-key packet (ACCOUNT_BEGIN) that KgNetClient takes before dispatching.
    /// </summary>
    public enum B2CProto
    {
        B2C_ACCOUNT_VERIFY_RESULT = 33,
        B2C_RETURN_ROLE_LIST = 34,
        B2C_NOTIFY_PLAYER_LOGIN_GAMESVR = 35,
        B2C_CREATE_OR_DELETE_ROLE_RESULT = 36,
        B2C_NOTIFY_PLAYER_QUEUE = 37,
        B2C_PING = 38,
    }
}
