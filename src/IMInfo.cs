/// <summary>
/// A message that came in through the voice and IM service, as ChatManager.AddChat takes it.
/// target is the sender as "name#level#faction#titleLevel#vipLevel#familyPosition" (only the
/// name is required); a voice message has its record id, length and file path.
/// </summary>
public class IMInfo
{
    public string target;
    public ChannelType channel;
    public ChatManager.ChatType chatType;
    public string content = string.Empty;
    public ulong audioId;
    public int voiceLength;
    public string audioPath;
}
