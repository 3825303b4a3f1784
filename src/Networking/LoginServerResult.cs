namespace Networking
{
    /// <summary>
    /// Result of asking the gateway to log a role into the game server.
    /// </summary>
    public enum LoginServerResult
    {
        ROLE_LOGIN_RESULT_SUCCESS = 1,
        ROLE_LOGIN_RESULT_IS_FULL = 2,
        ROLE_LOGIN_RESULT_MAINTENANCE = 3,
    }
}
