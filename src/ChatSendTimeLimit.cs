using System;

/// <summary>
/// The cooldown between two messages of one chat channel, set on the chat window: time is the
/// cooldown in seconds (0 or less for none); lastTime is the Time.time from which the channel can
/// send again.
/// </summary>
[Serializable]
public class ChatSendTimeLimit
{
    public ChannelType type;
    public float time;
    [NonSerialized]
    public float lastTime;
}
