/*
 * Sign-in result codes, each given an explicit number so that reordering or adding members never
 * shifts the existing values.
 */
namespace Networking
{
    /// <summary>
    /// Result of the account sign-in at the gateway. 1 is success, 8 asks for a new token.
    /// </summary>
    public enum AccountLoginResult
    {
        LOGIN_R_SUCCESS = 1,
        LOGIN_R_FAILED = 2,
        LOGIN_R_ACCOUNT_OR_PASSWORD_ERROR = 3,
        LOGIN_R_ACCOUNT_EXIST = 4,
        LOGIN_R_TIMEOUT = 5,
        LOGIN_R_INVALID_PROTOCOLVERSION = 6,
        LOGIN_R_FREEZE = 7,
        LOGIN_R_INVALID = 8,
        LOGIN_R_INVALID_PROTO = 9,
        LOGIN_R_PASSPOD_FAILED = 10,
        LOGIN_R_PASSPOD_USED = 11,
        LOGIN_R_PASSPOD_EXPIRED = 12,
        LOGIN_R_PASSPOD_NOTFOUND = 13,
        LOGIN_R_PASSPOD_SYSTEM = 14,
        LOGIN_R_PASSPOD_DISABLE = 15,
        LOGIN_R_SMS_LOCK = 16,
        LOGIN_R_ACTIVE = 17,
        LOGIN_R_NOT_ACTIVE = 18,
        LOGIN_R_KICKOUT_OLDACC = 19,
        LOGIN_R_ACC_IN_GATEWAY = 20,
        LOGIN_R_CDKEY = 21,
        LOGIN_R_ACTIVE_CODE_NOT_EXIST = 22,
        LOGIN_R_ACTIVE_CODE_ALREADY_USED = 23,
        LOGIN_R_LIMIT_ACCOUNT = 24,
        /// <summary>
        /// Highest defined value. A number outside 1..25 still casts to this enum but matches no
        /// member.
        /// </summary>
        LOGIN_R_SYSTEM_MAINTENANCE = 25,
    }
}
