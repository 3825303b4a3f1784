namespace Networking
{
    /// <summary>
    /// What a server script asks of the client's UI (PLAYER_UISCRIPT_SYNC.m_bUIId); UIProtocol keeps
    /// one handler per value, so every value stays below 28.
    /// </summary>
    public enum enumUISCRIPT_NOTIFY
    {
        UISCRIPT_SELECT = 1,
        UISCRIPT_NEWS,
        UISCRIPT_FACE,
        UISCRIPT_INPUT,
        UISCRIPT_PROGRESSBAR,
        UISCRIPT_STOP_GENERAL_PROCESS,
        UISCRIPT_STOP_PROCESS_TAG,
        UISCRIPT_GIFT,
        UISCRIPT_SYNC_SERVER_TIME,
    }
}
