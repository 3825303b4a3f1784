/// <summary>
/// Kinds of chat request the client sends.
/// </summary>
public enum ChatSubProtocol
{
    CHAT_TO_CHANNEL = 1,
}
