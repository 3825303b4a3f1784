using UnityEngine;

/// <summary>
/// The new-message mark of one channel on the quick chat.
/// </summary>
[System.Serializable]
public class ChatNewMsgTipInfo
{
    public ChannelType type;
    public GameObject tipObj;
}
