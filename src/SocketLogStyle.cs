/// <summary>
/// How LogMgr writes a line: plain, or coloured with rich text tags by log kind.
/// </summary>
public enum SocketLogStyle
{
    m_ePlain,
    m_eRichTextColor,
}
