namespace Networking
{
    /// <summary>
    /// Why the server refused to create a team.
    /// </summary>
    public enum S2C_CODE
    {
        // A team of that name exists.
        enumTEAM_CREATE_ERR_SAMENAME = 1,
        // The player is in a team already.
        enumTEAM_CREATE_ERR_ALREADYHAS = 2,
        // The player's state allows no team now.
        enumTEAM_CREATE_ERR_BADTEAMSTATE = 3,
    }
}
