namespace Networking
{
    /// <summary>
    /// Codes of KPLAYER_PROFILE_S2C_INFO_CODE; NO_DATA means the player's profile is unavailable.
    /// </summary>
    public enum KPLAYER_PROFILE_INFO_CODE
    {
        emKPLAYER_PROFILE_INFO_CODE_OK = 0,
        emKPLAYER_PROFILE_INFO_CODE_NO_DATA = 1,
        emKPLAYER_PROFILE_INFO_CODE_END = 2,
    }
}
