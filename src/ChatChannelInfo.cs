/// <summary>
/// Per-channel state for the chat tab bar.
/// </summary>
public class ChatChannelInfo
{
    /// <summary>
    /// 聊天頻道ID
    /// </summary>
    public ChannelType mChannelType;
    /// <summary>
    /// 頻道的spriteName
    /// </summary>
    public string mSpriteName;
    /// <summary>
    /// 頻道名字
    /// </summary>
    public string mChannelDisplayName;
    /// <summary>
    /// 發言限制時間（單位：秒）
    /// </summary>
    public float mChatSendTimeLimit;
    /// <summary>
    /// 頻道是否有新消息
    /// </summary>
    public bool mHasNewMsg;
    /// <summary>
    /// Tab button for this channel.
    /// </summary>
    public UIMainGeneralItem mChannelBtn;
}
