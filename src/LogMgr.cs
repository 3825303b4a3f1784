using UnityEngine;

/// <summary>
/// Log lines of the client sorted by kind, written to the engine log. With
/// SocketLogStyle.m_eRichTextColor each kind has its own colour.
/// </summary>
public static class LogMgr
{
    public enum LogType
    {
        Normal,
        Protocol,
    }

    public static void Log(LogType type, SocketLogStyle style, string message)
    {
        string line = string.Format("[{0}] {1}", type, message);
        if (style == SocketLogStyle.m_eRichTextColor)
        {
            line = string.Format("<color={0}>{1}</color>", type == LogType.Protocol ? "cyan" : "white", line);
        }
        Debug.Log(line);
    }
}
