namespace Networking
{
    /// <summary>
    /// Sub-protocols of the player profile answers (s2c_playerprofile).
    /// </summary>
    public enum KPLAYER_PROFILE_PROTOCOL_S2C
    {
        emKPLAYER_PROFILE_PROTOCOL_S2C_INFO_CODE = 1,
        emKPLAYER_PROFILE_PROTOCOL_S2C_PLAYER_PROFILE_ALL = 2,
    }
}
