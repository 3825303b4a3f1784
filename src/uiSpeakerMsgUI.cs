/// <summary>
/// The speaker (loudspeaker) line of the screen tips. SpeakerType is the type UIManager.ShowSpeakerMsg
/// takes: UIScreenTips shows the speaker icon for normal and the red packet icon for the others.
/// </summary>
public static class uiSpeakerMsgUI
{
    public enum SpeakerType
    {
        normal = 1,
        redpacket = 2,
    }
}
