/// <summary>
/// A text message of an IM chat room. content is a JSON object with the sender's server_area,
/// nickname, level, job, abTitle_level and vip_level, and the text.
/// </summary>
public class IMTextInfo
{
    public string content;
    public ChatManager.ChatType chatType;
}
