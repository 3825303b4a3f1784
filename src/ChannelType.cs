/// <summary>
/// Chat channel of a message on the client. ChatManager maps it to and from the server's
/// ChatChannel; the chat cost table and UIManager's chat calls give it as a number.
/// </summary>
public enum ChannelType
{
    Current = 0,
    Systerm,
    Screen,
    World,
    Team,
    Family,
    Private,
    ChatRoom,
    Say,
    /// <summary>The league's and the camp's channels, which UIChat names.</summary>
    ChannelTypeLeague,
    ChannelTypeCamp,
    /// <summary>
    /// The server's recruit channel arrives as ChatManager.channelsResourceNum.
    /// </summary>
    Recruit = ChatManager.channelsResourceNum,
    /// <summary>
    /// Quick chat tips that are not chat channels (UIMainTips shows them on UIChat's quick chat):
    /// equipment to repair, auto medicine, make points full, bag full, the pet's life.
    /// </summary>
    eCT_Equip,
    eCT_AutoMediMessage,
    eCT_MakePoint,
    eCT_BagIsFilled,
    eCT_PetCurLife,
}
