/// <summary>
/// Pairs a chat link type with the argument values that link carries.
/// </summary>
public class ChatInputLinkInfo
{
    public eChatLinkType linkType;
    public object[] data;
}
